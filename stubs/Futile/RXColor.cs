// Stand-in for Futile's RXColor: colours from 0xRRGGBB numbers and from hue, saturation and lightness.
using UnityEngine;

public static class RXColor
{
	public static Color GetColorFromHex(uint hex)
	{
		return new Color(((hex >> 16) & 0xFF) / 255f, ((hex >> 8) & 0xFF) / 255f, (hex & 0xFF) / 255f, 1f);
	}

	// Hue wraps (0..1 is one turn); saturation and lightness are 0..1.
	public static Color ColorFromHSL(float hue, float saturation, float lightness)
	{
		float h = RXMath.Mod(hue, 1f);
		float s = Mathf.Clamp01(saturation);
		float l = Mathf.Clamp01(lightness);
		if (s <= 0f) return new Color(l, l, l, 1f);
		float q = l < 0.5f ? l * (1f + s) : l + s - l * s;
		float p = 2f * l - q;
		return new Color(HueToChannel(p, q, h + 1f / 3f), HueToChannel(p, q, h), HueToChannel(p, q, h - 1f / 3f), 1f);
	}

	private static float HueToChannel(float p, float q, float t)
	{
		if (t < 0f) t += 1f;
		if (t > 1f) t -= 1f;
		if (t < 1f / 6f) return p + (q - p) * 6f * t;
		if (t < 0.5f) return q;
		if (t < 2f / 3f) return p + (q - p) * (2f / 3f - t) * 6f;
		return p;
	}
}

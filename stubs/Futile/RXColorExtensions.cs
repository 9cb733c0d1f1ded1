// Stand-in for Futile's colour extension: writes a colour with its alpha multiplied by an inherited alpha.
using UnityEngine;

public static class RXColorExtensions
{
	// Writes color into target with target.a = color.a * alpha (rgb unchanged).
	public static void ApplyMultipliedAlpha(this Color color, ref Color target, float alpha)
	{
		target.r = color.r;
		target.g = color.g;
		target.b = color.b;
		target.a = color.a * alpha;
	}
}

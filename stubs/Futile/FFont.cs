// Stand-in for Futile's FFont: a font's line height and per-character advance widths, read from placeholder data, with a blank glyph element per character.
using System.Collections.Generic;
using UnityEngine;

public class FFont
{
	public float offsetX;
	public float offsetY;

	private float _lineHeight;
	private Dictionary<char, float> _advances = new Dictionary<char, float>();
	private Dictionary<char, FAtlasElement> _charElements = new Dictionary<char, FAtlasElement>();

	// Data lines: "lineHeight N", then one per character "code advance" (code is the decimal character code).
	public FFont(string name, List<string[]> lines, float offsetX, float offsetY)
	{
		this.offsetX = offsetX;
		this.offsetY = offsetY;

		foreach (string[] words in lines)
		{
			if (words.Length < 2) throw new FutileException("Font " + name + ": bad line '" + string.Join(" ", words) + "'");
			float value = FAtlasManager.ParseFloat(words[1]);
			if (words[0] == "lineHeight")
			{
				_lineHeight = value;
			}
			else
			{
				_advances[(char)int.Parse(words[0])] = value;
			}
		}
		if (_lineHeight <= 0f) throw new FutileException("Font " + name + " has no lineHeight");

		List<FAtlasElement> glyphs = new List<FAtlasElement>();
		foreach (KeyValuePair<char, float> pair in _advances)
		{
			if (pair.Key == ' ') continue;
			FAtlasElement glyph = new FAtlasElement(name + "_" + (int)pair.Key, Mathf.Max(1f, pair.Value), _lineHeight);
			_charElements[pair.Key] = glyph;
			glyphs.Add(glyph);
		}
		new FAtlas(glyphs);
	}

	public float GetLineHeight(FTextParams textParams)
	{
		return _lineHeight + textParams.lineHeightOffset;
	}

	// The glyph image for a character; null for a space or a character the font lacks.
	public FAtlasElement GetElementForChar(char c)
	{
		FAtlasElement glyph;
		return _charElements.TryGetValue(c, out glyph) ? glyph : null;
	}

	// How far the pen moves for this character (0 for a character the font lacks).
	public float GetCharWidth(char c)
	{
		float advance;
		return _advances.TryGetValue(c, out advance) ? advance : 0f;
	}

	// Width of the widest line of text ('\n' separates lines).
	public float GetTextWidth(string text, FTextParams textParams)
	{
		float widest = 0f;
		foreach (string line in text.Split('\n'))
		{
			float width = 0f;
			foreach (char c in line)
			{
				width += GetCharWidth(c);
			}
			widest = Mathf.Max(widest, width);
		}
		return widest;
	}
}

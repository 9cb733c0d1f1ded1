// Stand-in for Futile's FFont: a font's line height and per-character advance widths, read from placeholder data.
using System.Collections.Generic;
using UnityEngine;

public class FFont
{
	public string name;
	public FAtlasElement element;
	public FTextParams textParams;
	public float offsetX;
	public float offsetY;

	private float _lineHeight;
	private Dictionary<char, float> _advances = new Dictionary<char, float>();
	private Dictionary<char, FAtlasElement> _charElements = new Dictionary<char, FAtlasElement>();
	private FAtlas _glyphAtlas;

	// Data: a line "lineHeight N", then one line per character "code advance" (code is the decimal character code).
	public FFont(string name, FAtlasElement element, string data, float offsetX, float offsetY, FTextParams textParams)
	{
		this.name = name;
		this.element = element;
		this.offsetX = offsetX;
		this.offsetY = offsetY;
		this.textParams = textParams ?? new FTextParams();

		foreach (string rawLine in data.Split('\n'))
		{
			string line = rawLine.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string[] words = line.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (words.Length < 2) throw new FutileException("Font " + name + ": bad line '" + line + "'");
			float value = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
			if (words[0] == "lineHeight")
			{
				_lineHeight = value;
			}
			else
			{
				_advances[(char)int.Parse(words[0], System.Globalization.CultureInfo.InvariantCulture)] = value;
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
		_glyphAtlas = new FAtlas(name + "_glyphs", null);
		_glyphAtlas.AddElements(glyphs);
	}

	public float lineHeight { get { return _lineHeight; } }

	public FAtlas atlas { get { return _glyphAtlas; } }

	// Line height with the params' offset (the font's own params when none are given).
	public float GetLineHeight(FTextParams textParams)
	{
		FTextParams p = textParams ?? this.textParams;
		return _lineHeight + p.lineHeightOffset;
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

	// Width of the widest line of text ('\n' separates lines), with the params' kerning after every character but the last.
	public float GetTextWidth(string text, FTextParams textParams)
	{
		FTextParams p = textParams ?? this.textParams;
		float widest = 0f;
		foreach (string line in (text ?? string.Empty).Split('\n'))
		{
			float width = 0f;
			int count = 0;
			foreach (char c in line)
			{
				if (c == '\r') continue;
				width += GetCharWidth(c);
				count++;
			}
			if (count > 1) width += p.kerningOffset * (count - 1);
			widest = Mathf.Max(widest, width);
		}
		return widest;
	}

	public override string ToString()
	{
		return "FFont(" + name + ")";
	}
}

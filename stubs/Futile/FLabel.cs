// Stand-in for Futile's FLabel: text in a loaded font, one quad per glyph; textRect is measured from the font's line height and advances.
using System.Collections.Generic;
using UnityEngine;

public class FLabel : FFacetNode
{
	protected FFont _font;
	protected string _text;
	protected FTextParams _textParams;

	public FLabel(string fontName, string text) : this(fontName, text, new FTextParams())
	{
	}

	public FLabel(string fontName, string text, FTextParams textParams) : base()
	{
		_font = Futile.atlasManager.GetFontWithName(fontName);
		_textParams = textParams;
		_text = text ?? string.Empty;
		UpdateLocalVertices();
	}

	public virtual string text
	{
		get { return _text; }
		set
		{
			string newText = value ?? string.Empty;
			if (_text != newText)
			{
				_text = newText;
				UpdateLocalVertices();
			}
		}
	}

	// The text's bounds in the label's own space (before its scale), placed by the anchors.
	public Rect textRect { get { return _textureRect; } }

	// Lays the glyphs out line by line from the top, each line centred on the widest; the block's size gives textRect.
	public override void UpdateLocalVertices()
	{
		_areLocalVerticesDirty = false;
		float lineHeight = _font.GetLineHeight(_textParams);
		string[] lines = _text.Replace("\r", "").Split('\n');
		float width = _font.GetTextWidth(_text, _textParams);
		SetTextureRect(width, lines.Length * lineHeight);

		List<FAtlasElement> glyphs = new List<FAtlasElement>();
		List<Rect> glyphRects = new List<Rect>();
		for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
		{
			float penX = _textureRect.xMin + _font.offsetX + (width - _font.GetTextWidth(lines[lineIndex], _textParams)) * 0.5f;
			float top = _textureRect.yMax - lineIndex * lineHeight + _font.offsetY;
			foreach (char c in lines[lineIndex])
			{
				FAtlasElement glyph = _font.GetElementForChar(c);
				if (glyph != null)
				{
					glyphs.Add(glyph);
					glyphRects.Add(new Rect(penX, top - glyph.sourceSize.y, glyph.sourceSize.x, glyph.sourceSize.y));
				}
				penX += _font.GetCharWidth(c);
			}
		}

		if (glyphs.Count != _numberOfFacetsNeeded)
		{
			Init(FFacetType.Quad, null, glyphs.Count);
		}
		SetVertexCount(glyphs.Count * 4);
		for (int i = 0; i < glyphs.Count; i++)
		{
			SetQuad(i, glyphRects[i], glyphs[i].uvRect);
		}
		_isMeshDirty = true;
	}
}

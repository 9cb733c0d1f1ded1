// Stand-in for Futile's FLabel: text in a loaded font, one quad per glyph; textRect is measured from the font's line height and advances.
using System.Collections.Generic;
using UnityEngine;

public class FLabel : FFacetNode
{
	protected FFont _font;
	protected string _fontName;
	protected string _text;
	protected FTextParams _textParams;
	protected Color _color = Futile.white;
	protected Color _alphaColor = Futile.white;
	protected float _anchorX = 0.5f;
	protected float _anchorY = 0.5f;
	protected FLabelAlignment _alignment = FLabelAlignment.Center;
	protected Rect _textRect;
	protected bool _isMeshDirty = false;

	// Glyph quads in the label's space: four corners (top-left, top-right, bottom-right, bottom-left) per glyph.
	private List<Vector2> _glyphVertices = new List<Vector2>();
	private List<FAtlasElement> _glyphElements = new List<FAtlasElement>();

	public FLabel(string fontName, string text) : this(fontName, text, new FTextParams())
	{
	}

	public FLabel(string fontName, string text, FTextParams textParams) : base()
	{
		_fontName = fontName;
		_font = Futile.atlasManager.GetFontWithName(fontName);
		_textParams = textParams ?? new FTextParams();
		_text = text ?? string.Empty;
		Init(FFacetType.Quad, _font.atlas, 0);
		CreateTextQuads();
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
				CreateTextQuads();
			}
		}
	}

	public FFont font { get { return _font; } }

	// The text's bounds in the label's own space (before its scale), placed by the anchors.
	public Rect textRect { get { return _textRect; } }

	public float anchorX
	{
		get { return _anchorX; }
		set { if (_anchorX != value) { _anchorX = value; CreateTextQuads(); } }
	}

	public float anchorY
	{
		get { return _anchorY; }
		set { if (_anchorY != value) { _anchorY = value; CreateTextQuads(); } }
	}

	// How lines shorter than the widest one sit within the text's width.
	public FLabelAlignment alignment
	{
		get { return _alignment; }
		set { if (_alignment != value) { _alignment = value; CreateTextQuads(); } }
	}

	public virtual Color color
	{
		get { return _color; }
		set
		{
			if (_color != value)
			{
				_color = value;
				_isAlphaDirty = true;
			}
		}
	}

	// Lays the glyphs out line by line from the top; the block's size gives textRect.
	protected void CreateTextQuads()
	{
		float lineHeight = _font.GetLineHeight(_textParams);
		string[] lines = _text.Split('\n');
		float width = _font.GetTextWidth(_text, _textParams);
		float height = lines.Length * lineHeight;
		float left = -_anchorX * width;
		float bottom = -_anchorY * height;
		_textRect = new Rect(left, bottom, width, height);

		_glyphVertices.Clear();
		_glyphElements.Clear();
		for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
		{
			string line = lines[lineIndex].Replace("\r", "");
			float lineWidth = _font.GetTextWidth(line, _textParams);
			float penX = left + _font.offsetX;
			if (_alignment == FLabelAlignment.Center) penX += (width - lineWidth) * 0.5f;
			else if (_alignment == FLabelAlignment.Right) penX += width - lineWidth;
			float top = bottom + height - lineIndex * lineHeight + _font.offsetY;
			foreach (char c in line)
			{
				float advance = _font.GetCharWidth(c);
				FAtlasElement glyph = _font.GetElementForChar(c);
				if (glyph != null)
				{
					_glyphElements.Add(glyph);
					_glyphVertices.Add(new Vector2(penX, top));
					_glyphVertices.Add(new Vector2(penX + glyph.sourceSize.x, top));
					_glyphVertices.Add(new Vector2(penX + glyph.sourceSize.x, top - glyph.sourceSize.y));
					_glyphVertices.Add(new Vector2(penX, top - glyph.sourceSize.y));
				}
				penX += advance + _textParams.kerningOffset;
			}
		}

		if (_glyphElements.Count != _numberOfFacetsNeeded)
		{
			Init(FFacetType.Quad, _font.atlas, _glyphElements.Count);
		}
		_isMeshDirty = true;
	}

	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		bool wasMatrixDirty = _isMatrixDirty;
		bool wasAlphaDirty = _isAlphaDirty;

		UpdateDepthMatrixAlpha(shouldForceDirty, shouldUpdateDepth);

		if (shouldUpdateDepth) UpdateFacets();

		if (wasMatrixDirty || shouldForceDirty || shouldUpdateDepth) _isMeshDirty = true;

		if (wasAlphaDirty || shouldForceDirty)
		{
			_isMeshDirty = true;
			_color.ApplyMultipliedAlpha(ref _alphaColor, _concatenatedAlpha);
		}

		if (_isMeshDirty) PopulateRenderLayer();
	}

	public override void PopulateRenderLayer()
	{
		if (_isOnStage && _firstFacetIndex != -1)
		{
			_isMeshDirty = false;
			Vector3[] vertices = _renderLayer.vertices;
			Vector2[] uvs = _renderLayer.uvs;
			Color[] colors = _renderLayer.colors;
			int vertexIndex = _firstFacetIndex * 4;
			for (int i = 0; i < _glyphElements.Count; i++)
			{
				FAtlasElement glyph = _glyphElements[i];
				for (int corner = 0; corner < 4; corner++)
				{
					_concatenatedMatrix.ApplyVector3FromLocalVector2(ref vertices[vertexIndex + corner], _glyphVertices[i * 4 + corner], _meshZ);
					colors[vertexIndex + corner] = _alphaColor;
				}
				uvs[vertexIndex] = glyph.uvTopLeft;
				uvs[vertexIndex + 1] = glyph.uvTopRight;
				uvs[vertexIndex + 2] = glyph.uvBottomRight;
				uvs[vertexIndex + 3] = glyph.uvBottomLeft;
				vertexIndex += 4;
			}
			_renderLayer.HandleVertsChange();
		}
	}

	public override string ToString()
	{
		return "FLabel(" + _text + ")";
	}
}

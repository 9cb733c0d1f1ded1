// Stand-in for Futile's FSprite: one atlas element as a quad, with anchors, colour and a size that reads and sets the scale.
using UnityEngine;

public class FSprite : FFacetNode
{
	protected FAtlasElement _element;
	protected Color _color = Futile.white;
	protected Color _alphaColor = Futile.white;
	protected float _anchorX = 0.5f;
	protected float _anchorY = 0.5f;
	protected Rect _textureRect;
	protected Vector2[] _localVertices = new Vector2[4];
	protected bool _isMeshDirty = false;
	protected bool _areLocalVerticesDirty = false;

	// For subclasses that call Init themselves.
	protected FSprite() : base()
	{
	}

	public FSprite(string elementName) : this(Futile.atlasManager.GetElementWithName(elementName))
	{
	}

	public FSprite(FAtlasElement element) : base()
	{
		Init(FFacetType.Quad, element, 1);
		_isAlphaDirty = true;
	}

	protected override void Init(FFacetType facetType, FAtlasElement element, int numberOfFacetsNeeded)
	{
		_element = element;
		base.Init(facetType, element, numberOfFacetsNeeded);
		UpdateLocalVertices();
	}

	public FAtlasElement element
	{
		get { return _element; }
		set
		{
			if (_element != value)
			{
				_element = value;
				HandleElementChanged();
			}
		}
	}

	public void SetElementByName(string elementName)
	{
		element = Futile.atlasManager.GetElementWithName(elementName);
	}

	// Re-reads the element's size and uvs; the atlas is taken from the element.
	public void HandleElementChanged()
	{
		if (_element == null) return;
		if (_atlas != _element.atlas)
		{
			_atlas = _element.atlas;
			if (_isOnStage && _stage != null) _stage.HandleFacetsChanged();
		}
		UpdateLocalVertices();
	}

	// Builds the quad's corners (top-left, top-right, bottom-right, bottom-left) around the anchor.
	public virtual void UpdateLocalVertices()
	{
		_areLocalVerticesDirty = false;
		if (_element == null) return;
		float width = _element.sourceSize.x;
		float height = _element.sourceSize.y;
		_textureRect = new Rect(-_anchorX * width, -_anchorY * height, width, height);
		_localVertices[0] = new Vector2(_textureRect.xMin, _textureRect.yMax);
		_localVertices[1] = new Vector2(_textureRect.xMax, _textureRect.yMax);
		_localVertices[2] = new Vector2(_textureRect.xMax, _textureRect.yMin);
		_localVertices[3] = new Vector2(_textureRect.xMin, _textureRect.yMin);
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

		if (_areLocalVerticesDirty) UpdateLocalVertices();

		if (_isMeshDirty) PopulateRenderLayer();
	}

	public override void PopulateRenderLayer()
	{
		if (_isOnStage && _firstFacetIndex != -1)
		{
			_isMeshDirty = false;
			int vertexIndex0 = _firstFacetIndex * 4;
			Vector3[] vertices = _renderLayer.vertices;
			Vector2[] uvs = _renderLayer.uvs;
			Color[] colors = _renderLayer.colors;
			for (int i = 0; i < 4; i++)
			{
				_concatenatedMatrix.ApplyVector3FromLocalVector2(ref vertices[vertexIndex0 + i], _localVertices[i], _meshZ);
				colors[vertexIndex0 + i] = _alphaColor;
			}
			uvs[vertexIndex0] = _element.uvTopLeft;
			uvs[vertexIndex0 + 1] = _element.uvTopRight;
			uvs[vertexIndex0 + 2] = _element.uvBottomRight;
			uvs[vertexIndex0 + 3] = _element.uvBottomLeft;
			_renderLayer.HandleVertsChange();
		}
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

	// The sprite's rectangle in its own space, before its scale (for slice sprites, their set size).
	public virtual Rect textureRect { get { return _textureRect; } }

	// Scaled size: reading gives scale times the element size, setting changes the scale.
	public virtual float width
	{
		get { return _scaleX * _textureRect.width; }
		set { _scaleX = value / _textureRect.width; _isMatrixDirty = true; }
	}

	public virtual float height
	{
		get { return _scaleY * _textureRect.height; }
		set { _scaleY = value / _textureRect.height; _isMatrixDirty = true; }
	}

	public virtual float anchorX
	{
		get { return _anchorX; }
		set
		{
			if (_anchorX != value)
			{
				_anchorX = value;
				UpdateLocalVertices();
			}
		}
	}

	public virtual float anchorY
	{
		get { return _anchorY; }
		set
		{
			if (_anchorY != value)
			{
				_anchorY = value;
				UpdateLocalVertices();
			}
		}
	}

	public override string ToString()
	{
		return "FSprite(" + (_element == null ? "" : _element.name) + ")";
	}
}

// Stand-in for Futile's FFacetNode: a node made of quads or triangles, with a colour, anchors and vertices in its own space, written to a render layer of its own (never drawn).
using UnityEngine;

public class FFacetNode : FNode
{
	// Nothing is drawn, so the shader is only kept.
	public FShader shader = FShader.Basic;

	protected FFacetType _facetType = FFacetType.Quad;
	protected int _numberOfFacetsNeeded = 0;
	protected int _firstFacetIndex = -1;
	protected FFacetRenderLayer _renderLayer = null;
	protected float _meshZ = 0f;

	protected Color _color = Futile.white;
	protected Color _alphaColor = Futile.white;
	protected float _anchorX = 0.5f;
	protected float _anchorY = 0.5f;
	// The node's bounds in its own space (before its scale), placed by the anchors.
	protected Rect _textureRect;
	// Corners in the node's own space and their uvs: PopulateRenderLayer writes them in _alphaColor.
	protected Vector2[] _localVertices = new Vector2[0];
	protected Vector2[] _localUVs = new Vector2[0];
	protected bool _isMeshDirty = false;
	protected bool _areLocalVerticesDirty = false;

	// May be called again with another count; the node gets its facets at the next redraw. Nothing is batched, so the atlas is not kept.
	protected void Init(FFacetType facetType, FAtlas atlas, int numberOfFacetsNeeded)
	{
		_facetType = facetType;
		_numberOfFacetsNeeded = numberOfFacetsNeeded;
		_firstFacetIndex = -1;
		if (_isOnStage) _stage.HandleFacetsChanged();
	}

	public Color color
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

	public float anchorX
	{
		get { return _anchorX; }
		set { if (_anchorX != value) { _anchorX = value; UpdateLocalVertices(); } }
	}

	public float anchorY
	{
		get { return _anchorY; }
		set { if (_anchorY != value) { _anchorY = value; UpdateLocalVertices(); } }
	}

	// Rebuilds _textureRect and the local vertices.
	public virtual void UpdateLocalVertices()
	{
	}

	protected void SetTextureRect(float width, float height)
	{
		_textureRect = new Rect(-_anchorX * width, -_anchorY * height, width, height);
	}

	protected void SetVertexCount(int count)
	{
		if (_localVertices.Length == count) return;
		_localVertices = new Vector2[count];
		_localUVs = new Vector2[count];
	}

	// Quad number quad: the corners of rect (top-left, top-right, bottom-right, bottom-left) with the same corners of uvRect.
	protected void SetQuad(int quad, Rect rect, Rect uvRect)
	{
		for (int corner = 0; corner < 4; corner++)
		{
			bool isLeft = corner == 0 || corner == 3;
			bool isTop = corner < 2;
			_localVertices[quad * 4 + corner] = new Vector2(isLeft ? rect.xMin : rect.xMax, isTop ? rect.yMax : rect.yMin);
			_localUVs[quad * 4 + corner] = new Vector2(isLeft ? uvRect.xMin : uvRect.xMax, isTop ? uvRect.yMax : uvRect.yMin);
		}
	}

	// Gives the node its facets: called in a redraw after the stage's facets changed. The layer is the node's own, so they start at 0.
	public void UpdateFacets()
	{
		_firstFacetIndex = -1;
		if (!_isOnStage || _numberOfFacetsNeeded <= 0) return;
		int vertexCount = _numberOfFacetsNeeded * (_facetType == FFacetType.Triangle ? 3 : 4);
		if (_renderLayer == null || _renderLayer.vertices.Length < vertexCount) _renderLayer = new FFacetRenderLayer(vertexCount);
		_firstFacetIndex = 0;
	}

	// Writes the local vertices (through the node's matrix), their uvs and the colour into the render layer.
	public virtual void PopulateRenderLayer()
	{
		if (_isOnStage && _firstFacetIndex != -1)
		{
			_isMeshDirty = false;
			for (int i = 0; i < _localVertices.Length; i++)
			{
				_concatenatedMatrix.ApplyVector3FromLocalVector2(ref _renderLayer.vertices[i], _localVertices[i], _meshZ);
				_renderLayer.uvs[i] = _localUVs[i];
				_renderLayer.colors[i] = _alphaColor;
			}
			_renderLayer.HandleVertsChange();
		}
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
}

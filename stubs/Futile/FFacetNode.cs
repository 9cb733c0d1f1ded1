// Stand-in for Futile's FFacetNode: a node that owns a run of quads or triangles in its stage's render layers.
public class FFacetNode : FNode
{
	protected FFacetType _facetType = FFacetType.Quad;
	protected FAtlas _atlas = null;
	protected FShader _shader = FShader.Basic;
	protected int _numberOfFacetsNeeded = 0;
	protected int _firstFacetIndex = -1;
	protected FFacetRenderLayer _renderLayer = null;
	protected float _meshZ = 0f;
	protected bool _hasInited = false;

	public FFacetNode() : base()
	{
	}

	// May be called again with another count; the node gets its new facets at the next redraw.
	protected void Init(FFacetType facetType, FAtlas atlas, int numberOfFacetsNeeded)
	{
		_facetType = facetType;
		_atlas = atlas;
		_numberOfFacetsNeeded = numberOfFacetsNeeded;
		_hasInited = true;
		_firstFacetIndex = -1;
		if (_isOnStage && _stage != null) _stage.HandleFacetsChanged();
	}

	protected virtual void Init(FFacetType facetType, FAtlasElement element, int numberOfFacetsNeeded)
	{
		Init(facetType, element.atlas, numberOfFacetsNeeded);
	}

	public FShader shader
	{
		get { return _shader; }
		set
		{
			if (_shader != value)
			{
				_shader = value;
				if (_isOnStage && _stage != null) _stage.HandleFacetsChanged();
			}
		}
	}

	public int firstFacetIndex { get { return _firstFacetIndex; } }
	public FFacetRenderLayer renderLayer { get { return _renderLayer; } }

	// Claims this node's facets; called in draw order while the stage updates depths.
	public virtual void UpdateFacets()
	{
		if (!_hasInited || !_isOnStage || _stage == null || _numberOfFacetsNeeded <= 0)
		{
			_firstFacetIndex = -1;
			return;
		}
		_renderLayer = _stage.renderer.GetFacets(_facetType, _atlas, _shader, _numberOfFacetsNeeded, out _firstFacetIndex);
	}

	// Writes this node's vertices, uvs and colours into its render layer.
	public virtual void PopulateRenderLayer()
	{
	}

	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		bool wasMatrixDirty = _isMatrixDirty;
		bool wasAlphaDirty = _isAlphaDirty;
		UpdateDepthMatrixAlpha(shouldForceDirty, shouldUpdateDepth);
		if (shouldUpdateDepth) UpdateFacets();
		if (wasMatrixDirty || wasAlphaDirty || shouldForceDirty || shouldUpdateDepth) PopulateRenderLayer();
	}

	public override void HandleAddedToStage()
	{
		_firstFacetIndex = -1;
		base.HandleAddedToStage();
	}

	public override void HandleRemovedFromStage()
	{
		_firstFacetIndex = -1;
		_renderLayer = null;
		base.HandleRemovedFromStage();
	}
}

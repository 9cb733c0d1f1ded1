// Stand-in for Futile's FStage: the root container of one layer of the screen; stages draw in the order of Futile.stages.
public class FStage : FContainer
{
	public string name;

	internal int nextNodeDepth = 0;

	private bool _needsDepthUpdate = true;
	private FRenderer _renderer = new FRenderer();

	public FStage(string name) : base()
	{
		this.name = name;
		_stage = this;
		_isOnStage = true;
	}

	internal FRenderer renderer { get { return _renderer; } }

	// Draw order or facet counts changed: the next redraw reassigns depths and render-layer facets.
	public void HandleFacetsChanged()
	{
		_needsDepthUpdate = true;
	}

	// Called once a frame (Futile's LateUpdate): updates matrices and alpha and fills the render layers.
	public void Redraw()
	{
		bool shouldUpdateDepth = _needsDepthUpdate;
		_needsDepthUpdate = false;
		if (shouldUpdateDepth)
		{
			nextNodeDepth = 0;
			_renderer.StartFacetUpdate();
		}
		Redraw(false, shouldUpdateDepth);
		if (shouldUpdateDepth)
		{
			_renderer.EndFacetUpdate();
		}
	}

	public override string ToString()
	{
		return "FStage(" + name + ")";
	}
}

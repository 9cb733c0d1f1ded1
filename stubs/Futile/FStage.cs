// Stand-in for Futile's FStage: the root container of one layer of the screen; stages draw in the order of Futile.stages.
public class FStage : FContainer
{
	private bool _needsFacetUpdate = true;

	public FStage(string name) : base()
	{
		_stage = this;
		_isOnStage = true;
	}

	// Nodes came or changed their facet count: the next redraw gives facets out again.
	public void HandleFacetsChanged()
	{
		_needsFacetUpdate = true;
	}

	// Called once a frame (Futile's LateUpdate): updates matrices and alpha and fills the render layers.
	public void Redraw()
	{
		bool shouldUpdateDepth = _needsFacetUpdate;
		_needsFacetUpdate = false;
		Redraw(false, shouldUpdateDepth);
	}
}

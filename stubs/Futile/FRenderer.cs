// Stand-in for Futile's renderer: hands out facet ranges in render layers in draw order (a new layer when atlas, shader or facet type changes). Nothing is drawn.
using System.Collections.Generic;

public class FRenderer
{
	private List<FFacetRenderLayer> _layers = new List<FFacetRenderLayer>();
	private int _layerIndex = -1;

	public List<FFacetRenderLayer> layers { get { return _layers; } }

	public void StartFacetUpdate()
	{
		_layerIndex = -1;
	}

	// Gives the node the next numberOfFacets facets; firstFacetIndex is where they start in the returned layer.
	public FFacetRenderLayer GetFacets(FFacetType facetType, FAtlas atlas, FShader shader, int numberOfFacets, out int firstFacetIndex)
	{
		FFacetRenderLayer layer = _layerIndex >= 0 ? _layers[_layerIndex] : null;
		if (layer == null || !layer.Matches(facetType, atlas, shader))
		{
			_layerIndex++;
			if (_layerIndex < _layers.Count && _layers[_layerIndex].Matches(facetType, atlas, shader))
			{
				layer = _layers[_layerIndex];
			}
			else
			{
				layer = new FFacetRenderLayer(facetType, atlas, shader);
				if (_layerIndex < _layers.Count) _layers[_layerIndex] = layer;
				else _layers.Add(layer);
			}
			layer.Open();
		}
		firstFacetIndex = layer.ClaimFacets(numberOfFacets);
		return layer;
	}

	public void EndFacetUpdate()
	{
		int used = _layerIndex + 1;
		if (used < _layers.Count)
		{
			_layers.RemoveRange(used, _layers.Count - used);
		}
	}
}

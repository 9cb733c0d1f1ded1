// Stand-in for Futile's render layer: the vertex, uv and colour arrays that facet nodes fill (kept, never drawn).
using UnityEngine;

public class FFacetRenderLayer
{
	public FFacetType facetType;
	public FAtlas atlas;
	public FShader shader;

	public Vector3[] vertices = new Vector3[0];
	public Vector2[] uvs = new Vector2[0];
	public Color[] colors = new Color[0];

	private int _facetCount = 0;
	private int _changeCount = 0;

	public FFacetRenderLayer(FFacetType facetType, FAtlas atlas, FShader shader)
	{
		this.facetType = facetType;
		this.atlas = atlas;
		this.shader = shader;
	}

	public int vertsPerFacet { get { return facetType == FFacetType.Triangle ? 3 : 4; } }
	public int facetCount { get { return _facetCount; } }

	// How many times the arrays were refilled (the real layer would upload its mesh then).
	public int changeCount { get { return _changeCount; } }

	public bool Matches(FFacetType facetType, FAtlas atlas, FShader shader)
	{
		return this.facetType == facetType && this.atlas == atlas && this.shader == shader;
	}

	public void Open()
	{
		_facetCount = 0;
	}

	// The arrays grow at once, so indices handed out stay valid.
	public int ClaimFacets(int numberOfFacets)
	{
		int first = _facetCount;
		_facetCount += numberOfFacets;
		int neededVerts = _facetCount * vertsPerFacet;
		if (vertices.Length < neededVerts)
		{
			int size = System.Math.Max(neededVerts, vertices.Length * 2);
			System.Array.Resize(ref vertices, size);
			System.Array.Resize(ref uvs, size);
			System.Array.Resize(ref colors, size);
		}
		return first;
	}

	public void HandleVertsChange()
	{
		_changeCount++;
	}
}

// Stand-in for Futile's render layer: the vertex, uv and colour arrays that facet nodes fill (kept, never drawn).
using UnityEngine;

public class FFacetRenderLayer
{
	public Vector3[] vertices;
	public Vector2[] uvs;
	public Color[] colors;

	public FFacetRenderLayer(int vertexCount)
	{
		vertices = new Vector3[vertexCount];
		uvs = new Vector2[vertexCount];
		colors = new Color[vertexCount];
	}

	// Where the real layer would upload its mesh.
	public void HandleVertsChange()
	{
	}
}

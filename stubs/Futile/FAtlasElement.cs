// Stand-in for Futile's FAtlasElement: one named image in an atlas, with its size and uv corners.
using UnityEngine;

public class FAtlasElement
{
	public string name;
	public FAtlas atlas;

	// The image's size; sourceRect is the same at the origin (nothing is trimmed).
	public Rect sourceRect;
	public Vector2 sourceSize;

	// Where it sits on the atlas texture in uv space (0..1, y up); set by its FAtlas.
	public Rect uvRect;

	public FAtlasElement(string name, float width, float height)
	{
		this.name = name;
		sourceSize = new Vector2(width, height);
		sourceRect = new Rect(0f, 0f, width, height);
	}

	public Vector2 uvTopLeft { get { return new Vector2(uvRect.xMin, uvRect.yMax); } }
	public Vector2 uvTopRight { get { return new Vector2(uvRect.xMax, uvRect.yMax); } }
	public Vector2 uvBottomRight { get { return new Vector2(uvRect.xMax, uvRect.yMin); } }
	public Vector2 uvBottomLeft { get { return new Vector2(uvRect.xMin, uvRect.yMin); } }
}

// Stand-in for Futile's FAtlasElement: one named image in an atlas, with its size and uv corners.
using UnityEngine;

public class FAtlasElement
{
	public string name;
	public FAtlas atlas;
	public int indexInAtlas;

	// The image as drawn: sourceRect is the untrimmed area (x, y, width, height) within sourceSize.
	public Rect sourceRect;
	public Vector2 sourceSize;
	public Vector2 sourcePixelSize;
	public bool isTrimmed = false;

	// Where it sits on the atlas texture, in pixels, and the same in uv space (0..1, y up).
	public Rect atlasRect;
	public Rect uvRect;
	public Vector2 uvTopLeft;
	public Vector2 uvTopRight;
	public Vector2 uvBottomRight;
	public Vector2 uvBottomLeft;

	public FAtlasElement(string name, float width, float height)
	{
		this.name = name;
		sourceSize = new Vector2(width, height);
		sourcePixelSize = sourceSize;
		sourceRect = new Rect(0f, 0f, width, height);
	}

	internal void SetUVs(Vector2 textureSize)
	{
		float left = atlasRect.x / textureSize.x;
		float right = (atlasRect.x + atlasRect.width) / textureSize.x;
		float top = 1f - atlasRect.y / textureSize.y;
		float bottom = 1f - (atlasRect.y + atlasRect.height) / textureSize.y;
		uvRect = new Rect(left, bottom, right - left, top - bottom);
		uvTopLeft = new Vector2(left, top);
		uvTopRight = new Vector2(right, top);
		uvBottomRight = new Vector2(right, bottom);
		uvBottomLeft = new Vector2(left, bottom);
	}

	public override string ToString()
	{
		return "FAtlasElement(" + name + ")";
	}
}

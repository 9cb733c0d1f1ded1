// Stand-in for Futile's FSliceSprite: an element stretched to a set width and height as nine quads, keeping its inset edges.
using UnityEngine;

public class FSliceSprite : FSprite
{
	protected float _insetTop;
	protected float _insetRight;
	protected float _insetBottom;
	protected float _insetLeft;
	protected float _width;
	protected float _height;

	public FSliceSprite(string elementName, float width, float height, float insetTop, float insetRight, float insetBottom, float insetLeft)
		: this(Futile.atlasManager.GetElementWithName(elementName), width, height, insetTop, insetRight, insetBottom, insetLeft)
	{
	}

	public FSliceSprite(FAtlasElement element, float width, float height, float insetTop, float insetRight, float insetBottom, float insetLeft) : base()
	{
		_width = width;
		_height = height;
		_insetTop = insetTop;
		_insetRight = insetRight;
		_insetBottom = insetBottom;
		_insetLeft = insetLeft;
		Init(FFacetType.Quad, element, 9);
	}

	// Nine quads, three columns by three rows from the bottom left: the corners keep their inset size, the rest stretches.
	public override void UpdateLocalVertices()
	{
		_areLocalVerticesDirty = false;
		SetTextureRect(_width, _height);
		Rect r = _textureRect;
		Rect uv = _element.uvRect;
		float[] xs = { r.xMin, r.xMin + Mathf.Min(_insetLeft, _width * 0.5f), r.xMax - Mathf.Min(_insetRight, _width * 0.5f), r.xMax };
		float[] ys = { r.yMin, r.yMin + Mathf.Min(_insetBottom, _height * 0.5f), r.yMax - Mathf.Min(_insetTop, _height * 0.5f), r.yMax };
		float[] us = { uv.xMin, uv.xMin + uv.width * _insetLeft / _element.sourceSize.x, uv.xMax - uv.width * _insetRight / _element.sourceSize.x, uv.xMax };
		float[] vs = { uv.yMin, uv.yMin + uv.height * _insetBottom / _element.sourceSize.y, uv.yMax - uv.height * _insetTop / _element.sourceSize.y, uv.yMax };

		SetVertexCount(36);
		for (int row = 0; row < 3; row++)
		{
			for (int column = 0; column < 3; column++)
			{
				SetQuad(row * 3 + column, Rect.MinMaxRect(xs[column], ys[row], xs[column + 1], ys[row + 1]), Rect.MinMaxRect(us[column], vs[row], us[column + 1], vs[row + 1]));
			}
		}
		_isMeshDirty = true;
	}

	// The slice size itself (not a scale): setting it re-lays the nine quads.
	public override float width
	{
		get { return _width; }
		set { _width = value; UpdateLocalVertices(); }
	}

	public override float height
	{
		get { return _height; }
		set { _height = value; UpdateLocalVertices(); }
	}
}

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

	// Nine quads: three columns by three rows, each with its corners and uvs.
	private Vector2[] _sliceVertices = new Vector2[36];
	private Vector2[] _sliceUVs = new Vector2[36];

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
		_isAlphaDirty = true;
	}

	public override void UpdateLocalVertices()
	{
		_areLocalVerticesDirty = false;
		if (_element == null) return;
		_textureRect = new Rect(-_anchorX * _width, -_anchorY * _height, _width, _height);

		float elementWidth = _element.sourceSize.x;
		float elementHeight = _element.sourceSize.y;
		float left = Mathf.Min(_insetLeft, _width * 0.5f);
		float right = Mathf.Min(_insetRight, _width * 0.5f);
		float bottom = Mathf.Min(_insetBottom, _height * 0.5f);
		float top = Mathf.Min(_insetTop, _height * 0.5f);

		float[] xs = { _textureRect.xMin, _textureRect.xMin + left, _textureRect.xMax - right, _textureRect.xMax };
		float[] ys = { _textureRect.yMin, _textureRect.yMin + bottom, _textureRect.yMax - top, _textureRect.yMax };
		float uvLeft = _element.uvBottomLeft.x;
		float uvRight = _element.uvTopRight.x;
		float uvBottom = _element.uvBottomLeft.y;
		float uvTop = _element.uvTopRight.y;
		float[] us = { uvLeft, uvLeft + (uvRight - uvLeft) * _insetLeft / elementWidth, uvRight - (uvRight - uvLeft) * _insetRight / elementWidth, uvRight };
		float[] vs = { uvBottom, uvBottom + (uvTop - uvBottom) * _insetBottom / elementHeight, uvTop - (uvTop - uvBottom) * _insetTop / elementHeight, uvTop };

		int index = 0;
		for (int row = 0; row < 3; row++)
		{
			for (int column = 0; column < 3; column++)
			{
				_sliceVertices[index] = new Vector2(xs[column], ys[row + 1]);
				_sliceVertices[index + 1] = new Vector2(xs[column + 1], ys[row + 1]);
				_sliceVertices[index + 2] = new Vector2(xs[column + 1], ys[row]);
				_sliceVertices[index + 3] = new Vector2(xs[column], ys[row]);
				_sliceUVs[index] = new Vector2(us[column], vs[row + 1]);
				_sliceUVs[index + 1] = new Vector2(us[column + 1], vs[row + 1]);
				_sliceUVs[index + 2] = new Vector2(us[column + 1], vs[row]);
				_sliceUVs[index + 3] = new Vector2(us[column], vs[row]);
				index += 4;
			}
		}
		_isMeshDirty = true;
	}

	public override void PopulateRenderLayer()
	{
		if (_isOnStage && _firstFacetIndex != -1)
		{
			_isMeshDirty = false;
			int vertexIndex0 = _firstFacetIndex * 4;
			Vector3[] vertices = _renderLayer.vertices;
			Vector2[] uvs = _renderLayer.uvs;
			Color[] colors = _renderLayer.colors;
			for (int i = 0; i < 36; i++)
			{
				_concatenatedMatrix.ApplyVector3FromLocalVector2(ref vertices[vertexIndex0 + i], _sliceVertices[i], _meshZ);
				uvs[vertexIndex0 + i] = _sliceUVs[i];
				colors[vertexIndex0 + i] = _alphaColor;
			}
			_renderLayer.HandleVertsChange();
		}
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

// Stand-in for Futile's FRadialWipeSprite: the part of an element inside a pie slice of percentage (0..1) of a turn from baseAngle (degrees).
using UnityEngine;

public class FRadialWipeSprite : FSprite
{
	private const int SLICES = 16;

	protected bool _isClockwise;
	protected float _baseAngle;
	protected float _percentage;

	private Vector2[] _pieVertices = new Vector2[SLICES * 3];

	public FRadialWipeSprite(string elementName, bool isClockwise, float baseAngle, float percentage) : base()
	{
		_isClockwise = isClockwise;
		_baseAngle = baseAngle;
		_percentage = Mathf.Clamp01(percentage);
		Init(FFacetType.Triangle, Futile.atlasManager.GetElementWithName(elementName), SLICES);
		_isAlphaDirty = true;
	}

	public float percentage { get { return _percentage; } set { _percentage = Mathf.Clamp01(value); UpdateLocalVertices(); } }
	public float baseAngle { get { return _baseAngle; } set { _baseAngle = value; UpdateLocalVertices(); } }
	public bool isClockwise { get { return _isClockwise; } set { _isClockwise = value; UpdateLocalVertices(); } }

	// A fan of triangles from the centre; angle 0 points up and the sweep is percentage of a turn.
	public override void UpdateLocalVertices()
	{
		base.UpdateLocalVertices();
		if (_element == null || _pieVertices == null) return;
		Vector2 centre = new Vector2(_textureRect.center.x, _textureRect.center.y);
		float radius = Mathf.Sqrt(_textureRect.width * _textureRect.width + _textureRect.height * _textureRect.height) * 0.5f;
		float sweep = _percentage * 360f / SLICES * (_isClockwise ? 1f : -1f);
		for (int i = 0; i < SLICES; i++)
		{
			float a0 = (_baseAngle + sweep * i) * Mathf.Deg2Rad;
			float a1 = (_baseAngle + sweep * (i + 1)) * Mathf.Deg2Rad;
			_pieVertices[i * 3] = centre;
			_pieVertices[i * 3 + 1] = Clip(centre + new Vector2(Mathf.Sin(a0), Mathf.Cos(a0)) * radius);
			_pieVertices[i * 3 + 2] = Clip(centre + new Vector2(Mathf.Sin(a1), Mathf.Cos(a1)) * radius);
		}
	}

	private Vector2 Clip(Vector2 point)
	{
		return new Vector2(Mathf.Clamp(point.x, _textureRect.xMin, _textureRect.xMax), Mathf.Clamp(point.y, _textureRect.yMin, _textureRect.yMax));
	}

	public override void PopulateRenderLayer()
	{
		if (_isOnStage && _firstFacetIndex != -1)
		{
			_isMeshDirty = false;
			int vertexIndex0 = _firstFacetIndex * 3;
			Rect uv = _element.uvRect;
			for (int i = 0; i < SLICES * 3; i++)
			{
				Vector2 local = _pieVertices[i];
				_concatenatedMatrix.ApplyVector3FromLocalVector2(ref _renderLayer.vertices[vertexIndex0 + i], local, _meshZ);
				_renderLayer.uvs[vertexIndex0 + i] = new Vector2(
					uv.xMin + uv.width * (local.x - _textureRect.xMin) / _textureRect.width,
					uv.yMin + uv.height * (local.y - _textureRect.yMin) / _textureRect.height);
				_renderLayer.colors[vertexIndex0 + i] = _alphaColor;
			}
			_renderLayer.HandleVertsChange();
		}
	}
}

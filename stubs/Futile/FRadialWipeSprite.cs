// Stand-in for Futile's FRadialWipeSprite: the part of an element inside a pie slice of percentage (0..1) of a turn from baseAngle (degrees).
using UnityEngine;

public class FRadialWipeSprite : FSprite
{
	private const int SLICES = 16;

	protected bool _isClockwise;
	protected float _baseAngle;
	protected float _percentage;

	public FRadialWipeSprite(string elementName, bool isClockwise, float baseAngle, float percentage) : base()
	{
		_isClockwise = isClockwise;
		_baseAngle = baseAngle;
		_percentage = Mathf.Clamp01(percentage);
		Init(FFacetType.Triangle, Futile.atlasManager.GetElementWithName(elementName), SLICES);
	}

	// A fan of triangles from the centre, clipped to the element; angle 0 points up and the sweep is percentage of a turn.
	public override void UpdateLocalVertices()
	{
		base.UpdateLocalVertices();
		Rect r = _textureRect;
		Rect uv = _element.uvRect;
		float radius = Mathf.Sqrt(r.width * r.width + r.height * r.height) * 0.5f;
		float sweep = _percentage * 360f / SLICES * (_isClockwise ? 1f : -1f);
		SetVertexCount(SLICES * 3);
		for (int i = 0; i < SLICES * 3; i++)
		{
			// Each triangle: the centre, then the edge at the start and at the end of its slice.
			Vector2 point = r.center;
			if (i % 3 != 0)
			{
				float angle = (_baseAngle + sweep * (i / 3 + i % 3 - 1)) * Mathf.Deg2Rad;
				point += new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * radius;
				point = new Vector2(Mathf.Clamp(point.x, r.xMin, r.xMax), Mathf.Clamp(point.y, r.yMin, r.yMax));
			}
			_localVertices[i] = point;
			_localUVs[i] = new Vector2(uv.xMin + uv.width * (point.x - r.xMin) / r.width, uv.yMin + uv.height * (point.y - r.yMin) / r.height);
		}
	}
}

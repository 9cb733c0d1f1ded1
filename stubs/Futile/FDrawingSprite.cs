// Stand-in for Futile's FDrawingSprite: a polyline drawn with pen moves (MoveTo, LineTo), one quad per segment in the line thickness; the line colour is the sprite's colour.
using System.Collections.Generic;
using UnityEngine;

public class FDrawingSprite : FSprite
{
	private List<Vector2> _lineVertices = new List<Vector2>();
	private Vector2 _pen;
	private float _lineThickness = 1f;

	public FDrawingSprite(string elementName) : base(elementName)
	{
		Init(FFacetType.Quad, _element, 0);
	}

	public void SetLineColor(Color color)
	{
		this.color = color;
	}

	public void SetLineThickness(float thickness)
	{
		_lineThickness = thickness;
	}

	public void MoveTo(float x, float y)
	{
		_pen = new Vector2(x, y);
	}

	// The segment from the pen, as thick as the line is now.
	public void LineTo(float x, float y)
	{
		Vector2 end = new Vector2(x, y);
		Vector2 direction = (end - _pen).normalized;
		Vector2 side = new Vector2(-direction.y, direction.x) * (_lineThickness * 0.5f);
		_lineVertices.AddRange(new Vector2[] { _pen + side, end + side, end - side, _pen - side });
		_pen = end;
		Init(FFacetType.Quad, _element, _lineVertices.Count / 4);
	}

	// Each segment's quad, with the whole element's uvs.
	public override void UpdateLocalVertices()
	{
		base.UpdateLocalVertices();
		SetVertexCount(_lineVertices.Count);
		for (int quad = 0; quad < _lineVertices.Count / 4; quad++)
		{
			SetQuad(quad, _textureRect, _element.uvRect);
		}
		_lineVertices.CopyTo(_localVertices);
	}
}

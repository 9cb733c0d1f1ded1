// Stand-in for Futile's FDrawingSprite: a polyline drawn with pen moves (MoveTo, LineTo), one quad per segment in the line colour and thickness.
using System.Collections.Generic;
using UnityEngine;

public class FDrawingSprite : FSprite
{
	private class Segment
	{
		public Vector2 start;
		public Vector2 end;
		public float thickness;
		public Color color;
	}

	private List<Segment> _segments = new List<Segment>();
	private Vector2 _pen;
	private float _lineThickness = 1f;
	private Color _lineColor = Color.white;

	public FDrawingSprite(string elementName) : base(elementName)
	{
		Init(FFacetType.Quad, _element, 0);
	}

	public void SetLineColor(Color color)
	{
		_lineColor = color;
	}

	public void SetLineThickness(float thickness)
	{
		_lineThickness = thickness;
	}

	public void MoveTo(float x, float y)
	{
		_pen = new Vector2(x, y);
	}

	public void LineTo(float x, float y)
	{
		Segment segment = new Segment();
		segment.start = _pen;
		segment.end = new Vector2(x, y);
		segment.thickness = _lineThickness;
		segment.color = _lineColor;
		_segments.Add(segment);
		_pen = segment.end;
		Init(FFacetType.Quad, _element, _segments.Count);
	}

	public override void PopulateRenderLayer()
	{
		if (_isOnStage && _firstFacetIndex != -1)
		{
			_isMeshDirty = false;
			int vertexIndex = _firstFacetIndex * 4;
			foreach (Segment segment in _segments)
			{
				Vector2 direction = (segment.end - segment.start).normalized;
				Vector2 side = new Vector2(-direction.y, direction.x) * (segment.thickness * 0.5f);
				Color color = segment.color.CloneWithMultipliedAlpha(_concatenatedAlpha);
				_concatenatedMatrix.ApplyVector3FromLocalVector2(ref _renderLayer.vertices[vertexIndex], segment.start + side, _meshZ);
				_concatenatedMatrix.ApplyVector3FromLocalVector2(ref _renderLayer.vertices[vertexIndex + 1], segment.end + side, _meshZ);
				_concatenatedMatrix.ApplyVector3FromLocalVector2(ref _renderLayer.vertices[vertexIndex + 2], segment.end - side, _meshZ);
				_concatenatedMatrix.ApplyVector3FromLocalVector2(ref _renderLayer.vertices[vertexIndex + 3], segment.start - side, _meshZ);
				_renderLayer.uvs[vertexIndex] = _element.uvTopLeft;
				_renderLayer.uvs[vertexIndex + 1] = _element.uvTopRight;
				_renderLayer.uvs[vertexIndex + 2] = _element.uvBottomRight;
				_renderLayer.uvs[vertexIndex + 3] = _element.uvBottomLeft;
				for (int i = 0; i < 4; i++) _renderLayer.colors[vertexIndex + i] = color;
				vertexIndex += 4;
			}
			_renderLayer.HandleVertsChange();
		}
	}
}

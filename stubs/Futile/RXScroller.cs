// Stand-in for Futile's RXScroller: a one-axis scroll position dragged by touch, with momentum after release and a spring back inside its bounds.
using UnityEngine;

public class RXScroller
{
	private const float FRICTION = 0.92f;
	private const float SPRING = 0.25f;
	private const float OUTSIDE_RESISTANCE = 0.5f;

	public float boundsMax;

	private float _boundsMin;
	private float _pos;
	private float _speed;
	private bool _isDragging;
	private float _dragStartTouch;
	private float _dragStartPos;
	private float _previousPos;

	public RXScroller(float pos, float boundsMin, float boundsMax)
	{
		_boundsMin = Mathf.Min(boundsMin, boundsMax);
		this.boundsMax = Mathf.Max(boundsMin, boundsMax);
		_pos = pos;
		_previousPos = pos;
	}

	public float GetPos()
	{
		return _pos;
	}

	// Jumps there and stops.
	public void SetPos(float pos)
	{
		_pos = pos;
		_previousPos = pos;
		_speed = 0f;
	}

	// The position moves against the touch: a finger moving up (touch y growing) lowers the position.
	public void BeginDrag(float touchPos)
	{
		_isDragging = true;
		_dragStartTouch = touchPos;
		_dragStartPos = _pos;
		_previousPos = _pos;
		_speed = 0f;
	}

	public void UpdateDrag(float touchPos)
	{
		if (!_isDragging) return;
		float pos = _dragStartPos - (touchPos - _dragStartTouch);
		// Past a bound the content follows the finger only half as far.
		if (pos < _boundsMin) pos = _boundsMin - (_boundsMin - pos) * OUTSIDE_RESISTANCE;
		else if (pos > boundsMax) pos = boundsMax + (pos - boundsMax) * OUTSIDE_RESISTANCE;
		_pos = pos;
	}

	// The glide after release keeps the movement made since the last Update.
	public void EndDrag(float touchPos)
	{
		UpdateDrag(touchPos);
		_speed = _pos - _previousPos;
		_isDragging = false;
	}

	// Once a frame: measures the drag speed, or after release glides, slows and springs back inside the bounds. True while moving.
	public bool Update()
	{
		if (_isDragging)
		{
			_speed = _pos - _previousPos;
			_previousPos = _pos;
			return true;
		}

		_pos += _speed;
		_speed *= FRICTION;

		if (_pos < _boundsMin)
		{
			_speed *= 0.5f;
			_pos += (_boundsMin - _pos) * SPRING;
			if (_boundsMin - _pos < 0.5f) { _pos = _boundsMin; _speed = Mathf.Max(0f, _speed); }
		}
		else if (_pos > boundsMax)
		{
			_speed *= 0.5f;
			_pos += (boundsMax - _pos) * SPRING;
			if (_pos - boundsMax < 0.5f) { _pos = boundsMax; _speed = Mathf.Min(0f, _speed); }
		}

		if (Mathf.Abs(_speed) < 0.01f) _speed = 0f;
		bool isMoving = _pos != _previousPos;
		_previousPos = _pos;
		return isMoving;
	}
}

// Stand-in for Futile's FTouch: one touch in screen points (origin at the screen centre, y up).
using UnityEngine;

public class FTouch
{
	public int fingerId;
	public Vector2 position;
	public Vector2 deltaPosition;
	public TouchPhase phase;
	public int tapCount;
}

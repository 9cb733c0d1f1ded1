// Stand-in for Futile's FTouch: one touch in screen points (origin at the screen centre, y up).
using UnityEngine;

public class FTouch
{
	public Vector2 position;
}

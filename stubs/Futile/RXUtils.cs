// Stand-in for Futile's RXUtils: the direction of a vector as Futile measures it (y flipped, so the same sense as node rotation).
using UnityEngine;

public static class RXUtils
{
	// atan2(-v.y, v.x): callers flip y before asking.
	public static float GetRadians(Vector2 vector)
	{
		return Mathf.Atan2(-vector.y, vector.x);
	}

	// GetRadians in degrees, usable as a node rotation.
	public static float GetAngle(Vector2 vector)
	{
		return GetRadians(vector) * RXMath.RTOD;
	}
}

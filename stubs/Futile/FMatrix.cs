// Stand-in for Futile's FMatrix: a 2D affine transform (scale, clockwise rotation in degrees, translation).
using UnityEngine;

public class FMatrix
{
	public float a = 1f;
	public float b = 0f;
	public float c = 0f;
	public float d = 1f;
	public float tx = 0f;
	public float ty = 0f;

	public void CopyValues(FMatrix other)
	{
		a = other.a; b = other.b; c = other.c; d = other.d; tx = other.tx; ty = other.ty;
	}

	// Scale first, then rotate clockwise by rotationDegrees, then move to (x, y).
	public void SetScaleThenRotate(float x, float y, float scaleX, float scaleY, float rotationDegrees)
	{
		float radians = -rotationDegrees * Mathf.Deg2Rad;
		float cos = Mathf.Cos(radians);
		float sin = Mathf.Sin(radians);
		a = scaleX * cos;
		b = scaleX * sin;
		c = -scaleY * sin;
		d = scaleY * cos;
		tx = x;
		ty = y;
	}

	// This becomes parent * child: a point goes through child first, then parent.
	public void ConcatAndCopyValues(FMatrix parent, FMatrix child)
	{
		float na = parent.a * child.a + parent.c * child.b;
		float nb = parent.b * child.a + parent.d * child.b;
		float nc = parent.a * child.c + parent.c * child.d;
		float nd = parent.b * child.c + parent.d * child.d;
		float ntx = parent.a * child.tx + parent.c * child.ty + parent.tx;
		float nty = parent.b * child.tx + parent.d * child.ty + parent.ty;
		a = na; b = nb; c = nc; d = nd; tx = ntx; ty = nty;
	}

	public Vector2 GetNewTransformedVector(Vector2 v)
	{
		return new Vector2(a * v.x + c * v.y + tx, b * v.x + d * v.y + ty);
	}

	// The inverse mapping; a matrix with no inverse (scale 0) gives infinite or NaN coordinates.
	public Vector2 GetNewInverseTransformedVector(Vector2 v)
	{
		float det = a * d - b * c;
		float px = v.x - tx;
		float py = v.y - ty;
		return new Vector2((d * px - c * py) / det, (a * py - b * px) / det);
	}

	public void ApplyVector3FromLocalVector2(ref Vector3 outVector, Vector2 localVector, float z)
	{
		outVector.x = a * localVector.x + c * localVector.y + tx;
		outVector.y = b * localVector.x + d * localVector.y + ty;
		outVector.z = z;
	}
}

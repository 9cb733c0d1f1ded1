// Stand-in for Futile's RXMath: a modulo that never goes negative, and degree/radian factors.
public static class RXMath
{
	public const float RTOD = 180f / (float)System.Math.PI;
	public const float DTOR = (float)System.Math.PI / 180f;

	// The remainder with the sign of the divisor: Mod(-0.25, 1) is 0.75.
	public static float Mod(float dividend, float divisor)
	{
		float result = dividend % divisor;
		if (result < 0f && divisor > 0f || result > 0f && divisor < 0f) result += divisor;
		return result;
	}
}

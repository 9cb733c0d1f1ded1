// Stand-in for Futile's RXMath: a modulo that never goes negative, and the radians-to-degrees factor.
public static class RXMath
{
	public const float RTOD = 180f / (float)System.Math.PI;

	// The remainder, never negative for a positive divisor: Mod(-0.25, 1) is 0.75.
	public static float Mod(float dividend, float divisor)
	{
		float result = dividend % divisor;
		return result < 0f ? result + divisor : result;
	}
}

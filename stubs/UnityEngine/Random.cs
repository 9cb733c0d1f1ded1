// Stand-in for Unity's Random: Range(int,int) excludes max, Range(float,float) includes it; value in [0,1].
namespace UnityEngine
{
	public static class Random
	{
		static System.Random _random = new System.Random();

		public static void InitState(int seed) { _random = new System.Random(seed); }

		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return _random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)_random.NextDouble() * (max - min);
		}

		public static float value { get { return (float)_random.NextDouble(); } }
	}
}

// Stand-in for Unity's Random: Range(int,int) excludes max.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random _random = new System.Random();

		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return _random.Next(min, max);
		}
	}
}

// Stand-in for Unity's Screen: the phone's size in pixels, 320 x 568.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 320; } }
		public static int height { get { return 568; } }
	}
}

// Stand-in for Unity's Screen: the phone's size in pixels (320 x 568 unless the host sets another).
namespace UnityEngine
{
	public static class Screen
	{
		static int _width = 320;
		static int _height = 568;

		public static int width { get { return _width; } }
		public static int height { get { return _height; } }
		public static float dpi { get { return 160f; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			_width = width;
			_height = height;
		}
	}
}

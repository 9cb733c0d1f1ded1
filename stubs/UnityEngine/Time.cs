// Stand-in for Unity's Time: frame timing, set by Host.Frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 1f / 60f;
		public static float time = 0f;
		public static float fixedDeltaTime = 0.02f;
	}
}

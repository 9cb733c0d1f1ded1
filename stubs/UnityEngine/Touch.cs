// Stand-in for Unity's Touch and TouchPhase: one finger on the screen, position in pixels (origin bottom-left, y up).
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}
}

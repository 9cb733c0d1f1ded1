// Stand-in for Unity's Input: key-ups and touches, set by the host (SetKeyUp, SetTouch) and aged by EndFrame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();
		// Finger 0's touch, when there is one.
		static readonly List<Touch> _touches = new List<Touch>();

		public static bool GetKeyUp(KeyCode key) { return _keysUp.Contains(key); }

		public static Touch[] touches { get { return _touches.ToArray(); } }

		// Host side: the key was released this frame.
		public static void SetKeyUp(KeyCode key) { _keysUp.Add(key); }

		// Host side: finger 0 is at pixelPosition in the given phase this frame.
		public static void SetTouch(TouchPhase phase, Vector2 pixelPosition)
		{
			_touches.Clear();
			_touches.Add(new Touch { position = pixelPosition, phase = phase });
		}

		// Host side, at the end of each frame: key-ups clear, Began/Moved become Stationary, Ended/Canceled go.
		public static void EndFrame()
		{
			_keysUp.Clear();
			_touches.RemoveAll(touch => touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled);
			for (int i = 0; i < _touches.Count; i++)
			{
				Touch touch = _touches[i];
				touch.phase = TouchPhase.Stationary;
				_touches[i] = touch;
			}
		}
	}
}

// Stand-in for Unity's Input: key-ups and touches, set by the host (SetKeyUp, SetTouch) and aged by EndFrame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();
		static readonly List<Touch> _touches = new List<Touch>();

		public static bool multiTouchEnabled = false;

		public static bool GetKeyUp(KeyCode key) { return _keysUp.Contains(key); }

		public static int touchCount { get { return _touches.Count; } }

		public static Touch GetTouch(int index) { return _touches[index]; }

		public static Touch[] touches { get { return _touches.ToArray(); } }

		// Host side: the key was released this frame.
		public static void SetKeyUp(KeyCode key) { _keysUp.Add(key); }

		// Host side: finger 0 is at pixelPosition in the given phase this frame.
		public static void SetTouch(TouchPhase phase, Vector2 pixelPosition)
		{
			for (int i = 0; i < _touches.Count; i++)
			{
				if (_touches[i].fingerId != 0) continue;
				Touch touch = _touches[i];
				touch.deltaPosition = pixelPosition - touch.position;
				touch.position = pixelPosition;
				touch.phase = phase;
				touch.deltaTime = Time.deltaTime;
				_touches[i] = touch;
				return;
			}
			Touch fresh = new Touch();
			fresh.fingerId = 0;
			fresh.position = pixelPosition;
			fresh.phase = phase;
			fresh.tapCount = 1;
			fresh.deltaTime = Time.deltaTime;
			_touches.Add(fresh);
		}

		// Host side, at the end of each frame: key-ups clear, Began/Moved become Stationary, Ended/Canceled go.
		public static void EndFrame()
		{
			_keysUp.Clear();
			for (int i = _touches.Count - 1; i >= 0; i--)
			{
				Touch touch = _touches[i];
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					_touches.RemoveAt(i);
					continue;
				}
				touch.phase = TouchPhase.Stationary;
				touch.deltaPosition = Vector2.zero;
				_touches[i] = touch;
			}
		}

		internal static void Clear()
		{
			_keysUp.Clear();
			_touches.Clear();
		}
	}
}

// Not a Unity type: the engine loop that the example drives in Unity's place (frames, pause and resume).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		// Every live MonoBehaviour, in creation order.
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		// One frame: sets Time, runs Update then LateUpdate on each live MonoBehaviour (those added during
		// the frame wait for the next one), then ends the frame's input.
		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			MonoBehaviour[] live = behaviours.ToArray();
			foreach (MonoBehaviour mono in live)
				if (!mono.destroyed) mono.CallMessage("Update");
			foreach (MonoBehaviour mono in live)
				if (!mono.destroyed) mono.CallMessage("LateUpdate");
			Input.EndFrame();
		}

		// The application goes to the background (true) or comes back (false).
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mono in behaviours.ToArray())
				if (!mono.destroyed) mono.CallMessage("OnApplicationPause", paused);
		}
	}
}

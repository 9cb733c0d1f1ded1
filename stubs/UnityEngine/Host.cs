// Not a Unity type: the engine loop that the example drives in Unity's place (frames, pause and resume).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		// Every live component, in creation order.
		internal static readonly List<Component> components = new List<Component>();

		// One frame: sets Time, runs Update then LateUpdate on each live enabled MonoBehaviour (those added during
		// the frame wait for the next one), then ends the frame's input.
		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			MonoBehaviour[] live = LiveBehaviours();
			foreach (MonoBehaviour mono in live)
				if (Runs(mono)) mono.CallMessage("Update");
			foreach (MonoBehaviour mono in live)
				if (Runs(mono)) mono.CallMessage("LateUpdate");
			Input.EndFrame();
		}

		// The application goes to the background (true) or comes back (false).
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mono in LiveBehaviours())
				if (!mono.destroyed) mono.CallMessage("OnApplicationPause", paused);
		}

		// Destroys every game object and clears time and input (a fresh start within one process).
		public static void Reset()
		{
			foreach (Component component in components.ToArray())
				if (component.gameObject != null && !component.gameObject.destroyed) component.gameObject.DestroyAll();
			components.Clear();
			Time.time = 0f;
			Time.frameCount = 0;
			Input.Clear();
		}

		static bool Runs(MonoBehaviour mono)
		{
			return !mono.destroyed && mono.enabled && mono.gameObject.activeInHierarchy;
		}

		static MonoBehaviour[] LiveBehaviours()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (Component component in components)
			{
				MonoBehaviour mono = component as MonoBehaviour;
				if (mono != null) live.Add(mono);
			}
			return live.ToArray();
		}
	}
}

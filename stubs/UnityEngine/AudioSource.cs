// Stand-in for Unity's AudioSource: plays clips by printing "[sound] <clip name>".
using System;

namespace UnityEngine
{
	public class AudioSource : Component
	{
		public float pitch;

		public void PlayOneShot(AudioClip clip, float volumeScale) { Console.WriteLine("[sound] " + clip.name); }

		// Nothing else plays here, so there is nothing to pause.
		public void Pause() { }
	}
}

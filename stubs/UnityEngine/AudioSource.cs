// Stand-in for Unity's AudioSource: plays clips by printing "[sound] <clip name>" (nothing when muted or at volume 0).
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;

		float _startTime = float.NegativeInfinity;
		bool _playing;
		bool _paused;

		public bool isPlaying
		{
			get
			{
				if (!_playing || _paused) return false;
				if (loop || clip == null) return loop && clip != null;
				return Time.time - _startTime < clip.length / Math.Max(Math.Abs(pitch), 0.01f);
			}
		}

		public void Play()
		{
			if (clip == null) return;
			_playing = true;
			_paused = false;
			_startTime = Time.time;
			Report(clip, volume);
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null) Report(clip, volume * volumeScale);
		}

		public void Stop() { _playing = false; _paused = false; }

		public void Pause() { if (_playing) _paused = true; }

		public void UnPause() { _paused = false; }

		void Report(AudioClip sound, float loudness)
		{
			if (mute || loudness <= 0f || !enabled) return;
			Console.WriteLine("[sound] " + sound.name);
		}
	}
}

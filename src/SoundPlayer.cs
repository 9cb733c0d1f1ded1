using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the clips in Resources/Sounds through two AudioSources, one per channel: "Sound FXs" for
/// effects and "Music" for music. Each channel has a volume from 0 to 1; a channel at 0 plays
/// nothing. Delayed sounds wait for Update, which must be called every frame.
/// </summary>
public class SoundPlayer
{
	public const string channelSoundFXs = "Sound FXs";
	public const string channelMusic = "Music";

	private static SoundPlayer _instance;

	private GameObject _gameObject;
	private AudioSource _soundSource;
	private AudioSource _musicSource;

	private Dictionary<string, float> _volumes = new Dictionary<string, float>();
	private Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

	private List<string> _delayedNames = new List<string>();
	private List<float> _delayedTimes = new List<float>();

	public static SoundPlayer instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new SoundPlayer();
			}
			return _instance;
		}
	}

	private SoundPlayer()
	{
		_gameObject = new GameObject("SoundPlayer");
		Object.DontDestroyOnLoad(_gameObject);
		_soundSource = _gameObject.AddComponent<AudioSource>();
		_musicSource = _gameObject.AddComponent<AudioSource>();
		_musicSource.loop = true;

		_volumes[channelSoundFXs] = 1f;
		_volumes[channelMusic] = 1f;
	}

	public void PlaySound(string name)
	{
		PlaySound(name, 1f, 1f);
	}

	public void PlaySound(string name, float pitch, float volume)
	{
		float channelVolume = GetVolume(channelSoundFXs);
		if(channelVolume <= 0f || volume <= 0f)
		{
			return;
		}

		AudioClip clip = GetClip(name);
		if(clip == null)
		{
			return;
		}

		_soundSource.pitch = pitch;
		_soundSource.PlayOneShot(clip, volume * channelVolume);
	}

	/// <summary>
	/// Plays the sound once delay seconds of Update time have passed; the channel volume is
	/// checked then.
	/// </summary>
	public void PlaySoundDelayed(string name, float delay)
	{
		_delayedNames.Add(name);
		_delayedTimes.Add(delay);
	}

	public void Update(float time)
	{
		for(int i = 0; i < _delayedNames.Count; )
		{
			_delayedTimes[i] -= time;
			if(_delayedTimes[i] <= 0f)
			{
				string name = _delayedNames[i];
				_delayedNames.RemoveAt(i);
				_delayedTimes.RemoveAt(i);
				PlaySound(name);
			}
			else
			{
				++i;
			}
		}
	}

	public void PauseMusic()
	{
		_musicSource.Pause();
	}

	public void SetVolume(string channel, float volume)
	{
		volume = Mathf.Clamp01(volume);
		_volumes[channel] = volume;

		if(channel == channelMusic)
		{
			_musicSource.volume = volume;
			if(volume <= 0f)
			{
				_musicSource.Pause();
			}
		}
	}

	/// <summary>
	/// An unknown channel plays at full volume.
	/// </summary>
	public float GetVolume(string channel)
	{
		float volume;
		if(_volumes.TryGetValue(channel, out volume))
		{
			return volume;
		}
		return 1f;
	}

	private AudioClip GetClip(string name)
	{
		AudioClip clip;
		if(!_clips.TryGetValue(name, out clip))
		{
			clip = Resources.Load<AudioClip>("Sounds/" + name);
			if(clip == null)
			{
				Debug.LogWarning("Unknown sound: " + name);
			}
			_clips[name] = clip;
		}
		return clip;
	}
}

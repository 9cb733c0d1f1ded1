using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the clips in Resources/Sounds on the "Sound FXs" channel, at that channel's volume from 0
/// to 1; at 0 it plays nothing. Delayed sounds wait for Update, which must be called every frame.
/// </summary>
public class SoundPlayer
{
	private const string _channelSoundFXs = "Sound FXs";

	private static SoundPlayer _instance;

	private GameObject _gameObject;
	private AudioSource _soundSource;
	private AudioSource _musicSource;

	private Dictionary<string, float> _volumes = new Dictionary<string, float>();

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

		_volumes[_channelSoundFXs] = 1f;
	}

	public void PlaySound(string name)
	{
		PlaySound(name, 1f, 1f);
	}

	public void PlaySound(string name, float pitch, float volume)
	{
		float channelVolume = _volumes[_channelSoundFXs];
		if(channelVolume <= 0f || volume <= 0f)
		{
			return;
		}

		AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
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
		_volumes[channel] = Mathf.Clamp01(volume);
	}
}

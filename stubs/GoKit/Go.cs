// Stand-in for GoKit's Go: starts tweens and advances them every frame from a hidden GameObject.
using System.Collections.Generic;
using UnityEngine;

public class Go : MonoBehaviour
{
	private static Go _instance;
	private List<GoTween> _tweens = new List<GoTween>();

	public static GoTween to(object target, float duration, TweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		instance._tweens.Add(tween);
		return tween;
	}

	private static Go instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject host = new GameObject("GoKit");
				Object.DontDestroyOnLoad(host);
				_instance = host.AddComponent<Go>();
			}
			return _instance;
		}
	}

	private void Update()
	{
		// A copy, so tweens started by a completing tween wait for the next frame.
		foreach (GoTween tween in _tweens.ToArray())
		{
			if (tween.Advance(Time.deltaTime))
			{
				_tweens.Remove(tween);
			}
		}
	}
}

// Stand-in for GoKit's GoTween: one running tween of float properties on a target.
using System;
using System.Reflection;
using GoKit;

public class GoTween
{
	private object _target;
	private float _duration;
	private TweenConfig _config;
	private PropertyInfo[] _properties;
	private float _elapsed;
	private float[] _startValues;

	public GoTween(object target, float duration, TweenConfig config)
	{
		_target = target;
		_duration = duration;
		_config = config;
		// An unknown property fails here, where the tween is made.
		_properties = config.propertyNames.ConvertAll(FindProperty).ToArray();
	}

	// Returns true once the tween has ended on its target values.
	public bool Advance(float deltaTime)
	{
		_elapsed += deltaTime;
		if (_elapsed < _config.delay)
		{
			return false;
		}

		// Start values are read when the delay is over.
		if (_startValues == null)
		{
			_startValues = Array.ConvertAll(_properties, property => (float)property.GetValue(_target));
		}

		float t = _duration > 0f ? (_elapsed - _config.delay) / _duration : 1f;
		bool done = t >= 1f;
		for (int i = 0; i < _properties.Length; i++)
		{
			float end = _config.endValues[i];
			float value = done ? end : _startValues[i] + (end - _startValues[i]) * Ease(_config.easeType, t);
			_properties[i].SetValue(_target, value);
		}

		if (done && _config.removeWhenDone)
		{
			((FNode)_target).RemoveFromContainer();
		}
		return done;
	}

	// The most derived float property of that name.
	private PropertyInfo FindProperty(string name)
	{
		for (Type type = _target.GetType(); type != null; type = type.BaseType)
		{
			PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (property != null && property.PropertyType == typeof(float))
			{
				return property;
			}
		}
		throw new ArgumentException("GoKit: " + _target.GetType().Name + " has no float property '" + name + "'");
	}

	private static float Ease(EaseType easeType, float t)
	{
		const float s = 1.70158f;
		switch (easeType)
		{
			case EaseType.SineOut:
				return (float)Math.Sin(t * Math.PI * 0.5);
			case EaseType.BackOut:
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			case EaseType.BackInOut:
				float s2 = s * 1.525f;
				t *= 2f;
				if (t < 1f)
				{
					return 0.5f * (t * t * ((s2 + 1f) * t - s2));
				}
				t -= 2f;
				return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
			default:
				return t;
		}
	}
}

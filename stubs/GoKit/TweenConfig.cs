// Stand-in for GoKit's TweenConfig (with Futile's removeWhenComplete): what a tween changes and how.
using System.Collections.Generic;
using GoKit;

public class TweenConfig
{
	internal List<string> propertyNames = new List<string>();
	internal List<float> endValues = new List<float>();
	internal float delay;
	internal EaseType easeType = EaseType.Linear;
	internal bool removeWhenDone;

	public TweenConfig floatProp(string propertyName, float endValue)
	{
		propertyNames.Add(propertyName);
		endValues.Add(endValue);
		return this;
	}

	public TweenConfig setDelay(float seconds)
	{
		delay = seconds;
		return this;
	}

	public TweenConfig setEaseType(EaseType type)
	{
		easeType = type;
		return this;
	}

	// Takes the target node off its container when the tween ends.
	public TweenConfig removeWhenComplete()
	{
		removeWhenDone = true;
		return this;
	}
}

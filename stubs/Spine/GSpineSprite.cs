// Stand-in for the Futile Spine runtime's GSpineSprite: a skeleton sprite that keeps its animation state; drawn as the placeholder element named by its skeleton id.
using System;
using System.Collections.Generic;

public class GSpineSprite : FSprite
{
	private Spine.SkeletonData _data;
	private Spine.Skeleton _skeleton;
	private string _animation;
	private bool _loop;
	private float _time;
	private bool _paused;
	private float _timeScale = 1f;
	private List<KeyValuePair<string, bool>> _queue = new List<KeyValuePair<string, bool>>();

	public GSpineSprite(string skeletonId) : base(skeletonId)
	{
		_data = GSpineManager.GetSkeletonData(skeletonId);
		_skeleton = new Spine.Skeleton(_data);
		// The skeleton's origin is at its feet.
		anchorY = 0f;
		_skeleton.UpdateWorldTransform(scaleX, scaleY);
	}

	public Spine.Skeleton skeleton
	{
		get { return _skeleton; }
	}

	// Skins are not drawn here.
	public void SetSkin(string skinName)
	{
	}

	public void Play(string animationName, bool loop)
	{
		CheckAnimation(animationName);
		_queue.Clear();
		_animation = animationName;
		_loop = loop;
		_time = 0f;
		_paused = false;
	}

	// Starts after the current animation's pass ends (at once when nothing plays).
	public void Queue(string animationName, bool loop)
	{
		CheckAnimation(animationName);
		if (_animation == null)
		{
			Play(animationName, loop);
		}
		else
		{
			_queue.Add(new KeyValuePair<string, bool>(animationName, loop));
		}
	}

	public void Pause()
	{
		_paused = true;
	}

	public void SetAnimationTimeScale(float timeScale)
	{
		_timeScale = timeScale;
	}

	// Poses are not blended here, so a mix only checks its animations.
	public void SetAnimationMix(string fromAnimation, string toAnimation, float duration)
	{
		CheckAnimation(fromAnimation);
		CheckAnimation(toAnimation);
	}

	public void Update(float time)
	{
		_skeleton.UpdateWorldTransform(scaleX, scaleY);
		if (_paused || _animation == null)
		{
			return;
		}

		_time += time * _timeScale;
		float duration = _data.AnimationDurations[_animation];
		while (_queue.Count > 0 && _time >= duration)
		{
			_time -= duration;
			_animation = _queue[0].Key;
			_loop = _queue[0].Value;
			_queue.RemoveAt(0);
			duration = _data.AnimationDurations[_animation];
		}
		if (_loop && duration > 0f)
		{
			_time %= duration;
		}
		else if (_time > duration)
		{
			// A finished animation holds its last pose.
			_time = duration;
		}
	}

	private void CheckAnimation(string animationName)
	{
		if (!_data.AnimationDurations.ContainsKey(animationName))
		{
			throw new ArgumentException("Animation not found: " + animationName);
		}
	}
}

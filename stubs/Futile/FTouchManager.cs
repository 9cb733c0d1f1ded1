// Stand-in for Futile's FTouchManager: reads Input's touch each frame and gives a new touch to the top-most target that takes it.
using System.Collections.Generic;
using UnityEngine;

public class FTouchManager
{
	// Nodes that called EnableSingleTouch (buttons, scrolling dialogs): tried first.
	private List<FSingleTouchableInterface> _capturedTargets = new List<FSingleTouchableInterface>();
	// Targets added with AddSingleTouchTarget: tried after the captured ones.
	private List<FSingleTouchableInterface> _singleTargets = new List<FSingleTouchableInterface>();
	// The target that took the touch (the host has one finger).
	private FSingleTouchableInterface _touchOwner;

	public void AddSingleTouchTarget(FSingleTouchableInterface target)
	{
		if (!_singleTargets.Contains(target)) _singleTargets.Add(target);
	}

	public void RemoveSingleTouchTarget(FSingleTouchableInterface target)
	{
		_singleTargets.Remove(target);
	}

	public void AddCapturedTouchTarget(FSingleTouchableInterface target)
	{
		if (!_capturedTargets.Contains(target)) _capturedTargets.Add(target);
	}

	public void RemoveCapturedTouchTarget(FSingleTouchableInterface target)
	{
		_capturedTargets.Remove(target);
	}

	// Once a frame, before SignalUpdate (Futile.Update): pixels from the bottom left become points from the centre.
	public void Update()
	{
		float toPoints = Futile.screen.width / Screen.width;
		foreach (Touch touch in Input.touches)
		{
			FTouch fTouch = new FTouch();
			fTouch.position = new Vector2((touch.position.x - Screen.width * 0.5f) * toPoints, (touch.position.y - Screen.height * 0.5f) * toPoints);
			Dispatch(fTouch, touch.phase);
		}
	}

	private void Dispatch(FTouch touch, TouchPhase phase)
	{
		if (_touchOwner != null && !_capturedTargets.Contains(_touchOwner) && !_singleTargets.Contains(_touchOwner))
		{
			// The owner left the stage (or stopped taking touches) during the touch.
			_touchOwner = null;
		}
		FSingleTouchableInterface owner = _touchOwner;
		if (phase != TouchPhase.Moved && phase != TouchPhase.Stationary) _touchOwner = null;

		switch (phase)
		{
		case TouchPhase.Began:
			if (owner != null) owner.HandleSingleTouchCanceled(touch);
			foreach (FSingleTouchableInterface target in Candidates())
			{
				if (target.HandleSingleTouchBegan(touch))
				{
					_touchOwner = target;
					break;
				}
			}
			break;
		case TouchPhase.Moved:
			if (owner != null) owner.HandleSingleTouchMoved(touch);
			break;
		case TouchPhase.Ended:
			if (owner != null) owner.HandleSingleTouchEnded(touch);
			break;
		case TouchPhase.Canceled:
			if (owner != null) owner.HandleSingleTouchCanceled(touch);
			break;
		}
	}

	// Captured targets, last drawn first, then the single targets the same way; targets on no stage are left out.
	private List<FSingleTouchableInterface> Candidates()
	{
		List<FNode> drawn = new List<FNode>();
		foreach (FStage stage in Futile.stages)
		{
			AddInDrawOrder(stage, drawn);
		}
		drawn.Reverse();
		List<FSingleTouchableInterface> result = new List<FSingleTouchableInterface>();
		foreach (List<FSingleTouchableInterface> targets in new List<FSingleTouchableInterface>[] { _capturedTargets, _singleTargets })
		{
			foreach (FNode node in drawn)
			{
				FSingleTouchableInterface target = node as FSingleTouchableInterface;
				if (target != null && targets.Contains(target)) result.Add(target);
			}
		}
		return result;
	}

	private void AddInDrawOrder(FNode node, List<FNode> drawn)
	{
		drawn.Add(node);
		FContainer container = node as FContainer;
		if (container == null) return;
		for (int i = 0; i < container.GetChildCount(); i++)
		{
			AddInDrawOrder(container.GetChildAt(i), drawn);
		}
	}
}

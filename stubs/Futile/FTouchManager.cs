// Stand-in for Futile's FTouchManager: reads Input's touches each frame and gives each new touch to the top-most target that takes it.
using System.Collections.Generic;
using UnityEngine;

public class FTouchManager
{
	// Nodes that called EnableSingleTouch (buttons, scrolling dialogs): tried first.
	private List<FSingleTouchableInterface> _capturedTargets = new List<FSingleTouchableInterface>();
	// Targets added with AddSingleTouchTarget: tried after the captured ones.
	private List<FSingleTouchableInterface> _singleTargets = new List<FSingleTouchableInterface>();
	private Dictionary<int, FSingleTouchableInterface> _touchOwners = new Dictionary<int, FSingleTouchableInterface>();
	private Dictionary<FNode, int> _drawOrder = new Dictionary<FNode, int>();

	public FTouchManager()
	{
	}

	public void AddSingleTouchTarget(FSingleTouchableInterface target)
	{
		if (target != null && !_singleTargets.Contains(target)) _singleTargets.Add(target);
	}

	public void RemoveSingleTouchTarget(FSingleTouchableInterface target)
	{
		_singleTargets.Remove(target);
	}

	public void AddCapturedTouchTarget(FSingleTouchableInterface target)
	{
		if (target != null && !_capturedTargets.Contains(target)) _capturedTargets.Add(target);
	}

	public void RemoveCapturedTouchTarget(FSingleTouchableInterface target)
	{
		_capturedTargets.Remove(target);
	}

	// Draw order of a node across Futile.stages (0 = drawn first), -1 when it is on none of them.
	public int GetDrawOrder(FNode node)
	{
		RefreshDrawOrder();
		int order;
		return node != null && _drawOrder.TryGetValue(node, out order) ? order : -1;
	}

	private void RefreshDrawOrder()
	{
		_drawOrder.Clear();
		if (Futile.stages == null) return;
		int next = 0;
		foreach (FStage stage in Futile.stages)
		{
			Walk(stage, ref next);
		}
	}

	private void Walk(FNode node, ref int next)
	{
		_drawOrder[node] = next++;
		FContainer container = node as FContainer;
		if (container == null) return;
		for (int i = 0; i < container.GetChildCount(); i++)
		{
			Walk(container.GetChildAt(i), ref next);
		}
	}

	// Once a frame, before SignalUpdate (Futile.Update).
	public void Update()
	{
		Touch[] touches = Input.touches;
		if (touches.Length == 0)
		{
			_touchOwners.Clear();
			return;
		}
		float toPoints = Screen.width > 0 && Futile.screen != null ? Futile.screen.width / Screen.width : 1f;
		foreach (Touch touch in touches)
		{
			FTouch fTouch = new FTouch();
			fTouch.fingerId = touch.fingerId;
			fTouch.position = new Vector2((touch.position.x - Screen.width * 0.5f) * toPoints, (touch.position.y - Screen.height * 0.5f) * toPoints);
			fTouch.deltaPosition = touch.deltaPosition * toPoints;
			fTouch.phase = touch.phase;
			fTouch.tapCount = touch.tapCount;
			Dispatch(fTouch);
		}
	}

	private void Dispatch(FTouch touch)
	{
		FSingleTouchableInterface owner;
		_touchOwners.TryGetValue(touch.fingerId, out owner);
		if (owner != null && !_capturedTargets.Contains(owner) && !_singleTargets.Contains(owner))
		{
			// The owner left the stage (or stopped taking touches) during the touch.
			_touchOwners.Remove(touch.fingerId);
			owner = null;
		}

		switch (touch.phase)
		{
		case TouchPhase.Began:
			if (owner != null)
			{
				owner.HandleSingleTouchCanceled(touch);
				_touchOwners.Remove(touch.fingerId);
			}
			foreach (FSingleTouchableInterface target in Candidates())
			{
				if (target.HandleSingleTouchBegan(touch))
				{
					_touchOwners[touch.fingerId] = target;
					break;
				}
			}
			break;
		case TouchPhase.Moved:
			if (owner != null) owner.HandleSingleTouchMoved(touch);
			break;
		case TouchPhase.Ended:
			if (owner != null)
			{
				_touchOwners.Remove(touch.fingerId);
				owner.HandleSingleTouchEnded(touch);
			}
			break;
		case TouchPhase.Canceled:
			if (owner != null)
			{
				_touchOwners.Remove(touch.fingerId);
				owner.HandleSingleTouchCanceled(touch);
			}
			break;
		}
	}

	// Captured targets by draw order (last drawn first), then the single targets the same way; nodes on no stage are left out.
	private List<FSingleTouchableInterface> Candidates()
	{
		RefreshDrawOrder();
		List<FSingleTouchableInterface> result = new List<FSingleTouchableInterface>();
		result.AddRange(SortedByDrawOrder(_capturedTargets));
		result.AddRange(SortedByDrawOrder(_singleTargets));
		return result;
	}

	private List<FSingleTouchableInterface> SortedByDrawOrder(List<FSingleTouchableInterface> targets)
	{
		List<KeyValuePair<int, FSingleTouchableInterface>> ordered = new List<KeyValuePair<int, FSingleTouchableInterface>>();
		foreach (FSingleTouchableInterface target in targets)
		{
			FNode node = target as FNode;
			int order;
			if (node == null) order = -1;
			else if (!_drawOrder.TryGetValue(node, out order)) continue;
			ordered.Add(new KeyValuePair<int, FSingleTouchableInterface>(order, target));
		}
		ordered.Sort((a, b) => b.Key.CompareTo(a.Key));
		List<FSingleTouchableInterface> result = new List<FSingleTouchableInterface>();
		foreach (KeyValuePair<int, FSingleTouchableInterface> pair in ordered) result.Add(pair.Value);
		return result;
	}
}

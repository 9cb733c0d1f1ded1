// Stand-in for Futile's FContainer: a node holding child nodes in draw order (first drawn first).
using System.Collections.Generic;

public class FContainer : FNode
{
	protected List<FNode> _childNodes = new List<FNode>(5);

	// Adds the node at the end (drawn last); a node already here moves to the end.
	public void AddChild(FNode node)
	{
		AddChildAtIndex(node, _childNodes.Count);
	}

	public void AddChildAtIndex(FNode node, int index)
	{
		if (node == null || node == this) return;
		if (_childNodes.Contains(node))
		{
			MoveChildToIndex(node, index);
			return;
		}
		node.HandleAddedToContainer(this);
		_childNodes.Add(node);
		MoveChildToIndex(node, index);
		if (_isOnStage)
		{
			node.SetStage(_stage);
			node.HandleAddedToStage();
		}
	}

	public void RemoveChild(FNode node)
	{
		if (node == null || node.container != this) return;
		if (node.isOnStage)
		{
			node.HandleRemovedFromStage();
			node.ClearStage();
		}
		node.HandleRemovedFromContainer();
		_childNodes.Remove(node);
	}

	public void RemoveAllChildren()
	{
		foreach (FNode node in _childNodes.ToArray())
		{
			RemoveChild(node);
		}
	}

	public int GetChildCount()
	{
		return _childNodes.Count;
	}

	public FNode GetChildAt(int index)
	{
		return _childNodes[index];
	}

	public int GetChildIndex(FNode node)
	{
		return _childNodes.IndexOf(node);
	}

	internal void MoveChildToIndex(FNode node, int index)
	{
		if (!_childNodes.Remove(node)) return;
		if (index < 0) index = 0;
		if (index > _childNodes.Count) index = _childNodes.Count;
		_childNodes.Insert(index, node);
	}

	// Puts node just before otherNode (drawn under it).
	internal void MoveChildBehind(FNode node, FNode otherNode)
	{
		if (!_childNodes.Remove(node)) return;
		_childNodes.Insert(_childNodes.IndexOf(otherNode), node);
	}

	public override void HandleAddedToStage()
	{
		base.HandleAddedToStage();
		foreach (FNode node in _childNodes.ToArray())
		{
			if (node.container != this || node.isOnStage) continue;
			node.SetStage(_stage);
			node.HandleAddedToStage();
		}
	}

	public override void HandleRemovedFromStage()
	{
		base.HandleRemovedFromStage();
		foreach (FNode node in _childNodes.ToArray())
		{
			if (node.container != this || !node.isOnStage) continue;
			node.HandleRemovedFromStage();
			node.ClearStage();
		}
	}

	// Children are redrawn after their container, so they take its matrix and alpha.
	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		bool wasMatrixDirty = _isMatrixDirty;
		bool wasAlphaDirty = _isAlphaDirty;
		UpdateDepthMatrixAlpha(shouldForceDirty, shouldUpdateDepth);
		bool forceChildren = shouldForceDirty || wasMatrixDirty || wasAlphaDirty;
		foreach (FNode node in _childNodes.ToArray())
		{
			node.Redraw(forceChildren, shouldUpdateDepth);
		}
	}
}

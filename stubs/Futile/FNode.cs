// Stand-in for Futile's FNode: a scene-graph node with position, scale, clockwise rotation (degrees), alpha and visibility.
using System;
using UnityEngine;

public class FNode
{
	protected float _x = 0f;
	protected float _y = 0f;
	protected float _scaleX = 1f;
	protected float _scaleY = 1f;
	protected float _rotation = 0f;
	protected float _alpha = 1f;
	protected bool _isVisible = true;

	protected bool _isMatrixDirty = true;
	protected bool _isAlphaDirty = true;
	protected float _concatenatedAlpha = 1f;
	protected FMatrix _matrix = new FMatrix();
	protected FMatrix _concatenatedMatrix = new FMatrix();

	protected bool _isOnStage = false;
	protected FStage _stage = null;
	protected FContainer _container = null;

	public object data = null;

	private Action _updateHandler = null;
	private bool _isUpdateHandlerAdded = false;
	private bool _isSingleTouchEnabled = false;

	public float x { get { return _x; } set { _x = value; _isMatrixDirty = true; } }
	public float y { get { return _y; } set { _y = value; _isMatrixDirty = true; } }
	public float scaleX { get { return _scaleX; } set { _scaleX = value; _isMatrixDirty = true; } }
	public float scaleY { get { return _scaleY; } set { _scaleY = value; _isMatrixDirty = true; } }
	public float rotation { get { return _rotation; } set { _rotation = value; _isMatrixDirty = true; } }

	// Reads scaleX; setting it sets both axes.
	public float scale
	{
		get { return _scaleX; }
		set { _scaleX = value; _scaleY = value; _isMatrixDirty = true; }
	}

	public float alpha
	{
		get { return _alpha; }
		set
		{
			float newAlpha = Mathf.Clamp01(value);
			if (_alpha != newAlpha)
			{
				_alpha = newAlpha;
				_isAlphaDirty = true;
			}
		}
	}

	public bool isVisible
	{
		get { return _isVisible; }
		set
		{
			if (_isVisible != value)
			{
				_isVisible = value;
				_isAlphaDirty = true;
			}
		}
	}

	public FContainer container { get { return _container; } }
	public FStage stage { get { return _stage; } }
	public bool isOnStage { get { return _isOnStage; } }

	// True when this node and every container up to its stage is visible.
	public bool IsAncestryVisible()
	{
		for (FNode node = this; node != null; node = node._container)
		{
			if (!node._isVisible) return false;
		}
		return true;
	}

	// This node's transform all the way up (through its stage's own transform), computed now.
	private FMatrix GetGlobalMatrix()
	{
		FMatrix matrix = new FMatrix();
		for (FNode node = this; node != null; node = node._container)
		{
			FMatrix local = new FMatrix();
			local.SetScaleThenRotate(node._x, node._y, node._scaleX, node._scaleY, node._rotation);
			matrix.ConcatAndCopyValues(local, matrix);
		}
		return matrix;
	}

	public Vector2 LocalToGlobal(Vector2 localVector)
	{
		return GetGlobalMatrix().GetNewTransformedVector(localVector);
	}

	public Vector2 GlobalToLocal(Vector2 globalVector)
	{
		return GetGlobalMatrix().GetNewInverseTransformedVector(globalVector);
	}

	internal void HandleAddedToContainer(FContainer container)
	{
		if (_container != null && _container != container)
		{
			_container.RemoveChild(this);
		}
		_container = container;
		_isMatrixDirty = true;
		_isAlphaDirty = true;
	}

	internal void HandleRemovedFromContainer()
	{
		_container = null;
	}

	internal void SetStage(FStage stage)
	{
		_stage = stage;
	}

	public virtual void HandleAddedToStage()
	{
		_isOnStage = true;
		_isMatrixDirty = true;
		_isAlphaDirty = true;
		if (_updateHandler != null && !_isUpdateHandlerAdded)
		{
			Futile.instance.SignalUpdate += _updateHandler;
			_isUpdateHandlerAdded = true;
		}
		if (_isSingleTouchEnabled)
		{
			Futile.touchManager.AddCapturedTouchTarget((FSingleTouchableInterface)this);
		}
		_stage.HandleFacetsChanged();
	}

	public virtual void HandleRemovedFromStage()
	{
		_isOnStage = false;
		if (_isUpdateHandlerAdded)
		{
			Futile.instance.SignalUpdate -= _updateHandler;
			_isUpdateHandlerAdded = false;
		}
		Futile.touchManager.RemoveCapturedTouchTarget(this as FSingleTouchableInterface);
	}

	// Called by the container once HandleRemovedFromStage has run all the way down.
	internal void ClearStage()
	{
		_stage = null;
	}

	public void RemoveFromContainer()
	{
		if (_container != null)
		{
			_container.RemoveChild(this);
		}
	}

	public void MoveToFront()
	{
		if (_container != null) _container.MoveChildToIndex(this, _container.GetChildCount() - 1);
	}

	public void MoveToBack()
	{
		if (_container != null) _container.MoveChildToIndex(this, 0);
	}

	// Puts this node just before otherNode in their shared container (drawn under it).
	public void MoveBehindOtherNode(FNode otherNode)
	{
		if (_container == null || otherNode == null || otherNode == this || otherNode._container != _container) return;
		_container.MoveChildBehind(this, otherNode);
	}

	// One update handler per node, called through Futile.instance.SignalUpdate only while the node is on a stage.
	public void ListenForUpdate(Action handler)
	{
		RemoveListenForUpdate();
		_updateHandler = handler;
		if (_isOnStage && _updateHandler != null)
		{
			Futile.instance.SignalUpdate += _updateHandler;
			_isUpdateHandlerAdded = true;
		}
	}

	public void RemoveListenForUpdate()
	{
		if (_isUpdateHandlerAdded)
		{
			Futile.instance.SignalUpdate -= _updateHandler;
			_isUpdateHandlerAdded = false;
		}
		_updateHandler = null;
	}

	// The node (an FSingleTouchableInterface) takes part in touches while it is on a stage, ahead of plain targets.
	public void EnableSingleTouch()
	{
		_isSingleTouchEnabled = true;
		if (_isOnStage) Futile.touchManager.AddCapturedTouchTarget((FSingleTouchableInterface)this);
	}

	public void DisableSingleTouch()
	{
		_isSingleTouchEnabled = false;
		Futile.touchManager.RemoveCapturedTouchTarget((FSingleTouchableInterface)this);
	}

	// Called once a frame by the stage; shouldForceDirty recomputes matrix and alpha, shouldUpdateDepth gives facet nodes their facets again.
	public virtual void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		UpdateDepthMatrixAlpha(shouldForceDirty, shouldUpdateDepth);
	}

	// Nodes have no depth here (nothing is drawn), so only matrix and alpha are updated.
	protected void UpdateDepthMatrixAlpha(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		if (_isMatrixDirty || shouldForceDirty)
		{
			_isMatrixDirty = false;
			_matrix.SetScaleThenRotate(_x, _y, _scaleX, _scaleY, _rotation);
			if (_container != null)
			{
				_concatenatedMatrix.ConcatAndCopyValues(_container._concatenatedMatrix, _matrix);
			}
			else
			{
				_concatenatedMatrix.CopyValues(_matrix);
			}
		}

		if (_isAlphaDirty || shouldForceDirty)
		{
			_isAlphaDirty = false;
			float ownAlpha = _isVisible ? _alpha : 0f;
			_concatenatedAlpha = _container != null ? _container._concatenatedAlpha * ownAlpha : ownAlpha;
		}
	}
}

// Stand-in for Futile's FButton: a sprite (and optional label) that takes touches inside its hit rect and signals press and release.
using System;
using UnityEngine;

public class FButton : FContainer, FSingleTouchableInterface
{
	protected FSprite _sprite;
	protected FLabel _label;
	protected FAtlasElement _upElement;
	protected FAtlasElement _downElement;
	protected FAtlasElement _overElement;
	protected bool _hasDownElement = false;
	protected Color _upColor = Color.white;
	protected Color _downColor = Color.white;
	protected bool _hasColors = false;
	protected bool _isTouchDown = false;
	protected bool _isEnabled = true;
	protected Rect _hitRect;
	protected bool _hasHitRect = false;

	// How far outside the hit rect a held touch may move and still count as on the button.
	public float expansionAmount = 10f;

	public event Action<FButton> SignalPress;
	public event Action<FButton> SignalRelease;
	public event Action<FButton> SignalReleaseOutside;

	public FButton(string upElementName) : this(upElementName, null, null)
	{
	}

	public FButton(string upElementName, string downElementName) : this(upElementName, downElementName, null)
	{
	}

	// Without a down element the sprite keeps its element while pressed.
	public FButton(string upElementName, string downElementName, string overElementName) : base()
	{
		_upElement = Futile.atlasManager.GetElementWithName(upElementName);
		_hasDownElement = downElementName != null;
		_downElement = _hasDownElement ? Futile.atlasManager.GetElementWithName(downElementName) : _upElement;
		_overElement = overElementName != null ? Futile.atlasManager.GetElementWithName(overElementName) : _upElement;
		_sprite = new FSprite(_upElement);
		AddChild(_sprite);
		EnableSingleTouch();
	}

	public FSprite sprite { get { return _sprite; } }
	public FLabel label { get { return _label; } }

	public bool isEnabled
	{
		get { return _isEnabled; }
		set
		{
			_isEnabled = value;
			if (!_isEnabled && _isTouchDown) ShowUp();
		}
	}

	// The touch area in the button's space: the sprite's current bounds unless set.
	public Rect hitRect
	{
		get
		{
			if (_hasHitRect) return _hitRect;
			Rect r = _sprite.textureRect;
			float left = _sprite.x + r.xMin * _sprite.scaleX;
			float right = _sprite.x + r.xMax * _sprite.scaleX;
			float bottom = _sprite.y + r.yMin * _sprite.scaleY;
			float top = _sprite.y + r.yMax * _sprite.scaleY;
			return Rect.MinMaxRect(Mathf.Min(left, right), Mathf.Min(bottom, top), Mathf.Max(left, right), Mathf.Max(bottom, top));
		}
		set
		{
			_hitRect = value;
			_hasHitRect = true;
		}
	}

	public virtual FLabel AddLabel(string fontName, string text, Color color)
	{
		if (_label != null) _label.RemoveFromContainer();
		_label = new FLabel(fontName, text);
		_label.color = color;
		AddChild(_label);
		return _label;
	}

	public void SetElements(string upElementName, string downElementName, string overElementName)
	{
		_upElement = Futile.atlasManager.GetElementWithName(upElementName);
		_downElement = Futile.atlasManager.GetElementWithName(downElementName);
		_overElement = Futile.atlasManager.GetElementWithName(overElementName);
		_hasDownElement = true;
		_sprite.element = _isTouchDown ? _downElement : _upElement;
	}

	// Tints the sprite: upColor at rest, downColor while pressed.
	public void SetColors(Color upColor, Color downColor)
	{
		_upColor = upColor;
		_downColor = downColor;
		_hasColors = true;
		_sprite.color = _isTouchDown ? _downColor : _upColor;
	}

	private bool IsInside(FTouch touch, float expansion)
	{
		Vector2 touchPos = GlobalToLocal(touch.position);
		Rect rect = expansion != 0f ? hitRect.CloneWithExpansion(expansion) : hitRect;
		return rect.Contains(touchPos);
	}

	private void ShowDown()
	{
		_isTouchDown = true;
		if (_hasDownElement) _sprite.element = _downElement;
		if (_hasColors) _sprite.color = _downColor;
	}

	private void ShowUp()
	{
		_isTouchDown = false;
		if (_hasDownElement) _sprite.element = _upElement;
		if (_hasColors) _sprite.color = _upColor;
	}

	public virtual bool HandleSingleTouchBegan(FTouch touch)
	{
		if (!_isEnabled || !_isOnStage || !IsAncestryVisible()) return false;
		if (!IsInside(touch, 0f)) return false;
		ShowDown();
		if (SignalPress != null) SignalPress(this);
		return true;
	}

	public virtual void HandleSingleTouchMoved(FTouch touch)
	{
		if (!_isEnabled) return;
		if (IsInside(touch, expansionAmount))
		{
			if (!_isTouchDown) ShowDown();
		}
		else if (_isTouchDown)
		{
			ShowUp();
		}
	}

	public virtual void HandleSingleTouchEnded(FTouch touch)
	{
		ShowUp();
		if (!_isEnabled) return;
		if (IsInside(touch, expansionAmount))
		{
			if (SignalRelease != null) SignalRelease(this);
		}
		else
		{
			if (SignalReleaseOutside != null) SignalReleaseOutside(this);
		}
	}

	public virtual void HandleSingleTouchCanceled(FTouch touch)
	{
		ShowUp();
		if (SignalReleaseOutside != null) SignalReleaseOutside(this);
	}

	public override void HandleRemovedFromStage()
	{
		if (_isTouchDown) ShowUp();
		base.HandleRemovedFromStage();
	}

	public override string ToString()
	{
		return "FButton(" + (_sprite.element == null ? "" : _sprite.element.name) + ")";
	}
}

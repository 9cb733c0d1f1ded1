// Stand-in for Futile's FButton: a sprite (and optional label) that takes touches inside its hit rect and signals release.
using System;
using UnityEngine;

public class FButton : FContainer, FSingleTouchableInterface
{
	protected FSprite _sprite;
	protected FLabel _label;
	protected FAtlasElement _upElement;
	// Null until SetElements: without a down element the sprite keeps its element while pressed.
	protected FAtlasElement _downElement;
	protected Color _upColor = Color.white;
	protected Color _downColor = Color.white;
	protected bool _hasColors = false;
	protected bool _isTouchDown = false;
	protected Rect _hitRect;
	protected bool _hasHitRect = false;

	// How far outside the hit rect a held touch may move and still count as on the button.
	public float expansionAmount = 10f;

	public event Action<FButton> SignalRelease;

	public FButton(string upElementName) : base()
	{
		_upElement = Futile.atlasManager.GetElementWithName(upElementName);
		_sprite = new FSprite(_upElement);
		AddChild(_sprite);
		EnableSingleTouch();
	}

	public FSprite sprite { get { return _sprite; } }
	public FLabel label { get { return _label; } }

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

	// There is no pointer to hover, so the over element is not used.
	public void SetElements(string upElementName, string downElementName, string overElementName)
	{
		_upElement = Futile.atlasManager.GetElementWithName(upElementName);
		_downElement = Futile.atlasManager.GetElementWithName(downElementName);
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
		return hitRect.CloneWithExpansion(expansion).Contains(GlobalToLocal(touch.position));
	}

	private void ShowDown()
	{
		_isTouchDown = true;
		if (_downElement != null) _sprite.element = _downElement;
		if (_hasColors) _sprite.color = _downColor;
	}

	private void ShowUp()
	{
		_isTouchDown = false;
		if (_downElement != null) _sprite.element = _upElement;
		if (_hasColors) _sprite.color = _upColor;
	}

	public bool HandleSingleTouchBegan(FTouch touch)
	{
		if (!_isOnStage || !IsAncestryVisible() || !IsInside(touch, 0f)) return false;
		ShowDown();
		return true;
	}

	public void HandleSingleTouchMoved(FTouch touch)
	{
		if (IsInside(touch, expansionAmount))
		{
			if (!_isTouchDown) ShowDown();
		}
		else if (_isTouchDown)
		{
			ShowUp();
		}
	}

	public void HandleSingleTouchEnded(FTouch touch)
	{
		ShowUp();
		if (IsInside(touch, expansionAmount) && SignalRelease != null) SignalRelease(this);
	}

	public void HandleSingleTouchCanceled(FTouch touch)
	{
		ShowUp();
	}

	public override void HandleRemovedFromStage()
	{
		if (_isTouchDown) ShowUp();
		base.HandleRemovedFromStage();
	}
}

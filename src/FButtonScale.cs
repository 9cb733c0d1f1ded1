/// <summary>
/// Makes a button that shrinks toward 90% size while held and grows back to full size after
/// release, playing the "Button" sound once per press. The constructor hooks HandleUpdateScale to
/// every update, and it drives the background sprite, the optional slice sprite, the label and the
/// optional content spacer; the label and content copy the sprite's scale. When a label, a label
/// with a badge, or a width passed to UpdateWidth, plus twice the inner padding, is wider than the
/// sprite, a slice sprite of that width is put behind everything. The original sprite is then made
/// invisible and widened, and the hit rectangle is taken from the slice sprite.
/// </summary>
public class FButtonScale : FButton
{
    private bool _soundPlayed;
    private FSliceSprite _sliceSprite;
    /// <summary>
    /// Space kept on each side of the label when the background must grow; the constructor default
    /// is 10.
    /// </summary>
    private float _innerPaddingWhenScaled;
    public FSpacer content;
    /// <summary>
    /// Seconds of UnityEngine.Time.deltaTime counted while the button is held, set back to 0 on the
    /// first update after release.
    /// </summary>
    public float downTime = 0;
    public bool scaleOnPress = true;
    public FButtonScale(string upElementName, float innerPaddingWhenScaled = 10) : base(upElementName) 
    {
        _innerPaddingWhenScaled = innerPaddingWhenScaled;
        // Runs the press animation every update for the button's lifetime, whether or not it is
        // pressed.
        ListenForUpdate(HandleUpdateScale);

    }
    public override FLabel AddLabel(string fontName, string text, UnityEngine.Color color)
    {
        base.AddLabel(fontName, text, color);

        // Update the sprite with a slicesprite in case label size > button size
        // Example: a 180 wide label with padding 10 needs 200, so on a 160 wide sprite a 200 wide
        // slice sprite takes over.
        if (label.textRect.width + _innerPaddingWhenScaled  * 2.0f > _sprite.width)
        {
            // The new background reuses the sprite's atlas element at the wider size and keeps the
            // original height.
            _sliceSprite = new FSliceSprite(_sprite.element, label.textRect.width + _innerPaddingWhenScaled  * 2.0f, _sprite.height, 0.0f, 20.0f, 20.0f, 20.0f);
            AddChild(_sliceSprite);
            _sliceSprite.MoveToBack();

            // Both go to the back in this order, so the invisible original ends up behind the
            // slice sprite and the label stays in front of both.
            _sprite.MoveToBack();
            _sprite.alpha = 0.0f;
            _sprite.width = _sliceSprite.width;
            // Touches now hit across the widened area instead of only the original sprite's size.
            hitRect = _sliceSprite.textureRect;
        }
        return _label;
    }

    public FLabel AddLabelAndBadge(string fontName, string text, string badgeElement, UnityEngine.Color color)
    {
        base.AddLabel(fontName, text, color);

        FSprite badgeSprite = new FSprite(badgeElement);

        AddChild(badgeSprite);

        // Shifts the label right by half the badge width, then puts the badge just left of the
        // label. Example: a 100 wide label and a 20 wide badge give label x 10 and badge x -50, so
        // the pair spans -60 to 60.
        _label.x += badgeSprite.width * 0.5f;
        badgeSprite.x = _label.x - _label.textRect.width * 0.5f - badgeSprite.width*0.5f;
        // Update the sprite with a slicesprite in case label size > button size
        if(_label.textRect.width + badgeSprite.width + _innerPaddingWhenScaled * 2.0f > _sprite.width)
        {
            _sliceSprite = new FSliceSprite(_sprite.element, label.textRect.width + badgeSprite.width + _innerPaddingWhenScaled * 2.0f, _sprite.height, 0.0f, 0.0f, 20.0f, 0.0f);
            AddChild(_sliceSprite);
            _sliceSprite.MoveToBack();

            _sprite.MoveToBack();
            _sprite.alpha = 0.0f;
            _sprite.width = _sliceSprite.width;
            hitRect = _sliceSprite.textureRect;
        }
        return _label;
    }

    public void UpdateWidth(float newWidth)
    {
        // After an earlier widening, _sprite.width equals the previous slice width, so a new width
        // narrower than that rebuilds nothing.
        if (newWidth + _innerPaddingWhenScaled * 2.0f > _sprite.width)
        {
            // Make sure we don't leave any old sliced sprites around:
            if(_sliceSprite != null)
            {
                _sliceSprite.RemoveFromContainer();
                _sliceSprite = null;
            }
            // Unlike the label paths, this one can be called repeatedly, so the older slice sprite
            // is removed first.
            _sliceSprite = new FSliceSprite(_sprite.element, newWidth + _innerPaddingWhenScaled * 2.0f, _sprite.height, 0.0f, 20.0f, 20.0f, 20.0f);
            AddChild(_sliceSprite);
            _sliceSprite.MoveToBack();

            _sprite.MoveToBack();
            _sprite.alpha = 0.0f;
            _sprite.width = _sliceSprite.width;
            // Applied on every call that widens, so it compounds: two widening calls leave 0.81 of
            // the first height.
            _sprite.height *= 0.9f;
            hitRect = _sliceSprite.textureRect;
        }
    }

    protected virtual void HandleUpdateScale()
    {
        if(scaleOnPress == false)
        {
            return;
        }
        if(_isTouchDown)
        {
            downTime += UnityEngine.Time.deltaTime;
            // The scale is merged toward 0.9 at a rate of 5 times the fixed time step each update,
            // so it eases rather than jumps.
            sprite.scale = NMMath.Merge(sprite.scale, 0.9f, 5.0f * UnityEngine.Time.fixedDeltaTime);
            if (_sliceSprite != null)
            {
                _sliceSprite.scale = NMMath.Merge(_sliceSprite.scale, 0.9f, 5.0f * UnityEngine.Time.fixedDeltaTime);
            }
            if (label != null)
            {
                // Label and content take the sprite's scale directly instead of merging on their
                // own, so they stay in step with it.
                label.scale = sprite.scale;
            }

            if(content != null)
            {
                content.scale = sprite.scale;
            }

            if (_soundPlayed == false)
            {
                // _soundPlayed blocks repeats while the touch is held; the release branch clears
                // it for the next press.
                SoundPlayer.instance.PlaySound("Button");
                _soundPlayed = true;
            }
        }else
        {
            downTime = 0;
            sprite.scale = NMMath.Merge(sprite.scale, 1.0f, 5.0f * UnityEngine.Time.fixedDeltaTime);
            if (_sliceSprite != null)
            {
                _sliceSprite.scale = NMMath.Merge(_sliceSprite.scale, 1.0f, 5.0f * UnityEngine.Time.fixedDeltaTime);
            }
            if (label != null)
            {
                label.scale = sprite.scale;
            }
            if(content != null)
            {
                content.scale = sprite.scale;
            }
            _soundPlayed = false;
        }
    }
}

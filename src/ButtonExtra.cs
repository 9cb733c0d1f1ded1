/*
 * Draws a round game-over button whose background colour, content and blinking depend on the
 * GameOverExtraButtons value passed to the constructor. The constructor builds the content in a
 * spacer and keeps _spacer and _text, so UpdateText and HandleUpdateScale can later re-lay it out
 * or rescale it. Update is called each frame. It swaps the background between _normalElement and
 * _blinkElement when a sine phase crosses zero, and it flips the badge between two frames for
 * Unlock. It also refreshes the countdown text for NextFreeGift and rocks the button with a small
 * rotation driven by the same phase.
 */
using UnityEngine;

public class ButtonExtra : FButtonScale {
    /// <summary>
    /// Update alternates the background between these two elements. The blue variants overwrite
    /// both in the constructor.
    /// </summary>
    FAtlasElement _normalElement;
    FAtlasElement _blinkElement;
    /// <summary>
    /// A phase in radians that is fed to Mathf.Sin, both for the blink swaps and for the rotation
    /// at the end of Update.
    /// </summary>
    float _blinkProgress;

    bool _blink;

    FSpacer _spacer;
    FLabel _text;
    FSprite _badge;

    GameOverExtraButtons _type;

    /// <summary>
    /// Only the Unlock case sets these. Update animates the badge only when both are non-null.
    /// </summary>
    FAtlasElement _animationFrame1;
    FAtlasElement _animationFrame2;
    int _currentFrame;
    float _animationProgress;

    public ButtonExtra(GameOverExtraButtons type):base("Button_Round_Red", 10f) {
        // The red base is captured before the switch, so the red variants keep it as their normal
        // element.
        _normalElement = this.sprite.element;
        _blinkElement = Futile.atlasManager.GetElementWithName("Button_Round_Red_Blink");

        _type = type;

        switch (type)
        {
            case GameOverExtraButtons.FreeGift:

                _spacer = new FSpacer(FSpacerType.Vertical, false);

				_text = new FLabel("Font", TextManager.GetInstance().GetText("FREE"));
				Effects.ScaleToFitWidth(_text, this.sprite.width * 0.7f);
				_spacer.AddChild(_text);

				FSprite gift1 = new FSprite("Gift");
                _spacer.AddChild(gift1);

                _spacer.UpdatePositions();

                AddChild(_spacer);

                _blink = true;

            break;

            case GameOverExtraButtons.Gift:

				// The blue variants replace the blink element, the normal element and all three
				// button-state elements, so Update's swaps alternate between two blue images.
				_blinkElement = Futile.atlasManager.GetElementWithName("Button_Round_Blue_Blink");
				this.sprite.SetElementByName("Button_Round_Blue");
				_normalElement = this.sprite.element;
				this.SetElements("Button_Round_Blue", "Button_Round_Blue", "Button_Round_Blue");

                _spacer = new FSpacer(FSpacerType.Horizontal, false);
                _spacer.spacing = Defines.GUI_SPACING;

                _text = new FLabel("Font", "+");
                _spacer.AddChild(_text);

                FSprite diamond2 = new FSprite("Diamond");
                _spacer.AddChild(diamond2);

                _spacer.UpdatePositions();

                AddChild(_spacer);

                _blink = true;

				scaleOnPress = false;

			break;

            case GameOverExtraButtons.WatchVideo:

                _spacer = new FSpacer(FSpacerType.Vertical, false);
                _spacer.spacing = Defines.GUI_SPACING * 0.5f;

				_text = new FLabel("Font", TextManager.GetInstance().GetText("EARN"));
				Effects.ScaleToFitWidth(_text, this.sprite.width * 0.7f);
				_spacer.AddChild(_text);

				FSprite video = new FSprite("Watch");
				_spacer.AddChild(video);

				_spacer.UpdatePositions();

                AddChild(_spacer);

                _blink = true;

			break;

            case GameOverExtraButtons.Unlock:

                _spacer = new FSpacer(FSpacerType.Vertical, false);
                _spacer.spacing = Defines.GUI_SPACING * 0.5f;

                // Setting both frames is what turns on the badge animation in Update.
                _animationFrame1 = Futile.atlasManager.GetElementWithName("New_Character");
                _animationFrame2 = Futile.atlasManager.GetElementWithName("New_Character_2");

                FSprite badge = new FSprite("New_Character");
                _badge = badge;
                _spacer.AddChild(badge);

                FSpacer priceSpacer = new FSpacer(FSpacerType.Horizontal, false);
                priceSpacer.spacing = Defines.GUI_SPACING;

                // The label shows the fixed diamond price of a character, built by string
                // concatenation.
                _text = new FLabel("Font", ""+Defines.DIAMONDS_PER_CHARACTER);
                priceSpacer.AddChild(_text);

                FSprite diamond = new FSprite("Diamond");
                diamond.scale = 0.7f;
				diamond.y = 2f;
                priceSpacer.AddChild(diamond);

                priceSpacer.UpdatePositions();

                _spacer.AddChild(priceSpacer);

                _spacer.UpdatePositions();

                AddChild(_spacer);

                _blink = true;

            break;

			case GameOverExtraButtons.Facebook:

				_spacer = new FSpacer(FSpacerType.Vertical, false);

				FSprite facebook = new FSprite("Facebook");
				_spacer.AddChild(facebook);

				_spacer.UpdatePositions();

				AddChild(_spacer);

				_blink = true;

            break;

			case GameOverExtraButtons.Rate:

				_spacer = new FSpacer(FSpacerType.Vertical, false);

				FSprite rate = new FSprite("Rate");
				_spacer.AddChild(rate);

				_spacer.UpdatePositions();

				AddChild(_spacer);

				_blink = true;

            break;

			// NextFreeGift never sets _blink, so Update keeps the normal element and the phase
			// stays 0, which leaves the rotation at 0. Its label is overwritten every frame with
			// the time until the next gift.
			case GameOverExtraButtons.NextFreeGift:

				_blinkElement = Futile.atlasManager.GetElementWithName("Button_Round_Blue_Blink");
				this.sprite.SetElementByName("Button_Round_Blue");
				_normalElement = this.sprite.element;
				this.SetElements("Button_Round_Blue", "Button_Round_Blue", "Button_Round_Blue");

                _spacer = new FSpacer(FSpacerType.Vertical, false);
                _spacer.spacing = Defines.GUI_SPACING * 0.5f;

                FSprite gift = new FSprite("Gift");
                _spacer.AddChild(gift);

                _text = new FLabel("Font", "-");
				_text.scale = 0.8f;
                _spacer.AddChild(_text);

                // An empty sprite of GUI_SPACING height pads the column below the countdown label.
                FSprite placeholder = new FSprite("Empty");
                placeholder.height = Defines.GUI_SPACING;
                _spacer.AddChild(placeholder);

                _spacer.UpdatePositions();

                AddChild(_spacer);

                this.scaleOnPress = false;

			break;

			// ToGo also leaves _blink false, so the button stays still and does not blink.
			case GameOverExtraButtons.ToGo:

				_blinkElement = Futile.atlasManager.GetElementWithName("Button_Round_Blue_Blink");
				this.sprite.SetElementByName("Button_Round_Blue");
				_normalElement = this.sprite.element;
				this.SetElements("Button_Round_Blue", "Button_Round_Blue", "Button_Round_Blue");

                _spacer = new FSpacer(FSpacerType.Vertical, false);
                _spacer.spacing = Defines.GUI_SPACING;

				FSprite toGoDiamond = new FSprite("Diamond");
				toGoDiamond.scale = 1.3f;
                _spacer.AddChild(toGoDiamond);

                _text = new FLabel("Font", "-");
                _spacer.AddChild(_text);

                _spacer.UpdatePositions();

                AddChild(_spacer);

				this.scaleOnPress = false;

			break;
		}

     }

	/// <summary>
	/// Changing the text can change the label's size, so the spacer is laid out again to keep its
	/// children spaced and centred.
	/// </summary>
	public void UpdateText(string text)
	{
		_text.text = text;
		_spacer.UpdatePositions();
	}

	/// <summary>
	/// After the base applies its press-scale effect, the content takes the same scale as the
	/// background sprite, so the icon and text shrink and grow with the button.
	/// </summary>
	protected override void HandleUpdateScale()
	{
		base.HandleUpdateScale();
		_spacer.scale = sprite.scale;
	}

	public void Update(float time) 
	{
		if(_type == GameOverExtraButtons.NextFreeGift)
		{
			_text.text = FreeGiftManager.instance.GetTimeUntilNextGift ();
		}

		if(_blink)
		{
			float prevProgress = _blinkProgress;

			// At 12.5 radians per second one sine period is 2π/12.5 ≈ 0.5 s, so the background
			// changes about every 0.25 s.
			_blinkProgress += time*12.5f;

			// Comparing the sign of the sine before and after the step means the element is
			// assigned only at a zero crossing, not every frame. A rising crossing restores the
			// normal element and a falling one shows the blink element.
			if(Mathf.Sin(prevProgress) < 0 && Mathf.Sin(_blinkProgress) > 0)
			{
				sprite.element = _normalElement;
			}
			if(Mathf.Sin(prevProgress) > 0 && Mathf.Sin(_blinkProgress) < 0)
			{
				sprite.element = _blinkElement;
			}
		}
		else
		{
			// Resetting the phase returns the rotation below to 0, and the next blink starts from
			// phase 0.
			_blinkProgress = 0;
			sprite.element = _normalElement;
		}


		if (_animationFrame1 != null && _animationFrame2 != null) 
		{
			// The progress advances 1.5 units per second and the frame is its integer part mod 2.
			// The badge starts on New_Character while _currentFrame is 0. At progress 1 the frame
			// becomes 1 and New_Character is assigned again, so nothing visibly changes. At
			// progress 2, after about 1.33 s, the second frame appears, and after that the badge
			// flips every 0.67 s.
			_animationProgress += time*1.5f;
			int frame = ((int)_animationProgress) % 2;

			if(frame != this._currentFrame)
			{
				_currentFrame = frame;
				if (_currentFrame != 0) 
				{
					_badge.element = this._animationFrame1;
				} 
				else 
				{
					_badge.element = this._animationFrame2;
				}
			}
		}


		// The button tilts by up to ±7 degrees at half the blink rate: the period is 4π/12.5 ≈ 1
		// s, which spans two background swaps.
		this.rotation = Mathf.Sin(_blinkProgress*0.5f) * 7.0f;
	}

	public bool blink
	{
		get
		{
			return _blink;
		}
		set
		{
			_blink = value;
		}
	}
}

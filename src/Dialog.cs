/*
 * Base container for modal dialogs that animate in and out. Show and Hide record the current
 * position, scale and alpha as base values, reset the progress and set the state to Opening or
 * Closing. While the dialog is on stage, HandleUpdate runs from Futile's update signal. It
 * advances the progress at animationSpeed per second, eases it, applies the chosen animation, and
 * fades an optional darkener behind the dialog. When the progress reaches 1 it raises DialogOpened
 * or DialogClosed and returns to Idle. Subclasses set the _darken fields before Show and set
 * _lastPressedButtonData for listeners to read.
 */
using UnityEngine;

public class Dialog : FContainer {

    public delegate void DialogEventHandler(Dialog dialog);

    protected DialogStates _state = DialogStates.Idle;

	public string dialogId;

    protected float _baseX;
    protected float _baseY;
    protected float _baseScale;
    protected float _baseAlpha;

    protected float _width;
    protected float _height;

    /// <summary>
    /// Progress units per second. At 2.5, a full open or close animation takes 0.4 s.
    /// </summary>
    public float animationSpeed = 2.5f;

    protected DialogAnimations _animation;

    protected float _animationProgress;

    protected Color _darkenColor = Color.black;
    /// <summary>
    /// The alpha the darkener fades up to while opening and back down from while closing.
    /// </summary>
    protected float _darkenAlpha = 0.8f;
    /// <summary>
    /// When true, the darkener is a button that catches taps behind the dialog. Otherwise it is a
    /// plain sprite.
    /// </summary>
    protected bool _darkenConsumesClicks = true; 

    protected object _lastPressedButtonData;

    protected bool _darkenBackground;
    protected FNode _darkener;

    event DialogEventHandler dialogOpened;
    event DialogEventHandler dialogClosed;

    public Dialog(string dialogId)
    {
        this.dialogId = dialogId;
    }

    public event DialogEventHandler DialogOpened
    {
        add
        {
            dialogOpened += value;
        }
        remove
        {
            dialogOpened -= value;
        }
    }

    public event DialogEventHandler DialogClosed
    {
        add
        {
            dialogClosed += value;
        }
        remove
        {
            dialogClosed -= value;
        }
    }

    public virtual void Close() {
	}

    /// <summary>
    /// The update handler is subscribed only while on stage, so the animation runs only on stage
    /// and the handler is released when the dialog is removed.
    /// </summary>
    public override void HandleAddedToStage()
    {
        Futile.instance.SignalUpdate += HandleUpdate;
        base.HandleAddedToStage();
    }

    public override void HandleRemovedFromStage()
    {
        Futile.instance.SignalUpdate -= HandleUpdate;
        base.HandleRemovedFromStage();
    }

	/// <summary>
	/// This only ever shrinks the dialog. A height of 1200 on an 800-high screen gives a scale of
	/// 0.667, and heights that fit leave the scale unchanged.
	/// </summary>
	protected void FitToScreen(float height)
	{
        if(height > Futile.screen.height)
        {
            scale = Futile.screen.height / height;
        }
	}


	public virtual void Show(DialogAnimations animation) {

		if (_darkenBackground) {
			if(_darkenConsumesClicks)
			{
				FButton blank = new FButton("Blank");
				// Sized at three screen widths by six screen heights, so it reaches well past the
				// screen edges around the dialog's origin.
				blank.sprite.width = Futile.screen.width *3;
				blank.sprite.height = Futile.screen.height *6;
				blank.sprite.color = _darkenColor;
				_darkener = blank;
			}
			else
			{
				FSprite blank = new FSprite("Blank");
				blank.width = Futile.screen.width *3;
				blank.height = Futile.screen.height *6;
				blank.color = _darkenColor;
				_darkener = blank;
			}
			_darkener.alpha = 0;
			this.AddChild(_darkener);
			// Moving the darkener to the back keeps it behind all of the dialog's content.
			_darkener.MoveToBack();
		}


        _animation = animation;

        _animationProgress = 0.0f;

		// The base values are captured before the off-screen move below, so every animation aims
		// at the position the caller set.
		_baseX = this.x;
		_baseY = this.y;

        _baseScale = this.scale;
        _baseAlpha = this.alpha;

        _state = DialogStates.Opening;

        // Parks the dialog far to the left until the first HandleUpdate frame. Every animation
        // case sets x from _baseX.
        this.x = -(Futile.screen.width*10);

		SoundPlayer.instance.PlaySoundDelayed ("Dialog_Open", .25f);
	}

	public virtual void Hide(DialogAnimations animation)
	{
		_animation = animation;

		_animationProgress = 0.0f;

		_baseX = this.x;
		_baseY = this.y;

		_baseScale = this.scale;
		_baseAlpha = this.alpha;

		_state = DialogStates.Closing;

		SoundPlayer.instance.PlaySoundDelayed ("Dialog_Close", .25f);
	}

    public virtual void HandleUpdate()
	{
		if(_animation != DialogAnimations.None)
		{
            // SignalUpdate passes no time, so the frame time comes from Time.deltaTime.
            _animationProgress += Time.deltaTime * animationSpeed;

            if(_animationProgress >= 1)
			{
                _animationProgress = 1;
			}
		}

        // The eased value, not the linear progress, drives every interpolation below.
        float easedProgress = NMMath.EaseInOutBack(_animationProgress);

		switch(_animation)
		{
		    // Instant jumps to the base position and forces progress to 1, so the completion block
		    // at the end runs in the same frame.
		    case DialogAnimations.Instant:
                _animationProgress = 1;
                easedProgress = 1;
                this.x = _baseX;
                this.y = _baseY;
			break;

		    case DialogAnimations.SlideLeft:

				if(_state == DialogStates.Opening)
				{
                    // For example, with _baseX 0 and a screen 640 wide, opening moves x from -640
                    // to 0 and closing moves it from 0 to -640, so the dialog enters and leaves on
                    // the same side.
                    this.x = NMMath.Lerp(_baseX - Futile.screen.width, _baseX, easedProgress);
				}
				else
				{
                    this.x = NMMath.Lerp(_baseX, _baseX-Futile.screen.width, easedProgress);
				}

				this.y = _baseY;

			break;

			case DialogAnimations.SlideRight:

				if(_state == DialogStates.Opening)
				{
                    this.x = NMMath.Lerp(_baseX + Futile.screen.width, _baseX, easedProgress);
				}
				else
				{
                    this.x = NMMath.Lerp(_baseX, _baseX + Futile.screen.width, easedProgress);
				}

				this.y = _baseY;

			break;

		    case DialogAnimations.SlideUp:

                this.x = _baseX;

				if(_state == DialogStates.Opening)
				{
                    this.y = NMMath.Lerp(_baseY - Futile.screen.height, _baseY, easedProgress);
				}
				else
				{
                    this.y = NMMath.Lerp(_baseY, _baseY-Futile.screen.height, easedProgress);
				}

			break;

			case DialogAnimations.SlideDown:

				this.x = _baseX;

				if(_state == DialogStates.Opening)
				{
                    this.y = NMMath.Lerp(_baseY + Futile.screen.height, _baseY, easedProgress);
				}
				else
				{
                    this.y = NMMath.Lerp(_baseY, _baseY+Futile.screen.height, easedProgress);
				}

			break;

		    case DialogAnimations.GrowShrink:

				this.x = _baseX;
				this.y = _baseY;

				if(_state == DialogStates.Opening)
				{
                    // GrowShrink scales from 0. GrowShrinkAlpha instead starts from 0.6 and fades
                    // alpha as well.
                    this.scale = NMMath.Lerp(0, _baseScale, easedProgress);
				}
				else
				{
                    this.scale = NMMath.Lerp(_baseScale, 0, easedProgress);
				}

			break;

			case DialogAnimations.GrowShrinkAlpha:

				this.x = _baseX;
				this.y = _baseY;

				if(_state == DialogStates.Opening)
				{
					this.scale = NMMath.Lerp(0.6f, _baseScale, easedProgress);
                    this.alpha = NMMath.Lerp(0, _baseAlpha, easedProgress);
				}
				else
				{
					this.scale = NMMath.Lerp(_baseScale, 0.6f, easedProgress);
                    this.alpha = NMMath.Lerp(_baseAlpha, 0, easedProgress);
				}

			break;
		}

		if (_darkenBackground) {
			
			if(_state == DialogStates.Opening)
			{
				_darkener.alpha = NMMath.Lerp(0, _darkenAlpha ,easedProgress);
			}
			else if(_state== DialogStates.Closing)
			{
				_darkener.alpha = NMMath.Lerp(_darkenAlpha, 0,easedProgress);
			}
		}


        // None stops the progress and skips this block. Resetting _animation to None and the state
        // to Idle keeps Opened or Closed from firing again on later frames. The darkener is
        // removed only when closing.
        if (_animation != DialogAnimations.None && _animationProgress >= 1) {
            switch (_state) {
                case DialogStates.Opening:
                    this.Opened ();
                    break;
                case DialogStates.Closing:
                    if (_darkener != null) {
                        _darkener.RemoveFromContainer ();
                        _darkener = null;
                    }
                    this.Closed ();
                    break;
            }

            _animation = DialogAnimations.None;
            this._state = DialogStates.Idle;
        }
	}

	public virtual void StartShow()
	{}

	public virtual void StartRemove()
	{}

	/// <summary>
	/// DialogOpened and DialogClosed are raised only here, so an override that does not call the
	/// base suppresses them.
	/// </summary>
	public virtual void Opened()
    {
        if (dialogOpened != null)
        {
            dialogOpened(this);
        }
	}

	public virtual void Closed()
    {
        if (dialogClosed != null)
        {
            dialogClosed(this);
        }
	}

	public object lastPressedButtonData 
    {
		get 
        {
			return _lastPressedButtonData;
		}
	}
}

/*
 * Shows the achievements list as a dialog that can scroll. AchievementView lays out one row: a
 * badge, a wrapped description and a shadow. Hidden rows show a question mark, and incomplete rows
 * show a radial progress wipe with a percentage. DialogAchievements stacks a header, an overall
 * completion line and a fixed list of rows in a vertical spacer, then sizes a slice-sprite
 * background to fit them. Only when that background is taller than the screen does it create an
 * RXScroller driven by single-touch drags. Update then moves the dialog by the scroll position and
 * keeps the close button and header pinned near the top. A static field keeps the scroll position
 * for the next opening.
 */
using UnityEngine;

public class AchievementView : FSpacer
{
    private FSprite _badge;
    private FRadialWipeSprite _progress;
    private FLabel _progressLabel;

    private FLabelWrap _text;

	public AchievementView(LocalAchievement achievement, float maxWidth, bool hidden) : base(FSpacerType.Horizontal, false)
    {
        marginTop = Defines.GUI_SPACING * 2;
        marginBottom = Defines.GUI_SPACING * 2;
        marginLeft = Defines.GUI_SPACING * 2;
        marginRight = Defines.GUI_SPACING * 2;

        spacing = Defines.GUI_SPACING;

        autoUpdate = false;

        // The badge name is fixed. If the atlas lacks it, the name falls back to "Achievements",
        // and the progress wipe uses the same name.
        string badgeImage = "Achievement";

        if (!Futile.atlasManager.DoesContainElementWithName(badgeImage))
        {
            Debug.Log("WARNING: Unknown achievement image: " + badgeImage);
            badgeImage = "Achievements";
        }

        _badge = new FSprite(badgeImage);
        AddChild(_badge);

        FTextParams textParams = new FTextParams();

        string text = LocalAchievements.instance.GetAchievementText(achievement.achievementId);

		// A hidden row keeps its layout but shows no description.
		if(hidden)
		{
            text = string.Empty;
		}

		// The wrap width leaves room for the badge plus three spacing units, so the text fits
		// inside maxWidth.
		_text = new FLabelWrap("Font", text, maxWidth - _badge.width - Defines.GUI_SPACING * 3, textParams);
        _text.color = Defines.TEXT_COLOR;

        if (achievement.percentageReported < 100)
        {
            _text.alpha = 0.7f;
        }
        _text.anchorX = 0;
        AddChild(_text);

        UpdatePositions();

        // After layout the width is forced to maxWidth, so every row is equally wide whatever its
        // text. The badge is then pinned one spacing unit from the left edge, and the
        // left-anchored text starts one spacing unit to its right.
        width = maxWidth;

        _badge.x = -width * 0.5f + _badge.width * 0.5f + Defines.GUI_SPACING;

        _text.x = _badge.x + _badge.width * 0.5f + Defines.GUI_SPACING;

        FSliceSprite shadow = new FSliceSprite("Shadow", maxWidth, height, 10, 10, 10, 10);
        shadow.color = Color.black;
        shadow.alpha = 0.25f;
        AddStaticChild(shadow);
        shadow.MoveToBack();

        // When the badge is taller than the text, the text is moved down to sit beside it. For
        // example, a badge 80 high and text 40 high give y = 20 - spacing.
        if(_badge.height > _text.textRect.height)
        {
            _text.y = (_badge.height - _text.textRect.height) * 0.5f - Defines.GUI_SPACING;
        }

		if(hidden)
		{
			_badge.color = Color.black;
			_badge.alpha = 0.25f;

            FLabel question = new FLabel("Font", "?");
            question.scale = 0.7f;
			question.x = _badge.x;
			question.y = _badge.y;
			AddStaticChild(question);
		}
		else if (achievement.percentageReported < 100)
        {
            _badge.color = Color.black;
            _badge.alpha = 0.25f;

            // For example, a percentage of 37.6 gives a fill of 0.376. The label floors it to
            // "37%", so it never shows 100% before the achievement is complete.
            float radialFill = achievement.percentageReported / 100.0f;
            _progress = new FRadialWipeSprite(badgeImage, true, 0.0f, radialFill);
            _progress.alpha = 0.6f;
            _progress.x = _badge.x;
            _progress.y = _badge.y;
            AddStaticChild(_progress);

            FLabel progressText = new FLabel("Font", string.Format("{0}%", Mathf.Floor(achievement.percentageReported).ToString("N0")));
            progressText.x = _badge.x;
            progressText.y = _badge.y;
            AddStaticChild(progressText);
        }
    }
}


public class DialogAchievements : Dialog, FCapturedTouchableInterface, FSingleTouchableInterface {

    private FLabel _header;

    private FSliceSprite _dialog;

    private FButtonScale _buttonClose;

    private FSprite _headerBar;

    private float _maxButtonCloseY;
    

    private RXScroller _scroller;
    private float _scrollSpeed;

    private float _scrollStartX;
    private float _scrollStartY;
    private float _scrollPreviousY;

    private float _boundsMin;
    private float _boundsMax;

    /// <summary>
    /// Shared across all instances. float.MaxValue means nothing has been saved yet, and the Min at
    /// creation then clamps it to boundsMax.
    /// </summary>
    static float _lastScrollPositionAchievements = float.MaxValue;

    public DialogAchievements() : base("DialogAchievements") {

        _darkenBackground = true;
        _darkenColor = Defines.DIALOG_DARKEN_COLOR;
        // The darkener becomes a plain sprite rather than a button.
        _darkenConsumesClicks = false;

        FSpacer spacer = new FSpacer(FSpacerType.Vertical, false);
        spacer.spacing = Defines.GUI_SPACING;

        spacer.marginTop = Defines.GUI_SPACING * 2;
        spacer.marginBottom = 0;
        spacer.marginLeft = Defines.GUI_SPACING*2;
        spacer.marginRight = Defines.GUI_SPACING * 2;

        AddChild(spacer);

        // Every row is eight spacing units narrower than the screen.
        float lineWidth =  Futile.screen.width - Defines.GUI_SPACING * 8;

        _header = Effects.CreateHeader(TextManager.GetInstance().GetText("ACHIEVEMENTS"));
        spacer.AddChild(_header);

        string overallCompleted = string.Format(TextManager.GetInstance().GetText("GAME_COMPLETION"), LocalAchievements.instance.CalcCompletion().ToString("N1"));

        FLabel textOverallCompleted = new FLabel("Font", overallCompleted);
        textOverallCompleted.color = Defines.TEXT_COLOR;
        Effects.ScaleToFitWidth(textOverallCompleted, lineWidth);

        spacer.AddChild(textOverallCompleted);

        FSprite placeholder = new FSprite("Empty");
        placeholder.alpha = 0;
        placeholder.height = 5;
        spacer.AddChild(placeholder);

		// Each row here uses the default hidden=false, in this fixed order.
		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_5_Games);
        AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_100_Games);
        AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_1000_Games);

		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_100000_Landings);


		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_10_Points);
		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_20_Points);
		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_30_Points);
		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_40_Points);
        AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_50_Points);

		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_100_Diamonds);
		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_1000_Diamonds);
		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_10000_Diamonds);

		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_Minus_100_Diamonds);

		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_10_Characters);
		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_20_Characters);
		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_30_Characters);

		AddAchievementToSpacer(spacer, lineWidth, Achievements.Swing_Whoops);

        FSprite placeholder2 = new FSprite("Empty");
        placeholder2.alpha = 0;
        placeholder2.height = 5;
        spacer.AddChild(placeholder2);

        spacer.UpdatePositions();

        _dialog = new FSliceSprite("Dialog", spacer.width, spacer.height, 10, 10, 10, 10);
        AddChild(_dialog);
        _dialog.MoveToBack();

		if(_dialog.height > Futile.screen.height)
		{
            // A scroller is created only when the background is taller than the screen. Its second
            // and third arguments are equal and opposite. For a screen 800 high, a dialog 1200
            // high and a spacing of 10, they are -220 and 220.
            _scroller = new RXScroller(0.0f, Futile.screen.halfHeight - _dialog.height*0.5f - Defines.GUI_SPACING*2.0f, -Futile.screen.halfHeight + _dialog.height*0.5f + Defines.GUI_SPACING*2.0f);

			_scroller.SetPos(Mathf.Min(_lastScrollPositionAchievements, _scroller.boundsMax));
		}

        // The header bar is a static child of the spacer, so it is placed by hand at the header's
        // y. Update resets its alpha while scrolling.
        _headerBar = new FSprite("Blank");
        _headerBar.color = Color.black;
        _headerBar.alpha = 0.5f;
        _headerBar.width = Futile.screen.width * 1.2f;
        _headerBar.height = _header.textRect.height + Defines.GUI_SPACING * 2;
        _headerBar.y = _header.y;
        spacer.AddStaticChild(_headerBar);

        _buttonClose = new FButtonScale("Button_Close", 10f);
        _buttonClose.SetColors(Defines.HEADER_TEXT_COLOR, Defines.TEXT_HIGHSCORE_HIGHLIGHT_COLOR);
        _buttonClose.hitRect = _buttonClose.hitRect.CloneWithExpansion(20);
        _buttonClose.data = "Close";
        _buttonClose.x = _dialog.width * 0.5f - _buttonClose.sprite.width * 0.5f - Defines.GUI_SPACING;
        _buttonClose.y = _header.y;
        // _maxButtonCloseY is the button's laid-out y. Update never lets the button rise above it.
        _maxButtonCloseY = _buttonClose.y;

        spacer.AddStaticChild(_buttonClose);

        _header.MoveToFront();
    }

    void AddAchievementToSpacer(FSpacer spacer, float lineWidth, Achievements achievementId, bool hidden = false)
    {
		LocalAchievement achievement = LocalAchievements.instance.GetAchievement(achievementId);

		AchievementView view = new AchievementView(achievement, lineWidth, hidden);
        spacer.AddChild(view);
    }


    override public void Show(DialogAnimations animation)
    {
        base.Show(animation);
    }

    /// <summary>
    /// The touch handlers and Update both dereference _scroller, so they are registered only when a
    /// scroller exists.
    /// </summary>
    override public void HandleAddedToStage()
	{
		if (_scroller != null) {
			this.EnableSingleTouch ();
			this.ListenForUpdate (Update);
		}

		_buttonClose.SignalRelease += HandleButtonRelease;

		base.HandleAddedToStage();
	}

    void HandleButtonRelease(FButton button)
    {
        if (button == _buttonClose)
        {
			Hide (DialogAnimations.GrowShrinkAlpha);
			_lastPressedButtonData = button.data;

			if (_scroller != null) {
				// The scroll position is saved and the touch and update listeners are removed as
				// the close animation starts. Unsubscribing the release handler makes a second tap
				// do nothing.
				_lastScrollPositionAchievements = _scroller.GetPos ();
				this.DisableSingleTouch ();
				this.RemoveListenForUpdate ();
			}

			_buttonClose.SignalRelease -= HandleButtonRelease;
		}
    }

	public void Update()
	{
		_scroller.Update ();
       
		// The whole dialog moves opposite to the scroll position.
		x = 0;
        y = -_scroller.GetPos();

        // Adding -y cancels the dialog's scroll offset, so the button stays half its height plus
        // four spacing units below the top of the screen. The Min keeps it at or below its
        // laid-out position, and the header and bar follow it.
        _buttonClose.y = -y + Futile.screen.halfHeight - _buttonClose.sprite.height * 0.5f - Defines.GUI_SPACING*4;
        _buttonClose.y = Mathf.Min(_buttonClose.y, _maxButtonCloseY);

        _header.y = _buttonClose.y;
        _headerBar.y = _buttonClose.y;

        // The bar fades from 0 to 0.75 over the first 50 units the button drops below its rest
        // position. For example, a drop of 25 gives an alpha of 0.375.
        _headerBar.alpha = NMMath.Lerp(0, 0.75f, Mathf.Clamp01((_maxButtonCloseY - _buttonClose.y)/50));
	}




   
    public bool HandleSingleTouchBegan(FTouch touch)
	{
		// Returning true claims the touch, so the moved and ended events for it come here.
		_scroller.BeginDrag(touch.position.y);

		return true;
	}

	public void HandleSingleTouchMoved(FTouch touch)
	{
		_scroller.UpdateDrag(touch.position.y);
	}

	public void HandleSingleTouchEnded(FTouch touch)
	{
		_scroller.EndDrag(touch.position.y);
	}

	/// <summary>
	/// A cancelled touch is treated as a release, so the scroller always ends its drag.
	/// </summary>
	public void HandleSingleTouchCanceled(FTouch touch)
	{
		HandleSingleTouchEnded(touch);
	}
}	

/*
 * Builds a character picker dialog. A vertical spacer holds a header, an unlocked-count label, a
 * randomize checkbox, an optional Ninja row with a Facebook button, and rows of up to three
 * character views; it is laid out once and drawn over a sliced dialog sprite. Every CharacterView
 * created goes into _characterViews, and both the tap hit test and UpdateCharacterSelector walk
 * that list. When the content is taller than the screen, an RXScroller sets the dialog's y each
 * frame, and a static field keeps the last scroll position for the next instance. Touch, the
 * per-frame listener and both button handlers are attached in HandleAddedToStage and are released
 * together only by the close branch of HandleButtonRelease.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles single touches itself, so a drag scrolls the list and a short tap selects a character.
/// </summary>
public class DialogCharacters : Dialog, FCapturedTouchableInterface, FSingleTouchableInterface
{
    //==========================================================================================
    // CONSTRUCTOR
    //==========================================================================================
    public DialogCharacters() : base("DialogCharacters")
    {
        this._darkenBackground = true;
        this._darkenColor = Defines.DIALOG_DARKEN_COLOR;
        this._darkenConsumesClicks = false;

        //Create container
        FSpacer spacer = new FSpacer(FSpacerType.Vertical, false);
        spacer.spacing = Defines.GUI_SPACING * 0.0f;
        spacer.marginTop = Defines.GUI_SPACING * 2.0f;
        spacer.marginBottom = Defines.GUI_SPACING * 2.0f;
        spacer.marginLeft = Defines.GUI_SPACING * 2.0f;
        spacer.marginRight = Defines.GUI_SPACING * 2.0f;
        // With automatic updates off, the spacer is laid out only by the explicit UpdatePositions
        // call near the end of the constructor, after every row has been added.
        spacer.autoUpdate = false;
        this.AddChild(spacer);
        // Eight spacing units narrower than the screen; the unlocked label is shrunk to this
        // width, and it is also passed to every row builder.
        float textMaxWidth = Futile.screen.width - Defines.GUI_SPACING * 8.0f;

        //Header
        this._header = Effects.CreateHeader(TextManager.GetInstance().GetText("CHARACTERS"));
        spacer.AddChild(this._header);
        // The dummy sprites are invisible and only add vertical gaps between the spacer's
        // children.
        this.AddDummyToSpacer(spacer, Defines.GUI_SPACING);

        //Count unlocked characters
        string unlockedText = TextManager.GetInstance().GetText("CHARACTERS_UNLOCKED") + " " + CharacterData.instance.CountUnlockedCharacters() + "/" + CharacterData.instance.GetCharacterCount();
        this._labelUnlocked = new FLabel("Font", unlockedText);
        this._labelUnlocked.scale = 0.8f;
        this._labelUnlocked.color = Defines.TEXT_COLOR;
        // Runs after the 0.8 scale, so a long translation is shrunk further until it fits
        // textMaxWidth.
        Effects.ScaleToFitWidth(this._labelUnlocked, textMaxWidth);
        spacer.AddChild(this._labelUnlocked);
        this.AddDummyToSpacer(spacer, Defines.GUI_SPACING * 0.5f);
        
        //Random character
        FSpacer spacerRandom = new FSpacer(FSpacerType.Horizontal, false);
        spacerRandom.spacing = 2.0f * Defines.GUI_SPACING;
        FLabel labelRandom = new FLabel("Font", TextManager.GetInstance().GetText("RANDOM"));
        labelRandom.scale = 0.8f;
        labelRandom.color = Defines.TEXT_COLOR;
        spacerRandom.AddChild(labelRandom);
        // The sprite given here is only a starting value; UpdateRandomButton swaps it for the
        // element that matches the saved setting before the row is laid out.
        this._buttonRandom = new FButton("Checkbox_On");
        spacerRandom.AddChild(this._buttonRandom);
        this.UpdateRandomButton();
        spacerRandom.UpdatePositions();
        spacer.AddChild(spacerRandom);
        this.AddDummyToSpacer(spacer, Defines.GUI_SPACING);

        //Telbetor facebook character
        this.AddFacebookCharacters(spacer);

        //Actual characters
        CharInfo charInfo1 = null;
        CharInfo charInfo2 = null;
        CharInfo charInfo3 = null;
        // Groups characters into rows of three, starting at index 1. With 8 characters, i takes
        // the values 1, 4 and 7, giving rows (1,2,3), (4,5,6) and (7,null,null). With a count of 1
        // or less, no row is added.
        for (int i = 1; i < CharacterData.instance.GetCharacterCount(); i += 3)
        {
            charInfo1 = CharacterData.instance.GetCharInfo(i);
            if (i + 1 < CharacterData.instance.GetCharacterCount())
            {
                charInfo2 = CharacterData.instance.GetCharInfo(i + 1);
            }
            else
            {
                charInfo2 = null;
            }
            if (i + 2 < CharacterData.instance.GetCharacterCount())
            {
                charInfo3 = CharacterData.instance.GetCharInfo(i + 2);
            }
            else
            {
                charInfo3 = null;
            }
            // Slots past the end arrive as null, and AddCharactersToSpacer creates no view for
            // them, so the last row may be shorter.
            this.AddCharactersToSpacer(spacer, textMaxWidth, charInfo1, charInfo2, charInfo3);
        }
        this.AddDummyToSpacer(spacer, Defines.GUI_SPACING * 1.0f);
        // The single layout pass; the dialog sprite, the scroller bounds and the header bar below
        // all depend on the spacer size computed here.
        spacer.UpdatePositions();

        //Add dialog sprite
        this._dialog = new FSliceSprite("Dialog", (int)spacer.width, (int)spacer.height, 10, 10, 10, 10);
        this.AddChild(this._dialog);
        this._dialog.MoveToBack();

        //Add scroller
        if (this._dialog.height > Futile.screen.height)
        {
            // A scroller is created only when the dialog is taller than the screen. Its bounds are
            // symmetric around zero: with a dialog 1200 tall, a half screen height of 400 and a
            // spacing of 10, they are 400-600-20 = -220 and -400+600+20 = 220.
            this._scroller = new RXScroller(0.0f, Futile.screen.halfHeight - this._dialog.height * 0.5f - Defines.GUI_SPACING * 2.0f,
                                            -Futile.screen.halfHeight + this._dialog.height * 0.5f + Defines.GUI_SPACING * 2.0f);
            // _lastScrollPosition starts at float.MaxValue, so the first open is clamped to
            // boundsMax. Later opens restore the position saved on close, capped only by
            // boundsMax.
            this._scroller.SetPos(Mathf.Min(DialogCharacters._lastScrollPosition, this._scroller.boundsMax));
        }

        //Add header bar
        this._headerBar = new FSprite("Blank");
        this._headerBar.color = Color.black;
        this._headerBar.alpha = 0.5f;
        this._headerBar.width = Futile.screen.width * 1.2f;
        // Tall enough to cover the header text plus one spacing unit above and below it.
        this._headerBar.height = this._header.textRect.height + Defines.GUI_SPACING * 2.0f;
        this._headerBar.y = this._header.y;
        spacer.AddStaticChild(this._headerBar);

        //Add close button
        this._buttonClose = new FButtonScale("Button_Close", 10.0f);
        this._buttonClose.SetColors(Defines.HEADER_TEXT_COLOR, Defines.TEXT_HIGHSCORE_HIGHLIGHT_COLOR);
        // Enlarges the close button's touch area by 20 units, so it is easier to hit than its
        // sprite.
        this._buttonClose.hitRect = this._buttonClose.hitRect.CloneWithExpansion(20.0f);
        this._buttonClose.data = "Close";
        // Puts the button one sprite width in from the right edge of the dialog, on the header's
        // line.
        this._buttonClose.x = this._dialog.width * 0.5f - this._buttonClose.sprite.width;
        this._buttonClose.y = this._header.y;
        // Records the laid-out height of the close button; Update never lets the button rise above
        // it and fades the header bar in as the button falls below it.
        this._maxButtonCloseY = this._buttonClose.y;
        spacer.AddStaticChild(this._buttonClose);
        // The header bar and close button were added after the header, so the header is moved to
        // the front to draw on top of the bar.
        this._header.MoveToFront();

        //Character selector
        this._characterSelector = new FSprite("Character_Select");
        // Must run last, because it searches _characterViews, which the row builders above fill.
        this.UpdateCharacterSelector();
    }

    /// <summary>
    /// Adds an invisible sprite whose only job is to take up the given height in the vertical
    /// spacer.
    /// </summary>
    private void AddDummyToSpacer(FSpacer spacer, float height)
    {
        FSprite dummySprite = new FSprite("Empty");
        dummySprite.height = height;
        dummySprite.alpha = 0.0f;
        spacer.AddChild(dummySprite);
    }
    
    /// <summary>
    /// Adds the Ninja character with a Facebook button hanging under it. If CharacterData has no
    /// "Ninja" entry, nothing is added, and _buttonFacebookTelbetor stays null.
    /// </summary>
    private void AddFacebookCharacters(FSpacer spacer)
    {
        CharInfo charInfoTelbetor = CharacterData.instance.GetCharInfo("Ninja");
        if(charInfoTelbetor == null)
        {
            return;
        }
        FSpacer spacerTelbetor = new FSpacer(FSpacerType.Vertical, false);
        FSpacer spacerCharacters = new FSpacer(FSpacerType.Horizontal, false);
        spacerCharacters.spacing = Defines.GUI_SPACING * 6.0f;
        spacerTelbetor.AddChild(spacerCharacters);
        // Adding the view to _characterViews lets taps and the selection marker reach it like any
        // grid character.
        CharacterView viewTelbetor = new CharacterView(charInfoTelbetor);
        this._characterViews.Add(viewTelbetor);
        spacerCharacters.AddChild(viewTelbetor);

        this._buttonFacebookTelbetor = new FButtonScale("Button_Red_Small", 10.0f);
        this._buttonFacebookTelbetor.scale = 0.9f;
        // Places the button's top edge at the view's bottom edge, so it hangs directly below the
        // portrait.
        this._buttonFacebookTelbetor.y = -viewTelbetor.height * 0.5f - this._buttonFacebookTelbetor.sprite.height * 0.5f;
        FSpacer contentSpacer = new FSpacer(FSpacerType.Horizontal, false);
        // The small offsets on the content and the icon line up the icon with the label text
        // inside the button.
        contentSpacer.y = -2.0f;
        contentSpacer.spacing = Defines.GUI_SPACING;
        FSprite iconSprite = new FSprite("Facebook_Small");
        iconSprite.y = 4.0f;
        contentSpacer.AddChild(iconSprite);
        FLabel textLabel = new FLabel("Font", "Telbetor");
        textLabel.scale = 0.7f;
        contentSpacer.AddChild(textLabel);
        contentSpacer.UpdatePositions();
        this._buttonFacebookTelbetor.AddChild(contentSpacer);
        // Resizes the button sprite to fit the icon plus the label.
        this._buttonFacebookTelbetor.UpdateWidth(contentSpacer.width);
        this._buttonFacebookTelbetor.content = contentSpacer;
        viewTelbetor.AddStaticChild(this._buttonFacebookTelbetor);
        // Storing the button as additionalControl lets UpdateCharacterSelector bring it back in
        // front of the selection marker.
        viewTelbetor.additionalControl = this._buttonFacebookTelbetor;

        // The button hangs below the view, so this empty sprite reserves its height plus a spacing
        // unit and keeps the next row from overlapping it.
        FSprite spacerSprite = new FSprite("Empty");
        spacerSprite.height = this._buttonFacebookTelbetor.sprite.height + Defines.GUI_SPACING;
        spacerTelbetor.AddChild(spacerSprite);
        spacerCharacters.UpdatePositions();
        spacerTelbetor.UpdatePositions();
        spacer.AddChild(spacerTelbetor);

        // Pressing the button opens the page and also unlocks the character, makes it active and
        // saves. It then refreshes the marker and the count, so the dialog matches without
        // reopening.
        this._buttonFacebookTelbetor.SignalRelease += delegate (FButton button)
        {
            SwingGameMain.instance.OpenFacebookPageTelbetor();
            viewTelbetor.Unlock();
            Settings.instance.activeCharacter = viewTelbetor.charInfo.characterId;
            Settings.instance.Save();
            this.UpdateCharacterSelector();
            this.UpdateUnlockedText();
        };
    }

    /// <summary>
    /// Builds one horizontal row from up to three character infos, skipping nulls. Each view is
    /// also registered in _characterViews for hit testing and selection.
    /// </summary>
    private void AddCharactersToSpacer(FSpacer spacer, float lineWidth, CharInfo charInfo1, CharInfo charInfo2, CharInfo charInfo3)
    {
        float totalWidth = 0.0f;

        //Character spacer
        FSpacer characterSpacer = new FSpacer(FSpacerType.Horizontal, false);
        // Zero spacing, so each row's width is just the sum of its views.
        characterSpacer.spacing = 0.0f * Defines.GUI_SPACING;

        //Character 1
        CharacterView view1 = null;
        CharacterView view2 = null; 
        CharacterView view3 = null; 
        if (charInfo1 != null)
        {
            view1 = new CharacterView(charInfo1);
            this._characterViews.Add(view1);
            characterSpacer.AddChild(view1);
            totalWidth += view1.width;
        }

        //Character 2
        if (charInfo2 != null)
        {
            view2 = new CharacterView(charInfo2);
            this._characterViews.Add(view2);
            characterSpacer.AddChild(view2);
            totalWidth += view2.width;
        }

        //Character 3
        if (charInfo3 != null)
        {
            view3 = new CharacterView(charInfo3);
            this._characterViews.Add(view3);
            characterSpacer.AddChild(view3);
            totalWidth += view3.width;
            
        }

        //Scale down if needed
        float maxWidth = Futile.screen.width - Defines.GUI_SPACING * 6.0f;
        // Views are shrunk only when the row is too wide, and then each one is scaled to one third
        // of the limit, whatever its own width. Example: screen 640 and spacing 10 give a limit of
        // 580 and an expected width of 193.3, so a 240-wide view is scaled by 0.805. Rows with
        // fewer than three views use the same per-view width.
        if (totalWidth > maxWidth)
        {
            float expectedWidth = maxWidth / 3.0f;
            if (view1 != null)
            {
                view1.scale = expectedWidth / view1.width;
            }
            if (view2 != null)
            {
                view2.scale = expectedWidth / view2.width;
            }
            if (view3 != null)
            {
                view3.scale = expectedWidth / view3.width;
            }
        }

        // Lays out the row before adding it, so the outer spacer can measure its final size.
        characterSpacer.UpdatePositions();
        spacer.AddChild(characterSpacer);
    }

    /// <summary>
    /// Builds a row of three dimmed preview squares (black at 0.35 alpha) with a spacing unit of
    /// margin above and below.
    /// </summary>
    private void AddEmptyRowToSpacer(FSpacer spacer, float lineWidth)
    {
        FSpacer emptySpacer = new FSpacer(FSpacerType.Horizontal, false);
        emptySpacer.marginTop = Defines.GUI_SPACING;
        emptySpacer.marginBottom = Defines.GUI_SPACING;
        emptySpacer.spacing = Defines.GUI_SPACING;
        FSprite emptySquare1 = new FSprite("Character_Preview");
        emptySquare1.color = Color.black;
        emptySquare1.alpha = 0.35f;
        emptySpacer.AddChild(emptySquare1);
        FSprite emptySquare2 = new FSprite("Character_Preview");
        emptySquare2.color = Color.black;
        emptySquare2.alpha = 0.35f;
        emptySpacer.AddChild(emptySquare2);
        FSprite emptySquare3 = new FSprite("Character_Preview");
        emptySquare3.color = Color.black;
        emptySquare3.alpha = 0.35f;
        emptySpacer.AddChild(emptySquare3);
        emptySpacer.UpdatePositions();
        spacer.AddChild(emptySpacer);
    }

    /// <summary>
    /// Rebuilds the same "unlocked/total" text as the constructor, reading the current counts from
    /// CharacterData.
    /// </summary>
    private void UpdateUnlockedText()
    {
        this._labelUnlocked.text = TextManager.GetInstance().GetText("CHARACTERS_UNLOCKED") + " " + CharacterData.instance.CountUnlockedCharacters() + "/" + CharacterData.instance.GetCharacterCount();
    }

    /// <summary>
    /// Passes the animation to the base Dialog unchanged.
    /// </summary>
    public override void Show(DialogAnimations animation)
    {
        base.Show(animation);
    }

    /// <summary>
    /// Touch picks a character and Update handles Escape, so both run with or without scrolling.
    /// </summary>
    public override void HandleAddedToStage()
    {
        // Touch and the update listener are turned on here and turned off only in the close branch
        // of HandleButtonRelease, which is also reached through Escape.
        this.EnableSingleTouch();
        this.ListenForUpdate(this.Update);
        this._buttonClose.SignalRelease += HandleButtonRelease;
        this._buttonRandom.SignalRelease += HandleButtonRelease;
        base.HandleAddedToStage();
    }

    /// <summary>
    /// Handles both buttons. Close hides the dialog and tears down every hook added in
    /// HandleAddedToStage; the random checkbox flips and saves the setting.
    /// </summary>
    private void HandleButtonRelease(FButton button)
    {
        if(button == this._buttonClose)
        {
            this.Hide(DialogAnimations.GrowShrinkAlpha);
            // Keeps the close button's data ("Close") for the base Dialog.
            this._lastPressedButtonData = button.data;

            // Saves the scroll position so the next DialogCharacters opens at the same place.
            if (this._scroller != null)
            {
                DialogCharacters._lastScrollPosition = this._scroller.GetPos();
            }
            // Teardown happens together with Hide, so no more touches, frame updates or button
            // events reach the dialog while it animates out.
            this.DisableSingleTouch();
            this.RemoveListenForUpdate();
            this._buttonClose.SignalRelease -= HandleButtonRelease;
            this._buttonRandom.SignalRelease -= HandleButtonRelease;
        }
        else if(button == this._buttonRandom)
        {
            // Flips the saved flag, persists it, then redraws the checkbox from the new value.
            Settings.instance.randomizeCharacter = !Settings.instance.randomizeCharacter;
            Settings.instance.Save();
            this.UpdateRandomButton();
            SoundPlayer.instance.PlaySound("Button");
        }
    }

    /// <summary>
    /// Moves the single shared selector sprite onto the view whose id matches the active character,
    /// stopping at the first match. If no view matches, the sprite stays detached, and
    /// _selectedCharacterView keeps its previous value.
    /// </summary>
    public void UpdateCharacterSelector()
    {
        // The same sprite is reused, so it is detached from its old view before being attached to
        // a new one.
        this._characterSelector.RemoveFromContainer();
        foreach (CharacterView view in this._characterViews)
        {
            // Ids are compared with Equals on characterId against the active character reported by
            // CharacterData.
            if (view.charInfo.characterId.Equals(CharacterData.instance.GetActiveCharacter()))
            {
                view.AddStaticChild(this._characterSelector);
                if (view.additionalControl != null)
                {
                    // Keeps the view's extra control, such as the Facebook button, drawn above the
                    // newly added selector sprite.
                    view.additionalControl.MoveToFront();
                }
                // Update animates this view every frame.
                this._selectedCharacterView = view;
                this._selectedCharacterView.Select();
                break;
            }
        }
    }

    /// <summary>
    /// Sets the checkbox element from the saved randomize flag; the constructor and the toggle both
    /// call it.
    /// </summary>
    private void UpdateRandomButton()
    {
        if (Settings.instance.randomizeCharacter)
        {
            this._buttonRandom.sprite.element = Futile.atlasManager.GetElementWithName("Checkbox_On");
        }
        else
        {
            this._buttonRandom.sprite.element = Futile.atlasManager.GetElementWithName("Checkbox_Off");
        }
    }

    //==========================================================================================
    // UPDATE
    //==========================================================================================
    public void Update()
    {
        // Escape takes the same path as tapping close. Once closed, the update listener is
        // removed, so a second Escape does nothing.
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            this.HandleButtonRelease(this._buttonClose);
        }
        // Without a scroller the dialog fits the screen and keeps its place.
        if (this._scroller != null)
        {
            this._scroller.Update();
            // Moves the whole dialog opposite to the scroller position, so content scrolls as the
            // position changes.
            this.y = - this._scroller.GetPos();
        }
        // Pins x at zero every frame, so only vertical movement comes from scrolling.
        this.x = 0.0f;
        // -this.y cancels the dialog's own scroll offset, pinning the button near the top of the
        // screen (half screen height, minus half the sprite, minus four spacing units).
        this._buttonClose.y = -this.y + Futile.screen.halfHeight - this._buttonClose.sprite.height * 0.5f - Defines.GUI_SPACING * 4.0f;
        // The cap keeps the button from rising above its laid-out place, so it only follows the
        // screen once the header would scroll away.
        this._buttonClose.y = Mathf.Min(this._buttonClose.y, this._maxButtonCloseY);
        this._header.y = this._buttonClose.y;

        this._headerBar.y = this._buttonClose.y;
        // The bar fades in over the first 50 units the button drops below its laid-out height. For
        // example, 25 units gives Clamp01 = 0.5 and an alpha of 0.375, and it stays at 0.75 beyond
        // 50 units.
        this._headerBar.alpha = NMMath.Lerp(0.0f, 0.75f, Mathf.Clamp01((this._maxButtonCloseY - this._buttonClose.y) / 50.0f));

        //Update selected character
        if (this._selectedCharacterView != null)
        {
            // Only the selected view gets per-frame updates, using the game's time step.
            this._selectedCharacterView.Update(SwingGameMain.time);
        }

        //Update telbetor bouncer
        if (this._bounceButtonFacebookTelbetor)
        {
            // Progress advances at twice the time step, and the rotation swings with amplitude 4
            // for two full sine periods (4π over a progress of 1).
            this._bounceButtonFacebookTelbetorProgress += SwingGameMain.time * 2.0f;
            this._buttonFacebookTelbetor.rotation = Mathf.Sin(this._bounceButtonFacebookTelbetorProgress * Mathf.PI * 4.0f) * 4.0f;
            // On reaching 1, the rotation is reset to exactly zero and the bounce ends; taps can
            // start it again from there.
            if (this._bounceButtonFacebookTelbetorProgress >= 1.0f)
            {
                this._buttonFacebookTelbetor.rotation = 0.0f;
                this._bounceButtonFacebookTelbetor = false;
            }
        }
    }

    /// <summary>
    /// Starts a drag when there is a scroller, and always records the start y, which the tap test
    /// in HandleSingleTouchEnded needs.
    /// </summary>
    public bool HandleSingleTouchBegan(FTouch touch)
    {
        if (this._scroller != null)
        {
            this._scroller.BeginDrag(touch.position.y);
        }
        this._scrollStartY = touch.position.y;
        // Returning true claims the touch, so moved and ended events come here.
        return true;
    }

    /// <summary>
    /// Drag updates go only to the scroller; without one, movement is ignored.
    /// </summary>
    public void HandleSingleTouchMoved(FTouch touch)
    {
        if (this._scroller != null)
        {
            this._scroller.UpdateDrag(touch.position.y);
        }
    }

    /// <summary>
    /// Ends any drag, then treats the touch as a tap if its vertical travel was under 10 units,
    /// measured from the y recorded in HandleSingleTouchBegan.
    /// </summary>
    public void HandleSingleTouchEnded(FTouch touch)
    {
        Vector2 globalCoords = touch.position;
        if (this._scroller != null)
        {
            this._scroller.EndDrag(touch.position.y);
        }

        //Only if didn't drag a lot
        if(Mathf.Abs(this._scrollStartY - touch.position.y) < 10.0f)
        {
            //See if a character was touched
            foreach (CharacterView view in this._characterViews)
            {
                // Converts the touch into each view's local space and checks the point against a
                // box of the view's width and height centered on its origin.
                Vector2 localCoords = view.GlobalToLocal(globalCoords);
                if (localCoords.x > -view.width * 0.5f && localCoords.x < view.width * 0.5f &&
                    localCoords.y > -view.height * 0.5f && localCoords.y < view.height * 0.5f)
                {
                    //Was the character view locked?
                    if(view.charInfo.unlocked)
                    {
                        // Only unlocked characters can be chosen; the choice is saved, and the
                        // loop stops at the first hit.
                        Settings.instance.activeCharacter = view.charInfo.characterId;
                        Settings.instance.Save();
                        this.UpdateCharacterSelector();
                        break;
                    }
                    else
                    {
                        //Jump !
                        if(view.charInfo.characterId.Equals("Ninja") && !this._bounceButtonFacebookTelbetor)
                        {
                            // Tapping the locked Ninja bounces its Facebook button as a hint. A
                            // tap during a bounce does not restart it.
                            this._bounceButtonFacebookTelbetor = true;
                            this._bounceButtonFacebookTelbetorProgress = 0.0f;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A cancelled touch is finished like an ended one, so it still ends the drag and can still
    /// count as a tap.
    /// </summary>
    public void HandleSingleTouchCanceled(FTouch touch)
    {
        this.HandleSingleTouchEnded(touch);
    }


    //==========================================================================================
    // MEMBERS
    //==========================================================================================
    private List<CharacterView> _characterViews = new List<CharacterView>();
    private FLabel _header;
    private FSliceSprite _dialog;
    private FButtonScale _buttonClose;
    private FButton _buttonRandom;
    private FSprite _headerBar;
    /// <summary>
    /// The close button's laid-out y; Update uses it as both the ceiling for the button and the
    /// reference for the header bar fade.
    /// </summary>
    private float _maxButtonCloseY;
    private FSprite _characterSelector;
    private CharacterView _selectedCharacterView;
    private FButtonScale _buttonFacebookTelbetor;
    /// <summary>
    /// Set by a tap on the locked Ninja view; while set, Update drives
    /// _bounceButtonFacebookTelbetorProgress from 0 up to 1.
    /// </summary>
    private bool _bounceButtonFacebookTelbetor;
    private float _bounceButtonFacebookTelbetorProgress;
    private FLabel _labelUnlocked;

    //Scroller
    private RXScroller _scroller;
    private float _scrollSpeed;
    private float _scrollStartX;
    /// <summary>
    /// The y where the current touch began, compared with the end y to tell taps from drags.
    /// </summary>
    private float _scrollStartY;
    private float _scrollPreviousY;
    private float _boundsMin;
    private float _boundsMax;
    /// <summary>
    /// Static, so the scroll position outlives each dialog instance; MaxValue means no position has
    /// been saved yet.
    /// </summary>
    private static float _lastScrollPosition = float.MaxValue;
}

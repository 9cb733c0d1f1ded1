/*
 * Builds the settings menu: a sound checkbox plus a column of large buttons (leaderboards,
 * achievements, an optional ads test suite, a Facebook page link and credits), all widened to the
 * widest one. Button releases go to one handler that compares the sender with each field. Credits,
 * and achievements when offline, open child dialogs that remove themselves when closed. Handlers
 * are attached on stage entry and detached on stage exit, and the close button is also detached as
 * soon as it is pressed.
 */
using UnityEngine;

public class DialogSettings : Dialog
{
    /// <summary>
    /// Background sprite sized to the laid-out spacer.
    /// </summary>
    private FSliceSprite _dialog;
    private FButtonScale _buttonClose;
    private FButton _buttonSoundFx;
    private FButton _buttonReminders;
    /// <summary>
    /// Width of the widest button seen while building the column; afterwards every button is
    /// widened to it.
    /// </summary>
    private float _maxWidth;
    private FButtonScale _buttonLeaderboards;
    private FButtonScale _buttonAchievements;
    private FButtonScale _buttonReplays;
    private FButtonScale _buttonHeyzap;
    private FButtonScale _buttonFacebookJalneRen;
    private FButtonScale _buttonCredits;

    //==========================================================================================
    // CONSTRUCTOR
    //==========================================================================================
    public DialogSettings(bool addHeyzap) : base("DialogSettings")
    {
        //Set to darken
        _darkenBackground = true;
        // The background is darkened with the shared dialog color.
        _darkenColor = Defines.DIALOG_DARKEN_COLOR;

        //Create container
        FSpacer spacer = new FSpacer(FSpacerType.Vertical, false);
        // Uniform one-unit spacing, with wider side margins than the credits dialog.
        spacer.spacing = Defines.GUI_SPACING;
        spacer.marginTop = Defines.GUI_SPACING * 3.0f;
        spacer.marginBottom = Defines.GUI_SPACING * 3.0f;
        spacer.marginLeft = Defines.GUI_SPACING * 4.0f;
        spacer.marginRight = Defines.GUI_SPACING * 4.0f;
        this.AddChild(spacer);

        //Menu header
        FLabel header = Effects.CreateHeader(TextManager.GetInstance().GetText("MENU"));
        spacer.AddChild(header);
        
        //Sound FXs
        FSpacer spacerSoundFx = new FSpacer(FSpacerType.Horizontal, false);
        spacerSoundFx.spacing = Defines.GUI_SPACING * 2.0f;
        FLabel labelSound = new FLabel("Font", TextManager.GetInstance().GetText("SOUND_FXS"));
        labelSound.color = Defines.TEXT_COLOR;
        spacerSoundFx.AddChild(labelSound);
        this._buttonSoundFx = new FButton("Checkbox_On");
        spacerSoundFx.AddChild(this._buttonSoundFx);
        // Called before layout, so the checkbox shows the saved state; it also applies the saved
        // sound volume when the dialog is built.
        this.UpdateSoundFxButton();
        spacerSoundFx.UpdatePositions();
        spacer.AddChild(spacerSoundFx);

        //Main buttons
        FSpacer mainSpacer = new FSpacer(FSpacerType.Vertical, false);
        // A nested spacer gives the big buttons a wider gap than the outer list uses.
        mainSpacer.marginTop = Defines.GUI_SPACING;
        mainSpacer.spacing = Defines.GUI_SPACING * 2.0f;
        spacer.AddChild(mainSpacer);

        //Leaderboards button
        this._buttonLeaderboards = Effects.CreateBigButton("Button_Red", TextManager.GetInstance().GetText("LEADERBOARDS"));
        mainSpacer.AddChild(this._buttonLeaderboards);
        // Seeds the running maximum with the first button's width.
        this._maxWidth = this._buttonLeaderboards.sprite.width;

        //Achievements button
        this._buttonAchievements = Effects.CreateBigButton("Button_Red", TextManager.GetInstance().GetText("ACHIEVEMENTS"));
        mainSpacer.AddChild(this._buttonAchievements);
        this._maxWidth = Mathf.Max(this._maxWidth, this._buttonAchievements.sprite.width);

        //Heyzap button
        if (addHeyzap)
        {
            // Exists only when the constructor gets addHeyzap; the later null checks all depend on
            // this.
            this._buttonHeyzap = Effects.CreateBigButton("Button_Red", "Heyzap");
            mainSpacer.AddChild(this._buttonHeyzap);
            this._maxWidth = Mathf.Max(this._maxWidth, this._buttonHeyzap.sprite.width);
        }

        //Facebook jalneren
        this._buttonFacebookJalneRen = new FButtonScale("Button_Red", 10.0f);
        FSpacer contentSpacerJalneRen = new FSpacer(FSpacerType.Horizontal, false);
        contentSpacerJalneRen.y = -2.0f;
        contentSpacerJalneRen.spacing = Defines.GUI_SPACING;
        FSprite iconSpriteJalneRen = new FSprite("Facebook_Small");
        iconSpriteJalneRen.y = 4.0f;
        contentSpacerJalneRen.AddChild(iconSpriteJalneRen);
        FLabel textLabelJalneRen = new FLabel("Font", "JalneRen");
        contentSpacerJalneRen.AddChild(textLabelJalneRen);
        contentSpacerJalneRen.UpdatePositions();
        this._buttonFacebookJalneRen.AddChild(contentSpacerJalneRen);
        // Sizes the button to its content first, so its natural width takes part in the maximum.
        this._buttonFacebookJalneRen.UpdateWidth(contentSpacerJalneRen.width);
        this._maxWidth = Mathf.Max(this._maxWidth, this._buttonFacebookJalneRen.sprite.width);
        this._buttonFacebookJalneRen.content = contentSpacerJalneRen;
        mainSpacer.AddChild(this._buttonFacebookJalneRen);

        //Credits button
        this._buttonCredits = Effects.CreateBigButton("Button_Red", TextManager.GetInstance().GetText("CREDITS"));
        mainSpacer.AddChild(this._buttonCredits);
        this._maxWidth = Mathf.Max(this._maxWidth, this._buttonCredits.sprite.width);

        // The second pass widens each button to _maxWidth, so the column has one width; the
        // mainSpacer layout that follows uses these final widths.
        this._buttonLeaderboards.UpdateWidth(this._maxWidth);
        this._buttonAchievements.UpdateWidth(this._maxWidth);
        if(this._buttonHeyzap != null)
        {
            this._buttonHeyzap.UpdateWidth(this._maxWidth);
        }
        this._buttonFacebookJalneRen.UpdateWidth(this._maxWidth);
        this._buttonCredits.UpdateWidth(this._maxWidth);
        mainSpacer.UpdatePositions();

        // The outer layout runs after the inner one, so it measures the finished button column.
        spacer.UpdatePositions();

        //Add dialog sprite
        this._dialog = new FSliceSprite("Dialog", spacer.width, spacer.height, 10, 10, 10, 10);
        this.AddChild(this._dialog);
        this._dialog.MoveToBack();
        // Passes the content height to the base Dialog's FitToScreen.
        this.FitToScreen(spacer.height);

        //Add close button
        this._buttonClose = new FButtonScale("Button_Close", 10.0f);
        this._buttonClose.SetColors(Defines.HEADER_TEXT_COLOR, Defines.TEXT_HIGHSCORE_HIGHLIGHT_COLOR);
        // The same corner placement and 3-unit hit expansion as the credits dialog.
        this._buttonClose.hitRect = this._buttonClose.hitRect.CloneWithExpansion(3.0f);
        this._buttonClose.data = "Close";
        this._buttonClose.x = this._dialog.width * 0.5f - this._buttonClose.sprite.width * 0.75f;
        this._buttonClose.y = this._dialog.height * 0.5f - this._buttonClose.sprite.height * 0.75f;
        spacer.AddStaticChild(this._buttonClose);

        //Header
        float maxHeaderWidth = this._dialog.width - this._buttonClose.sprite.width * 2.0f - this._buttonClose.sprite.width * 0.75f;
        if (header.textRect.width > maxHeaderWidth)
        {
            header.scaleX = maxHeaderWidth / header.textRect.width;
        }
    }
    
    //==========================================================================================
    // CALLBACKS
    //==========================================================================================
    public override void HandleAddedToStage()
    {
        // Optional buttons are subscribed only when they exist, and HandleRemovedFromStage mirrors
        // each of these checks.
        this._buttonSoundFx.SignalRelease += HandleButtonRelease;
        if (this._buttonReminders != null)
        {
            this._buttonReminders.SignalRelease += HandleButtonRelease;
        }
        this._buttonCredits.SignalRelease += HandleButtonRelease;
        this._buttonLeaderboards.SignalRelease += HandleButtonRelease;
        this._buttonAchievements.SignalRelease += HandleButtonRelease;
        if(this._buttonReplays != null)
        {
            this._buttonReplays.SignalRelease += HandleButtonRelease;
        }
        if(this._buttonHeyzap != null)
        {
            this._buttonHeyzap.SignalRelease += HandleButtonRelease;
        }
        this._buttonFacebookJalneRen.SignalRelease += HandleButtonRelease;
        this._buttonClose.SignalRelease += HandleButtonRelease;
        base.HandleAddedToStage();
    }

    /// <summary>
    /// Removes every subscription made in HandleAddedToStage, with the same null checks.
    /// </summary>
    public override void HandleRemovedFromStage()
    {
        this._buttonSoundFx.SignalRelease -= HandleButtonRelease;
        if (this._buttonReminders != null)
        {
            this._buttonReminders.SignalRelease -= HandleButtonRelease;
        }
        this._buttonCredits.SignalRelease -= HandleButtonRelease;
        this._buttonLeaderboards.SignalRelease -= HandleButtonRelease;
        this._buttonAchievements.SignalRelease -= HandleButtonRelease;
        if (this._buttonReplays != null)
        {
            this._buttonReplays.SignalRelease -= HandleButtonRelease;
        }
        if (this._buttonHeyzap != null)
        {
            this._buttonHeyzap.SignalRelease -= HandleButtonRelease;
        }
        this._buttonFacebookJalneRen.SignalRelease -= HandleButtonRelease;
        this._buttonClose.SignalRelease -= HandleButtonRelease;
        base.HandleRemovedFromStage();
    }

    /// <summary>
    /// Compares the sender with each button field. A null field never equals a real sender, so
    /// branches for missing optional buttons are skipped.
    /// </summary>
    private void HandleButtonRelease(FButton button)
    {
        if (button == this._buttonCredits)
        {
            // The credits dialog is added as a child of this one and removes itself from its
            // container when closed.
            DialogCredits dialog = new DialogCredits();
            dialog.Show(DialogAnimations.GrowShrinkAlpha);
            dialog.DialogClosed += (d) => d.RemoveFromContainer();
            this.AddChild(dialog);
        }
        else if (button == this._buttonLeaderboards)
        {
            // Opens the best score leaderboard through the scores manager.
            ScoresAndAchievementsManager.instance.ShowLeaderboard(Leaderboards.Best_Score);
        }
        else if (button == this._buttonAchievements)
        {
            // When connected, the platform's achievements view is used; otherwise an in-game
            // DialogAchievements is shown and removes itself on close.
            if(ScoresAndAchievementsManager.instance.connected)
            {
                ScoresAndAchievementsManager.instance.ShowAchievements();
            }
            else
            {
                DialogAchievements dialog = new DialogAchievements();
                dialog.Show(DialogAnimations.GrowShrinkAlpha);
                dialog.DialogClosed += (d) =>
                {
                    d.RemoveFromContainer();
                };
                this.AddChild(dialog);
            }
        }
        else if(button == this._buttonHeyzap)
        {
            // Opens the ad mediation test suite; this is reachable only when the button was
            // created.
            Heyzap.HeyzapAds.ShowMediationTestSuite();
        }
        else if (button == this._buttonFacebookJalneRen)
        {
            SwingGameMain.instance.OpenFacebookPageJalneRen();
        }
        else if (button == this._buttonSoundFx)
        {
            // Flips the saved flag, persists it, and refreshes the checkbox and volume before
            // playing the click, so the click is muted when sound was just turned off.
            Settings.instance.soundFxOn = !Settings.instance.soundFxOn;
            Settings.instance.Save();
            this.UpdateSoundFxButton();
            SoundPlayer.instance.PlaySound("Button");
        }
        else if (button == this._buttonReminders)
        {
            // The same toggle pattern as sound; UpdateRemindersButton also asks for notification
            // permission or clears notifications.
            Settings.instance.remindersOn = !Settings.instance.remindersOn;
            Settings.instance.Save();
            this.UpdateRemindersButton();
            SoundPlayer.instance.PlaySound("Button");
        }
        else if(button == this._buttonClose)
        {
            // Unsubscribes only the close button; the other buttons are unsubscribed in
            // HandleRemovedFromStage.
            this.Hide(DialogAnimations.GrowShrinkAlpha);
            this._lastPressedButtonData = button.data;
            if (this._buttonClose != null)
            {
                this._buttonClose.SignalRelease -= HandleButtonRelease;
            }
        }
    }

    /// <summary>
    /// Keeps the checkbox sprite and the "Sound FXs" volume in step: Defines.SOUND_VOLUME when on,
    /// 0 when off.
    /// </summary>
    private void UpdateSoundFxButton()
    {
        if (Settings.instance.soundFxOn)
        {
            this._buttonSoundFx.sprite.element = Futile.atlasManager.GetElementWithName("Checkbox_On");
        }
        else
        {
            this._buttonSoundFx.sprite.element = Futile.atlasManager.GetElementWithName("Checkbox_Off");
        }
        SoundPlayer.instance.SetVolume("Sound FXs", Settings.instance.soundFxOn ? Defines.SOUND_VOLUME : 0.0f);
    }

    /// <summary>
    /// Turning reminders on asks for notification permission, and turning them off clears pending
    /// notifications.
    /// </summary>
    private void UpdateRemindersButton()
    {
        if(Settings.instance.remindersOn)
        {
            this._buttonReminders.sprite.element = Futile.atlasManager.GetElementWithName("Checkbox_On");
            FreeGiftManager.instance.AskForNotificationPermission();
        }
        else
        {
            this._buttonReminders.sprite.element = Futile.atlasManager.GetElementWithName("Checkbox_Off");
            FreeGiftManager.instance.ClearNotifications();
        }
    }
}

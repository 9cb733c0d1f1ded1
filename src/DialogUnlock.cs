/// <summary>
/// Unlocks a random prize character, shows it and makes it the active character. The diamonds
/// are paid by the caller before the dialog opens.
/// </summary>
public class DialogUnlock : Dialog
{
    //==========================================================================================
    // CONSTRUCTOR
    //==========================================================================================
    public DialogUnlock() : base(typeof(DialogUnlock).ToString())
    {
        this._darkenBackground = true;
        this._darkenColor = Defines.DIALOG_DARKEN_COLOR;

        // The one character chosen here is shown in the view, named in the text and saved as
        // active by UnlockCharacter, so the dialog always unlocks what it displays.
        this._charInfo = CharacterData.instance.GetRandomPrizeCharacter();

        //Create container
        FSpacer spacer = new FSpacer(FSpacerType.Vertical, false);
        spacer.spacing = Defines.GUI_SPACING * 2.0f;
        spacer.marginTop = Defines.GUI_SPACING * 3.0f;
        spacer.marginBottom = Defines.GUI_SPACING * 4.0f;
        spacer.marginLeft = Defines.GUI_SPACING * 4.0f;
        spacer.marginRight = Defines.GUI_SPACING * 4.0f;
        this.AddChild(spacer);
        // Leaves room for the four-spacing margins on each side plus four spacings more; for
        // example a 320 wide screen with a spacing of 10 gives 200.
        float textMaxWidth = Futile.screen.width - Defines.GUI_SPACING * 12.0f;

        //Header
        FLabel header = Effects.CreateHeader(TextManager.GetInstance().GetText("NEW_CHARACTER"));
        spacer.AddChild(header);

        //Character, still locked until the dialog has opened
        this._characterView = new CharacterView(this._charInfo);
        spacer.AddChild(this._characterView);

        //Text
        FLabel label = new FLabel("Font", string.Format(TextManager.GetInstance().GetText("NEW_CHARACTER_TEXT"), this._charInfo.characterId));
        label.color = Defines.TEXT_COLOR;
        Effects.ScaleToFitWidth(label, textMaxWidth);
        spacer.AddChild(label);
        // The spacer was made without autoUpdate, so this one call lays out header, view and label
        // top to bottom and sets spacer.width and height, which the panel size and FitToScreen
        // read next.
        spacer.UpdatePositions();

        //Add dialog sprite
        this._dialog = new FSliceSprite("Dialog", spacer.width, spacer.height, 10, 10, 10, 10);
        this.AddChild(this._dialog);
        // The panel was added after the spacer and would cover it; moving it to the back draws it
        // behind the content.
        this._dialog.MoveToBack();
        this.FitToScreen(spacer.height);

        //Add close button
        this._buttonClose = new FButtonScale("Button_Close", 10.0f);
        this._buttonClose.SetColors(Defines.HEADER_TEXT_COLOR, Defines.TEXT_HIGHSCORE_HIGHLIGHT_COLOR);
        this._buttonClose.hitRect = this._buttonClose.hitRect.CloneWithExpansion(3.0f);
        this._buttonClose.data = "Close";
        // Puts the close button near the panel's top right corner: with a 300 wide panel and a 40
        // wide button sprite, x is 150 - 30 = 120, so its centre sits 30 in from the edge.
        this._buttonClose.x = this._dialog.width * 0.5f - this._buttonClose.sprite.width * 0.75f;
        this._buttonClose.y = this._dialog.height * 0.5f - this._buttonClose.sprite.height * 0.75f;
        // A static child is neither moved by the spacer's layout nor counted in its size, so this
        // position and the panel size stay as computed.
        spacer.AddStaticChild(this._buttonClose);

        //Header
        float maxHeaderWidth = this._dialog.width - this._buttonClose.sprite.width * 2.0f - this._buttonClose.sprite.width * 0.75f;
        if (header.textRect.width > maxHeaderWidth)
        {
            // Only the width is squeezed: with the numbers above the limit is 300 - 80 - 30 = 190,
            // and a 250 wide header gets scaleX 0.76.
            header.scaleX = maxHeaderWidth / header.textRect.width;
        }
    }

    /// <summary>
    /// Saves the unlock and the new active character; the lock fades away in the view. Runs once,
    /// when the dialog has opened or, if it is closed before that, on close.
    /// </summary>
    private void UnlockCharacter()
    {
        // Both Opened and the close button call this; the flag set below makes any later call save
        // nothing and play no sound.
        if (this._unlocked)
        {
            return;
        }
        this._unlocked = true;
        this._characterView.Unlock();
        Settings.instance.activeCharacter = this._charInfo.characterId;
        Settings.instance.Save();
        SoundPlayer.instance.PlaySound("Collect");
    }

    //==========================================================================================
    // CALLBACKS
    //==========================================================================================
    public override void Opened()
    {
        this.UnlockCharacter();
        base.Opened();
    }

    public override void HandleAddedToStage()
    {
        this._buttonClose.SignalRelease += HandleButtonRelease;
        base.HandleAddedToStage();
    }

    public override void HandleRemovedFromStage()
    {
        // HandleButtonRelease may already have taken this handler off; removing a handler that is
        // not attached changes nothing.
        this._buttonClose.SignalRelease -= HandleButtonRelease;
        base.HandleRemovedFromStage();
    }

    public override void HandleUpdate()
    {
        base.HandleUpdate();
        this._characterView.Update(SwingGameMain.time);
    }

    private void HandleButtonRelease(FButton button)
    {
        if (button == this._buttonClose)
        {
            this.UnlockCharacter();
            this.Hide(DialogAnimations.GrowShrinkAlpha);
            this._lastPressedButtonData = button.data;
            // Without this a second tap during the hide animation would call Hide again.
            this._buttonClose.SignalRelease -= HandleButtonRelease;
        }
    }

    //==========================================================================================
    // MEMBERS
    //==========================================================================================
    private CharInfo _charInfo;
    private CharacterView _characterView;
    private FSliceSprite _dialog;
    private FButtonScale _buttonClose;
    private bool _unlocked;
}

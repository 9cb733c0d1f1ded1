/// <summary>
/// Reminds a player who keeps ignoring the Unlock button that the diamonds are there. The owner
/// reads lastPressedButtonData after closing: "Unlock" opens the unlock dialog, "Close" does not.
/// </summary>
public class DialogUnlockUpsell : Dialog
{
    //==========================================================================================
    // CONSTRUCTOR
    //==========================================================================================
    public DialogUnlockUpsell() : base(typeof(DialogUnlockUpsell).ToString())
    {
        this._darkenBackground = true;
        this._darkenColor = Defines.DIALOG_DARKEN_COLOR;

        //Create container
        FSpacer spacer = new FSpacer(FSpacerType.Vertical, false);
        spacer.spacing = Defines.GUI_SPACING * 2.0f;
        spacer.marginTop = Defines.GUI_SPACING * 3.0f;
        spacer.marginBottom = Defines.GUI_SPACING * 4.0f;
        spacer.marginLeft = Defines.GUI_SPACING * 4.0f;
        spacer.marginRight = Defines.GUI_SPACING * 4.0f;
        this.AddChild(spacer);
        // Screen width less twelve spacings, the limit both labels below are fitted to.
        float textMaxWidth = Futile.screen.width - Defines.GUI_SPACING * 12.0f;

        //Header
        FLabel header = Effects.CreateHeader(TextManager.GetInstance().GetText("UNLOCK_UPSELL_HEADER"));
        spacer.AddChild(header);

        //Badge
        FSprite badge = new FSprite("New_Character");
        spacer.AddChild(badge);

        //Texts
        FLabel labelBalance = new FLabel("Font", string.Format(TextManager.GetInstance().GetText("UNLOCK_UPSELL_BALANCE"), Stats.instance.diamondsBalance.ToString("#,##0")));
        labelBalance.color = Defines.TEXT_COLOR;
        Effects.ScaleToFitWidth(labelBalance, textMaxWidth);
        spacer.AddChild(labelBalance);

        FLabel labelOffer = new FLabel("Font", TextManager.GetInstance().GetText("UNLOCK_UPSELL_OFFER"));
        labelOffer.color = Defines.TEXT_COLOR;
        Effects.ScaleToFitWidth(labelOffer, textMaxWidth);
        spacer.AddChild(labelOffer);

        //Unlock button
        this._buttonUnlock = Effects.CreateBigButton("Button_Red", TextManager.GetInstance().GetText("UNLOCK") + " " + Defines.DIAMONDS_PER_CHARACTER, "Diamond");
        this._buttonUnlock.data = "Unlock";
        // Added last, so the layout puts it at the bottom; the spacer measures a button by its
        // sprite's bounds, not its caption.
        spacer.AddChild(this._buttonUnlock);
        // Only now are the children placed, since autoUpdate is off; the panel below is sized from
        // the result.
        spacer.UpdatePositions();

        //Add dialog sprite
        this._dialog = new FSliceSprite("Dialog", spacer.width, spacer.height, 10, 10, 10, 10);
        this.AddChild(this._dialog);
        this._dialog.MoveToBack();
        this.FitToScreen(spacer.height);

        //Add close button
        this._buttonClose = new FButtonScale("Button_Close", 10.0f);
        this._buttonClose.SetColors(Defines.HEADER_TEXT_COLOR, Defines.TEXT_HIGHSCORE_HIGHLIGHT_COLOR);
        this._buttonClose.hitRect = this._buttonClose.hitRect.CloneWithExpansion(3.0f);
        this._buttonClose.data = "Close";
        this._buttonClose.x = this._dialog.width * 0.5f - this._buttonClose.sprite.width * 0.75f;
        // The y mirrors x: a 400 high panel and a 40 high sprite give 200 - 30 = 170, just under
        // the top edge.
        this._buttonClose.y = this._dialog.height * 0.5f - this._buttonClose.sprite.height * 0.75f;
        // Added after layout as a static child, so it keeps this corner position and does not grow
        // the spacer.
        spacer.AddStaticChild(this._buttonClose);

        //Header
        float maxHeaderWidth = this._dialog.width - this._buttonClose.sprite.width * 2.0f - this._buttonClose.sprite.width * 0.75f;
        if (header.textRect.width > maxHeaderWidth)
        {
            // Shrinks the header across only, and only when it is wider than the panel less 2.75
            // close-button widths.
            header.scaleX = maxHeaderWidth / header.textRect.width;
        }
    }

    //==========================================================================================
    // CALLBACKS
    //==========================================================================================
    public override void HandleAddedToStage()
    {
        // Both buttons feed one handler, which tells them apart by reference; the pairs here and
        // in HandleRemovedFromStage must match or a re-added dialog would get each tap twice.
        this._buttonUnlock.SignalRelease += HandleButtonRelease;
        this._buttonClose.SignalRelease += HandleButtonRelease;
        base.HandleAddedToStage();
    }

    public override void HandleRemovedFromStage()
    {
        // These may find nothing to remove if a button already closed the dialog; removing a
        // handler that is not attached changes nothing.
        this._buttonUnlock.SignalRelease -= HandleButtonRelease;
        this._buttonClose.SignalRelease -= HandleButtonRelease;
        base.HandleRemovedFromStage();
    }

    private void HandleButtonRelease(FButton button)
    {
        if (button == this._buttonUnlock || button == this._buttonClose)
        {
            // Stored before Hide so the owner sees which button closed the dialog.
            this._lastPressedButtonData = button.data;
            this.Hide(DialogAnimations.GrowShrinkAlpha);
            // A second tap during the hide animation does nothing.
            this._buttonUnlock.SignalRelease -= HandleButtonRelease;
            this._buttonClose.SignalRelease -= HandleButtonRelease;
        }
    }

    //==========================================================================================
    // MEMBERS
    //==========================================================================================
    private FSliceSprite _dialog;
    private FButtonScale _buttonUnlock;
    private FButtonScale _buttonClose;
}

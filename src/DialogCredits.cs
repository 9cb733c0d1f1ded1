/*
 * Shows a static credits dialog: localized job titles with names under them, stacked in a vertical
 * spacer, drawn on a sliced dialog sprite sized to that content. A close button and a faded
 * version label are placed over the corners after layout. The close button's handler is attached
 * on stage entry and removed on close and on stage exit.
 */
using System;
using UnityEngine;

public class DialogCredits : Dialog
{
    //==========================================================================================
    // CONSTRUCTOR
    //==========================================================================================
    public DialogCredits() : base("DialogCredits")
    {
        this._darkenBackground = true;
        this._darkenColor = Defines.DIALOG_DARKEN_COLOR;

        //Create container
        FSpacer spacer = new FSpacer(FSpacerType.Vertical, false);
        // Unlike the characters dialog, this spacer keeps its default update behavior and is laid
        // out with one UpdatePositions call after all lines are added.
        spacer.spacing = Defines.GUI_SPACING * 1.0f;
        spacer.marginTop = Defines.GUI_SPACING * 3.0f;
        spacer.marginBottom = Defines.GUI_SPACING * 1.0f;
        spacer.marginLeft = Defines.GUI_SPACING * 3.0f;
        spacer.marginRight = Defines.GUI_SPACING * 3.0f;
        this.AddChild(spacer);

        //The game and members
        FLabel labelHeader = Effects.CreateHeader(TextManager.GetInstance().GetText("CREDITS"));
        spacer.AddChild(labelHeader);

        // Each call adds one credit block: a job title in the credit color, followed by a name in
        // the normal text color.
        this.AddLineToSpacer(spacer, TextManager.GetInstance().GetText("CREDITS_DEVELOPED_BY"), "JalneRen", null);
        this.AddLineToSpacer(spacer, TextManager.GetInstance().GetText("CREDITS_PUBLISHED_BY"), "Telbetor", null);
        this.AddLineToSpacer(spacer, TextManager.GetInstance().GetText("CREDITS_GRAPHIC_DESIGN"), "Jordan Sample", null);
        // Both strings are localized here, so this block has a translated title and a translated
        // second line.
        this.AddLineToSpacer(spacer, TextManager.GetInstance().GetText("CREDITS_MADE_IN_UNITY"), TextManager.GetInstance().GetText("CREDITS_WITH_FUTILE"), null);
        this.AddLineToSpacer(spacer, "(c) JalneRen 2016", null, null);
        // A single-space line adds blank height at the bottom of the dialog.
        this.AddLineToSpacer(spacer, " ", null, null);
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
        // A small 3-unit expansion, unlike the 20 units used in the characters dialog.
        this._buttonClose.hitRect = this._buttonClose.hitRect.CloneWithExpansion(3.0f);
        this._buttonClose.data = "Close";
        // Puts the button in the top-right corner, inset by three quarters of its sprite size.
        this._buttonClose.x = this._dialog.width * 0.5f - this._buttonClose.sprite.width * 0.75f;
        this._buttonClose.y = this._dialog.height * 0.5f - this._buttonClose.sprite.height * 0.75f;
        spacer.AddStaticChild(this._buttonClose);

        //Header
        float maxHeaderWidth = this._dialog.width - this._buttonClose.sprite.width * 2.0f - this._buttonClose.sprite.width * 0.75f;
        if (labelHeader.textRect.width > maxHeaderWidth)
        {
            // Squeezes only the width, so a long translation keeps its height. A 348-wide header
            // with a 290 limit gets scaleX 0.833.
            labelHeader.scaleX = maxHeaderWidth / labelHeader.textRect.width;
        }

        //Version
        FLabel versionLabel = new FLabel("Font", "1.2");
        // Places the version text in the bottom-right corner, two spacing units from the right
        // edge and one from the bottom.
        versionLabel.x = this._dialog.width * 0.5f - versionLabel.textRect.width * 0.5f - Defines.GUI_SPACING * 2.0f;
        versionLabel.y = - this._dialog.height * 0.5f + versionLabel.textRect.height * 0.5f + Defines.GUI_SPACING * 1.0f;
        versionLabel.color = Defines.URL_TEXT_COLOR;
        versionLabel.alpha = 0.35f;
        spacer.AddStaticChild(versionLabel);
    }

    /// <summary>
    /// Builds a vertical block from a job title plus an optional name and URL line; a null value
    /// skips that label.
    /// </summary>
    private void AddLineToSpacer(FSpacer spacer, string job, string name, string url)
    {
        FSpacer lineSpacer = new FSpacer(FSpacerType.Vertical, false);

        //Job
        FLabel labelJob = new FLabel("Font", job);
        labelJob.color = Defines.CREDIT_TEXT_COLOR;
        lineSpacer.AddChild(labelJob);

        //Name
        if(name != null)
        {
            FLabel labelName = new FLabel("Font", name);
            labelName.color = Defines.TEXT_COLOR;
            lineSpacer.AddChild(labelName);
        }

        //Url
        if (url != null)
        {
            FLabel labelUrl = new FLabel("Font", url);
            labelUrl.color = Defines.URL_TEXT_COLOR;
            lineSpacer.AddChild(labelUrl);
        }

        spacer.AddChild(lineSpacer);
        // Lays out the block after adding it; the outer spacer is laid out after all blocks, so
        // its measurement sees final sizes.
        lineSpacer.UpdatePositions();
    }

    //==========================================================================================
    // CALLBACKS
    //==========================================================================================
    public override void HandleAddedToStage()
    {
        // The handler is attached only while the dialog is on stage.
        this._buttonClose.SignalRelease += HandleButtonRelease;
        base.HandleAddedToStage();
    }

    /// <summary>
    /// Removing it again after close does nothing, since C# ignores removing a delegate that is not
    /// subscribed.
    /// </summary>
    public override void HandleRemovedFromStage()
    {
        this._buttonClose.SignalRelease -= HandleButtonRelease;
        base.HandleRemovedFromStage();
    }

    /// <summary>
    /// The only button is close: it starts the hide animation, records the button data for the base
    /// Dialog, and unsubscribes.
    /// </summary>
    private void HandleButtonRelease(FButton button)
    {
        if (button == this._buttonClose)
        {
            this.Hide(DialogAnimations.GrowShrinkAlpha);
            this._lastPressedButtonData = button.data;
            if(this._buttonClose != null)
            {
                this._buttonClose.SignalRelease -= HandleButtonRelease;
            }
        }
    }

    //==========================================================================================
    // MEMBERS
    //==========================================================================================
    private FSliceSprite _dialog;
    private FButtonScale _buttonClose;
}

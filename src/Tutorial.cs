/// <summary>
/// Builds a vertical spacer panel that shows the localized "TUTORIAL" text, wrapped to 70% of the
/// screen width, over a half-transparent black sliced background sized to the laid-out panel.
/// </summary>
public class Tutorial : FSpacer
{
    private FSliceSprite _background;
    public Tutorial() : base(FSpacerType.Vertical, false)
    {
        marginTop = Defines.GUI_SPACING * 1.0f;
        marginBottom = Defines.GUI_SPACING * 2.0f;
        marginLeft = Defines.GUI_SPACING * 2.0f;
        marginRight = Defines.GUI_SPACING * 2.0f;

        float maxWidth = Futile.screen.width * 0.7f;
        FTextParams textParams = new FTextParams();
        FPseudoHtmlText theText = new FPseudoHtmlText("Font", TextManager.GetInstance().GetText("TUTORIAL"), textParams, maxWidth, PseudoHtmlTextAlign.center, 0.0f, this);

        // The invisible sprite has the text's size and is added as a normal child, so the spacer's
        // layout and its width and height come from it, while the text is added as a static child.
        FSprite sizer = new FSprite("Blank");
        sizer.width = theText.width;
        sizer.height = theText.height;
        sizer.alpha = 0.0f;
        AddChild(sizer);
        AddStaticChild(theText);
        UpdatePositions();

        // Created after UpdatePositions, so width and height already include the text size and
        // margins.
        _background = new FSliceSprite("Shadow", width, height, 20.0f, 20.0f, 20.0f, 20.0f);
        _background.color = UnityEngine.Color.black;
        _background.alpha = 0.5f;
        AddStaticChild(_background);
        _background.MoveToBack();

        theText.x = sizer.x;
        // The text is placed on the sizer's laid-out position and lowered by 4 units.
        theText.y = sizer.y - 4.0f;
    }
}

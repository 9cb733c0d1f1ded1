/*
 * Sets up the Futile framework once for the class in the static constructor: a GameObject with the
 * Futile component, a 320×568 init, the game atlas and the font. FSprite and FLabelWrap take their
 * art and glyphs from there. The tests then check FSpacer positions and FLabelWrap line breaks
 * against fixed numbers.
 */
using UnityEngine;
using Xunit;

// The project's own layout classes, on the framework with the placeholder art loaded.
public class LayoutTests
{
	static LayoutTests()
	{
		new GameObject("Futile").AddComponent<Futile>();
		Futile.instance.Init(320, 568);
		Futile.atlasManager.LoadAtlas("Atlases/Game");
		Futile.atlasManager.LoadFont("Font", "Font", "Atlases/Font", 0.0f, 0.0f, new FTextParams());
	}

	[Fact]
	public void SpacerCentresItsRowAndLeavesStaticChildrenOut()
	{
		FSpacer spacer = new FSpacer(FSpacerType.Horizontal, false);
		spacer.spacing = 10.0f;
		spacer.marginLeft = 4.0f;
		FSprite diamond = new FSprite("Diamond");
		FSprite play = new FSprite("Button_Play");
		FSprite logo = new FSprite("Logo");
		spacer.AddChild(diamond);
		spacer.AddChild(play);
		spacer.AddStaticChild(logo);
		logo.x = 50.0f;
		spacer.UpdatePositions();
		// 20 + 10 + 70 wide, centred in what the left margin leaves.
		Assert.Equal(-38.0f, diamond.x);
		// The row runs from -50 to 50, moved right by half the margin, 2. The 20-wide diamond
		// centres at -48 + 10 = -38; the 70-wide play button at -48 + 20 + 10 + 35 = 17.
		Assert.Equal(17.0f, play.x);
		// As a static child, the logo keeps the x it was given.
		Assert.Equal(50.0f, logo.x);
		// The 100-wide row plus the 4 margin.
		Assert.Equal(104.0f, spacer.width);
		Assert.Equal(70.0f, spacer.height);
	}

	[Fact]
	public void WrappedLabelBreaksBetweenWordsAndKeepsItsOwnBreaks()
	{
		FLabelWrap label = new FLabelWrap("Font", "aaaa aaaa aaaa\nbb", 75.0f, new FTextParams());
		// 75 fits "aaaa aaaa" but not a third word; the text's own line break stays.
		Assert.Equal("aaaa aaaa\naaaa\nbb", label.text);
		// Setting maxLineWidth rewraps the text; at 20, each word gets a line of its own.
		label.maxLineWidth = 20.0f;
		Assert.Equal("aaaa\naaaa\naaaa\nbb", label.text);
	}
}

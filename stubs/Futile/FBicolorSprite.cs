// Stand-in for Futile's FBicolorSprite: a sprite shaded from a bottom to a top colour; the game only sets color (both), so it is drawn in one colour.
public class FBicolorSprite : FSprite
{
	public FBicolorSprite(string elementName) : base(elementName)
	{
	}
}

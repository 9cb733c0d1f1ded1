// Stand-in for Futile's FTextParams: extra spacing added to a font's line height.
public class FTextParams
{
	public float lineHeightOffset = 0f;
}

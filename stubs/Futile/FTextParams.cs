// Stand-in for Futile's FTextParams: extra spacing added to a font's line height and to each character's advance.
public class FTextParams
{
	public float lineHeightOffset = 0f;
	public float kerningOffset = 0f;

	public FTextParams()
	{
	}
}

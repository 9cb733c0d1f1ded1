// Stand-in for Futile's FScreen: the screen size in points; the origin is at the centre, y up.
public class FScreen
{
	public float width;
	public float height;
	public float halfWidth;
	public float halfHeight;

	public FScreen(float width, float height)
	{
		this.width = width;
		this.height = height;
		halfWidth = width * 0.5f;
		halfHeight = height * 0.5f;
	}
}

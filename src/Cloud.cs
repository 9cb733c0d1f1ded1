/// <summary>
/// Background cloud: gameY is its resting height, speedX its drift in points per second. A new
/// cloud takes one of the cloud shapes at random.
/// </summary>
public class Cloud : FSprite
{
	public const int nrOfCloudShapes = 3;

	public float gameY;
	public float speedX;

	public Cloud() : base("Cloud_" + (1 + NMRandom.Int(nrOfCloudShapes)))
	{
	}
}

/// <summary>
/// What Share does about the picture: the game always shares a new screenshot.
/// </summary>
public enum SocialManagerMode
{
	Make_New_Screenshot
}

/// <summary>
/// What Share does about the picture: take a new screenshot, reuse the file as it is, or send text
/// alone.
/// </summary>
public enum SocialManagerMode
{
	Make_New_Screenshot,
	Use_Existing_Screenshot,
	Text_Only
}

// Stand-in for GoKit's EaseType: the easing curves the game asks for.
namespace GoKit
{
	public enum EaseType
	{
		Linear,
		SineOut,
		BackOut,
		BackInOut
	}
}

// Stand-in for Google Play Games' leaderboard request enums (GooglePlayGames.BasicApi).
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart
	{
		PlayerCentered
	}

	public enum LeaderboardCollection
	{
		Social
	}

	public enum LeaderboardTimeSpan
	{
		AllTime
	}
}

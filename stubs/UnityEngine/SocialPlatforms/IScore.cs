// Stand-in for Unity's IScore: one leaderboard entry.
namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		string leaderboardID { get; set; }
		long value { get; set; }
		string formattedValue { get; }
		string userID { get; }
		int rank { get; }
	}
}

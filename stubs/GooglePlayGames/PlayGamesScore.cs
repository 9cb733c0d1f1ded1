// Stand-in for Google Play Games' PlayGamesScore: one player's score on a leaderboard.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesScore : IScore
	{
		public PlayGamesScore(string leaderboardID, string userID, long value, int rank)
		{
			this.leaderboardID = leaderboardID;
			this.userID = userID;
			this.value = value;
			this.rank = rank;
		}

		public string leaderboardID { get; set; }
		public long value { get; set; }
		public string formattedValue { get { return value.ToString(); } }
		public string userID { get; private set; }
		public int rank { get; private set; }
	}
}

// Stand-in for Google Play Games' PlayGamesScore: one player's score on a leaderboard.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesScore : IScore
	{
		public PlayGamesScore(string userID, long value, int rank)
		{
			this.userID = userID;
			this.value = value;
			this.rank = rank;
		}

		public long value { get; private set; }
		public string formattedValue { get { return value.ToString(); } }
		public string userID { get; private set; }
		public int rank { get; private set; }
	}
}

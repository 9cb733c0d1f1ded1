// Stand-in for Google Play Games' LeaderboardScoreData: the scores a LoadScores call returns.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class LeaderboardScoreData
	{
		public IScore[] Scores;
		// Null when the local player has no score on the board.
		public IScore PlayerScore;
	}
}

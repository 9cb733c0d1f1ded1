// Stand-in for Unity's IScore: one leaderboard entry.
namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		string userID { get; }
	}
}

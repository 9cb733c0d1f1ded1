// Stand-in for Unity's Social: static front of the active social platform (set by PlayGamesPlatform.Activate).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser { get { return Platform.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Platform.ReportScore(score, board, callback); }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Platform.ReportProgress(achievementID, progress, callback); }

		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Platform.LoadUsers(userIDs, callback); }

		public static void ShowAchievementsUI() { Platform.ShowAchievementsUI(); }

		public static void ShowLeaderboardUI() { Platform.ShowLeaderboardUI(); }

		static ISocialPlatform Platform
		{
			get
			{
				if (Active == null) throw new InvalidOperationException("Social.Active is not set (call PlayGamesPlatform.Activate first)");
				return Active;
			}
		}
	}
}

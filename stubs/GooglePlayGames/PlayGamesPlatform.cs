// Stand-in for Google Play Games' PlayGamesPlatform: the Social platform; keeps reported scores and achievement progress in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private PlayGamesLocalUser _localUser = new PlayGamesLocalUser();
		// Best score of the local player on each leaderboard.
		private Dictionary<string, long> _bestScores = new Dictionary<string, long>();
		private Dictionary<string, double> _achievementProgress = new Dictionary<string, double>();

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			Log("activated");
			return Instance;
		}

		public ILocalUser localUser { get { return _localUser; } }

		/// <summary>
		/// The score stays in memory for this run only; the real platform sends it to Google Play's
		/// servers.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Log("ReportScore " + score + " " + board);
			Report(_bestScores, board, score, "[leaderboard] score " + score + " posted to " + board, callback);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Log("ReportProgress " + achievementID + " " + progress);
			Report(_achievementProgress, achievementID, progress, "[social] achievement " + achievementID + " progress " + progress, callback);
		}

		// Keeps the higher value when signed in, prints the line, and answers the callback.
		private void Report<T>(Dictionary<string, T> kept, string key, T value, string line, Action<bool> callback) where T : IComparable<T>
		{
			bool success = _localUser.authenticated;
			if (success)
			{
				T old;
				if (!kept.TryGetValue(key, out old) || value.CompareTo(old) > 0)
				{
					kept[key] = value;
				}
				Console.WriteLine(line);
			}
			if (callback != null)
			{
				callback(success);
			}
		}

		// Answers from the scores reported in this run; the local player is the only known player.
		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount,
			LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			Log("LoadScores " + leaderboardId);
			if (!_localUser.authenticated)
			{
				callback(null);
				return;
			}
			LeaderboardScoreData data = new LeaderboardScoreData();
			long best;
			if (_bestScores.TryGetValue(leaderboardId, out best))
			{
				data.PlayerScore = new PlayGamesScore(_localUser.id, best, 1);
				data.Scores = new IScore[] { data.PlayerScore };
			}
			else
			{
				data.Scores = new IScore[0];
			}
			Console.WriteLine("[leaderboard] scores loaded from " + leaderboardId + ": " + data.Scores.Length);
			callback(data);
		}

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			IUserProfile[] users = userIDs.Where(id => id == _localUser.id).Select(id => (IUserProfile)_localUser).ToArray();
			callback(users);
		}

		/// <summary>
		/// Only prints the achievements whose progress is at least 100; the real platform opens
		/// Google Play's achievements screen instead.
		/// </summary>
		public void ShowAchievementsUI()
		{
			if (!_localUser.authenticated)
			{
				Console.WriteLine("[social] achievements UI not shown: not signed in");
				return;
			}
			Console.WriteLine("[social] achievements UI: " + _achievementProgress.Count(p => p.Value >= 100.0) + " unlocked"
				+ string.Concat(_achievementProgress.Where(p => p.Value >= 100.0).Select(p => " " + p.Key)));
		}

		/// <summary>
		/// Prints the local player's best as the only row, where the real platform opens Google
		/// Play's leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI(string leaderboardId)
		{
			if (!_localUser.authenticated)
			{
				Console.WriteLine("[leaderboard] leaderboard UI not shown: not signed in");
				return;
			}
			long best;
			if (_bestScores.TryGetValue(leaderboardId, out best))
			{
				Console.WriteLine("[leaderboard] leaderboard UI " + leaderboardId + ": 1. " + _localUser.userName + " " + best);
			}
			else
			{
				Console.WriteLine("[leaderboard] leaderboard UI " + leaderboardId + ": no scores");
			}
		}

		private static void Log(string message)
		{
			if (DebugLogEnabled)
			{
				Debug.Log("[Play Games] " + message);
			}
		}
	}
}

/*
 * Implements the manager on Google Play Games through Unity's Social API. Start activates the
 * platform and authenticates. On success the manager is marked connected, runs the local
 * achievements check and forces a score load. LoadScores guards and throttles reloads, then
 * LoadScoresForLocalPlayer fetches 25 player-centred social scores from the best-score leaderboard
 * into _friendScores and caches player aliases by user id. ReportScore retries a previously failed
 * score by sending the higher of it and the new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class ScoresAndAchievementsManagerGooglePlay : ScoresAndAchievementsManager
{
    /// <summary>
    /// The only mapped leaderboard ID; GetLeaderboardId and GetLeaderboard translate between it and
    /// Leaderboards.Best_Score, and the loader always reads it.
    /// </summary>
    private const String _bestScoreLeaderboardId = "LEADERBOARD_ID_BEST_SCORE";

    /// <summary>
    /// Starts far in the past so that the first LoadScores passes the 180-second throttle.
    /// </summary>
    private float _lastScoreLoadTime = -1000f;

    /// <summary>
    /// Filled asynchronously by Social.LoadUsers; an alias that arrives after its Score was built
    /// reaches that Score only through GetFriendScore.
    /// </summary>
    private Dictionary<String, String> _playerAliasesByUserId = new
        Dictionary<string, string>();

    public ScoresAndAchievementsManagerGooglePlay()
    {
        _achievementsSupported = true;
        _leaderboardsSupported = true;
        _profilePhotosSupported = false;
    }

    public override void Start()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes Play Games the active Social platform, so it must run before Connect uses
        // Social.localUser.
        PlayGamesPlatform.Activate();

        Connect();
    }

    public override void Connect()
    {
        // Authentication is asynchronous; until the callback reports success, connected stays
        // false, and ReportAchievement, ReportScore and LoadScores return without doing anything.
        Social.localUser.Authenticate((success) => 
        {
            if (success)
            {
                _connected = true;
                LocalAchievements.instance.Check(true);
                LoadScores(true);
            }
            else
            {
                _connected = false;
            }
        });
    }

    private String GetLeaderboardId(Leaderboards leaderboard)
    {
        if (leaderboard == Leaderboards.Best_Score)
        {
            return _bestScoreLeaderboardId;
        }

        return null;
    }

    /// <summary>
    /// An unknown ID is logged and mapped to Best_Score; a null ID throws in Equals.
    /// </summary>
    private Leaderboards GetLeaderboard(String leaderboard)
    {
        if (leaderboard.Equals(_bestScoreLeaderboardId))
        {
            return Leaderboards.Best_Score;
        }

        Debug.Log("Unknown leaderboard!!!");

        return Leaderboards.Best_Score;
    }

    /// <summary>
    /// Unlisted achievements give null, which ReportAchievement skips.
    /// </summary>
    private String GetAchievementId(Achievements achievement)
    {
        switch (achievement)
        {
            case Achievements.Swing_5_Games:
                return "ACHIEVEMENT_ID_SWING_5_GAMES";
            case Achievements.Swing_100_Games:
                return "ACHIEVEMENT_ID_SWING_100_GAMES";
            case Achievements.Swing_1000_Games:
                return "ACHIEVEMENT_ID_SWING_1000_GAMES";
            case Achievements.Swing_100000_Landings: 
                return "ACHIEVEMENT_ID_SWING_100000_LANDINGS";
            case Achievements.Swing_10_Points: 
                return "ACHIEVEMENT_ID_SWING_10_POINTS";
            case Achievements.Swing_20_Points: 
                return "ACHIEVEMENT_ID_SWING_20_POINTS";
            case Achievements.Swing_30_Points: 
                return "ACHIEVEMENT_ID_SWING_30_POINTS";
            case Achievements.Swing_40_Points: 
                return "ACHIEVEMENT_ID_SWING_40_POINTS";
            case Achievements.Swing_50_Points:
                return "ACHIEVEMENT_ID_SWING_50_POINTS";
            case Achievements.Swing_100_Diamonds: 
                return "ACHIEVEMENT_ID_SWING_100_DIAMONDS";
            case Achievements.Swing_1000_Diamonds: 
                return "ACHIEVEMENT_ID_SWING_1000_DIAMONDS";
            case Achievements.Swing_10000_Diamonds: 
                return "ACHIEVEMENT_ID_SWING_10000_DIAMONDS";
            case Achievements.Swing_Minus_100_Diamonds: 
                return "ACHIEVEMENT_ID_SWING_MINUS_100_DIAMONDS";
            case Achievements.Swing_10_Characters: 
                return "ACHIEVEMENT_ID_SWING_10_CHARACTERS";
            case Achievements.Swing_20_Characters: 
                return "ACHIEVEMENT_ID_SWING_20_CHARACTERS";
            case Achievements.Swing_30_Characters: 
                return "ACHIEVEMENT_ID_SWING_30_CHARACTERS";
            case Achievements.Swing_Whoops:
                return "ACHIEVEMENT_ID_SWING_WHOOPS";
        }

        return null;
    }

    public override void ReportAchievement(Achievements achievement, float progress)
    {
        String achievementId = GetAchievementId(achievement);

        // Reports only when progress is at least 100, so only completions are sent. The clamp then
        // turns 150 into 100, while 99.9 is never sent.
        if (!ReferenceEquals(achievementId, null) && _connected && progress >= 100.0f)
        {
            progress = Mathf.Clamp(progress, 0, 100f);

            Social.ReportProgress(achievementId, progress, (success) => 
            {
            });
        }
    }

    public override void ReportScore(Int64 score, Leaderboards leaderboard)
    {
        String leaderboardId = GetLeaderboardId(leaderboard);

        if (!ReferenceEquals(leaderboardId, null) && _connected)
        {
            // The higher of a previously failed score and the new score is sent; for example, a
            // stored 120 and a new 80 send 120.
            if (Stats.instance.scoreFailedToReport > score)
            {
                score = Stats.instance.scoreFailedToReport;
            }

            // Stays Posting until the callback sets Done or Error.
            _scorePostState = ScorePostStates.Posting;

            Social.ReportScore(score, leaderboardId, (success) => 
            {
                if (success)
                {
                    // Success clears the pending retry score and saves Stats.
                    Stats.instance.scoreFailedToReport = 0;
                    Stats.instance.Save();

                    _scorePostState = ScorePostStates.Done;
                }
                else
                {
                    // Failure stores the sent score, cast to int, for the next ReportScore to
                    // retry.
                    Stats.instance.scoreFailedToReport = (int)score;
                    Stats.instance.Save();

                    _scorePostState = ScorePostStates.Error;
                }
            });
        }
    }

    public override void LoadScores(bool force = false)
    {
        // Returns without loading while a load is running (LocalScore, FriendsScores or
        // GlobalScores), when not connected, or when the last load began under 180 seconds ago and
        // force is false.
        if (_scoreLoadState == ScoreLoadStates.LocalScore || 
            _scoreLoadState == ScoreLoadStates.FriendsScores || 
            _scoreLoadState == ScoreLoadStates.GlobalScores)
        {
            return;
        }

        if (_connected == false)
        {
            return;
        }

        if (force == false && Time.time - _lastScoreLoadTime < 180f && !force)
        {
            return;
        }

        // The throttle clock starts when a load begins, not when it finishes.
        _lastScoreLoadTime = Time.time;

        _friendScores.Clear();
        _globalScores.Clear();

        _friendRank = -1;
        _globalRank = -1;

        // FriendsScores marks the load as busy until the loader's callback sets Done or Error.
        _scoreLoadState = ScoreLoadStates.FriendsScores;
        LoadScoresForLocalPlayer();
    }

    /// <summary>
    /// Requests 25 all-time scores centred on the local player from the social collection. Each
    /// entry other than the local player's becomes a Friends-scope Score in _friendScores.
    /// </summary>
    public override void LoadScoresForLocalPlayer()
    {
        _localScores.Clear();
        _friendScores.Clear();

        PlayGamesPlatform.Instance.LoadScores(_bestScoreLeaderboardId,
            LeaderboardStart.PlayerCentered, 25, 
            LeaderboardCollection.Social, LeaderboardTimeSpan.AllTime, 
            (data) =>
            {
                if (data != null)
                {
                    foreach (PlayGamesScore score in data.Scores)
                    {
                        // toLoad is rebuilt for each score, so each user without a cached alias
                        // triggers a separate Social.LoadUsers request.
                        List<String> toLoad = new List<String>();

                        // The local player's own entry is left out of _friendScores.
                        if (!score.userID.Equals(data.PlayerScore.userID))
                        {
                            Score s = new Score();

                            s.rank = score.rank;
                            s.score = score.value;
                            s.formattedScore = score.formattedValue;

                            // A cached alias is copied now; otherwise alias stays null until
                            // GetFriendScore copies it after LoadUsers has answered.
                            if (_playerAliasesByUserId.ContainsKey(score.userID))
                            {
                                s.alias = _playerAliasesByUserId[score.userID];
                            }
                            else
                            {
                                toLoad.Add(score.userID);
                            }

                            s.playerId = score.userID;
                            s.scope = LeaderboardPlayerScopes.Friends;

                            _friendScores.Add(s);
                        }

                        if (toLoad.Count > 0)
                        {
                            Social.LoadUsers(toLoad.ToArray(), (users) =>
                            {
                                if (users != null)
                                {
                                    foreach (IUserProfile profile in users)
                                    {
                                        _playerAliasesByUserId[profile.id] = profile.userName;
                                    }
                                }
                            });
                        }
                    }

                    // Done is set while alias lookups may still be pending.
                    _scoreLoadState = ScoreLoadStates.Done;
                }
                else
                {
                    // With null data the lists stay empty, as LoadScores cleared them before the
                    // request.
                    _scoreLoadState = ScoreLoadStates.Error;
                }
            });
    }

    public override void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public override void ShowLeaderboard(Leaderboards leaderboard)
    {
        String leaderboardId = GetLeaderboardId(leaderboard);

        // Only mapped leaderboards are shown; the cast needs Social.Active to be the
        // PlayGamesPlatform that Start activated.
        if (!ReferenceEquals(leaderboardId, null))
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboardId);
        }
    }

    /// <summary>
    /// Returns the first friend score equal to value whose alias is cached, copying that alias into
    /// it. A matching score without a cached alias is skipped, so null can also mean that the name
    /// is still loading.
    /// </summary>
    public override Score GetFriendScore(int value)
    {
        for (Int32 i = 0; i < _friendScores.Count; ++i)
        {
            Score score = _friendScores[i];

            if (score.score == value && 
                _playerAliasesByUserId.ContainsKey(score.playerId))
            {
                score.alias = _playerAliasesByUserId[score.playerId];

                return score;
            }
        }

        return null;
    }
}

/*
 * Base class for the leaderboard and achievement services. The lazily created singleton is always
 * the Google Play subclass. It holds protected state that the subclass fills: connection, support
 * flags, cached friend and global score lists, ranks, and load and post states. The service
 * methods do nothing here. The query methods below read only the cached lists, so they answer from
 * whatever the last load left, and they return null, 0 or -1 before anything has loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;


public class ScoresAndAchievementsManager
{
    private static ScoresAndAchievementsManager _instance;

    protected Boolean _connected;
    protected Boolean _achievementsSupported;
    protected Boolean _leaderboardsSupported;
    protected Boolean _profilePhotosSupported;
    protected UnityEngine.Texture2D _localPlayerPhoto;
    protected String _localPlayerId;

    protected ScoreLoadStates _scoreLoadState;
    protected ScorePostStates _scorePostState;

    protected List<Score> _localScores = new List<Score>();
    protected List<Score> _friendScores = new List<Score>();
    protected List<Score> _globalScores = new List<Score>();

    /// <summary>
    /// -1 means no rank is known; the Google Play LoadScores resets both ranks to -1 before each
    /// load.
    /// </summary>
    protected Int32 _friendRank = -1;
    protected Int32 _globalRank = -1;

    /// <summary>
    /// Created on first access as the Google Play subclass; the protected constructor leaves
    /// subclasses as the only way to build one.
    /// </summary>
    public static ScoresAndAchievementsManager instance {
        get {
            if (ReferenceEquals(_instance, null))
            {
                _instance = new ScoresAndAchievementsManagerGooglePlay();
            }

            return _instance;
        }
    }

    public Boolean connected {
        get { return _connected; }
    }

    public UnityEngine.Texture2D localPlayerPhoto {
        get { return _localPlayerPhoto; }
    }

    public String localPlayerId {
        get { return _localPlayerId; }
    }

    public Boolean achievementsSupported {
        get { return _achievementsSupported; }
    }

    public Boolean leaderboardsSupported {
        get { return _leaderboardsSupported; }
    }

    public Boolean profilePhotosSupported {
        get { return _profilePhotosSupported; }
    }

    public ScoreLoadStates scoreLoadState {
        get { return _scoreLoadState; }
    }

    public ScorePostStates scorePostState {
        get { return _scorePostState; }
    }

    /// <summary>
    /// Returns the live list, so callers see it cleared and refilled by each load.
    /// </summary>
    public List<Score> friendScores {
        get { return _friendScores; }
    }

    public List<Score> globalScores {
        get { return _globalScores; }
    }

    public Int32 friendRank {
        get { return _friendRank; }
    }

    public Int32 globalRank {
        get { return _globalRank; }
    }

    /// <summary>
    /// Clears every flag and sets both states to None; the subclass constructor then sets its own
    /// support flags.
    /// </summary>
    protected ScoresAndAchievementsManager()
    {
        _connected = false;
        _achievementsSupported = false;
        _leaderboardsSupported = false;
        _profilePhotosSupported = false;
        _scoreLoadState = ScoreLoadStates.None;
        _scorePostState = ScorePostStates.None;
    }

    /// <summary>
    /// These calls do nothing here; the Google Play subclass overrides Start, Connect,
    /// ReportAchievement, ReportScore, LoadScores, LoadScoresForLocalPlayer, ShowAchievements,
    /// ShowLeaderboard and GetFriendScore.
    /// </summary>
    public virtual void Start() {}
    public virtual void Stop() {}
    public virtual void Connect() {}

    public virtual void ReportAchievement(Achievements achievement,
        Single progress) {}
    public virtual void ResetAchievements() {}

    public virtual void ReportScore(Int64 score,
        Leaderboards leaderboard) {}

    public virtual void LoadScores(Boolean force = false) {}
    public virtual void LoadScoresForLocalPlayer() {}
    public virtual void LoadPlayerData(String playerId) {}
    public virtual UnityEngine.Texture GetProfilePhotoTexture(String playerId)
    {
        return null;
    }

    /// <summary>
    /// Returns the first cached score above start and at most end that is not the local player's,
    /// searching friend scores before global ones. It asks the singleton to load that player's
    /// data. For example, start 10 and end 20 match scores 11 to 20 but not 10. A Score with a null
    /// playerId throws in Equals.
    /// </summary>
    public virtual Score GetScoreInRange(Leaderboards leaderboard,
        Int32 start, Int32 end)
    {
        for (Int32 i = 0; i < _friendScores.Count; ++i)
        {
            Score score = _friendScores[i];

            if (score.score > start && score.score <= end &&
                !score.playerId.Equals(_localPlayerId))
            {
                instance.LoadPlayerData(score.playerId);

                return score;
            }
        }

        for (Int32 i = 0; i < _globalScores.Count; ++i)
        {
            Score score = _globalScores[i];

            if (score.score > start && score.score <= end &&
                !score.playerId.Equals(_localPlayerId))
            {
                instance.LoadPlayerData(score.playerId);

                return score;
            }
        }

        return null;
    }

    public virtual Score GetFriendScore(Int32 value)
    {
        return null;
    }

    /// <summary>
    /// The Friends scope reads _friendRank; every other scope reads _globalRank.
    /// </summary>
    public virtual Int32 GetRank(Leaderboards leaderboard,
        LeaderboardPlayerScopes playerScope)
    {
        if (playerScope == LeaderboardPlayerScopes.Friends)
        {
            return _friendRank;
        }

        return _globalRank;
    }

    /// <summary>
    /// Counts cached entries, not the size of the whole leaderboard.
    /// </summary>
    public virtual Int32 GetScoreCount(Leaderboards leaderboard,
        LeaderboardPlayerScopes playerScope)
    {
        if (playerScope == LeaderboardPlayerScopes.Friends)
        {
            return _friendScores.Count;
        }

        return _globalScores.Count;
    }

    /// <summary>
    /// Returns the rank of the last cached entry for the scope, or 0 when that list is empty. This
    /// is the lowest rank only when the list is in ascending rank order.
    /// </summary>
    public virtual Int32 GetLowestRank(Leaderboards leaderboard,
        LeaderboardPlayerScopes playerScope)
    {
        if (playerScope == LeaderboardPlayerScopes.Friends)
        {
            if (_friendScores.Count > 0)
            {
                return _friendScores[_friendScores.Count - 1].rank;
            }
        }
        else
        {
            if (_globalScores.Count > 0)
            {
                return _globalScores[_globalScores.Count - 1].rank;
            }
        }

        return 0;
    }

    /// <summary>
    /// Assumes consecutive ranks starting at the first entry's rank. For example, with a first rank
    /// of 41 and 25 entries, rank 45 gives index 4, while rank 40 or 66 returns null.
    /// </summary>
    public virtual Score GetScore(Leaderboards leaderboard,
        LeaderboardPlayerScopes playerScope, Int32 rank)
    {
        List<Score> scores = playerScope == LeaderboardPlayerScopes.Friends ?
            _friendScores : _globalScores;

        if (scores.Count > 0)
        {
            // Maps a rank to a list position relative to the first entry's rank.
            Int32 index = rank - scores[0].rank;

            if (index >= 0 && index < scores.Count)
            {
                return scores[index];
            }
        }

        return null;
    }

    public virtual void ShowLeaderboard(Leaderboards leaderboard) {}

    public virtual void ShowAchievements() {}
    public virtual void SignOut() {}
}

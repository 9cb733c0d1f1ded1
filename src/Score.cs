/*
 * One leaderboard entry; LoadScoresForLocalPlayer fills every field except leaderboard.
 */
using System;

public class Score
{
    public Int32 rank;
    public Int64 score;
    public String formattedScore;
    public String alias;
    public String playerId;
    public Leaderboards leaderboard;
    public LeaderboardPlayerScopes scope;
}

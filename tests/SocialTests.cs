/*
 * Checks achievements, sharing and leaderboards by running the game with and without a signed-in
 * account. The tests read the "[social]", "[leaderboard]" and "[screenshot]" lines and the share
 * intent calls that the game prints. Play starts a round from the menu and returns everything
 * printed, so one string covers both the round and its game over.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// Achievements, sharing and leaderboards, without an account and signed in (SWING_SIGNED_IN=1).
// A round: the first swing lands on the sweet spot (score 2), the next long hold walks off the back ("Whoops").
public class SocialTests
{
	/// <summary>
	/// Expects the menu already on screen; a 6 second end wait reaches the game-over menu.
	/// </summary>
	static string Play(GameRun run)
	{
		return run.Tap("button Button_Play", 2) + run.Round(6);
	}

	[Fact]
	public void AchievementsShowLocallyWithTheMessageBarAndOnThePlatformWhenSignedIn()
	{
		// Four games saved, so this round is the fifth and unlocks "Play 5 games".
		string folder = GameRun.Seeded("Stats\tstring\t{\"gamesPlayed\":4}\n");
		using(GameRun run = new GameRun(folder))
		{
			run.Play();
			// The short end wait catches the achievement message while it still shows.
			run.Round(1);
			Assert.Contains("label \"Achievement unlocked!\"", run.screen);
			Assert.Contains("label \"Play 5 games\"", run.screen);
			// Gives the message bar time before the achievements button is tapped.
			run.Do("wait 5");
			run.Tap("button Button_Achievements", 1);
			Assert.Contains("label \"Game completion: ", run.screen);
			Assert.Contains("label \"Achievements\"", run.screen);
			run.Tap("button Button_Close", 1);
			Assert.DoesNotContain("label \"Achievements\"", run.screen);
			run.Tap("button Button_Home", 2);
			run.Tap("button Button_Settings", 1);
			run.Tap("button Button_Red \"Achievements\"", 1);
			Assert.Contains("label \"Achievements\"", run.screen);
			Assert.Contains("label \"Play 5 games\"", run.screen);
		}
		// The same saves, now signed in, so the completed achievements are sent at start.
		using(GameRun run = new GameRun(folder, true))
		{
			// The sign-in sends the completed achievements again.
			string printed = run.Do("wait 2");
			Assert.Contains("[social] achievement ACHIEVEMENT_ID_SWING_5_GAMES progress 100", printed);
			Assert.Contains("[social] achievement ACHIEVEMENT_ID_SWING_WHOOPS progress 100", printed);
			run.Tap("button Button_Settings", 1);
			printed = run.Tap("button Button_Red \"Achievements\"", 1);
			// Signed in, the platform's achievements UI opens instead of the local dialog.
			Assert.Contains("[social] achievements UI: 2 unlocked", printed);
			Assert.DoesNotContain("label \"Achievements\"", run.screen);
		}
		Directory.Delete(folder, true);
	}

	[Fact]
	public void ShareSendsTheScoreWithAScreenshotWhenSignedInAndOtherwiseAsksToSignIn()
	{
		using(GameRun run = new GameRun(null, true))
		{
			run.Do("wait 2");
			Play(run);
			// A short wait catches the progress sprite while the share is still being prepared.
			string printed = run.Tap("button Button_Red \"Share\"", 0.2f);
			Assert.Contains("[screenshot] swing.png", printed);
			Assert.True(File.Exists(Path.Combine(run.folder, "swing.png")));
			Assert.Contains("sprite Progress", run.screen);
			printed = run.Do("wait 2");
			// The share text carries the round's score of 2.
			Assert.Contains("putExtra(\"android.intent.extra.TEXT\", \"I scored 2 in Swing! Can you beat me?\")", printed);
			Assert.Contains("putExtra(\"android.intent.extra.STREAM\", android.net.Uri.parse(\"file://", printed);
			Assert.Contains("currentActivity.startActivity(android.content.Intent.createChooser(", printed);
			Assert.DoesNotContain("sprite Progress", run.screen);
			// The game-over menu is back and answers.
			run.Tap("button Button_Replay", 2);
			Assert.DoesNotContain("button Button_Replay", run.screen);
		}
		// Without an account, the share stops at the sign-in and the game-over menu stays.
		using(GameRun run = new GameRun())
		{
			run.Do("wait 2");
			Play(run);
			string printed = run.Tap("button Button_Red \"Share\"", 2);
			Assert.Contains("[social] sign-in failed", printed);
			Assert.DoesNotContain("[screenshot]", printed);
			Assert.DoesNotContain("[android] android.content.Intent", printed);
			Assert.Contains("button Button_Replay", run.screen);
		}
	}

	[Fact]
	public void LeaderboardGetsTheRoundsScoreLoadsScoresAndIsShownFromGameOverAndSettings()
	{
		using(GameRun run = new GameRun(null, true))
		{
			// Signing in at start loads the scores once.
			Assert.Contains("[leaderboard] scores loaded", run.Do("wait 2"));
			// Scores load again when a round starts at least three minutes after the last load.
			run.Do("wait 180");
			string printed = Play(run);
			Assert.Contains("[leaderboard] scores loaded", printed);
			Assert.Contains("[leaderboard] score 2 posted to LEADERBOARD_ID_BEST_SCORE", printed);
			printed = run.Tap("button Button_Leaderboards", 1);
			Assert.Contains("[leaderboard] leaderboard UI LEADERBOARD_ID_BEST_SCORE: 1. Player 2", printed);
			// Within three minutes a new round does not load them again.
			printed = run.Tap("button Button_Replay", 2);
			Assert.DoesNotContain("scores loaded", printed);
			run.Round(6);
			run.Tap("button Button_Home", 2);
			run.Tap("button Button_Settings", 1);
			printed = run.Tap("button Button_Red \"Leaderboards\"", 1);
			Assert.Contains("[leaderboard] leaderboard UI LEADERBOARD_ID_BEST_SCORE: 1. Player 2", printed);
		}
	}

	// Rules the signed-in reports rest on.

	[Fact]
	public void AScoreThatFailedToPostIsSentWithTheNextLowerScoreThenForgotten()
	{
		// A failed 50, higher than this round's 2, is posted, and the field is cleared.
		string folder = GameRun.Seeded("Stats\tstring\t{\"scoreFailedToReport\":50}\n");
		using(GameRun run = new GameRun(folder, true))
		{
			run.Do("wait 2");
			Assert.Contains("[leaderboard] score 50 posted", Play(run));
			Assert.Contains("\"scoreFailedToReport\":0,", run.Saves());
		}
		Directory.Delete(folder, true);
	}

	[Fact]
	public void ACompletedAchievementIsReportedOnceNotOnEveryRound()
	{
		using(GameRun run = new GameRun(null, true))
		{
			run.Do("wait 2");
			string printed = Play(run);
			run.Tap("button Button_Replay", 2);
			printed += run.Round(6);
			// Two rounds each end in "Whoops", yet the completed achievement is reported only
			// once.
			Assert.Single(Regex.Matches(printed, "ACHIEVEMENT_ID_SWING_WHOOPS progress 100"));
		}
	}
}

/*
 * Plays whole rounds in a separate game process through GameRun. Three input scripts, whose hold
 * times decide where the swing ends, drive the play. The tests read the sound tags the game
 * prints, the labels with their positions, and PlayerPrefs. They cover a round ending in the
 * game-over menu, replay and home, saves kept across starts and reset by an older version number,
 * the tutorial, and the session record across pause and resume.
 */
using System.IO;
using Xunit;

// Rounds played as a player would: the first swing of a round always lands a one second hold on the sweet spot
// (+2 and a diamond), a short hold crashes into the platform's side and a long hold walks off the back.
public class PlayTests
{
	/// <summary>
	/// Do writes each string with one WriteLine, so the embedded newlines reach the game as
	/// separate commands.
	/// </summary>
	const string Land = "down 0 0\nwait 1\nup\nwait 2";
	const string WalkOff = "down 0 0\nwait 2\nup\nwait 6";
	const string Crash = "down 0 0\nwait 0.1\nup\nwait 8";

	[Fact]
	public void ARoundLandsScoresCollectsAndEndsInTheGameOverMenu()
	{
		using(GameRun run = new GameRun())
		{
			run.Play();
			string printed = run.Do(Land);
			Assert.Contains("[sound] Sweetspot", printed);
			Assert.Contains("[sound] Collect", printed);
			// The round's 2 points and its one diamond show as two labels at these positions.
			Assert.Contains("label \"2\" (0, 224)", run.screen);
			Assert.Contains("label \"1\" (146, 264)", run.screen);
			// "Whoops!" is already shown while the long hold is still down.
			run.Do("down 0 0", "wait 1.8");
			Assert.Contains("label \"Whoops!\"", run.screen);
			run.Do("up", "wait 6");
			Assert.Contains("label \"Score\"", run.screen);
			Assert.Contains("label \"2\" (0, 59)", run.screen);
			Assert.Contains("label \"Best score: 2\"", run.screen);
			Assert.Contains("button Button_Replay", run.screen);
			string saves = run.Saves();
			Assert.Contains("\"scoreRecord\":2,", saves);
			// The assert also depends on these fields lying next to each other, in this order, in
			// the saved JSON.
			Assert.Contains("\"gamesPlayed\":1,\"walkedOffBackTotal\":1,\"diamondsBalance\":1,", saves);
			Assert.Matches("\"characterId\":\"Robin Hood\"[^}]*\"record\":2,", saves);
			Assert.Contains("\"achievementId\":\"Swing_Whoops\",\"valueCurrent\":1,", saves);
		}
	}

	[Fact]
	public void ReplayPlaysAgainAndHomeShowsTheMenuWithProgress()
	{
		using(GameRun run = new GameRun())
		{
			run.Play();
			run.Do(Land, WalkOff);
			run.Tap("button Button_Replay", 2);
			Assert.DoesNotContain("button Button_Replay", run.screen);
			Assert.Contains("sprite skeleton", run.screen);
			string printed = run.Do(Crash);
			Assert.Contains("[sound] Crash", printed);
			// The next platform's diamond, not reached, drops and stops once below the screen.
			Assert.Matches(@"sprite Diamond \(-?\d+, -3\d\d\)", run.screen);
			// A crash scores 0, shown where the game-over score stood before.
			Assert.Contains("label \"0\" (0, 59)", run.screen);
			Assert.Contains("label \"Best score: 2\"", run.screen);
			// A worse round keeps the character's record.
			Assert.Matches("\"characterId\":\"Robin Hood\"[^}]*\"record\":2,", run.Saves());
			run.Tap("button Button_Home", 2);
			Assert.Contains("button Button_Play", run.screen);
			Assert.Contains("label \"Best score: 2\"", run.screen);
			Assert.Contains("label \"Games played: 2\"", run.screen);
			Assert.Contains("label \"Game completion:", run.screen);
		}
	}

	[Fact]
	public void ProgressIsKeptAcrossStartsAndAnOlderSaveIsReset()
	{
		// Kept after the first process quits; Dispose waits for the exit, so the saves are on disk
		// before the next start.
		string folder;
		using(GameRun run = new GameRun())
		{
			folder = run.folder;
			run.Play();
			run.Do(Land, WalkOff);
		}
		using(GameRun run = new GameRun(folder))
		{
			run.Do("wait 2");
			Assert.Contains("label \"Best score: 2\"", run.screen);
			Assert.Contains("label \"Games played: 1\"", run.screen);
		}
		string file = Path.Combine(folder, "PlayerPrefs.txt");
		// A lower Last_version_played than the game's makes it treat the saves as older and reset
		// them, so scoreRecord goes back to 0.
		File.WriteAllText(file, File.ReadAllText(file).Replace("Last_version_played\tint\t11", "Last_version_played\tint\t10"));
		using(GameRun run = new GameRun(folder))
		{
			run.Do("wait 2");
			Assert.Contains("button Button_Play", run.screen);
			Assert.DoesNotContain("Best score", run.screen);
			Assert.Contains("\"scoreRecord\":0,", File.ReadAllText(file));
		}
	}

	[Fact]
	public void TutorialShowsInTheFirstRoundUntilTheFirstLanding()
	{
		using(GameRun run = new GameRun())
		{
			run.Play();
			Assert.Contains("label \"Hold to rope the corner, release\"", run.screen);
			run.Do(Land);
			Assert.DoesNotContain("Hold to rope", run.screen);
			run.Do(WalkOff);
			run.Tap("button Button_Replay", 2);
			Assert.Contains("sprite skeleton", run.screen);
			Assert.DoesNotContain("Hold to rope", run.screen);
		}
	}

	[Fact]
	public void LeavingTheAppEndsTheSessionUnlessSharingSentThePlayerAway()
	{
		// Signed in, because sharing without an account only asks to sign in.
		using(GameRun run = new GameRun(null, true))
		{
			run.Play();
			run.Do(Land, WalkOff);
			run.Tap("button Button_Red \"Share\"", 2);
			// The first pause after sharing keeps the session record of 2; the second one ends the
			// session and clears it.
			run.Do("pause", "resume");
			Assert.Contains("\"scoreSessionRecord\":2,", run.Saves());
			run.Do("pause", "resume");
			Assert.Contains("\"scoreSessionRecord\":0,", run.Saves());
		}
	}
}

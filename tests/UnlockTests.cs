using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class UnlockTests
{
	// A folder whose saves hold 150 diamonds, the given Stats fields and the current save version.
	static string Seed(string stats)
	{
		string folder = Path.Combine(Path.GetTempPath(), "swing-unlock-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"),
			"Stats\tstring\t{\"diamondsBalance\":150," + stats + "}\nLast_version_played\tint\t11\n");
		return folder;
	}

	// One landing on the sweet spot (+2 and a diamond), then a walk off the back; waits for the game-over menu.
	static void PlayRound(GameRun run)
	{
		run.Do("wait 2", "down 0 0", "wait 1", "up", "wait 2", "down 0 0", "wait 3", "up", "wait 7");
	}

	static string Saved(string folder, string key)
	{
		return Regex.Match(File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")), "^" + key + "\tstring\t(.*)$", RegexOptions.Multiline).Groups[1].Value;
	}

	[Fact]
	public void UnlockButtonSpends100DiamondsOnACharacterPlayedNextAndKept()
	{
		// A free gift opened with 100+ diamonds asks for the Unlock button at the next game over.
		string folder = Seed("\"unlockButtonNeeded\":true");
		string name;
		using(GameRun run = new GameRun(folder))
		{
			run.Do("wait 2");
			run.Tap("button Button_Play");
			PlayRound(run);
			run.Tap("button Button_Round_Red_Blink", 2);
			name = Regex.Match(run.screen, "label \"(.+) joins the game!\"").Groups[1].Value;
			Assert.NotEqual("", name);
			Assert.Contains("\"diamondsBalance\":51,", Saved(folder, "Stats"));
			run.Tap("button Button_Close", 2);
			Assert.Contains("label \"51\"", run.screen);
			Assert.DoesNotContain("joins the game", run.screen);
			Assert.Contains("\"activeCharacter\":\"" + name + "\"", Saved(folder, "Settings"));

			// The next round is played as the new character: its record is that round's score.
			run.Tap("button Button_Replay");
			PlayRound(run);
			Assert.Matches("\"characterId\":\"" + name + "\"[^}]*\"unlocked\":true[^}]*\"record\":2,", Saved(folder, "Characters"));
		}
		using(GameRun run = new GameRun(folder))
		{
			run.Do("wait 2");
			run.Tap("button Button_Characters", 1);
			Assert.Matches("label \"Unlocked 2/\\d+\"", run.screen);
		}
		Directory.Delete(folder, true);
	}

	[Fact]
	public void UpsellAfterIgnoredUnlockButtonsReopensTheUnlockDialog()
	{
		// One ignored button so far; this game over makes two, enough with one character unlocked.
		string folder = Seed("\"unlockButtonNeeded\":true,\"ignoredUnlockButtons\":1");
		using(GameRun run = new GameRun(folder))
		{
			run.Do("wait 2");
			run.Tap("button Button_Play");
			PlayRound(run);
			Assert.Contains("label \"You have 151 diamonds.\"", run.screen);
			run.Tap("button Button_Red \"Unlock 100\"", 2);
			Assert.DoesNotContain("You have 151 diamonds.", run.screen);
			Assert.Matches("label \".+ joins the game!\"", run.screen);
			Assert.Contains("\"diamondsBalance\":51,", Saved(folder, "Stats"));
		}
		Directory.Delete(folder, true);
	}
}

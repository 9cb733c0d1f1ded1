using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class UnlockTests
{
	// A folder whose saves hold 150 diamonds, the given Stats fields and the current save version.
	static string Seed(string stats)
	{
		return GameRun.Seeded("Stats\tstring\t{\"diamondsBalance\":150," + stats + "}\n");
	}

	[Fact]
	public void UnlockButtonSpends100DiamondsOnACharacterPlayedNextAndKept()
	{
		// A free gift opened with 100+ diamonds asks for the Unlock button at the next game over.
		string folder = Seed("\"unlockButtonNeeded\":true");
		string name;
		using(GameRun run = new GameRun(folder))
		{
			run.Play();
			run.Round();
			run.Tap("button Button_Round_Red_Blink", 2);
			name = Regex.Match(run.screen, "label \"(.+) joins the game!\"").Groups[1].Value;
			Assert.NotEqual("", name);
			Assert.Contains("\"diamondsBalance\":51,", run.Saved("Stats"));
			run.Tap("button Button_Close", 2);
			Assert.Contains("label \"51\"", run.screen);
			Assert.DoesNotContain("joins the game", run.screen);
			Assert.Contains("\"activeCharacter\":\"" + name + "\"", run.Saved("Settings"));

			// The next round is played as the new character: its record is that round's score.
			run.Tap("button Button_Replay", 2);
			run.Round();
			Assert.Matches("\"characterId\":\"" + name + "\"[^}]*\"unlocked\":true[^}]*\"record\":2,", run.Saved("Characters"));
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
			run.Play();
			run.Round();
			Assert.Contains("label \"You have 151 diamonds.\"", run.screen);
			run.Tap("button Button_Red \"Unlock 100\"", 2);
			Assert.DoesNotContain("You have 151 diamonds.", run.screen);
			Assert.Matches("label \".+ joins the game!\"", run.screen);
			Assert.Contains("\"diamondsBalance\":51,", run.Saved("Stats"));
		}
		Directory.Delete(folder, true);
	}
}

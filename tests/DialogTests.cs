/*
 * Drives the running game through its characters, settings and achievements dialogs with GameRun.
 * Each tap is checked against the printed screen lines and the PlayerPrefs text the game writes.
 * ROSTER seeds three characters so that the unlocked count and the cell order are fixed. Last and
 * Record each pull one value out of that text: a screen position or one character's saved record.
 * Every test waits out loading before its first tap, because Where only finds lines that the last
 * `screen` dump listed.
 */
using System.Text.RegularExpressions;
using Xunit;

public class DialogTests
{
	// Robin Hood and Tiroller unlocked; Ninja (the bonus character) first, as the game lists it.
	const string ROSTER = "Characters\tstring\t[{\"characterId\":\"Ninja\"},{\"characterId\":\"Robin Hood\",\"unlocked\":true},{\"characterId\":\"Tiroller\",\"unlocked\":true}]\n";

	/// <summary>
	/// Counts the screen lines that start with the prefix and passes count - 1 to Where, so it
	/// returns the position of the last of them, as when a second dialog's close button follows the
	/// first.
	/// </summary>
	static string Last(GameRun run, string start)
	{
		return run.Where(start, Regex.Matches(run.screen, "^" + Regex.Escape(start), RegexOptions.Multiline).Count - 1);
	}

	/// <summary>
	/// Takes the first "record" number after the characterId in the raw saves. [^}]* cannot cross a
	/// closing brace, so the number must belong to that character's object; int.Parse throws if
	/// none follows.
	/// </summary>
	static int Record(GameRun run, string characterId)
	{
		return int.Parse(Regex.Match(run.Saves(), "\"characterId\":\"" + characterId + "\"[^}]*\"record\":(\\d+)").Groups[1].Value);
	}

	[Fact]
	public void CharactersDialogPicksTheNextRoundsPlayer()
	{
		using(GameRun run = new GameRun(GameRun.Seeded(ROSTER)))
		{
			run.Do("wait 2");
			run.Tap("button Button_Characters", 1);
			// ROSTER unlocks two characters, Robin Hood and Tiroller; the bonus button below makes
			// three.
			Assert.Contains("label \"Unlocked 2/55\"", run.screen);

			// The bonus character's button opens the page, unlocks it and makes it active.
			Assert.Contains("[url] https://www.facebook.com/", run.Tap("button Button_Red_Small"));
			Assert.Contains("label \"Unlocked 3/55\"", run.screen);
			Assert.Contains("\"activeCharacter\":\"Ninja\"", run.Saves());

			// Turned on and then off again, so the cell tapped next, not a random pick, decides
			// the round's character.
			run.Tap("button Checkbox_Off");
			Assert.Contains("button Checkbox_On", run.screen);
			Assert.Contains("\"randomizeCharacter\":true", run.Saves());
			run.Tap("button Checkbox_On");
			Assert.Contains("\"randomizeCharacter\":false", run.Saves());

			// Cells: Ninja, then Robin Hood, Tiroller...
			run.Do("tap " + run.Where("sprite Character_Preview", 2), "wait 0.5");
			// Closing the dialog must leave no close button listed at all.
			run.Tap("button Button_Close", 1);
			Assert.DoesNotContain("Button_Close", run.screen);
			run.Tap("button Button_Play", 2);
			run.Round();
			// Round lands its first swing for 2 points, so only the picked Tiroller gets a record.
			Assert.Equal(2, Record(run, "Tiroller"));
			Assert.Equal(0, Record(run, "Robin Hood"));

			// From the game-over menu: scroll, pick Robin Hood, key escape closes.
			run.Tap("button Button_Characters", 1);
			// Where returns "x y"; Split(' ')[1] below is the label's y.
			string before = run.Where("label \"Unlocked", 0);
			run.Do("down 0 0", "move 0 50", "move 0 100", "up", "wait 1");
			// The drag moves the pointer 100 down, so the label's y must grow by exactly 100.
			Assert.Equal(int.Parse(before.Split(' ')[1]) + 100, int.Parse(run.Where("label \"Unlocked", 0).Split(' ')[1]));
			// Cell 1 is Robin Hood. Escape closes the dialog without its close button.
			run.Do("tap " + run.Where("sprite Character_Preview", 1), "wait 0.5", "key escape", "wait 1");
			Assert.DoesNotContain("Button_Close", run.screen);
			run.Tap("button Button_Replay", 2);
			run.Round();
			Assert.Equal(2, Record(run, "Robin Hood"));
		}
	}

	[Fact]
	public void SettingsDialogButtons()
	{
		// Kept so that the second run below starts on the same saves.
		string folder = GameRun.Seeded("");
		using(GameRun run = new GameRun(folder))
		{
			run.Do("wait 2");
			run.Tap("button Button_Settings", 1);
			// The sound checkbox: turning it off writes soundFxOn false at once.
			run.Tap("button Checkbox_On");
			Assert.Contains("button Checkbox_Off", run.screen);
			Assert.Contains("\"soundFxOn\":false", run.Saves());

			// The leaderboard tap prints its tag even without an account.
			string output = run.Tap("button Button_Red \"Leaderboards\"");
			Assert.Contains("[leaderboard]", output);
			// Not signed in: the local achievements dialog, closed by its own close button.
			output += run.Tap("button Button_Red \"Achievements\"", 1);
			Assert.Contains("label \"Play 5 games\"", run.screen);
			output += run.Do("tap " + Last(run, "button Button_Close"), "wait 1");
			Assert.DoesNotContain("Play 5 games", run.screen);

			// Screen lines put the position right after the name for an unlabelled button, so this
			// prefix picks the red button with no text.
			string page = run.Tap("button Button_Red (");
			Assert.Contains("[url] https://www.facebook.com/", page);
			output += page + run.Tap("button Button_Red \"Credits\"", 1);
			Assert.Contains("label \"Developed by\"", run.screen);
			output += run.Do("tap " + Last(run, "button Button_Close"), "wait 1");
			Assert.DoesNotContain("Developed by", run.screen);
			Assert.Contains("label \"Sound\"", run.screen);
			output += run.Tap("button Button_Close", 1);
			Assert.DoesNotContain("Button_Close", run.screen);
			// Everything gathered since sound went off must hold no sound tag.
			Assert.DoesNotContain("[sound]", output);
		}
		// Saved: still off at the next start, and still silent.
		using(GameRun run = new GameRun(folder))
		{
			run.Do("wait 2");
			string output = run.Tap("button Button_Settings", 1);
			Assert.Contains("button Checkbox_Off", run.screen);
			Assert.DoesNotContain("[sound]", output);
		}
	}

	[Fact]
	public void ALockedCharacterCannotBeChosen()
	{
		using(GameRun run = new GameRun(GameRun.Seeded(ROSTER)))
		{
			run.Do("wait 2");
			run.Tap("button Button_Characters", 1);
			// The selection marker's position before the tap, compared after it.
			string selected = run.Where("sprite Character_Select", 0);
			// The fourth cell (American Footballer) is locked.
			run.Do("tap " + run.Where("sprite Character_Preview", 3), "wait 0.5");
			// The marker stays where it was because the locked cell is refused.
			Assert.Equal(selected, run.Where("sprite Character_Select", 0));
			Assert.DoesNotContain("\"activeCharacter\":\"American Footballer\"", run.Saves());
		}
	}
}

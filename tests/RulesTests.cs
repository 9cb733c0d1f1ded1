/*
 * Runs the game's support classes inside the test process. It checks StateMachine's event
 * dispatch, ShuffleBag's weighted draws, Stats.UpdateRecords, SavedData's round trip through
 * PlayerPrefs, and TextManager's English texts. The save test swaps the current directory so that
 * PlayerPrefs writes into a temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's support rules, run in this process. Every in-process test that saves lives in this class (one at a time),
// so the shared singletons and the working folder that PlayerPrefs writes into are not used by two at once.
public class RulesTests
{
	[Fact]
	public void StateMachineRunsAHandlerOnlyInItsState()
	{
		StateMachine machine = new StateMachine(3, 2);
		int ran = 0;
		// The handler is for event 1 in state 2: event 1 before the state change and event 0 after
		// it both leave it idle.
		machine.AddEventHandler(1, 2, delegate { ran++; });
		machine.HandleEvent(1);
		machine.HandleEvent(0);
		machine.state = 2;
		machine.HandleEvent(0);
		Assert.Equal(0, ran);
		machine.HandleEvent(1);
		Assert.Equal(1, ran);
	}

	[Fact]
	public void ShuffleBagDrawsEveryItemByWeightBeforeRefilling()
	{
		ShuffleBag<string> bag = new ShuffleBag<string>();
		bag.Add("a", 1);
		bag.Add("b", 2);
		bag.Add("c", 3);
		// Each batch of six draws must hold a once, b twice and c three times. Sorting drops the
		// order, so twenty batches test that the bag refills after each emptying.
		for(int fill = 0; fill < 20; fill++)
		{
			string drawn = "";
			for(int i = 0; i < 6; i++)
			{
				drawn += bag.Next();
			}
			Assert.Equal("abbccc", string.Concat(drawn.OrderBy(c => c)));
		}
	}

	[Fact]
	public void UpdateRecordsKeepsThePreviousRecordsAndRestartsTheDailyOneOnANewDay()
	{
		Stats stats = new Stats();
		stats.scoreRecord = 10;
		stats.scoreDailyRecord = 8;
		stats.scoreDailyRecordDay = DateTime.Now.ToString("yyyy-MM-dd");
		stats.scoreSessionRecord = 5;
		stats.scoreLast = 12;
		// Each record is copied to its Previous field before the score is counted: overall 10 to
		// 12, daily 8 to 12 on the same day, session 5 to 12.
		stats.UpdateRecords();
		Assert.Equal(new[] { 10, 12, 8, 12, 5, 12 }, new[] { stats.scoreRecordPrevious, stats.scoreRecord,
			stats.scoreDailyRecordPrevious, stats.scoreDailyRecord, stats.scoreSessionRecordPrevious, stats.scoreSessionRecord });

		// A past day restarts the daily record: previous 0, record 3, and the day set to today.
		stats.scoreDailyRecordDay = "2000-01-01";
		stats.scoreLast = 3;
		stats.UpdateRecords();
		Assert.Equal(new[] { 0, 3 }, new[] { stats.scoreDailyRecordPrevious, stats.scoreDailyRecord });
		Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), stats.scoreDailyRecordDay);
	}

	[Fact]
	public void SavedDataIsNullWhenAbsentAndRoundTripsThroughJson()
	{
		string folder = Path.Combine(Path.GetTempPath(), "swing-rules-" + Guid.NewGuid().ToString("N"));
		string before = Directory.GetCurrentDirectory();
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(folder);
		// Makes PlayerPrefs read from the new current folder instead of any earlier one.
		PlayerPrefs.Reload();
		try
		{
			// A key never saved loads as null.
			Assert.Null(SavedData.Load("Stats"));

			Stats stats = new Stats();
			stats.diamondsBalance = 151;
			stats.scoreDailyRecordDay = "2024-02-29";
			stats.unlockButtonNeeded = true;
			SavedData.Save(stats, "Stats");
			// Reading back after a reload proves the values went through the file.
			PlayerPrefs.Reload();
			Stats loaded = JsonFx.Json.JsonReader.Deserialize<Stats>(SavedData.Load("Stats").decryptedData);
			Assert.Equal(151, loaded.diamondsBalance);
			Assert.Equal("2024-02-29", loaded.scoreDailyRecordDay);
			Assert.True(loaded.unlockButtonNeeded);

			// A string is JSON already (FreeGiftManager's): stored as it is.
			SavedData.Save("{\"state\":\"None\"}", "FreeGift");
			Assert.Equal("{\"state\":\"None\"}", SavedData.Load("FreeGift").decryptedData);
		}
		finally
		{
			// Restores the directory and reloads, so later tests do not see this temporary folder.
			Directory.SetCurrentDirectory(before);
			PlayerPrefs.Reload();
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void EmptyLanguageIsEnglishAndFormatTextsKeepTheirPlaceholder()
	{
		TextManager texts = TextManager.GetInstance();
		texts.LoadLanguage("");
		Assert.Equal("Best score: 7", string.Format(texts.GetText("BEST_SCORE"), 7));
		foreach(string key in new[] { "GAMES_PLAYED", "GAME_COMPLETION", "NEW_CHARACTER_TEXT", "UNLOCK_UPSELL_BALANCE", "SHARE_TEXT_SCORE", "TIME_UNTIL_FREE_GIFT" })
		{
			// Formatting with one argument and finding it in the result shows that each text keeps
			// a {0} placeholder.
			Assert.Contains("#7#", string.Format(texts.GetText(key), "#7#"));
		}
	}
}

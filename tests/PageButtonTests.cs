using System;
using System.IO;
using Xunit;

public class PageButtonTests
{
	// No free gift, video or interstitial due, so the game-over extra button is free for Facebook or Rate.
	static string Seeded(string stats)
	{
		string folder = Path.Combine(Path.GetTempPath(), "swing-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), "Last_version_played\tint\t11\nFreeGift\tstring\t{\"state\":\"Opened\"}\n" +
			"Stats\tstring\t{" + stats + ",\"nextIncentivizedAdCount\":10,\"nextInterstitialAdCount\":10}\n");
		return folder;
	}

	static string Round(GameRun run, string startButton)
	{
		run.Tap(startButton, 2);
		return run.Do("down 0 0", "wait 1", "up", "wait 2", "down 0 0", "wait 3.5", "up", "wait 7");
	}

	[Fact]
	public void RoundsSeventeenAndTwentySevenBringFacebookAndRate()
	{
		string folder = Seeded("\"gamesPlayed\":16");
		using(GameRun run = new GameRun(folder))
		{
			run.Do("wait 2");
			Assert.Contains("[url] https://twitter.com/", run.Tap("button Button_Twitter"));
			Assert.Contains("[url] https://www.facebook.com/", run.Tap("button Button_Like"));
			// The rate prompt is asked for after game over.
			Assert.Contains("[rate] ", Round(run, "button Button_Play"));
			Assert.Contains("[url] https://www.facebook.com/", run.Tap("button Button_Round_Red"));
		}
		string file = Path.Combine(folder, "PlayerPrefs.txt");
		File.WriteAllText(file, File.ReadAllText(file).Replace("\"gamesPlayed\":17", "\"gamesPlayed\":26"));
		using(GameRun run = new GameRun(folder))
		{
			run.Do("wait 2");
			// The Rate button stands in for the prompt.
			Assert.DoesNotContain("[rate] ", Round(run, "button Button_Play"));
			Assert.Contains("[url] https://play.google.com/", run.Tap("button Button_Round_Red"));
		}
	}

	[Fact]
	public void TheRateFlagClearsAfterUse()
	{
		using(GameRun run = new GameRun(Seeded("\"gamesPlayed\":4,\"rateButtonNeeded\":true")))
		{
			run.Do("wait 2");
			Round(run, "button Button_Play");
			Assert.Contains("[url] https://play.google.com/", run.Tap("button Button_Round_Red"));
			Assert.Contains("\"rateButtonNeeded\":false", File.ReadAllText(Path.Combine(run.folder, "PlayerPrefs.txt")));
			Round(run, "button Button_Replay");
			Assert.Contains("button Button_Replay", run.screen);
			Assert.DoesNotContain("Button_Round_Red", run.screen);
		}
	}
}

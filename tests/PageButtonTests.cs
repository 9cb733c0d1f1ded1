using System.IO;
using Xunit;

public class PageButtonTests
{
	// No free gift, video or interstitial due, so the game-over extra button is free for Facebook or Rate.
	static string Seeded(string stats)
	{
		return GameRun.Seeded("FreeGift\tstring\t{\"state\":\"Opened\"}\n" +
			"Stats\tstring\t{" + stats + ",\"nextIncentivizedAdCount\":10,\"nextInterstitialAdCount\":10}\n");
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
			run.Tap("button Button_Play", 2);
			Assert.Contains("[rate] ", run.Round());
			Assert.Contains("[url] https://www.facebook.com/", run.Tap("button Button_Round_Red"));
		}
		string file = Path.Combine(folder, "PlayerPrefs.txt");
		File.WriteAllText(file, File.ReadAllText(file).Replace("\"gamesPlayed\":17", "\"gamesPlayed\":26"));
		using(GameRun run = new GameRun(folder))
		{
			run.Do("wait 2");
			// The Rate button stands in for the prompt.
			run.Tap("button Button_Play", 2);
			Assert.DoesNotContain("[rate] ", run.Round());
			Assert.Contains("[url] https://play.google.com/", run.Tap("button Button_Round_Red"));
		}
	}

	[Fact]
	public void TheRateFlagClearsAfterUse()
	{
		using(GameRun run = new GameRun(Seeded("\"gamesPlayed\":4,\"rateButtonNeeded\":true")))
		{
			run.Play();
			run.Round();
			Assert.Contains("[url] https://play.google.com/", run.Tap("button Button_Round_Red"));
			Assert.Contains("\"rateButtonNeeded\":false", run.Saves());
			run.Tap("button Button_Replay", 2);
			run.Round();
			Assert.Contains("button Button_Replay", run.screen);
			Assert.DoesNotContain("Button_Round_Red", run.screen);
		}
	}
}

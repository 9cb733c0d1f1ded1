using System;
using System.IO;
using Xunit;

// The game-over menu's extra button: free gift, rewarded video, to-go and the interstitial beside them.
public class ExtraButtonTests
{
	// A folder holding the current save version, the given Stats fields and, if given, a FreeGift save.
	static string Seed(string stats, string freeGift = null)
	{
		return GameRun.Seeded("Stats\tstring\t{" + stats + "}\n" + (freeGift == null ? "" : "FreeGift\tstring\t" + freeGift + "\n"));
	}

	// A FreeGift save waiting for its second gift, due in the given seconds, its countdown last shown so long ago.
	static string Waiting(double secondsToGift, double secondsSinceShown)
	{
		return "{\"state\":\"Waiting\",\"nrOfGiftsClaimed\":1,\"nextGiftTime\":{\"Ticks\":" + DateTime.Now.AddSeconds(secondsToGift).Ticks +
			"},\"lastTimeTheWaitTimeWasDisplayed\":{\"Ticks\":" + DateTime.Now.AddSeconds(-secondsSinceShown).Ticks + "}}";
	}

	[Fact]
	public void FreeGiftAfterARecordAddsItsDiamondsThenTheCountdownFollows()
	{
		// The video is kept away for these rounds.
		string folder = Seed("\"nextIncentivizedAdCount\":9");
		using(GameRun run = new GameRun(folder))
		{
			run.Play();
			run.Round();
			Assert.Contains("label \"Best score: 2\"", run.screen);
			Assert.Contains("label \"Free\"", run.screen);
			Assert.Contains("[sound] Drumroll", run.Tap("button Button_Round", 3));
			Assert.Contains("label \"+100\"", run.screen);
			Assert.Contains("label \"101\"", run.screen);
			Assert.Contains("\"diamondsBalance\":101,", run.Saved("Stats"));

			// The 100 diamonds ask for the Unlock button first; the round after shows the 2-minute countdown.
			run.Tap("button Button_Replay", 2);
			run.Round();
			Assert.Contains("sprite New_Character", run.screen);
			run.Tap("button Button_Replay", 2);
			run.Round();
			Assert.Contains("sprite Gift", run.screen);
			Assert.Matches("label \"0:01:\\d\\d\"", run.screen);
		}
		Directory.Delete(folder, true);
	}

	[Fact]
	public void RewardedVideoAfterThreeRoundsGives20Diamonds()
	{
		using(GameRun run = new GameRun())
		{
			run.Play();
			run.Round();
			// The gift offered (and left) in the first two rounds gives way to the video in the third.
			for(int round = 2; round <= 3; round++)
			{
				run.Tap("button Button_Replay", 2);
				run.Round();
			}
			Assert.Contains("label \"Earn\"", run.screen);
			Assert.Contains("sprite Watch", run.screen);
			Assert.Contains("[ad] rewarded video", run.Tap("button Button_Round", 2));
			Assert.Contains("label \"+20\"", run.screen);
			Assert.Contains("label \"23\"", run.screen);
			string stats = run.Saved("Stats");
			Assert.Contains("\"diamondsBalance\":23,", stats);
			Assert.Contains("\"nextIncentivizedAdCount\":4,\"nextInterstitialAdCount\":5,\"incenticizedAdsWatched\":1,", stats);
		}
	}

	[Fact]
	public void ToGoButtonShowsTheBalanceOutOf100WhenItCrossesATen()
	{
		string folder = Seed("\"diamondsBalance\":44,\"lastToGoDisplayedAt\":38", Waiting(3000, 0));
		using(GameRun run = new GameRun(folder))
		{
			run.Play();
			run.Round();
			Assert.Contains("label \"45/100\"", run.screen);
			// 46 is in the same ten as the 45 shown.
			run.Tap("button Button_Replay", 2);
			run.Round();
			Assert.Contains("label \"46\"", run.screen);
			Assert.DoesNotContain("/100", run.screen);
		}
		Directory.Delete(folder, true);
	}

	[Fact]
	public void InterstitialFromTheThirdRoundWhenItsCounterRunsOutAndNoVideoIs()
	{
		using(GameRun run = new GameRun())
		{
			run.Play();
			// Round 3 runs the counter out but offers the video; round 4 has none.
			for(int round = 1; round <= 4; round++)
			{
				if(round > 1)
				{
					run.Tap("button Button_Replay", 2);
				}
				Assert.Equal(round == 4, run.Round().Contains("[ad] interstitial"));
			}
			Assert.Contains("\"nextInterstitialAdCount\":5,", run.Saved("Stats"));
		}
	}

	// Rules: which extra button wins (later checks in DetermineExtraButtonType overwrite earlier ones), and the gift's timing.
	[Theory]
	[InlineData("gift due after its wait", "\"scoreRecord\":5", "due", "label \"Free\"")]
	[InlineData("gift never offered beats the video", "\"gamesPlayed\":2,\"nextIncentivizedAdCount\":1", null, "label \"Free\"")]
	[InlineData("first crossing of 100 beats video and gift", "\"gamesPlayed\":2,\"nextIncentivizedAdCount\":1,\"diamondsBalance\":99", null, "sprite New_Character")]
	[InlineData("countdown after its 3-minute interval beats to-go", "\"diamondsBalance\":44,\"lastToGoDisplayedAt\":38", "running", "label \"0:4")]
	public void ExtraButtonAfterOneRound(string rule, string stats, string gift, string shown)
	{
		string folder = Seed(stats, gift == "due" ? Waiting(-1, 60) : gift == "running" ? Waiting(3000, 200) : null);
		using(GameRun run = new GameRun(folder))
		{
			run.Play();
			run.Round();
			Assert.True(run.screen.Contains(shown), rule + "\n" + run.screen);
		}
		Directory.Delete(folder, true);
	}
}

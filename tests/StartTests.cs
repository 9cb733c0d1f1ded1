/*
 * Starts the game in a new folder, waits out loading and checks the first menu: its buttons are
 * present, no best score shows yet, and the like button prints a page URL.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheMenuWithItsButtons()
	{
		using(GameRun run = new GameRun())
		{
			string output = run.Do("wait 2");
			Assert.Contains("button Button_Play", run.screen);
			Assert.Contains("button Button_Characters", run.screen);
			Assert.Contains("button Button_Settings", run.screen);
			Assert.Contains("button Button_Twitter", run.screen);
			Assert.Contains("button Button_Like", run.screen);
			Assert.DoesNotContain("Best", run.screen);
			output = run.Tap("button Button_Like");
			Assert.Contains("[url] https://www.facebook.com/", output);
		}
	}
}

// Stand-in for the UniRate rating prompt: prints the prompt when a logged event may show it.
using System;

public class UniRate
{
	public delegate bool ShouldUniRatePromptForRatingDelegate();

	public string messageTitle;
	public string message;
	public string rateButtonLabel;
	public string cancelButtonLabel;
	public string remindButtonLabel;
	public bool declinedThisVersion;

	public event ShouldUniRatePromptForRatingDelegate ShouldUniRatePromptForRating;

	public static UniRate Instance { get; } = new UniRate();

	public void LogEvent(bool canPromptForRating)
	{
		if (!canPromptForRating || declinedThisVersion)
		{
			return;
		}
		if (ShouldUniRatePromptForRating != null)
		{
			foreach (ShouldUniRatePromptForRatingDelegate allows in ShouldUniRatePromptForRating.GetInvocationList())
			{
				if (!allows())
				{
					return;
				}
			}
		}
		Console.WriteLine("[rate] " + messageTitle + ": " + message);
	}
}

// Stand-in for the UniRate rating prompt: prints the prompt when a logged event may show it.
using System;

public class UniRate
{
	public delegate bool ShouldUniRatePromptForRatingDelegate();

	private static UniRate _instance;

	public string messageTitle = string.Empty;
	public string message = string.Empty;
	public string rateButtonLabel = string.Empty;
	public string cancelButtonLabel = string.Empty;
	public string remindButtonLabel = string.Empty;
	public bool declinedThisVersion;

	public event ShouldUniRatePromptForRatingDelegate ShouldUniRatePromptForRating;

	public static UniRate Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new UniRate();
			}
			return _instance;
		}
	}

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

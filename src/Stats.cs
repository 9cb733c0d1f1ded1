using System;

/// <summary>
/// Player statistics stored as JSON under the key Stats. Each record keeps a ...Previous copy of
/// its value from before the last UpdateRecords, so the game-over menu can tell whether the last
/// score beat it. The session record and skipNextSessionReset start over on every Load.
/// </summary>
public class Stats
{
	private const String _key = "Stats";
	private const String _dayFormat = "yyyy-MM-dd";
	private static Stats _instance;

	// Scores
	public int scoreGame;
	public int scoreLast;
	public int scorePrevious;
	public int scoreTotal;
	public float scoreAverage;
	public int scoreRecord;
	public int scoreRecordPrevious;
	public int scoreDailyRecord;
	public int scoreDailyRecordPrevious;
	public String scoreDailyRecordDay = String.Empty;
	public int scoreSessionRecord;
	public int scoreSessionRecordPrevious;
	public int scoreFailedToReport;

	public int gamesPlayed;
	public int walkedOffBackTotal;

	// Diamonds
	public int diamondsBalance;
	public int diamondsCollectedGame;
	public int diamondsCollectedTotal;
	public int diamondsLostTotal;

	// Ads: games left until the next rewarded video or interstitial may show
	public int nextIncentivizedAdCount = 3;
	public int nextInterstitialAdCount = 3;
	public int incenticizedAdsWatched;
	// Set before anything that sends the app to the background, so coming back keeps the session.
	public Boolean skipNextSessionReset;

	// Game-over extra buttons
	public int lastToGoDisplayedAt;
	public int ignoredUnlockButtons;
	public Boolean unlockButtonNeeded;
	public Boolean facebookButtonNeeded;
	public Boolean rateButtonNeeded;


	public static Stats instance {
		get {
			if (ReferenceEquals(_instance, null))
			{
				_instance = new Stats();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Replaces the singleton; references kept to the old instance go stale.
	/// </summary>
	public void Load()
	{
		SavedData data = SavedData.Load(_key);

		if (data != null)
		{
			try
			{
				_instance = JsonFx.Json.JsonReader.Deserialize<Stats>(data.decryptedData);
			}
			catch (Exception e)
			{
				// Unreadable data falls back to defaults instead of failing.
				UnityEngine.Debug.Log(String.Empty + e);

				_instance = new Stats();
			}
		}
		else
		{
			_instance = new Stats();
		}

		// A new start is a new session.
		_instance.ResetSession();
		_instance.skipNextSessionReset = false;
	}

	public void Save()
	{
		SavedData.Save(this, _key);
	}

	/// <summary>
	/// Replaces the singleton with defaults and saves them.
	/// </summary>
	public void Reset()
	{
		_instance = new Stats();

		_instance.Save();
	}

	/// <summary>
	/// Starts a new session: the session record begins again from zero.
	/// </summary>
	public void ResetSession()
	{
		scoreSessionRecord = 0;
		scoreSessionRecordPrevious = 0;
	}

	/// <summary>
	/// Call after scoreLast is set. Keeps each record from before this round in its ...Previous
	/// field, then raises the record to scoreLast when beaten. The daily record starts over when
	/// the day has changed since it was set.
	/// </summary>
	public void UpdateRecords()
	{
		scoreRecordPrevious = scoreRecord;
		if (scoreLast > scoreRecord)
		{
			scoreRecord = scoreLast;
		}

		String today = DateTime.Now.ToString(_dayFormat);
		if (!today.Equals(scoreDailyRecordDay))
		{
			scoreDailyRecord = 0;
			scoreDailyRecordDay = today;
		}
		scoreDailyRecordPrevious = scoreDailyRecord;
		if (scoreLast > scoreDailyRecord)
		{
			scoreDailyRecord = scoreLast;
		}

		scoreSessionRecordPrevious = scoreSessionRecord;
		if (scoreLast > scoreSessionRecord)
		{
			scoreSessionRecord = scoreLast;
		}
	}

	/// <summary>
	/// Call once per finished game, after gamesPlayed is counted and scoreLast is set: adds the
	/// score to the total (the landings achievement reads it) and updates the average per game.
	/// </summary>
	public void UpdateAverage()
	{
		scoreTotal += scoreLast;

		if (gamesPlayed > 0)
		{
			scoreAverage = (float)scoreTotal / (float)gamesPlayed;
		}
	}
}

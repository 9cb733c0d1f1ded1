/*
 * Gates interstitial and rewarded ads behind counters in Stats, and supplies UniRate's prompt
 * texts and prompt check. Neither ad type shows until gamesPlayed reaches 3. After that, an ad
 * shows only when its next-ad counter is zero or below and Heyzap reports an ad ready. The ad
 * itself goes through GalriTraUtils.THIS, and the return value says whether its ad was loaded. For
 * rewarded ads, HandleIncentivizedAdDisplay takes Heyzap's display states; on completion it resets
 * both counters, saves Stats, records the time for a two-second cooldown and raises the success
 * event, and on failure it raises the failure event.
 */
using UnityEngine;
using System;

public class AdsManager
{
	public delegate	void				AdsManagerHandler();
	const int INTERSTITIALS_START_AFTER_GAME				= 3; // no ads before this many games have been played

	public bool							bannersActive;

	private bool						_uniRatePromptAllowed;

	/// <summary>
	/// Holds DateTime.MinValue until a rewarded ad completes, so until then the two-second cooldown
	/// in IncentivizedAdAvailable always passes.
	/// </summary>
	private DateTime					_lastIncentivizedAdTime;

	private static AdsManager			_instance;
	public static AdsManager			instance {
		get {
			if (_instance == null) {
				_instance = new AdsManager();
			}
			
			return _instance;
		}
	}

	public event AdsManagerHandler		IncentivizedAdSuccess;
	public event AdsManagerHandler		IncentivizedAdFailed;
	
	public AdsManager()
	{
	}
	
	public void Init()
	{
		Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);

		// init unirate
		UniRate.Instance.messageTitle		= TextManager.GetInstance().GetText("RATE_TITLE"); 
		UniRate.Instance.message			= TextManager.GetInstance().GetText("RATE_MESSAGE"); 
		UniRate.Instance.rateButtonLabel	= TextManager.GetInstance().GetText("RATE_BUTTON_RATE_SHORT"); 
		UniRate.Instance.cancelButtonLabel	= TextManager.GetInstance().GetText("RATE_BUTTON_CANCEL_SHORT"); 
		UniRate.Instance.remindButtonLabel	= TextManager.GetInstance().GetText("RATE_BUTTON_LATER_SHORT"); 
	}
	
	public void CreateBanner()
	{
	}
	
	public void DestroyBanner()
	{
	}
	
	public bool ShowInterstitial()
	{
		if (Stats.instance.gamesPlayed < INTERSTITIALS_START_AFTER_GAME){
			return false;
		}

		bool retVal = false;
		if (Stats.instance.nextInterstitialAdCount <= 0 && Heyzap.HZInterstitialAd.IsAvailable())
		{
			Stats.instance.skipNextSessionReset		= true;

			if(GalriTraUtils.THIS.isFullLoaded) {
				GalriTraUtils.THIS.ShowAdsInterstitial();
			}

			Debug.LogError("------------ Show Full");

			// True only when GalriTraUtils.THIS had a full ad loaded; Heyzap availability alone is
			// not enough to make this true.
			retVal = GalriTraUtils.THIS.isFullLoaded;

			// The counter still resets to 5 when isFullLoaded is false and nothing is shown.
			Stats.instance.nextInterstitialAdCount = 5;
		}

		return retVal;
	}
	
	public void FetchIncentivizedAd()
	{
		//Load the ad
		Heyzap.HZIncentivizedAd.Fetch();
	}
	
	public bool IncentivizedAdAvailable()
	{
		if (Stats.instance.gamesPlayed < INTERSTITIALS_START_AFTER_GAME){
			return false;
		}
		
		if (Stats.instance.nextIncentivizedAdCount <= 0)
		{
			// Within two seconds of a completed rewarded ad the counter goes back to 1, so this
			// method and ShowIncentivizedAd refuse until the counter is at zero or below again.
			if ((DateTime.Now - _lastIncentivizedAdTime).TotalSeconds < 2)
			{
				Stats.instance.nextIncentivizedAdCount	= 1;
				Debug.Log("Wait longer!");
				return false;
			}

			return Heyzap.HZIncentivizedAd.IsAvailable();
		}
		
		return false;
	}
	
	public bool ShowIncentivizedAd()
	{
		if (Stats.instance.gamesPlayed < INTERSTITIALS_START_AFTER_GAME){
			return false;
		}

		bool retVal = false;
		if (Stats.instance.nextIncentivizedAdCount <= 0 && Heyzap.HZIncentivizedAd.IsAvailable())
		{
			Stats.instance.skipNextSessionReset		= true;

			if(GalriTraUtils.THIS.isVideoLoaded) {
				GalriTraUtils.THIS.CallShowVideoReward();
			}
			
			Debug.LogError("------------ Show Video");

			retVal = GalriTraUtils.THIS.isVideoLoaded;

			// This is registered even when no video was loaded and nothing was shown.
			Heyzap.HZIncentivizedAd.SetDisplayListener(HandleIncentivizedAdDisplay);
		}

		return retVal;
	}

	/// <summary>
	/// States are matched as exact strings: "failed" and "incentivized_result_incomplete" raise
	/// IncentivizedAdFailed, "incentivized_result_complete" grants the reward, and any other state
	/// does nothing.
	/// </summary>
	void HandleIncentivizedAdDisplay(string adState, string adTag)
	{
		if (adState.Equals("failed"))
		{
			if (IncentivizedAdFailed != null)
			{
				IncentivizedAdFailed();
			}
		}
		
		//Reward user!
		if (adState.Equals("incentivized_result_complete"))
		{
			Stats.instance.nextIncentivizedAdCount = 4;
			Stats.instance.nextInterstitialAdCount = 5;
			
			Stats.instance.incenticizedAdsWatched++;
			Stats.instance.Save();
			
			_lastIncentivizedAdTime		= DateTime.Now;

			if (IncentivizedAdSuccess != null)
			{
				IncentivizedAdSuccess ();
			}
		}
		
		//No reward
		if (adState.Equals("incentivized_result_incomplete"))
		{
			if (IncentivizedAdFailed != null)
			{
				IncentivizedAdFailed ();
			}
		}
		
	}
	
	// UNIRATE
	
	bool ShouldUniRatePromptForRating ()
	{
		return _uniRatePromptAllowed;
	}
	
	public  bool uniRatePromptAllowed {
		get { return _uniRatePromptAllowed; }
		set { _uniRatePromptAllowed = value; }
	}
	
	public bool UserDeclinedToRate ()
	{
		return UniRate.Instance.declinedThisVersion;
	}
	
	public void LogUniRateEvent ()
	{
		UniRate.Instance.LogEvent (true);
	}
	
	/// <summary>
	/// Init runs only when no shared instance exists, and then it runs on the newly created shared
	/// instance, not on this object; the UniRate check is hooked to this object.
	/// </summary>
	public void OnEnable ()
	{
		if(_instance == null) {
			instance.Init();
		}

		UniRate.Instance.ShouldUniRatePromptForRating += new UniRate.ShouldUniRatePromptForRatingDelegate (ShouldUniRatePromptForRating);
		Debug.LogError("----------- init ads");
	}
	
	public void OnDisable ()
	{
		UniRate.Instance.ShouldUniRatePromptForRating -= new UniRate.ShouldUniRatePromptForRatingDelegate (ShouldUniRatePromptForRating);
	}
}

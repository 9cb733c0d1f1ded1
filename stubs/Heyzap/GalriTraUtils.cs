// Stand-in for the GalriTraUtils ads MonoBehaviour: ads are always loaded; a rewarded video completes on the next frame.
using System;
using UnityEngine;

public class GalriTraUtils : MonoBehaviour
{
	public static GalriTraUtils THIS;

	public bool isFullLoaded = true;
	public bool isVideoLoaded = true;

	public event Action acVideoRewarded;

	private bool _videoShowing;

	private void Awake()
	{
		THIS = this;
	}

	private void Update()
	{
		if (_videoShowing)
		{
			_videoShowing = false;
			if (acVideoRewarded != null)
			{
				acVideoRewarded();
			}
			Heyzap.HZIncentivizedAd.TellListener("incentivized_result_complete");
		}
	}

	public void ShowAdsInterstitial()
	{
		Console.WriteLine("[ad] interstitial");
	}

	public void CallShowVideoReward()
	{
		Console.WriteLine("[ad] rewarded video");
		_videoShowing = true;
	}
}

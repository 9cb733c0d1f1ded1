// Stand-in for the Heyzap SDK's HZInterstitialAd: an interstitial is always loaded.
namespace Heyzap
{
	public class HZInterstitialAd
	{
		public static bool IsAvailable()
		{
			return true;
		}
	}
}

// Stand-in for the Heyzap SDK's HZIncentivizedAd: a rewarded video is always loaded; GalriTraUtils reports how it ended.
namespace Heyzap
{
	public class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		private static AdDisplayListener _listener;

		public static void Fetch()
		{
		}

		public static bool IsAvailable()
		{
			return true;
		}

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			_listener = listener;
		}

		internal static void TellListener(string state)
		{
			if (_listener != null)
			{
				_listener(state, "default");
			}
		}
	}
}

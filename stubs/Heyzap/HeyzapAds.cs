// Stand-in for the Heyzap SDK's HeyzapAds: starting the ad service and its test suite.
using System;

namespace Heyzap
{
	public class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int options)
		{
		}

		public static void ShowMediationTestSuite()
		{
			Console.WriteLine("[ad] mediation test suite");
		}
	}
}

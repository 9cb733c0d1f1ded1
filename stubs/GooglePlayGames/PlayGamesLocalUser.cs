// Stand-in for Google Play Games' local user: signed in only when the environment variable SWING_SIGNED_IN is 1.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		private bool _authenticated;

		public void Authenticate(Action<bool> callback)
		{
			_authenticated = Environment.GetEnvironmentVariable("SWING_SIGNED_IN") == "1";
			Console.WriteLine(_authenticated ? "[social] signed in as " + userName : "[social] sign-in failed: no account");
			if (callback != null)
			{
				callback(_authenticated);
			}
		}

		public bool authenticated { get { return _authenticated; } }
		public string userName { get { return "Player"; } }
		public string id { get { return "local_player"; } }
		public bool isFriend { get { return false; } }
	}
}

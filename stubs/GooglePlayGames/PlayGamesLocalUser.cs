// Stand-in for Google Play Games' local user: signed in only when the environment variable SWING_SIGNED_IN is 1; the answer comes half a second later, as after a sign-in screen.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		private const float _signInTime = 0.5f;

		private bool _authenticated;

		public void Authenticate(Action<bool> callback)
		{
			SignInScreen screen = new GameObject("PlayGamesSignIn").AddComponent<SignInScreen>();
			screen.user = this;
			screen.callback = callback;
		}

		private void Answer(Action<bool> callback)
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

		// Counts the frames' time, then answers once and goes away.
		private class SignInScreen : MonoBehaviour
		{
			public PlayGamesLocalUser user;
			public Action<bool> callback;
			private float _time;

			private void Update()
			{
				_time += Time.deltaTime;
				if (_time >= _signInTime)
				{
					Destroy(gameObject);
					user.Answer(callback);
				}
			}
		}
	}
}

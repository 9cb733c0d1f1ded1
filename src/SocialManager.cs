using UnityEngine;

/// <summary>
/// Signs the player in through Social.localUser and shares a message with a screenshot through
/// the platform's share sheet. A share runs Taking_Screenshot, then Sharing, then back to Idle,
/// with the progress indicator on the transition stage meanwhile.
/// </summary>
public class SocialManager
{
	public enum States
	{
		Idle,
		Taking_Screenshot,
		Sharing
	}

	// The engine writes a screenshot at the end of a frame, so the share waits a little for the file.
	private const float _screenshotWaitTime = 0.5f;
	private const float _indicatorFadeTime = 0.25f;

	private static SocialManager _instance;

	private States _state = States.Idle;
	private float _progress;
	private string _message;
	private string _fileName;
	private SharingProgressIndicator _indicator;

	public static SocialManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new SocialManager();
			}
			return _instance;
		}
	}

	public States state
	{
		get { return _state; }
	}

	public bool IsLoggedIn()
	{
		return Social.localUser.authenticated;
	}

	public void LogIn()
	{
		Social.localUser.Authenticate((success) =>
		{
			Debug.Log("Social log in " + (success ? "succeeded" : "failed"));
		});
	}

	/// <summary>
	/// Always takes a new screenshot (the one mode there is). Ignored while another share is running.
	/// </summary>
	public void Share(string message, string fileName, SocialManagerMode mode)
	{
		if(_state != States.Idle)
		{
			return;
		}

		_message = message;
		_fileName = fileName;
		_progress = 0.0f;

		Application.CaptureScreenshot(_fileName);

		_indicator = new SharingProgressIndicator();
		SwingGameMain.stageTransition.AddChild(_indicator);

		_state = States.Taking_Screenshot;
	}

	public void Update(float time)
	{
		switch(_state)
		{
		case States.Taking_Screenshot:
			_progress += time;
			_indicator.alpha = Mathf.Clamp01(_progress / _indicatorFadeTime);
			if(_progress >= _screenshotWaitTime)
			{
				SendShareIntent();
				_progress = 0.0f;
				_state = States.Sharing;
			}
			break;

		case States.Sharing:
			// The share sheet is the platform's; the indicator fades out behind it.
			_progress += time;
			_indicator.alpha = 1.0f - Mathf.Clamp01(_progress / _indicatorFadeTime);
			if(_progress >= _indicatorFadeTime)
			{
				_indicator.RemoveFromContainer();
				_indicator = null;
				_state = States.Idle;
			}
			break;
		}
	}

	/// <summary>
	/// The plain Android way: an ACTION_SEND intent carrying the text and the picture, opened
	/// through a chooser from Unity's activity.
	/// </summary>
	private void SendShareIntent()
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
		intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
		intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", _message);
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + Application.persistentDataPath + "/" + _fileName);
		intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uri);
		intent.Call<AndroidJavaObject>("setType", "image/png");

		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, TextManager.GetInstance().GetText("SHARE"));
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("startActivity", chooser);
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Start class: sets up Futile, the stages, shaders and singletons, opens the loading page and
/// runs page transitions, the message bar, flashes and delayed sounds every frame.
/// </summary>
public class SwingGameMain : MonoBehaviour
{
	public static SwingGameMain instance;

	// Delta time of the current frame.
	public static float time;

	// Pages go on stageGame, menus and dialogs on stageGui, covers, flashes and the message bar
	// on stageTransition.
	public static FStage stageGame;
	public static FStage stageGui;
	public static FStage stageTransition;

	public static FShader linearDodgeShader;
	public FShader solidShader;

	private Page _currentPage;
	private Transition _transition;
	private List<Flash> _flashes = new List<Flash>();

	void Start()
	{
		instance = this;

		Futile.instance.Init(Screen.width, Screen.height);

		stageGame = new FStage("Game");
		Futile.AddStage(stageGame);
		stageGui = new FStage("Gui");
		Futile.AddStage(stageGui);
		stageTransition = new FStage("Transition");
		Futile.AddStage(stageTransition);

		solidShader = FShader.Solid;
		linearDodgeShader = FShader.Additive;

		// Nothing else loads these, and the loading page reads the language before its own loads.
		Settings.instance.Load();
		FreeGiftManager.instance.Load();

		ScoresAndAchievementsManager.instance.Start();

		// OnEnable alone never reaches Init once the instance exists.
		AdsManager.instance.Init();
		AdsManager.instance.OnEnable();

		// Creates the cross-sell object that SetAllowAd talks to.
		TelbetorCrossSell.Show();

		GoToPage(PageTypes.LoadingPage);
	}

	/// <summary>
	/// Ignored while a transition runs or when the page is already showing, since the loading page
	/// asks for the game page on every update until it is removed.
	/// </summary>
	public void GoToPage(PageTypes pageType)
	{
		if(_transition != null || (_currentPage != null && _currentPage.type == pageType))
		{
			return;
		}

		Page page = null;
		switch(pageType)
		{
		case PageTypes.LoadingPage:
			page = new LoadingPage();
			break;
		case PageTypes.GamePage:
			page = new PageGame();
			break;
		}

		if(_currentPage == null)
		{
			_transition = new TransitionInstant(null, page);
		}
		else
		{
			_transition = new TransitionCrossFade(_currentPage, page, Color.black);
		}
		_transition.addToStage = stageGame;
		stageTransition.AddChild(_transition);
		_currentPage = page;
	}

	void Update()
	{
		time = Time.deltaTime;

		if(_transition != null)
		{
			_transition.Update(time);
			if(_transition.done)
			{
				_transition.RemoveFromContainer();
				_transition = null;
			}
		}

		// The bar is built from the atlas and fonts that the loading page loads.
		if(_currentPage != null && _currentPage.type != PageTypes.LoadingPage)
		{
			MessageBar.instance.Update(time);
		}

		for(int i = _flashes.Count - 1; i >= 0; i--)
		{
			Flash flash = _flashes[i];
			flash.Update(time);
			if(flash.obsolete)
			{
				flash.RemoveFromContainer();
				_flashes.RemoveAt(i);
			}
		}

		SoundPlayer.instance.Update(time);
	}

	public void Flash()
	{
		Flash flash = new Flash();
		stageTransition.AddChild(flash);
		_flashes.Add(flash);
	}

	public void OpenFacebookPageTelbetor()
	{
		Application.OpenURL("https://www.facebook.com/examplepublisher");
	}

	public void OpenFacebookPageJalneRen()
	{
		Application.OpenURL("https://www.facebook.com/exampledeveloper");
	}

	/// <summary>
	/// Leaving the app ends the session, except when the game itself sent the player away (sharing).
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if(paused)
		{
			if(Stats.instance.skipNextSessionReset)
			{
				Stats.instance.skipNextSessionReset = false;
			}
			else
			{
				Stats.instance.ResetSession();
			}
		}
		Stats.instance.Save();
	}
}

/*
 * Runs the game screen as a state machine of Idle, Starting, Playing, Ending, GameOver, Sharing
 * and GoHome. Button events and per-frame polling in HandleUpdate fire events whose handlers do
 * the work and assign the next state. Starting and GoHome fade a black cover in and out and swap
 * content at the halfway point, Playing forwards touches to Game and watches for its game over,
 * and Ending waits one second before the game-over menu opens. The single _dialog field gates
 * modal UI: while it is set, no second dialog opens, most menu actions are ignored and Game stops
 * updating. The score and diamond labels count toward the values in Stats a step per frame.
 */
using UnityEngine;

public class PageGame : Page, FCapturedTouchableInterface, FSingleTouchableInterface
{
	#region ENUMS
	/// <summary>
	/// Integer state codes used with _stateMachine.state; nrOfStates is the state count handed to
	/// StateMachine in the constructor.
	/// </summary>
	private class GamePageStates
	{
		public const int Idle = 0;
		public const int Starting = 1;
		public const int Playing = 2;
		public const int GameOver = 4;
		public const int Ending = 5;
		public const int GoHome = 6;
		public const int Sharing = 7;
		public const int nrOfStates = 8;
	}
	
	/// <summary>
	/// Event codes for HandleEvent; nrOfEvents is the event count handed to StateMachine in the
	/// constructor.
	/// </summary>
	private class GamePageEvents
	{
		public const int Touch = 0;
		public const int Done = 1;
		public const int Game_Over = 2;
		public const int Share = 3;
		public const int Replay = 4;
		public const int Home = 5;
		public const int nrOfEvents = 6;
	}
	#endregion
	
	#region FUNCTIONS
	public PageGame() : base(PageTypes.GamePage)
	{
		// make sure singletons are available
		if(GameObject.FindObjectOfType<GalriTraUtils>() == null) {
			GameObject singletons = new GameObject("Singletons");
			singletons.AddComponent<GalriTraUtils>();
			GameObject.Instantiate(singletons);
		}
		
		// Each handler is keyed by an event plus the state it arrives in, and the handlers
		// themselves assign the new state, as the arrow comments show.
		_stateMachine = new StateMachine(GamePageStates.nrOfStates, GamePageEvents.nrOfEvents);
		_stateMachine.AddEventHandler(GamePageEvents.Touch, GamePageStates.Idle, IdleToStarting); // Idle > Starting
		_stateMachine.AddEventHandler(GamePageEvents.Done, GamePageStates.Starting, StartingToPlaying); // Starting > Playing
		_stateMachine.AddEventHandler(GamePageEvents.Game_Over, GamePageStates.Playing, PlayingToEnding); // Playing > Ending
		_stateMachine.AddEventHandler(GamePageEvents.Replay, GamePageStates.GameOver, GameOverToStarting); // Game_Over > Starting
		_stateMachine.AddEventHandler(GamePageEvents.Home, GamePageStates.GameOver, GameOverToGoHome); // Game_Over > GoHome
		_stateMachine.AddEventHandler(GamePageEvents.Done, GamePageStates.Ending, EndingToGameOver); // Ending > Game_Over
		_stateMachine.AddEventHandler(GamePageEvents.Share, GamePageStates.GameOver, GameOverToSharing); // Game_Over > Sharing
		_stateMachine.AddEventHandler(GamePageEvents.Done, GamePageStates.Sharing, SharingToGameOver); // Sharing > Game_Over
		_stateMachine.AddEventHandler(GamePageEvents.Done, GamePageStates.GoHome, GoHomeToIdle); // GoHome > Idle
		
		_background = new Background();
		AddChild(_background);
		
		_game = new Game();
		AddChild(_game);
		
		_labelScore = new FLabel("Font_Score", "0");
		_labelScore.color = RXColor.GetColorFromHex(0x493432);
		_labelScore.x = 0.0f;
		// Centred horizontally near the top: half the screen height, minus half the label's
		// height, minus six spacing units.
		_labelScore.y = Futile.screen.halfHeight - _labelScore.textRect.height * 0.5f - Defines.GUI_SPACING * 6.0f;
		AddChild(_labelScore);
		
		_diamondsSpacer = new FSpacer(FSpacerType.Horizontal, false);
		_diamondsSpacer.spacing = 2.0f;
		
		FSprite diamondIcon = new FSprite("Diamond");
		diamondIcon.y = 2.0f;
		diamondIcon.scale = 0.7f;
		_diamondsSpacer.AddChild(diamondIcon);
		
		_labelDiamonds = new FLabel("Font", string.Empty + Stats.instance.diamondsBalance.ToString("#,##0"));
		_displayedDiamondBalance = Stats.instance.diamondsBalance;
		_labelDiamonds.color = RXColor.GetColorFromHex(0x493432);
		_diamondsSpacer.AddChild(_labelDiamonds);
		
		// The diamond counter starts invisible and fades to full alpha over 0.3 s after a 1 s
		// delay.
		_diamondsSpacer.alpha = 0.0f;
		_diamondsSpacer.UpdatePositions();
		SwingGameMain.stageGui.AddChild(_diamondsSpacer);
		Go.to(_diamondsSpacer, 0.3f, new TweenConfig().setDelay(1.0f).floatProp("alpha", 1.0f));
		
		// Placed after UpdatePositions so its size is known, anchored to the top-right corner with
		// a margin of three spacing units.
		_diamondsSpacer.x = Futile.screen.halfWidth - _diamondsSpacer.width * 0.5f - Defines.GUI_SPACING * 3.0f;
		_diamondsSpacer.y = Futile.screen.halfHeight - _diamondsSpacer.height * 0.5f - Defines.GUI_SPACING * 3.0f;
		
		// The black cover is 10% larger than the screen so its edges stay off screen. It is added
		// to the transition stage when Starting or GoHome begins and removed when each one
		// finishes.
		_cover = new FSprite("Blank");
		_cover.color = Color.black;
		_cover.width = Futile.screen.width * 1.1f;
		_cover.height = Futile.screen.height * 1.1f;
		
		Stats.instance.scoreLast = 0;
		
		CreateMenu();
		CreateGameOverMenu();
		
		// The game stage stays hidden until the Starting fade reaches its midpoint, which sets it
		// back to 1.
		SwingGameMain.stageGame.alpha = 0.0f;

		// Finishing a rewarded video hands the gift to the game-over menu.
		GalriTraUtils.THIS.acVideoRewarded += delegate() {
			_gameOverMenu.GiveVideoGift();
		};

		AdsManager.instance.IncentivizedAdFailed += new AdsManager.AdsManagerHandler(delegate {
		});
		Debug.LogError("------------- zo day coi");
	}
	
	private void CreateMenu()
	{
		_menu = new Menu();
		_menu.Setup();
		
		_menu.CharactersPressed += delegate
		{
			// Every dialog opener follows the same order: check that _dialog is free, call
			// PrepDialogOpen, create the dialog, show it, add it to the GUI stage and subscribe
			// HandleDialogClosed, which undoes all of it.
			if(_dialog == null)
			{
				PrepDialogOpen();
				_dialog = new DialogCharacters();
				_dialog.Show(DialogAnimations.GrowShrinkAlpha);
				SwingGameMain.stageGui.AddChild(_dialog);
				_dialog.DialogClosed += HandleDialogClosed;
			}
		};
		_menu.SettingsPressed += delegate(float downTime) {
			if(_dialog == null)
			{
				PrepDialogOpen();
				// downTime is forced to zero, so the comparison below is always false.
				downTime = 0f;
				_dialog = new DialogSettings(downTime >= 15f);
				_dialog.Show(DialogAnimations.GrowShrinkAlpha);
				SwingGameMain.stageGui.AddChild(_dialog);
				_dialog.DialogClosed += HandleDialogClosed;
			}
		};
		_menu.PlayPressed += delegate
		{
			// Play only starts a game from Idle with no dialog up; Touch is the event registered
			// for Idle to Starting.
			if(_stateMachine.state == GamePageStates.Idle && _dialog == null)
			{
				_stateMachine.HandleEvent(GamePageEvents.Touch);
			}
		};
		_menu.RatePressed += delegate
		{
			RateGame();
		};
		_menu.LikePressed += delegate
		{
			SwingGameMain.instance.OpenFacebookPageTelbetor();
		};
	}
	
	private void CreateGameOverMenu()
	{
		_gameOverMenu = new GameOverMenu();
		_gameOverMenu.GameOverMenuClosed += delegate {
			_gameOverMenu.RemoveFromContainer();
		};
		_gameOverMenu.ReplayPressed += delegate {
			if(_dialog == null)
			{
				_stateMachine.HandleEvent(GamePageEvents.Replay);
			}
		};
		_gameOverMenu.WatchVideoPressed += delegate
		{
			if(_dialog == null)
			{
				AdsManager.instance.ShowIncentivizedAd();
			}
		};
		_gameOverMenu.HomePressed += delegate
		{
			if(_dialog == null)
			{
				_stateMachine.HandleEvent(GamePageEvents.Home);
			}
		};
		_gameOverMenu.CharactersPressed += delegate
		{
			if(_dialog == null)
			{
				PrepDialogOpen();
				_dialog = new DialogCharacters();
				_dialog.Show(DialogAnimations.GrowShrinkAlpha);
				SwingGameMain.stageGui.AddChild(_dialog);
				_dialog.DialogClosed += HandleDialogClosed;
			}
		};
		_gameOverMenu.FacebookPressed += delegate
		{
			SwingGameMain.instance.OpenFacebookPageTelbetor();
		};
		_gameOverMenu.RatePressed += delegate
		{
			RateGame();
		};
		_gameOverMenu.LeaderboardsPressed += delegate
		{
			ScoresAndAchievementsManager.instance.ShowLeaderboard(Leaderboards.Best_Score);
		};
		_gameOverMenu.AchievementsPressed += delegate
		{
			// With a connected scores service the platform achievements screen opens; otherwise
			// the local DialogAchievements is shown.
			if(ScoresAndAchievementsManager.instance.connected)
			{
				ScoresAndAchievementsManager.instance.ShowAchievements();
			}
			else
			{
				if(_dialog == null)
				{
					PrepDialogOpen();
					_dialog = new DialogAchievements();
					_dialog.Show(DialogAnimations.GrowShrinkAlpha);
					SwingGameMain.stageGui.AddChild(_dialog);
					_dialog.DialogClosed += HandleDialogClosed;
				}
			}
		};
		_gameOverMenu.SharePressed += delegate
		{						
			if(_dialog == null)
			{
				// When the player is not logged in, this press only calls LogIn and sends no Share
				// event.
				if(SocialManager.instance.IsLoggedIn())
				{
					Debug.Log("###");
					_stateMachine.HandleEvent(GamePageEvents.Share);
				}
				else
				{
					Debug.Log("!!!");
					SocialManager.instance.LogIn();
				}
			}
		};
	}
	
	/// <summary>
	/// Opened by the game-over menu's unlock button, it charges DIAMONDS_PER_CHARACTER as the
	/// dialog opens, clamps the balance at 0 and saves. lastToGoDisplayedAt is set to the new
	/// balance so the ToGo tens check restarts from there. ignoredUnlockButtons returns to 0
	/// because the offer was taken.
	/// </summary>
	public void GameOverMenuUnlockPressed()
	{
		if(_dialog == null)
		{
			PrepDialogOpen();
			_gameOverMenu.PrepForUnlocking();
			_dialog = new DialogUnlock();
			_dialog.Show(DialogAnimations.SlideUp);
			SwingGameMain.stageGui.AddChild(_dialog);
			_dialog.DialogClosed += HandleDialogClosed;
			Stats.instance.diamondsBalance -= Defines.DIAMONDS_PER_CHARACTER;
			if(Stats.instance.diamondsBalance < 0)
			{
				Stats.instance.diamondsBalance = 0;
			}
			Stats.instance.lastToGoDisplayedAt = Stats.instance.diamondsBalance;
			Stats.instance.ignoredUnlockButtons = 0;
			Stats.instance.Save();
		}
	}
	
	void RateGame()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.swing.addictive");
	}
	
	/// <summary>
	/// Chooses the one extra button for the game-over menu, with later checks overwriting earlier
	/// ones: ToGo, NextFreeGift, WatchVideo, FreeGift, then Unlock. Facebook and Rate only fill a
	/// slot left empty. It also clears unlockButtonNeeded and saves Stats.
	/// </summary>
	GameOverExtraButtons DetermineExtraButtonType()
	{
		GameOverExtraButtons type = GameOverExtraButtons.None;
		
		FreeGiftManager.instance.Update();
		
		if(	Stats.instance.diamondsBalance > 0 &&
			Stats.instance.diamondsBalance < Defines.DIAMONDS_PER_CHARACTER &&
			CharacterData.instance.CountUnlockedCharacters() < CharacterData.instance.CountUnlockableCharacters()
		  )
		{
			// ToGo shows only when the tens digit of the balance has risen since it was last
			// shown. With lastToGoDisplayedAt at 14 and a balance of 23, 1 < 2, so ToGo is picked;
			// an equal or lower tens digit picks nothing.
			int lastShownTens = (int)(Stats.instance.lastToGoDisplayedAt * 0.1f);
			int balanceTens = (int)(Stats.instance.diamondsBalance * 0.1f);
			if(lastShownTens != balanceTens)
			{
				if(lastShownTens < balanceTens)
				{
					_gameOverMenu.UpdateToGoText();
					type = GameOverExtraButtons.ToGo;
				}
			}
		}	
		if(FreeGiftManager.instance.ShouldTimeBeDisplayed())
		{
			type = GameOverExtraButtons.NextFreeGift;
		}
		if(AdsManager.instance.IncentivizedAdAvailable())
		{
			type = GameOverExtraButtons.WatchVideo;
		}
		// A gift whose wait has run out (ReadyForOpening) is offered like the first one.
		if((FreeGiftManager.instance.state == FreeGiftStates.None || FreeGiftManager.instance.state == FreeGiftStates.ReadyForOpening) && Stats.instance.scoreRecord > 0)
		{
			// A free gift overrides the earlier choices, except that a gift already offered does
			// not displace the rewarded video.
			if(type == GameOverExtraButtons.WatchVideo)
			{
				if(FreeGiftManager.instance.currentGiftHasBeenOffered == false)
				{
					type = GameOverExtraButtons.FreeGift;
				}
			}
			else
			{
				type = GameOverExtraButtons.FreeGift;
			}
		}
		// Unlock fills an empty slot whenever the balance covers a character and at least one is
		// left to unlock.
		if(type == GameOverExtraButtons.None &&
			Stats.instance.diamondsBalance >= Defines.DIAMONDS_PER_CHARACTER &&
			CharacterData.instance.CountCharactersLeftToUnlock() > 0)
		{
			type = GameOverExtraButtons.Unlock;
		}
		// Unlock also overrides any choice when this game's diamonds carried the balance across
		// the price, or when the flag asks for it. For example, with a price of 100, a balance of
		// 105 and 12 collected this game, 105 - 12 = 93 < 100, so Unlock wins.
		if(Stats.instance.diamondsBalance >= Defines.DIAMONDS_PER_CHARACTER)
		{
			if(Stats.instance.diamondsBalance - Stats.instance.diamondsCollectedGame < Defines.DIAMONDS_PER_CHARACTER || Stats.instance.unlockButtonNeeded)
			{
				if(CharacterData.instance.CountCharactersLeftToUnlock() > 0)
				{
					type = GameOverExtraButtons.Unlock;
				}
			}
		}
		Stats.instance.unlockButtonNeeded = false;
		Stats.instance.Save();
		
		// gamesPlayed was already incremented in PlayingToEnding, so these fire on games 17, 34
		// and so on, and 27, 54 and so on. The flags stay set until an empty slot lets them show.
		if(Stats.instance.gamesPlayed % 17 == 0)
		{
			Stats.instance.facebookButtonNeeded = true;
		}
		if(Stats.instance.gamesPlayed % 27 == 0)
		{
			if(AdsManager.instance.UserDeclinedToRate() == false)
			{
				Stats.instance.rateButtonNeeded = true;
			}
		}
		if(type == GameOverExtraButtons.None)
		{
			// If both flags are set, Facebook is replaced by Rate and both flags are cleared in
			// this same call.
			if(Stats.instance.facebookButtonNeeded)
			{
				type = GameOverExtraButtons.Facebook;
				Stats.instance.facebookButtonNeeded = false;
				Stats.instance.Save();
			}
			if(Stats.instance.rateButtonNeeded)
			{
				type = GameOverExtraButtons.Rate;
				Stats.instance.rateButtonNeeded = false;
				Stats.instance.Save();
			}
		}
		
		return type;
	}
	
	public override void Start()
	{
		// Each time the page is shown it returns to Idle with the main menu on screen.
		_stateMachine.state = GamePageStates.Idle;
		_progress = 0.0f;
		_background.Reset(0);
		SwingGameMain.stageGui.AddChild(_menu);
		base.Start();
	}
	
	public override void Begin()
	{	
		base.Begin();
	}
	
	public override void Destroy()
	{
		base.Destroy();
	}

	public override void HandleAddedToStage()
	{
		// Touch registration follows stage membership, so touches reach this page only while it is
		// on stage.
		Futile.touchManager.AddSingleTouchTarget(this);
		base.HandleAddedToStage();
	}
	
	public override void HandleRemovedFromStage()
	{
		Futile.touchManager.RemoveSingleTouchTarget(this);
		base.HandleRemovedFromStage();
	}
	
	/// <summary>
	/// Paired with HandleDialogClosed: there is no rating prompt and no banner while a dialog is
	/// open.
	/// </summary>
	void PrepDialogOpen()
	{				
		AdsManager.instance.uniRatePromptAllowed = false;
		AdsManager.instance.DestroyBanner();
	}
	
	/// <summary>
	/// Dialogs are matched by dialogId. _dialog must be cleared before the unlock dialog is
	/// reopened, because GameOverMenuUnlockPressed does nothing while _dialog is set.
	/// </summary>
	void HandleDialogClosed(Dialog dialog)
	{
		AdsManager.instance.uniRatePromptAllowed = true;
		AdsManager.instance.CreateBanner();
		// Dialogs are identified by type name. Closing the unlock dialog also unsubscribes the
		// unlock button that EndingToGameOver subscribes on each game over.
		if(dialog.dialogId.Equals(typeof(DialogUnlock).ToString()))
		{
			_gameOverMenu.EndUnlocking();
			_gameOverMenu.UnlockPressed -= GameOverMenuUnlockPressed;
			_gameOverMenu.RemoveExtraButton();
		}
		bool openUnlockDialogAgain = false;
		if(dialog.dialogId.Equals(typeof(DialogUnlockUpsell).ToString()))
		{
			// The upsell's Unlock button only chains to the unlock dialog if the balance still
			// covers a character and one is left to unlock.
			if(dialog.lastPressedButtonData.Equals("Unlock") && Stats.instance.diamondsBalance >= Defines.DIAMONDS_PER_CHARACTER && CharacterData.instance.CountCharactersLeftToUnlock() > 0)
			{
				openUnlockDialogAgain = true;
			}
		}
		_dialog.DialogClosed -= HandleDialogClosed;
		_dialog.RemoveFromContainer();
		_dialog = null;
		if(openUnlockDialogAgain)
		{
			GameOverMenuUnlockPressed();
		}
	}
	#endregion
	
	#region ACTIONS FROM HANDLER
	private void IdleToStarting() // Idle > Starting
	{
		TelbetorCrossSell.SetAllowAd(false);
		StartNewGame();
	}

	/// <summary>
	/// Ends the Starting fade: removes the cover, suppresses the rating prompt during play, creates
	/// a banner if none is active and starts a rewarded-ad fetch before play begins.
	/// </summary>
	private void StartingToPlaying() // Starting > Playing
	{
		_cover.RemoveFromContainer();
		AdsManager.instance.uniRatePromptAllowed = false;
		if(!AdsManager.instance.bannersActive)
		{
			AdsManager.instance.CreateBanner();
		}
	
		AdsManager.instance.FetchIncentivizedAd();
		_stateMachine.state = GamePageStates.Playing;
		_progress = 0.0f;
	}
	
	private void PlayingToEnding() // Playing > Ending
	{
		// Runs once per game when Game reports game over. It counts the game, counts down both ad
		// counters, shifts scoreLast into scorePrevious and stores the new score.
		Stats.instance.gamesPlayed++;
		Stats.instance.nextIncentivizedAdCount--;
		Stats.instance.nextInterstitialAdCount--;
		
		Stats.instance.scorePrevious = Stats.instance.scoreLast;
		Stats.instance.scoreLast = Stats.instance.scoreGame;
		Stats.instance.UpdateAverage();
		Stats.instance.UpdateRecords();
		Stats.instance.Save();
		
		ScoresAndAchievementsManager.instance.ReportScore(Stats.instance.scoreLast, Leaderboards.Best_Score);
		
		SoundPlayer.instance.PauseMusic();
		
		CharInfo activeCharInfo = CharacterData.instance.GetCharInfo(CharacterData.instance.GetActiveCharacter());
		// The active character keeps its own best score, raised only when this game beats it.
		activeCharInfo.record = Mathf.Max(activeCharInfo.record, Stats.instance.scoreGame);
		CharacterData.instance.Save();
		
		_stateMachine.state = GamePageStates.Ending;
		_progress = 0.0f;
	}
	
	/// <summary>
	/// Runs after the one-second Ending delay. An interstitial is only tried when the session
	/// record is above 0 and no rewarded ad is available.
	/// </summary>
	private void EndingToGameOver() // Ending > GameOver
	{
		LocalAchievements.instance.Check(false);
		
		bool interstitialShown = false;
		if(Stats.instance.scoreSessionRecord > 0)
		{
			if(AdsManager.instance.IncentivizedAdAvailable() == false)
			{
				interstitialShown = AdsManager.instance.ShowInterstitial();
			}
		}
		
		AdsManager.instance.uniRatePromptAllowed = true;

		// The game-over menu is added only when it is not already on a stage.
		if(_gameOverMenu.stage == null)
		{
			SwingGameMain.stageGui.AddChild(_gameOverMenu);
		}
		
		GameOverExtraButtons extraButtonType = DetermineExtraButtonType();
		if(extraButtonType == GameOverExtraButtons.Unlock)
		{
			Stats.instance.ignoredUnlockButtons++;
		}
		_gameOverMenu.Setup(extraButtonType);
		_gameOverMenu.Open();
		// Subscribed once on every game over and unsubscribed when the unlock dialog closes.
		_gameOverMenu.UnlockPressed -= GameOverMenuUnlockPressed;
		// Removing the handler first keeps a single subscription even if the previous one was
		// never removed.
		_gameOverMenu.UnlockPressed += GameOverMenuUnlockPressed;
		
		if(interstitialShown == false && extraButtonType != GameOverExtraButtons.Rate)
		{
			// Make sure UniRate content (if there is enough time since last prompt) is added when nothing else is shown
			AdsManager.instance.LogUniRateEvent();
		}
		
		if(Settings.instance.randomizeCharacter)
		{
			CharacterData.instance.RandomizeCharacter();
		}
		
		// The upsell opens after enough ignored Unlock offers: one more than the unlocked count,
		// capped at 4. With 2 characters unlocked, the third ignored offer opens it.
		int neededAmount = Mathf.Min(CharacterData.instance.CountUnlockedCharacters() + 1, 4);
		if(_dialog == null &&
			extraButtonType == GameOverExtraButtons.Unlock &&
			Stats.instance.diamondsBalance >= Defines.DIAMONDS_PER_CHARACTER &&
			CharacterData.instance.CountCharactersLeftToUnlock() > 0 &&
			Stats.instance.ignoredUnlockButtons >= neededAmount)
		{
			PrepDialogOpen();
			_dialog = new DialogUnlockUpsell();
			_dialog.Show(DialogAnimations.GrowShrinkAlpha);
			SwingGameMain.stageGui.AddChild(_dialog);
			_dialog.DialogClosed += HandleDialogClosed;
			// A value of -3 means the next upsell needs three more ignored offers on top of the
			// usual amount.
			Stats.instance.ignoredUnlockButtons = -3;
		}
		
		_stateMachine.state = GamePageStates.GameOver;
		_progress = 0.0f;
	}
	
	private void GameOverToStarting() // GameOver > Starting
	{
		StartNewGame();
	}
	
	private void GameOverToSharing() // GameOver > Sharing
	{
		Stats.instance.skipNextSessionReset = true;
		
		_gameOverMenu.PrepForSharing();
		
		// The score is formatted with thousands separators, so 1234 becomes 1,234 inside the
		// localized text.
		string message = string.Format(TextManager.GetInstance().GetText("SHARE_TEXT_SCORE"), Stats.instance.scoreLast.ToString("#,##0"));
		SocialManager.instance.Share(message, screenshotName, SocialManagerMode.Make_New_Screenshot);
		
		// While Sharing, HandleUpdate polls SocialManager until it is Idle, and Done then returns
		// to GameOver.
		_stateMachine.state = GamePageStates.Sharing;
	}
	
	private void SharingToGameOver() // Sharing > GameOver
	{
		_gameOverMenu.EndSharing();
		_stateMachine.state = GamePageStates.GameOver;
	}
	
	private void GameOverToGoHome() // Game_Over > GoHome
	{
		// The cover starts transparent; HandleUpdate fades it in, rebuilds the main menu at the
		// midpoint and fades it out.
		_cover.alpha = 0.0f;
		SwingGameMain.stageTransition.AddChild(_cover);
		
		_stateMachine.state = GamePageStates.GoHome;
		_progress = 0.0f;
	}
	
	private void GoHomeToIdle() // GoHome > Idle
	{
		_cover.RemoveFromContainer();

		_stateMachine.state = GamePageStates.Idle;
		_progress = 0.0f;
	}
	#endregion
	
	#region ACTIONS FROM POLLING
	
	/// <summary>
	/// Shared by Idle to Starting and GameOver to Starting. It zeroes the displayed score, syncs
	/// the displayed diamonds, rearms the rewarded-ad countdown to 4 once it has run out, and
	/// starts the cover fade that HandleUpdate drives.
	/// </summary>
	void StartNewGame()
	{
		SoundPlayer.instance.PauseMusic();
		
		_labelScore.text = "0";
		_displayedScore = 0;
		
		_labelDiamonds.text = string.Empty + Stats.instance.diamondsBalance.ToString("#,##0");
		_displayedDiamondBalance = Stats.instance.diamondsBalance;
		if(Stats.instance.nextIncentivizedAdCount <= 0)
		{
			Stats.instance.nextIncentivizedAdCount = 4;
		}
		
		_stateMachine.state = GamePageStates.Starting;
		_progress = 0.0f;
		
		ScoresAndAchievementsManager.instance.LoadScores(false);
		
		// cover the loading screen
		_cover.alpha = 0.0f;
		SwingGameMain.stageTransition.AddChild(_cover);
		
		// make full ads
		if(GalriTraUtils.THIS.isFullLoaded && Random.Range(1, 4) == 1)
		{
			// Random.Range with int arguments excludes the upper bound, so it yields 1 to 3,
			// giving a one-in-three chance when an interstitial is loaded.
			GalriTraUtils.THIS.ShowAdsInterstitial();
			Debug.LogError("--------------- wtf??");
		}
	}
	#endregion
	
	#region POLLING
	public override void HandleUpdate()
	{
		// Game pauses while a dialog is open; the game-over menu and background keep updating, and
		// the background follows the game's horizontal offset.
		if(_dialog == null)
		{
			_game.Update(SwingGameMain.time);
		}
		_gameOverMenu.Update(SwingGameMain.time);
		_background.offsetX = _game.offsetX;
		_background.Update(SwingGameMain.time);
		
		switch(_stateMachine.state)
		{
		case GamePageStates.Starting:
			
			// Progress advances at twice the frame time, so the fade lasts 0.5 s. Comparing the
			// values before and after 0.5 fires the content swap exactly once, at mid-fade.
			float progressBefore = _progress;
			_progress += 2.0f * SwingGameMain.time;

			_cover.alpha = NMMath.Lerp(0.0f, 1.0f, NMMath.C_curve(_progress));
			
			if(progressBefore < 0.5f && _progress >= 0.5f)
			{
				_background.Reset(NMRandom.Int(Background.nrOfBackgrounds));
				_game.StartNewGame();
				_game.Intro();
				_menu.RemoveFromContainer();
				_gameOverMenu.RemoveFromContainer();
				SwingGameMain.stageGame.alpha = 1.0f;	
			}
			
			if(_progress >= 1.0f)
			{
				_stateMachine.HandleEvent(GamePageEvents.Done);
			}
			break;
			
		case GamePageStates.Playing:
					
			if(_touched)
			{
				_touched = false;
			}
			
			// The shown score climbs by one per frame toward scoreGame. The bump starts from the
			// second point onward and is not restarted while one is running.
			if(Stats.instance.scoreGame != _displayedScore)
			{
				_displayedScore++;
				_labelScore.text = _displayedScore.ToString("#,##0");
				if(_bumpingScore == false && _displayedScore > 1)
				{
					_bumpingScore = true;
					_bumpProgress = 0.0f;
				}
			}
			
			if(_game.state == GameStates.Game_Over)
			{
				_stateMachine.HandleEvent(GamePageEvents.Game_Over);
			}
			
			break;
			
		case GamePageStates.Ending:
			
			// At rate 1 this waits one second before Done opens the game-over screen.
			_progress += 1.0f * SwingGameMain.time;
			
			if(_progress >= 1.0f)
			{
				_stateMachine.HandleEvent(GamePageEvents.Done);
			}
			break;

		case GamePageStates.GoHome:
			
			// progressBefore is declared in the Starting section; C# switch sections share one
			// scope, so here it is only reassigned.
			progressBefore = _progress;
			_progress += 2.0f * SwingGameMain.time;

			_cover.alpha = NMMath.Lerp(0.0f, 1.0f, NMMath.C_curve(_progress));
			
			if(progressBefore < 0.5f && _progress >= 0.5f)
			{
				_gameOverMenu.RemoveFromContainer();
				_game.CleanUp();
				
				_menu.Setup();
				SwingGameMain.stageGui.AddChild(_menu);
			}
			
			if(_progress >= 1.0f)
			{
				_stateMachine.HandleEvent(GamePageEvents.Done);
			}
			break;
					
		case GamePageStates.Sharing:
			
			SocialManager.instance.Update(SwingGameMain.time);
			
			if(SocialManager.instance.state == SocialManager.States.Idle)
			{	
				_stateMachine.HandleEvent(GamePageEvents.Done);
			}
			break;
		}
		
		// The score label fades in during play once a point is scored, and fades out in every
		// other state.
		if(_stateMachine.state == GamePageStates.Playing)
		{
			if(Stats.instance.scoreGame >= 1 && _labelScore.alpha < 1.0f)
			{
				_labelScore.alpha = NMMath.Merge(_labelScore.alpha, 1.0f, 10.0f * SwingGameMain.time);
			}
		}
		else
		{
			if(_labelScore.alpha > 0.0f)
			{
				_labelScore.alpha = NMMath.Merge(_labelScore.alpha, 0.0f, 10.0f * SwingGameMain.time);
			}
		}
		
		// The diamond label steps toward the real balance by 5 while more than 5 away, then by 1.
		// From 10 to 23 it shows 15, 20, 21, 22, 23. It is frozen while a dialog is open and
		// re-anchored after each step because its width changes.
		if(Stats.instance.diamondsBalance != _displayedDiamondBalance)
		{
			if(_dialog == null)
			{
				if(_displayedDiamondBalance < Stats.instance.diamondsBalance)
				{
					if(_displayedDiamondBalance < Stats.instance.diamondsBalance - 5)
					{
						_displayedDiamondBalance += 5;	
					}
					else
					{
						_displayedDiamondBalance += 1;
					}
				}
				else
				{
					if(_displayedDiamondBalance > Stats.instance.diamondsBalance + 5)
					{
						_displayedDiamondBalance -= 5;	
					}
					else
					{
						_displayedDiamondBalance -= 1;
					}
				}
				_labelDiamonds.text = string.Empty + _displayedDiamondBalance.ToString("#,##0");
				
				_diamondsSpacer.UpdatePositions();
				_diamondsSpacer.x = Futile.screen.halfWidth - _diamondsSpacer.width * 0.5f - Defines.GUI_SPACING * 2.0f;
				_diamondsSpacer.y = Futile.screen.halfHeight - _diamondsSpacer.height * 0.5f - Defines.GUI_SPACING * 2.0f;
			}
		}
		
		// At 5 times the frame time the bump lasts 0.2 s. The scale follows half a sine wave,
		// peaking at 1.15 at the midpoint, then snaps back to 1.
		if(_bumpingScore)
		{
			_bumpProgress += SwingGameMain.time * 5.0f;
			
			_labelScore.scale = 1.0f + Mathf.Sin(_bumpProgress * Mathf.PI) * 0.15f;
			
			if(_bumpProgress >= 1.0f)
			{
				_labelScore.scale = 1.0f;
				_bumpingScore = false;
				_bumpProgress = 0.0f;
			}
		}
	}
	#endregion
	
	#region TOUCH HANDLING
	/// <summary>
	/// Returning true claims the touch. _touched is set in every state, but only Playing forwards
	/// the touch to Game.
	/// </summary>
	public bool HandleSingleTouchBegan(FTouch touch)
	{
		_touched = true;
		_touchPos = touch.position;
		
		if(_stateMachine.state == GamePageStates.Playing)
		{
			_game.TouchStart(_touchPos);
		}
		
		return true;
	}
	
	public void HandleSingleTouchMoved(FTouch touch)
	{
		_touchPos = touch.position;
	}
	
	public void HandleSingleTouchEnded(FTouch touch)
	{
		// TouchStop is sent only in Playing, matching where TouchStart is sent.
		if(_stateMachine.state == GamePageStates.Playing)
		{
			_game.TouchStop();
		}
		_touched = false;
	}
	
	public void HandleSingleTouchCanceled(FTouch touch)
	{
		// A cancelled touch ends the same way as a released one.
		HandleSingleTouchEnded(touch);
	}
	#endregion
	
	/// <summary>
	/// File name used when SocialManager makes a new screenshot to share.
	/// </summary>
	public const string screenshotName = "swing.png";
	private StateMachine _stateMachine;
	private float _progress;
	private Background _background;
	private Game _game;
	private Dialog _dialog;
	private FSprite _cover;
	private Menu _menu;
	private GameOverMenu _gameOverMenu;
	
	// Touch
	private bool _touched;
	private Vector2 _touchPos;
	
	private bool _showGameResult = false;
	
	private FLabel _labelScore;
	private int _displayedScore;
	
	private FSpacer _diamondsSpacer;
	private FLabel _labelDiamonds;
	private int _displayedDiamondBalance;
	
	private bool _bumpingScore;
	private float _bumpProgress;
}

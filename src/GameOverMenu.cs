/*
 * Builds and animates the game-over screen: a black backdrop, a logo, score and record labels, a
 * row of small buttons, a replay button and at most one extra button chosen for each round. The
 * constructor creates every node once and turns each button release into a public event. Setup
 * must run before each Open: it re-adds the children, picks the extra button and parks the labels
 * off-screen, and Open then starts staggered GoKit tweens and enters the Opening state. Update
 * must be called every frame to advance the state machine, run the free-gift reveal, wobble the
 * share button and animate the sharing layout. Gifts add diamonds to Stats and save at once.
 */
using UnityEngine;
using GoKit;
using System;

public class GameOverMenu : FContainer
{	
	/// <summary>
	/// All events carry no arguments; each release handler checks for subscribers before raising
	/// its event, so an event with no listener is simply skipped.
	/// </summary>
	public delegate void GameOverMenuEventHandler();
	public event GameOverMenuEventHandler GameOverMenuOpened;
	public event GameOverMenuEventHandler GameOverMenuClosed;
	public event GameOverMenuEventHandler ReplayPressed;
	public event GameOverMenuEventHandler FreeGiftPressed;
	public event GameOverMenuEventHandler WatchVideoPressed;
	public event GameOverMenuEventHandler HomePressed;
	public event GameOverMenuEventHandler CharactersPressed;
	public event GameOverMenuEventHandler UnlockPressed;
	public event GameOverMenuEventHandler FacebookPressed;
	public event GameOverMenuEventHandler RatePressed;
	public event GameOverMenuEventHandler LeaderboardsPressed;
	public event GameOverMenuEventHandler AchievementsPressed;
	public event GameOverMenuEventHandler SharePressed;
	
	/// <summary>
	/// Open sets this to Opening, Update moves it to Open, and GiveFreeGift sets FreeGift until
	/// Update finishes the reveal; callers read it through the state property.
	/// </summary>
	private GameOverMenuStates _state;
	
	/// <summary>
	/// Update treats the fade-in as finished only when the background alpha equals this value
	/// exactly, so the Open tween must end on it.
	/// </summary>
	private float _backgroundAlpha = 0.65f;
	
	/// <summary>
	/// Time spent in the current state, reset by Open and GiveFreeGift; in FreeGift it advances at
	/// 0.7 times real time, so the reveal lasts about 1.43 s.
	/// </summary>
	private float _progress;
	
	private FSprite _background;
	
	private FSpacer _gameOverSpacer;
	private FSprite _gameOverShadow;
	private FSprite _gameOver;
	
	private FSpacer _middleSpacer;
	private FSpacer _labelSpacer;
	private FLabel _scoreTextLabel;
	private FLabel _scoreLabel;
	private FLabel _recordLabel;
	private FSpacer _toGoSpacer;
	private FLabel _toGoLabel;
	private FSprite _toGoBadge;
	/// <summary>
	/// Setup resets this to None; it decides whether Open slides in _toGoSpacer and whether Update
	/// refreshes the countdown text.
	/// </summary>
	private ToGoTypes _toGoType;
	
	private FSpacer _smallButtonsSpacer;
	private FButtonScale _buttonHome;
	private FButtonScale _buttonCharacters;
	private FButtonScale _buttonShare;
	private FButtonScale _buttonAchievements;
	private FButtonScale _buttonLeaderboards;
	
	private FSpacer _mainButtonsSpacer;
	private ButtonExtra _buttonFreeGift;
	private ButtonExtra _buttonGift;
	private ButtonExtra _buttonWatchVideo;
	private ButtonExtra _buttonUnlock;
	private ButtonExtra _buttonFacebook;
	private ButtonExtra _buttonRate;
	private ButtonExtra _buttonNextFreeGift;
	private ButtonExtra _buttonToGo;
	private FButtonScale _buttonReplay;
	/// <summary>
	/// The one optional button shown beside replay, or null; after a gift it is replaced in place
	/// by _buttonGift.
	/// </summary>
	public ButtonExtra _activeButtonExtra;
	/// <summary>
	/// Rest position saved before shaking or swapping, so the shake jitters around it and the gift
	/// button lands on it.
	/// </summary>
	private float _activeButtonExtraX;
	private float _activeButtonExtraY;
	
	/// <summary>
	/// When true, Open waits 0.5 s instead of 0.1 s after the extra button before popping replay.
	/// </summary>
	private bool _giveExtraButtonExtraDelay;
	/// <summary>
	/// Invisible button twice the screen size, added only while the free-gift reveal runs so taps
	/// cannot reach the other buttons.
	/// </summary>
	public FButton _buttonClickEater;
	
	private bool _colorshiftRecordLabel;
	private float _colorShiftProgress;
	
	/// <summary>
	/// Taken from the replay sprite and used to place the extra and replay buttons symmetrically
	/// about the centre.
	/// </summary>
	private float _extraButtonWidth;
	
	private bool _sharing;
	private float _sharingProgress;
	/// <summary>
	/// Column height minus the small-button row and its spacing; the background shrinks to this
	/// while sharing.
	/// </summary>
	private float _backgroundShareHeight;
	/// <summary>
	/// Keeps growing for the whole life of the menu and drives the share button's periodic wobble.
	/// </summary>
	private float _buttonShareProgress;
	
	/// <summary>
	/// While set, Update holds the share button still.
	/// </summary>
	private bool _unlocking;
	
	public GameOverMenu() : base()
	{	
		_background = new FSprite("Blank");
		_background.color = Color.black;
		// 1.5 times the screen width so the bar reaches past both edges; its height follows the
		// label column.
		_background.width = Futile.screen.width * 1.5f;
		
		
		_gameOverSpacer = new FSpacer(FSpacerType.Horizontal, false);
		_gameOver = new FSprite("Logo");
		_gameOverSpacer.AddChild(_gameOver);
		_gameOverSpacer.UpdatePositions();
		
		_middleSpacer = new FSpacer(FSpacerType.Vertical, false);
		_labelSpacer = new FSpacer(FSpacerType.Vertical, false);
		_labelSpacer.marginTop = Defines.GUI_SPACING * 2f;
		_labelSpacer.marginBottom = Defines.GUI_SPACING * 2f;
		// With autoUpdate off, the column is laid out only on explicit UpdatePositions calls, as
		// in the constructor and Setup.
		_labelSpacer.autoUpdate = false;		
		_middleSpacer.AddChild(_labelSpacer);
		
		_scoreTextLabel = new FLabel("Font", TextManager.GetInstance().GetText("SCORE_GAME_OVER"));
		_scoreTextLabel.color = Defines.TEXT_GAME_OVER_COLOR;
		_labelSpacer.AddChild(_scoreTextLabel);
		
		_scoreLabel = new FLabel("Font_Big", "0");
		_scoreLabel.color = Defines.TEXT_GAME_OVER_COLOR;
		_labelSpacer.AddChild(_scoreLabel);
		
		_recordLabel = new FLabel("Font", "-");
		_recordLabel.color = Defines.TEXT_GAME_OVER_COLOR;
		_labelSpacer.AddChild(_recordLabel);
		
		FSprite empty = new FSprite("Empty");
		empty.height = Defines.GUI_SPACING * 0f;
		_labelSpacer.AddChild(empty);
		
		_toGoSpacer = new FSpacer(FSpacerType.Horizontal, false);
		_toGoSpacer.marginTop = 5f;
		_toGoSpacer.marginBottom = 5f;
		_toGoSpacer.spacing = Defines.GUI_SPACING;
		_toGoLabel = new FLabel("Font", "-");
		_toGoLabel.scale = 0.7f;
		_toGoLabel.color = Defines.TEXT_GAME_OVER_COLOR;
		_toGoBadge = new FSprite("Diamond");
		
		_smallButtonsSpacer = new FSpacer(FSpacerType.Horizontal, false);
		_smallButtonsSpacer.spacing = Defines.GUI_SPACING * 2f;
		_smallButtonsSpacer.marginTop = 10f;
		_buttonHome = new FButtonScale("Button_Home");
		_smallButtonsSpacer.AddChild(_buttonHome);
		_buttonCharacters = new FButtonScale("Button_Characters");
		_smallButtonsSpacer.AddChild(_buttonCharacters);
		_buttonShare = Effects.CreateBigButton("Button_Red", TextManager.GetInstance().GetText("SHARE"));
		_smallButtonsSpacer.AddChild(_buttonShare);
		_buttonLeaderboards = new FButtonScale("Button_Leaderboards");
		_smallButtonsSpacer.AddChild(_buttonLeaderboards);
		_buttonAchievements = new FButtonScale("Button_Achievements");
		_smallButtonsSpacer.AddChild(_buttonAchievements);
		// Measures the row; if it is wider than the screen, the spacing is halved from two GUI
		// spacings to one and the row is laid out again.
		_smallButtonsSpacer.UpdatePositions();
		if(_smallButtonsSpacer.width > Futile.screen.width)
		{
			_smallButtonsSpacer.spacing = Defines.GUI_SPACING;
			_smallButtonsSpacer.UpdatePositions();
		}
		_labelSpacer.AddChild(_smallButtonsSpacer);
		
		_labelSpacer.UpdatePositions();
		
		// The constructor sizes the background once here; Setup resizes it again after each
		// layout.
		_background.height = _labelSpacer.height;
		_backgroundShareHeight = _labelSpacer.height - _smallButtonsSpacer.height - Defines.GUI_SPACING * 2f;
		
		
		_mainButtonsSpacer = new FSpacer(FSpacerType.Horizontal);		
		_mainButtonsSpacer.spacing = Defines.GUI_SPACING * 2f;
		
		_buttonReplay = new FButtonScale("Button_Replay");
		
		_buttonFreeGift = new ButtonExtra(GameOverExtraButtons.FreeGift);
		_buttonGift = new ButtonExtra(GameOverExtraButtons.Gift);
		_buttonWatchVideo = new ButtonExtra(GameOverExtraButtons.WatchVideo);
		_buttonUnlock = new ButtonExtra(GameOverExtraButtons.Unlock);
		_buttonFacebook = new ButtonExtra(GameOverExtraButtons.Facebook);
		_buttonRate = new ButtonExtra(GameOverExtraButtons.Rate);
		_buttonNextFreeGift = new ButtonExtra(GameOverExtraButtons.NextFreeGift);
		_buttonToGo = new ButtonExtra(GameOverExtraButtons.ToGo);
		
		_extraButtonWidth = _buttonReplay.sprite.width;
		
		// Each release handler only forwards to its event; the free-gift and unlock handlers also
		// act on the menu first.
		_buttonReplay.SignalRelease += delegate(FButton button) {
			if(ReplayPressed != null)
			{
				ReplayPressed();	
			}
		};
		_buttonHome.SignalRelease += delegate(FButton button) {
			if(HomePressed != null)
			{
				HomePressed();	
			}
		};
		_buttonFreeGift.SignalRelease += delegate(FButton button) {
			// Starts the reveal before listeners are told, so GiveFreeGift has already saved the
			// button position and blocked input by then.
			GiveFreeGift();
			if(FreeGiftPressed != null)
			{
				FreeGiftPressed();	
			}
		};
		_buttonWatchVideo.SignalRelease += delegate(FButton button) {
			if(WatchVideoPressed != null)
			{
				WatchVideoPressed();	
			}
		};
		_buttonUnlock.SignalRelease += delegate(FButton button) {
			// Stops the unlock button blinking as soon as it is pressed.
			_buttonUnlock.blink = false;
			if(UnlockPressed != null)
			{
				UnlockPressed();	
			}
		};
		_buttonFacebook.SignalRelease += delegate(FButton button) {
			if(FacebookPressed != null)
			{
				FacebookPressed();	
			}
		};
		_buttonRate.SignalRelease += delegate(FButton button) {
			if(RatePressed != null)
			{
				RatePressed();	
			}
		};
		_buttonCharacters.SignalRelease += delegate(FButton button) {
			if(CharactersPressed != null)
			{
				CharactersPressed();	
			}
		};
		_buttonLeaderboards.SignalRelease += delegate(FButton button) {
			if(LeaderboardsPressed != null)
			{
				LeaderboardsPressed();	
			}
		};
		_buttonAchievements.SignalRelease += delegate(FButton button) {
			if(AchievementsPressed != null)
			{
				AchievementsPressed();	
			}
		};
		_buttonShare.SignalRelease += delegate(FButton button) {
			if(SharePressed != null)
			{
				SharePressed();	
			}
		};
		
		// Lifts the whole menu 25 units above the centre.
		y = 25f;
	}
	
	/// <summary>
	/// Resets the menu for a new round; it removes every child first, so only the nodes re-added
	/// here are shown.
	/// </summary>
	public void Setup(GameOverExtraButtons extraButtonType)
	{
		RemoveAllChildren();
		
		_activeButtonExtra = null;
		_giveExtraButtonExtraDelay = false;
		
		// Clears the to-go row so nothing from the last round carries over.
		_labelSpacer.RemoveChild(_toGoSpacer);
		_toGoSpacer.RemoveAllChildren();
		_toGoType = ToGoTypes.None;
		
		AddChild(_background);
		
		AddChild(_gameOverSpacer);
		// Puts the logo above the column: half the column height, plus half the logo height, plus
		// five GUI spacings.
		_gameOverSpacer.y = _labelSpacer.height * 0.5f + _gameOverSpacer.height * 0.5f + Defines.GUI_SPACING * 5f;
		AddChild(_middleSpacer);
		// The "#,##0" format adds thousands separators, so 12345 shows as "12,345".
		_scoreLabel.text = "" + Stats.instance.scoreLast.ToString("#,##0");
		
		_recordLabel.color = Defines.TEXT_GAME_OVER_COLOR;
		_recordLabel.scale = 1f;
		_colorshiftRecordLabel = false;
		// The first matching branch wins, in the order all-time, daily, session; a previous record
		// must be above 0, so a first-ever score never counts. For example, a score of 500 against
		// an all-time 400 shows NEW_RECORD, while against an all-time 0 it falls through to the
		// next check.
		if(Stats.instance.scoreLast > Stats.instance.scoreRecordPrevious && Stats.instance.scoreRecordPrevious > 0)
		{
			_recordLabel.text = string.Format(TextManager.GetInstance().GetText("NEW_RECORD"));
			_recordLabel.alpha = 1f;
			_colorshiftRecordLabel = true;
		}
		else if(Stats.instance.scoreLast > Stats.instance.scoreDailyRecordPrevious && Stats.instance.scoreDailyRecordPrevious > 0)
		{
			_recordLabel.text = string.Format(TextManager.GetInstance().GetText("DAILY_RECORD"));
			_recordLabel.alpha = 1f;
			_colorshiftRecordLabel = true;
		}
		else if(Stats.instance.scoreLast > Stats.instance.scoreSessionRecordPrevious && Stats.instance.scoreSessionRecordPrevious > 0)
		{
			_recordLabel.text = string.Format(TextManager.GetInstance().GetText("SESSION_RECORD"));
			_recordLabel.alpha = 1f;
			_colorshiftRecordLabel = true;
		}
		else
		{
			_recordLabel.text = string.Format(TextManager.GetInstance().GetText("BEST_SCORE"), Stats.instance.scoreRecord.ToString("#,##0"));
			_recordLabel.alpha = 0.7f;
			_colorshiftRecordLabel = false;
		}
		
		// FreeGift, WatchVideo and Unlock also lengthen the pause before replay; any value without
		// a case leaves _activeButtonExtra null, so only replay is shown.
		switch(extraButtonType)
		{
			case GameOverExtraButtons.FreeGift:
				_activeButtonExtra = _buttonFreeGift;
				// Marks the gift as offered, so a rewarded video may take its place next time.
				FreeGiftManager.instance.currentGiftHasBeenOffered = true;
				FreeGiftManager.instance.Save();
				_giveExtraButtonExtraDelay = true;
				break;
			case GameOverExtraButtons.WatchVideo:
				_activeButtonExtra = _buttonWatchVideo;
				_giveExtraButtonExtraDelay = true;
				break;
			case GameOverExtraButtons.Unlock:
				_activeButtonExtra = _buttonUnlock;
				_giveExtraButtonExtraDelay = true;
				break;
			case GameOverExtraButtons.Facebook:
				_activeButtonExtra = _buttonFacebook;
				break;
			case GameOverExtraButtons.Rate:
				_activeButtonExtra = _buttonRate;
				break;
			case GameOverExtraButtons.NextFreeGift:
				_activeButtonExtra = _buttonNextFreeGift;
				FreeGiftManager.instance.TimeDisplayed();
				break;
			case GameOverExtraButtons.ToGo:
				_activeButtonExtra = _buttonToGo;
				// Records the balance at which the to-go button was last shown.
				Stats.instance.lastToGoDisplayedAt = Stats.instance.diamondsBalance;
				break;
		}
		
		// The extra button sits left and replay right, each half a button width plus four spacings
		// from the centre. Both sit halfway between the column bottom and the screen bottom: with
		// a column 400 high and halfHeight 480, y = -200 - (480 - 200) * 0.5 = -340.
		if(_activeButtonExtra != null)
		{
			_activeButtonExtra.scale = 1f;
			AddChild(_activeButtonExtra);
			AddChild(_buttonReplay);
			_activeButtonExtra.x = -_extraButtonWidth * 0.5f - Defines.GUI_SPACING * 4f;
			_activeButtonExtra.y = -_labelSpacer.height * 0.5f - (Futile.screen.halfHeight - _labelSpacer.height * 0.5f) * 0.5f;
			_buttonReplay.x = _extraButtonWidth * 0.5f + Defines.GUI_SPACING * 4f;
			_buttonReplay.y = -_labelSpacer.height * 0.5f - (Futile.screen.halfHeight - _labelSpacer.height * 0.5f) * 0.5f;
		}
		else
		{
			AddChild(_buttonReplay);
			_buttonReplay.x = 0;
			_buttonReplay.y = -_labelSpacer.height * 0.5f - (Futile.screen.halfHeight - _labelSpacer.height * 0.5f) * 0.5f;
		}

		_labelSpacer.UpdatePositions();
		
		_background.height = _labelSpacer.height;
		
		// Labels start a screen width off to alternate sides and the buttons start at scale 0, so
		// the Open tweens slide and pop them in.
		_scoreTextLabel.x = -Futile.screen.width;
		_scoreLabel.x = Futile.screen.width;
		_recordLabel.x = -Futile.screen.width;
		_toGoSpacer.x = Futile.screen.width;
		
		_buttonReplay.scale = 0f;
		if(_activeButtonExtra != null)
		{
			_activeButtonExtra.scale = 0f;
		}
		
		_smallButtonsSpacer.x = Futile.screen.width;
		
		// Clears the sharing and unlocking flags so a new round never starts shrunk or with a
		// still share button.
		_sharing = false;
		_sharingProgress = 0f;
		_unlocking = false;
	}
	
	/// <summary>
	/// Staggered timeline with no to-go row: logo at 0.3 s, labels at 0.8, 0.9 and 1.0 s, small
	/// buttons at 1.1 s, extra button at 1.2 s, and replay at 1.7 s with the longer delay, 1.3 s
	/// with the shorter one, or 1.2 s with no extra button.
	/// </summary>
	public void Open()
	{	
		float delay = 0.3f;
		// Raises the logo by one screen height and tweens it back down; Setup resets this y, so
		// repeated opens do not drift.
		_gameOverSpacer.y += Futile.screen.height;
		Go.to(_gameOverSpacer, 0.5f, new TweenConfig().setDelay(delay).floatProp("y", _gameOverSpacer.y - Futile.screen.height).setEaseType(EaseType.BackOut));
		
		delay += 0.5f;
		Go.to(_scoreTextLabel, 0.5f, new TweenConfig().setDelay(delay).floatProp("x", 0.0f).setEaseType(EaseType.BackOut));
		delay += 0.1f;
		Go.to(_scoreLabel, 0.5f, new TweenConfig().setDelay(delay).floatProp("x", 0.0f).setEaseType(EaseType.BackOut));
		delay += 0.1f;
		Go.to(_recordLabel, 0.5f, new TweenConfig().setDelay(delay).floatProp("x", 0.0f).setEaseType(EaseType.BackOut));
		delay += 0.1f;
		if(_toGoType != ToGoTypes.None)
		{
			Go.to(_toGoSpacer, 0.5f, new TweenConfig().setDelay(delay).floatProp("x", 0.0f).setEaseType(EaseType.BackOut));
			delay += 0.1f;
		}
		Go.to(_smallButtonsSpacer, 0.5f, new TweenConfig().setDelay(delay).floatProp("x", 0.0f).setEaseType(EaseType.BackOut));
		delay += 0.1f;
		
		if(_activeButtonExtra != null)
		{
			Go.to(_activeButtonExtra, 0.3f, new TweenConfig().setDelay(delay).floatProp("scale", 1f).setEaseType(EaseType.BackOut));
			if(_giveExtraButtonExtraDelay)
			{
				delay += 0.5f;
			}
			else
			{
				delay += 0.1f;
			}
		}
		
		{
			Go.to(_buttonReplay, 0.3f, new TweenConfig().setDelay(delay).floatProp("scale", 1f).setEaseType(EaseType.BackOut));
		}
		delay += 0.1f;
		
		// The fade runs from 0.7 to 1.0 s regardless of the stagger; Update needs both this alpha
		// and one second of progress before raising GameOverMenuOpened.
		_background.alpha = 0f;
		Go.to(_background, 0.3f, new TweenConfig().setDelay(0.7f).floatProp("alpha", _backgroundAlpha).setEaseType(EaseType.Linear));
		
		_state = GameOverMenuStates.Opening;
		_progress = 0f;
	}
	
	/// <summary>
	/// These four methods only set flags that Update reads: sharing shrinks the buttons and
	/// background, and unlocking stops the share-button wobble.
	/// </summary>
	public void PrepForSharing()
	{
		_sharing = true;
	}
	
	public void EndSharing()
	{
		_sharing = false;
	}
	public void PrepForUnlocking()
	{
		_unlocking = true;
	}
	public void EndUnlocking()
	{
		_unlocking = false;
	}
	
	/// <summary>
	/// Needs a non-null _activeButtonExtra; the click eater is built once and reused, and it is
	/// removed again when Update finishes the reveal.
	/// </summary>
	public void GiveFreeGift()
	{
		if(_buttonClickEater == null)
		{
			_buttonClickEater = new FButton("Blank");
			_buttonClickEater.alpha = 0f;
			_buttonClickEater.sprite.width = Futile.screen.width * 2f;
			_buttonClickEater.sprite.height = Futile.screen.height * 2f;
		}
		AddChild(_buttonClickEater);
		_activeButtonExtraX = _activeButtonExtra.x;
		_activeButtonExtraY = _activeButtonExtra.y;

		SoundPlayer.instance.PlaySound("Drumroll");
		_state = GameOverMenuStates.FreeGift;
		_progress = 0f;
	}
	
	
	public void UpdateToGoText()
	{
		// Shows the diamond balance over the per-character price, as "balance/price".
		_buttonToGo.UpdateText("" + Stats.instance.diamondsBalance + "/" + Defines.DIAMONDS_PER_CHARACTER);
	}
	
	/// <summary>
	/// Unlike the free gift, it pays out at once: it adds the diamonds, saves, and swaps the active
	/// extra button for the gift button in the same spot. It flags the unlock button once the
	/// balance reaches the character price. It needs _activeButtonExtra to be set.
	/// </summary>
	public void GiveVideoGift()
	{
		_activeButtonExtraX = _activeButtonExtra.x;
		_activeButtonExtraY = _activeButtonExtra.y;
		
		int giftAmount = Defines.DIAMONDS_PER_VIDEO;
		Stats.instance.diamondsBalance += giftAmount;
		Stats.instance.Save();
		
		_activeButtonExtra.RemoveFromContainer();
		_activeButtonExtra = _buttonGift;
		_buttonGift.x = _activeButtonExtraX;
		_buttonGift.y = _activeButtonExtraY;
		_buttonGift.scale = 1f;
		_buttonGift.UpdateText("+" + giftAmount);
		AddChild(_buttonGift);
		
		SoundPlayer.instance.PlaySound("Pop");
		SoundPlayer.instance.PlaySound("Collect");

		SpawnDiamonds();
		
		SwingGameMain.instance.Flash();
		
		Stats.instance.lastToGoDisplayedAt = Stats.instance.diamondsBalance;
		if(Stats.instance.diamondsBalance >= Defines.DIAMONDS_PER_CHARACTER)
		{
			Stats.instance.unlockButtonNeeded = true;
		}
		Debug.LogError("----------- instance GUI Video");
	}
	
	/// <summary>
	/// Clears the reference at once, so Update stops driving the button while it shrinks; GoKit
	/// removes the node when the tween ends, and replay slides to the centre.
	/// </summary>
	public void RemoveExtraButton()
	{
		Go.to(_activeButtonExtra, 0.3f, new TweenConfig().floatProp("scale", 0f).removeWhenComplete());
		_activeButtonExtra = null;
		Go.to(_buttonReplay, 0.3f, new TweenConfig().floatProp("x", 0.0f).setEaseType(EaseType.BackInOut));
	}
	
	private void ShakeExtraButton()
	{
		if(_activeButtonExtra != null)
		{
			// Adds a small random offset from NMRandom.Range(-2, 2) to the saved rest position on
			// each call, so the button jitters in place instead of drifting.
			_activeButtonExtra.x = _activeButtonExtraX + NMRandom.Range(-2, 2);
			_activeButtonExtra.y = _activeButtonExtraY + NMRandom.Range(-2, 2);
		}
	}
	
	
	/// <summary>
	/// Spawns 30 diamonds at the button; the first 15 draw their angle from half the range used by
	/// the rest. Vertical speed is scaled by 1.25, and each sprite is placed behind the button.
	/// </summary>
	private void SpawnDiamonds()
	{
		for(int i = 0; i < 30; ++i)
		{
			GravitySprite sprite = new GravitySprite("Diamond");
			sprite.x = _activeButtonExtraX;
			sprite.y = _activeButtonExtraY;
			
			float angle = NMRandom.Float(Mathf.PI * 2f);
			if(i < 15)
			{
				angle = NMRandom.Float(Mathf.PI);
			}
			float speed = NMRandom.Range(100, 400);
			sprite.Move(Mathf.Cos(angle) * speed, Mathf.Sin(angle) * speed * 1.25f, NMRandom.Range(-100, 100), NMRandom.Range(0f, 0.1f));
			
			AddChild(sprite);
			sprite.MoveBehindOtherNode(_activeButtonExtra);
		}
	}
	
	private void AskToEnableReminders()
	{
	}
	
	/// <summary>
	/// Call once per frame with the elapsed time in seconds.
	/// </summary>
	public void Update(float time)
	{
		if(_state == GameOverMenuStates.Opening)
		{
			_progress += time;
			// Exact float equality works only because the tween finishes on _backgroundAlpha
			// itself.
			if(_background.alpha == _backgroundAlpha && _progress >= 1f)
			{
				_state = GameOverMenuStates.Open;
				if(GameOverMenuOpened != null)
				{
					GameOverMenuOpened();	
				}
			}
		}
		else if(_state == GameOverMenuStates.Closing)
		{
			_progress += time;
			if(_background.alpha == 0f && _progress >= 1f)
			{
				_state = GameOverMenuStates.Closed;
				if(GameOverMenuClosed != null)
				{
					GameOverMenuClosed();	
				}
			}
		}
		else if(_state == GameOverMenuStates.FreeGift)
		{
			// The first half of the reveal shrinks the button from 1 to 0.8 with an ease-out; the
			// second half grows it to 1.2 with a quartic ease-in. At progress 0.75, for example,
			// the second curve is at t = 0.5.
			_progress += time * 0.7f;
			if(_progress < 1f)
			{
				ShakeExtraButton();
				if(_progress < 0.5f)
				{
					_activeButtonExtra.scale = NMMath.Lerp_ease(1f, 0.8f, _progress * 2f, EaseMethods.easeMethodOutSine);
				}
				else
				{
					_activeButtonExtra.scale = NMMath.Lerp_ease(0.8f, 1.2f, (_progress - 0.5f) * 2f, EaseMethods.easeMethodInQuart);
				}
			}
			else
			{
				// Puts the button back at rest before the payout block below swaps it out in this
				// same frame.
				_activeButtonExtra.x = _activeButtonExtraX;
				_activeButtonExtra.y = _activeButtonExtraY;
			}
			
			if(_progress >= 1f)
			{
				// The payout runs in the frame progress reaches 1; the gift button starts at 1.2
				// to match the shaken button's last scale and then tweens to 1.
				int giftAmount = FreeGiftManager.instance.GetGiftAmount();
				Stats.instance.diamondsBalance += giftAmount;
				Stats.instance.Save();
	
				FreeGiftManager.instance.GiftOpened();
				
				Stats.instance.lastToGoDisplayedAt = Stats.instance.diamondsBalance;
				if(Stats.instance.diamondsBalance >= Defines.DIAMONDS_PER_CHARACTER)
				{
					Stats.instance.unlockButtonNeeded = true;
				}

				_activeButtonExtra.RemoveFromContainer();
				_activeButtonExtra = _buttonGift;
				_buttonGift.x = _activeButtonExtraX;
				_buttonGift.y = _activeButtonExtraY;
				_buttonGift.scale = 1.2f;
				_buttonGift.UpdateText("+" + giftAmount);
				AddChild(_buttonGift);
				
				SoundPlayer.instance.PlaySound("Pop");
				SoundPlayer.instance.PlaySound("Collect");
				
				Go.to(_buttonGift, 0.5f, new TweenConfig().setDelay(0f).floatProp("scale", 1f).setEaseType(EaseType.SineOut));
				SpawnDiamonds();
				
				SwingGameMain.instance.Flash();
				
				// Input is unblocked only here, so the click eater covers exactly the reveal.
				_buttonClickEater.RemoveFromContainer();
				if(FreeGiftManager.instance.nrOfGiftsClaimed == 3 && !Settings.instance.remindersOn)
				{
					AskToEnableReminders();
				}
				
				_state = GameOverMenuStates.Open;
				_progress = 0f;
			}
		}
		
		_buttonShareProgress += 3f * time;
		// The timer advances 3 units a second, and wobbling happens only while its integer part
		// mod 6 is 4 or 5: 2/3 s in every 2 s, as a 4-degree sine with a 1/3 s period.
		if(((int)_buttonShareProgress % (2 * 3)) > 3 && !_unlocking)
		{
			_buttonShare.rotation = Mathf.Sin(_buttonShareProgress * Mathf.PI * 2f) * 4f;
		}
		else
		{
			_buttonShare.rotation = 0;	
		}
		
		
		if(_activeButtonExtra != null)
		{
			// The active extra button gets its own per-frame update while it is shown.
			_activeButtonExtra.Update(time);
		}
		
		switch(_toGoType)
		{
			case ToGoTypes.TimeUntilNextFreeGift:
				// Rebuilds the countdown text every frame and lays the row out again because the
				// label width can change.
				_toGoLabel.text = string.Format(TextManager.GetInstance().GetText("TIME_UNTIL_FREE_GIFT"), FreeGiftManager.instance.GetTimeUntilNextGift());
				_toGoSpacer.UpdatePositions();
				break;
		}
		
		if(_colorshiftRecordLabel)
		{
			_colorShiftProgress += time * 5f;
			// Color.Lerp clamps its factor, so the colour stays at the base during the negative
			// half of the sine; the scale swings between 0.675 and 0.725.
			_recordLabel.color = Color.Lerp(Defines.TEXT_GAME_OVER_COLOR, Defines.TEXT_GAME_OVER_HIGHLIGHT_COLOR, Mathf.Sin(_colorShiftProgress));
			_recordLabel.scale = 0.7f + Mathf.Sin(_colorShiftProgress) * 0.025f;
		}
		
		if(_sharing)
		{
			// Progress reaches 1 in 1/3 s, and targetScale hits 0 at progress 2/3. The extra and
			// replay buttons are only ever shrunk, never grown, so one still popping in is capped;
			// the small buttons are set directly.
			_sharingProgress += 3f * time;
			_sharingProgress = Mathf.Clamp01(_sharingProgress);
			
			float targetScale = NMMath.Lerp_clamp_ease(1f, 0f, _sharingProgress * 1.5f, EaseMethods.easeMethodLinear);
			if(_activeButtonExtra != null && _activeButtonExtra.scale > targetScale)
			{
				_activeButtonExtra.scale = targetScale;
			}
			if(_buttonReplay.scale > targetScale)
			{
				_buttonReplay.scale = targetScale;
			}
			
			_buttonHome.scale = targetScale;
			_buttonCharacters.scale = targetScale;
			_buttonShare.scale = targetScale;
			_buttonLeaderboards.scale = targetScale;
			_buttonAchievements.scale = targetScale;
			
			_background.height = NMMath.Lerp(_labelSpacer.height, _backgroundShareHeight, _sharingProgress);
			// Moving the centre up by half the height difference keeps the top edge fixed while
			// the bottom rises.
			_background.y = NMMath.Lerp(0f, (_labelSpacer.height - _backgroundShareHeight) * 0.5f, _sharingProgress);
		}
		else if(_sharingProgress > 0f)
		{			
			// Reverses the sharing layout; the back-eased curve on progress * 0.8 gives scale 1
			// when progress reaches 0, and all small buttons copy replay's scale.
			_sharingProgress -= 3f * time;
			_sharingProgress = Mathf.Clamp01(_sharingProgress);
			
			if(_activeButtonExtra != null)
			{
				_activeButtonExtra.scale = NMMath.Lerp_clamp_ease(1f, 0f, _sharingProgress * 0.8f, EaseMethods.easeMethodInOutBack);
			}
			
			_buttonReplay.scale = NMMath.Lerp_clamp_ease(1f, 0f, _sharingProgress * 0.8f, EaseMethods.easeMethodInOutBack);
			_buttonHome.scale = _buttonReplay.scale;
			_buttonCharacters.scale = _buttonReplay.scale;
			_buttonShare.scale = _buttonReplay.scale;
			_buttonLeaderboards.scale = _buttonReplay.scale;
			_buttonAchievements.scale = _buttonReplay.scale;
			
			_background.height = NMMath.Lerp(_labelSpacer.height, _backgroundShareHeight, _sharingProgress);
			_background.y = NMMath.Lerp(0f, (_labelSpacer.height - _backgroundShareHeight) * 0.5f, _sharingProgress);
		}
	}
	
	public GameOverMenuStates state
	{
		get { return _state; }
	}
}

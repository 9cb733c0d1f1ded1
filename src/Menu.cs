/*
 * Builds the main menu screen: a black backdrop, a centred column with the logo and three
 * statistic labels, and a bottom row of buttons in three columns. The constructor lays everything
 * out once and wires each button's release signal either to one of the public events, which the
 * caller subscribes to, or to opening an external link. Setup must be called each time the menu is
 * shown, because it refreshes the label texts from Stats and LocalAchievements and hides them
 * until a score above zero exists.
 */
using UnityEngine;

public class Menu : FContainer
{
	public delegate void MenuEventHandler();

	/// <summary>
	/// Used only by SettingsPressed, which also passes how long the button was held.
	/// </summary>
	public delegate void MenuEventHandlerWithTime(float downTime);

	public event MenuEventHandler PlayPressed;

	public event MenuEventHandler CharactersPressed;

	public event MenuEventHandler RatePressed;

	public event MenuEventHandler LikePressed;

	public event MenuEventHandlerWithTime SettingsPressed;

	private FSprite _background;

	private float _backgroundAlpha;

	private FSpacer _logoSpacer;

	private FSpacer _labelSpacer;

	private FSpacer _buttonSpacer;

	private FSprite _logo;

	private FLabel _scoreLabel;

	private FLabel _gamesPlayedLabel;

	private FLabel _completionLabel;

	private FButtonScale _buttonPlay;

	private FButtonScale _buttonCharacters;

	private FButtonScale _buttonSettings;

	private FButtonScale _buttonRate;

	private FButtonScale _buttonTwitter;

	private FButtonScale _buttonLike;

	public Menu()
	{
		_background = new FSprite("Blank");
		_background.color = Color.black;
		_background.width = Futile.screen.width;
		// The backdrop is taller than the screen so it still covers the view after the whole
		// container is moved up by 25 at the end of the constructor.
		_background.height = Futile.screen.height * 1.5f;
		AddChild(_background);
		_logoSpacer = new FSpacer(FSpacerType.Vertical, false);
		// With autoUpdate off, spacers reposition their children only when UpdatePositions is
		// called, so every layout pass below is explicit.
		_logoSpacer.autoUpdate = false;
		_logoSpacer.spacing = Defines.GUI_SPACING * 4f;
		AddChild(_logoSpacer);
		FSprite logoPadding = new FSprite("Blank");
		logoPadding.alpha = 0f;
		logoPadding.height = 5f;
		_logoSpacer.AddChild(logoPadding);
		_logo = new FSprite("Logo");
		_logoSpacer.AddChild(_logo);
		_labelSpacer = new FSpacer(FSpacerType.Vertical, false);
		_labelSpacer.autoUpdate = false;
		_labelSpacer.spacing = 0f;
		_logoSpacer.AddChild(_labelSpacer);
		_scoreLabel = new FLabel("Font", "-");
		_scoreLabel.color = Defines.TEXT_HIGHSCORE_COLOR;
		_labelSpacer.AddChild(_scoreLabel);
		_gamesPlayedLabel = new FLabel("Font", "-");
		_gamesPlayedLabel.color = Defines.TEXT_HIGHSCORE_COLOR;
		_gamesPlayedLabel.scale = 0.7f;
		_labelSpacer.AddChild(_gamesPlayedLabel);
		_completionLabel = new FLabel("Font", string.Format(TextManager.GetInstance().GetText("GAME_COMPLETION"), LocalAchievements.instance.CalcCompletion().ToString("N1")));
		_completionLabel.color = Defines.TEXT_HIGHSCORE_COLOR;
		_completionLabel.scale = 0.7f;
		_labelSpacer.AddChild(_completionLabel);
		// The inner label column is laid out before the logo column that contains it, so the outer
		// column measures the labels at their final size.
		_labelSpacer.UpdatePositions();
		_logoSpacer.UpdatePositions();
		AddChild(new FSprite("Blank")
		{
			width = 0f
		});
		_buttonSpacer = new FSpacer(FSpacerType.Horizontal, false);
		_buttonSpacer.autoUpdate = false;
		AddChild(_buttonSpacer);
		FSpacer leftColumn = new FSpacer(FSpacerType.Vertical, false);
		leftColumn.autoUpdate = false;
		leftColumn.spacing = Defines.GUI_SPACING * 3f;
		_buttonSpacer.AddChild(leftColumn);
		_buttonCharacters = new FButtonScale("Button_Characters", 10f);
		leftColumn.AddChild(_buttonCharacters);
		_buttonSettings = new FButtonScale("Button_Settings", 10f);
		leftColumn.AddChild(_buttonSettings);
		_buttonPlay = new FButtonScale("Button_Play", 10f);
		_buttonSpacer.AddChild(_buttonPlay);
		FSpacer rightColumn = new FSpacer(FSpacerType.Vertical, false);
		rightColumn.autoUpdate = false;
		rightColumn.spacing = Defines.GUI_SPACING * 3f;
		_buttonSpacer.AddChild(rightColumn);
		_buttonRate = new FButtonScale("Button_Rate", 10f);
		_buttonTwitter = new FButtonScale("Button_Twitter", 10f);
		rightColumn.AddChild(_buttonTwitter);
		_buttonLike = new FButtonScale("Button_Like", 10f);
		rightColumn.AddChild(_buttonLike);
		// Both side columns are laid out before the horizontal row so the row measures their
		// finished heights.
		leftColumn.UpdatePositions();
		rightColumn.UpdatePositions();
		// Sets the gap between the side columns and the play button; e.g. a 320 wide screen, a 100
		// wide play sprite and a 40 wide characters sprite give (320 - 100) * 0.25 - 40 * 0.5 =
		// 35.
		_buttonSpacer.spacing = (Futile.screen.width - _buttonPlay.sprite.width) * 0.25f - _buttonCharacters.sprite.width * 0.5f;
		_buttonSpacer.UpdatePositions();
		_logoSpacer.y = Futile.screen.halfHeight * 0.3f;
		// Adds half the row height to the screen's lower edge; e.g. halfHeight 240, row height 60
		// and GUI_SPACING 4 give -240 + 30 + 40 = -170.
		_buttonSpacer.y = -Futile.screen.halfHeight + _buttonSpacer.height * 0.5f + Defines.GUI_SPACING * 10f;
		_buttonPlay.SignalRelease += delegate(FButton button)
		{
			if (this.PlayPressed != null)
			{
				this.PlayPressed();
			}
		};
		_buttonCharacters.SignalRelease += delegate(FButton button)
		{
			if (this.CharactersPressed != null)
			{
				this.CharactersPressed();
			}
		};
		_buttonSettings.SignalRelease += delegate(FButton button)
		{
			// The hold duration is read from the button itself so subscribers can react
			// differently to a long press.
			float downTime = (button as FButtonScale).downTime;
			if (this.SettingsPressed != null)
			{
				this.SettingsPressed(downTime);
			}
		};
		_buttonLike.SignalRelease += delegate(FButton button)
		{
			if (this.LikePressed != null)
			{
				this.LikePressed();
			}
		};
		_buttonRate.SignalRelease += delegate(FButton button)
		{
			if (this.RatePressed != null)
			{
				this.RatePressed();
			}
		};
		_buttonTwitter.SignalRelease += delegate
		{
			Application.OpenURL("https://twitter.com/examplegame");
		};
		y = 25f;
	}

	/// <summary>
	/// Refreshes the labels from the current statistics; call it before each showing, because the
	/// constructor fills only the completion text.
	/// </summary>
	public void Setup()
	{
		_background.alpha = 0f;
		// The "#,##0" format adds group separators and drops decimals, so a record of 12345 shows
		// as "12,345".
		_scoreLabel.text = string.Format(TextManager.GetInstance().GetText("BEST_SCORE"), Stats.instance.scoreRecord.ToString("#,##0"));
		_gamesPlayedLabel.text = string.Format(TextManager.GetInstance().GetText("GAMES_PLAYED"), Stats.instance.gamesPlayed.ToString("#,##0"));
		// "N1" keeps one decimal place, so a completion of 87.26 is shown as "87.3".
		_completionLabel.text = string.Format(TextManager.GetInstance().GetText("GAME_COMPLETION"), LocalAchievements.instance.CalcCompletion().ToString("N1"));
		_logoSpacer.y = Futile.screen.halfHeight * 0.3f;
		// A player whose record is still 0 sees none of the three labels; any record above 0 makes
		// all three visible.
		if (Stats.instance.scoreRecord > 0)
		{
			_scoreLabel.alpha = 1f;
			_gamesPlayedLabel.alpha = 1f;
			_completionLabel.alpha = 1f;
		}
		else
		{
			_scoreLabel.alpha = 0f;
			_gamesPlayedLabel.alpha = 0f;
			_completionLabel.alpha = 0f;
		}
		// The backdrop ends at the stored _backgroundAlpha.
		_background.alpha = _backgroundAlpha;
	}

	/// <summary>
	/// Raises PlayPressed only when it has subscribers, since invoking a null event would throw.
	/// </summary>
	private void HandlePlayPressed(FButton button)
	{
		if (PlayPressed != null)
		{
			PlayPressed();
		}
	}

	private void HandleCharactersPressed(FButton button)
	{
		if (CharactersPressed != null)
		{
			CharactersPressed();
		}
	}

	/// <summary>
	/// Mirrors the settings release handler: the hold time is read first and passed on only if
	/// SettingsPressed has subscribers.
	/// </summary>
	private void HandleSettingsPressed(FButton button)
	{
		float downTime = (button as FButtonScale).downTime;
		if (SettingsPressed != null)
		{
			SettingsPressed(downTime);
		}
	}

	private void HandleLikePressed(FButton button)
	{
		if (LikePressed != null)
		{
			LikePressed();
		}
	}

	private void HandleRatePressed(FButton button)
	{
		if (RatePressed != null)
		{
			RatePressed();
		}
	}

	private static void HandleTwitterPressed(FButton button)
	{
		Application.OpenURL("https://twitter.com/examplepublisher");
	}
}

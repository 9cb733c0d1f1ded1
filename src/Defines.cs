/*
 * Holds game-wide constants and static settings: version numbers, volumes, diamond rewards, layout
 * metrics, and UI colours built from hex values through NMMath.GetColorFromHex.
 */
using UnityEngine;

public class Defines
{
	public const float	GAME_ID						= 16.0f;
	public const int	VERSION						= 11;
	public const int	DELETE_BEFORE_VERSION		= 11;

	public const float	SOUND_VOLUME				= 1.0f;
	public const float	MUSIC_VOLUME				= 1.0f;

	public const int	DIAMONDS_PER_VIDEO			= 20;
	public const int	DIAMONDS_PER_CHARACTER		= 100;

	public static Color	COLOR_CIRCLE				= NMMath.GetColorFromHex(0xFFFFFF);
	public static Color COLOR_CIRCLE_NEXT			= NMMath.GetColorFromHex(0xFFFFFF);
	public static Color COLOR_CIRCLE_INACTIVE		= NMMath.GetColorFromHex(0xFFFFFF);

	public static float	GAME_SCALE					= 1.0f;
	/// <summary>
	/// Copies GAME_SCALE at type initialisation. Static initialisers run in textual order, so this
	/// gets 1.0 and does not follow later changes to GAME_SCALE.
	/// </summary>
	public static float	GAME_SCALE_INV				= GAME_SCALE;
	/// <summary>
	/// Screen sizes are read from Futile.screen once, when Defines is first used, so Futile.screen
	/// has to exist by then, and later screen changes are not reflected here.
	/// </summary>
	public static float	GAME_WIDTH					= Futile.screen.width;
	public static float	GAME_HEIGHT					= Futile.screen.height;
	public static float	GAME_HALF_WIDTH				= Futile.screen.halfWidth;
	public static float	GAME_HALF_HEIGHT			= Futile.screen.halfHeight;
	public static float	GUI_SPACING					= 5.0f;
	public static float	SHADOW_OFFSET				= 5.0f;
	public static float	SHADOW_ALPHA				= 0.3f;

	public static int	DIALOG_DEFAULT_WIDTH		= 160;

	public static Color DIALOG_DARKEN_COLOR			= NMMath.GetColorFromHex(0x05292D);

	public static Color TEXT_HIGHSCORE_COLOR		= NMMath.GetColorFromHex(0x323232);

	public static Color TEXT_HIGHSCORE_HIGHLIGHT_COLOR      = NMMath.GetColorFromHex(0xFE7D45);

	public static Color TEXT_GAME_OVER_COLOR		= NMMath.GetColorFromHex(0xffffff);

	public static Color TEXT_GAME_OVER_HIGHLIGHT_COLOR		= NMMath.GetColorFromHex(0xE4464C);

	public static Color TEXT_COLOR					= NMMath.GetColorFromHex(0x39747B);

	public static Color BUTTON_TEXT_COLOR			= NMMath.GetColorFromHex(0xffffff);

	public static Color HEADER_TEXT_COLOR			= NMMath.GetColorFromHex(0xD92E3B);

	public static Color CREDIT_TEXT_COLOR			= NMMath.GetColorFromHex(0xD92E3B);

	public static Color URL_TEXT_COLOR   			= NMMath.GetColorFromHex(0x62B0B9);
}

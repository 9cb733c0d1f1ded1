/// <summary>
/// Names the game's screens, the states that the player, rope, trail, diamonds, score markers,
/// floaters, dialogs and game-over menu step through, and settings for particles, quality,
/// controls, leaderboards and score loading and posting. Each is a plain enum numbered from zero in
/// order, so its first member is the value an unset field of that type holds.
/// </summary>
public enum PageTypes
{
	LoadingPage,
	GamePage
}

/// <summary>
/// Game treats Idle, Shifting, Roping and Landed as standing on a platform; Swinging, Crashed and
/// Walked_Off are not.
/// </summary>
public enum PlayerStates
{
	Idle,
	Shifting,
	Roping,
	Swinging,
	Landed,
	Crashed,
	Walked_Off
}

public enum RopeStates
{
	Idle,
	Roping,
	Swinging,
	Removing
}

public enum TrailStates
{
	TrailState_Normal,
	TrailState_Removing,
	TrailState_Obsolete
}

public enum DiamondStates
{
	Idle,
	Dropping,
	Disappearing,
	Done
}

public enum ScoreMarkerStates
{
	Idle,
	Delay,
	Appearing,
	Hiding,
	Done
}

public enum FloaterStates
{
	Appearing,
	Floating,
	Disappearing,
	Done
}

public enum DialogStates
{
	Idle,
	Opening,
	Closing
}

public enum DialogAnimations
{
	None,
	Instant,
	GrowShrink,
	GrowShrinkAlpha,
	SlideUp,
	SlideDown,
	SlideLeft,
	SlideRight
}

public enum GameOverMenuStates
{
	Closed,
	Opening,
	Open,
	FreeGift,
	Closing
}

public enum GameOverExtraButtons
{
	None,
	FreeGift,
	Gift,
	WatchVideo,
	Unlock,
	Facebook,
	Rate,
	NextFreeGift,
	ToGo
}

public enum ToGoTypes
{
	None,
	TimeUntilNextFreeGift
}

// None (the default) means no gift is pending, so one can be offered.
public enum FreeGiftStates
{
	None,
	ReadyForOpening,
	Opened,
	Waiting
}

public enum ParticleTypes
{
	Linear,
	Radial,
	Gravity
}

public enum EmitterSpawnTypes
{
	Point,
	Circle
}

public enum RotationTypes
{
	StartEnd,
	PerSecond
}

public enum ColorTypes
{
	None,
	HSL
}

public enum QualityLevel
{
	Low,
	High
}

public enum ControlMethods
{
	Tap
}

public enum Leaderboards
{
	Best_Score
}

public enum LeaderboardPlayerScopes
{
	Friends,
	Global
}

public enum ScoreLoadStates
{
	None,
	LocalScore,
	FriendsScores,
	GlobalScores,
	Done,
	Error
}

public enum ScorePostStates
{
	None,
	Posting,
	Done,
	Error
}

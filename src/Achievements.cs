// Same order as LocalAchievements.Init and the achievements dialog.
public enum Achievements
{
	Swing_5_Games,
	Swing_100_Games,
	Swing_1000_Games,
	Swing_100000_Landings,
	Swing_10_Points,
	Swing_20_Points,
	Swing_30_Points,
	Swing_40_Points,
	Swing_50_Points,
	Swing_100_Diamonds,
	Swing_1000_Diamonds,
	Swing_10000_Diamonds,
	Swing_Minus_100_Diamonds,
	Swing_10_Characters,
	Swing_20_Characters,
	Swing_30_Characters,
	Swing_Whoops
}

// Stand-in for Futile's FCapturedTouchableInterface: a marker the game's touch targets carry (FTouchManager orders targets by draw order).
public interface FCapturedTouchableInterface
{
}

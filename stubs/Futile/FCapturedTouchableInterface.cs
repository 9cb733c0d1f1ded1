// Stand-in for Futile's FCapturedTouchableInterface: something that can capture a touch; higher touchPriority (drawn later) goes first.
public interface FCapturedTouchableInterface
{
	int touchPriority { get; }
}

// Stand-in for Unity's KeyCode: the keys the game and the example use.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape
	}
}

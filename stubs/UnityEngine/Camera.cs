// Stand-in for Unity's Camera: holds the clear colour; nothing is rendered.
namespace UnityEngine
{
	public class Camera : Component
	{
		public Color backgroundColor;
	}
}

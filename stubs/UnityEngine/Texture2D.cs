// Stand-in for Unity's Texture2D: an image (no pixels are kept).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
	}
}

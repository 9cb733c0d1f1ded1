// Stand-in for Unity's Texture: an image (no pixels are kept).
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}

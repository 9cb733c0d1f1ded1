// Stand-in for Spine's BoneData: a bone's name, parent and setup position, as loaded from the skeleton file.
namespace Spine
{
	public class BoneData
	{
		public string Name;
		public BoneData Parent;
		public float X;
		public float Y;
	}
}

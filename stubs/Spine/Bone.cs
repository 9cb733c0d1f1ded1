// Stand-in for Spine's Bone: a bone of a live skeleton with its world position.
namespace Spine
{
	public class Bone
	{
		public BoneData Data;
		public Bone Parent;
		public float WorldX;
		public float WorldY;

		public Bone(BoneData data, Bone parent)
		{
			Data = data;
			Parent = parent;
		}
	}
}

// Stand-in for Spine's Skeleton: the live bones of one sprite; world positions are the setup pose, scaled.
using System.Collections.Generic;

namespace Spine
{
	public class Skeleton
	{
		public List<Bone> Bones = new List<Bone>();

		public Skeleton(SkeletonData data)
		{
			foreach (BoneData boneData in data.Bones)
			{
				Bone parent = boneData.Parent == null ? null : Bones[data.Bones.IndexOf(boneData.Parent)];
				Bones.Add(new Bone(boneData, parent));
			}
		}

		public Bone FindBone(string boneName)
		{
			return Bones.Find(b => b.Data.Name == boneName);
		}

		// Parents come before their children, so one pass places every bone.
		public void UpdateWorldTransform(float scaleX, float scaleY)
		{
			foreach (Bone bone in Bones)
			{
				bone.WorldX = bone.Data.X * scaleX + (bone.Parent == null ? 0f : bone.Parent.WorldX);
				bone.WorldY = bone.Data.Y * scaleY + (bone.Parent == null ? 0f : bone.Parent.WorldY);
			}
		}
	}
}

// Stand-in for Spine's SkeletonData: the bones (setup pose, parents first) and animation lengths read from a skeleton JSON file.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Spine
{
	public class SkeletonData
	{
		public List<BoneData> Bones = new List<BoneData>();
		public Dictionary<string, float> AnimationDurations = new Dictionary<string, float>();

		public SkeletonData(string json)
		{
			JObject root = JObject.Parse(json);
			foreach (JToken bone in root["bones"])
			{
				BoneData data = new BoneData();
				data.Name = (string)bone["name"];
				data.X = (float?)bone["x"] ?? 0f;
				data.Y = (float?)bone["y"] ?? 0f;
				string parent = (string)bone["parent"];
				if (parent != null)
				{
					data.Parent = Bones.Find(b => b.Name == parent);
					if (data.Parent == null)
					{
						throw new FormatException("Parent bone not found: " + parent);
					}
				}
				Bones.Add(data);
			}
			if (root["animations"] != null)
			{
				foreach (JProperty animation in ((JObject)root["animations"]).Properties())
				{
					AnimationDurations[animation.Name] = (float?)animation.Value["duration"] ?? 0f;
				}
			}
		}
	}
}

// Stand-in for the Futile Spine runtime's GSpineManager: loads skeleton files from Resources and keeps them by id.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GSpineManager
{
	private static Dictionary<string, Spine.SkeletonData> _skeletons = new Dictionary<string, Spine.SkeletonData>();

	public static bool DoesContainSkeleton(string skeletonId)
	{
		return _skeletons.ContainsKey(skeletonId);
	}

	// The skeleton is kept under its file name, which is the id sprites ask for.
	public static void LoadSpine(string fileName, string jsonPath)
	{
		TextAsset json = Resources.Load<TextAsset>(jsonPath);
		if (json == null)
		{
			throw new FileNotFoundException("Spine skeleton not found in Resources: " + jsonPath);
		}
		_skeletons[fileName] = new Spine.SkeletonData(json.text);
	}

	internal static Spine.SkeletonData GetSkeletonData(string skeletonId)
	{
		Spine.SkeletonData data;
		if (!_skeletons.TryGetValue(skeletonId, out data))
		{
			throw new KeyNotFoundException("Spine skeleton not loaded: " + skeletonId);
		}
		return data;
	}
}

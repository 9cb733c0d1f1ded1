// Stand-in for Unity's Resources: text from <app folder>/Resources/<path>(.txt|.json); sounds are blank placeholders.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] _textExtensions = { ".txt", ".json" };

		// A TextAsset (null when no file has that path) or an AudioClip.
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(AudioClip)) return (T)(Object)new AudioClip(Path.GetFileName(path));
			foreach (string extension in _textExtensions)
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file));
			}
			return null;
		}
	}
}

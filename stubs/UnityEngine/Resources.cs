// Stand-in for Unity's Resources: text from <app folder>/Resources/<path>(.txt|.json|.bytes); sounds and images are blank placeholders.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] _textExtensions = { ".txt", ".json", ".bytes" };

		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string name = Path.GetFileName(path);
			if (typeof(AudioClip).IsAssignableFrom(systemTypeInstance)) return new AudioClip(name);
			if (typeof(Texture).IsAssignableFrom(systemTypeInstance))
			{
				Texture2D texture = new Texture2D(1, 1);
				texture.name = name;
				return texture;
			}
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			foreach (string extension in _textExtensions)
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (File.Exists(file))
				{
					TextAsset asset = new TextAsset(File.ReadAllBytes(file));
					asset.name = name;
					return asset;
				}
			}
			return null;
		}

		public static void UnloadAsset(Object assetToUnload) { }
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts by key for the current language, read from Resources/Texts/<code>.txt: one KEY=text a
/// line, blank lines and lines starting with # skipped, \n in a text is a line break. An empty
/// code means English, the one language there is.
/// </summary>
public class TextManager
{
	public const string defaultLanguage = "en";

	private static TextManager _instance;

	private Dictionary<string, string> _texts = new Dictionary<string, string>();

	private TextManager()
	{
	}

	/// <summary>
	/// The first call sets up the system language.
	/// </summary>
	public static TextManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new TextManager();
			_instance.LoadLanguage(JalneRen.GetSystemLanguage());
		}

		return _instance;
	}

	public void LoadLanguage(string code)
	{
		if(string.IsNullOrEmpty(code))
		{
			code = defaultLanguage;
		}

		TextAsset asset = Resources.Load<TextAsset>("Texts/" + code);
		if(asset == null)
		{
			Debug.LogError("No texts found for language " + code);
			return;
		}

		_texts.Clear();

		string[] lines = asset.text.Split('\n');
		foreach(string rawLine in lines)
		{
			string line = rawLine.TrimEnd('\r');
			if(line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
			{
				continue;
			}

			int separator = line.IndexOf('=');
			if(separator <= 0)
			{
				continue;
			}

			string key = line.Substring(0, separator).Trim();
			string text = line.Substring(separator + 1).Replace("\\n", "\n");
			_texts[key] = text;
		}
	}

	/// <summary>
	/// An unknown key is logged and returned as it is, so it shows on screen.
	/// </summary>
	public string GetText(string key)
	{
		string text;
		if(_texts.TryGetValue(key, out text))
		{
			return text;
		}

		Debug.LogWarning("Unknown text key: " + key);
		return key;
	}
}

using UnityEngine;

/// <summary>
/// Text saved in PlayerPrefs under a key: objects are written as JSON, strings as they are. The
/// data is kept plain, so decryptedData is simply the saved text.
/// </summary>
public class SavedData
{
	public string decryptedData;

	public SavedData(string data)
	{
		decryptedData = data;
	}

	/// <summary>
	/// Null when nothing was saved under the key.
	/// </summary>
	public static SavedData Load(string key)
	{
		if(!PlayerPrefs.HasKey(key))
		{
			return null;
		}

		return new SavedData(PlayerPrefs.GetString(key));
	}

	public static void Save(object data, string key)
	{
		string text = data as string;
		if(text == null)
		{
			text = JsonFx.Json.JsonWriter.Serialize(data);
		}

		PlayerPrefs.SetString(key, text);
		PlayerPrefs.Save();
	}
}

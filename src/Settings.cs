/*
 * Holds player preferences in a singleton saved through SavedData under the key "Settings"; Load
 * reads them back with JsonFx into a new Settings object.
 */
using System;

public class Settings
{
    private const String _key = "Settings";
    private static Settings _instance;

    public Boolean remindersOn;
    public Boolean soundFxOn = true;
    public Boolean musicOn = true;
    public QualityLevel qualityLevel = QualityLevel.High;
    public ControlMethods controlMethod = ControlMethods.Tap;
    public String language = String.Empty;

    public String activeCharacter;
    public Boolean randomizeCharacter;


    public static Settings instance {
        get {
            if (ReferenceEquals(_instance, null))
            {
                _instance = new Settings();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Replaces the singleton rather than filling this object, so a reference to the old instance
    /// keeps its old values. Missing data falls back to the defaults, and so does data that fails
    /// to deserialise, which is logged first.
    /// </summary>
    public void Load()
    {
        SavedData data = SavedData.Load(_key);

        if (data != null)
        {
            try 
            {
                _instance = JsonFx.Json.JsonReader.Deserialize<Settings>(data.decryptedData);      
            }
            catch (Exception e) 
            {
                UnityEngine.Debug.Log(String.Empty + e);

                _instance = new Settings();
            }
        }
        else
        {
            _instance = new Settings();
        }
    }

    public void Save()
    {
        // Saves this object, which after Load or Reset may no longer be the current instance.
        SavedData.Save(this, _key);
    }

    /// <summary>
    /// Replaces the singleton with the defaults and saves them.
    /// </summary>
    public void Reset()
    {
        _instance = new Settings();
        
        _instance.Save();
    }
}

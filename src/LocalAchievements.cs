/*
 * Keeps local progress for a fixed set of achievements, stores it through SavedData, and passes
 * progress changes to ScoresAndAchievementsManager. Entries live in static collections, a list in
 * registration order and a dictionary keyed by id, and every method reads and writes these. Load
 * restores saved entries, then Init registers each known achievement with its current target,
 * creating any that are missing, and saves. Check reads the player's stats, recomputes each
 * percentage through UpdateAchievement, reports the changes, and saves once at the end.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class LocalAchievement
{
    // Persistant
    public Achievements     achievementId;
    public int              valueCurrent;
    public int              valueNeeded;
    /// <summary>
    /// Last percentage computed and reported. UpdateAchievement compares against it to decide
    /// whether to report again, and CalcCompletion sums it.
    /// </summary>
    public float            percentageReported;
    
    public float CalcPercentage()
    {
        // Percentage of valueNeeded reached, clamped to 0..100: 3 of 5 gives 60, and 150 of 100
        // gives 100.
        float percentage = (float)valueCurrent / (float)valueNeeded * 100f;
        percentage = Mathf.Clamp(percentage, 0, 100);
        return percentage;
    }
}

public class LocalAchievements
{
    private const string _keyAchievements = "Achievements";
    private static LocalAchievements _instance;
    
    /// <summary>
    /// Static, so the list and the dictionary outlive any instance, and Load appends to whatever
    /// they already hold.
    /// </summary>
    static List<LocalAchievement> _achievements = new List<LocalAchievement>();
    static Dictionary<Achievements, LocalAchievement> _achievementsById 
        = new Dictionary<Achievements, LocalAchievement>();
    
    private LocalAchievements()
    {
    }
    
    /// <summary>
    /// Entries are appended without clearing first; a duplicate id makes Dictionary.Add throw, and
    /// the catch turns that into a full Reset. Init runs on every path, so after Load each known
    /// achievement exists even when storage was empty or unreadable.
    /// </summary>
    public void Load()
    {
        SavedData data = SavedData.Load(_keyAchievements);
        if (data != null)
        {
            try
            {
                LocalAchievement[] achievements =
                    JsonReader.Deserialize<LocalAchievement[]>(data.decryptedData);
                foreach (LocalAchievement achievement in achievements)
                {
                    _achievements.Add(achievement);
                    _achievementsById.Add(achievement.achievementId, achievement);
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(string.Empty + ex);
                Reset();
            }
        }
        else
        {
            Reset();
        }
        Init();
    }
    
    /// <summary>
    /// Reuses an existing entry when the id is known, keeping its saved valueCurrent and
    /// percentageReported while overwriting valueNeeded, so changed targets apply to old saves.
    /// </summary>
    void AddAchievement(Achievements achievementId, int valueNeeded)
    {
        LocalAchievement achievement = null;
        if (_achievementsById.ContainsKey(achievementId))
        {
            achievement = _achievementsById[achievementId];
        }
        else
        {
            achievement = new LocalAchievement();
            _achievements.Add(achievement);
            _achievementsById.Add(achievementId, achievement);
        }
        achievement.achievementId = achievementId;
        achievement.valueNeeded = valueNeeded;
    }
    
    private void Init()
    {
        // Registration order sets the list order, which Save writes and CalcCompletion walks.
        AddAchievement(Achievements.Swing_5_Games, 5);
        AddAchievement(Achievements.Swing_100_Games, 100);
        AddAchievement(Achievements.Swing_1000_Games, 1000);        
        AddAchievement(Achievements.Swing_100000_Landings, 100000);
        AddAchievement(Achievements.Swing_10_Points, 10);
        AddAchievement(Achievements.Swing_20_Points, 20);
        AddAchievement(Achievements.Swing_30_Points, 30);  
        AddAchievement(Achievements.Swing_40_Points, 40);
        AddAchievement(Achievements.Swing_50_Points, 50);
        AddAchievement(Achievements.Swing_100_Diamonds, 100);
        AddAchievement(Achievements.Swing_1000_Diamonds, 1000);
        AddAchievement(Achievements.Swing_10000_Diamonds, 10000);
        AddAchievement(Achievements.Swing_Minus_100_Diamonds, 100);
        AddAchievement(Achievements.Swing_10_Characters, 10);
        AddAchievement(Achievements.Swing_20_Characters, 20);
        AddAchievement(Achievements.Swing_30_Characters, 30);
        AddAchievement(Achievements.Swing_Whoops, 1);
        // The constructor is private and only the instance property calls it, so _instance is
        // already set whenever any method here runs.
        _instance.Save();
    }
    
    public void Save()
    {
        SavedData.Save(_achievements, _keyAchievements);
    }
    
    /// <summary>
    /// Clears memory and the stored key, then Init rebuilds every achievement at zero progress and
    /// saves it.
    /// </summary>
    public void Reset()
    {
        _achievements.Clear();
        _achievementsById.Clear();
        PlayerPrefs.DeleteKey(_keyAchievements);
        _instance.Init();
    }
    
    void UpdateAchievement(Achievements achievementId, int newValue, bool forceReport)
    {
        if (_achievementsById.ContainsKey(achievementId))
        {
            LocalAchievement achievement = _achievementsById[achievementId];
            // Kept from before the recalculation so that a crossing of 100 can be detected below.
            float oldPercentage = achievement.percentageReported;
            achievement.valueCurrent = newValue;
            achievement.percentageReported = achievement.CalcPercentage();
            // Reports when the percentage changed, or when forceReport is set and the achievement
            // is complete, so completed achievements can be sent again. Example: with valueNeeded
            // 100, an old 40% and a new value of 100 give 100%, so it reports and, when not
            // connected, queues the unlocked message.
            if (oldPercentage != achievement.percentageReported ||
                (forceReport && achievement.percentageReported >= 100))
            {
                // The message bar notice appears only on the step up to 100 and only while not
                // connected.
                if (oldPercentage < 100 && achievement.percentageReported >= 100 && ! ScoresAndAchievementsManager.instance.connected)
                {
                    MessageBar.instance.AddMessageToQueue(TextManager.GetInstance().GetText("ACHIEVEMENT_UNLOCKED"), GetAchievementText(achievementId), "Achievement", 1.0f, 3);
                }
                ScoresAndAchievementsManager.instance.ReportAchievement(achievementId, achievement.percentageReported);
            }
        }
    }
    
    /// <summary>
    /// Each stat feeds every achievement that tracks it, so several thresholds share one stat, and
    /// UpdateAchievement ignores unknown ids. A single Save after all the updates stores the new
    /// percentages.
    /// </summary>
    public void Check(bool forceReport = false)
    {
        UpdateAchievement(Achievements.Swing_5_Games, Stats.instance.gamesPlayed, forceReport);
        UpdateAchievement(Achievements.Swing_100_Games, Stats.instance.gamesPlayed, forceReport);
        UpdateAchievement(Achievements.Swing_1000_Games, Stats.instance.gamesPlayed, forceReport);
        UpdateAchievement(Achievements.Swing_100000_Landings, Stats.instance.scoreTotal, forceReport);
        UpdateAchievement(Achievements.Swing_10_Points, Stats.instance.scoreRecord, forceReport);
        UpdateAchievement(Achievements.Swing_20_Points, Stats.instance.scoreRecord, forceReport);
        UpdateAchievement(Achievements.Swing_30_Points, Stats.instance.scoreRecord, forceReport);
        UpdateAchievement(Achievements.Swing_40_Points, Stats.instance.scoreRecord, forceReport);
        UpdateAchievement(Achievements.Swing_50_Points, Stats.instance.scoreRecord, forceReport);
        UpdateAchievement(Achievements.Swing_100_Diamonds, Stats.instance.diamondsCollectedTotal, forceReport);
        UpdateAchievement(Achievements.Swing_1000_Diamonds, Stats.instance.diamondsCollectedTotal, forceReport);
        UpdateAchievement(Achievements.Swing_10000_Diamonds, Stats.instance.diamondsCollectedTotal, forceReport);
        UpdateAchievement(Achievements.Swing_Minus_100_Diamonds, Stats.instance.diamondsLostTotal, forceReport);
        UpdateAchievement(Achievements.Swing_10_Characters, CharacterData.instance.CountUnlockedCharacters(), forceReport);
        UpdateAchievement(Achievements.Swing_20_Characters, CharacterData.instance.CountUnlockedCharacters(), forceReport);
        UpdateAchievement(Achievements.Swing_30_Characters, CharacterData.instance.CountUnlockedCharacters(), forceReport);
        UpdateAchievement(Achievements.Swing_Whoops, Stats.instance.walkedOffBackTotal, forceReport);
        _instance.Save();
    }
    
    public float CalcCompletion()
    {
        // Average of the reported percentages across all entries. With 17 entries, two at 100 and
        // one at 50: 250 / 1700 gives about 14.7.
        float maximum = _achievements.Count * 100;
        float total = 0;
        foreach (LocalAchievement achievement in _achievements)
        {
            total += achievement.percentageReported;
        }
        return Mathf.Clamp01(total / maximum) * 100;
    }
    
    public LocalAchievement GetAchievement(Achievements achievementId)
    {
        // The dictionary indexer throws KeyNotFoundException for an id that was never registered.
        return _achievementsById[achievementId];
    }
    
    public string GetAchievementText(Achievements achievementId)
    {
        switch (achievementId)
        {
            case Achievements.Swing_5_Games:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_5_GAMES");
            case Achievements.Swing_100_Games:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_100_GAMES");
            case Achievements.Swing_1000_Games:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_1000_GAMES");            
            case Achievements.Swing_100000_Landings:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_100000_LANDINGS");
            case Achievements.Swing_10_Points:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_10_POINTS");
            case Achievements.Swing_20_Points:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_20_POINTS");
            case Achievements.Swing_30_Points:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_30_POINTS");
            case Achievements.Swing_40_Points:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_40_POINTS"); 
            case Achievements.Swing_50_Points:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_50_POINTS");
            case Achievements.Swing_100_Diamonds:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_100_DIAMONDS");
            case Achievements.Swing_1000_Diamonds:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_1000_DIAMONDS");
            case Achievements.Swing_10000_Diamonds:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_10000_DIAMONDS");
            case Achievements.Swing_Minus_100_Diamonds:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_MINUS_100_DIAMONDS");
            case Achievements.Swing_10_Characters:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_10_CHARACTERS");
            case Achievements.Swing_20_Characters:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_20_CHARACTERS");
            case Achievements.Swing_30_Characters:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_30_CHARACTERS");
            case Achievements.Swing_Whoops:
                return TextManager.GetInstance().GetText("ACHIEVEMENT_SWING_WHOOPS");
            default:
                // Ids without a text key are logged and yield an empty string, which
                // UpdateAchievement passes to the message bar.
                Debug.Log("WARNING: Unknown achievement: " + achievementId);
                return string.Empty;
        }
    }
    
    public static LocalAchievements instance
    {
        get
        {
            // First time: create singleton instance.
            if (_instance == null)
            {
                // Creating the instance loads nothing; Load must run before the collections hold
                // any entries.
                _instance = new LocalAchievements();
            }
            return _instance;
        }
    }
}

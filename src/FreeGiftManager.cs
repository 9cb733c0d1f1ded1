/*
 * Tracks a timed free-gift cycle for the player and stores it as JSON through SavedData. One
 * shared instance holds the state: Load replaces that instance with one read from storage, and
 * Save always writes the shared instance, whichever object it is called on. GiftOpened raises the
 * claim count, schedules the next gift with a wait that grows with the count, and saves. Update,
 * called repeatedly, moves a Waiting state to ReadyForOpening once that time passes.
 * ShouldTimeBeDisplayed and TimeDisplayed together limit how often the remaining wait is shown.
 */
using UnityEngine;
using System;
using System.Text;
using JsonFx.Json;

public class FreeGiftManager
{
    /// <summary>
    /// Storage key used by both Load and Save; changing it leaves earlier saved gift state unread.
    /// </summary>
    private const string _key = "FreeGift";
    private static FreeGiftManager _instance;
    
    // Persistant
    public FreeGiftStates state;
    public int nrOfGiftsClaimed = 0;
    public DateTime nextGiftTime;
    /// <summary>
    /// Starts far in the past so the first ShouldTimeBeDisplayed check finds its interval already
    /// elapsed.
    /// </summary>
    public DateTime lastTimeTheWaitTimeWasDisplayed = 
        new DateTime(2001, 1, 1, 0, 0, 0, 0);
    public bool currentGiftHasBeenOffered = false;
    public bool notificationsSet = false;
    
    public static FreeGiftManager instance
    {
        get
        {
            // First time: create singleton instance.
            if (_instance == null)
                _instance = new FreeGiftManager();
            return _instance;
        }
    }
    
    public FreeGiftManager()
    {
    }
    
    /// <summary>
    /// Replaces the shared instance rather than filling in this object, so references taken from
    /// instance before the call keep the old state. Missing data, or any read or parse failure,
    /// yields a fresh default instance.
    /// </summary>
    public void Load()
    {
        SavedData data = SavedData.Load(_key);
        if (data != null)
        {
            try
            {
                JsonReaderSettings options = new JsonReaderSettings();
                // Save registers the same DateTime converter, so both sides agree on the date
                // format.
                options.AddTypeConverter(new DateTimeConverter());
                JsonReader reader = new JsonReader(data.decryptedData, options);
                _instance = reader.Deserialize<FreeGiftManager>();
            }
            catch (Exception ex)
            {
                Debug.Log(ex);
                _instance = new FreeGiftManager();
            }
        }
        else
        {
            _instance = new FreeGiftManager();
        }
    }
    
    public void Save()
    {
        StringBuilder sb = new StringBuilder();
        JsonWriterSettings options = new JsonWriterSettings();
        options.AddTypeConverter(new DateTimeConverter());
        JsonWriter writer = new JsonWriter(sb, options);
        writer.Write(_instance);
        SavedData.Save(sb.ToString(), _key);
    }
    
    public void Reset()
    {
        _instance = new FreeGiftManager();
        Save();
    }
    
    private void ResetAppBadgeIcon()
    {
    }
    
    public void SetupNotifications()
    {
        if (!Settings.instance.remindersOn)
        {
            return;
        }
    }
    
    public void AskForNotificationPermission()
    {
    }
    
    public void ClearNotifications()
    {
    }
    
    /// <summary>
    /// Clamps at zero, so a gift whose time has passed reads as 0 seconds rather than a negative
    /// wait.
    /// </summary>
    public double GetSecondsUntilNextGift()
    {
        double timeToNextGift = (nextGiftTime - UnbiasedTime.Instance.Now()).TotalSeconds;
        if (timeToNextGift < 0)
        {
            timeToNextGift = 0;
        }
        return timeToNextGift;
    }
    
    public string GetTimeUntilNextGift()
    {
        // Only the Hours, Minutes and Seconds parts are formatted, so whole days are not shown;
        // 3725 seconds gives 1:02:05.
        TimeSpan span = TimeSpan.FromSeconds(GetSecondsUntilNextGift());
        return string.Format("{0:D1}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
    }
    
    private void SetNextGiftTime()
    {
        nextGiftTime = UnbiasedTime.Instance.Now();
        // GiftOpened increments the count before calling this, so the first claim lands in case 1
        // with a 2-minute wait. Later claims wait 5 min, 30 min, 1 h, 2 h and 3 h, and from the
        // seventh claim on, 6 h.
        switch (nrOfGiftsClaimed)
        {
            case 0:
            case 1:
            {
                nextGiftTime = nextGiftTime.AddMinutes(2);
                break;
            }
            case 2:
            {
                nextGiftTime = nextGiftTime.AddMinutes(5);
                break;
            }
            case 3:
            {
                nextGiftTime = nextGiftTime.AddMinutes(30);
                break;
            }
            case 4:
            {
                nextGiftTime = nextGiftTime.AddHours(1);
                break;
            }
            case 5:
            {
                nextGiftTime = nextGiftTime.AddHours(2);
                break;
            }
            case 6:
            {
                nextGiftTime = nextGiftTime.AddHours(3);
                break;
            }
            default:
            {
                nextGiftTime = nextGiftTime.AddHours(6);
                break;
            }
        }
    }
    
    public int GetGiftAmount()
    {
        if (nrOfGiftsClaimed == 0)
        {
            return 100;
        }
        
        // randomInt falls in 0..999, so 0 gives 250 (1 in 1000) and 1..9 give 100 (9 in 1000).
        int randomInt = NMRandom.Int(1000);
        if (randomInt < 1)
        {
            return 250;
        }
        if (randomInt < 10)
        {
            return 100;
        }
        
        // The remaining outcomes step by 5: 15 to 25 with at least 200 diamonds, 35 to 75 with at
        // most five characters unlocked, otherwise 25 to 50.
        if (Stats.instance.diamondsBalance >= 200) // player is rich
        {
            return 15 + NMRandom.Int(3) * 5;
        }
        if (CharacterData.instance.CountUnlockedCharacters() <= 5) // poor player
        {
            return 35 + NMRandom.Int(9) * 5;
        }
        return 25 + NMRandom.Int(6) * 5;
    }
    
    public void GiftOpened()
    {
        nrOfGiftsClaimed++;
        SetNextGiftTime();
        // Setting this 15 minutes back exceeds every interval in ShouldTimeBeDisplayed, so the new
        // wait can be shown at once.
        lastTimeTheWaitTimeWasDisplayed = 
            UnbiasedTime.Instance.Now().AddMinutes(-15);
        state = FreeGiftStates.Waiting;
        currentGiftHasBeenOffered = false;
        ResetAppBadgeIcon();
        Save();
    }
    
    public void TimeDisplayed()
    {
        lastTimeTheWaitTimeWasDisplayed = UnbiasedTime.Instance.Now();
        Save();
    }
    
    public bool ShouldTimeBeDisplayed()
    {
        if (state == FreeGiftStates.Opened)
        {
            return false;
        }
        double timeToNextGift =
        (nextGiftTime - UnbiasedTime.Instance.Now()).TotalSeconds;
        if (timeToNextGift <= 0)
        {
            return false;
        }
        double timeSinceLastDisplayed =
            (UnbiasedTime.Instance.Now() - lastTimeTheWaitTimeWasDisplayed)
                .TotalSeconds;
        // Longer remaining waits are shown less often: over an hour, every 5 minutes; over 10
        // minutes, every 3 minutes; otherwise every 30 seconds.
        if (timeToNextGift > 60 * 60)
        {
            return timeSinceLastDisplayed >= 5 * 60;
        }
        if (timeToNextGift > 10 * 60)
        {
            return timeSinceLastDisplayed >= 3 * 60;
        }
        return timeSinceLastDisplayed >= 30;
    }
    
    public void Update()
    {
        // Only Waiting is advanced here; every other state is left unchanged.
        switch (state)
        {
            case FreeGiftStates.Waiting:
            {
                if ((nextGiftTime - UnbiasedTime.Instance.Now()).TotalSeconds <= 0)
                {
                    state = FreeGiftStates.ReadyForOpening;
                }
                
                break;
            }
        }
    }
}

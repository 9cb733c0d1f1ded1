/*
 * A black full-screen page that does all its loading on the first update. It loads the language,
 * atlases, fonts and saved data, wipes save data written by versions below DELETE_BEFORE_VERSION
 * and records the current version. Every update then hands control straight on to the game page.
 */
using UnityEngine;

public class LoadingPage : Page
{
	const string _key_first_version_played = "First_version_played";
	const string _key_last_version_played = "Last_version_played";
	
	public LoadingPage() : base(PageTypes.LoadingPage)
	{
		FSprite background = new FSprite(Futile.whiteElement);
		background.color = Color.black;
		background.width = Futile.screen.width;
		background.height = Futile.screen.height;
		AddChild(background);

		FSpacer spacer = new FSpacer(FSpacerType.Horizontal, false);
		spacer.spacing = Defines.GUI_SPACING * 4;
		spacer.UpdatePositions();
		AddChild(spacer);
	}
	
	public override void Destroy()
	{		
		base.Destroy();
	}
	
	/// <summary>
	/// Runs only once, guarded by _loaded. Saved data is loaded before the version check, so a
	/// reset replaces what was just loaded. LocalAchievements is loaded but is not part of the
	/// reset.
	/// </summary>
	void LoadResources()
	{
		TextManager.GetInstance(); // Sets up the language system
		// An empty language setting skips LoadLanguage, so only the GetInstance setup applies.
		if(Settings.instance.language.Equals(string.Empty) == false)
		{
			TextManager.GetInstance().LoadLanguage(Settings.instance.language);
		}
		Futile.atlasManager.LoadAtlas("Atlases/Game");
		
		FTextParams textParams = new FTextParams();
		
		Futile.atlasManager.LoadFont("Font", "Font", "Atlases/Font", 0.0f, 0.0f, textParams);
		Futile.atlasManager.LoadFont("Font_Big", "Font_Big", "Atlases/Font_Big", 0.0f, 0.0f, textParams);
		Futile.atlasManager.LoadFont("Font_Score", "Font_Score", "Atlases/Font_Score", 0.0f, 0.0f, textParams);
		
		// Load
		Stats.instance.Load();
		CharacterData.instance.Load();
			
		LocalAchievements.instance.Load();

		// A setting of off forces the volume to 0; otherwise it gets the default sound volume.
		SoundPlayer.instance.SetVolume("Sound FXs", (Settings.instance.soundFxOn == false ? 0.0f : Defines.SOUND_VOLUME)); // dirty but needed
		
		// Add save data reset
		int lastVersionPlayed = 0; // default to 0, which means the save data will be cleared
		// A missing key counts as 0, so an install with no recorded version takes the reset branch
		// whenever DELETE_BEFORE_VERSION is above 0.
		if(PlayerPrefs.HasKey(_key_last_version_played))
		{
			lastVersionPlayed = PlayerPrefs.GetInt(_key_last_version_played);
		}
		if(lastVersionPlayed < Defines.DELETE_BEFORE_VERSION)
		{
			// data was saved with an older version, that wasn't suitable for the latest changes, reset all save files
			Debug.Log("Data was saved with an older version, starting with a clean slate.");

			Stats.instance.Reset();
			Stats.instance.Save();
			Settings.instance.Reset();
			Settings.instance.Save();
			CharacterData.instance.Reset();
			CharacterData.instance.Save();
			FreeGiftManager.instance.Reset();
			FreeGiftManager.instance.Save();
		}
		PlayerPrefs.SetInt(_key_last_version_played, Defines.VERSION);
		
		// The first version played is written only once, while the last version is overwritten on
		// every load.
		if(PlayerPrefs.HasKey(_key_first_version_played) == false)
		{
			PlayerPrefs.SetInt(_key_first_version_played, Defines.VERSION);
		}
		
		PlayerPrefs.Save();
		
		_loaded = true;
	}
	
	/// <summary>
	/// Loads resources on the first call. Every call then adds MessageBar to the transition stage,
	/// clears gift notifications and requests the game page.
	/// </summary>
	public override void HandleUpdate()
	{
		if (_loaded == false)
		{
			LoadResources();
		}
		
		SwingGameMain.stageTransition.AddChild(MessageBar.instance);
		
		FreeGiftManager.instance.ClearNotifications();
		
		SwingGameMain.instance.GoToPage(PageTypes.GamePage);
	}
	
	private bool _loaded;
	private float _time;
}

/*
 * Builds a padded horizontal preview of one character: a faint black background, a platform that
 * turns gold once the character's record reaches 50, and an idling Player. A locked character also
 * gets a blacked-out platform and a lock sprite. Update drives the player and makes it wave at
 * random intervals of 3 to 10 seconds. Unlock fades the lock, reveals the player after a short
 * delay, and saves the unlocked state.
 */
using UnityEngine;

public class CharacterView : FSpacer
{
	private CharInfo _charInfo;
	private Player _player;
	private FSprite _platform;
	private float _waveTimer;
    private FSprite _lock;
    public FNode additionalControl;

	public CharacterView(CharInfo charInfo) : base(FSpacerType.Horizontal, false)
	{
        marginTop = Defines.GUI_SPACING * 1;
		marginBottom = Defines.GUI_SPACING * 1;
        marginLeft = Defines.GUI_SPACING * 1;
        marginRight = Defines.GUI_SPACING * 1;

        spacing = Defines.GUI_SPACING;

        autoUpdate = false;

		_charInfo = charInfo;

		FSprite background = new FSprite("Character_Preview");
		background.color = Color.black;
		background.alpha = 0.1f;
		AddChild(background);

		UpdatePositions();

        string platformImage = charInfo.record < 50 ? "Platform_Preview" : "Platform_Preview_Gold";

        _platform = new FSprite(platformImage);
		_platform.anchorY = 0;
		// With anchorY at 0, the platform's bottom edge sits on the background's lower edge. The
		// player is placed 10 units above that edge.
		_platform.y = -background.height*0.5f;
		AddStaticChild(_platform);

		_player = new Player();
		_player.Reset(_charInfo, 1);
        _player.y = (-background.height * 0.5f) + 10;
        _player.Idle();
        AddStaticChild(_player);

		if(!charInfo.unlocked)
		{
			_player.Lock();

			_platform.color = Color.black;


			_lock = new FSprite("Lock");
			_lock.anchorY = 0;
            _lock.y = _player.y + 8;
			AddStaticChild(_lock);
		}

        // _waveTimer starts at 0, so this first call makes the player wave at once and schedules
        // the next wave.
        this.Update(0);
	}
		
	public void Update(float time)
	{
        _player.Update(time);

		_waveTimer -= time;

		if(_waveTimer <= 0)
		{
			_player.Wave();
			// Each wave schedules the next one at a new random delay between 3 and 10 seconds.
			_waveTimer = NMRandom.Range(3f,10f);
		}
	}

	public void Select()
	{
		// Zeroing the timer makes the character wave on the next update.
		_waveTimer = 0;
	}
		
	public CharInfo charInfo
	{
		get
		{
		    return _charInfo;
		}
	}

	public void Unlock()
	{
		if(_lock != null)
		{
            // The lock fade and the delayed UnlockPlayer both start after 0.25 s, so the lock
            // vanishes as the player is revealed. The unlocked flag is set and saved immediately,
            // without waiting for the animation.
            Go.to(_lock, 0.3f, new TweenConfig().setDelay(0.25f).floatProp("alpha", 0));
		}

		Futile.instance.StartDelayedCallback(UnlockPlayer, 0.25f);

		charInfo.unlocked = true;
		CharacterData.instance.Save();
	}

	public void UnlockPlayer()
	{
		_player.Unlock();

		_platform.color = Color.white;
	}
}

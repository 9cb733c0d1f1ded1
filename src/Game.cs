using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The play field. The player stands on the current platform's right edge; a held touch ropes it to
/// that platform's top-right corner and walks it back, and the release swings it round the corner.
/// It lands on the next platform on the back swing, or crashes and falls. The world layers scroll
/// by offsetX; the particles and the trail are given the offset instead.
/// </summary>
public class Game : FContainer
{
	// The top of the platform the player stands on, and where its corner sits on screen.
	private const float PLATFORM_Y = -60.0f;
	private const float CORNER_SCREEN_X = -40.0f;

	// Where the rope hangs on the player: the hand is this far right of and above the feet.
	private const float HAND_X = 6.0f;
	private const float HAND_Y = 52.0f;

	private const float WALK_BACK_SPEED = 80.0f;
	private const float GRAVITY = 800.0f;

	// The first swing of a round is always the same: a one second hold lands on its sweet spot.
	private const float FIRST_ROPE = 81.5f;
	private const float FIRST_DROP = 90.0f;

	public float offsetX;

	private GameStates _state = GameStates.Idle;

	private FContainer _worldBack;
	private FContainer _markerLayer;
	private FContainer _platformLayer;
	private FContainer _diamondLayer;
	private FContainer _trailLayer;
	private FContainer _worldFront;
	private FContainer _effectLayer;
	private FContainer _particleLayer;

	private Platform[] _platforms = new Platform[4];
	private int _platformIdx;
	private Platform _platform;
	private Platform _nextPlatform;

	private Player _player;
	private Rope _rope;
	private Trail _trail;
	private Spikes _spikes;
	private ParticleSystems _particles;
	private List<Floater> _floaters = new List<Floater>();
	private List<Blast> _blasts = new List<Blast>();

	private Tutorial _tutorial;
	private TutorialArrow _tutorialArrow;
	private bool _showTutorial;

	private bool _touching;
	private float _dustDelay;
	private bool _recordBeaten;

	public Game()
	{
		_worldBack = new FContainer();
		AddChild(_worldBack);

		_markerLayer = new FContainer();
		_worldBack.AddChild(_markerLayer);
		_platformLayer = new FContainer();
		_worldBack.AddChild(_platformLayer);
		_diamondLayer = new FContainer();
		_worldBack.AddChild(_diamondLayer);

		_trailLayer = new FContainer();
		AddChild(_trailLayer);

		_worldFront = new FContainer();
		AddChild(_worldFront);

		_rope = new Rope();
		_worldFront.AddChild(_rope);
		_player = new Player();
		_spikes = new Spikes();
		_worldFront.AddChild(_spikes);
		_effectLayer = new FContainer();
		_worldFront.AddChild(_effectLayer);

		_particleLayer = new FContainer();
		AddChild(_particleLayer);
		_particles = new ParticleSystems(64, 32);
		_particles.name = "Game";

		for(int i = 0; i < _platforms.Length; i++)
		{
			_platforms[i] = new Platform();
		}

		_trail = new Trail("Blank", 16, Vector2.zero, 0.25f);
		_trail.trailWidth = 8.0f;

		_tutorial = new Tutorial();
		_tutorial.y = Futile.screen.halfHeight * 0.45f;

		_tutorialArrow = new TutorialArrow("Blank", Mathf.Sqrt(FIRST_ROPE * FIRST_ROPE + HAND_Y * HAND_Y), 6.0f, 20);
		_tutorialArrow.alpha = 0.6f;
	}

	public GameStates state
	{
		get { return _state; }
	}

	/// <summary>
	/// Resets the round: score, platforms, the active character and its rope colour.
	/// </summary>
	public void StartNewGame()
	{
		CleanUp();

		Stats.instance.scoreGame = 0;
		Stats.instance.diamondsCollectedGame = 0;
		_recordBeaten = false;

		CharInfo charInfo = CharacterData.instance.GetCharInfo(CharacterData.instance.GetActiveCharacter());
		_player.Reset(charInfo);
		_worldFront.AddChildAtIndex(_player, _worldFront.GetChildIndex(_rope) + 1);

		_rope.Reset();
		_rope.color = new Color(charInfo.r, charInfo.g, charInfo.b);

		_platformIdx = 0;
		_platform = _platforms[0];
		_platform.Reset(4, false);
		_platform.Move(0.0f, PLATFORM_Y, true);
		_platformLayer.AddChild(_platform);

		_nextPlatform = _platforms[1];
		SetUpNextPlatform(true);

		_player.x = _platform.xBase - _platform.width * 0.5f + 25.0f;
		_player.y = _platform.yBase;

		offsetX = CornerX(_platform) - CORNER_SCREEN_X;
		UpdateScroll();

		// The tutorial shows until the player has landed once.
		_showTutorial = Stats.instance.scoreRecord == 0;

		_state = GameStates.Playing;
	}

	/// <summary>
	/// Brings both platforms in from below and walks the player to the edge.
	/// </summary>
	public void Intro()
	{
		SlideIn(_platform);
		SlideIn(_nextPlatform);

		_player.Shift(EdgeX());

		if(_showTutorial)
		{
			_tutorial.alpha = 0.0f;
			AddChild(_tutorial);
			Go.to(_tutorial, 0.3f, new TweenConfig().setDelay(0.5f).floatProp("alpha", 1.0f));

			_tutorialArrow.Reset();
			_tutorialArrow.x = CornerX(_platform);
			_tutorialArrow.y = _platform.yBase;
			_worldBack.AddChild(_tutorialArrow);
		}
	}

	/// <summary>
	/// Clears the field for the menu.
	/// </summary>
	public void CleanUp()
	{
		_state = GameStates.Idle;
		_touching = false;

		foreach(Platform platform in _platforms)
		{
			platform.Destroy();
			platform.RemoveFromContainer();
		}
		_platform = null;
		_nextPlatform = null;

		_player.RemoveFromContainer();
		_rope.Reset();
		_trail.RemoveFromContainer();
		_particles.Flush();

		foreach(Floater floater in _floaters)
		{
			floater.RemoveFromContainer();
		}
		_floaters.Clear();
		foreach(Blast blast in _blasts)
		{
			blast.RemoveFromContainer();
		}
		_blasts.Clear();

		_tutorial.RemoveFromContainer();
		_tutorialArrow.RemoveFromContainer();

		offsetX = 0.0f;
		UpdateScroll();
	}

	public void TouchStart(Vector2 touchPos)
	{
		_touching = true;
	}

	public void TouchStop()
	{
		_touching = false;
	}

	public void Update(float time)
	{
		if(_state != GameStates.Idle)
		{
			UpdatePlay(time);
		}

		_particles.Update(time, offsetX, 0.0f);
		_spikes.Update(time);

		if(_trail.container != null)
		{
			_trail.Update(offsetX, 0.0f);
			if(_trail.state == TrailStates.TrailState_Obsolete)
			{
				_trail.RemoveFromContainer();
			}
		}

		for(int i = _floaters.Count - 1; i >= 0; i--)
		{
			_floaters[i].Update(time);
			if(_floaters[i].state == FloaterStates.Done)
			{
				_floaters[i].RemoveFromContainer();
				_floaters.RemoveAt(i);
			}
		}

		for(int i = _blasts.Count - 1; i >= 0; i--)
		{
			_blasts[i].Update(time);
			if(_blasts[i].obsolete)
			{
				_blasts[i].RemoveFromContainer();
				_blasts.RemoveAt(i);
			}
		}
	}

	private void UpdatePlay(float time)
	{
		foreach(Platform platform in _platforms)
		{
			if(platform.container != null)
			{
				platform.Update(time);
			}
		}

		if(_state == GameStates.Game_Over)
		{
			return;
		}

		if(_player.state == PlayerStates.Idle && _touching)
		{
			StartRoping();
		}
		else if(_player.state == PlayerStates.Roping)
		{
			_player.x -= WALK_BACK_SPEED * time;
			if(_player.x < _platform.xBase - _platform.width * 0.5f)
			{
				WalkOff();
			}
			else if(!_touching)
			{
				Release();
			}
		}

		// A standing player rides its platform.
		if(IsStanding())
		{
			_player.y = _platform.y;
		}

		if(_player.state == PlayerStates.Roping)
		{
			_rope.playerPos = new Vector2(_player.x + _player.attachX, _player.y + _player.attachY);
		}
		_rope.Update(time);

		if(_player.state == PlayerStates.Swinging)
		{
			_player.ropePos = _rope.playerPos;
		}
		_player.Update(time);

		if(_player.state == PlayerStates.Swinging)
		{
			_player.CheckPlatformCollisions(_platform, _nextPlatform);

			if(_player.state == PlayerStates.Landed)
			{
				Land();
			}
			else if(_player.state == PlayerStates.Crashed)
			{
				Crash();
			}
			else
			{
				_trail.AddPoint(_player.x, _player.y + _player.height * 0.5f);
			}
		}

		if(_player.state == PlayerStates.Walked_Off)
		{
			_player.dropSpeed += GRAVITY * time;
			_player.y -= _player.dropSpeed * time;
			_player.x -= 20.0f * time;
			_player.rotation -= 100.0f * time;
		}

		if(_player.state == PlayerStates.Shifting || _player.state == PlayerStates.Roping)
		{
			_dustDelay -= time;
			if(_dustDelay < 0.0f)
			{
				_dustDelay = 0.2f;
				AddEmitter("Blank", Effects.InitEmitter_Walk_Dust, new Vector2(_player.x, _player.y), 10.0f);
			}
		}

		if((_player.state == PlayerStates.Crashed || _player.state == PlayerStates.Walked_Off) &&
			_player.y < -Futile.screen.halfHeight - _player.height)
		{
			_state = GameStates.Game_Over;
		}

		// The view follows the player from corner to corner.
		float targetX = CornerX(_platform) - CORNER_SCREEN_X;
		offsetX += (targetX - offsetX) * Mathf.Min(1.0f, 3.0f * time);
		UpdateScroll();
	}

	private void StartRoping()
	{
		_rope.Reset();
		_rope.StartRoping(_player, _platform);
		_player.StartRoping();
		SoundPlayer.instance.PlaySound("Rope");
	}

	private void Release()
	{
		_rope.Swing();
		_player.Swing(CornerX(_platform), _platform.yBase);

		_trail.Reset(new Vector2(_player.x, _player.y + _player.height * 0.5f), 0.25f);
		_trail.color = _rope.color;
		_trailLayer.AddChild(_trail);

		_tutorialArrow.RemoveFromContainer();

		SoundPlayer.instance.PlaySound("Swing");
	}

	private void WalkOff()
	{
		_player.Walkoff();
		_rope.Reset();

		Stats.instance.walkedOffBackTotal++;

		AddFloater(TextManager.GetInstance().GetText("WHOOPS"), _player.x, _player.y + _player.height, 0.6f);
		SoundPlayer.instance.PlaySound("Whoops");

		EndRound();
	}

	private void Crash()
	{
		_rope.Remove(0.0f);
		_trail.StartRemove();

		if(_player.crashedAgainstNextPlatform)
		{
			_nextPlatform.AddCrack(_player.y - _nextPlatform.y);
		}
		else
		{
			_platform.AddCrack(_player.y - _platform.y);
		}

		SoundPlayer.instance.PlaySound("Crash");

		EndRound();
	}

	/// <summary>
	/// The diamond the player did not reach drops and is lost.
	/// </summary>
	private void EndRound()
	{
		if(_nextPlatform.HasDiamond() && _nextPlatform.diamond.state == DiamondStates.Idle)
		{
			_nextPlatform.RemoveDiamond();
			Stats.instance.diamondsLostTotal++;
		}
		_nextPlatform.RemoveSweetSpot(0.0f);

		if(_showTutorial)
		{
			_tutorialArrow.RemoveFromContainer();
			Go.to(_tutorial, 0.3f, new TweenConfig().floatProp("alpha", 0.0f));
		}
	}

	private void Land()
	{
		Platform landed = _nextPlatform;

		_rope.Remove(0.0f);
		_trail.StartRemove();

		Vector2 feet = new Vector2(_player.x, _player.y);
		AddEmitter("Blank", Effects.InitEmitter_Land_Dust, feet, 20.0f);
		SoundPlayer.instance.PlaySound("Land");

		int points = 1;
		if(_player.hitIdx == landed.sweetSpotIdx)
		{
			points = 2;
			landed.BlinkSweetSpot();

			Blast blast = new Blast();
			blast.Reset();
			blast.radiusEnd = 70.0f;
			blast.x = feet.x;
			blast.y = feet.y;
			_effectLayer.AddChild(blast);
			_blasts.Add(blast);

			for(int i = 0; i < 8; i++)
			{
				float angle = Mathf.PI * (i + 0.5f) / 8.0f;
				_spikes.AddSpikeOn(feet.x, feet.y, feet.x + Mathf.Cos(angle) * 60.0f, feet.y + Mathf.Sin(angle) * 60.0f, 1.0f, Color.white);
			}

			AddEmitter("Particles/Flash", Effects.InitEmitter_Medal_Star_Blast, feet, 50.0f);
			AddEmitter("Particles/Flash", Effects.InitEmitter_Medal_Halo_Blast, feet, 1.5f);

			SoundPlayer.instance.PlaySound("Sweetspot");
		}
		else
		{
			landed.RemoveSweetSpot(0.0f);
		}

		Stats.instance.scoreGame += points;

		AddFloater("+" + points, feet.x, feet.y + _player.height, points > 1 ? 1.0f : 0.75f);

		if(landed.HasDiamond() && landed.diamond.state == DiamondStates.Idle)
		{
			landed.diamond.Collect();
			Stats.instance.diamondsBalance++;
			Stats.instance.diamondsCollectedGame++;
			Stats.instance.diamondsCollectedTotal++;
			AddEmitter("Particles/Flash", Effects.InitEmitter_Mushroom_Star_Blast, new Vector2(landed.diamond.x, landed.diamond.y), 40.0f);
			SoundPlayer.instance.PlaySound("Collect");
		}

		if(landed.HasScoreMarker())
		{
			landed.RemoveScoreMarker();
		}

		if(!_recordBeaten && Stats.instance.scoreRecord > 0 && Stats.instance.scoreGame > Stats.instance.scoreRecord)
		{
			_recordBeaten = true;
			AddEmitter("Particles/Flash", Effects.InitEmitter_Line_Star_Blast, new Vector2(offsetX, Futile.screen.halfHeight), 1.0f);
			SoundPlayer.instance.PlaySound("Record");
		}

		if(_showTutorial)
		{
			_showTutorial = false;
			Go.to(_tutorial, 0.3f, new TweenConfig().floatProp("alpha", 0.0f));
		}

		// The landed platform stops bobbing and rises to the standing height, the next one slides in.
		landed.SetAmplitudes(0.0f, 0.0f);
		landed.Move(landed.xBase, PLATFORM_Y, false);

		_platformIdx++;
		_platform = landed;
		_nextPlatform = _platforms[(_platformIdx + 1) % _platforms.Length];
		SetUpNextPlatform(false);
		SlideIn(_nextPlatform);

		_player.Shift(EdgeX());
	}

	/// <summary>
	/// Places the next platform where a rope of a length the current platform allows lands on its
	/// sweet spot. The swing is mirrored, so the feet come back down from the height of the corner.
	/// Landing with the feet 5 left of the centre keeps them on the sweet spot's tile.
	/// </summary>
	private void SetUpNextPlatform(bool first)
	{
		int score = Stats.instance.scoreGame;
		int columns;
		float rope;
		float drop;

		if(first)
		{
			columns = 2;
			rope = FIRST_ROPE;
			drop = FIRST_DROP;
		}
		else
		{
			if(score < 5)
			{
				columns = NMRandom.Range(3, 5);
			}
			else if(score < 15)
			{
				columns = NMRandom.Range(2, 5);
			}
			else
			{
				columns = NMRandom.Range(2, 4);
			}

			// The rope can be walked back to near the back edge of the current platform, and the next
			// platform starts at least 12 past the corner.
			float ropeMax = _platform.width - 22.0f;
			columns = Mathf.Min(columns, (int)((Reach(ropeMax, HAND_Y) - 13.0f) * 2.0f / Platform.topWidth));
			float reachNeeded = columns * Platform.topWidth * 0.5f + 13.0f;
			rope = NMRandom.Range(25.0f, ropeMax);
			drop = NMRandom.Range(25.0f, 115.0f);
			for(int i = 0; i < 20 && Reach(rope, drop) < reachNeeded; i++)
			{
				rope = NMRandom.Range(25.0f, ropeMax);
				drop = NMRandom.Range(25.0f, 115.0f);
			}
			if(Reach(rope, drop) < reachNeeded)
			{
				drop = HAND_Y;
				rope = Mathf.Max(rope, Mathf.Sqrt(Mathf.Max(0.0f, reachNeeded * reachNeeded - HAND_Y * HAND_Y)));
			}
		}

		Platform platform = _nextPlatform;
		platform.Reset(columns, true);
		float x = CornerX(_platform) + Reach(rope, drop) - HAND_X + 5.0f;
		platform.Move(x, PLATFORM_Y - drop, true);
		_platformLayer.AddChild(platform);

		if(!first && score >= 10)
		{
			float amplitude = Mathf.Min(score - 10, 20) * 0.5f;
			platform.SetAmplitudes(score >= 20 ? NMRandom.Range(0.0f, amplitude) : 0.0f, NMRandom.Range(0.0f, amplitude));
		}

		if(first || NMRandom.Int(3) == 0)
		{
			platform.AddDiamond(_diamondLayer);
		}

		Score friendScore = ScoresAndAchievementsManager.instance.GetFriendScore(score + 1);
		if(friendScore != null)
		{
			platform.AddScoreMarker(_markerLayer, friendScore.alias);
		}
	}

	/// <summary>
	/// How far right of the corner the hand is when the feet come down to a platform drop below the
	/// corner, for a rope walked back that far.
	/// </summary>
	private float Reach(float rope, float drop)
	{
		float squared = rope * rope + HAND_Y * HAND_Y - (HAND_Y - drop) * (HAND_Y - drop);
		return squared > 0.0f ? Mathf.Sqrt(squared) : 0.0f;
	}

	private void SlideIn(Platform platform)
	{
		float y = platform.yBase;
		platform.Move(platform.xBase, y - Futile.screen.height * 0.5f, true);
		platform.Move(platform.xBase, y, false);
	}

	private float CornerX(Platform platform)
	{
		return platform.xBase + platform.width * 0.5f;
	}

	private float EdgeX()
	{
		return CornerX(_platform) - _player.width * 0.5f;
	}

	private bool IsStanding()
	{
		PlayerStates playerState = _player.state;
		return playerState == PlayerStates.Idle || playerState == PlayerStates.Shifting || playerState == PlayerStates.Roping || playerState == PlayerStates.Landed;
	}

	private void UpdateScroll()
	{
		_worldBack.x = -offsetX;
		_worldFront.x = -offsetX;
	}

	private void AddFloater(string text, float x, float y, float scale)
	{
		Floater floater = new Floater();
		floater.text = text;
		floater.baseScale = scale;
		floater.x = x;
		floater.y = y;
		_effectLayer.AddChild(floater);
		_floaters.Add(floater);
	}

	private delegate void EmitterInit(ParticleEmitter emitter, Vector2 pos, float size);

	private void AddEmitter(string elementName, EmitterInit init, Vector2 pos, float size)
	{
		ParticleEmitter emitter = _particles.AddParticleEmitter(elementName, _particleLayer);
		// Pooled emitters keep their fields, and only the line blast sets its colour type.
		emitter.colorTypes = ColorTypes.None;
		init(emitter, pos, size);
	}
}

/*
 * Drives the player character, a Spine skeleton whose animations follow a small state machine.
 * Reset loads the skeleton if needed and must run before Update does anything. While shifting, x
 * walks toward a target at a fixed speed; while swinging, the player is hung from ropePos; after a
 * crash, it tumbles down. Every Update reads the hand bone into attachX/attachY, which Rope uses
 * for the rope end. CheckPlatformCollisions, given the platform left behind and the next one,
 * decides between landing on a tile and crashing.
 */
using UnityEngine;
using System.Collections;

public class Player : FContainer {

    private GSpineSprite _spineSprite;

	private PlayerStates _state;

	private float _progress;


	private float _oldX;
	private float _oldY;

    private float _xStart;
    private float _xEnd;

    private float _xCenter;
    private float _yCenter;
    private float _startAngle;
    private float _endAngle;
	private float _radius;
	
	private float _attachX;
	private float _attachY;
    private Vector2 _ropePos;

	public float dropSpeed;

	private float _stepDelay;

    public bool crashedAgainstNextPlatform;

    private string _deathAnimationId;
    private string _idleAnimationId;
    private string _pullAnimationId;
    private string _swingAnimationId;
    private string _walkAnimationId;
    private string _waveAnimationId;
    private string _handBoneId;

    public int hitIdx;

    public Player () {
	}

    /// <summary>
    /// Skeleton data is loaded only once per id; a fresh sprite replaces any previous one.
    /// </summary>
    public void Reset(CharInfo charInfo, float scale = 1.0f) {
        if (GSpineManager.DoesContainSkeleton(charInfo.skeletonId) == false) {
            GSpineManager.LoadSpine(charInfo.fileName, charInfo.jsonPath);
        }
        
        if (_spineSprite != null) {
            _spineSprite.RemoveFromContainer();
        }

        _spineSprite = new GSpineSprite(charInfo.skeletonId);
        if (charInfo.skinId != null && !charInfo.skinId.Equals(string.Empty)) {
            _spineSprite.SetSkin(charInfo.skinId);
        }
        AddChild(_spineSprite);

        scaleX = charInfo.scaleX * scale;
        scaleY = charInfo.scaleY * scale;

        _deathAnimationId = "Death";
        _idleAnimationId = "Idle";
        _pullAnimationId = "Pull";
        _swingAnimationId = "Swing";
        _walkAnimationId = "Walk";
        _waveAnimationId = "Wave";
        _handBoneId = "Hand";

        dropSpeed = 0;
		rotation = 0.0f;

		_state = PlayerStates.Idle;
        
        _spineSprite.color = Color.white;           
        _spineSprite.Play(_idleAnimationId, true);
        // Advances the idle animation slightly so a pose is set before the first frame.
        _spineSprite.Update(0.1f);
    }

	public void Lock() {
		_spineSprite.color = RXColor.GetColorFromHex(0x1a1400);
	}

	public void Unlock() {
		_spineSprite.color = Color.white;
		_spineSprite.Update(0.0f);
	}
	


    public void Idle() {
        _spineSprite.Play(_idleAnimationId, true);
    }

    public void Wave() {
        _spineSprite.Play(_waveAnimationId, false);
        _spineSprite.Queue(_idleAnimationId, true);
    }

    /// <summary>
    /// A fixed collision box used by the landing and crash tests, independent of the skeleton's
    /// drawn size.
    /// </summary>
    public float width {
		get {
			return 15.0f;
		}
	}

	public float height {
		get {
			return 60.0f;
		}
	}

	public float attachX {
		get { return _attachX; }
	}

	public float attachY {
		get { return _attachY; }
	}

    public Vector2 ropePos {
        get { return _ropePos; }
        set { _ropePos = value; }
    }

	public void StartRoping() {
        _spineSprite.SetAnimationTimeScale(2.2f);
        _spineSprite.SetAnimationMix(_idleAnimationId, _pullAnimationId, 0.25f);

        _spineSprite.Play(_pullAnimationId, true);

        _state = PlayerStates.Roping;
	}

	/// <summary>
	/// Ignored unless the player is idle or landed. Moves of 15 pixels or less skip the walk cycle
	/// and only queue idle.
	/// </summary>
	public void Shift(float xEnd) {
		if (_state == PlayerStates.Idle || _state == PlayerStates.Landed) {

            _xStart = x;
            _xEnd = xEnd;

			_state = PlayerStates.Shifting;

			_progress = 0.0f;

            if (Mathf.Abs(_xStart - _xEnd) > 15.0f) {
                _spineSprite.SetAnimationTimeScale(2.2f);
                _spineSprite.SetAnimationMix(_idleAnimationId, _walkAnimationId, 0.25f);
                _spineSprite.Play(_walkAnimationId, true);
            } else {
                _spineSprite.Queue(_idleAnimationId, true);
            }
		}
	}

	public void Swing(float xCenter, float yCenter) {
		_xCenter = xCenter;
		_yCenter = yCenter;
		_progress = 0;
		
		_radius = NMMath.calcDistance(xCenter, yCenter, attachX, attachY);

		Vector2 centerVector = new Vector2(attachX - xCenter, yCenter - attachY);
		_startAngle = RXUtils.GetRadians(centerVector);

		// The end angle mirrors the start across the vertical and adds a full turn.
		_endAngle = (Mathf.PI - _startAngle) + 2.0f * Mathf.PI;

        _spineSprite.SetAnimationTimeScale(1.0f);
        _spineSprite.SetAnimationMix(_pullAnimationId, _swingAnimationId, 0.1f);
        _spineSprite.Queue(_swingAnimationId, false);

		_state = PlayerStates.Swinging;
	}

	public void CheckPlatformCollisions(Platform oldPlatform, Platform newPlatform) {
        // Landing requires passing down through the platform top between frames. _oldY is only
        // updated while swinging.
        if (_oldY > newPlatform.yBase && y <= newPlatform.yBase) {
			// Horizontal reach is asymmetric: left of the platform centre, overlap of half the
			// player width counts as a landing, but right of it only 0.28 of the width does.
			if ((newPlatform.xBase > x && (x - newPlatform.xBase) > -(newPlatform.width * 0.5f + width * 0.5f)) || (newPlatform.xBase <= x && (x - newPlatform.xBase) < (newPlatform.width * 0.5f + width * 0.28f))) {
                if (newPlatform.xBase < x) {
					// A player past the right edge is pulled back onto it.
					float roomToRightEdge = (newPlatform.xBase + newPlatform.width * 0.5f) - x;
                    if (roomToRightEdge < 0) {
                        x += roomToRightEdge;
                    }
                }
				// Samples the tiles under x, x+2, x+8 and x+10. hitIdx is only a real tile when
				// x+2 and x+8 fall on the same tile; otherwise -1 marks a landing across a seam.
				int tileAtX = newPlatform.GetHitIdx(x - newPlatform.xBase);
				int tileAt2 = newPlatform.GetHitIdx((x + 2.0f) - newPlatform.xBase);
				int tileAt8 = newPlatform.GetHitIdx((x + 8.0f)  - newPlatform.xBase);
				int tileAt10 = newPlatform.GetHitIdx((x + 10.0f) - newPlatform.xBase);
				
                if (tileAt2 == tileAt8) {
                    hitIdx = newPlatform.GetHitIdx(x + 5.0f - newPlatform.xBase);

                    // On the sweet spot, a foot within 2 pixels of a tile edge is nudged 2 pixels
                    // inward, away from that edge.
                    if (hitIdx == newPlatform.sweetSpotIdx) {
                        if (tileAtX < tileAt2) {
                            x += 2.0f;
                        }

                        if (tileAt8 < tileAt10) {
                            x -= 2.0f;
                        }
                    }
                } else {
                    hitIdx = -1;
                }
                
                y = newPlatform.yBase;
                
                _spineSprite.SetAnimationTimeScale(1.0f);
                _spineSprite.SetAnimationMix(_swingAnimationId, _idleAnimationId, 0.1f);
                _spineSprite.Play(_idleAnimationId, true);
				
				_state = PlayerStates.Landed;
            }
        }

		// Crash test against the next platform: the player is moving left and down, is more than
		// half its height below the platform's top, and its left side crosses the platform's right
		// edge (less any open right notch) between frames. x then snaps to touch that edge.
		if (x - _oldX < 0.0f && y - _oldY < 0.0f && y < newPlatform.y - height*0.5f && (_oldX - width*0.5f) > (newPlatform.xBase + newPlatform.width*0.5f - newPlatform.rightInsetWidth) && (x - width*0.5f) <= (newPlatform.xBase + newPlatform.width*0.5f - newPlatform.rightInsetWidth)) {
			x = newPlatform.xBase + newPlatform.width*0.5f + width*0.5f - newPlatform.rightInsetWidth;
            crashedAgainstNextPlatform = true;
            _spineSprite.Play(_deathAnimationId, false);
			_state = PlayerStates.Crashed;
		}
		
		// The same crossing test against the pivot x stored by Swing, less the old platform's open
		// right notch.
		if ((_oldX - width*0.5f) > (_xCenter - oldPlatform.rightInsetWidth) && (x - width*0.5f) <= (_xCenter - oldPlatform.rightInsetWidth)) {
			x = _xCenter + width*0.5f - oldPlatform.rightInsetWidth;
            crashedAgainstNextPlatform = false;
            _spineSprite.Play(_deathAnimationId, false);
			_state = PlayerStates.Crashed;
		}
	}

	public void Walkoff() {
		_spineSprite.Pause();
		_state = PlayerStates.Walked_Off;
	}

	private void Step(float time) {
		_stepDelay -= time;

		if (_stepDelay < 0.0f) {
            // Plays Step at most once every 0.225 s while walking or pulling.
            if (doSounds) {
                SoundPlayer.instance.PlaySound("Step", NMRandom.Range(1.0f, 1.4f), 1.0f);
            }
			_stepDelay = 0.225f;
		}
	}

    public bool doSounds = true;

	public void Update(float time) {
        if (_spineSprite == null) {
            return;
        }
        
        _spineSprite.Update(time);

        if (_state == PlayerStates.Roping || _state == PlayerStates.Shifting) {
            Step(time);
        }

		if (_state == PlayerStates.Shifting) {
								
			if (_xStart < _xEnd) {
				// Walks at 110 pixels per second and clamps at the target, so it never overshoots.
				x += time * 110.0f;
				if (x > _xEnd) {
					x = _xEnd;
					_progress = 1;
				}
			} else {
				x -= time * 110.0f;
				if (x < _xEnd) {
					x = _xEnd;
					_progress = 1;
				}
			}
								
			if (_progress >= 1) {

                x = _xEnd;

				_state = PlayerStates.Idle;
				
				_spineSprite.SetAnimationMix(_walkAnimationId, _idleAnimationId, 0.25f);
                _spineSprite.SetAnimationTimeScale(1.0f);
                _spineSprite.Queue(_idleAnimationId, true);
			}
		}

        Spine.Bone bone = _spineSprite.skeleton.FindBone(_handBoneId);
        if (bone != null) {
            // The hand position is scaled by the container scale and shifted 4 pixels left.
            _attachX = bone.WorldX*scale - 4;
            _attachY = bone.WorldY*scale;
        }
        
        if (_state == PlayerStates.Swinging) {
            _progress += time * 1.25f;

            _oldX = x;
            _oldY = y;

            // Hangs the player so that its hand sits on the rope end.
            x = _ropePos.x - _attachX;
            y = _ropePos.y - _attachY;
        }
        
		if (_state == PlayerStates.Crashed) {

            // Tumbles: drifts right at 35 per second and falls with 800 per second² of
            // acceleration while spinning.
            x += 35.0f * time;

			dropSpeed += 800.0f * time;
            
			y -= dropSpeed * time;

            rotation += 100.0f * time;
		}
	}

	public PlayerStates state {
		get {
			return _state;
		}
		set {
			_state = value;
		}
	}

	public float progress {
		get { 
			return _progress;
		}
	}
}

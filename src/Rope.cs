/*
 * Draws and animates a rope between the player's hand and the right top corner of a platform.
 * StartRoping stores the hand position and the target platform, and Swing turns them into a radius
 * and angle range around that corner. Each frame, Update re-reads the corner, redraws the rope as
 * a ten-segment arc and, while swinging or removing, moves the free end along a pendulum exposed
 * as playerPos. Remove fades the rope out after a delay.
 */
using UnityEngine;

public class Rope : FContainer {

	private RopeStates _state;

	private float _progress;
	private float _swingProgress;

	private Vector2 _playerPos;

	private Platform _platform;

	private float _radius;
	
	private float _startAngle;
	private float _endAngle;

	private float _attachX;
	private float _attachY;

    private FDrawingSprite _line;

    public float length;
    public Color color;

	public Rope() {
	}

	public void Reset() {
		_state = RopeStates.Idle;
		_alpha = 1.0f;
		length = 0.0f;

		_platform = null;
		// Parks the free end far off screen until StartRoping sets it.
		_playerPos.x = -10000;
		_playerPos.y = -10000;

		_attachX = 0.0f;
		_attachY = 0.0f;

        if (_line != null) {
            _line.RemoveFromContainer();
            _line = null;
        }
	}

	public void Remove(float delay) {
		_state = RopeStates.Removing;
		// Negative progress acts as a delay. At 5 per second, a 0.4 s delay starts at -2, and the
		// fade begins when progress reaches 0.
		_progress = -delay * 5.0f;
	}

	public void StartRoping(Player player, Platform platform) {
        _playerPos.x = player.x + player.attachX;
        _playerPos.y = player.y + player.attachY;
		_platform = platform;
		_state = RopeStates.Roping;
	}

	public void Swing() {
        float pivotX = _platform.xBase + _platform.width * 0.5f;
        float pivotY = _platform.yBase;

		_radius = NMMath.calcDistance(_playerPos.x, _playerPos.y, pivotX, pivotY);
		
		Vector2 centerVector = new Vector2 (_playerPos.x - pivotX, pivotY - _playerPos.y);
		_startAngle = RXUtils.GetRadians(centerVector);

		// The swing ends at the start angle mirrored across the vertical plus a full turn; for
		// example, a start of π gives an end of 2π.
		_endAngle = (Mathf.PI - _startAngle) + 2.0f * Mathf.PI;

		_state = RopeStates.Swinging;
		_swingProgress = 0;
	}
		


	/// <summary>
	/// Bends the rope through a point pushed sideways from the midpoint, by up to 11 pixels scaled
	/// by length and horizontal spread (both capped at 150). For example, dist 75 and a horizontal
	/// delta of 150 give 0.5 * 1 * 11 = 5.5 pixels. The arc through both ends and that point is
	/// then drawn.
	/// </summary>
	private void DrawRope() {
		float dist = NMMath.calcDistance (_attachX, _attachY, _playerPos.x, _playerPos.y);

        length = dist;
        float cx;
		float cy;

		float midX = (_playerPos.x + _attachX) * 0.5f;
		float midY = (_playerPos.y + _attachY) * 0.5f;

		Vector2 delta = new Vector2((_attachX - _playerPos.x), _attachY - _playerPos.y);
        Vector2 perpendicular = new Vector2(delta.y, -delta.x);

        Vector2 sag = perpendicular.normalized;

		float floorDot = Vector2.Dot(delta, new Vector2(1, 0));

		float lengthFactor = dist / 150.0f;
		lengthFactor = Mathf.Clamp01(lengthFactor);
		
		float sideways = floorDot / 150.0f;
		sideways = Mathf.Clamp(sideways, -1, 1);

		int bendSign;
		if (sideways < 0) {
			bendSign = -1;
		} else {
			bendSign = 1;
		}
		
		sag *= 11.0f * lengthFactor * sideways;

        cx = midX + sag.x;
        cy = midY + sag.y;
        
        Vector2 arcCenter = NMMath.CalcCircleCenter(new Vector2(_attachX, _attachY), new Vector2(cx, cy), _playerPos);

        float radius = NMMath.calcDistance(_attachX, _attachY, arcCenter.x, arcCenter.y);

        // Half the chord over the radius gives the sine of half the arc angle.
        float arcAngle = Mathf.Asin(dist * 0.5f / radius) * 2.0f;

        delta.x = arcCenter.x - _attachX;
        delta.y = arcCenter.y - _attachY;

        float start = RXUtils.GetRadians(delta);

        const int numSegments = 10;
        float inc = arcAngle / numSegments;

        // A new drawing sprite is created on every call; Update removes the previous one first.
        _line = new FDrawingSprite("Rope");
		_line.SetLineColor(color);
        _line.SetLineThickness(3.0f*_alpha);

        _line.MoveTo(_attachX, _attachY);
        
        for (int i = 0; i < numSegments; i++) {
            if (bendSign < 0) {
                float ang = start + inc * (i + 1) * bendSign;
                
                float xx = arcCenter.x - Mathf.Cos(ang) * radius;
                float yy = arcCenter.y + Mathf.Sin(ang) * radius;

                _line.LineTo(xx, yy);
            } else {
                float ang = start + inc * (i + 1) * bendSign;
                
                float xx = arcCenter.x - Mathf.Cos(ang) * radius;
                float yy = arcCenter.y + Mathf.Sin(ang) * radius;
                
                _line.LineTo(xx, yy);
            }
        }

        AddChild(_line);

    }


	public void Update(float time) {
        if (_platform != null) {
            // The anchor follows the platform's live position, including its sway, not its base.
            _attachX = _platform.x + _platform.width * 0.5f;
            _attachY = _platform.y;
		}
    
		if (_state == RopeStates.Roping || _state == RopeStates.Swinging || _state == RopeStates.Removing) {
            if (_line != null) {
                _line.RemoveFromContainer();
                _line = null;
            }

			// No rope is drawn once it is fully faded.
			if (alpha > 0) {
				DrawRope();
			}
		}
		
		if (_state == RopeStates.Swinging || _state == RopeStates.Removing) {

			_swingProgress += (time * 3.5f);

			// Between half a turn and three turns of swing phase, both ends of the angle range
			// close in by 0.25 radians per second, damping the swing.
			if (_swingProgress > Mathf.PI && _swingProgress < 6.0f*Mathf.PI) {
				_startAngle += 0.25f * time;
				_endAngle -= 0.25f * time;
			}
			
			// Phase 0 maps to the start angle and phase π to the end angle, so the free end swings
			// back and forth between them.
			float val = NMMath.Lerp_ease(0.0f, 1.0f, (Mathf.Sin(_swingProgress-Mathf.PI*0.5f) * 0.5f + 0.5f), EaseMethods.easeMethodLinear);
			
			float angle = NMMath.Lerp_ease(_startAngle, _endAngle, val, EaseMethods.easeMethodLinear);
			
			_playerPos.x = _attachX + Mathf.Cos (angle) * _radius;
			_playerPos.y = _attachY + Mathf.Sin (angle) * _radius;
		}

		if (_state == RopeStates.Removing) {
			_progress += time * 5.0f;
			
			if (_progress >= 0.0f) {
				alpha = NMMath.Lerp_clamp_ease(1.0f, 0, _progress, EaseMethods.easeMethodLinear);
			}
		}
	}

	public float swingProgress {
		get {
			return _swingProgress;
		}
	}

	public RopeStates state {
		get {
			return _state;
		}
		set {
			_state = value;
		}
	}

	public Vector2 playerPos {
		get { 
			return _playerPos;
		}
		set {
			_playerPos = value;
		}
	}
}

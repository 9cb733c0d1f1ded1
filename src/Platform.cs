/*
 * Builds a game platform from a column scaled to the game height, two side insets, a shadow strip,
 * a row of pooled top tiles and a sweet-spot marker, and can hand out a diamond and a score marker
 * to other layers. Reset must run before use: it sizes everything from a tile count, returns old
 * tiles to the shared pool and puts the sweet spot on the middle tile. Each frame, Update eases
 * the platform toward xBase/yBase after a non-instant Move, adds a sine/cosine sway, runs the
 * sweet-spot blink and keeps the shadow matched to the insets. GetHitIdx turns x positions into
 * tile indices for collision code.
 */
using UnityEngine;
using System.Collections.Generic;

public class Platform : FContainer {

	public EaseMethods easeMethod = EaseMethods.easeMethodOutBack;

	/// <summary>
	/// Shared by every platform: Destroy puts tiles back here and Reset takes them out again.
	/// </summary>
	private static ObjectPool<FSprite> _tops;

	public static float topWidth;
	public static float topHeight;
	public static float columnHeight;

	private List<FSprite> _activeTops = new List<FSprite>();

	private FSprite _column;

	private FSprite _shadow;

    private FSprite _leftInset;
    private FSprite _rightInset;

    /// <summary>
    /// A quarter of a top tile. Each side of the column is narrowed by this much, and a hidden
    /// inset grows back to exactly this width.
    /// </summary>
    public static float _insetWidth;
	
	private Diamond _diamond;
	private ScoreMarker _scoreMarker;

    private FSprite _sweetSpot;

	private int _sweetSpotIdx;

	private bool _blinkSweetSpot;
	private float _blinkSweetSpotProgress;

	private static Color _sweetSpotColorNormal;
    private static Color _sweetSpotColorBlink;

	private FSprite _crack;

	public float xBase;
	public float yBase;

	/// <summary>
	/// Runs once, on first use of the class, and reads the tile and column sizes from the atlas
	/// elements.
	/// </summary>
	static Platform() {
        _tops = new ObjectPool<FSprite>(() => {
            	return new FSprite("Platform_Top");
            });

		topWidth = Futile.atlasManager.GetElementWithName ("Platform_Top").sourceRect.width;
		topHeight = Futile.atlasManager.GetElementWithName ("Platform_Top").sourceRect.height;

		columnHeight = Futile.atlasManager.GetElementWithName ("Platform").sourceRect.height;

        _insetWidth = Futile.atlasManager.GetElementWithName("Platform_Top").sourceRect.width * 0.25f;

        _sweetSpotColorNormal = RXColor.GetColorFromHex(0xd92e3b);
        _sweetSpotColorBlink = RXColor.GetColorFromHex(0xf0f731);

    }
	
	
	public Platform() {
        _column = new FSprite("Platform");
		_column.shader = SwingGameMain.instance.solidShader;
		_column.anchorY = 1.0f;

		// Stretches the column to the full game height; with anchorY 1 it hangs down from the
		// platform top.
		_column.scaleY = (Defines.GAME_HEIGHT * 1.0f) / _column.height;

		AddChild (_column);

        _leftInset = new FSprite("Platform");
        _leftInset.shader = SwingGameMain.instance.solidShader;
        _leftInset.anchorX = 1.0f;
        _leftInset.anchorY = 1.0f;
        // Insets share the column's top edge and scale. Reset gives them zero width, and the Hide
        // methods grow them outward from the column sides.
        _leftInset.scaleY = _column.scaleY;
        AddChild(_leftInset);
        
        _rightInset = new FSprite("Platform");
        _rightInset.shader = SwingGameMain.instance.solidShader;
        _rightInset.anchorX = 0.0f;
        _rightInset.anchorY = 1.0f;
        _rightInset.scaleY = _column.scaleY;
        AddChild(_rightInset);

        _shadow = new FBicolorSprite("Platform_Shadow");
        _shadow.shader = SwingGameMain.instance.solidShader;
        _shadow.color = RXColor.GetColorFromHex(0xd59266);
        _shadow.anchorX = 0.0f;
        _shadow.anchorY = 1.0f;
		_shadow.height = 3.0f;
        AddChild(_shadow);

        _sweetSpot = new FSprite("Platform_Top_Sweetspot");
		_sweetSpot.color = _sweetSpotColorNormal;
		_sweetSpot.anchorY = 1.0f;
		AddChild (_sweetSpot);

        // Half-wiped tiles are added only for even widths, where the whole tiles are offset by
        // half a tile.
        _leftTop = new FWipeSprite("Platform_Top");
        _leftTop.anchorY = 1.0f;

        _rightTop = new FWipeSprite("Platform_Top");
        _rightTop.anchorY = 1.0f;

        _diamond = new Diamond();
		_scoreMarker = new ScoreMarker();

        _crack = new FSprite("Crack");
        _crack.anchorX = 1.0f;
	}

	public int sweetSpotIdx {
		get {
			return _sweetSpotIdx;
		}
	}

	/// <summary>
	/// Returns active tiles to the pool and detaches the diamond and score marker. The column,
	/// insets, shadow and sweet spot stay as children.
	/// </summary>
	public void Destroy() {
		foreach(FSprite sprite in _activeTops) {
			sprite.RemoveFromContainer();
			_tops.PutObject(sprite);
		}

		_activeTops.Clear();

		_diamond.Reset();
		_diamond.RemoveFromContainer();

		_scoreMarker.RemoveFromContainer();
	}

	private FWipeSprite _leftTop;
	private FWipeSprite _rightTop;

	public int platformId;

    private float _width;
	private int _widthInColumns;

	public void Reset(int width, bool addSweetSpot) {
		Destroy();

        _leftTop.RemoveFromContainer();
        _rightTop.RemoveFromContainer();

		_widthInColumns = width;

		_width = width * topWidth;

		// The column is two insets narrower than the tile row. For example, width 3 with topWidth
		// 40 gives _width 120 and a column of 120 - 2*10 = 100.
		_column.width = _width - _insetWidth*2;

        _leftInset.width = 0.0f;
        _leftInset.x = -_column.width * 0.5f;

        _rightInset.width = 0.0f;
        _rightInset.x = _column.width * 0.5f;

		// Picks the middle tile, or the left of the two middle tiles for even widths: width 4
		// gives 1, width 5 gives 2.
		if (width == 1) {
			_sweetSpotIdx = 0;
		} else if (width % 2 == 0) {
			// even
			_sweetSpotIdx = width / 2 - 1;
		} else {
			// odd
			_sweetSpotIdx = width / 2;
		}

		_isEven = width % 2 == 0;

		// For even widths, the whole tiles shift right by half a tile, and the two half-wiped
		// tiles centred on the platform edges fill the half-tile gaps at each end.
		_topOffset = _isEven ? topWidth * 0.5f : 0.0f;

		int numNormalTops = _isEven ? width-1 : width;

		if (_isEven) {
            AddChild(_leftTop);
            _leftTop.wipeRightAmount = 0.5f;
            _leftTop.x = -_width * 0.5f;

            AddChild(_rightTop);
            _rightTop.wipeLeftAmount = 0.5f;
            _rightTop.x = _width * 0.5f;
		}


		for (int i = 0; i < numNormalTops; i++) {
            FSprite top = _tops.GetObject();
            top.shader = SwingGameMain.instance.solidShader;
            top.anchorY = 1.0f;
			// Tile i is centred at the left edge plus half a tile plus i tiles, plus the
			// even-width offset. For width 3 this gives -1, 0 and +1 tile widths from the centre.
			top.x = -_width * 0.5f + topWidth * 0.5f + i * topWidth + _topOffset;
			top.y = 0.0f;
			_activeTops.Add(top);
			AddChild(top);

			// For even widths, the half-tile offset puts tile width/2-1 on the centre; for
			// example, width 4 places the sweet spot at x = 0.
			if (i == _sweetSpotIdx) {
				_sweetSpot.x = top.x;
			}
		}

		if (!addSweetSpot) {
			_sweetSpot.alpha = 0.0f;
		} else {
			_sweetSpot.alpha = 0.8f;
		}	
        
        // Reads tile 0, so Reset needs a width of at least 1.
        _shadow.y = -_activeTops[0].height;

		_sweetSpot.MoveToFront();

		// Clears any sway so a recycled platform starts at rest.
		_ampX = 0.0f;
		_ampY = 0.0f;
		_ampProgress = 0.0f;

		_diamond.RemoveFromContainer();
		_scoreMarker.RemoveFromContainer();

		_crack.RemoveFromContainer();
        _crack.scaleX = 1.0f;
	}

	private bool _isEven;
	private float _topOffset;

	/// <summary>
	/// x is relative to the platform centre. Returns -1 left of the platform or on the left half
	/// tile of an even width, widthInColumns right of it, otherwise the tile index counted from the
	/// left.
	/// </summary>
	public int GetHitIdx(float x) {
		// For example, width 3 with topWidth 40: x = -50 gives (-50 + 60) / 40 = 0, and x = 25
		// gives 85 / 40 = 2. For even widths, x is first shifted left by half a tile.
		x -= _topOffset;
		
		if (x < -width * 0.5f) {
			return -1;
		}
		
		if (x > width * 0.5f - _topOffset) {
			return widthInColumns;
		}

		return (int) ((x + (width * 0.5f)) / topWidth);
	}

	public void RemoveSweetSpot(float delay) {
		// Fades over 0.2 s after the delay; the sprite stays a child with zero alpha.
		Go.to(_sweetSpot, 0.2f, new TweenConfig().setDelay(delay).floatProp("alpha", 0.0f));
	}
	
	public void BlinkSweetSpot() {
		_blinkSweetSpot = true;
		_blinkSweetSpotProgress = 0.0f;
	}

	/// <summary>
	/// A crack only appears more than 1.2 tile heights below the top. It is right-anchored at the
	/// column's right edge and squeezed to the column width if it is wider.
	/// </summary>
	public void AddCrack(float y) {
        if (y < -topHeight * 1.2f) {
            _crack.x = _width * 0.5f -_insetWidth;
            _crack.y = y;
            AddChild(_crack);

            if (_crack.width > _column.width) {
                _crack.scaleX = _column.width / _crack.width;
            }
        }
	}



	public void AddDiamond(FContainer diamondLayer) {
		_diamond.Reset();
		_diamond.xBase = 0;
		_diamond.yBase = _diamond.height;
		_diamond.platform = this;
		_diamond.Update();

		diamondLayer.AddChild(_diamond);
	}

	public void AddScoreMarker(FContainer layer, string text) {
		// Detaching first lets re-adding go through the stage handlers again, so the marker
		// restarts its update listener.
		if (_scoreMarker.stage != null) {
			_scoreMarker.RemoveFromContainer();
		}
		_scoreMarker.Reset(text);
		_scoreMarker.xBase = 0;
		_scoreMarker.yBase = 2.0f;
		_scoreMarker.platform = this;
		// This Update places the marker at the platform position plus its bases before it is
		// shown.
		_scoreMarker.Update();
		
		layer.AddChild(_scoreMarker);   
	}

	public void RemoveDiamond() {
		_diamond.Drop();
	}

	public void RemoveScoreMarker() {
		_scoreMarker.Remove ();
	}
	
	public bool HasDiamond() {
		// The diamond counts as present for as long as it is on stage.
		return _diamond.stage != null;
	}

	public bool HasScoreMarker() {
		return _scoreMarker.stage != null;
	}

	public Diamond diamond {
		get { 
			return _diamond;
		}
	}

    /// <summary>
    /// Growing the inset to full width closes that notch. The tween starts only from a fully open
    /// inset, so repeated calls do not restart it.
    /// </summary>
    public void HideRightInset(bool instant = false) {
        if (instant) {
            _rightInset.width = _insetWidth;
        } else {
            if (_rightInset.width <= 0.0f) {
                Go.to(_rightInset, 0.5f, new TweenConfig().floatProp("width", _insetWidth));
            }
        }
    }

    public void HideLeftInset(bool instant = false) {
        if (instant) {
            _leftInset.width = _insetWidth;
        } else {
            if (_leftInset.width <= 0.0f) {
                Go.to(_leftInset, 0.5f, new TweenConfig().floatProp("width", _insetWidth));
            }
        }
    }

	/// <summary>
	/// Only even platforms shift. After 0.1 s, the left half tile unwipes and slides right by half
	/// a tile together with all the whole tiles.
	/// </summary>
	public void ShiftTops() {
		if (_isEven) {
			float time = 0.4f;
			float delay = 0.1f;
			Go.to(_leftTop, time, new TweenConfig().setDelay(delay).floatProp("wipeRightAmount", 1.0f));
			Go.to (_leftTop, time, new TweenConfig().setDelay(delay).floatProp("x", _leftTop.x + topWidth * 0.5f));

			for (int i = 0; i < _activeTops.Count; i++) {
				FSprite top = _activeTops [i];
				Go.to(top, time, new TweenConfig().setDelay(delay).floatProp("x", top.x + topWidth * 0.5f));
			}
		}
	}

    /// <summary>
    /// A non-instant move stores the distance from the new base to the old one, and Update eases it
    /// to zero. For example, moving the base from 100 to 60 stores 40, so the platform starts from
    /// 100.
    /// </summary>
    public void Move(float newX, float newY, bool instant) {
        if (instant) {
            xBase = newX;
            yBase = newY;

            x = xBase;
            y = yBase;
        } else {
            xOffset = xBase - newX;
            yOffset = yBase - newY;

            xBase = newX;
            yBase = newY;

            _moving = true;
            _progress = 0;
        }
    }

    public void SetAmplitudes(float ampX, float ampY) {
		// Zero amplitudes fold the current sway into the base, so the platform stops where it is
		// instead of jumping back to its base.
		if (ampX == 0.0f && ampY == 0.0f) {
			// reset
			xBase += Mathf.Sin(_ampProgress)*_ampX;
			yBase += Mathf.Cos(_ampProgress)*_ampY;
		}
        _ampX = ampX;
        _ampY = ampY;
    }

    private float _ampX;
    private float _ampY;
	private float _ampProgress;

    public float xOffset;
	public float yOffset;

	private bool _moving;
	private float _progress;

    /// <summary>
    /// Gives the width of the notch still open on that side: the full inset width while the inset
    /// sprite is zero-wide, and zero once it is hidden.
    /// </summary>
    public float leftInsetWidth {
        get {
            return _insetWidth - _leftInset.width;
        }
    }

    public float rightInsetWidth {
        get {
            return _insetWidth - _rightInset.width;
        }
    }

	public float width {
		get {
            return _width;
		}
	}

	public int widthInColumns {
		get { 
			return _widthInColumns;
		}
	}

	public void Update(float time) {
		// The sway phase advances 3 radians per second whether or not the platform is moving.
		_ampProgress += 3.0f * time;

        if (_moving) {

            // Progress goes from 0 to 1 in half a second while the stored offset eases to zero. At
            // the end, the position snaps to base plus sway.
            _progress += time * 2.0f;
            x = xBase + NMMath.Lerp_clamp_ease(xOffset, 0, _progress, easeMethod) + Mathf.Sin(_ampProgress) * _ampX;
            y = yBase + NMMath.Lerp_clamp_ease(yOffset, 0, _progress, easeMethod) + Mathf.Cos(_ampProgress) * _ampY;

            if (_progress >= 1.0f) {
                x = xBase + Mathf.Sin(_ampProgress) * _ampX;
                y = yBase + Mathf.Cos(_ampProgress) * _ampY;

                _moving = false;
            }
        } else {           
            x = xBase + Mathf.Sin(_ampProgress) * _ampX;
            y = yBase + Mathf.Cos(_ampProgress) * _ampY;
		}

        if (_blinkSweetSpot) {
			_blinkSweetSpotProgress += time * 3.0f;
			// A blink lasts a third of a second, with three full colour cycles in it; then the
			// colour resets and the sweet spot fades out.
			_sweetSpot.color = Color.Lerp(_sweetSpotColorNormal, _sweetSpotColorBlink, 0.5f + Mathf.Sin(_blinkSweetSpotProgress * Mathf.PI * 2.0f * 3.0f) * 0.5f);
			if (_blinkSweetSpotProgress >= 1.0f) {

				_sweetSpot.color = _sweetSpotColorNormal;
				_blinkSweetSpot = false;
				RemoveSweetSpot(0.0f);
			}
		}
		
		// The shadow spans the column plus both insets and starts at the left inset's outer edge,
		// so it follows the inset tweens every frame.
		float bottomWidth = _column.width + _leftInset.width + _rightInset.width;
		if (_shadow.width != bottomWidth) {
			_shadow.width = bottomWidth;
		}
		
		float bottomX = -_column.width*0.5f - _leftInset.width;
		if (_shadow.x != bottomX) {
			_shadow.x = bottomX;
		}
	}
}

/// <summary>
/// Draws a ribbon-shaped trail as a strip of quads through a fixed-size history of points; each
/// TrailElement holds one point's position, width and two computed edge points. The owner feeds
/// positions through AddPoint: until _timeToNextPoint runs out the newest point just follows the
/// position, and after that a new point is appended or, once _length points exist, the oldest is
/// dropped. Update counts that timer down, changes widths by expandSpeed and runs the fade after
/// StartRemove. UpdateLocalVertices turns each point into top and bottom edge points, and
/// PopulateRenderLayer writes one quad per pair of neighbouring points, with UVs spread along the
/// texture width and an optional alpha ramp at the oldest end.
/// </summary>
public class TrailElement
{
    public UnityEngine.Vector2 pos;// Vector2 is a struct, i.e. a value type, so it can be heap allocated in itself perfectly fine.
    /// <summary>
    /// Edge points in local space, already shifted by the trail's offset; they are recomputed by
    /// UpdateLocalVertices.
    /// </summary>
    public UnityEngine.Vector2 top;
    public UnityEngine.Vector2 bottom;
    public float width;

    public TrailElement(UnityEngine.Vector2 pos, float width)
    {
        this.pos = pos;
        this.top = pos;
        this.bottom = pos;
        this.width = width;
    }
}

public class Trail : FSprite
{
    /// <summary>
    /// Highest number of points kept; the oldest is at index 0 and the newest at _pointCount - 1.
    /// </summary>
    private int _length;
    /// <summary>
    /// Number of oldest segments that ramp up from zero alpha; 0 draws every segment at full alpha.
    /// </summary>
    private int _fadeOutPoints = 0;
    private TrailElement[] _points;
    private int _pointCount;
    private float _timeToNextPoint;
    private float _trailWidth;
    private float _pointAddRate; // Set this to 0.2f to make points only be added every 1/5th second
    private float _expandSpeed;

    private TrailStates _state;
    private float _progress;

    private float _offsetX, _offsetY;
    private float _baseAlpha;

    public Trail(string elementName, int length, UnityEngine.Vector2 startPos, float baseAlpha = 1.0f):base(elementName)
    {
        _length = length;
        _points = new TrailElement[length];
        _pointAddRate = 0.025f;

        // Allocates one quad facet per segment, so _length points need _length - 1 quads.
        Init(FFacetType.Quad, Futile.atlasManager.GetElementWithName(elementName), _length - 1);

        // Use the full height of the sprite as default trail width:
        _trailWidth = element.sourceSize.y;
        _expandSpeed = 0.0f;

        // Fill points with the player position:
        Reset(startPos, baseAlpha);

    }
    public void Reset(UnityEngine.Vector2 startPos, float alpha)
    {
        // The timer is zeroed before every call so each AddPoint adds or shifts in a point instead
        // of moving the last one. After _length calls every slot holds startPos, whatever
        // _pointCount was before.
        for(int i = 0; i < _length; ++i)
        {
            _timeToNextPoint = 0.0f;
            AddPoint(startPos.x, startPos.y);
        }
        // Starts a full interval before the next new point, so the first AddPoint calls after a
        // reset only move the newest point.
        _timeToNextPoint = _pointAddRate;

        _state = TrailStates.TrailState_Normal;
        _progress = 0;
        _alpha = alpha;
        _baseAlpha = alpha;
        _isAlphaDirty = true;
        _areLocalVerticesDirty = true;

        UpdateLocalVertices();
    }

    public override void UpdateLocalVertices()
    {
        _areLocalVerticesDirty = false;

        float fullLength = 1.0f;// The full length of the trail, in 0.0-1.0 range based on number of added points
        if(_pointCount > 1)
        {
            TrailElement p0 = _points[0];
            TrailElement p1 = _points[1];

            // Point 0 has no older neighbour, so its direction is taken toward it from point 1.
            // The loop below uses the same direction (from a point toward its lower-index
            // neighbour), so top and bottom stay on the same side along the strip.
            UnityEngine.Vector2 diff = (p0.pos - p1.pos);
            UnityEngine.Vector2 normalized = diff.normalized;
            // Rotating the direction a quarter turn gives the across-trail normal. When
            // neighbouring points coincide, as right after Reset, the normalized vector is zero
            // and the segment has no width.
            UnityEngine.Vector2 normal = new UnityEngine.Vector2(-normalized.y, normalized.x);
            UnityEngine.Vector2 offset = normal * (p0.width * 0.5f) * fullLength;

            p0.top = (p0.pos - offset);
            p0.bottom = (p0.pos + offset);
            p0.top.x -= _offsetX;
            p0.top.y -= _offsetY;
            p0.bottom.x -= _offsetX;
            p0.bottom.y -= _offsetY;
        }
        for(int i = 1; i < _pointCount; ++i)
        {
            TrailElement p0 = _points[i];
            TrailElement p1 = _points[i - 1];

            UnityEngine.Vector2 diff = (p1.pos - p0.pos);
            UnityEngine.Vector2 normalized = diff.normalized;
            UnityEngine.Vector2 normal = new UnityEngine.Vector2(-normalized.y, normalized.x);
            UnityEngine.Vector2 offset = normal * (p0.width * 0.5f) * fullLength;


            // Half the width goes to each side of the position; the offset is subtracted so the
            // points are drawn relative to the position given to Update.
            p0.top = (p0.pos - offset);
            p0.bottom = (p0.pos + offset);
            p0.top.x -= _offsetX;
            p0.top.y -= _offsetY;
            p0.bottom.x -= _offsetX;
            p0.bottom.y -= _offsetY;
        }

        // Mark mesh as needing updating:
        _isMeshDirty = true;
    }

    public void Refresh()
    {
        _areLocalVerticesDirty = true;
    }

    public void Update(float offsetX, float offsetY)
    {
        // Counts down the interval that AddPoint checks to decide between moving the newest point
        // and adding a new one.
        _timeToNextPoint -= SwingGameMain.time;

        _offsetX = offsetX;
        _offsetY = offsetY;

        // Refresh points for new draw cycle:
        Refresh();

        // Expand trail is expandspeed is set:
        if(_expandSpeed != 0.0f)
        {
            for(int i = 0; i < _pointCount; i++)
            {
                TrailElement p = _points[i];
                // A negative expandSpeed shrinks the trail, with widths clamped at 0. AddPoint
                // resets the newest point to _trailWidth, so only older points keep the change.
                p.width += _expandSpeed * SwingGameMain.time;
                if(p.width < 0.0f)
                {
                    p.width = 0.0f;
                }
            }
        }

        // Fadeout if trailstate is removed:
        if(_state == TrailStates.TrailState_Removing)
        {
            // At three times the elapsed time, the fade from _baseAlpha to 0 takes about a third
            // of a second; the Obsolete state then tells the owner the fade is done.
            _progress += SwingGameMain.time * 3.0f;
            alpha = UnityEngine.Mathf.Lerp(_baseAlpha, 0.0f, _progress);
            if(_progress >= 1.0f)
            {
                _progress = 0.0f;
                _state = TrailStates.TrailState_Obsolete;
            }
        }
    }
    public override void PopulateRenderLayer()
    {

        if (_isOnStage && _firstFacetIndex != -1)
        {
            _isMeshDirty = false;

            // Each quad facet has four vertices, so the trail's first vertex index is four times
            // its first facet index.
            int l = _firstFacetIndex * 4;

            // How do we best do the alpha reduction?
            UnityEngine.Color fullAlphaColor =  new UnityEngine.Color(color.r, color.g, color.b, alpha);
            UnityEngine.Color zeroAlphaColor = new UnityEngine.Color(color.r, color.g, color.b, 0.0f);

            for (int p = 0; p < _pointCount-1; p++)
            {
                TrailElement currentPoint = _points[p];
                TrailElement nextPoint = _points[p + 1];


                int tr = l + 1;
                int bl = l + 2;
                int br = l + 3;

                UnityEngine.Vector3[] verts = _renderLayer.vertices;
                UnityEngine.Vector2[] uvs = _renderLayer.uvs;
                UnityEngine.Color[] colors = _renderLayer.colors;
                // Workaround for now to avoid trails sticking on screen when bullet goes off screen:
                if (UnityEngine.Mathf.Abs(currentPoint.pos.x - nextPoint.pos.x) > 30 || UnityEngine.Mathf.Abs(currentPoint.pos.y - nextPoint.pos.y) > 30)
                {
                    // A jump of more than 30 units in x or y between neighbours collapses the
                    // whole quad onto the local origin, so no long stretched quad is drawn.
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[l], UnityEngine.Vector2.zero, 0.0f);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[tr], UnityEngine.Vector2.zero, 0.0f);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[bl], UnityEngine.Vector2.zero, 0.0f);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[br], UnityEngine.Vector2.zero, 0.0f);
                }else
                {
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[l], currentPoint.top, 0.0f);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[tr], nextPoint.top, 0.0f);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[bl], nextPoint.bottom, 0.0f);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[br], currentPoint.bottom, 0.0f);
                }
                // Segments share the texture's width in proportion to their index. Example: with
                // 10 points, quad 0 samples the first tenth and quad 1 the second tenth.
                float uvStart = (float)p / _pointCount;
                float uvEnd= (float)(p + 1) / _pointCount;
                
                float uvWidth = _element.uvTopRight.x - _element.uvTopLeft.x;
                uvs[l].x = _element.uvTopLeft.x + uvWidth * uvStart;
                uvs[l].y = _element.uvTopLeft.y;
                uvs[tr].x = _element.uvTopLeft.x + uvWidth * uvEnd;
                uvs[tr].y = _element.uvTopRight.y;
                uvs[bl].x = _element.uvBottomLeft.x + uvWidth * uvEnd;
                uvs[bl].y = _element.uvBottomRight.y;
                uvs[br].x = _element.uvBottomLeft.x + uvWidth * uvStart;
                uvs[br].y = _element.uvBottomLeft.y;


                // Tweaks the colors if we do fadeout:
                float a = 1.0f;
                float b = 1.0f;
                if(p < _fadeOutPoints)
                {
                    // Alpha rises linearly across the oldest segments. Example: with fadeOutPoints
                    // 4, quad 0 goes from 0 to 0.25 and quad 3 from 0.75 to 1, and later quads are
                    // fully opaque.
                    a = (float)p / _fadeOutPoints;
                    b = (float)(p + 1) / _fadeOutPoints;
                }

                if(a < 1.0f || b < 1.0f)
                {
                    UnityEngine.Color currentColor = UnityEngine.Color.Lerp(zeroAlphaColor, fullAlphaColor, a);
                    UnityEngine.Color nextColor = UnityEngine.Color.Lerp(zeroAlphaColor, fullAlphaColor, b);

                    colors[l] = currentColor;
                    colors[tr] = nextColor;
                    colors[bl] = nextColor;
                    colors[br] = currentColor;
                }else
                {
                    colors[l] = fullAlphaColor;
                    colors[tr] = fullAlphaColor;
                    colors[bl] = fullAlphaColor;
                    colors[br] = fullAlphaColor;
                }

                l += 4;
            }
            _renderLayer.HandleVertsChange();
        }
    }


    public void AddPoint(float x, float y)
    {
        // Until the interval runs out, the newest point follows the position, so the trail's tip
        // keeps up with the source between added points. It assumes at least one point exists,
        // which the constructor's Reset provides.
        if(_timeToNextPoint > 0.0f)
        {
            // Update the last point in the trail
            _points[_pointCount - 1].pos.x = x;
            _points[_pointCount - 1].pos.y = y;
            _points[_pointCount - 1].width = _trailWidth;
        
        }else
        {
            if(_pointCount < _length)
            {
                _points[_pointCount] = new TrailElement(new UnityEngine.Vector2(x,y), _trailWidth );
                _pointCount++;
            }else
            {
                // Need to shift array to the left by one
                for(int i = 0; i < (_points.Length - 1); ++i)
                {
                    // Values are copied between the existing TrailElement objects instead of
                    // moving references, so no new element is allocated once the array is full.
                    _points[i].pos.x = _points[i + 1].pos.x;
                    _points[i].pos.y = _points[i + 1].pos.y;
                    _points[i].width = _points[i + 1].width;
                }

                // And then add our new point to the end:
                _points[_pointCount - 1].pos.x = x;
                _points[_pointCount - 1].pos.y = y;
                _points[_pointCount - 1].width = _trailWidth;
            }
            // Restarts the interval only when a point was added, not when the newest point was
            // moved.
            _timeToNextPoint = _pointAddRate;
        }

        // Mark the trail as dirty:
        Refresh();
    }

    public float baseAlpha{
        set{_baseAlpha = value;}
    }
    /// <summary>
    /// Starts the fade handled in Update; the trail keeps drawing until the owner acts on the
    /// Obsolete state.
    /// </summary>
    public void StartRemove()
    {
        _state = TrailStates.TrailState_Removing;
        _progress = 0.0f;
    }
    public virtual float trailWidth
    {
        get { return _trailWidth; }
        set { _trailWidth = value; } 
    }
    public virtual float pointAddRate
    {
        get { return _pointAddRate; }
        set { _pointAddRate = value; }
    }
    public virtual int fadeOutPoints
    {
        get{return _fadeOutPoints;}
        set{_fadeOutPoints = value;}
    }

    public virtual TrailStates state
    {
        get{return _state;}
        set{_state = value;}
    }

    public virtual float expandSpeed
    {
        get{return _expandSpeed;}
        set{_expandSpeed = value;}
    }
}

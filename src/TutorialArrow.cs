/// <summary>
/// Draws an animated arc-shaped arrow: a band of _nrOfSections ring sections between radius minus
/// thickness and radius, spanning half a circle from angle π. It grows section by section with an
/// arrowhead at its leading end. Reset starts a 1.6 second delay, after which Update, which listens
/// only while the node is on stage, raises _progress and marks the mesh dirty. Redraw recomputes
/// _alphaColor when alpha or color changes and calls PopulateRenderLayer whenever the mesh is
/// dirty. The band is striped between the chosen color and a 90% darker copy, and the stripes slide
/// as progress rises.
/// </summary>
public class TutorialArrow : FFacetNode
{
    private FAtlasElement _element;
    private float _radius;
    private float _thickness;
    /// <summary>
    /// Number of ring sections; each one uses two triangle facets.
    /// </summary>
    private int _nrOfSections;


    private bool _isMeshDirty;
    private float _progress;
    private float _timer;
    /// <summary>
    /// Seconds left before the animation starts; it is 0 until Reset is called, so without Reset
    /// the arrow animates at once.
    /// </summary>
    private float _delay;
   
    protected UnityEngine.Color _color = Futile.white;
    protected UnityEngine.Color _alphaColor = Futile.white;
    
    public TutorialArrow(string elementName, float radius, float thickness, int nrOfSections)
    {
        _element = Futile.atlasManager.GetElementWithName(elementName);
        _radius = radius;
        _thickness = thickness;
        _nrOfSections = nrOfSections;
        // Two triangles per section, so the facet count is twice the section count.
        Init(FFacetType.Triangle, _element.atlas, nrOfSections * 2);

        _isMeshDirty = true;
        color =  RXColor.GetColorFromHex(0xFF99FF);
    }

    public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
    {
        // Update local vertices etc if they are dirty
        // Evaluate before call so that we know about changes it finds during its run
        bool isMatrixDirty = _isMatrixDirty;
        bool isAlphaDirty = _isAlphaDirty;

        UpdateDepthMatrixAlpha(shouldForceDirty, shouldUpdateDepth);

        // Allow for facets with dynamic z(y) depth
        if (shouldUpdateDepth) UpdateFacets();

        if (isMatrixDirty || shouldForceDirty || shouldUpdateDepth) _isMeshDirty = true;
        if (isAlphaDirty || shouldForceDirty)
        {
            _isMeshDirty = true;
            // _alphaColor is _color with the node's concatenated alpha applied, and every vertex
            // color is built from it.
            _color.ApplyMultipliedAlpha(ref _alphaColor, _concatenatedAlpha);
        }
        if (_isMeshDirty) PopulateRenderLayer();

    }

    public override void PopulateRenderLayer()
    {
        if (_isOnStage && _firstFacetIndex != -1)
        {
            _isMeshDirty = false;

            UnityEngine.Vector3[] verts = _renderLayer.vertices;
            UnityEngine.Vector2[] uvs = _renderLayer.uvs;
            UnityEngine.Color[] colors = _renderLayer.colors;

            // Each section spans π / _nrOfSections, so all sections together cover half a circle.
            // Example: 6 sections give 30 degrees each, from 180 to 360 degrees.
            float step = (UnityEngine.Mathf.PI * 2.0f) /(_nrOfSections * 2);
            float offset = 8.0f;
            // Triangle facets have three vertices each, so the first vertex index is three times
            // the first facet index; the six indices cover one section's two triangles.
            int l = _firstFacetIndex * 3;
            int tl = l + 1;
            int tr = l + 2;
            int bl = l + 3;
            int tr2 = l + 4;
            int br = l + 5;
            // Number of sections shown. Example: 10 sections at progress 0.55 give m = 5, so
            // sections 0 to 3 are band, section 4 is the arrowhead and 5 to 9 are collapsed.
            int m = System.Math.Min(_nrOfSections, (int)(_nrOfSections * _progress));

            for (int i = 0; i < _nrOfSections; i++)
            {
                float angle = UnityEngine.Mathf.PI * 1.0f + step * i;
                float nextAngle = UnityEngine.Mathf.PI * 1.0f + step * (i + 1);

                float iX = UnityEngine.Mathf.Cos(angle) * (_radius - _thickness);
                float iY = UnityEngine.Mathf.Sin(angle) * (_radius - _thickness);
                float oX = UnityEngine.Mathf.Cos(angle) * (_radius );
                float oY = UnityEngine.Mathf.Sin(angle) * (_radius );
                float oX2 = UnityEngine.Mathf.Cos(nextAngle) * (_radius);
                float oY2 = UnityEngine.Mathf.Sin(nextAngle) * (_radius);
                float iX2 = UnityEngine.Mathf.Cos(nextAngle) * (_radius - _thickness);
                float iY2 = UnityEngine.Mathf.Sin(nextAngle) * (_radius - _thickness);


                // Every shown section before the last is a full band piece: an inner-outer-outer
                // triangle and an inner-outer-inner triangle.
                if (i < m - 1)
                {
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[l], new UnityEngine.Vector2(iX, iY) , _meshZ);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[tl], new UnityEngine.Vector2(oX, oY), _meshZ);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[tr], new UnityEngine.Vector2(oX2, oY2), _meshZ);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[bl], new UnityEngine.Vector2(iX, iY) , _meshZ);

                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[tr2], new UnityEngine.Vector2(oX2, oY2), _meshZ);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[br], new UnityEngine.Vector2(iX2, iY2), _meshZ);
                }
                else if(i < m )
                {
                    // The arrowhead's base reaches 8 units past both the inner and the outer
                    // radius, so it is wider than the band.
                    iX = UnityEngine.Mathf.Cos(angle) * (_radius - _thickness - offset);
                    iY = UnityEngine.Mathf.Sin(angle) * (_radius  - _thickness - offset);
                    oX = UnityEngine.Mathf.Cos(angle) * (_radius  + offset);
                    oY = UnityEngine.Mathf.Sin(angle) * (_radius  + offset);

                    // The tip lies two section steps ahead of this section's start, at
                    // mid-thickness.
                    float tipAngle = UnityEngine.Mathf.PI * 1.0f + step * (i + 2);
                    float mX = UnityEngine.Mathf.Cos(tipAngle) * (_radius - _thickness * 0.5f);
                    float mY = UnityEngine.Mathf.Sin(tipAngle) * (_radius - _thickness * 0.5f);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[l], new UnityEngine.Vector2(iX, iY), _meshZ);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[tl], new UnityEngine.Vector2(oX, oY), _meshZ);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[tr], new UnityEngine.Vector2(mX, mY), _meshZ);
                    // The head needs only one triangle, so the second is collapsed onto the local
                    // origin.
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[bl], UnityEngine.Vector2.zero, _meshZ);

                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[tr2], UnityEngine.Vector2.zero, _meshZ);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[br], UnityEngine.Vector2.zero, _meshZ);
                }
                else
                {
                    // Sections beyond the shown count are collapsed onto the local origin so they
                    // draw nothing.
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[tl], UnityEngine.Vector2.zero, _meshZ);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[tr], UnityEngine.Vector2.zero, _meshZ);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[bl], UnityEngine.Vector2.zero, _meshZ);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[bl], UnityEngine.Vector2.zero, _meshZ);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[tr2], UnityEngine.Vector2.zero, _meshZ);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[br], UnityEngine.Vector2.zero, _meshZ);
                }

                // Every section samples the whole atlas element, so the texture repeats once per
                // section.
                uvs[l] = _element.uvBottomLeft;
                uvs[tl] = _element.uvTopLeft;
                uvs[tr] = _element.uvTopRight;
                uvs[bl] = _element.uvBottomLeft;
                uvs[tr2] = _element.uvTopRight;
                uvs[br] = _element.uvBottomRight;

                // The darker end of the stripe gradient keeps the same alpha and has 90% of the
                // red, green and blue.
                UnityEngine.Color end = new UnityEngine.Color(_alphaColor.r * 0.9f, _alphaColor.g * 0.9f, _alphaColor.b * 0.9f, _alphaColor.a);

                // The blend repeats every tenth of the section count and moves back by twice the
                // progress. Example: with 20 sections at progress 0, section 1 starts at blend 0.5
                // and section 2 wraps to 0.
                float blend1 = i / (_nrOfSections * 0.1f);
                float blend2 = (i + 1) / (_nrOfSections * 0.1f);

                blend1 = RXMath.Mod(blend1 - _progress * 2.0f, 1.0f);
                blend2 = RXMath.Mod(blend2 - _progress * 2.0f, 1.0f);
                UnityEngine.Color color1 = UnityEngine.Color.Lerp(end, _alphaColor, blend1);
                UnityEngine.Color color2 = UnityEngine.Color.Lerp(end, _alphaColor, blend2);

                colors[l] = color1;
                colors[tl] = color1;
                colors[tr] = color2;
                colors[bl] = color1;
                colors[tr2] = color2;
                colors[br] = color2;


                // Moves all six indices on to the next section's two triangles.
                l += 6;
                tl += 6;
                tr += 6;
                bl += 6;
                tr2 += 6;
                br += 6;
            }
            _renderLayer.HandleVertsChange();
        }
    }

    public void Reset()
    {
        _progress = 0.0f;
        _timer = 0.0f;
        // Holds the arrow still for 1.6 seconds of SwingGameMain.time after each reset.
        _delay = 1.6f;
    }
    public override void HandleAddedToStage()
    {
        // The update hook is added on stage and removed off stage, so the animation only advances
        // while the arrow is shown.
        ListenForUpdate(Update);

        base.HandleAddedToStage();
    }
    public override void HandleRemovedFromStage()
    {
        RemoveListenForUpdate();

        base.HandleRemovedFromStage();
    }

    private void Update()
    {
        if(_delay > 0.0f)
        {
            _delay -= SwingGameMain.time;
            return;
        }
        // At 1.5 times the elapsed time, the arc fills in about two thirds of a second.
        _progress += SwingGameMain.time * 1.5f;
        if (_progress <= 1.0f)
        {
            // After progress passes 1 the mesh is no longer marked dirty here, so it is rebuilt
            // only for matrix, alpha, color or radius changes.
            _isMeshDirty = true;
        }
    }

    public virtual float radius
    {
        get { return _radius; }
        set { if (_radius != value) { _radius = value; _isMeshDirty = true; }  }
    }

    public virtual UnityEngine.Color color
    {
        get { return _color; }
        // Marks the alpha dirty instead of the mesh, so Redraw recomputes _alphaColor before it
        // rebuilds the mesh.
        set { if (_color != value) { _color = value; _isAlphaDirty = true;}}
    }

    public virtual float thickness
    {
        get { return _thickness; }
    }
}

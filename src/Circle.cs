/*
 * Draws a ring as a Futile facet node. The ring has nrOfSections segments, each made of two
 * triangles spanning from radius minus thickness out to radius. All segments use one atlas element
 * and one colour. Redraw decides whether the mesh must be rebuilt, which happens on matrix, alpha,
 * depth or forced changes, or after the radius setter has set the dirty flag. PopulateRenderLayer
 * then writes vertices, UVs and colours into the render layer slice this node owns. Colour changes
 * mark alpha as dirty, so the alpha-applied colour is recomputed on the next Redraw.
 */
using UnityEngine;

public class Circle : FFacetNode {
    protected Color _color = Futile.white;
    protected Color _alphaColor = Futile.white;

    private FAtlasElement _element;
    private float _radius;
    private float _thickness;
    private int _nrOfSections;
    /// <summary>
    /// Set whenever geometry or colour must be rewritten; cleared only when the vertices are
    /// actually written.
    /// </summary>
    private bool _isMeshDirty;

    public Circle(string elementName, float radius, float thickness, int nrOfSections) : base(){
        _element = Futile.atlasManager.GetElementWithName(elementName);
        _radius = radius;
        _thickness = thickness;
        _nrOfSections = nrOfSections;

        // Reserves two triangle facets per section. For example, 60 sections give 120 triangles
        // and 360 vertices.
        Init(FFacetType.Triangle, _element.atlas, nrOfSections * 2);
        _isMeshDirty = true;
    }

    public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth) {        
        // Reads the dirty flags before UpdateDepthMatrixAlpha runs, so the decisions below use
        // their state from before that call.
        bool wasMatrixDirty = _isMatrixDirty;
        bool wasAlphaDirty = _isAlphaDirty;

        UpdateDepthMatrixAlpha (shouldForceDirty, shouldUpdateDepth);

        if (shouldUpdateDepth) {
            // A depth update can reassign this node's facets in the render layer, so they are
            // refreshed before any write.
            UpdateFacets();  
        }

        if (wasMatrixDirty || shouldForceDirty || shouldUpdateDepth) {
            _isMeshDirty = true;
        }
        
        if ( wasAlphaDirty || shouldForceDirty) {
            _isMeshDirty = true;
            // _alphaColor is _color with the concatenated alpha applied; this is the colour
            // written to every vertex.
            _color.ApplyMultipliedAlpha(ref _alphaColor, _concatenatedAlpha);
        }
        
        if ( _isMeshDirty) {
            PopulateRenderLayer();
        }
    }

    public override void PopulateRenderLayer() {       
        // Writes nothing when the node is off stage or has no facet assigned. _isMeshDirty then
        // stays set, so a later Redraw tries again.
        if (_isOnStage && _firstFacetIndex != -1) {
            _isMeshDirty = false;

            Vector3[] verts = _renderLayer.vertices;
            Vector2[] uvs = _renderLayer.uvs;
            Color[] colors = _renderLayer.colors;

            // Angle per segment. For example, 20 sections give 2π/20 ≈ 0.314 rad.
            float step = Mathf.PI * 2 / _nrOfSections;

            // Each triangle facet has 3 vertices, so the first vertex index is the facet index
            // times 3. Each section then uses 6 consecutive vertices.
            int start = _firstFacetIndex * 3;
            int start2 = start + 1;
            int start3 = start + 2;
            int start4 = start + 3;
            int start5 = start + 4;
            int start6 = start + 5;

            for (int j = 0; j < _nrOfSections; ++j) {
                float angleStart = step * j;
                float angleEnd = step * (j + 1);

                float innerStartX = Mathf.Cos(angleStart) *  (_radius - _thickness);
                float innerStartY = Mathf.Sin(angleStart) * (_radius - _thickness);
                float outerStartX = Mathf.Cos(angleStart) * _radius;
                float outerStartY = Mathf.Sin(angleStart) * _radius;

                float outerEndX = Mathf.Cos(angleEnd) * _radius;
                float outerEndY = Mathf.Sin(angleEnd) * _radius;
                float innerEndX = Mathf.Cos(angleEnd) * (_radius - _thickness);
                float innerEndY = Mathf.Sin(angleEnd) * (_radius - _thickness);

                // The first triangle is inner start, outer start, outer end; the second is inner
                // start, outer end, inner end. Together they form one quad of the ring, mapped
                // through the concatenated matrix.
                _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[start], new Vector2(innerStartX, innerStartY), _meshZ);
                _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[start2], new Vector2(outerStartX, outerStartY), _meshZ);
                _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[start3], new Vector2(outerEndX, outerEndY), _meshZ);
                _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[start4], new Vector2(innerStartX, innerStartY), _meshZ);
                _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[start5], new Vector2(outerEndX, outerEndY), _meshZ);
                _concatenatedMatrix.ApplyVector3FromLocalVector2(ref verts[start6], new Vector2(innerEndX, innerEndY), _meshZ);

                // Maps the whole element onto each quad, with the inner start at bottom-left and
                // the outer end at top-right.
                uvs[start] = _element.uvBottomLeft;
                uvs[start2] = _element.uvTopLeft;
                uvs[start3] = _element.uvTopRight;
                uvs[start4] = _element.uvBottomLeft;
                uvs[start5] = _element.uvTopRight;
                uvs[start6] = _element.uvBottomRight;

                colors[start] = _alphaColor;
                colors[start2] = _alphaColor;
                colors[start3] = _alphaColor;
                colors[start4] = _alphaColor;
                colors[start5] = _alphaColor;
                colors[start6] = _alphaColor;
                start += 6;
                start2 += 6;
                start3 += 6;
                start4 += 6;
                start5 += 6;
                start6 += 6;
            }

            _renderLayer.HandleVertsChange();
        }
    }

    public virtual float radius {
        get { return _radius; }
        // Only marks the mesh dirty; the rebuild happens on the next Redraw.
        set { if(_radius != value) {
                _radius = value;
                _isMeshDirty = true;
            }
         }
    }

    public virtual Color color {
        get { return _color; }
        set { 
            // Marks alpha as dirty rather than the mesh, because Redraw recomputes _alphaColor and
            // sets the mesh dirty whenever alpha was dirty.
            if(_color != value) {
                _color = value;
                _isAlphaDirty = true;
            }
        }
    }
}

/*
 * Tiles one atlas element in a tilesX by tilesY grid, with one quad facet per tile.
 * UpdateLocalVertices computes four local corners per tile into _gridVertices, with the anchor
 * applied across the whole grid. PopulateRenderLayer writes each tile's alpha colour, its
 * transformed corners and the element's full UV rectangle into the render layer, starting at this
 * sprite's first facet. Refresh marks the mesh dirty so the next render pass fills the layer
 * again.
 */
using UnityEngine;

public class TiledSprite : FSprite {
    Vector2 [] _gridVertices;
    int m_nrOfVertices;

    int m_tilesX, m_tilesY;

    public TiledSprite (string elementName, int tilesX, int tilesY) {
        m_tilesX = tilesX;
        m_tilesY = tilesY;

        int numberOfQuads = tilesX * tilesY;

        // Reserves one quad per tile. For example, 3 by 2 tiles reserve 6 quads and 24 vertices.
        Init(FFacetType.Quad, Futile.atlasManager.GetElementWithName(elementName), numberOfQuads);

        m_nrOfVertices = tilesX * tilesY * 4;

        _gridVertices = new Vector2[m_nrOfVertices];

        _isAlphaDirty = true;

        UpdateLocalVertices();
    }

    public void Refresh()
    {
        _isMeshDirty = true;
    }

    public override void UpdateLocalVertices ()
    {
        // When _gridVertices is not yet allocated the grid step is skipped, but the base update
        // below still runs.
        if (_gridVertices != null) 
        {
            float gridWidth = element.sourceSize.x * m_tilesX;
            float gridHeight = element.sourceSize.y * m_tilesY;

            // The anchor applies to the whole grid. For example, a 32×32 element in 3×2 tiles with
            // anchors of 0.5 gives a 96×64 grid that starts at (-48, -32).
            float startX = -_anchorX * gridWidth;
            float startY = -_anchorY * gridHeight;

            // Dividing the grid size by the tile counts gives back the element's source size, so
            // each tile is one unscaled copy.
            float w = gridWidth / m_tilesX;
            float h = gridHeight / m_tilesY;

            for (int y = 0; y < m_tilesY; y++) {
                for (int x = 0; x < m_tilesX; x++) {
                    int index = y * m_tilesX + x;

                    int i0 = index * 4;
                    int i1 = index * 4 + 1;
                    int i2 = index * 4 + 2;
                    int i3 = index * 4 + 3;

                    // The corner order is top-left, top-right, bottom-right, bottom-left, with y
                    // increasing upward. This matches the UV order written in PopulateRenderLayer.
                    _gridVertices [i0].x = startX + w * x;
                    _gridVertices [i0].y = startY + h * (y + 1);

                    _gridVertices [i1].x = startX + w * x + w;
                    _gridVertices [i1].y = startY + h * (y + 1);

                    _gridVertices [i2].x = startX + w * x + w;
                    _gridVertices [i2].y = startY + h * (y);

                    _gridVertices [i3].x = startX + w * x;
                    _gridVertices [i3].y = startY + h * y;
                }
            }
        }

        base.UpdateLocalVertices ();
    }

    public override void PopulateRenderLayer()
    {
        // The layer is filled only on stage with a facet slot assigned, since -1 means no slot.
        if(_isOnStage && _firstFacetIndex != -1)
        {
            _isMeshDirty = false;
                    
            // Each quad has four vertices, so the layer offset is the facet index × 4. Subtracting
            // the offset maps a layer index back to its local grid index.
            int vertexIndexOffset = _firstFacetIndex * 4;

            Color[] colors = _renderLayer.colors;

            for (int y = 0; y < m_tilesY; y++) {
                for (int x = 0; x < m_tilesX; x++) {
                    int index = y * m_tilesX + x;

                    int i0 = vertexIndexOffset + index * 4;
                    int i1 = vertexIndexOffset + index * 4 + 1;
                    int i2 = vertexIndexOffset + index * 4 + 2;
                    int i3 = vertexIndexOffset + index * 4 + 3;

                    colors[i0] = _alphaColor;
                    colors[i1] = _alphaColor;
                    colors[i2] = _alphaColor;
                    colors[i3] = _alphaColor;
                }
            }

            Vector3[] vertices = _renderLayer.vertices;

            for (int y = 0; y < m_tilesY; y++) {
                for (int x = 0; x < m_tilesX; x++) {
                    int index = y * m_tilesX + x;

                    int i0 = vertexIndexOffset + index * 4;
                    int i1 = vertexIndexOffset + index * 4 + 1;
                    int i2 = vertexIndexOffset + index * 4 + 2;
                    int i3 = vertexIndexOffset + index * 4 + 3;

                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref vertices[i0], _gridVertices[i0 - vertexIndexOffset], 0.0f);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref vertices[i1], _gridVertices[i1 - vertexIndexOffset], 0.0f);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref vertices[i2], _gridVertices[i2 - vertexIndexOffset], 0.0f);
                    _concatenatedMatrix.ApplyVector3FromLocalVector2(ref vertices[i3], _gridVertices[i3 - vertexIndexOffset], 0.0f);

                }
            }

            Vector2[] uvs = _renderLayer.uvs;

            for (int y = 0; y < m_tilesY; y++) {
                for (int x = 0; x < m_tilesX; x++) {
                    int index = y * m_tilesX + x;

                    int i0 = vertexIndexOffset + index * 4;
                    int i1 = vertexIndexOffset + index * 4 + 1;
                    int i2 = vertexIndexOffset + index * 4 + 2;
                    int i3 = vertexIndexOffset + index * 4 + 3;

                    // Every tile gets the element's full UV rectangle, so the texture repeats
                    // instead of stretching across the grid.
                    uvs[i0] = _element.uvTopLeft;
                    uvs[i1] = _element.uvTopRight;
                    uvs[i2] = _element.uvBottomRight;
                    uvs[i3] = _element.uvBottomLeft;
                }
            }

            // Tells the render layer that its vertex data changed so it can push the updated mesh.
            _renderLayer.HandleVertsChange();
        }
    }

    public virtual int tilesX {
        get {
            return m_tilesX;
        }
    }


    public virtual int tilesY {
        get {
            return m_tilesY;
        }
    }
}

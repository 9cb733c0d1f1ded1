// Stand-in for Futile's FSprite: one atlas element as a quad, with anchors, colour and a size that reads and sets the scale.
using UnityEngine;

public class FSprite : FFacetNode
{
	protected FAtlasElement _element;

	// For subclasses that call Init themselves.
	protected FSprite() : base()
	{
	}

	public FSprite(string elementName) : this(Futile.atlasManager.GetElementWithName(elementName))
	{
	}

	public FSprite(FAtlasElement element) : base()
	{
		Init(FFacetType.Quad, element, 1);
	}

	protected void Init(FFacetType facetType, FAtlasElement element, int numberOfFacetsNeeded)
	{
		_element = element;
		Init(facetType, element.atlas, numberOfFacetsNeeded);
		UpdateLocalVertices();
	}

	public FAtlasElement element
	{
		get { return _element; }
		set
		{
			if (_element != value)
			{
				_element = value;
				UpdateLocalVertices();
			}
		}
	}

	public void SetElementByName(string elementName)
	{
		element = Futile.atlasManager.GetElementWithName(elementName);
	}

	// Re-reads the element's size and uvs.
	public void HandleElementChanged()
	{
		UpdateLocalVertices();
	}

	// The element's quad around the anchor.
	public override void UpdateLocalVertices()
	{
		_areLocalVerticesDirty = false;
		SetTextureRect(_element.sourceSize.x, _element.sourceSize.y);
		SetVertexCount(4);
		SetQuad(0, _textureRect, _element.uvRect);
		_isMeshDirty = true;
	}

	// The sprite's rectangle in its own space, before its scale (for slice sprites, their set size).
	public Rect textureRect { get { return _textureRect; } }

	// Scaled size: reading gives scale times the element size, setting changes the scale.
	public virtual float width
	{
		get { return _scaleX * _textureRect.width; }
		set { scaleX = value / _textureRect.width; }
	}

	public virtual float height
	{
		get { return _scaleY * _textureRect.height; }
		set { scaleY = value / _textureRect.height; }
	}
}

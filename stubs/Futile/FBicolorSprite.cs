// Stand-in for Futile's FBicolorSprite: a sprite shaded from bottomColor up to topColor; color sets both.
using UnityEngine;

public class FBicolorSprite : FSprite
{
	protected Color _topColor = Futile.white;
	protected Color _bottomColor = Futile.white;

	public FBicolorSprite(string elementName) : base(elementName)
	{
	}

	public override Color color
	{
		get { return _color; }
		set
		{
			_topColor = value;
			_bottomColor = value;
			base.color = value;
			_isAlphaDirty = true;
		}
	}

	public Color topColor { get { return _topColor; } set { _topColor = value; _isAlphaDirty = true; } }
	public Color bottomColor { get { return _bottomColor; } set { _bottomColor = value; _isAlphaDirty = true; } }

	public override void PopulateRenderLayer()
	{
		base.PopulateRenderLayer();
		if (_isOnStage && _firstFacetIndex != -1)
		{
			int vertexIndex0 = _firstFacetIndex * 4;
			Color top = _topColor.CloneWithMultipliedAlpha(_concatenatedAlpha);
			Color bottom = _bottomColor.CloneWithMultipliedAlpha(_concatenatedAlpha);
			_renderLayer.colors[vertexIndex0] = top;
			_renderLayer.colors[vertexIndex0 + 1] = top;
			_renderLayer.colors[vertexIndex0 + 2] = bottom;
			_renderLayer.colors[vertexIndex0 + 3] = bottom;
		}
	}
}

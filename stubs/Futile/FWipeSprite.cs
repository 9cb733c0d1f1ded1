// Stand-in for Futile's FWipeSprite: a sprite cut back from its edges; each wipe amount (0..1, default 1) is the part shown, kept against that side.
using UnityEngine;

public class FWipeSprite : FSprite
{
	protected float _wipeLeftAmount = 1f;
	protected float _wipeRightAmount = 1f;
	protected float _wipeTopAmount = 1f;
	protected float _wipeBottomAmount = 1f;

	private Vector2[] _wipeUVs = new Vector2[4];

	public FWipeSprite(string elementName) : base(elementName)
	{
	}

	public float wipeLeftAmount { get { return _wipeLeftAmount; } set { _wipeLeftAmount = Mathf.Clamp01(value); UpdateLocalVertices(); } }
	public float wipeRightAmount { get { return _wipeRightAmount; } set { _wipeRightAmount = Mathf.Clamp01(value); UpdateLocalVertices(); } }
	public float wipeTopAmount { get { return _wipeTopAmount; } set { _wipeTopAmount = Mathf.Clamp01(value); UpdateLocalVertices(); } }
	public float wipeBottomAmount { get { return _wipeBottomAmount; } set { _wipeBottomAmount = Mathf.Clamp01(value); UpdateLocalVertices(); } }

	// The shown part: wipeLeftAmount keeps that much from the left edge, wipeRightAmount from the right, and so on.
	public override void UpdateLocalVertices()
	{
		base.UpdateLocalVertices();
		if (_element == null) return;
		float left = Mathf.Max(0f, 1f - _wipeRightAmount);
		float right = Mathf.Min(1f, _wipeLeftAmount);
		float bottom = Mathf.Max(0f, 1f - _wipeTopAmount);
		float top = Mathf.Min(1f, _wipeBottomAmount);
		if (right < left) right = left;
		if (top < bottom) top = bottom;
		Rect r = _textureRect;
		_localVertices[0] = new Vector2(r.xMin + r.width * left, r.yMin + r.height * top);
		_localVertices[1] = new Vector2(r.xMin + r.width * right, r.yMin + r.height * top);
		_localVertices[2] = new Vector2(r.xMin + r.width * right, r.yMin + r.height * bottom);
		_localVertices[3] = new Vector2(r.xMin + r.width * left, r.yMin + r.height * bottom);
		Rect uv = _element.uvRect;
		_wipeUVs[0] = new Vector2(uv.xMin + uv.width * left, uv.yMin + uv.height * top);
		_wipeUVs[1] = new Vector2(uv.xMin + uv.width * right, uv.yMin + uv.height * top);
		_wipeUVs[2] = new Vector2(uv.xMin + uv.width * right, uv.yMin + uv.height * bottom);
		_wipeUVs[3] = new Vector2(uv.xMin + uv.width * left, uv.yMin + uv.height * bottom);
	}

	public override void PopulateRenderLayer()
	{
		base.PopulateRenderLayer();
		if (_isOnStage && _firstFacetIndex != -1)
		{
			int vertexIndex0 = _firstFacetIndex * 4;
			for (int i = 0; i < 4; i++) _renderLayer.uvs[vertexIndex0 + i] = _wipeUVs[i];
		}
	}
}

// Stand-in for Futile's FWipeSprite: a sprite cut back from its sides; each wipe amount (0..1, default 1) is the part shown, kept against that side.
using UnityEngine;

public class FWipeSprite : FSprite
{
	protected float _wipeLeftAmount = 1f;
	protected float _wipeRightAmount = 1f;

	public FWipeSprite(string elementName) : base(elementName)
	{
	}

	public float wipeLeftAmount { get { return _wipeLeftAmount; } set { _wipeLeftAmount = Mathf.Clamp01(value); UpdateLocalVertices(); } }
	public float wipeRightAmount { get { return _wipeRightAmount; } set { _wipeRightAmount = Mathf.Clamp01(value); UpdateLocalVertices(); } }

	// The shown part: wipeLeftAmount keeps that much from the left edge, wipeRightAmount from the right.
	public override void UpdateLocalVertices()
	{
		base.UpdateLocalVertices();
		float left = 1f - _wipeRightAmount;
		float right = Mathf.Max(left, _wipeLeftAmount);
		SetQuad(0, Part(_textureRect, left, right), Part(_element.uvRect, left, right));
	}

	// The part of rect from one fraction of its width to another.
	private static Rect Part(Rect rect, float from, float to)
	{
		return new Rect(rect.x + rect.width * from, rect.y, rect.width * (to - from), rect.height);
	}
}

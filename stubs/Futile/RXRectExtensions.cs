// Stand-in for Futile's Rect extension: CloneWithExpansion grows a rect by the same amount on every side.
using UnityEngine;

public static class RXRectExtensions
{
	public static Rect CloneWithExpansion(this Rect rect, float expansionAmount)
	{
		return new Rect(rect.x - expansionAmount, rect.y - expansionAmount, rect.width + expansionAmount * 2f, rect.height + expansionAmount * 2f);
	}
}

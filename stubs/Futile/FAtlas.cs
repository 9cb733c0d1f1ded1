// Stand-in for Futile's FAtlas: the texture atlas its elements sit on (placeholder data, no image).
using System.Collections.Generic;
using UnityEngine;

public class FAtlas
{
	// Lays the elements out in rows on a 1024 wide virtual texture, the first row at the top, and sets their uvs.
	public FAtlas(List<FAtlasElement> elements)
	{
		const float textureWidth = 1024f;
		List<Vector2> positions = new List<Vector2>();
		float x = 0f;
		float y = 0f;
		float rowHeight = 0f;
		foreach (FAtlasElement element in elements)
		{
			if (x > 0f && x + element.sourceSize.x > textureWidth)
			{
				x = 0f;
				y += rowHeight;
				rowHeight = 0f;
			}
			positions.Add(new Vector2(x, y));
			x += element.sourceSize.x;
			rowHeight = Mathf.Max(rowHeight, element.sourceSize.y);
		}
		float textureHeight = Mathf.Max(1f, y + rowHeight);
		for (int i = 0; i < elements.Count; i++)
		{
			Vector2 size = elements[i].sourceSize;
			elements[i].atlas = this;
			elements[i].uvRect = new Rect(positions[i].x / textureWidth, 1f - (positions[i].y + size.y) / textureHeight, size.x / textureWidth, size.y / textureHeight);
		}
	}
}

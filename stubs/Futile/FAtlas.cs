// Stand-in for Futile's FAtlas: a named texture atlas and its elements (placeholder data, no image).
using System.Collections.Generic;
using UnityEngine;

public class FAtlas
{
	public string name;
	public string dataPath;
	public Vector2 textureSize;

	private List<FAtlasElement> _elements = new List<FAtlasElement>();

	public FAtlas(string name, string dataPath)
	{
		this.name = name;
		this.dataPath = dataPath;
	}

	public List<FAtlasElement> elements { get { return _elements; } }

	// Lays the elements out in rows on a 1024 wide virtual texture and sets their uvs.
	public void AddElements(List<FAtlasElement> newElements)
	{
		const float textureWidth = 1024f;
		float x = 0f;
		float y = 0f;
		float rowHeight = 0f;
		List<FAtlasElement> all = new List<FAtlasElement>(_elements);
		all.AddRange(newElements);
		foreach (FAtlasElement element in all)
		{
			if (x > 0f && x + element.sourceSize.x > textureWidth)
			{
				x = 0f;
				y += rowHeight;
				rowHeight = 0f;
			}
			element.atlas = this;
			element.atlasRect = new Rect(x, y, element.sourceSize.x, element.sourceSize.y);
			x += element.sourceSize.x;
			rowHeight = Mathf.Max(rowHeight, element.sourceSize.y);
		}
		textureSize = new Vector2(textureWidth, Mathf.Max(1f, y + rowHeight));
		foreach (FAtlasElement element in all)
		{
			element.SetUVs(textureSize);
		}
		_elements = all;
	}
}

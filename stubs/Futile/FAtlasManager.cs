// Stand-in for Futile's FAtlasManager: loads placeholder atlas and font data from Resources and finds elements and fonts by name.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class FAtlasManager
{
	private List<FAtlas> _atlases = new List<FAtlas>();
	private Dictionary<string, FAtlasElement> _elementsByName = new Dictionary<string, FAtlasElement>();
	private Dictionary<string, FFont> _fontsByName = new Dictionary<string, FFont>();

	public FAtlasManager()
	{
	}

	// Reads Resources/<atlasPath>.txt: one element a line, "name width height" (blank lines and lines starting with # skipped).
	public FAtlas LoadAtlas(string atlasPath)
	{
		foreach (FAtlas loaded in _atlases)
		{
			if (loaded.dataPath == atlasPath) return loaded;
		}
		TextAsset asset = Resources.Load<TextAsset>(atlasPath);
		if (asset == null) throw new FutileException("Couldn't find the atlas data at Resources/" + atlasPath);

		List<FAtlasElement> elements = new List<FAtlasElement>();
		foreach (string rawLine in asset.text.Split('\n'))
		{
			string line = rawLine.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			int last = line.LastIndexOf(' ');
			int middle = last > 0 ? line.LastIndexOf(' ', last - 1) : -1;
			if (middle <= 0) throw new FutileException("Atlas " + atlasPath + ": bad line '" + line + "'");
			string name = line.Substring(0, middle).Trim();
			float width = float.Parse(line.Substring(middle + 1, last - middle - 1), CultureInfo.InvariantCulture);
			float height = float.Parse(line.Substring(last + 1), CultureInfo.InvariantCulture);
			elements.Add(new FAtlasElement(name, width, height));
		}
		return AddAtlas(System.IO.Path.GetFileName(atlasPath), atlasPath, elements);
	}

	// Adds an atlas made in code (as Futile does for its white element).
	public FAtlas AddAtlas(string name, string dataPath, List<FAtlasElement> elements)
	{
		FAtlas atlas = new FAtlas(name, dataPath);
		atlas.AddElements(elements);
		_atlases.Add(atlas);
		for (int i = 0; i < elements.Count; i++)
		{
			elements[i].indexInAtlas = i;
			if (!_elementsByName.ContainsKey(elements[i].name))
			{
				_elementsByName.Add(elements[i].name, elements[i]);
			}
		}
		return atlas;
	}

	public bool DoesContainElementWithName(string elementName)
	{
		return elementName != null && _elementsByName.ContainsKey(elementName);
	}

	public FAtlasElement GetElementWithName(string elementName)
	{
		FAtlasElement element;
		if (elementName != null && _elementsByName.TryGetValue(elementName, out element)) return element;
		throw new FutileException("Couldn't find element named '" + elementName + "'. Make sure it is in a loaded atlas.");
	}

	// The font's image is the atlas element elementName; its glyph data is Resources/<configPath>.txt (see FFont).
	public FFont LoadFont(string name, string elementName, string configPath, float offsetX, float offsetY, FTextParams textParams)
	{
		FFont existing;
		if (_fontsByName.TryGetValue(name, out existing)) return existing;
		FAtlasElement element = GetElementWithName(elementName);
		TextAsset asset = Resources.Load<TextAsset>(configPath);
		if (asset == null) throw new FutileException("Couldn't find the font data at Resources/" + configPath);
		FFont font = new FFont(name, element, asset.text, offsetX, offsetY, textParams);
		_fontsByName.Add(name, font);
		return font;
	}

	public FFont GetFontWithName(string fontName)
	{
		FFont font;
		if (fontName != null && _fontsByName.TryGetValue(fontName, out font)) return font;
		throw new FutileException("Couldn't find font named '" + fontName + "'");
	}
}

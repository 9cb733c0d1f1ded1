// Stand-in for Futile's FAtlasManager: loads placeholder atlas and font data from Resources and finds elements and fonts by name.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class FAtlasManager
{
	private Dictionary<string, FAtlasElement> _elementsByName = new Dictionary<string, FAtlasElement>();
	private Dictionary<string, FFont> _fontsByName = new Dictionary<string, FFont>();

	// Reads Resources/<atlasPath>.txt: one element a line, "name width height" (blank lines and lines starting with # skipped).
	public void LoadAtlas(string atlasPath)
	{
		List<FAtlasElement> elements = new List<FAtlasElement>();
		foreach (string[] words in ReadLines(atlasPath, "atlas"))
		{
			if (words.Length != 3) throw new FutileException("Atlas " + atlasPath + ": bad line '" + string.Join(" ", words) + "'");
			FAtlasElement element = new FAtlasElement(words[0], ParseFloat(words[1]), ParseFloat(words[2]));
			elements.Add(element);
			// The first loaded of a name wins.
			_elementsByName.TryAdd(element.name, element);
		}
		new FAtlas(elements);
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

	// The font's image is the atlas element elementName (which must be loaded); its glyph data is Resources/<configPath>.txt (see FFont).
	// Labels bring their own text params, so the font's are not kept.
	public void LoadFont(string name, string elementName, string configPath, float offsetX, float offsetY, FTextParams textParams)
	{
		GetElementWithName(elementName);
		_fontsByName[name] = new FFont(name, ReadLines(configPath, "font"), offsetX, offsetY);
	}

	public FFont GetFontWithName(string fontName)
	{
		FFont font;
		if (fontName != null && _fontsByName.TryGetValue(fontName, out font)) return font;
		throw new FutileException("Couldn't find font named '" + fontName + "'");
	}

	// The words of each line of Resources/<path>.txt, without blank lines and lines starting with #.
	private static List<string[]> ReadLines(string path, string kind)
	{
		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset == null) throw new FutileException("Couldn't find the " + kind + " data at Resources/" + path);
		List<string[]> lines = new List<string[]>();
		foreach (string rawLine in asset.text.Split('\n'))
		{
			string line = rawLine.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			lines.Add(line.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries));
		}
		return lines;
	}

	internal static float ParseFloat(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}

// Stand-in for Futile's FPseudoHtmlText: text with simple tags (<br/> breaks a line, other tags are dropped) wrapped at maxWidth, one centred label per line, the block centred on its origin.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class FPseudoHtmlText : FContainer
{
	protected float _width;
	protected float _height;

	public FPseudoHtmlText(string fontName, string text, FTextParams textParams, float maxWidth, PseudoHtmlTextAlign align, float lineOffset, object data) : base()
	{
		this.data = data;
		FFont font = Futile.atlasManager.GetFontWithName(fontName);
		string plain = Regex.Replace(text, @"<\s*br\s*/?\s*>", "\n", RegexOptions.IgnoreCase);
		plain = Regex.Replace(plain, @"<[^>]*>", string.Empty);

		List<string> lines = new List<string>();
		foreach (string paragraph in plain.Replace("\r", "").Split('\n'))
		{
			string line = string.Empty;
			foreach (string word in paragraph.Split(' '))
			{
				if (word.Length == 0) continue;
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && font.GetTextWidth(candidate, textParams) > maxWidth)
				{
					lines.Add(line);
					line = word;
				}
				else
				{
					line = candidate;
				}
			}
			lines.Add(line);
		}

		float lineHeight = font.GetLineHeight(textParams);
		foreach (string line in lines) _width = Mathf.Max(_width, font.GetTextWidth(line, textParams));
		_height = lines.Count * lineHeight + (lines.Count - 1) * lineOffset;

		float top = _height * 0.5f;
		foreach (string line in lines)
		{
			FLabel label = new FLabel(fontName, line, textParams);
			label.anchorY = 1f;
			label.y = top;
			top -= lineHeight + lineOffset;
			AddChild(label);
		}
	}

	// Size of the laid-out text block (the widest line by all lines).
	public float width { get { return _width; } }
	public float height { get { return _height; } }
}

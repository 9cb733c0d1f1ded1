// Stand-in for Futile's FPseudoHtmlText: text with simple tags (<br/> breaks a line, other tags are dropped) wrapped at maxWidth, one label per line, centred on its origin.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class FPseudoHtmlText : FContainer
{
	protected string _fontName;
	protected string _text;
	protected FTextParams _textParams;
	protected float _maxWidth;
	protected PseudoHtmlTextAlign _align;
	protected float _lineOffset;
	protected float _width;
	protected float _height;

	private List<FLabel> _lines = new List<FLabel>();

	public FPseudoHtmlText(string fontName, string text, FTextParams textParams, float maxWidth, PseudoHtmlTextAlign align, float lineOffset, object data) : base()
	{
		_fontName = fontName;
		_textParams = textParams ?? new FTextParams();
		_maxWidth = maxWidth;
		_align = align;
		_lineOffset = lineOffset;
		this.data = data;
		this.text = text;
	}

	public string text
	{
		get { return _text; }
		set
		{
			_text = value ?? string.Empty;
			Build();
		}
	}

	// Size of the laid-out text block (the widest line by all lines).
	public float width { get { return _width; } }
	public float height { get { return _height; } }
	public float maxWidth { get { return _maxWidth; } }

	public List<FLabel> lines { get { return _lines; } }

	private void Build()
	{
		foreach (FLabel old in _lines) old.RemoveFromContainer();
		_lines.Clear();

		FFont font = Futile.atlasManager.GetFontWithName(_fontName);
		string plain = Regex.Replace(_text, @"<\s*br\s*/?\s*>", "\n", RegexOptions.IgnoreCase);
		plain = Regex.Replace(plain, @"<[^>]*>", string.Empty);

		List<string> wrapped = new List<string>();
		foreach (string paragraph in plain.Replace("\r", "").Split('\n'))
		{
			StringBuilder line = new StringBuilder();
			foreach (string word in paragraph.Split(' '))
			{
				if (word.Length == 0) continue;
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && _maxWidth > 0f && font.GetTextWidth(candidate, _textParams) > _maxWidth)
				{
					wrapped.Add(line.ToString());
					line.Length = 0;
					line.Append(word);
				}
				else
				{
					line.Length = 0;
					line.Append(candidate);
				}
			}
			wrapped.Add(line.ToString());
		}

		float lineHeight = font.GetLineHeight(_textParams);
		_width = 0f;
		foreach (string line in wrapped) _width = Mathf.Max(_width, font.GetTextWidth(line, _textParams));
		_height = wrapped.Count * lineHeight + Mathf.Max(0, wrapped.Count - 1) * _lineOffset;

		float top = _height * 0.5f;
		foreach (string line in wrapped)
		{
			FLabel label = new FLabel(_fontName, line, _textParams);
			label.anchorY = 1f;
			if (_align == PseudoHtmlTextAlign.left)
			{
				label.anchorX = 0f;
				label.x = -_width * 0.5f;
			}
			else if (_align == PseudoHtmlTextAlign.right)
			{
				label.anchorX = 1f;
				label.x = _width * 0.5f;
			}
			label.y = top;
			top -= lineHeight + _lineOffset;
			_lines.Add(label);
			AddChild(label);
		}
	}
}

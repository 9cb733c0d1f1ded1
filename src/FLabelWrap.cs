using System.Text;

/// <summary>
/// A label that breaks its text into lines no wider than maxLineWidth (in the label's own
/// space), measured with its font. Breaks go between words; a word wider than a line keeps a
/// line to itself. Line breaks already in the text are kept.
/// </summary>
public class FLabelWrap : FLabel
{
	private string _unwrappedText;
	private float _maxLineWidth;

	public FLabelWrap(string fontName, string text, float maxLineWidth, FTextParams textParams) : base(fontName, string.Empty, textParams)
	{
		_maxLineWidth = maxLineWidth;
		this.text = text;
	}

	public float maxLineWidth
	{
		get { return _maxLineWidth; }
		set
		{
			_maxLineWidth = value;
			base.text = Wrap(_unwrappedText);
		}
	}

	/// <summary>
	/// Setting takes the text as written; reading gives it as shown, with the inserted breaks.
	/// </summary>
	public override string text
	{
		get { return base.text; }
		set
		{
			_unwrappedText = value ?? string.Empty;
			base.text = Wrap(_unwrappedText);
		}
	}

	private string Wrap(string text)
	{
		StringBuilder result = new StringBuilder();
		string[] paragraphs = text.Replace("\r", "").Split('\n');
		for (int p = 0; p < paragraphs.Length; p++)
		{
			if (p > 0)
			{
				result.Append('\n');
			}
			string line = string.Empty;
			foreach (string word in paragraphs[p].Split(' '))
			{
				if (word.Length == 0)
				{
					continue;
				}
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && _font.GetTextWidth(candidate, _textParams) > _maxLineWidth)
				{
					result.Append(line).Append('\n');
					line = word;
				}
				else
				{
					line = candidate;
				}
			}
			result.Append(line);
		}
		return result.ToString();
	}
}

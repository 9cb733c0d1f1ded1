// Stand-in for Futile's small enums: facet types, label line alignment and pseudo-HTML text alignment.
public enum FFacetType
{
	Quad,
	Triangle
}

public enum FLabelAlignment
{
	Center,
	Left,
	Right
}

public enum PseudoHtmlTextAlign
{
	left,
	center,
	right
}

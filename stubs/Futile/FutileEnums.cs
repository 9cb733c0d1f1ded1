// Stand-in for Futile's small enums: facet types and pseudo-HTML text alignment.
public enum FFacetType
{
	Quad,
	Triangle
}

public enum PseudoHtmlTextAlign
{
	center
}

using System.Collections.Generic;

public static class ListExtensions
{
	/// <summary>
	/// The item at the end of the list; throws on an empty list, as indexing would.
	/// </summary>
	public static T GetLastItem<T> (this List<T> items)
	{
		return items[items.Count - 1];
	}
}

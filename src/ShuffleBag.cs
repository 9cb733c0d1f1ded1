using System.Collections.Generic;

/// <summary>
/// Draws items at random without putting them back; an item added with weight n is in the bag n
/// times. Once every item has been drawn the bag is refilled. An empty bag gives default(T).
/// </summary>
public class ShuffleBag<T>
{
	private List<T> _items = new List<T>();
	// Items at indices 0.._cursor have not been drawn yet.
	private int _cursor = -1;

	public void Add(T item, int weight)
	{
		for(int i = 0; i < weight; ++i)
		{
			_items.Add(item);
		}
		_cursor = _items.Count - 1;
	}

	public T Next()
	{
		if(_items.Count == 0)
		{
			return default(T);
		}

		if(_cursor < 1)
		{
			// The last undrawn item; the bag is full again after it.
			_cursor = _items.Count - 1;
			return _items[0];
		}

		// Swaps a random undrawn item to the cursor and moves the cursor past it.
		int index = NMRandom.Int(_cursor + 1);
		T item = _items[index];
		_items[index] = _items[_cursor];
		_items[_cursor] = item;
		_cursor--;

		return item;
	}
}

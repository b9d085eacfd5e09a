/*
 * Counts copies of each item in a dictionary, where an item is a key only while its count is at
 * least one, so Exists and Empty read the keys directly.
 */
using System.Collections.Generic;

/// <summary>
/// A bag that counts how many of each item it holds.
/// </summary>
public class MultiSet<T>
{
	private Dictionary<T, int> _counts = new Dictionary<T, int>();

	public MultiSet()
	{
	}

	public void Insert(T item)
	{
		_counts[item] = GetAmountOf(item) + 1;
	}

	public bool Exists(T item)
	{
		return _counts.ContainsKey(item);
	}

	public int GetAmountOf(T item)
	{
		int count;
		return _counts.TryGetValue(item, out count) ? count : 0;
	}

	public void RemoveOneOf(T item)
	{
		int count = GetAmountOf(item);
		// A count of 2 becomes 1, a count of 1 removes the key, and an absent item (count 0)
		// leaves the dictionary unchanged.
		if (count > 1)
		{
			_counts[item] = count - 1;
		}
		else
		{
			_counts.Remove(item);
		}
	}

	public void RemoveAllEntries()
	{
		_counts.Clear();
	}

	public bool Empty()
	{
		return _counts.Count == 0;
	}
}

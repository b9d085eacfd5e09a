using System.Collections.Generic;

/// <summary>
/// Random helpers on the engine's random generator.
/// </summary>
public static class BELVONIARandom
{
	/// <summary>
	/// Returns a new list with the items of pList in random order (Fisher-Yates).
	/// </summary>
	public static List<T> ShuffleList<T>(List<T> pList)
	{
		List<T> result = new List<T>(pList);
		for (int i = result.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T item = result[i];
			result[i] = result[j];
			result[j] = item;
		}
		return result;
	}
}

using System;
using UnityEngine;

/// <summary>
/// Keeps an int array in PlayerPrefs as a comma-separated string.
/// </summary>
public static class IntegerArraySaver
{
	private const char SEPARATOR = ',';

	public static void SaveIntArrayToPlayerPrefsKey(string pKey, int[] pArray)
	{
		PlayerPrefs.SetString(pKey, string.Join(SEPARATOR.ToString(), pArray));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns null when the key was never saved.
	/// </summary>
	public static int[] RetrieveArrayFromPlayerPrefsKey(string pKey)
	{
		if (!PlayerPrefs.HasKey(pKey))
		{
			return null;
		}

		string saved = PlayerPrefs.GetString(pKey);
		if (saved == string.Empty)
		{
			return new int[0];
		}

		return Array.ConvertAll(saved.Split(SEPARATOR), int.Parse);
	}

	public static void AddIntToPlayerPrefsKey(string pKey, int pValue)
	{
		int[] saved = RetrieveArrayFromPlayerPrefsKey(pKey) ?? new int[0];
		int[] array = new int[saved.Length + 1];
		saved.CopyTo(array, 0);
		array[saved.Length] = pValue;
		SaveIntArrayToPlayerPrefsKey(pKey, array);
	}
}

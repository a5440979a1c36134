// Stand-in for PlayerPrefsX, an outside utility script that stores arrays through PlayerPrefs.
// An int array is kept as one string of comma-separated numbers.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	/// <summary>The saved array, or defaultSize entries of defaultValue where the key is absent.</summary>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if(!PlayerPrefs.HasKey(key)) return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
		return PlayerPrefs.GetString(key).Split(',').Select(int.Parse).ToArray();
	}

	public static bool SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(",", intArray));
		return true;
	}
}

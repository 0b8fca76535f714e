using UnityEngine;

// System helpers.
public static class MySys
{
	// A bool kept in PlayerPrefs as 0/1 (the caller saves).
	public static bool Prefs_GetBool(string key, bool def)
	{
		return PlayerPrefs.GetInt(key, def ? 1 : 0) != 0;
	}
	public static void Prefs_SetBool(string key, bool flg)
	{
		PlayerPrefs.SetInt(key, flg ? 1 : 0);
	}
}

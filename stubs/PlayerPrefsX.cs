// Stand-in for the PlayerPrefsX helper script, which no registry serves: a bool kept as an int in PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsX {
	public static bool GetBool (string name) { return PlayerPrefs.GetInt (name) == 1; }
	public static void SetBool (string name, bool value) { PlayerPrefs.SetInt (name, value ? 1 : 0); }
}

using UnityEngine;

/// <summary>
/// The few keys that must outlive the cached data: whether offline play is allowed, the game
/// server address, the country code, the player's mid and the CDN version. They are kept in
/// PlayerPrefs under their own prefix, apart from SaveManager's keys, and written at once.
/// </summary>
public static class FixSaveManager
{
	const string PREFIX = "FixSaveManager.";

	public static bool HasKey(string in_key)
	{
		return PlayerPrefs.HasKey(PREFIX + in_key);
	}

	public static string GetString(string in_key)
	{
		return PlayerPrefs.GetString(PREFIX + in_key);
	}

	public static int GetInt(string in_key)
	{
		return PlayerPrefs.GetInt(PREFIX + in_key);
	}

	public static int GetInt(string in_key, int in_default)
	{
		return PlayerPrefs.GetInt(PREFIX + in_key, in_default);
	}

	public static void SetString(string in_key, string in_value)
	{
		PlayerPrefs.SetString(PREFIX + in_key, in_value);
		PlayerPrefs.Save();
	}

	public static void SetInt(string in_key, int in_value)
	{
		PlayerPrefs.SetInt(PREFIX + in_key, in_value);
		PlayerPrefs.Save();
	}

	public static void DeleteKey(string in_key)
	{
		PlayerPrefs.DeleteKey(PREFIX + in_key);
		PlayerPrefs.Save();
	}
}

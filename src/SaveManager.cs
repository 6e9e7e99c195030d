using UnityEngine;
using JsonFx.Json;

/// <summary>
/// The store of cached server data (the user, the CDN tables and their versions, the offline
/// action queue), kept in PlayerPrefs across runs. Its keys carry their own prefix, so they never
/// meet FixSaveManager's keys or the game's plain PlayerPrefs keys.
/// </summary>
public static class SaveManager
{
	const string PREFIX = "SaveManager.";

	public static bool HasKey(string in_key)
	{
		return PlayerPrefs.HasKey(PREFIX + in_key);
	}

	public static string GetString(string in_key)
	{
		return PlayerPrefs.GetString(PREFIX + in_key);
	}

	public static string GetString(string in_key, string in_default)
	{
		if (!HasKey(in_key))
		{
			return in_default;
		}
		return GetString(in_key);
	}

	public static int GetInt(string in_key)
	{
		return PlayerPrefs.GetInt(PREFIX + in_key);
	}

	public static void SetString(string in_key, string in_value)
	{
		PlayerPrefs.SetString(PREFIX + in_key, in_value);
	}

	public static void SetInt(string in_key, int in_value)
	{
		PlayerPrefs.SetInt(PREFIX + in_key, in_value);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Stores the login reply as the base of the offline cache, in the layout that
	/// ManagerCaching.GetJsonString reads back: the user record with its ani, chapter and cdn lists
	/// left null, and each of those lists under its own key.
	/// </summary>
	public static void SetInit(Protocol_user in_user)
	{
		Protocol_user user = new Protocol_user();
		Protocol_user.CopyCaching(in_user, ref user);
		SetString("Protocol_user", JsonWriter.Serialize(user));
		SetString("Protocol_AnimalList_", JsonWriter.Serialize(in_user.ani));
		SetString("Protocol_ChapterList_", JsonWriter.Serialize(in_user.chapter));
		SetString("CdnLogin", JsonWriter.Serialize(in_user.cdn));
	}
}

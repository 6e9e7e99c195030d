using UnityEngine;

// The shops', friends' and attendance's part of the scene list: what their windows' prefabs wire.
public static partial class Scenes
{
	static partial void WireShop(string part)
	{
		if (part == "Prefabs")
		{
			// The rank row a friend's profile is opened from: set by that row (ItemRank.cs:564), not a row of its own.
			Engine.Wire<WindowFriendInfo>("_itemRank", Engine.Prefab);
		}
		else if (part == "Menu")
			ManagerMenu.instance._objCookieBox = (GameObject)Resources.Load("CookieBox");	// the fortune's bubble (WindowAttendanceCheck.cs:286)
	}
}

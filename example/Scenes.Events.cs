using UnityEngine;

// The events' part of the scenes (example/Scenes.cs): what the map scene and the events' prefabs wire.
public static partial class Scenes
{
	static partial void WireEvents(string part)
	{
		// The flag event's button prefab names its handler; FlagEventManager makes itself the button's target.
		if (part == "Persistent")
			Resources.Load<GameObject>("Prefab/FlagEvent/FlagEventButton").GetComponent<PokoButton>().functionName = "OnFlagEventClick";
		// The goal panel that a bonus stage removes (ManagerGameUI.cs:767) holds the goal's background.
		if (part == "Game")
		{
			ManagerGameUI ui = Object.FindObjectOfType<ManagerGameUI>();
			GameObject panel = new GameObject("targetPanel");
			panel.transform.parent = ui.transform;
			ui._tTargetBg = new GameObject("_tTargetBg").AddComponent<UISprite>();
			ui._tTargetBg.transform.parent = panel.transform;
		}
		if (part != "Menu")
			return;
		// The find-friend event's hidden friends (ChapterItem._eventFindFriendList), one of each kind on the first chapter,
		// hidden until ManagerWorld.ResetFriendFindUI shows them.
		ChapterItem chapter = Engine.Find("Chapter1").GetComponent<ChapterItem>();
		for (int i = 0; i < 3; i++)
		{
			GameObject friend = new GameObject("FindFriend" + i);
			friend.transform.parent = chapter.transform;
			friend.AddComponent<UISprite>();
			chapter._eventFindFriendList.Add(friend.AddComponent<FindFriendEvent>());
			chapter._eventFindFriendList[i].type = (FindFriendType)i;
			friend.SetActive(false);
		}
	}
}

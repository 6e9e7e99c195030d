using UnityEngine;

// The events' part of the scenes (example/Scenes.cs): what the map and game scenes wire for them.
public static partial class Scenes
{
	static partial void WireEvents(string part)
	{
		// A hidden friend of the find-friend event (FindFriendEvent, a prefab on the map) is its own sprite
		// (FindFriendEvent.Awake), not a second one.
		if (part == "Prefabs")
		{
			Engine.Wire<FindFriendEvent>("_imgSprite", Engine.Prefab);
			Engine.Wire<ItemRank>("_spriteDeco", 3);	// a ranking row's toy decorations, at 100, 200 and 300 flowers (ItemRank.cs:201)
		}
		// The goal panel that a bonus or vegetable stage removes (ManagerGameUI.cs:767) holds the goal's background.
		if (part == "Game")
		{
			ManagerGameUI ui = Object.FindObjectOfType<ManagerGameUI>();
			GameObject panel = new GameObject("targetPanel");
			panel.transform.parent = ui.transform;
			ui._tTargetBg = new GameObject("_tTargetBg").AddComponent<UISprite>();
			ui._tTargetBg.transform.parent = panel.transform;
		}
	}
}

using UnityEngine;

// The bingo's, the mission stamps' and the event stages' part of the scene list.
public static partial class Scenes
{
	static partial void WireBingo(string part)
	{
		if (part != "Data")
			return;
		// The event stamp's manager (the prefab ManagerData instantiates) makes its map button when it holds none
		// (ManagerMissionStamp.CreateButton): the prefab holds none, only the button's own prefab.
		((GameObject)Resources.Load("ManagerMissionStamp")).GetComponent<ManagerMissionStamp>()._objBtnMissionStamp = null;
	}
}

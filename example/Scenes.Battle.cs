using UnityEngine;

// Battle mode's and the animals' part of the scene list.
public static partial class Scenes
{
	static partial void WireBattle(string part)
	{
		if (part == "Menu")
			Root<ManagerBattleRank>();	// the battle window's ranking (WindowBattleStage.cs:212)
		else if (part == "Persistent")
			((GameObject)Resources.Load("Prefab/WindowBattleStage")).GetComponent<WindowBattleStage>()._objBtnAnimalList.GetComponent<BtnAnimalList>();
	}
}

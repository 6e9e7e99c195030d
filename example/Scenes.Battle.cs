using UnityEngine;

// Battle mode's and the animals' part of the scene list.
public static partial class Scenes
{
	static partial void WireBattle(string part)
	{
		if (part == "Game")
		{
			ManagerBattle mb = Object.FindObjectOfType<ManagerBattle>();
			UIRoot root = new GameObject("UI Root").AddComponent<UIRoot>();
			root.manualHeight = Screen.height;
			Transform ground = new GameObject("ground").AddComponent<Camera>().transform;
			ground.parent = root.transform;
			Object.FindObjectOfType<ManagerBlock>()._groundMoveTransform = ground;
			mb.transform.parent = root.transform;
			mb._objEnemyDamageEffect = new GameObject[6];
			for (int i = 0; i < 6; i++)
				mb._objEnemyDamageEffect[i] = new GameObject("_objEnemyDamageEffect" + i);
		}
		else if (part == "Menu")
			Root<ManagerBattleRank>();	// the battle window's ranking (WindowBattleStage.cs:212)
		else if (part == "Persistent")
			((GameObject)Resources.Load("Prefab/WindowBattleStage")).GetComponent<WindowBattleStage>()._objBtnAnimalList.GetComponent<BtnAnimalList>();
	}
}

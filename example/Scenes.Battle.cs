using UnityEngine;

// Battle mode's and the animals' part of the scene list.
public static partial class Scenes
{
	static partial void WireBattle(string part)
	{
		if (part == "Prefabs")
		{
			Engine.Wire<ManagerBattle>("_objEnemyDamageEffect", 6);	// a shot's hit, by its block colour 1-6 (UnitAnimalAttack.cs:63)
			// An animal's card is made for it from a prefab (SlotItem.cs:217, ItemBattleClear.cs:147); no card runs unmade.
			Engine.Wire<SlotItem>("_slotItemInfo", Engine.Prefab);
			Engine.Wire<ItemBattleClear>("_slotItemInfo", Engine.Prefab);
			Engine.Wire<ItemBattleClear>("_animalInfo", Engine.Prefab);
			Engine.Wire<WindowAnimalLevelUp>("_slotItemInfo", Engine.Prefab);
			Engine.PrefabScript("Prefab/TutorialGameEnd", typeof(StageTutorialGameEnd));	// the first battle's end (StageTutorial.Tutorial476-521.Battle001-002.cs:523)
		}
		else if (part == "Game")
		{
			// The battle's world: the animals stand in the ground's parent (ManagerBattle.ReadyUnit) and shoot at the enemies
			// in ManagerBattle's panels, their shots flying by world units (UnitAnimalAttack.Update), so both are under a UI
			// root that makes the screen's height 2 world units, as the scene's root does. The board's blocks stay in
			// ManagerBlock's own blanks, in the pixels that the board's camera (the stand-in's: screen = world) and the
			// finger read.
			UIRoot root = new GameObject("UI Root").AddComponent<UIRoot>();
			root.manualHeight = Screen.height;
			Transform ground = new GameObject("ground").AddComponent<Camera>().transform;	// the board's camera is on it (Pick)
			ground.parent = root.transform;
			Object.FindObjectOfType<ManagerBlock>()._groundMoveTransform = ground;
			Object.FindObjectOfType<ManagerBattle>().transform.parent = root.transform;
		}
	}
}

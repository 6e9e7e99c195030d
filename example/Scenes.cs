using UnityEngine;

// Unity's scene list for the start and the tests: the root objects of each scene the game loads by name.
public static class Scenes
{
	public static void Register()
	{
		// The first scene's name never appears in the code.
		Engine.AddScene("Logo", () =>
		{
			GameObject global = new GameObject("Global");
			// The clip the scene wires (ManagerGame.CoStageStageClear plays _audioLastBonusBlockPang[0]).
			global.AddComponent<Global>()._audioLastBonusBlockPang = new AudioClip[] { new AudioClip() };
			global.AddComponent<ManagerCommand>();
			global.AddComponent<ManagerCaching>();
			global.AddComponent<ManagerCdn>();
			Root<ManagerMenu>();
			Root<ScreenIntro>();
		});
		// ManagerData sits here rather than in the first scene: ManagerCommand.ReBoot destroys its object and loads "Load".
		Engine.AddScene("Load", () =>
		{
			ManagerData data = Root<ManagerData>();
			for (int i = 0; i < data._chapterMissionData.Length; i++)
				data._chapterMissionData[i] = new ChapterMission();	// the chapter missions the scene holds
			Root<ScreenLoad>();
		});
		Engine.AddScene("Intro", () => Root<Intro>().gameObject.AddComponent<AudioSource>());
		Engine.AddScene("Menu", () =>
		{
			Root<ManagerWorld>().gameObject.AddComponent<AudioSource>();
			Root<User>();
			Root<ManagerMountain>();
		});
		Engine.AddScene("Game", () => GameRoots(false));
		Engine.AddScene("GameTool", () => GameRoots(true));
		Engine.AddScene("Empty", () => { });
	}

	// The editor wakes before ManagerBlock (whose Awake makes its guides) and starts after ManagerGame (whose Start sets
	// the state ManagerTool.Start turns to eEdit): Unity's script order runs Awake and Start in one order.
	static void GameRoots(bool tool)
	{
		Root<ManagerGame>().gameObject.AddComponent<AudioSource>();
		Root<ToolScoreEditor>();	// before ManagerBlock, whose Awake calls it
		if (tool)
			Root<ManagerTool>();
		Root<ManagerBlock>().gameObject.AddComponent<AudioSource>();
		// The five goal flowers the scene wires (ManagerGameUI.InitFlower reads _flowers[0..4] and their parents).
		ManagerGameUI ui = Root<ManagerGameUI>();
		ui._flowers = new SkeletonAnimation[5];
		for (int i = 0; i < ui._flowers.Length; i++)
		{
			GameObject slot = new GameObject("flowerSlot" + i);
			slot.transform.parent = ui.transform;
			ui._flowers[i] = new GameObject("flower" + i).AddComponent<SkeletonAnimation>();
			ui._flowers[i].transform.parent = slot.transform;
		}
		Root<ManagerBattle>();
		// No ManagerUseItem: GameItem makes one for each item use (GameItem.cs:315), and while one is there Pick hands
		// taps to it rather than to the blocks.
		Root<ManagerGameReadyItem>();
		Root<ManagerBattleRank>();
		Root<Pick>();
		Root<ManagerFloor>();
		Root<ManagerScarp>();
	}

	static T Root<T>() where T : Component
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}
}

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
			global.AddComponent<Global>();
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
		Engine.AddScene("Game", GameRoots);
		Engine.AddScene("GameTool", () =>
		{
			Root<ManagerTool>();
			GameRoots();
		});
		Engine.AddScene("Empty", () => { });
	}

	static void GameRoots()
	{
		Root<ManagerGame>().gameObject.AddComponent<AudioSource>();
		Root<ToolScoreEditor>();	// before ManagerBlock, whose Awake calls it
		Root<ManagerBlock>().gameObject.AddComponent<AudioSource>();
		Root<ManagerGameUI>();
		Root<ManagerBattle>();
		Root<ManagerUseItem>();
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

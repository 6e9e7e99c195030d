using UnityEngine;

// Unity's scene list for the start and the tests: the root objects of each scene the game loads by name.
public static partial class Scenes
{
	// Each job's part of the scenes' wiring, in example/Scenes.<job>.cs: called with the part being built ("Persistent",
	// "Data", "Menu", "Game", "GameTool") after the part's own roots, and once with "Prefabs" before any scene loads, for
	// what prefabs and scenes give fields (Engine.Wire: the counts of the arrays the code indexes, prefab references;
	// Engine.PrefabScript).
	static partial void WireTutorial(string part);
	static partial void WireMap(string part);
	static partial void WireTool(string part);
	static partial void WireBattle(string part);
	static partial void WireShop(string part);
	static partial void WireBingo(string part);
	static partial void WireEvents(string part);

	static void Wire(string part)
	{
		WireTutorial(part);
		WireMap(part);
		WireTool(part);
		WireBattle(part);
		WireShop(part);
		WireBingo(part);
		WireEvents(part);
	}

	public static void Register()
	{
		Wire("Prefabs");
		// The first scene's name never appears in the code.
		Engine.AddScene("Logo", () =>
		{
			Persistent();
			Root<ManagerMenu>()._objFlyClover = Resources.Load("FlyClover") as GameObject;
			UnityEngine.Object.FindObjectOfType<ManagerMenu>().gameObject.AddComponent<UIRoot>().manualHeight = Screen.height;	// the windows' root: the screen's height in pixels
			Root<ScreenIntro>();
		});
		// ManagerData sits here rather than in the first scene: ManagerCommand.ReBoot destroys its object and loads "Load".
		Engine.AddScene("Load", () =>
		{
			Data();
			Root<ScreenLoad>();
		});
		Engine.AddScene("Intro", () => Root<Intro>().gameObject.AddComponent<AudioSource>());
		Engine.AddScene("Menu", () =>
		{
			// The marker wakes before ManagerWorld: after a clear, User.Awake reads the map's chapter and stage lists through
			// ManagerWorld.instanse, still the map of the last visit until the new ManagerWorld wakes (ChapterItem.Start,
			// which fills the new lists, reads what User.Awake decides).
			User user = Root<User>();
			user.gameObject.AddComponent<TweenPosition>();	// User._tPos: the marker's walk
			user.gameObject.AddComponent<TweenScale>();	// its hop on arrival (User.cs:575)
			Root<ManagerWorld>().gameObject.AddComponent<AudioSource>();
			// No ManagerMountain: nothing calls its slides and its _path (NonSerialized) is never set, so the Mountains
			// it makes would throw in every Update (Mountain.cs:87).
			// The map: the chapters the server opens (cdn cho = 4: 9, 16, 15, 15 stages, ManagerData.FillStageName), then
			// the end chapter, which ManagerWorld.Start needs at _listChapter[cho]. A chapter's _tempStages are its path
			// points: start point, one per stage, end point; ChapterItem.Start puts a StageItem on each stage point.
			Transform map = new GameObject("Map").transform;	// ManagerWorld reads the chapters' parent height
			int[] stages = chapterStages;
			for (int c = 0, before = 0; c < stages.Length; before += stages[c++])
			{
				ChapterItem chapter = new GameObject("Chapter" + (c + 1)).AddComponent<ChapterItem>();
				chapter.transform.parent = map;
				chapter.transform.localPosition = Vector3.up * 400f * c;
				chapter._chapterIndex = c;
				chapter._chapterBeforeStageIndex = before;
				chapter._endChapter = stages[c] == 0;
				chapter._tempStages = new GameObject[stages[c] == 0 ? 0 : stages[c] + 2];
				for (int i = 0; i < chapter._tempStages.Length; i++)
				{
					chapter._tempStages[i] = new GameObject("pos" + i);
					chapter._tempStages[i].transform.parent = chapter.transform;
					chapter._tempStages[i].transform.localPosition = Vector3.up * 20f * i;
				}
			}
			Wire("Menu");
		});
		Engine.AddScene("Game", () => GameRoots(false));
		Engine.AddScene("GameTool", () => GameRoots(true));
		Engine.AddScene("Empty", () => { });
	}

	static readonly int[] chapterStages = { 9, 16, 15, 15, 0 };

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
		Wire(tool ? "GameTool" : "Game");
	}

	// The first scene's persistent object: Global and the managers that sit on it.
	public static GameObject Persistent()
	{
		GameObject global = new GameObject("Global");
		// The clip the scene wires (ManagerGame.CoStageStageClear plays _audioLastBonusBlockPang[0]).
		global.AddComponent<Global>()._audioLastBonusBlockPang = new AudioClip[] { new AudioClip() };
		// The prefabs a stage start instantiates (WindowReady.BtnStart, then FlyClover): blank ones carrying their script.
		global.GetComponent<Global>()._spineLoading = Resources.Load("Loading") as GameObject;
		global.AddComponent<ManagerCommand>();
		global.AddComponent<ManagerCaching>();
		global.AddComponent<ManagerCdn>();
		Wire("Persistent");
		return global;
	}

	// ManagerData with what the "Load" scene wires on it.
	public static ManagerData Data()
	{
		ManagerData data = Root<ManagerData>();
		for (int i = 0; i < data._chapterMissionData.Length; i++)
			data._chapterMissionData[i] = new ChapterMission { _missionType = ChapterMissionType.eStageClear, _missionTargetCount = 9,	// the chapter missions the scene holds, not reached till listed
				_state = ChapterState.eNone, _needFP = 3, _needFlower = i > 0 && i <= chapterStages.Length ? chapterStages[i - 1] : 0 };	// a door asks the flowers of the chapter before
		// The prefabs the scene wires: ManagerData instantiates them (CreateThirdparty, CreateManagerMissionStamp).
		data._objThridParty = (GameObject)Resources.Load("ThirdPartyManager");
		data._objManagerMissionStamp = (GameObject)Resources.Load("ManagerMissionStamp");
		Wire("Data");
		return data;
	}

	static T Root<T>() where T : Component
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}
}

using UnityEngine;

// The tutorials' part of the scene list, and what the scenes and prefabs wire for every job: the counts of the arrays
// the code indexes, prefab references, the map's extra roots.
public static partial class Scenes
{
	static partial void WireTutorial(string part)
	{
		if (part == "Prefabs")
		{
			// The clips Global's scene holds: the tutorial's cries (TutorialMsg.cs:61 plays [1] and [2]) and the 47 battle
			// sounds (Global.cs:838 fills up to [46]).
			Engine.Wire<Global>("_audioTutorial", 3);
			Engine.Wire<Global>("_listAudioBattle", 47);
			Engine.Wire<TutorialCircle>("circle", 2);	// the two rings (TutorialCircle.cs:21)
			Engine.Wire<ManagerGameUI>("_cherrySky", 2);	// the sky's two colours (ManagerGameUI.cs:857)
			Engine.Wire<WindowAnimalLevelUp>("_fruitPos", 4);	// one a vegetable type 1-4 (WindowAnimalLevelUp.cs:507)
			Engine.Wire<WindowAttendanceResult>("_listItemResult", 5);
			Engine.Wire<WindowAttendanceResult>("_listCookieBony", 15);	// one a day of the 15 (WindowAttendanceResult.cs:103)
			Engine.Wire<WindowFriendInvite>("_rewardCheck", 3);
			Engine.Wire<WindowRankUp>("_titleIcon", 2);
			Engine.Wire<WindowRankUp>("_textureDistanceRank", 2);
			Engine.Wire<WindowRankUp>("_textureFlowerRank", 2);
			Engine.Wire<WindowFlowerEvent>("_listTitle", 3);	// one a reward (clover, cherry, gem)
			Engine.Wire<WindowFlowerEvent>("_imgEventBtn", 3);
			Engine.Wire<WindowFlowerEvent>("_objEventBtn", 3);
			Engine.Wire<WindowFlowerEvent>("_listMissionCompleteSign", 3);
			// The floating pickup label an animal makes (AnimalState.cs:547) is a prefab, not a child that runs.
			Engine.Wire<AnimalState>("_objItem", Engine.Prefab);
			// Prefabs whose file is not named after their script.
			Engine.PrefabScript("Prefab/TutorialMenu", typeof(MenuTutorial));
			Engine.PrefabScript("Prefab/Tutorial Root", typeof(TutorialRoot));
		}
		else if (part == "Persistent")
		{
			// What the windows' prefabs hold beyond blanks: the animal-list button of the battle window, the slider of the
			// chapter window inside the progress group that a cleared chapter removes (WindowChapter.cs:153), the
			// handlers the bingo and flag buttons name (PokoButton sends functionName to its target).
			((GameObject)Resources.Load("Prefab/WindowBattleStage")).GetComponent<WindowBattleStage>()._objBtnAnimalList.GetComponent<BtnAnimalList>();
			WindowChapter chapter = ((GameObject)Resources.Load("Prefab/WindowChapter")).GetComponent<WindowChapter>();
			if (chapter._sliderProg.transform.parent == chapter.transform)
			{
				Transform group = new GameObject("progress").transform;
				group.parent = chapter.transform;
				chapter._sliderProg.transform.parent = group;
			}
			((GameObject)Resources.Load("Prefab/Bingo/btnBingo")).GetComponent<PokoButton>().functionName = "BingoButtonClick";
			Resources.Load<GameObject>("Prefab/FlagEvent/FlagEventButton").GetComponent<PokoButton>().functionName = "OnFlagEventClick";
		}
		else if (part == "Menu")
		{
			Root<ManagerGameReadyItem>();	// the ready window's items (WindowReady.cs:624, FlyClover.cs:391)
			Root<ManagerBattleRank>();	// the battle window's ranking (WindowBattleStage.cs:212)
			// Each chapter's two extra branches (ChapterItem.Start, StageItem.cs:561-593): from its third stage point a
			// bonus stage, from its sixth a diamond stage; and a friend hidden on its map for the find-friend event, one
			// of each kind across the four chapters.
			for (int c = 0; c < chapterStages.Length; c++)
			{
				ChapterItem item = Engine.Find("Chapter" + (c + 1)).GetComponent<ChapterItem>();
				item._tempStagesEx1 = Branch(item, 3, StageItemType.eBonus);
				item._tempStagesEx2 = Branch(item, 6, StageItemType.eDiamond);
				if (item._endChapter)
					continue;
				FindFriendEvent friend = new GameObject("findFriend").AddComponent<FindFriendEvent>();
				friend.type = (FindFriendType)(c % 4);
				friend.transform.parent = item.transform;
				friend.gameObject.SetActive(false);
				item._eventFindFriendList.Add(friend);
			}
		}
	}

	// A branch leaving the chapter's path at its stage point `at`: that point, then one stage point of the given type.
	static GameObject[] Branch(ChapterItem chapter, int at, StageItemType type)
	{
		if (chapter._tempStages.Length < at + 2)
			return new GameObject[0];
		StagePosHelp point = new GameObject("posEx" + type).AddComponent<StagePosHelp>();
		point._type = type;
		point.transform.parent = chapter.transform;
		point.transform.localPosition = chapter._tempStages[at].transform.localPosition + Vector3.right * 30f;
		return new[] { chapter._tempStages[at], point.gameObject };
	}
}

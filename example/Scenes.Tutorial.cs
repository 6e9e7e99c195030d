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
			Engine.Wire<WindowFlowerEvent>("_listTextObjectCount", 3);
			Engine.Wire<WindowFlowerEvent>("_listSlider", 3);
			// The floating pickup label an animal makes (AnimalState.cs:547) is a prefab, not a child that runs.
			Engine.Wire<AnimalState>("_objItem", Engine.Prefab);
			// Prefabs whose file is not named after their script; the menu tutorial's sits two levels down (at its end it
			// destroys its parent's parent, MenuTutorial.cs:1146).
			Engine.PrefabScript("Prefab/TutorialMenu", typeof(MenuTutorial), 2);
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
			// The chapters' extra branches (ChapterItem._tempStagesEx1 with StagePosHelp): the sub-stages that
			// ManagerData.FillStageName names leave their stage's point, extra stages first and the bonus stage last (the
			// clears that open them, ManagerGame.cs:2150-2170): nlt12-1 in chapter 2, nlt32-1..4 in chapter 3, nlt49-1..5
			// in chapter 4. And a friend hidden on each chapter's map for the find-friend event, one of each kind.
			int[][] branches = { null, new[] { 12, 1 }, new[] { 32, 4 }, new[] { 49, 5 } };
			for (int c = 0; c < chapterStages.Length; c++)
			{
				ChapterItem item = Engine.Find("Chapter" + (c + 1)).GetComponent<ChapterItem>();
				item._tempStagesEx1 = c < branches.Length && branches[c] != null ? Branch(item, branches[c][0], branches[c][1]) : new GameObject[0];
				item._tempStagesEx2 = new GameObject[0];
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

	// A branch leaving the chapter's path at stage `stage`'s point: that point, then `count` points to its right.
	static GameObject[] Branch(ChapterItem chapter, int stage, int count)
	{
		GameObject[] branch = new GameObject[count + 1];
		branch[0] = chapter._tempStages[stage - chapter._chapterBeforeStageIndex];
		for (int n = 1; n <= count; n++)
		{
			StagePosHelp point = new GameObject("posEx" + n).AddComponent<StagePosHelp>();
			point._type = n < count ? StageItemType.eExStage : StageItemType.eBonus;
			point.transform.parent = chapter.transform;
			point.transform.localPosition = branch[0].transform.localPosition + new Vector3(30f * n, 10f * n);
			branch[n] = point.gameObject;
		}
		return branch;
	}
}

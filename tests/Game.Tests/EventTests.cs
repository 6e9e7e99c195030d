using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using JsonFx.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The events' rules: the flower event's three rewards (ManagerData, ex1 bits), the flag event's flags, steps and
	// rewards (FlagEventManager) and the pocket event's stages (PocketEventManager), fed by the server's replies; the race
	// and vegetable stages played to their end in the "Game" scene.
	[Collection("engine")]
	public class EventTests
	{
		static ManagerData MakeData()
		{
			Engine.Reset();
			GameObject global = new GameObject("Global");
			global.AddComponent<ManagerCommand>();
			global.AddComponent<ManagerCdn>();
			return new GameObject("ManagerData").AddComponent<ManagerData>();
		}

		// A reply as ManagerCommand hands it to the request's callback.
		static void Reply(object manager, string handler, object proto)
		{
			manager.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(manager, BindingFlags.DoNotWrapExceptions, null, new object[] { 1, JsonWriter.Serialize(proto), 0 }, null);
		}

		// A timed stage of the "Game" scene (5 seconds, no move made) loaded from its file, as the map leaves it: stage 1,
		// no extra, event, bingo or battle stage.
		static void Play(XMLStage stage, string file, System.Action login = null)
		{
			string dir = GameScene.Boot();
			login?.Invoke();
			PlayerPrefs.SetInt("TutorialShow1", 1);
			GameScene.ChooseStage(1);
			ManagerCdn.instanse._cdnData.lcRt = 10;
			stage.limitTime = 5;
			GameScene.WriteStage(stage._name, stage);
			string asset = Path.Combine(dir, "asset");
			File.Move(Path.Combine(asset, Global.GetHashfromText(stage._name) + ".xml"), Path.Combine(asset, file + ".xml"));
			Application.LoadLevel("Game");
			Engine.Run(150);
			Assert.Equal(GameState.ePlay, ManagerGame.State);
		}

		static XMLStage Board(string name)
		{
			string[] rows = new string[7];
			for (int y = 0; y < rows.Length; y++)
				rows[y] = "123451234512345".Substring(2 * y % 5, 9);
			return GameScene.Stage(name, 20, 100000, rows);
		}

		// What ManagerCommand holds to send (its Start is off in GameScene's boot).
		static string Sent(string request)
		{
			foreach (Command c in (IList)typeof(ManagerCommand).GetField("commandList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ManagerCommand.instanse))
				if (c.request == request)
					return c.data;
			return null;
		}

		static string RunUntilSent(string request)
		{
			for (int i = 0; i < 100 && Sent(request) == null; i++)
				Engine.Run(30);
			return Sent(request);
		}

		[Fact]
		public void RaceStage_EndsWithItsScoreSentToRaceGameEnd()
		{
			XMLStage stage = Board("nlt1.xml");
			stage.raceMode = true;
			stage.collectType[0] = (int)BlockType.blockRabbit;	// a goal the race never reaches: the door stays shut, the clock runs
			stage.collectCount[0] = 1000;
			stage.raceCrack = new List<XMLBlockRCItem>();	// one entry a cell, as the editor saves a race stage
			foreach (XMLBlockItem cell in stage.item)
				stage.raceCrack.Add(new XMLBlockRCItem());
			Play(stage, Global.GetHashfromText("nlt1.xml"));

			Assert.True(ManagerBlock.IsSetClearType(GameClearType.RACE));
			Assert.NotNull(RunUntilSent("gameFail.php"));	// the play's log, then the race's end
			Reply(ManagerGame.instanse, "CommandDelegate_ResultLog", new object());
			Assert.Equal(",0,0", RunUntilSent("raceGameEnd.php"));	// ,score,cherries
		}

		[Fact]
		public void VegetableStage_SendsWhatWasGathered_AndItsWindowShowsTheReply()
		{
			Play(Board("veg-1.xml"), "veg-1", () =>
			{
				ManagerGame.bonusStageType = ManagerGame.BonusStageType.VEGETABLE;	// WindowVegetableStage's start
				ManagerCdn.instanse._cdnData.vegetable_ver = 1;
				MonoSingleton<VegetableStageManager>.Instance.ResetGetVegetableData();
			});
			ManagerData data = MonoSingleton<ManagerData>.Instance;
			data._protoUser.vegetableStage = new ProtocolVegetableStage();
			data._protoUser.i2 = 4;

			Assert.Equal(",0,0,0,0,0", RunUntilSent("vegetableStageClear.php"));	// ,acorns,carrots,radishes,mushrooms,cherries
			WindowClearVegetable window = Object.FindObjectOfType<WindowClearVegetable>();
			Reply(window, "CommandDelegate_GameClear", new ProtocolClearVegetableStage { coin = 70, i1 = 1, i2 = 6, clearTime = 5, nextPlayTime = 9 });
			Engine.Run(60);

			Assert.Equal(6, data._protoUser.i2);
			Assert.Equal(70, Global._cherry);
			Assert.Equal(9, data._protoUser.vegetableStage.nextPlayTime);
			Assert.Equal("6", window._objVegetInfo._textVeget02.text);
		}

		[Fact]
		public void FlowerEvent_EachRewardNeedsItsCount_AndIsTakenOnce()
		{
			ManagerData data = MakeData();
			ManagerCdn.instanse._cdnData.fle = 1;
			data._protoUser.ex1 = 0x01;
			Assert.True(data.IsFlowerEvent());

			data._myProfile._flower = 9;
			data._protoStage = new Protocol_Stage { data = new List<Protocol_Stage_>() };
			foreach (int star in new[] { 4, 5, 3, 4, 5 })
				data._protoStage.data.Add(new Protocol_Stage_ { star = star });
			for (int i = 0; i < 5; i++)
				data._battleStageData.Add(new Protocol_BattleStage_ { ccnt = i == 0 ? 0 : 2 });
			Assert.Equal(4, data.GetStarFlowerCount());
			Assert.False(data.CanGetFlowerEventCloverItem());
			Assert.False(data.CanGetFlowerEventCherryItem());
			Assert.False(data.CanGetFlowerEventGemItem());

			data._myProfile._flower = 10;
			data._protoStage.data.Add(new Protocol_Stage_ { star = 4 });
			data._battleStageData[0].ccnt = 1;
			Assert.True(data.CanGetFlowerEventCloverItem());
			Assert.True(data.CanGetFlowerEventCherryItem());
			Assert.True(data.CanGetFlowerEventGemItem());

			data._protoUser.ex1 = 0x01 | 0x02 | 0x04;	// clover and cherry taken
			Assert.False(data.CanGetFlowerEventCloverItem());
			Assert.False(data.CanGetFlowerEventCherryItem());
			Assert.True(data.CanGetFlowerEventGemItem());
			Assert.False(data.CompleteFlowerEvent());
			data._protoUser.ex1 |= 0x08;
			Assert.False(data.CanGetFlowerEventGemItem());
			Assert.True(data.CompleteFlowerEvent());

			data._protoUser.ex1 = 0x0E;	// the event bit is off
			Assert.False(data.IsFlowerEvent());
		}

		[Fact]
		public void FlagEvent_FlagsOnUnclearedStagesWithThreeStars_StepAndMaxRewardsFollowTheClearedCount()
		{
			MakeData();
			CdnLogin cdn = ManagerCdn.instanse._cdnData;
			cdn.cntFlagStep = 2;
			cdn.cntFlagStepMax = 3;
			cdn.maxRewardDatas = new List<ProtocolMaxReward> { new ProtocolMaxReward { type = 9, value = 17 } };
			FlagEventManager flags = MonoSingleton<FlagEventManager>.Instance;
			flags.Init();
			ProtocolFlagEvent reply = new ProtocolFlagEvent { flagInfoDatas = new List<ProtocolFlagInfo>
			{
				new ProtocolFlagInfo { stageNo = 41, isClear = 1, isToday = 1 },
				new ProtocolFlagInfo { stageNo = 42, isClear = 0, isToday = 1 },
				new ProtocolFlagInfo { stageNo = 43, isClear = 0, isToday = 0 },
				new ProtocolFlagInfo { stageNo = 44, isClear = 1, isToday = 0 },
			} };
			Reply(flags, "OnResultFlagEventData", reply);

			Assert.Equal(1, flags.GetFlagCondition(3, 42));
			Assert.Equal(0, flags.GetFlagCondition(2, 42));
			Assert.Equal(0, flags.GetFlagCondition(3, 41));
			Assert.Equal(new[] { 41, 42, 0 }, flags.GetToadyStageNumber());
			Assert.Equal(2f, flags.GetCurrentStepCount());
			Assert.True(flags.IsStepReward());
			Assert.False(flags.IsMaxStepReward());
			Assert.True(flags.IsAnimalReward());
			Assert.Equal(17, flags.GetAnimalNumber());

			// Every flag cleared and the step reward taken: the count stops at the maximum.
			foreach (ProtocolFlagInfo info in reply.flagInfoDatas)
				info.isClear = 1;
			reply.flagInfoDatas.Add(new ProtocolFlagInfo { stageNo = 45, isClear = 1 });
			reply.isGetStepReward = 1;
			Reply(flags, "OnResultFlagEventData", reply);
			Assert.Equal(3f, flags.GetCurrentStepCount());
			Assert.False(flags.IsStepReward());
			Assert.True(flags.IsCompleteMaxFlagCount());
			Assert.True(flags.IsMaxStepReward());
			Assert.Equal(0, flags.GetFlagCondition(3, 42));
		}

		[Fact]
		public void PocketEvent_MarksUnclaimedStages_AndAClaimTakesTheStageOff_AndShowsItsRewards()
		{
			GameScene.Boot();
			PocketEventManager pocket = MonoSingleton<PocketEventManager>.Instance;
			pocket.Init();
			Reply(pocket, "DataResponse", new PocketEvent
			{
				ret = 1,
				stageData = new List<PocketEventStageData>
				{
					new PocketEventStageData { stageNumber = 12, isFrontStage = 1 },
					new PocketEventStageData { stageNumber = 13, isGetReward = 1 },
					new PocketEventStageData { stageNumber = 14 },
				},
				rewardData = new List<PocketEventRewardData>
				{
					new PocketEventRewardData { stageNumber = 12, rewardType = (int)PocketEventManager.RewardType.ANIMAL, rewardValue = 33 },
					new PocketEventRewardData { stageNumber = 14, rewardType = (int)PocketEventManager.RewardType.CHERRY, rewardValue = 5 },
					new PocketEventRewardData { stageNumber = 14, rewardType = (int)PocketEventManager.RewardType.GEM, rewardValue = 2 },
				},
			});

			Assert.True(pocket.IsPocketEventStage(12));
			Assert.False(pocket.IsPocketEventStage(13));
			Assert.True(pocket.IsFrontStage(12));
			Assert.False(pocket.IsFrontStage(14));
			Assert.True(pocket.IsRewardTypeAnimal(12));
			Assert.Equal(33, pocket.GetAnimalNumber(12));
			Assert.False(pocket.IsRewardTypeAnimal(14));
			Assert.Equal(new Vector2(1f, 2.1f), pocket.GetPositionByPocketEvent(11, new Vector2(1f, 2f), true));	// the player stands before stage 12

			// Stage 14 cleared: the claim asks the server, and its answer marks the stage claimed and shows its rewards.
			pocket.RewardResultRequest(14);
			Reply(pocket, "RewardResultResponse", new object());
			Engine.Run(2);
			Assert.False(pocket.IsPocketEventStage(14));
			Assert.True(pocket.IsPocketEventStage(12));
			WindowPocketReward window = Object.FindObjectOfType<WindowPocketReward>();
			Assert.Equal(new[] { "gift103", "gift102" }, System.Array.ConvertAll(window._window.GetComponentsInChildren<UISprite>(), r => r.spriteName));
			Assert.Equal(new[] { "5", "2" }, System.Array.ConvertAll(window._window.GetComponentsInChildren<UILabel>(), r => r.text));
		}

		// Event 1's first stage (5001, event stage 1) cleared in the Game scene: the boot's collection reply puts the event's
		// treasure 1 in the stage's treasure box, which the clearing row takes beside it; gameClaer carries the stage, its event
		// stage and the treasure, the server's answer makes the game ask for the event's collection, and WindowStampClear
		// shows the treasure.
		[Fact]
		public void AnEventStagesClear_NamesItsEventStage_AndTakesTheTreasureTheBootsCollectionPlaced()
		{
			GameScene.Boot();
			ManagerWorld._selectStage = 5001;
			ManagerWorld._selectStageEventStage = ManagerWorld._selectStageEventStageVer = 1;
			ManagerWorld._selectStageEx = ManagerWorld._selectStageExLocal = ManagerWorld._selectBingoChapter = -1;
			WindowBattleStage._selectStageIndex = 0;
			ManagerGameReadyItem.useItem = new bool[8];
			ManagerCdn.instanse._cdnData.lcRt = 10;
			ManagerCdn.instanse._cdnData.rlf = 100;	// no friends' reload after the clear
			WindowStamp._stampIndex = 0;
			ManagerData.Instance._eventStageData.Add(new EventStage { ind = 1, _stageCount = 3, _stampType = StampEventType.TREASUREBOX });
			Reply(ManagerData.Instance, "CommandDelegate_EventStageCollectionCdn", new Protocol_userEventcollectionList { eventStageExpansionInfo = { new Protocol_EventStageExpansionInfoCdn { ind = 1, itemIndex = 1, itemType = 4, itemCount = 1 } } });
			XMLStage stage = GameScene.Stage("00101-1.xml", 20, 50, PlayStageTests.Board(3));
			stage.item[5 * ManagerBlock._maxWidth + 2].blockType = (int)BlockType.blockTreasure;	// (2,5), beside the row
			stage.treasureList.Add(new XMLtreasureData { tType = 4, tIndex = 1, tcount = 1 });
			GameScene.WriteStage("00101-1.xml", stage, "00101-1");
			Application.LoadLevel("Game");
			Engine.Run(150);

			PlayStageTests.Drag(5, 6, PlayStageTests.Up);
			for (int i = 0; i < 100 && PlayStageTests.Sent("gameClaer.php") == null; i++)
				Engine.Run(30);

			string[] sent = PlayStageTests.Sent("gameClaer.php").Split(',');	// ,stage,…,event stage (9),…,treasures found (11)
			Assert.Equal(new[] { "5001", "1", "1" }, new[] { sent[1], sent[9], sent[11] });
			Reply(ManagerGame.instanse, "CommandDelegate_GameClear", new Protocol_GameClear { flow = 1, coin = 10 });
			Engine.Run(30);
			Assert.Equal(",1", PlayStageTests.Sent("getEventStageCollection.php"));
			Reply(ManagerGame.instanse, "OnCurrentCollectionInfo", new Protocol_userEventcollectionList());
			Engine.Run(60);
			Assert.Equal("treasure1_1", Assert.Single(Object.FindObjectOfType<WindowStampClear>()._treasureGetList).GetComponentsInChildren<UISprite>()[0].spriteName);
		}

		// The same stage with two treasures left in the event and one treasure box on the board: the box takes one of them
		// and the stage starts.
		[Fact]
		public void AnEventStageWithMoreTreasuresThanBoxes_FillsItsBox_AndStarts()
		{
			GameScene.Boot();
			ManagerWorld._selectStage = 5001;
			ManagerWorld._selectStageEventStage = ManagerWorld._selectStageEventStageVer = 1;
			ManagerWorld._selectStageEx = ManagerWorld._selectStageExLocal = ManagerWorld._selectBingoChapter = -1;
			WindowBattleStage._selectStageIndex = 0;
			ManagerGameReadyItem.useItem = new bool[8];
			WindowStamp._stampIndex = 0;
			ManagerData.Instance._eventStageData.Add(new EventStage { ind = 1, _stageCount = 3, _stampType = StampEventType.TREASUREBOX });
			Reply(ManagerData.Instance, "CommandDelegate_EventStageCollectionCdn", new Protocol_userEventcollectionList { eventStageExpansionInfo = { new Protocol_EventStageExpansionInfoCdn { ind = 1, itemIndex = 1, itemType = 4, itemCount = 1 }, new Protocol_EventStageExpansionInfoCdn { ind = 1, itemIndex = 2, itemType = 4, itemCount = 1 } } });
			XMLStage stage = GameScene.Stage("00101-1.xml", 20, 50, PlayStageTests.Board(3));
			stage.item[5 * ManagerBlock._maxWidth + 2].blockType = (int)BlockType.blockTreasure;
			stage.treasureList.Add(new XMLtreasureData { tType = 4, tIndex = 1, tcount = 1 });
			stage.treasureList.Add(new XMLtreasureData { tType = 4, tIndex = 2, tcount = 1 });
			GameScene.WriteStage("00101-1.xml", stage, "00101-1");
			Application.LoadLevel("Game");
			Engine.Run(150);

			Assert.Equal(GameState.ePlay, ManagerGame.State);
			Assert.InRange(ManagerBlock._blockBack[5, 2]._objBlock.treasureIndex, 1, 2);
		}
	}
}

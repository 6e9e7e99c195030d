using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Offline play: ManagerCaching answers gameStart, gameClaer, useItem and gameContinue itself and queues each action in
	// SaveManager's ProtocolCaching for the setCache.php sync of a later online start.
	[Collection("engine")]
	public class OfflineTests
	{
		readonly ManagerData data;
		readonly ManagerCaching caching;
		readonly List<string> replies = new List<string>();

		// A player at stage 5 with 2 flowers who has stage 3 at 2 stars and 5000 points, and stage 6 open.
		public OfflineTests()
		{
			ConversationRig.Boot();
			data = MonoSingleton<ManagerData>.Instance;
			caching = ManagerCaching.instanse;
			data._myProfile._mid = "u1";
			data._myProfile._stagePos = 5;
			data._myProfile._flower = 2;
			data._protoUser.coin = 100;
			data._protoUser.jewel = 10;
			data._protoUser.clover = 4;
			data._protoStage.data = new List<Protocol_Stage_> { new Protocol_Stage_ { stageno = 3, star = 2, score = 5000 }, new Protocol_Stage_ { stageno = 6 } };
			caching.DeleteOfflineData();
			ManagerWorld._selectStage = 3;
			ManagerWorld._selectStageEx = -1;
			Array.Clear(ManagerGameReadyItem.useItem);
			Global._starFlowerMode = false;
			WindowClear._haveExStage = 0;
		}

		void Reply(int result, string json, int caching)
		{
			Assert.Equal(1, result);
			replies.Add(json);
		}

		void Clear(int star, int score)
		{
			Global._star.Value = star;
			Global._score.Value = score;
			Global._cherryCount.Value = 20;
			caching.Commend_gameClaer(Reply);
		}

		[Fact]
		public void OfflinePlay_KeepsTheBestResult_AndQueuesItForTheSetCacheSync()
		{
			Assert.False(caching.HaveOfflineData());
			caching.Commend_gameStart(Reply);
			Clear(3, 4000);

			Protocol_GameClear clear = JsonReader.Deserialize<Protocol_GameClear>(replies[1]);
			Assert.Equal(3, clear.flow);	// the replay reached 3 stars for the first time
			Assert.Equal(120, clear.coin);
			Assert.Equal(3, data._protoStage.data[0].star);
			Assert.Equal(5000, data._protoStage.data[0].score);
			Assert.True(caching.HaveOfflineData());

			using (TinyServer server = new TinyServer(18621, q => "{\"ret\":1,\"ats\":" + q[0] + "}"))
			{
				caching.TrySynchronization();
				ConversationRig.RunUntil(() => caching._synchronizationEnd);
				// Seven header fields, then the queue with its commas turned into '|'.
				string[] q = Assert.Single(server.Received).Split(',');
				Assert.Equal(8, q.Length);
				Assert.Equal("u1", q[2]);
				ProtocolCaching sent = JsonReader.Deserialize<ProtocolCaching>(q[7].Replace('|', ','));
				Assert.Equal(3, Assert.Single(sent.gameStart).stageno);
				Assert.Equal(4000, Assert.Single(sent.gameClear).score);
				Assert.Equal(4, sent.user.clover);
			}
		}

		// The game-server stand-in replays the queue: a stage begun offline spends its clover (starting the refill clock, as
		// clovers were full) and its bought ready item, so the next login gives the clovers and coins the server counts.
		[Fact]
		public void TheSyncedStart_SpendsItsCloverAndItsBoughtItem_OnTheServer()
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "18715");
			GameServer.Start();
			string address = Global.gameServerAddress;
			try
			{
				Global.gameServerAddress = "http://127.0.0.1:18715/app/";
				ManagerCommand.instanse.AddCommend("join.php", string.Empty, Reply);
				ConversationRig.RunUntil(() => replies.Count == 1);
				Protocol_user joined = JsonReader.Deserialize<Protocol_user>(replies[0].TrimEnd('\0'));
				ManagerCdn.instanse._cdnData = joined.cdn[0];	// the prices the login gives
				Global.ResetTime((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());	// the clock gettime sets
				data._protoUser.f1 = 0;
				ManagerGameReadyItem.useItem[0] = true;	// a ready item not in stock: bought with coins
				caching.Commend_gameStart(Reply);

				caching.TrySynchronization();
				ConversationRig.RunUntil(() => caching._synchronizationEnd);
				ManagerCommand.instanse.AddCommend("login.php", string.Empty, Reply);
				ConversationRig.RunUntil(() => replies.Count == 3);

				Protocol_user user = JsonReader.Deserialize<Protocol_user>(replies[2].TrimEnd('\0'));
				Assert.Equal(joined.clover - 1, user.clover);
				Assert.InRange(user.cloverts - Global.GetTime(), ManagerData.cloverReloadDelta - 10, ManagerData.cloverReloadDelta);
				Assert.Equal(joined.coin - joined.cdn[0].readyItemData.info[0].price, user.coin);
			}
			finally
			{
				GameServer.Stop();
				Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
				Global.gameServerAddress = address;
			}
		}

		// A stage first cleared online replays offline: the stand-in's stage list holds the next stage, unplayed, and the
		// client's first clear (WindowClear, SetStateInfoFirst) adds only the stage after it.
		[Fact]
		public void AStageFirstClearedOnline_ReplaysOffline()
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "18716");
			GameServer.Start();
			string address = Global.gameServerAddress;
			try
			{
				Global.gameServerAddress = "http://127.0.0.1:18716/app/";
				ManagerCommand.instanse.AddCommend("join.php", string.Empty, Reply);
				ConversationRig.RunUntil(() => replies.Count == 1);
				ManagerCommand.instanse.AddCommend("getListUserStage.php", string.Empty, Reply);
				ConversationRig.RunUntil(() => replies.Count == 2);
				data._protoStage = JsonReader.Deserialize<Protocol_Stage>(replies[1].TrimEnd('\0'));
				data._myProfile._stagePos = 0;
				ManagerWorld._selectStage = 1;
				caching.SetStateInfoFirst();
				data._myProfile._stagePos = 1;
				Clear(3, 700);
				Assert.Equal(new[] { 1, 2 }, data._protoStage.data.ConvertAll(s => s.stageno));
				Assert.Equal(3, data._protoStage.data[0].star);
			}
			finally
			{
				GameServer.Stop();
				Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
				Global.gameServerAddress = address;
			}
		}

		[Fact]
		public void AWorseReplay_LowersNothing_AndGivesNoFlower()
		{
			Clear(1, 100);
			Assert.Equal(2, JsonReader.Deserialize<Protocol_GameClear>(replies[0]).flow);
			Assert.Equal(2, data._protoStage.data[0].star);
			Assert.Equal(5000, data._protoStage.data[0].score);
		}

		[Fact]
		public void ANewStageCleared_GivesAFlowerAtThreeStars_AndOpensTheNextStage()
		{
			ManagerWorld._selectStage = 6;
			Clear(3, 700);
			Assert.Equal(3, JsonReader.Deserialize<Protocol_GameClear>(replies[0]).flow);
			Assert.Equal(6, data._protoUser.stage);
			Assert.Equal(new[] { 3, 6, 7 }, data._protoStage.data.ConvertAll(s => s.stageno));
			Assert.Equal(700, data._protoStage.data[1].score);
		}

		[Fact]
		public void ReadyItems_SpendOwnedOnesFirst_ItemsAndContinue_ChargeJewelsOnlyWhenPaid()
		{
			ManagerCdn.instanse._cdnData.readyItemData = new ProtocolReadyItemData { info = new List<ProtocolReadyItemInfo>() };
			for (int i = 0; i < 8; i++)
				ManagerCdn.instanse._cdnData.readyItemData.info.Add(new ProtocolReadyItemInfo { price = 2 });
			ManagerCdn.instanse._cdnData.con = 6;
			data._protoUser.f1 = 2;
			ManagerGameReadyItem.useItem[0] = ManagerGameReadyItem.useItem[1] = true;
			caching.Commend_gameStart(Reply);
			caching.Commend_useItem(2, -1, Reply);
			caching.Commend_useItem(3, 4, Reply);
			caching.Commend_gameContinue(Reply);

			// The stored queue: the owned item taken from stock, the other one bought.
			ProtocolCaching queued = JsonReader.Deserialize<ProtocolCaching>(SaveManager.GetString("ProtocolCaching"));
			ProtocolCaching_gameStart start = queued.gameStart[0];
			Assert.Equal(new[] { 1, 0 }, new[] { start.itemf[0], start.itemf[1] });
			Assert.Equal(new[] { 0, 1 }, new[] { start.item[0], start.item[1] });
			Assert.Equal(1, data._protoUser.f1);
			Assert.Equal(new[] { 2, 3 }, queued.gameItem.ConvertAll(u => u.index));
			Assert.Single(queued.gameContinue);
			Assert.Equal(10, JsonReader.Deserialize<Protocol_UseGameItem>(replies[1]).jewel);
			Assert.Equal(6, JsonReader.Deserialize<Protocol_UseGameItem>(replies[2]).jewel);
			Assert.Equal(4, JsonReader.Deserialize<Protocol_UseContinueItem>(replies[3]).jewel);
		}
	}
}

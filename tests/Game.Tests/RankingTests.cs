using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using JsonFx.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Friends' ranking: the boot takes the platform's friends who play, with their state from the game server, and offers
	// the others for invites; the friend-info reply sorts them with GameStarComparer (ManagerData), WindowRank grades them,
	// the week's race scores are asked a hundred friends at a time, and WindowRacing sorts them with GameRaceComparer
	// before it grades the week's race.
	[Collection("engine")]
	public class RankingTests
	{
		static ManagerData MakeData(params string[] mids)
		{
			Engine.Reset();
			ManagerData data = new GameObject("ManagerData").AddComponent<ManagerData>();
			foreach (string mid in mids)
				data._friendsProfile.Add(new UserProfile { _mid = mid });	// as the platform's friend list gives them
			return data;
		}

		static string Order(List<UserProfile> list)
		{
			return string.Join(",", list.Select(p => p._mid));
		}

		// A run of the program with the game-server stand-in, its store as `store` (none: a new player).
		static void BootOnServer(string store)
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-ranking-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "18459");
			if (store != null)
			{
				Directory.CreateDirectory(dir);
				File.WriteAllText(Path.Combine(dir, "game-server.json"), store);
			}
			PlayerPrefs.SetInt("_language_", (int)CurrLang.eEng);
			Global._online = true;
			ManagerData._dataSuccess = false;
			GameServer.Start();
			BootTests.Boot();
		}

		[Fact]
		public void Boot_TakesThePlatformFriendsWhoPlay_WithTheirServerState_AndOffersTheOthersForInvites()
		{
			try
			{
				BootOnServer(null);
				ManagerData data = MonoSingleton<ManagerData>.Instance;
				string[][] friends = ZaldaTraBehavior.Friends;
				Assert.Equal(friends.Where(f => f[2] == "plays").Select(f => f[0]).OrderBy(m => m), data._friendsProfile.Select(p => p._mid).OrderBy(m => m));
				Assert.Equal(friends.Where(f => f[2] != "plays").Select(f => f[0]), Order(data._inviteFriendsProfile).Split(','));
				Assert.All(data._friendsProfile, p => Assert.True(p._stagePos > 0 && p._lts > 0));
				Assert.Equal(data._friendsProfile.OrderByDescending(p => p._flower).Select(p => p._flower), data._friendsProfile.Select(p => p._flower));
			}
			finally
			{
				GameServer.Stop();
				Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
			}
		}

		// A profile opened from its ranking row (the login's windows closed until the ranking's): its animals with their steps,
		// its toys, and the battle record the window shows.
		static string[] Profile(string mid)
		{
			for (int i = 0; i < 10 && WindowRank.instance == null; i++)
			{
				ConversationRig.RunUntil(() => WindowBase._windowList.Count > 0);
				WindowBase._windowList.Last().SendMessage("BtnClose", SendMessageOptions.DontRequireReceiver);
				Engine.Run(30);
			}
			ItemRank row = Enumerable.Range(1, 10).Select(n => Engine.Find(typeof(ItemRank), n) as ItemRank).First(r => r != null && r._data._mid == mid);
			row.SendMessage("BtnShowFriendInfo", SendMessageOptions.DontRequireReceiver);
			ConversationRig.RunUntil(() => WindowFriendInfo._instance != null);
			WindowFriendInfo window = WindowFriendInfo._instance;
			string[] shown = { string.Join(",", window._aniList.Where(a => a.ano > 0).Select(a => a.ano + ":" + a.step)),
				string.Join(",", window._toyList.Where(t => t.ind > 0).Select(t => t.ind + ":" + t.lev)), window._textBattleCount.text };
			window.SendMessage("BtnOk", SendMessageOptions.DontRequireReceiver);
			ConversationRig.RunUntil(() => WindowFriendInfo._instance == null);
			return shown;
		}

		// getFriendsInfo answers for the mid asked, from that player's state on the server: the player's animal, toy and
		// battles (two won, one lost), and Anna's, past chapter 1, her first animal alone.
		[Fact]
		public void AProfileFromTheRanking_IsThatPlayersOwnOnTheServer()
		{
			try
			{
				BootOnServer("{\"" + ZaldaTraBehavior.LocalMid + "\":{\"name\":\"Player\",\"stage\":3,\"ani\":[{\"ano\":2,\"step\":1}],"
					+ "\"toys\":[{\"ind\":1,\"lev\":2}],\"battle\":[{\"sta\":1001,\"ccnt\":2}],\"lost\":1}}");
				Assert.Equal(new[] { "2:1", "1:2", "2-1" }, Profile(ZaldaTraBehavior.LocalMid));
				Assert.Equal(new[] { "1:0", "", "" }, Profile(ZaldaTraBehavior.Friends[0][0]));
			}
			finally
			{
				GameServer.Stop();
				Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
			}
		}

		[Fact]
		public void FriendInfoReply_SortsByFlowersThenLowerStage_AndWindowRankGradesFromThatOrder()
		{
			ManagerData data = MakeData("a", "b", "c", "d", "e");
			Protocol_friendR reply = new Protocol_friendR { ret = 1, data = new List<Protocol_friendR_>
			{
				new Protocol_friendR_ { mid = "a", flow = 30, stage = 50, area = 10 },
				new Protocol_friendR_ { mid = "b", flow = 50, stage = 70, area = 10 },
				new Protocol_friendR_ { mid = "c", flow = 30, stage = 40, area = 10 },
				new Protocol_friendR_ { mid = "d", flow = 10, stage = 20, area = 10 },
				new Protocol_friendR_ { mid = "e", flow = 50, stage = 80, area = 10 },
			} };
			typeof(ManagerData).GetMethod("CommandDelegate_FriendData", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(data, BindingFlags.DoNotWrapExceptions, null, new object[] { 1, JsonWriter.Serialize(reply), 0 }, null);

			Assert.Equal("b,e,c,a,d", Order(data._friendsProfile));

			// The player with 40 flowers comes between the 50s and the 30s; equal flowers share a grade.
			data._myProfile._flower = 40;
			WindowRank.RefleshTempStarGrade();
			Assert.Equal(new[] { 1, 1, 3, 3, 4 }, data._friendsProfile.Select(p => p._tempStarGrade));
			Assert.Equal(2, data._myProfile._tempStarGrade);
		}

		// 150 friends: the first request names a hundred and the player (last), the second the other fifty; each reply's
		// scores are read back by position.
		[Fact]
		public void WeekScores_AreAskedAHundredFriendsAtATime_WithThePlayerOnce_AndReadBackInOrder()
		{
			ConversationRig.Boot();
			ManagerData data = MonoSingleton<ManagerData>.Instance;
			for (int i = 1; i <= 150; i++)
				data._friendsProfile.Add(new UserProfile { _mid = "f" + i });
			data._myProfile._mid = "f999";
			data._myProfile._weeknow = 7;
			// Each mid's score is its number, so a score read into the wrong profile shows.
			using (TinyServer server = new TinyServer(18460, q => "{\"ret\":1,\"ats\":" + q[0] + ",\"data\":["
				+ string.Join(",", q[8].Split('|').Select(mid => "{\"score\":" + mid.Substring(1) + "}")) + "]}"))
			{
				data.ReloadRankingData(true);
				ConversationRig.RunUntil(() => ManagerData._scoreDataEndLoop);
				string[][] sent = server.Received.Select(r => r.Split(',')).ToArray();
				Assert.Equal(2, sent.Length);
				Assert.All(sent, q => Assert.Equal("7", q[7]));
				Assert.Equal(101, sent[0][8].Split('|').Length);
				Assert.EndsWith("|f999", sent[0][8]);
				Assert.Equal(50, sent[1][8].Split('|').Length);
			}
			Assert.All(data._friendsProfile, p => Assert.Equal(p._mid.Substring(1), p._raceScore.ToString()));
			Assert.Equal(999, data._myProfile._raceScore);
		}

		// A mailbox row taken (ItemMessageBox): the server's totals replace the purse, except that a clover leaves the gems
		// and an answered friend's request leaves everything; the row leaves the mailbox.
		[Theory]
		[InlineData(0, 7, 300, 30)]
		[InlineData(3, 7, 300, 40)]
		[InlineData(100, 2, 100, 30)]
		public void MailboxRowTaken_SetsThePurseFromTheReply_ByItsType(int type, int clover, int cherry, int jewel)
		{
			GameScene.Boot();
			Global._clover = 2;
			Global._cherry = 100;
			Global._jewel = 30;
			ManagerMenu.instance.OpenWindow("WindowMessageBox");
			Protocol_GetMsg_ gift = new Protocol_GetMsg_ { id = 1, fsno = "f1", type = type };
			WindowMessageBox.instance.oListMsg.Add(gift);
			ItemMessageBox row = new GameObject("ItemMessageBox").AddComponent<ItemMessageBox>();
			row._data = gift;
			typeof(ItemMessageBox).GetMethod("CommandDelegate_GetMsg", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(row, BindingFlags.DoNotWrapExceptions,
				null, new object[] { 1, "{\"ret\":1,\"clover\":7,\"coin\":300,\"jewel\":40}", 0 }, null);

			Assert.Equal(new[] { clover, cherry, jewel }, new[] { Global._clover, Global._cherry, Global._jewel });
			Assert.Empty(WindowMessageBox.instance.oListMsg);
			Assert.NotNull(WindowMessage.instance);
		}

		[Fact]
		public void RaceList_RanksByRaceScoreThenFlowersThenLowerStage_AroundThePlayer()
		{
			ManagerData data = MakeData("a", "b", "c", "d", "e");
			int[][] values = { new[] { 20, 1, 30 }, new[] { 20, 9, 30 }, new[] { 30, 0, 30 }, new[] { 5, 3, 10 }, new[] { 5, 3, 5 } };
			for (int i = 0; i < values.Length; i++)
			{
				data._friendsProfile[i]._raceScore = values[i][0];
				data._friendsProfile[i]._flower = values[i][1];
				data._friendsProfile[i]._stagePos = values[i][2];
			}
			data._myProfile._raceScore = 10;
			data._myProfile._flower = 5;
			data._myProfile._stagePos = 20;

			GameObject windowObject = new GameObject("WindowRacing");
			windowObject.AddComponent<UIPanel>();
			WindowRacing window = windowObject.AddComponent<WindowRacing>();
			window._grid = new GameObject("Grid").AddComponent<UIGrid>();
			window._objItemRacing = new GameObject("ItemRace");
			window._objItemRacing.AddComponent<ItemRace>();
			typeof(WindowRacing).GetMethod("CreateRankList", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(window, BindingFlags.DoNotWrapExceptions, null, null, null);

			Assert.Equal("c,b,a,e,d", Order(data._friendsProfile));
			Assert.Equal(new[] { 1, 2, 3, 5, 6 }, data._friendsProfile.Select(p => p._tempRaceGrade));
			Assert.Equal(4, data._myProfile._tempRaceGrade);
		}
	}
}

using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JsonFx.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Friends' ranking: the friend-info reply sorts them with GameStarComparer (ManagerData), WindowRank grades them,
	// and WindowRacing sorts them with GameRaceComparer before it grades the week's race.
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

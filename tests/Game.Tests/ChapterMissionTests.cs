using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JsonFx.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Chapter missions count the stage missions' progress per chapter (ChapterMission.RefleshStageProg, fed by the
	// stage-list reply and the stage results); the player's class follows the flower count (Global).
	[Collection("engine")]
	public class ChapterMissionTests
	{
		static ManagerData MakeData()
		{
			Engine.Reset();
			ManagerData data = new GameObject("ManagerData").AddComponent<ManagerData>();
			for (int i = 0; i < data._chapterMissionData.Length; i++)
				data._chapterMissionData[i] = new ChapterMission();	// the chapter missions the scene holds
			return data;
		}

		static Protocol_Stage_ Stage(int stageno, int mprog1, int mprog2, int stageex = -1)
		{
			return new Protocol_Stage_ { stageno = stageno, star = 3, mprog1 = mprog1, mprog2 = mprog2, stageex = stageex };
		}

		[Fact]
		public void StageListReply_AddsPositiveProgressPerChapter_AndAStageResultRecountsIt()
		{
			// At boot, before the map's chapters stamp their stages (stages 1-9 chapter 1, 10-25 chapter 2, 26-40 chapter 3).
			ManagerData data = MakeData();
			Protocol_Stage reply = new Protocol_Stage { ret = 1, data = new List<Protocol_Stage_>
			{
				Stage(3, 2, 1), Stage(7, 1, 0), Stage(12, 3, 0), Stage(14, -2, -1),
				Stage(30, 4, 2, stageex: 1),	// an extra stage: its chapter comes from the stage before it
				Stage(5003, 7, 7),				// an event stage counts for no chapter
			} };
			typeof(ManagerData).GetMethod("CommandDelegate_MyStage", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(data, BindingFlags.DoNotWrapExceptions, null, new object[] { 1, JsonWriter.Serialize(reply), 0 }, null);

			Assert.Equal(new[] { 3, 3, 4, 0 }, data._chapterMissionData.Take(4).Select(c => c._allStageMissionPog1));
			Assert.Equal(new[] { 1, 0, 2, 0 }, data._chapterMissionData.Take(4).Select(c => c._allStageMissionPog2));

			// A clear of stage 7 that collected 2 (WindowClear writes the stage's progress, then recounts).
			data._myProfile._stageList[6]._missionProg1 = 2;
			ChapterMission.RefleshStageProg();
			Assert.Equal(new[] { 4, 3, 4, 0 }, data._chapterMissionData.Take(4).Select(c => c._allStageMissionPog1));
		}

		// Ten flowers a class: class c runs from 10(c-1) to 10c-1 flowers; the gauge is the share of the class reached.
		[Theory]
		[InlineData(0, 1, 0f)]
		[InlineData(9, 1, 0.9f)]
		[InlineData(10, 2, 0f)]
		[InlineData(25, 3, 0.5f)]
		public void ClassByFlowers_AndTheGaugeWithinTheClass(int flowers, int expectedClass, float expectedGauge)
		{
			ManagerData data = MakeData();
			data._myProfile._flower = flowers;
			Assert.Equal(expectedClass, Global.GetClassByStar(flowers));
			Assert.Equal(expectedClass * 10, Global.GetStarInClass(expectedClass));
			Assert.Equal(expectedGauge, Global.GetClassGauge(), 3);
		}
	}
}

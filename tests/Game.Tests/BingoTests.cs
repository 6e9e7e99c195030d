using System.Collections.Generic;
using System.Reflection;
using JsonFx.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Bingo: ManagerBingo builds each chapter's 5x5 board from the server's data and counts its lines.
	[Collection("engine")]
	public class BingoTests
	{
		// Chapter 1 (stages 1-25, row by row) with row 1, column 1 and both diagonals cleared; stage 22, the last of row 5
		// and column 2, is being played.
		[Fact]
		public void Lines_AreTheClearedRowsColumnsAndDiagonals_AndANewClearReportsItsNewLines()
		{
			Engine.Reset();
			ManagerBingo bingo = MonoSingleton<ManagerBingo>.Instance;
			bingo.BingoData = new ProtocolBingoData { infos = new List<BingoChapterInfo> { new BingoChapterInfo { index = 1 } } };
			BingoChapterUserInfo user = new BingoChapterUserInfo { index = 1 };
			foreach (int stage in new[] { 1, 2, 3, 4, 5, 6, 11, 16, 21, 7, 13, 19, 25, 9, 17, 12, 23, 24 })
				user.ClearStage.Add(new BingoClearStage { index = stage });
			user.CurrentStage.Add(new BingoCurrentStage { index = 22 });
			bingo.UserBingoData = new ProtocolBingoChapterUserInfo { BingoChapterUserInfo = new List<BingoChapterUserInfo> { user } };
			bingo.SetBingoChapterStageData();

			// Line ids: rows 0-4, columns 5-9, the diagonal from the top left 10, the other 11.
			ManagerBingo.BingoChapterData chapter = bingo.GetBingoChapterData(1);
			List<int> before = chapter.GetMatchBingoLine();
			Assert.Equal(new[] { 0, 5, 10, 11 }, before);
			Assert.Equal(4, bingo.GetMatchBingoLineCount(1));
			Assert.Equal(0, bingo.GetMatchBingoLineCount(2));

			bingo.SetBingoChapterStageState(1, 22, BingoStageState.CLEAR_STAGE);	// as ManagerGame does on the clear
			List<int> after = chapter.GetMatchBingoLine();
			Assert.Equal(6, bingo.GetMatchBingoLineCount(1));
			bingo.SetMatchLineStage(1, before, after);
			Assert.Equal(new[] { 4, 6 }, bingo.NewMatchLine);
			Assert.Equal(new[] { new List<int> { 20, 21, 22, 23, 24 }, new List<int> { 1, 6, 11, 16, 21 } }, bingo.GetMatchLineToMatchStage());
		}

		// A played cell (chapter 1, cell 14 next to the cleared start cell 13) cleared in the Game scene: the board takes the
		// cell as cleared, bingoGameClear carries ,chapter,cell,lines,moves left,score,cherries as numbers, and the reply's
		// next cells become playable, its line rewards wait for the bingo window and the map reopens the bingo.
		[Fact]
		public void APlayedCellsClear_SendsItsResultAsNumbers_AndTheReplyOpensTheNextCells()
		{
			GameScene.Boot();
			ManagerWorld._selectBingoChapter = 1;
			ManagerWorld._selectBingoStage = 14;
			ManagerWorld._selectStage = ManagerWorld._selectStageEx = ManagerWorld._selectStageExLocal = ManagerWorld._selectStageEventStage = -1;
			WindowBattleStage._selectStageIndex = 0;
			ManagerGameReadyItem.useItem = new bool[8];
			ManagerCdn.instanse._cdnData.lcRt = 10;
			ManagerBingo bingo = MonoSingleton<ManagerBingo>.Instance;
			bingo.BingoData = new ProtocolBingoData { infos = new List<BingoChapterInfo> { new BingoChapterInfo { index = 1, mapVersion = 2 } } };
			BingoChapterUserInfo user = new BingoChapterUserInfo { index = 1 };
			user.ClearStage.Add(new BingoClearStage { index = 13 });
			foreach (int cell in new[] { 8, 12, 14, 18 })
				user.CurrentStage.Add(new BingoCurrentStage { index = cell });
			bingo.UserBingoData = new ProtocolBingoChapterUserInfo { BingoChapterUserInfo = new List<BingoChapterUserInfo> { user } };
			bingo.SetBingoChapterStageData();
			GameScene.WriteStage("bingo00114-2.xml", GameScene.Stage("bingo00114-2.xml", 20, 50, PlayStageTests.Board(3)), "bingo00114-2");
			Application.LoadLevel("Game");
			Engine.Run(150);

			PlayStageTests.Drag(5, 6, PlayStageTests.Up);
			for (int i = 0; i < 100 && PlayStageTests.Sent("bingoGameClear.php") == null; i++)
				Engine.Run(30);

			Assert.Equal(",1,14,0,19," + Global._score.Value + "," + Global._cherryCount.Value, PlayStageTests.Sent("bingoGameClear.php"));
			Assert.Null(PlayStageTests.Sent("gameClaer.php"));
			ManagerBingo.BingoChapterData chapter = bingo.GetBingoChapterData(1);
			Assert.Equal(BingoStageState.CLEAR_STAGE, chapter.stageData[13]);
			Assert.Equal(new List<int> { 7, 11, 13, 17 }, bingo.BeforeSelectStage);	// cells 8, 12, 14 and 18, from 0

			ProtocolBingoClear reply = new ProtocolBingoClear { clover = 4, coin = 120, jewel = 3, flow = 2 };
			foreach (int cell in new[] { 8, 12, 18, 9, 15, 19 })
				reply.CurrentStage.Add(new BingoCurrentStage { index = cell });
			reply.ClearReward.Add(new BingoClearReward { type = (int)BingoRewardType.CHERRY, value = 50 });
			typeof(ManagerGame).GetMethod("CommandDelegate_BingoClear", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(ManagerGame.instanse, BindingFlags.DoNotWrapExceptions, null, new object[] { 1, JsonWriter.Serialize(reply), 0 }, null);

			Assert.Equal(new List<int> { 8, 12, 18, 9, 15, 19 }, bingo.AfterSelectStage);
			foreach (int cell in bingo.AfterSelectStage)
				Assert.Equal(BingoStageState.SELECT_STAGE, chapter.stageData[cell - 1]);
			Assert.Equal(BingoStageState.CLEAR_STAGE, chapter.stageData[13]);
			Assert.Equal(120, Global._cherry);
			Assert.Equal(50, Assert.Single(bingo.MatchRewardData).value);
			Assert.True(User.clearBingo);
		}
	}
}

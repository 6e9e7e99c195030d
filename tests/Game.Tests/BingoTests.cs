using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Bingo (JOBS 2.4): ManagerBingo builds each chapter's 5x5 board from the server's data and counts its lines.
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
	}
}

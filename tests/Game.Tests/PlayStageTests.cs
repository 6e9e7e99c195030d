using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Play stage 1 of the "Game" scene, loaded from its encrypted file, with drags sent as Pick sends them.
	[Collection("engine")]
	public class PlayStageTests
	{
		// A board with no move but one: colours 1-5 in a lattice, and a run of `length` wild pigs (6) in row 5 from
		// column 3 whose middle cell (5,5) is missing; its pig waits below at (5,6), so dragging that pig up makes the run.
		internal static string[] Board(int length)
		{
			string[] rows = new string[7];
			for (int y = 0; y < rows.Length; y++)
			{
				char[] row = new char[9];
				for (int x = 0; x < row.Length; x++)
					row[x] = (char)('1' + (x + 2 * y) % 5);
				rows[y] = new string(row);
			}
			char[] five = rows[3].ToCharArray();
			for (int x = 2; x < 2 + length; x++)
				if (x != 4)
					five[x] = '6';
			rows[3] = new string(five);
			rows[4] = rows[4].Substring(0, 4) + "6" + rows[4].Substring(5);
			return rows;
		}

		static void Play(XMLStage stage)
		{
			GameScene.Boot();
			PlayerPrefs.SetInt("TutorialShow1", 1);	// the first-play tutorial of stage 1 was seen
			GameScene.ChooseStage(1);
			// What the login and the map set: chapter 1 holds stages 1-9 (ChapterItem), the server offers the lucky continue.
			for (int i = 0; i < 9; i++)
				ManagerData.Instance._myProfile._stageList[i]._cIndex = 1;
			ManagerCdn.instanse._cdnData.lcRt = 10;
			GameScene.WriteStage("nlt1.xml", stage);
			Application.LoadLevel("Game");
			Engine.Run(150);
		}

		static Block At(int x, int y) { return ManagerBlock._blockBack[y, x]._objBlock; }

		// One finger on the block at (x, y), where ManagerBlock lays the cell out for Pick, moved by d a frame later and lifted
		// a frame after that, as NGUI hands a touch to the board. Gives the block's state the move left (a swap, or a swap
		// that goes back), then runs two seconds.
		internal static BlockState Drag(int x, int y, Vector2 d)
		{
			Block block = At(x, y);
			GameObject board = UnityEngine.Object.FindObjectOfType<Pick>().gameObject;
			Vector2 at = Pick._startPos + new Vector3(x, -y) * Pick._startSize;
			UICamera.Touch(board, at, TouchPhase.Began);
			Engine.Frame();
			UICamera.Touch(board, at + d, TouchPhase.Moved);
			Engine.Frame();
			UICamera.Touch(board, at + d, TouchPhase.Ended);
			BlockState state = block.State;
			Engine.Run(60);
			return state;
		}

		internal static readonly Vector2 Up = new Vector2(0, 10), Right = new Vector2(10, 0);

		// What ManagerCommand holds to send (its Start is off in GameScene's boot, so nothing leaves).
		internal static string Sent(string request)
		{
			IList list = (IList)typeof(ManagerCommand).GetField("commandList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ManagerCommand.instanse);
			foreach (Command c in list)
				if (c.request == request)
					return c.data;
			return null;
		}

		[Fact]
		public void Stage1_IsLoadedFromItsFile_AndAMatchingDragPopsThreeScoresAndSpendsAMove()
		{
			XMLStage stage = GameScene.Stage("nlt1.xml", 20, 100000, Board(3));
			Play(stage);
			Assert.Equal(GameState.ePlay, ManagerGame.State);
			Assert.True(ManagerGameUI.instanse._tTargetBg != null);	// the goal stays when the start drops the unbought score item
			Block left = At(3, 5), middle = At(4, 5), pig = At(5, 6), rabbit = At(5, 5);
			Assert.Equal(BlockType.blockWildpig, pig.Type);
			Assert.Equal(BlockType.blockRabbit, rabbit.Type);

			Assert.Equal(BlockState.SWITCH, Drag(5, 6, Up));

			Assert.True(left == null && middle == null && pig == null);
			Assert.Same(rabbit, At(5, 6));
			Assert.Equal(stage.threeMatch, Global._score.Value);
			Assert.Equal(19, Global._moveCount.Value);
		}

		[Fact]
		public void ADragThatMatchesNothing_SwapsBack_AndSpendsNoMove()
		{
			Play(GameScene.Stage("nlt1.xml", 20, 100000, Board(3)));
			Block a = At(1, 8), b = At(2, 8);

			Assert.Equal(BlockState.SWITCH_FALE, Drag(1, 8, Right));

			Assert.Same(a, At(1, 8));
			Assert.Same(b, At(2, 8));
			Assert.Equal(20, Global._moveCount.Value);
			Assert.Equal(0, Global._score.Value);
		}

		[Theory]
		[InlineData(4, BlockType.blockWildpig, BlockItem.eLineV)]
		[InlineData(5, BlockType.blockRainbow, BlockItem.eNormal)]
		public void FourInARowMakesALineBomb_FiveARainbow(int length, BlockType type, BlockItem item)
		{
			Play(GameScene.Stage("nlt1.xml", 20, 100000, Board(length)));
			Block pig = At(5, 6);

			Drag(5, 6, Up);

			Assert.Same(pig, At(5, 5));
			Assert.Equal(type, pig.Type);
			Assert.Equal(item, pig.Item);
		}

		[Fact]
		public void ReachingTheTarget_ClearsTheStage_AndSendsTheResult()
		{
			Play(GameScene.Stage("nlt1.xml", 20, 50, Board(3)));

			Drag(5, 6, Up);
			for (int i = 0; i < 100 && Sent("gameClaer.php") == null; i++)
				Engine.Run(30);

			// ,stage,moves left,stars,score,...: the 19 moves left were burst as bonus blocks before the score was sent.
			string[] sent = Sent("gameClaer.php").Split(',');
			Assert.Equal(new[] { "", "1", "19", Global._star.Value.ToString(), Global._score.Value.ToString() }, sent[0..5]);
			Assert.InRange(Global._star.Value, 1, 3);
			Assert.True(Global._score.Value > 80);
			Assert.Null(Sent("gameFail.php"));
		}

		[Fact]
		public void RunningOutOfMoves_FailsTheStage()
		{
			Play(GameScene.Stage("nlt1.xml", 1, 100000, Board(3)));

			Drag(5, 6, Up);
			Engine.Run(300);

			Assert.Equal(",1,-1,0,80,0", Sent("gameFail.php"));	// ,stage,extra stage,stars,score,cherries
			Assert.Null(Sent("gameClaer.php"));
		}

		[Fact]
		public void AFileWhoseInnerNameIsAnotherStages_IsRefused()
		{
			Play(GameScene.Stage("nlt2.xml", 20, 100000, Board(3)));

			Assert.NotEqual(GameState.ePlay, ManagerGame.State);
			Assert.Null(At(5, 6));
		}

		static List<Block> Blocks(BlockType type)
		{
			List<Block> found = new List<Block>();
			for (int y = 2; y < 9; y++)
				for (int x = 1; x < 10; x++)
					if (At(x, y) != null && At(x, y).Type == type)
						found.Add(At(x, y));
			return found;
		}

		// The next crack set opened after a continue (WindowContinue's StartItemEvent) on four cells: its 10 bonus moves
		// become apples of 5 and 5.
		[Fact]
		public void TheNextCrackSet_SplitsItsWholeMoveBonusIntoApples()
		{
			XMLStage stage = GameScene.Stage("nlt1.xml", 20, 100000, Board(3));
			stage.move[1] = 10;
			foreach (int x in new[] { 1, 2, 8, 9 })
				stage.item[8 * ManagerBlock._maxWidth + x].crack[1] = 1;
			Play(stage);

			ManagerBlock.instanse.StartItemEvent();
			Engine.Run(120);

			Assert.Equal(new[] { 5, 5 }, Blocks(BlockType.blockApple).ConvertAll(b => b.bonusCount));
		}

		// An HP50 block waits its own turns (probHp50MinStage), not the skill block's.
		[Fact]
		public void AnHp50Block_WaitsItsOwnTurns()
		{
			XMLStage stage = GameScene.Stage("nlt1.xml", 20, 100000, Board(3));
			stage.hp50MaxCount = 1;
			stage.probHp50MinStage = stage.probHp50MaxStage = 5;
			Play(stage);

			Drag(5, 6, Up);

			Assert.Empty(Blocks(BlockType.blockHP50));
		}
	}
}

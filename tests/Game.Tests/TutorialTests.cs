using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A new player's first run: stage 1's tutorial on its designed board (the stand-in's nlt1.xml), and the map the
	// clear leads back to.
	[Collection("engine")]
	public class TutorialTests
	{
		static Block At(int x, int y) { return ManagerBlock._blockBack[y, x]._objBlock; }

		// The finger of the stage tests (PlayStageTests.Drag), then a second more for the tutorial's next message.
		static BlockState Drag(int x, int y, Vector2 d)
		{
			BlockState state = PlayStageTests.Drag(x, y, d);
			Engine.Run(30);
			return state;
		}

		static readonly Vector2 Right = new Vector2(10, 0), Down = new Vector2(0, -10);

		[Fact]
		public void Stage1sTutorial_TakesItsTwoSwapsOnTheDesignedBoard_ThenTheBoardIsThePlayers()
		{
			GameScene.Boot();
			GameScene.ChooseStage(1);
			string file = Path.Combine(AppContext.BaseDirectory, "stubs", "GameServer", "data", "stage", "nlt1.xml");
			using (StreamReader r = new StreamReader(file))
				GameScene.WriteStage("nlt1.xml", (XMLStage)new XmlSerializer(typeof(XMLStage)).Deserialize(r));
			Application.LoadLevel("Game");
			Engine.Run(300);
			Assert.NotNull(StageTutorial.instanse);

			// Only the swaps the tutorial shows move, and each matches: (6,5) right, then (4,5) down.
			Assert.NotEqual(BlockState.SWITCH, Drag(1, 8, Right));
			Block first = At(6, 5), second = At(4, 5);
			Assert.Equal(BlockState.SWITCH, Drag(6, 5, Right));
			Assert.True(first == null);
			Engine.Run(150);
			Assert.Equal(BlockState.SWITCH, Drag(4, 5, Down));
			Assert.True(second == null);
			Engine.Run(300);
			StageTutorial.instanse.gameObject.SendMessage("BtnOk", null, SendMessageOptions.DontRequireReceiver);
			Engine.Run(300);

			Assert.True(StageTutorial.instanse == null);
			Assert.Equal(1, PlayerPrefs.GetInt("TutorialShow1", 0));
			Assert.Equal(0, Global._score.Value);	// a tutorial's matches score nothing
			// The match the tutorial points at last, (7,8) down, is the player's and reaches the stage's goal.
			Assert.Equal(BlockState.SWITCH, Drag(7, 8, Down));
			Assert.True(ManagerGame.instanse.isStageClear);
		}

		// Stage 2's tutorial (StageTutorial.Tutorial02): after the apple song it leaves the player three matches, then blanks
		// every block and deals a new board around its apples (ResetAllNormalCandy) for its scripted swap: no block stays
		// without a colour.
		[Fact]
		public void Stage2sTutorial_AfterThreeMatches_DealsEveryBlankedBlockAColour()
		{
			GameScene.Boot();
			GameScene.ChooseStage(2);
			GameScene.WriteStage("nlt2.xml", GameScene.Stage("nlt2.xml", 5, 100000, new[]
			{
				"123451234", "345123451", "552545123", "234512345", "441434512", "123451234", "335323451",
			}));
			Application.LoadLevel("Game");
			Engine.Run(600);
			StageTutorial.instanse.gameObject.SendMessage("BtnOk", null, SendMessageOptions.DontRequireReceiver);
			Engine.Run(300);
			foreach (int y in new[] { 4, 6, 8 })	// a row of three made at (1..3, y), top one first
				Assert.Equal(BlockState.SWITCH, Drag(3, y, Right));
			Engine.Run(300);
			StageTutorial.instanse.gameObject.SendMessage("BtnOk", null, SendMessageOptions.DontRequireReceiver);
			Engine.Run(600);

			Assert.Equal(0, Global._score.Value);
			Assert.Equal(BlockType.blockApple, At(3, 4).Type);
			for (int y = 2; y <= 8; y++)
				for (int x = 1; x <= 9; x++)
					Assert.NotEqual(BlockType.eNone, At(x, y).Type);
		}

		static void Tap<T>(string handler) where T : Component
		{
			UnityEngine.Object.FindObjectOfType<T>().SendMessage(handler, SendMessageOptions.DontRequireReceiver);
		}

		static void RunUntil(Func<bool> done)
		{
			for (int frame = 0; frame < 20000 && !done(); frame++)
			{
				Engine.Frame();
				if (Engine.PendingWWW > 0)
					Thread.Sleep(1);
			}
			Assert.True(done());
		}

		// The program's first run with the server stand-in, from the map's first ready window to the clear of stage 1 and
		// back: the marker walks on to stage 2 and its ready window opens.
		[Fact]
		public void AfterStage1sClear_TheMapWalksTheMarkerToStage2_AndOpensItsReadyWindow()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tutorial-" + Guid.NewGuid().ToString("N")));
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "18714");
			PlayerPrefs.SetInt("_language_", (int)CurrLang.eEng);
			Global._online = true;
			ManagerData._dataSuccess = false;
			Engine.Reset();
			GameServer.Start();
			try
			{
				Scenes.Register();
				Engine.LoadFirstScene("Logo");
				RunUntil(() => WindowChapter.instance != null);
				Tap<WindowChapter>("BtnOk");
				RunUntil(() => MenuTutorial.instanse != null);
				for (int i = 0; i < 4; i++)
				{
					Tap<MenuTutorial>("BtnOk");
					Engine.Run(150);
				}
				Assert.True(MenuTutorial.instanse == null);
				Tap<WindowReady>("BtnStart");
				RunUntil(() => StageTutorial.instanse != null);
				Engine.Run(300);
				Drag(6, 5, Right);
				Engine.Run(150);
				Drag(4, 5, Down);
				Engine.Run(300);
				Tap<StageTutorial>("BtnOk");
				Engine.Run(300);
				Drag(7, 8, Down);
				RunUntil(() => WindowClear.instance != null);
				Tap<WindowClear>("BtnNext");
				RunUntil(() => WindowReady.instance != null);

				Assert.Equal("Menu", Application.loadedLevelName);
				Assert.Equal(2, ManagerWorld._selectStage);
				Assert.Equal(1, ManagerData.Instance._myProfile._stagePos);
				Assert.Equal(ManagerWorld.instanse._listStage[1].transform.position, User.instance.transform.position);
			}
			finally
			{
				GameServer.Stop();
				Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
			}
		}
	}
}

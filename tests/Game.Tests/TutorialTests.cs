using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A new player's first stage: the tutorial on stage 1's designed board (the stand-in's nlt1.xml) as ManagerGame
	// starts it from the Tutorial prefab.
	[Collection("engine")]
	public class TutorialTests
	{
		static Block At(int x, int y) { return ManagerBlock._blockBack[y, x]._objBlock; }

		// A drag on the block at (x, y) as Pick sends it; then three seconds.
		static BlockState Drag(int x, int y, Vector2 d)
		{
			Block block = At(x, y);
			Global._touchCount = 1;
			ManagerBlock.instanse._selectBlock = block;
			UnityEngine.Object.FindObjectOfType<Pick>().gameObject.SendMessage("OnDrag", d, SendMessageOptions.DontRequireReceiver);
			ManagerBlock.instanse._selectBlock = null;
			BlockState state = block.State;
			Engine.Run(90);
			return state;
		}

		[Fact]
		public void Stage1sTutorial_TakesItsTwoSwapsOnTheDesignedBoard_ThenUnlocksTheBoardAndIsSeenOnce()
		{
			GameScene.Boot();
			ManagerWorld._selectStage = 1;
			ManagerWorld._selectStageEx = ManagerWorld._selectStageExLocal = ManagerWorld._selectStageEventStage = ManagerWorld._selectBingoChapter = -1;
			WindowBattleStage._selectStageIndex = 0;
			ManagerGameReadyItem.useItem = new bool[8];
			string file = Path.Combine(AppContext.BaseDirectory, "stubs", "GameServer", "data", "stage", "nlt1.xml");
			using (StreamReader r = new StreamReader(file))
				GameScene.WriteStage("nlt1.xml", (XMLStage)new XmlSerializer(typeof(XMLStage)).Deserialize(r));
			Application.LoadLevel("Game");
			Engine.Run(300);
			Assert.NotNull(StageTutorial.instanse);

			// Only the shown swap moves: (6,5) right. It matches, as the lesson says.
			Assert.NotEqual(BlockState.SWITCH, Drag(1, 8, new Vector2(10, 0)));
			Block first = At(6, 5);
			Assert.Equal(BlockState.SWITCH, Drag(6, 5, new Vector2(10, 0)));
			Assert.True(first == null);
			Engine.Run(150);
			// Then (4,5) down.
			Block second = At(4, 5);
			Assert.Equal(BlockState.SWITCH, Drag(4, 5, new Vector2(0, -10)));
			Assert.True(second == null);
			Engine.Run(300);

			StageTutorial.instanse.gameObject.SendMessage("BtnOk", null, SendMessageOptions.DontRequireReceiver);
			Engine.Run(300);
			Assert.True(StageTutorial.instanse == null);
			Assert.Equal(1, PlayerPrefs.GetInt("TutorialShow1", 0));
			// The board is the player's: the hint the tutorial leaves, (7,8) down, makes the next match and clears
			// the stage's goal.
			Assert.Equal(BlockState.SWITCH, Drag(7, 8, new Vector2(0, -10)));
			Assert.True(Global._score.Value >= 80, "score " + Global._score.Value);
			Assert.True(ManagerGame.instanse.isStageClear);
		}
	}
}

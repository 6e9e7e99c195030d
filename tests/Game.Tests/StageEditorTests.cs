using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The stage editor of the "GameTool" scene (ManagerTool), worked through its own GUI (OnGUI) and its ray.
	[Collection("engine")]
	public class StageEditorTests
	{
		static string Xml(XMLStage stage)
		{
			StringWriter w = new StringWriter();
			new XmlSerializer(typeof(XMLStage)).Serialize(w, stage);
			return w.ToString();
		}

		// One frame's GUI pass with a click or a keystroke armed, then the frames its requests need.
		static void Gui(Action arm)
		{
			arm();
			Engine.Frame();
			for (int i = 0; i < 200 && Engine.PendingWWW > 0; i++)
				Thread.Sleep(10);
			Engine.Run(10);
		}

		// The finger held on a cell's guide, where the tool's camera shows it, and lifted.
		static void Paint(int x, int y)
		{
			GameObject guide = ManagerTool.instanse._listGuide[y * Global.blockMaxWCount + x];
			Vector2 at = ManagerTool.instanse._currentCamera.WorldToScreenPoint(guide.transform.position);
			UICamera.Touch(guide, at, TouchPhase.Began);
			Engine.Run(6);
			UICamera.Touch(guide, at, TouchPhase.Ended);
			Engine.Run(2);
		}

		// The "GameTool" scene on the server stand-in, its tables fetched; the body gets the data folder.
		static void InTool(Action<string> body)
		{
			string dir = GameScene.Boot(), server = Global.gameServerAddress, cdn = Global.cdnAddress;
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "18716");
			GameServer.Start();
			Global.gameServerAddress = "http://127.0.0.1:18716/pokopoko/";
			Global.cdnAddress = "http://127.0.0.1:18716/cdn/";
			try
			{
				Application.LoadLevel("GameTool");
				Engine.Run(30);
				body(dir);
			}
			finally
			{
				GameServer.Stop();
				Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
				Global.gameServerAddress = server;
				Global.cdnAddress = cdn;
			}
		}

		[Fact]
		public void APaintedBoard_IsSavedUploadedAndLoadedBack_ThenPlayed()
		{
			InTool(dir =>
			{
				Assert.Equal(GameState.eEdit, ManagerGame.State);

				Gui(() => GUIInput.press = "초기화");	// reset
				Gui(() => { GUIInput.toggle = "편집1"; GUIInput.toggleOn = true; });	// the first paint tab
				Gui(() => GUIInput.press = "블록타입");	// paint a block's colour: 1 (rabbit)
				Paint(3, 5);
				Paint(4, 6);
				Assert.Equal((int)BlockType.blockRabbit, ManagerBlock.instanse._data.item[5 * Global.blockMaxWCount + 3].blockType);
				Assert.Equal(BlockType.blockRabbit, ManagerBlock._blockBack[6, 4]._objBlock.Type);
				Gui(() => { GUIInput.toggle = "홈"; GUIInput.toggleOn = true; });
				Gui(() => { GUIInput.field = 1; GUIInput.text = "tool1"; });	// the file name
				Gui(() => { GUIInput.field = 10; GUIInput.text = "17"; });	// the moves
				Gui(() => { GUIInput.field = 14; GUIInput.text = "1234"; });	// the score goal
				Gui(() => GUIInput.press = "저장");	// save, then upload
				Assert.True(File.Exists(Path.Combine(dir, "tool1.xml")));
				string saved = Xml(ManagerBlock.instanse._data);
				Assert.Equal(1234, ManagerBlock.instanse._data.collectScoreCount);

				// The CDN serves the upload back under its name.
				IEnumerator fromCdn = ManagerCdn.WWW_LoadData<XMLStage>("tool1.xml", true, false);
				while (fromCdn.MoveNext())
					while (fromCdn.Current is WWW www && !www.isDone)
						Thread.Sleep(10);
				Assert.Equal(saved, Xml((XMLStage)fromCdn.Current));

				Gui(() => GUIInput.press = "초기화");
				Assert.NotEqual(saved, Xml(ManagerBlock.instanse._data));
				Gui(() => GUIInput.press = "읽기");	// load
				Assert.Equal(saved, Xml(ManagerBlock.instanse._data));
				Assert.Equal(BlockType.blockRabbit, ManagerBlock._blockBack[5, 3]._objBlock.Type);

				Gui(() => GUIInput.press = "게임시작");	// the playtest, on the painted board
				Engine.Run(60);
				Assert.Equal(GameState.ePlay, ManagerGame.State);
				Assert.Equal(17, Global._moveCount.Value);
				Assert.Equal(BlockType.blockRabbit, ManagerBlock._blockBack[5, 3]._objBlock.Type);
				Assert.Equal(BlockType.blockRabbit, ManagerBlock._blockBack[6, 4]._objBlock.Type);
			});
		}

		[Fact]
		public void AWallOnTheRightEdge_AndAWiderBoard_KeepTheStageAsPainted()
		{
			InTool(dir =>
			{
				Gui(() => GUIInput.press = "초기화");
				int w = Global.blockMaxWCount;

				// A right wall on a cell of the last column (the edge of the tool's view: the guide the ray meets is sent
				// OnEdit as ManagerTool does): no cell to its right, the next row's first cell untouched.
				Gui(() => { GUIInput.toggle = "편집1"; GUIInput.toggleOn = true; });
				Gui(() => GUIInput.press = "방해블록");	// the side walls
				Gui(() => GUIInput.press = "방해블록");	// the next: a right wall
				ManagerBlock.instanse._data.item[5 * w + w - 1].ground = 1;
				ManagerTool.instanse._listGuide[5 * w + w - 1].GetComponent<BlockGuide>().SendMessage("OnEdit", SendMessageOptions.DontRequireReceiver);
				Assert.Equal(4, ManagerBlock.instanse._data.item[5 * w + w - 1].sideBlockType);
				Assert.Equal(0, ManagerBlock.instanse._data.item[6 * w].sideBlockType);

				// A race stage's cracks and its HP spawns outlive a wider board.
				Gui(() => { GUIInput.toggle = "홈"; GUIInput.toggleOn = true; });
				Gui(() => { GUIInput.field = 14; GUIInput.text = "1000"; });	// the score goal
				ManagerBlock.instanse.Reflesh();	// the board redrawn, as after a paint: a score stage
				Gui(() => { GUIInput.toggle = "대회"; GUIInput.toggleOn = true; });	// race mode
				ManagerBlock.instanse._data.raceCrack[4 * w + 3].raceCrack[0] = 1;
				ManagerBlock.instanse._data.hp20MaxCount = 3;
				Gui(() => { GUIInput.field = 2; GUIInput.text = "1"; });	// one column more
				Assert.Equal(w + 1, Global.blockMaxWCount);
				Assert.True(ManagerBlock.instanse._data.raceMode);
				Assert.Equal(1, ManagerBlock.instanse._data.raceCrack[4 * (w + 1) + 3].raceCrack[0]);
				Assert.Equal(3, ManagerBlock.instanse._data.hp20MaxCount);
				Gui(() => { GUIInput.field = 2; GUIInput.text = "0"; });	// the width back, for the tests after
			});
		}
	}
}

using System.IO;
using System.Threading;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 2.2: the stage editor of the "GameTool" scene (ManagerTool), its home tab's buttons sent as messages.
	[Collection("engine")]
	public class StageEditorTests
	{
		static string Xml(XMLStage stage)
		{
			StringWriter w = new StringWriter();
			new XmlSerializer(typeof(XMLStage)).Serialize(w, stage);
			return w.ToString();
		}

		[Fact]
		public void ASavedBoard_LoadsBackTheSame()
		{
			string dir = GameScene.Boot(), server = Global.gameServerAddress;
			Global.gameServerAddress = "http://127.0.0.1:9/";	// no tool server: the upload after the save fails
			try
			{
				PlayerPrefs.SetString("fileName", "tool1");
				Application.LoadLevel("GameTool");
				Engine.Run(30);
				Assert.Equal(GameState.eEdit, ManagerGame.State);
				GameObject tool = ManagerTool.instanse.gameObject;

				tool.SendMessage("InitData", null, SendMessageOptions.DontRequireReceiver);	// "초기화" (reset)
				XMLStage made = ManagerBlock.instanse._data;
				made.item[5 * Global.blockMaxWCount + 3].blockType = (int)BlockType.blockWildpig;	// what painting a cell writes
				made.item[6 * Global.blockMaxWCount + 4].ground = 0;
				made.move[0] = 17;
				made.collectScoreCount = 1234;
				tool.SendMessage("LevelSave", null, SendMessageOptions.DontRequireReceiver);	// "저장" (save)
				Assert.True(File.Exists(Path.Combine(dir, "tool1.xml")));
				string saved = Xml(made);

				tool.SendMessage("InitData", null, SendMessageOptions.DontRequireReceiver);	// "읽기" (load): reset, then load
				Assert.NotEqual(saved, Xml(ManagerBlock.instanse._data));
				tool.SendMessage("LevelLoad", null, SendMessageOptions.DontRequireReceiver);
				for (int i = 0; i < 200 && Engine.PendingWWW > 0; i++)	// the upload's refusal
					Thread.Sleep(10);
				Engine.Run(10);

				Assert.NotSame(made, ManagerBlock.instanse._data);
				Assert.Equal(saved, Xml(ManagerBlock.instanse._data));
				Assert.Equal(BlockType.blockWildpig, ManagerBlock._blockBack[5, 3]._objBlock.Type);
				Assert.False(ManagerBlock._blockBack[6, 4]._ground);
			}
			finally
			{
				Global.gameServerAddress = server;
			}
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

namespace Game.Tests
{
	// The program's scenes (example/Scenes.cs) after a short "Boot" scene that holds the boot's persistent objects
	// (Global with ManagerCommand, ManagerCaching and ManagerCdn; ManagerData; ManagerMenu).
	static class GameScene
	{
		public static void Register()
		{
			Engine.AddScene("Boot", () =>
			{
				Scenes.Persistent().GetComponent<ManagerCommand>().enabled = false;	// requests stay queued for the test to read
				Scenes.Data();
				new GameObject("ManagerMenu").AddComponent<ManagerMenu>();
			});
			Scenes.Register();
		}

		// A fresh program with an empty data folder, booted as far as the persistent objects.
		public static string Boot()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-scene-tests-" + Environment.ProcessId);
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
			Engine.Reset();
			Register();
			Engine.LoadFirstScene("Boot");
			return dir;
		}

		// A map stage chosen on the map, as the map and its ready window leave it: no extra, event, bingo or battle stage, no
		// ready item picked.
		public static void ChooseStage(int stage)
		{
			ManagerWorld._selectStage = stage;
			ManagerWorld._selectStageEx = ManagerWorld._selectStageExLocal = ManagerWorld._selectStageEventStage = ManagerWorld._selectBingoChapter = -1;
			WindowBattleStage._selectStageIndex = 0;
			ManagerGameReadyItem.useItem = new bool[8];
		}

		// A stage file as the CDN serves it: the plain XMLStage encrypted into an XMLStageSave, under the hash of its name (or
		// under `file`, as bingo and event stages are kept).
		public static void WriteStage(string fileName, XMLStage stage, string file = null)
		{
			StringWriter plain = new StringWriter();
			new XmlSerializer(typeof(XMLStage)).Serialize(plain, stage);
			byte[] key = Encoding.ASCII.GetBytes(ManagerCdn.filekey.Insert(4, fileName).Substring(0, ManagerCdn.filekey.Length));
			byte[] data = Encoding.UTF8.GetBytes(plain.ToString());
			XMLStageSave save = new XMLStageSave();
			using (Aes aes = Aes.Create())
			{
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.Zeros;
				aes.Key = key;
				aes.IV = key.Take(16).ToArray();
				save.data = Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
			}
			string dir = Path.Combine(Application.persistentDataPath, "asset");
			Directory.CreateDirectory(dir);
			using (StreamWriter w = new StreamWriter(Path.Combine(dir, (file ?? Global.GetHashfromText(fileName)) + ".xml")))
				new XmlSerializer(typeof(XMLStageSave)).Serialize(w, save);
		}

		// A board of 9 x 7 cells (columns 1-9, rows 2-8; blocks drop in at row 2), every block's colour fixed:
		// colours[y - 2][x - 1], 1-6 (BlockType.blockRabbit..blockWildpig).
		public static XMLStage Stage(string name, int moves, int target, string[] colours)
		{
			XMLStage stage = new XMLStage();
			stage._name = name;
			stage.move[0] = moves;
			stage.collectScoreCount = target;
			stage.item = new System.Collections.Generic.List<XMLBlockItem>();
			for (int y = 0; y < ManagerBlock._maxHeight; y++)
				for (int x = 0; x < ManagerBlock._maxWidth; x++)
				{
					XMLBlockItem item = new XMLBlockItem();
					bool ground = x > 0 && x < 10 && y > 1 && y < 9;
					item.ground = ground ? 1 : 0;
					item.start = y == 2 && ground ? 1 : 0;
					if (ground)
						item.blockType = colours[y - 2][x - 1] - '0';
					stage.item.Add(item);
				}
			return stage;
		}
	}
}

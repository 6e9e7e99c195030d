using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Battle mode: ManagerGame.Update decides the stage (ManagerGame.cs:1222-1245) from the units ManagerBattle
	// made; AnimalCdn gives the animals' life, power and skill values.
	[Collection("engine")]
	public class BattleTests
	{
		// A board without a match (block colours 1-6), so nothing moves before the test does.
		internal static readonly string[] Board = { "123451234", "345123451", "512345123", "234512345", "451234512", "123451234", "345123451" };

		static Protocol_AnimalCdn_ Animal(int ano, int hp) { return new Protocol_AnimalCdn_ { ano = ano, hp = hp, sc = 10, cr = 3 }; }

		// Tower 1, stage 5 of 6 (the player's latest), a two-stage battle file, played from the Game scene's own start
		// (CoGameStart: the stage file, ManagerBattle.ReadyUnit and MakeEnemy) until input opens.
		static void StartBattle(string[] board = null)
		{
			GameScene.Boot();
			ManagerCdn cdn = ManagerCdn.instanse;
			cdn._animals = new Protocol_AnimalCdn { data = new List<Protocol_AnimalCdn_> { Animal(1, 100), Animal(2, 50), Animal(999, 10) } };
			cdn._enemies = new Protocol_EnemyCdn { data = new List<Protocol_EnemyCdn_> { new Protocol_EnemyCdn_ { inx = 1, li = 30, po = 5, at = 3 } } };
			cdn._stageBattleList = new List<BattleCdn> { new BattleCdn { data = new List<Protocol_BattleCdn_>() } };
			for (int i = 1; i <= 6; i++)
				cdn._stageBattleList[0].data.Add(new Protocol_BattleCdn_ { stage = 1000 + i });
			ManagerData data = MonoSingleton<ManagerData>.Instance;
			data._protoUser.slot1 = 1;
			data._protoUser.slot2 = 2;
			data._protoUser.slot3 = 0;	// an empty slot fights with the default animal 999
			data._battleStageData.Add(new Protocol_BattleStage_ { sta = 1005 });
			ManagerWorld._selectStage = ManagerWorld._selectStageEventStage = ManagerWorld._selectStageEx = -1;	// BtnBattle
			ManagerWorld._selectBingoChapter = ManagerWorld._selectBingoStage = -1;	// ItemBattleStage
			WindowBattleStage._selectTower = 0;
			WindowBattleStage._selectStageIndex = 5;
			XMLStage stage = GameScene.Stage("blt1005.xml", 20, 0, board ?? Board);
			stage.battleModeOn = true;
			stage.battleStage = new List<XMLBattleStage> { new XMLBattleStage(), new XMLBattleStage() };
			GameScene.WriteStage("blt1005.xml", stage);
			Application.LoadLevel("Game");
			Engine.Run(2);	// loaded at the end of a frame, started in the next
			for (int f = 0; f < 300 && ManagerGame.State != GameState.ePlay; f++)
				Engine.Frame();
			Assert.Equal(GameState.ePlay, ManagerGame.State);
		}

		static void Kill(UnitEnemy enemy)
		{
			enemy.ActionDamage(enemy._life);
			enemy.ActionDead();
			Engine.Run(30);
		}

		[Fact]
		public void Battle_IsLost_OnlyWhenEveryAnimalsLifeIsGone()
		{
			StartBattle();
			List<UnitAnimal> units = ManagerBattle.instance._blockList;
			Assert.Equal(new[] { 100, 50, 10 }, units.ConvertAll(u => u._life).ToArray());

			units[0].ActionDamage(1000);
			units[1].ActionDamage(1000);
			Engine.Run(5);
			Assert.Equal(GameState.ePlay, ManagerGame.State);

			units[2].ActionDamage(1000);
			Engine.Run(5);
			Assert.Equal(GameState.eGameOver, ManagerGame.State);
			Assert.False(ManagerGame.instanse.stageClear);
		}

		[Fact]
		public void Battle_IsWon_WhenTheLastStagesEnemiesAreGone_AndTheClearIsSent()
		{
			StartBattle();
			Assert.Equal(30, Assert.Single(ManagerBattle.instance._enemyList)._life);

			Kill(ManagerBattle.instance._enemyList[0]);
			Assert.Empty(ManagerBattle.instance._enemyList);
			Assert.False(ManagerGame.instanse.stageClear);	// stage 1 of 2: the boss comes next
			Assert.True(ManagerCommand.instanse.CanCommand());

			ManagerBattle.instance.NextStage();
			Engine.Run(70);	// CoNextStageBoss: 2 s
			Assert.Equal(1, ManagerBattle.instance._stage);
			Kill(ManagerBattle.instance._enemyList[0]);

			Assert.True(ManagerGame.instanse.stageClear);
			Assert.False(ManagerCommand.instanse.CanCommand());	// battleGameClear.php is queued
			Assert.Equal(new[] { 1005, 1006 }, MonoSingleton<ManagerData>.Instance._battleStageData.ConvertAll(s => s.sta).ToArray());
		}

		// A match of the first slot's colour (rabbits) sends its blocks to that animal as stones, which it fires at the
		// enemy when the turn's event runs: the block (6,4) dragged left completes rabbits at (5,3)-(5,5).
		[Fact]
		public void AMatchOfAnAnimalsColour_IsFiredAtTheEnemy()
		{
			StartBattle(new[] { "123451234", "345113451", "512341123", "234512345", "451234512", "113451234", "341123451" });
			UnitEnemy enemy = ManagerBattle.instance._enemyList[0];

			Assert.Equal(BlockState.SWITCH, PlayStageTests.Drag(6, 4, new Vector2(-10, 0)));
			Engine.Run(150);

			Assert.Equal(30 - 3 * ManagerBattle.instance._blockList[0].GetPower(), enemy._life);
		}

		// Life: the base hp at level 1 (level 0 counts as 1), rising along a slowing curve to twice the base after bahp
		// more levels (CDN), then one point a level. Power: each star adds baa (CDN) of the base. Skill: pr's digits.
		[Fact]
		public void AnimalValues_FollowTheirLevelAndStarRules()
		{
			Engine.Reset();
			ManagerCdn cdn = new GameObject("Global").AddComponent<ManagerCdn>();
			Protocol_AnimalCdn_ animal = new Protocol_AnimalCdn_ { ano = 7, hp = 100, sc = 50, pr = 3050701 };
			Func<int, int> life = level => { animal._dataUpgrade = level; return animal.GetLife(); };

			Assert.Equal(100, life(0));
			Assert.Equal(100, life(1));
			Assert.True(life(2) - life(1) > life(11) - life(10) && life(11) - life(10) > 0);
			Assert.Equal(200, life(21));
			Assert.Equal(205, life(26));
			cdn._cdnData.bahp = 10;
			Assert.Equal(200, life(11));

			Assert.Equal(50, animal.GetPower());
			animal._dataStar = 3;
			Assert.Equal(80, animal.GetPower());

			Assert.Equal(AnimalSkill.HEAL, animal.GetSkillType());
			Assert.Equal(7, animal.GetSkillCount());
			Assert.Equal(5 + 3, animal.GetSkillValue(AnimalSkill.HEAL, 3));	// healing adds the stars
			Assert.Equal(5, animal.GetSkillValue(AnimalSkill.BONUS_CRACK, 3));
		}

		// A tower that gained stages on the CDN after the player cleared all it had: the towers are built, the play tower's
		// first unrecorded stage the one to play.
		[Fact]
		public void ATowerWithStagesPastTheClearRecords_IsBuilt()
		{
			GameScene.Boot();
			Global._online = false;
			ManagerCdn.instanse._stageBattleList = new List<BattleCdn> { new BattleCdn { data = new List<Protocol_BattleCdn_>() } };
			for (int i = 1; i <= 6; i++)
				ManagerCdn.instanse._stageBattleList[0].data.Add(new Protocol_BattleCdn_ { stage = 1000 + i });
			for (int i = 1; i <= 3; i++)
				MonoSingleton<ManagerData>.Instance._battleStageData.Add(new Protocol_BattleStage_ { sta = 1000 + i, ccnt = 1 });
			bool wing = ManagerMenu.showWingUI;
			ManagerMenu.showWingUI = true;	// no map here: the wing counts as out, so ShowWing asks the map for no music
			try
			{
				ManagerMenu.instance.OpenWindow("WindowBattleStage");
				Engine.Run(5);

				ItemBattleTower tower = Assert.Single(WindowBattleStage._instance._listBattleTower);
				Assert.Equal(BattleStageState.ePlay, tower._state);
			}
			finally
			{
				ManagerMenu.showWingUI = wing;
			}
		}

		static void RunUntil(Func<bool> done)
		{
			for (int f = 0; f < 5000 && !done(); f++)
			{
				Engine.Frame();
				Thread.Sleep(1);
			}
			Assert.True(done());
		}

		// From the map with the game-server stand-in (as the start runs it): a player past the gate (stage 40, the map's
		// profile and battle tutorials seen) boots with battle on and its tables, the vegetable table cached under the key
		// the next boot reads; the battle button opens the towers, the first stage its ready window, and the start spends a
		// battle's wings and plays the stage.
		[Fact]
		public void FromTheMap_APlayerPastTheGate_StartsATowersFirstStage()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-battle-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "18459");
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "game-server.json"), "{\"" + ZaldaTraBehavior.LocalMid + "\":{\"name\":\"Player\",\"stage\":40,\"isProfilePopupView\":1}}");
			PlayerPrefs.SetInt("_language_", (int)CurrLang.eEng);
			PlayerPrefs.SetInt("btlStartWorld", 1);	// the map's battle tutorial was seen
			BootTests.FreshStatics();
			StageItem.endStageLoad = true;	// the map's statics as a new process has them
			GameServer.Start();
			try
			{
				BootTests.Boot();
				ManagerData data = MonoSingleton<ManagerData>.Instance;
				Assert.True(Global.EnableBattle());
				Assert.Equal(1, data._protoUser.ani[0].ano);
				Assert.Equal(JsonFx.Json.JsonWriter.Serialize(data.animalUpgradeTables), JsonFx.Json.JsonWriter.Serialize(JsonFx.Json.JsonReader.Deserialize<ProtocolAnimalUpgradeTables>(SaveManager.GetString("CommandDelegateGetAnimalVegetTable"))));
				// The login's notices and the ranking, each closed as the player closes it, until the map takes taps.
				for (int i = 0; i < 10 && !(ManagerWorld._endStart && !User._playStart); i++)
				{
					RunUntil(() => WindowBase._windowList.Count > 0 || ManagerWorld._endStart && !User._playStart);
					if (WindowBase._windowList.Count > 0)
						WindowBase._windowList[WindowBase._windowList.Count - 1].SendMessage("BtnClose", SendMessageOptions.DontRequireReceiver);
					Engine.Run(30);
				}

				Global.InitClickTime();	// the buttons' one-second guard on this run's clock (a new process's starts at 0)
				Engine.Run(31);
				ManagerWorld.instanse.SendMessage("BtnBattle", SendMessageOptions.DontRequireReceiver);
				RunUntil(() => WindowBattleStage._instance != null && UnityEngine.Object.FindObjectOfType<ItemBattleStage>() != null);
				Assert.Equal(ManagerCdn.instanse._stageBattleList[0].data.Count, WindowBattleStage._instance._listBattleStage.Count);
				UnityEngine.Object.FindObjectOfType<ItemBattleStage>().SendMessage("BtnReady", SendMessageOptions.DontRequireReceiver);
				RunUntil(() => WindowReadyRace.instance != null);
				Assert.Equal(1001, (WindowBattleStage._selectTower + 1) * 1000 + WindowBattleStage._selectStageIndex);

				int wings = data._protoUser.wing;
				Engine.Run(30);
				WindowReadyRace.instance.SendMessage("BtnStart", SendMessageOptions.DontRequireReceiver);
				RunUntil(() => Application.loadedLevelName == "Game" && ManagerBlock.instanse != null && ManagerBlock._clearType == GameClearType.BATTLE_MODE);
				Assert.Equal(wings - Global.GetNeedWingValue(), data._protoUser.wing);
			}
			finally
			{
				GameServer.Stop();
				Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
				BootTests.FreshStatics();
			}
		}
	}
}

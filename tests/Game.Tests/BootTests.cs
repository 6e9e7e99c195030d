using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The boot of example/Program.cs: the first scene, the title screen, ManagerData's load from the
	// sign-in and game-server stand-ins, on to Intro or Menu; and the offline boot from the caches of an online run.
	[Collection("engine")]
	public class BootTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "game-boot-" + Guid.NewGuid().ToString("N"));

		public BootTests()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "18437");
			PlayerPrefs.SetInt("_language_", (int)CurrLang.eEng);	// chosen on an earlier run: no language window
			FreshStatics();
		}

		public void Dispose()
		{
			GameServer.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
			FreshStatics();
		}

		// The boot's statics as a new process has them. A second boot needs none of this (Global.Awake and
		// ManagerData.Awake/Start set them again), but tests whose ManagerData never starts read Global._online.
		internal static void FreshStatics()
		{
			Global._online = true;
			Global._firstLogin = false;
			ManagerData._dataSuccess = false;
		}

		// One run of the program: Engine.Reset ends the last one. The local-mode notice is tapped away. True when it
		// was shown.
		internal static bool Boot()
		{
			Engine.Reset();
			Scenes.Register();
			Engine.LoadFirstScene("Logo");
			bool localMode = false;
			for (int frame = 0; frame < 20000 && !(ManagerData._dataSuccess && Application.loadedLevelName != "Load" && Application.loadedLevelName != "Logo"); frame++)
			{
				Engine.Frame();
				if (WindowAlramLocalMode.instance != null)
				{
					localMode = true;
					WindowAlramLocalMode.instance.SendMessage("BtnOk", SendMessageOptions.DontRequireReceiver);
				}
				if (Engine.PendingWWW > 0)
					Thread.Sleep(1);
			}
			return localMode;
		}

		static ManagerData Data { get { return MonoSingleton<ManagerData>.Instance; } }

		[Fact]
		public void FirstBoot_JoinsTheServerAndGoesToIntro_TheNextLogsInToMenu()
		{
			GameServer.Start();
			Assert.False(Boot());
			Assert.True(ManagerData._dataSuccess);
			Assert.Equal("Intro", Application.loadedLevelName);
			Assert.True(Global._online);
			Assert.True(Global._firstLogin);
			Assert.Equal(ZaldaTraBehavior.LocalMid, Data._myProfile._mid);
			Assert.Contains(ZaldaTraBehavior.LocalMid, File.ReadAllText(Path.Combine(dir, "game-server.json")));
			Assert.True(ManagerCdn.instanse._stages.stageList.Count > 0);

			Assert.False(Boot());
			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.True(Global._online);
			Assert.False(Global._firstLogin);
			Assert.Equal(3, Data.eventStageExpInfos.Count);	// the event stages' treasures, asked for beside their list
		}

		// The server's player (its store, as an earlier run left it) is on stage 3.
		void KnownPlayer()
		{
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "game-server.json"), "{\"" + ZaldaTraBehavior.LocalMid + "\":{\"name\":\"Player\",\"stage\":3}}");
			GameServer.Start();
		}

		[Fact]
		public void Offline_WithTheServerDown_LoadsTheCachesOfTheLastOnlineRun()
		{
			KnownPlayer();
			Boot();
			Assert.Equal(3, Data._myProfile._stagePos);
			int stages = ManagerCdn.instanse._stages.stageList.Count;
			Assert.Equal(1, FixSaveManager.GetInt("offlineMode", 0));	// cdn[0].offl, left at its default by the server

			GameServer.Stop();
			Assert.True(Boot());
			Assert.True(ManagerData._dataSuccess);
			Assert.False(Global._online);
			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.Equal(ZaldaTraBehavior.LocalMid, Data._myProfile._mid);
			Assert.Equal(3, Data._myProfile._stagePos);
			Assert.Equal(stages, ManagerCdn.instanse._stages.stageList.Count);
		}

		// Offline play needs the saved offline mode: without it a boot with the server down stays online and loads nothing.
		[Fact]
		public void Offline_NotAllowedByTheServer_DoesNotStartOffline()
		{
			KnownPlayer();
			Boot();
			FixSaveManager.SetInt("offlineMode", 0);

			GameServer.Stop();
			Assert.False(Boot());
			Assert.True(Global._online);
			Assert.False(ManagerData._dataSuccess);
		}
	}
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The language choice: WindowSelectLanguage stores it in PlayerPrefs "_language_" and
	// Global.ReLoadText reads that language's table, Resources/string{J,Ta,Th,K,E}.txt, indexed by EString.
	[Collection("engine")]
	public class LanguageTests : IDisposable
	{
		readonly string shipped = AppContext.BaseDirectory;

		// The shipped tables are one file five times over (the key names), so the program's Resources are read from a
		// copy in which every entry starts with its file's name: a text tells which file it came from.
		public LanguageTests()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-language-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "Resources"));
			foreach (string file in Directory.GetFiles(Path.Combine(shipped, "Resources"), "string*.txt"))
				File.WriteAllText(Path.Combine(dir, "Resources", Path.GetFileName(file)),
					File.ReadAllText(file).Replace("T=\"", "T=\"" + Path.GetFileNameWithoutExtension(file) + ":"));
			AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", dir);
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(dir, "data"));
			Engine.Reset();
			Scenes.Register();
		}

		public void Dispose()
		{
			AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", shipped);
			Engine.Reset();
		}

		static string Title { get { return Global._instanse.GetString(EString.eLanguage_Title); } }

		static void Tap(Component target, string handler)
		{
			target.gameObject.SendMessage(handler, null, SendMessageOptions.DontRequireReceiver);
			Engine.Frame();
		}

		// First start: the logo screen asks (the device's language, English, is marked), the choice is stored, its table
		// loaded, and the game goes on to the title screen without a reboot.
		[Fact]
		public void FirstStart_TheChoiceIsStoredAndItsTableLoaded()
		{
			Engine.LoadFirstScene("Logo");
			Engine.Run(60);
			WindowSelectLanguage window = WindowSelectLanguage.instance;
			Assert.NotNull(window);
			Assert.Equal(CurrLang.eEng, window._selectLang);
			Assert.Equal("stringE:eLanguage_Title", Title);

			Tap(window, "BtnSetJp");
			Tap(window, "BtnSelectLang");
			Assert.Equal((int)CurrLang.eJapan, PlayerPrefs.GetInt("_language_", -1));
			Assert.Equal(CurrLang.eJapan, Global.systemLanguage);
			Assert.Equal("stringJ:eLanguage_Title", Title);
			Engine.Run(30);	// the window closes, then the logo screen goes on
			Assert.Equal("Load", Application.loadedLevelName);
		}

		// From the options (a later run, past the logo screen): the choice is asked about first, and only a yes stores
		// it, loads its table and reboots to the title screen.
		[Fact]
		public void FromTheOptions_TheChoiceWaitsForAYes_ThenReboots()
		{
			PlayerPrefs.SetInt("_language_", (int)CurrLang.eEng);
			Engine.LoadFirstScene("Logo");
			Application.LoadLevel("Empty");
			Engine.Run(20);
			ManagerMenu.instance.OpenWindow("WindowSelectLanguage");	// as WindowOption.BtnLanguage
			Engine.Frame();
			WindowSelectLanguage window = WindowSelectLanguage.instance;

			Tap(window, "BtnSetTa");
			Tap(window, "BtnSelectLang");
			Assert.NotNull(WindowMessage.instance);
			Assert.Equal((int)CurrLang.eEng, PlayerPrefs.GetInt("_language_", -1));
			Assert.Equal("stringE:eLanguage_Title", Title);

			Tap(WindowMessage.instance, "BtnOk");
			Assert.Equal((int)CurrLang.eTaiwan, PlayerPrefs.GetInt("_language_", -1));
			Assert.Equal("stringTa:eLanguage_Title", Title);
			Assert.Equal("Load", Application.loadedLevelName);
		}

		// The stored choice is read at the next start; a stored Korean is read as English (Global.Awake).
		[Theory]
		[InlineData(CurrLang.eTaiwan, CurrLang.eTaiwan, "stringTa")]
		[InlineData(CurrLang.eKorean, CurrLang.eEng, "stringE")]
		public void NextStart_ReadsTheStoredChoice(CurrLang stored, CurrLang used, string table)
		{
			PlayerPrefs.SetInt("_language_", (int)stored);
			Engine.LoadFirstScene("Logo");
			Engine.Frame();
			Assert.Equal(used, Global.systemLanguage);
			Assert.Equal(table + ":eLanguage_Title", Title);
		}
	}
}

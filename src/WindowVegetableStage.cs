/*
 * Shows the vegetable bonus stage window. Start fills in the labels, the subtitle texture, the
 * event sign and the start button from ManagerData and the localized string table. It then makes
 * sure the stage XML for the current version is on disk: it reads the file from the local asset
 * folder, and downloads it from the CDN address when that read fails or the file cannot be parsed.
 * A countdown coroutine refreshes the remaining-time label every 0.1 seconds while the window
 * exists. Pressing start sends vegetableStageStart.php. A successful reply stores the next play
 * time, sets the bonus stage type to VEGETABLE and spawns the loading object for the Game scene.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

public class WindowVegetableStage : WindowBase
{
	private const string RESORCES_PATH = "Event/VegetableStage/";

	private const string SUBTITLE_MESSAGE_EN = "vegetablestage_text1_en";

	private const string SUBTITLE_MESSAGE_JP = "vegetablestage_text1_ja";

	private const string EVENT_TEXT = "200%UP!";

	private const string ENABLE_BUTTON_BG_SPRITE_NAME = "butTile1";

	private const string DISABLE_BUTTON_BG_SPRITE_NAME = "BT_big_gray";

	private const string VEGETABLE_STAGE_PATH = "vegetableStage/";

	private const string COMMAND_VEGETABLE_STAGE_START = "vegetableStageStart.php";

	[SerializeField]
	private UILabel titleText;

	[SerializeField]
	private UITexture subTitleTexture;

	[SerializeField]
	private UILabel messageText;

	[SerializeField]
	private UILabel buttonText;

	[SerializeField]
	private UISprite buttonBG;

	[SerializeField]
	private GameObject startButton;

	[SerializeField]
	private GameObject vegetableEventSign;

	[SerializeField]
	private UILabel vegetableEventText;

	[SerializeField]
	private UILabel limitTime;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code can reach the open window or see that
	/// none is open.
	/// </summary>
	public static WindowVegetableStage main = null;

	private void Awake()
	{
		base.Awake();
		WindowVegetableStage.main = this;
	}

	/// <summary>
	/// Runs as a coroutine. Init runs before the first yield, so the window is filled in while the
	/// stage file is still being checked or downloaded.
	/// </summary>
	private IEnumerator Start()
	{
		base.Start();
		this.Init();
		// The network indicator added here is removed at the end, or just before the exception
		// when the download fails.
		NetworkBony.AddNetworkBony(0f);
		// Each version gets its own file name, so a version of 3 gives veg-3.xml.
		string stageFileName = "veg-" + MonoSingleton<ManagerData>.Instance.GetVegetableStageVersion();
		bool loadFromWWW = false;
		string localPath = Global.localPath + "asset/" + stageFileName + ".xml";
		WWW www = new WWW(localPath);
		yield return www;
		// A local file that is missing shows up as a WWW error and goes straight to the download.
		if (www.error == null)
		{
			try
			{
				int mapSize = www.bytes.Length;
				// A file of 1024 bytes or less is not parsed, not deleted and does not trigger a
				// download. Only larger files go through the parse check.
				if (mapSize > 1024)
				{
					StringReader reader = new StringReader(www.text);
					XmlSerializer serializer = new XmlSerializer(typeof(XMLStageSave));
					// If deserialization throws, the catch below deletes the cached file under
					// persistentDataPath and falls through to the download.
					XMLStageSave stageData = serializer.Deserialize(reader) as XMLStageSave;
				}
			}
			catch
			{
				string stagePath = Application.persistentDataPath + "/asset/" + stageFileName + ".xml";
				File.Delete(stagePath);
				loadFromWWW = true;
			}
		}
		else
		{
			loadFromWWW = true;
		}
		if (loadFromWWW)
		{
			// Downloads from the CDN's vegetableStage folder under the same file name that the
			// local check used.
			string loadFilePath = Global.cdnAddress + "vegetableStage/" + stageFileName + ".xml";
			www = new WWW(loadFilePath);
			yield return www;
			if (www.error == null)
			{
				// An empty body is skipped without error, so nothing is written and the window
				// carries on.
				if (www.text.Length > 0)
				{
					try
					{
						int mapSize = www.bytes.Length;
						// Only replies over 1024 bytes are saved to persistentDataPath/asset.
						// Smaller ones are dropped.
						if (mapSize > 1024)
						{
							// The downloaded text is encoded again as UTF-8 before writing, so the
							// file holds the decoded text rather than the raw response bytes.
							byte[] arrInput = Encoding.UTF8.GetBytes(www.text);
							FileStream fs;
							// FileMode.Create replaces any existing file of the same name.
							fs = new FileStream(Application.persistentDataPath + "/asset/" + stageFileName + ".xml", FileMode.Create);
							fs.Seek(0L, SeekOrigin.Begin);
							fs.Write(arrInput, 0, arrInput.Length);
							fs.Close();
							www.Dispose();
						}
					}
					catch
					{
						// If writing fails, the file is deleted so a partial copy is not left
						// behind, and ManagerCommand.ReBoot is called.
						string stagePath = Application.persistentDataPath + "/asset/" + stageFileName + ".xml";
						File.Delete(stagePath);
						ManagerCommand.ReBoot();
					}
				}
			}
			else
			{
				// A failed download clears the network indicator here, since the throw out of the
				// coroutine skips RemoveNetworkBony below.
				NetworkBony.RemoveNetworkBony();
				throw new Exception();
			}
		}
		// Reached after a successful local check, a saved download or a skipped one.
		NetworkBony.RemoveNetworkBony();
		yield return null;
	}

	private void Init()
	{
		this.InitSelectStageData();
		this.SetTitle();
		this.SetMessage();
		this.SetButtonText();
		this.SetSubTitleTexture();
		this.SetLimitTimeText();
		this.EnableEvent(MonoSingleton<ManagerData>.Instance.IsVegetableStageEvent());
		this.EnableButton(MonoSingleton<ManagerData>.Instance.CanPlayVegetableStage());
	}

	private void InitSelectStageData()
	{
		// Every world stage selection index is reset to -1 before this window is used.
		ManagerWorld._selectStageEventStage = -1;
		ManagerWorld._selectStage = -1;
		ManagerWorld._selectStageEx = -1;
		ManagerWorld._selectBattleStage = -1;
		ManagerWorld._selectBingoChapter = -1;
		ManagerWorld._selectBingoStage = -1;
	}

	private void SetLimitTimeText()
	{
		base.StartCoroutine(this.SetLimitTimeTextRoutine());
	}

	private IEnumerator SetLimitTimeTextRoutine()
	{
		// Loops for as long as the coroutine runs; Unity stops it when the window object is
		// destroyed.
		while (true)
		{
			int lefTime = Global.LeftTime(ManagerCdn.instanse._cdnData.vegetable_ets);
			// A negative remaining time is clamped to 0, so the label shows zero once the end time
			// has passed.
			if (lefTime <= 0)
			{
				lefTime = 0;
			}
			this.limitTime.text = Global._instanse.GetString(EString.eLeftTime) + " : " + TimeHelper.GetDate(lefTime, true);
			yield return new WaitForSeconds(0.1f);
		}
	}

	private void EnableEvent(bool isEnable)
	{
		this.vegetableEventSign.gameObject.SetActive(isEnable);
		if (isEnable)
		{
			this.vegetableEventText.text = "200%UP!";
		}
	}

	public void SetTitle()
	{
		this.titleText.text = Global._instanse.GetString(EString.WINDOW_VEGETABLE_STAGE_TITLE);
	}

	public void SetMessage()
	{
		this.messageText.text = Global._instanse.GetString(EString.WINDOW_VEGETABLE_STAGE_MESSAGE);
	}

	public void SetButtonText()
	{
		this.buttonText.text = Global._instanse.GetString(EString.Btn_Start);
	}

	public void EnableButton(bool isEnable)
	{
		// Turning off the collider blocks taps. The loop animation and the gray sprite show the
		// same state.
		this.startButton.GetComponent<BoxCollider>().enabled = isEnable;
		this.startButton.GetComponent<UIPokoButton>().loopAnimation = isEnable;
		if (isEnable)
		{
			this.buttonBG.spriteName = "butTile1";
		}
		else
		{
			this.buttonBG.spriteName = "BT_big_gray";
		}
	}

	public void SetSubTitleTexture()
	{
		if (Global.systemLanguage == CurrLang.eJapan)
		{
			this.subTitleTexture.mainTexture = (Resources.Load("Event/VegetableStage/vegetablestage_text1_ja") as Texture);
		}
		else
		{
			this.subTitleTexture.mainTexture = (Resources.Load("Event/VegetableStage/vegetablestage_text1_en") as Texture);
		}
		// Sizes the widget to the loaded texture, which differs between the Japanese and English
		// versions.
		this.subTitleTexture.MakePixelPerfect();
	}

	private void OnDestroy()
	{
		WindowVegetableStage.main = null;
	}

	private void OnLevelWasLoaded(int level)
	{
		// A scene change passes true to DestroyWindow, while the close button passes false.
		ManagerMenu.instance.DestroyWindow(this, true);
	}

	public void OnCloseButton()
	{
		ManagerMenu.instance.DestroyWindow(this, false);
	}

	public void OnStartButton()
	{
		string in_add = string.Empty;
		ManagerCommand.instanse.AddCommend("vegetableStageStart.php", in_add, new CommandDelegate(this.CommandDelegateVegetableStartStart), 0.5f);
	}

	private void CommandDelegateVegetableStartStart(int inResult, string inData, int inCaching)
	{
		// Any result other than 1 is ignored and the window stays open.
		if (inResult == 1)
		{
			ProtocolStartVegetableStage protocolStartVegetableStage = JsonFx.Json.JsonReader.Deserialize<ProtocolStartVegetableStage>(inData);
			MonoSingleton<ManagerData>.Instance._protoUser.vegetableStage.nextPlayTime = protocolStartVegetableStage.nextPlayTime;
			MonoSingleton<VegetableStageManager>.Instance.ResetGetVegetableData();
			ManagerGame.bonusStageType = ManagerGame.BonusStageType.VEGETABLE;
			Loading._loadScreenName = "Game";
			// Loading._loadScreenName is set to Game before the loading object is spawned.
			UnityEngine.Object.Instantiate<GameObject>(Global._instanse._spineLoading);
		}
	}

	private void Update()
	{
		if (this.vegetableEventSign.gameObject.activeSelf)
		{
			// The x scale swings between 0.98 and 1.02, and y is 2 minus x. For example, x = 1.02
			// gives y = 0.98, so the sign squashes while the two always sum to 2.
			float num = 1f + Mathf.Sin(Time.time * 5f) * 0.02f;
			this.vegetableEventSign.gameObject.transform.localScale = new Vector3(num, 2f - num, 1f);
		}
	}
}

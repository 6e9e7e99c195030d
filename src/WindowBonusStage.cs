/*
 * Shows the start popup for a bonus stage of the selected stage. Start resets ready-item choices
 * and loads the stage's XML, trying a local asset first and a bundled resource second, to show its
 * time limit. It locks the start button while the stage's _missionTs still has time left. BtnStart
 * sends one bonusGameStart.php request. On a success reply the stage's _missionTs is pushed
 * forward, the bonus type is set to CHERRY and the Game scene loads.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using JsonFx.Json;
using UnityEngine;

public class WindowBonusStage : WindowBase
{
	private const string ENABLE_BUTTON_BG_SPRITE_NAME = "butTile1";

	private const string DISABLE_BUTTON_BG_SPRITE_NAME = "BT_big_gray";

	[NonSerialized]
	public Transform _transform;

	public UITexture _textureInfo;

	public UITexture _textInfoMessage;

	public PokoButton _butStart;

	public UISprite _bgStart;

	public UILabel _butText;

	public UILabel _textTitle;

	public UILabel _textMessage;

	[NonSerialized]
	public StageItem _selectStage;

	private bool _wait;

	private bool _btnStart;

	public static WindowBonusStage instance;

	public WindowBonusStage()
	{
	}

	private void Awake()
	{
		base.Awake();
		instance = this;
		_transform = base.transform;
	}

	private IEnumerator Start()
	{
		// Clears both used and tentative ready items so none carry into the bonus game;
		// tempUseItem must be at least as long as useItem.
		for (int i = 0; i < ManagerGameReadyItem.useItem.Length; i++)
		{
			ManagerGameReadyItem.useItem[i] = false;
			ManagerGameReadyItem.tempUseItem[i] = false;
		}
		ManagerWorld._selectBingoChapter = -1;
		ManagerWorld._selectBingoStage = -1;
		base.Start();
		// For stage 3, extra 2 the name is nlt3-2, which is hashed together with .xml into the
		// file name used below.
		string stageName = "nlt" + ManagerWorld._selectStage.ToString() + "-" + ManagerWorld._selectStageEx.ToString();
		stageName = Global.GetHashfromText(stageName + ".xml");
		XMLStageSave stageData = null;
		string localPath = Global.localPath + "/asset/" + stageName + ".xml";
		WWW www = new WWW(localPath);
		yield return www;
		// WWW reports a missing or unreadable local file through error, and then the copy under
		// Resources/Stage is read instead.
		if (www.error == null)
		{
			StringReader reader = new StringReader(www.text);
			XmlSerializer serializer = new XmlSerializer(typeof(XMLStageSave));
			stageData = serializer.Deserialize(reader) as XMLStageSave;
		}
		else
		{
			stageName = "Stage/" + stageName;
			TextAsset xmlTextAsset = (TextAsset)Resources.Load(stageName, typeof(TextAsset));
			StringReader reader = new StringReader(xmlTextAsset.text);
			XmlSerializer serializer = new XmlSerializer(typeof(XMLStageSave));
			stageData = serializer.Deserialize(reader) as XMLStageSave;
		}
		_butText.text = Global._instanse.GetString(EString.Btn_Start);
		_textTitle.text = Global._instanse.GetString(EString.BonusStage_Title);
		// stageData must be non-null here; its time limit replaces the [0] token in the message.
		_textMessage.text = Global._instanse.GetString(EString.BonusStage_Message).Replace("[0]", stageData.limitTime.ToString());
		// _selectStage must be set before Start runs; a positive remaining time greys the button
		// out and disables its collider.
		int leftTime = Global.LeftTime(_selectStage.info._missionTs);
		if (leftTime > 0)
		{
			_wait = true;
			_butStart.GetComponent<Collider>().enabled = false;
			_bgStart.spriteName = DISABLE_BUTTON_BG_SPRITE_NAME;
			_butStart.GetComponent<PokoButton>().bLoopAnimation = false;
		}
		else
		{
			_butStart.GetComponent<Collider>().enabled = true;
			_bgStart.spriteName = ENABLE_BUTTON_BG_SPRITE_NAME;
			_butStart.GetComponent<PokoButton>().bLoopAnimation = true;
		}
		// Japanese uses a larger, tighter title and places the info image 3 units left of the
		// other languages.
		if (Global.systemLanguage == CurrLang.eJapan)
		{
			_textTitle.fontSize = 70;
			_textTitle.spacingX = -2;
			_butText.spacingX = 0;
			_butText.fontSize = 75;
			_textInfoMessage.mainTexture = (Resources.Load("Text/Jp/bonusstage_starttext") as Texture);
			_textInfoMessage.MakePixelPerfect();
			_textInfoMessage.transform.localPosition = new Vector3(4f, 217f, 0f);
		}
		else if (Global.systemLanguage == CurrLang.eKorean)
		{
			_textTitle.fontSize = 65;
			_textTitle.spacingX = 2;
			_butText.spacingX = 3;
			_butText.fontSize = 75;
			_textInfoMessage.mainTexture = (Resources.Load("Text/Kr/bonusstage_starttext") as Texture);
			_textInfoMessage.MakePixelPerfect();
			_textInfoMessage.transform.localPosition = new Vector3(7f, 217f, 0f);
		}
		else
		{
			_textTitle.fontSize = 65;
			_textTitle.spacingX = 2;
			_butText.spacingX = 3;
			_butText.fontSize = 75;
			_textInfoMessage.mainTexture = (Resources.Load("Text/En/bonusstage_starttext") as Texture);
			_textInfoMessage.MakePixelPerfect();
			_textInfoMessage.transform.localPosition = new Vector3(7f, 217f, 0f);
		}
	}

	private new void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true, null);
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void BtnStart()
	{
		// _wait blocks starting while the lock holds, even if a click reaches here.
		if (_wait)
		{
			return;
		}
		// _btnStart is never cleared here, so repeat clicks send no further requests from this
		// window.
		if (!_btnStart)
		{
			_btnStart = true;
			string inData = string.Empty;
			// Each value is prefixed with a comma, so stage 3, extra 2 gives ",3,2".
			inData = inData + "," + ManagerWorld._selectStage;
			inData = inData + "," + ManagerWorld._selectStageEx;
			ManagerCommand.instanse.AddCommend("bonusGameStart.php", inData, CommandDelegate_GameStart, 0.5f);
		}
	}

	private void CommandDelegate_GameStart(int in_result, string in_data, int in_caching)
	{
		Protocol_GameStart protocol_GameStart = JsonReader.Deserialize<Protocol_GameStart>(in_data);
		// Only result 1 goes on; any other reply leaves the window open and unchanged.
		if (in_result == 1)
		{
			foreach (StageInfo item in MonoSingleton<ManagerData>.Instance._myProfile._stageListEx)
			{
				if (item._index == ManagerWorld._selectStage && item._indexEx == ManagerWorld._selectStageEx)
				{
					// Updates only the first matching entry in _stageListEx, moving the _missionTs
					// that Start checks with Global.LeftTime.
					item._missionTs = Global.GetTime() + 86400;
					break;
				}
			}
			ManagerGame.bonusStageType = ManagerGame.BonusStageType.CHERRY;
			Loading._loadScreenName = "Game";
			UnityEngine.Object.Instantiate(Global._instanse._spineLoading);
		}
	}

	private void BtnClose()
	{
		ManagerMenu.instance.DestroyWindow(this, false, null);
	}
}

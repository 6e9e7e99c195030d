/*
 * Prepares a battle stage run. It builds a row of animal slots and shows the stage title, the
 * fruit counts, the wing cost and an optional event bonus. BtnStart goes ahead only when at least
 * one slot is filled and the player has enough wings. CoStartStage then makes sure the stage XML
 * is on disk and current, downloading and saving it when it is missing, fails to parse or is older
 * than the selected stage's version. After that it hands the chosen animals to ManagerBattle.
 * Closing goes through BtnCloseLocal, which reads the static WindowBase flags to reopen the window
 * that led here.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using JsonFx.Json;

public class WindowReadyRace : WindowBase
{
	/// <summary>
	/// Set in CoStartStage from the last cleared battle area and stage at the moment a stage is
	/// launched.
	/// </summary>
	public static int userPosBattleArea = 0;
	public static int userPosBattleStage = 0;
    public static WindowReadyRace instance = null;
    [NonSerialized]
    public Transform _transform;

    public UILabel _textTitle;
	public UILabel _textMsg;
	public GameObject _objView;

	public GameObject _objItem;
	public GameObject _objSlot;
	public GameObject _objAnimalList;

    public GameObject _objBtnSkillUpgrade;

	[NonSerialized]
	public  List<SlotItem> _listSlot = new List<SlotItem>();

	public UILabel _textStart;
	public static bool _useFpAnimal = false;

	int totalDef = 0;
    int _def = 0;
    int _tempDef = 0;
    XMLStage _stageData = null;

	public static bool _liveWindow = false;
	bool alram = false;
	[NonSerialized]
    public bool hide = false;
	/// <summary>
	/// One throttle timestamp shared by BtnClose (one second) and by BtnPlusTime, BtnAnimalList and
	/// BtnHelp (half a second each), so a tap on one of these buttons also briefly blocks the
	/// others.
	/// </summary>
	float clickTime = 0;

    public UserVegetInfo _objVegetInfo;

    public Transform _tWingICON;
    public UILabel _textWingScore;

    public UITexture _imgEventReward;
    public UILabel _textEventReward;

    public AnimationCurve _curveScale = new AnimationCurve(
            new Keyframe(0f, 0f, 0f, 1f),
            new Keyframe(1f, 1f, 1f, 0f));
    string[] _colorCharHp = new string[4] { "[FEB8B6]", "[592410]", "[FFDB44]", "[EA4B21]" };

    float fpTimer;
    float defTimer;

	void Awake()
	{
		base.Awake();
        instance = this;
        _transform = transform;
	}

    public void RefleshSlot()
    {
        for (int i = 0; i < _listSlot.Count; i++)
        {
            // Spaces the slots 180 units apart and centres the row on x = 0. With three slots the
            // first x is -180*2/2 = -180, giving -180, 0 and 180, all at y = 26.
            _listSlot[i].transform.localPosition = new Vector3((-180.0f * (_listSlot.Count - 1)) / 2.0f + i * 180, 26.0f, 0);
            _listSlot[i].Reflesh();
        }

        string strTitle = "Area ";
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            strTitle = "ぼうけん ";
        }
        // The tower is stored zero-based and shown one-based, while the stage index is shown as
        // stored, so tower 0 with stage index 5 reads "Area 1-5".
        _textTitle.text = strTitle + (WindowBattleStage._selectTower + 1).ToString() + "-" + WindowBattleStage._selectStageIndex.ToString();
        _textStart.text = Global._instanse.GetString(EString.Btn_Start);
        if (Global.systemLanguage != CurrLang.eJapan)
        {
            _textStart.spacingX = 4;
        }
    }

    IEnumerator Start()
	{
        base.Start();
        // Opening this window clears the flag; OnWingShop, Close and BtnAnimalList set it again
        // when they leave this window for another one.
        WindowBase._liveWindowReadyRace = false;

        // The slot count comes from the osc field of the CDN data; a value of zero falls back to
        // three slots.
        int createSlotCount = ManagerCdn.instanse._cdnData.osc;
        if (createSlotCount == 0)
        {
            createSlotCount = 3;
        }

        for (int i = 0; i < createSlotCount; i++)
        {
            SlotItem slot = ((GameObject)Instantiate(_objSlot)).GetComponent<SlotItem>();
            // Slots are parented next to _objView rather than under it. localScale is reset after
            // reparenting so each slot keeps unit scale in that space.
            slot.transform.parent = this._objView.transform.parent;
            slot.transform.localScale = Vector3.one;
            slot._index = i;
            _listSlot.Add(slot);
        }

        _textWingScore.text = Global.GetNeedWingValue().ToString();
        // RefleshSlot needs the full list to centre the row, so it runs only after every slot has
        // been created.
        RefleshSlot();
        _textMsg.text = Global._instanse.GetString(EString.eWindowReadyBattle_Message);

        //과일 보유량 표시
        _objVegetInfo._textVeget01.text = MonoSingleton<ManagerData>.Instance._protoUser.i1.ToString();
        _objVegetInfo._textVeget02.text = MonoSingleton<ManagerData>.Instance._protoUser.i2.ToString();
        _objVegetInfo._textVeget03.text = MonoSingleton<ManagerData>.Instance._protoUser.i3.ToString();
        _objVegetInfo._textVeget04.text = MonoSingleton<ManagerData>.Instance._protoUser.i4.ToString();

        //이벤트 보상
        if (ManagerCdn.instanse._cdnData.bbe > 1)
        {
            _imgEventReward.gameObject.SetActive(true);
            _textEventReward.gameObject.SetActive(true);

            _textEventReward.text = (ManagerCdn.instanse._cdnData.bbe * 100).ToString() + "%";
        }

        // The count check guards the index. The skill upgrade button appears only when a third
        // battle stage entry exists and its pcnt is above zero.
        if (MonoSingleton<ManagerData>.Instance._battleStageData.Count >= 3 &&
            MonoSingleton<ManagerData>.Instance._battleStageData[2].pcnt > 0)
        {
            _objBtnSkillUpgrade.gameObject.SetActive(true);
        }

        ManagerMenu.instance.CreateHelpBox();

        yield return null;
    }

    void OnLevelWasLoaded(int level)
	{
        ManagerMenu.instance.DestroyWindow(this, true);
	}

    public GameFailType GetFailType()
    {
        // A limitTime of exactly 999 gives eMove; every other value gives eTimer.
        GameFailType failType = GameFailType.eMove;
        if (_stageData.limitTime != 999)
        {
            failType = GameFailType.eTimer;
        }
		return failType;
    }

	void Update()
	{}

    void OnDestroy()
    {
        ManagerMenu.instance.CloseHelpBox();
        // Runs whether the window was closed or destroyed by a scene load, so the shared score is
        // reset in both cases.
        Global._score.Value = 0;

        instance = null;
    }

	void BtnStart()
	{
		if (!Global.CanClickButton())
		{
			return;
		}
		Global.InitClickTime();
		int slotCount = 0;
		// Counts the filled slots among slots 0 to 3, where a GetSlot value above zero means an
		// animal is assigned. With none assigned, the tap is ignored.
		for (int i = 0; i < 4; i++)
		{
			if (Global.GetSlot(i) > 0)
			{
				slotCount++;
			}
		}
		if (slotCount <= 0)
		{
			return;
		}
		// Without enough wings a message opens instead of the stage. Its yes button calls
		// OnWingShop by name on this GameObject, and the instance check keeps a second message
		// from stacking.
		if (MonoSingleton<ManagerData>.Instance._protoUser.wing < Global.GetNeedWingValue())
		{
			if (WindowMessage.instance == null)
			{
				WindowMessage msg = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>() as WindowMessage;
				msg._textureName = "wingbig";
				msg._message = Global._instanse.GetString(EString.eMessageBox_EmptyWing);
				msg.receiveObj = this.gameObject;
				msg.functionYes = "OnWingShop";
			}
			return;
		}

		StartCoroutine(CoStartStage());
	}

    IEnumerator CoStartStage()
    {
        // The stage key is one-based tower times 1000 plus the stage index: tower 0 with stage 5
        // gives "blt1005". The hash of "blt1005.xml" becomes the file name both on disk and under
        // cdnAddress.
        string stageName = "blt" + ((WindowBattleStage._selectTower + 1) * 1000 + WindowBattleStage._selectStageIndex).ToString();
        stageName = Global.GetHashfromText(stageName + ".xml");

        bool loadFromWWW = false;

        {
            // Checks the local copy first. loadFromWWW ends true when the file can't be read,
            // fails to parse, or holds an older version than the selected stage's v.
            string localPath = Global.localPath + "asset/" + stageName + ".xml";
            WWW printData = new WWW(localPath);
            yield return printData;
            if (printData.error == null)
            {
                try
                {
                    int mapSize = printData.bytes.Length;
                    // A file of 1024 bytes or less is neither parsed nor marked stale, so it is
                    // kept as is.
                    if (mapSize > 1024)
                    {
                        StringReader textReader = new StringReader(printData.text);
                        XmlSerializer deserializer = new XmlSerializer(typeof(XMLStageSave));
                        XMLStageSave stageData = deserializer.Deserialize(textReader) as XMLStageSave;
                        // For example, a selected stage v of 3 against a saved version of 2 forces
                        // a fresh download.
                        if (WindowBattleStage._selectStageData.v > stageData.version)
                        {
                            loadFromWWW = true;
                        }
                    }
                }
                catch
                {
                    // A parse failure deletes the cached copy under persistentDataPath and falls
                    // through to the download.
                    string stagePath = Application.persistentDataPath + "/asset/" + stageName + ".xml";
                    File.Delete(stagePath);
                    loadFromWWW = true;
                }
            }
            else
            {
				loadFromWWW = true;
            }
        }

        if (loadFromWWW)
        {
			NetworkBony.AddNetworkBony(0.0f);
            string loadFilePath = Global.cdnAddress + "battlestage/" + stageName + ".xml";

            WWW printData = new WWW(loadFilePath);
            yield return printData;
            if (printData.error == null)
            {
                // An empty response removes the NetworkBony entry and then throws. The exception
                // ends this coroutine, so the stage never starts.
                if (printData.text.Length > 0)
                {
                    try
                    {
                        int mapSize = printData.bytes.Length;
                        // Only downloads larger than 1024 bytes are written, and FileMode.Create
                        // overwrites any existing file. A write failure deletes the file and
                        // reboots through ManagerCommand.
                        if (mapSize > 1024)
                        {
                            byte[] arrInput = System.Text.Encoding.UTF8.GetBytes(printData.text);
                            FileStream fs = new FileStream(Application.persistentDataPath + "/asset/" + stageName + ".xml", FileMode.Create);
                            fs.Seek(0, SeekOrigin.Begin);
                            fs.Write(arrInput, 0, arrInput.Length);
                            fs.Close();
                            printData.Dispose();
                        }
                    }
                    catch
                    {
                        string stagePath = Application.persistentDataPath + "/asset/" + stageName + ".xml";
                        File.Delete(stagePath);
                        ManagerCommand.ReBoot();
                    }
                }
                else
                {
                    NetworkBony.RemoveNetworkBony();
                    throw new Exception();
                }
            }
			NetworkBony.RemoveNetworkBony();
        }

        // Runs once the stage file is settled: it plays the clover effect and sound, stores the
        // last cleared area and stage, and hands slots 0 to 2 to ManagerBattle.
        NGUITools.AddChild(ManagerMenu.instance._panelTopUI.gameObject, ManagerMenu.instance._objFlyClover);
        Global.AudioPlay(Global._instanse._audioClover);
        userPosBattleArea = MonoSingleton<ManagerData>.Instance.GetLastClearBattleArea();
        userPosBattleStage = MonoSingleton<ManagerData>.Instance.GetLastClearBattleStage();

        ManagerBattle.selectAnimal01 = Global.GetSlot(0);
        ManagerBattle.selectAnimal02 = Global.GetSlot(1);
        ManagerBattle.selectAnimal03 = Global.GetSlot(2);
    
        yield return null;
    }

	void OnCloverShop()
	{
	}

	void OnWingShop()
	{
		// Close sets _liveWindowReadyRace before destroying this window and skips the reopening
		// step, so no earlier window comes back while the shop opens.
		this.Close();
		if ((WindowWingShop._instance == null) && (Global._online))
		{
			// The shop opens only when online and not already open. The flag is set again so it
			// stays true after this window is gone.
			ManagerMenu.instance.OpenWindow("WindowWingShop", true, false, null);
			WindowBase._liveWindowReadyRace = true;
		}
	}

    void CommandDelegate_GameStart(int in_result, string in_data)
    {
		// The payload is parsed before the result is checked. Only a success updates _cherry from
		// coin and starts the Game loading screen.
		Protocol_RaceGameStart protocol = JsonReader.Deserialize<Protocol_RaceGameStart>(in_data);
        if (in_result == (int)CommandResult.eSuccess)
        {
			Global._cherry = protocol.coin;
 
            Loading._loadScreenName = "Game";
            Instantiate(Global._instanse._spineLoading);
		}
    }

	void BtnClose()
	{
        // After the one-second throttle, closeWindow stops a second close from reaching
        // BtnCloseLocal once teardown has begun.
        if (Time.time - clickTime < 1.0f)
        {
            return;
	  }
        clickTime = Time.time;
        if (closeWindow)
        {
            return;
        }
        BtnCloseLocal();
    }

    public void Close()
    {
        WindowBase._liveWindowReadyRace = true;
        // Passing false keeps the flag set just above and skips reopening any previous window.
        BtnCloseLocal(false); 
    }

    bool closeWindow = false;

	/// <summary>
	/// Destroys the window and clears every slot's animal. With in_opt true it clears the flag and
	/// reopens the first window whose flag is set, checking pause, then battle stage, then battle
	/// fail. It clears that window's flag so it is reopened only once.
	/// </summary>
	void BtnCloseLocal(bool in_opt=true)
	{
        closeWindow = true;
		ManagerMenu.instance.DestroyWindow(this);

		for (int i = 0; i < _listSlot.Count; i++)
		{
			_listSlot[i].RemoveAnimal();
		}

		if (in_opt)
		{
			WindowBase._liveWindowReadyRace = false;
			if (WindowBase._liveWindowPause)
			{
				if (WindowPause.instance == null)
				{
					ManagerMenu.instance.OpenWindow("WindowPause", true, false, null);
				}
				WindowBase._liveWindowPause = false;
			}
			else if ((WindowBase._liveWindowBattleStage) && (!WindowBase._liveWindowReadyRace))
			{
				if (WindowBattleStage._instance == null)
				{
					ManagerMenu.instance.OpenWindow("WindowBattleStage", true, false, null);
				}
				WindowBase._liveWindowBattleStage = false;
			}
			else if ((WindowBase._liveWindowBattleFail) && (!WindowBase._liveWindowReadyRace))
			{
				if (WindowBattleFail._instance == null)
				{
					ManagerMenu.instance.OpenWindow("WindowBattleFail", false, false, null);
				}
				WindowBase._liveWindowBattleFail = false;
			}
		}
	}

    void BtnPlusTime()
    {
        if (Time.time - clickTime < 0.5f)
        {
            return;
        }
        clickTime = Time.time;
    }

    public void Hide()
    {
        hide = true;
        // Moves the window 1500 units aside instead of deactivating it, so its GameObject and
        // coroutines stay active; Show puts it back at the origin.
        _transform.localPosition = new Vector3(1500, 0, 0);
    }

    public void Show()
    {
        hide = false;
        _transform.localPosition = Vector3.zero;
    }

	public void HideSlot()
	{
		for (int i = 0; i < _listSlot.Count; ++i)
		{
			_listSlot[i].gameObject.SetActive(false);
		}
	}
	
	public void ShowSlot()
	{
		for (int i = 0; i < _listSlot.Count; ++i)
		{
			_listSlot[i].gameObject.SetActive(true);
		}
	}

    string GetFsno()
    {
        int maxFriend = MonoSingleton<ManagerData>.Instance._friendsProfile.Count;
        int rnd =UnityEngine.Random.RandomRange(0, maxFriend);
        return MonoSingleton<ManagerData>.Instance._friendsProfile[maxFriend - 1]._mid;
    }

    public void RefleshTotalDef()
    {
        StartCoroutine(CoRefleshTotalDef());
    }

    IEnumerator CoRefleshTotalDef()
    {
        yield return new WaitForSeconds(0.2f);

        int count = 0;
        int tempTotalDef = 0;
        string charDef = string.Empty;
        for (int i = 0; i < _listSlot.Count; ++i)
        {
            SlotItem item = _listSlot[i];
            int index = Global.GetSlot(_listSlot[i]._index);
            if (item._animal != null && index != 0)
            {
                tempTotalDef += ManagerCdn.instanse._animals.data[index - 1].GetLife(0);
                if (count != 0)
                {
                    charDef += "[FFFFFF]+";
                }
                else
                {
                    charDef += "[FFFFFF](";
                }

                charDef += _colorCharHp[i] + ManagerCdn.instanse._animals.data[index - 1].GetLife(0).ToString();
			    count++;
            }
		}
        if (count != 0)
        {
            charDef += "[FFFFFF])";
        }
     

        yield return null;
    }

    void BtnAnimalList()
    {
        if (Time.time - clickTime < 0.5f)
        {
            return;
        }
        clickTime = Time.time;

        if (WindowAnimalInfo.instance ==null)
        {
            WindowAnimalInfo.changeMode = false;
            ManagerMenu.instance.OpenWindow("WindowAnimalInfo", false, false, null);
            WindowBase._liveWindowReadyRace = true;
            // Destroys this window directly rather than through BtnCloseLocal, so the slot animals
            // are not cleared and no earlier window is reopened.
            ManagerMenu.instance.DestroyWindow(this);
        }
    }

    void BtnHelp()
    {
        if (Time.time - clickTime < 0.5f)
        {
            return;
        }
        clickTime = Time.time;

        // Help is blocked while a tutorial menu exists, and only one help message can be open at a
        // time.
        if (MenuTutorial.instanse != null)
        {
            return;
        }

        if (WindowAnimalHelpMessage._instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowAnimalHelpMessage", false, false, null);
        }
    }
}

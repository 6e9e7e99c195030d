/*
 * Shows the window for opening a locked chapter door, with three ways to pay: chapter flowers,
 * friend points (FP), or gems. Start reads the FP and flower requirements for the current chapter
 * and sets the labels and buttons. Each button asks for confirmation through a message window that
 * calls a method back on this object by name. That method sends chapterOpen.php with a payment
 * code, and the reply handler updates local money and chapter state, logs the spend, and then
 * closes the window and opens the chapter.
 */
using UnityEngine;

public class WindowDoor : WindowBase
{
    public static WindowDoor instance = null;
    [System.NonSerialized]
    public Transform _transform = null;

    public UILabel _myFpCount = null;

    public UILabel _textInfo = null;
    public UILabel _title = null;
    public UILabel _textRequestFpCount = null;

    public UILabel _btnTextFlower = null;
    public UILabel _btnTextFlowerCount = null;
    public UILabel _btnTextCoin = null;
    public UILabel _btnTextCoinCount = null;
    public UILabel _btnTextRequest = null;
    public UISprite _btnSpriteRequest = null;

    public UITexture _textureMessage = null;

    public GameObject _objAskFpButton = null;
    public GameObject _objOpenGemsButton = null;
    public GameObject _objEarnFlowerButton = null;

    /// <summary>
    /// Both requirements are overwritten in Start from the chapter mission data.
    /// </summary>
    int needFp = 1;
    int needFlower = 15;

    int flowerChapter = 0;

    // 0 : 플라워, 1: FP, 2: 잼
    int useMoneyType = 0;

    /// <summary>
    /// Shared by all three open buttons, so a tap on any of them blocks the others for 0.3 seconds.
    /// </summary>
    float btnTime = 0;

    void Awake()
    {
        base.Awake();

        instance = this;
        _transform = transform;
    }

    // Use this for initialization
    void Start ()
    {
        base.Start();

		_title.text = Global._instanse.GetString(EString.eDoor_Title);
        // The gem price comes from the server-provided config value chp, which is also the value
        // BtnOpenCoin compares against the player's gems.
        _btnTextCoinCount.text = ManagerCdn.instanse._cdnData.chp.ToString();

        if (Global.systemLanguage == CurrLang.eJapan)
        {
            string path = "Text/Jp/";
            _textureMessage.mainTexture = Resources.Load(path + "chapterdoortext") as Texture;
            _textureMessage.MakePixelPerfect();
        }
        else
        {
            _title.spacingX = 0;
			string path = "Text/En/";
			_textureMessage.mainTexture = Resources.Load(path + "chapterdoortext") as Texture;
			_textureMessage.MakePixelPerfect();
        }
        _textureMessage.cachedTransform.localScale = Vector3.one * 1.1f;

        

        int chapter = MonoSingleton<ManagerData>.Instance.GetNowChapter();

        // needFp is looked up with the chapter number itself, but the flower counts below use
        // chapter - 1 into the world's chapter list, so the current chapter must be at least 1.
        needFp = MonoSingleton<ManagerData>.Instance._chapterMissionData[chapter]._needFP;

        if (Global._fp >= needFp)
        {
            // With enough FP the text shows the full requirement. Otherwise it shows the
            // shortfall, for example 3 when 5 are needed and 2 are held.
            _textInfo.text = Global._instanse.GetString(EString.eDoor_Info2).Replace("[0]", needFp.ToString());
        }
        else
        {
            _textInfo.text = Global._instanse.GetString(EString.eDoor_Info1).Replace("[0]", (needFp - Global._fp).ToString());
        }

        // Capped at the requirement, so 7 FP against a need of 5 shows "5/5".
        _myFpCount.text = Mathf.Min(needFp, Global._fp).ToString() + "/" + needFp;

        // Chapter flowers are the plain flower count plus the star flower count, and BtnOpenFlower
        // compares this sum against needFlower.
        flowerChapter = ManagerWorld.instanse._listChapter[chapter - 1]._numFlower + ManagerWorld.instanse._listChapter[chapter - 1]._numFlowerStar;
        needFlower = MonoSingleton<ManagerData>.Instance._chapterMissionData[chapter]._needFlower;
		
        _btnTextFlowerCount.text = flowerChapter + "/" + needFlower;

        _textRequestFpCount.text = needFp.ToString();

        // Without enough FP the request button becomes a request for FP from others and the count
        // label is hidden. With enough FP it becomes an open-with-FP button.
        if (Global._fp < needFp)
        {
			_btnTextRequest.text = Global._instanse.GetString(EString.eDoor_BtnFPRequest);
            _btnSpriteRequest.spriteName = "FPrequest";
            _btnSpriteRequest.MakePixelPerfect();
            _textRequestFpCount.gameObject.SetActive(false);
        }
        else
        {
			_btnTextRequest.text = Global._instanse.GetString(EString.eDoor_BtnOpenFP);
            _btnSpriteRequest.spriteName = "BT_FP";
            _btnSpriteRequest.MakePixelPerfect();
        }

        _btnTextCoin.text = Global._instanse.GetString(EString.eDoor_BtnOpenDia);
        _btnTextFlower.text = Global._instanse.GetString(EString.eDoor_BtnOpenFlower);

        // When the config value invt is 0, the ask-FP button is hidden and the other two buttons
        // are moved up to close the gap.
        if(ManagerCdn.instanse._cdnData.invt == 0)
        {
            _objAskFpButton.gameObject.SetActive(false);

            _objEarnFlowerButton.transform.localPosition += Vector3.up * 60f;
            _objOpenGemsButton.transform.localPosition += Vector3.up * 80f;
        }
    }

    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true);
    }
	
	// Update is called once per frame
	void Update ()
	{
        
	}

    void OnDestroy()
    {
        instance = null;
    }

    void BtnOk()
    {        
        ManagerMenu.instance.DestroyWindow(this, false);        
    }

    void BtnClose()
    {        
        ManagerMenu.instance.DestroyWindow(this, false);        
    }

    void OpenDiaShop()
    {
        // Closes the door window before opening the gem shop, and does not open a second shop if
        // one already exists.
        BtnClose();

        if (WindowGemShop.instance == null)
        {            
            ManagerMenu.instance.OpenWindow("WindowGemShop", true);                        
        }
    }

    /*	플라워로 오픈	*/
    void BtnOpenFlower()
    {
        if (Time.time - btnTime < 0.3f)
        {
            return;
        }

        btnTime = Time.time;

        // With enough flowers, confirming calls OnOpenByFlower. Otherwise a notice is shown with
        // no callback.
        if (flowerChapter >= needFlower)
        {
            WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
            messageWindow._textureName = "Happy1";
			messageWindow._message = Global._instanse.GetString(EString.eDoor_OpenDoorFlowerMessage);
			messageWindow.receiveObj = this.gameObject;
            // This string must keep matching the name of the method below, because it is the
            // method the message window calls on this object.
            messageWindow.functionYes = "OnOpenByFlower";
        }
        else
        {            
            WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
            messageWindow._textureName = "message_flower";
			messageWindow._message = Global._instanse.GetString(EString.eDoor_OpenDoorFlowerButtonMessage);
        }
    }

    void OnOpenByFlower()
    {
        string requestString = string.Empty;
        // The request is the selected chapter plus one, then the payment code: 3 for flowers, 2
        // for FP, 1 for gems.
        requestString += "," + (ManagerWorld._selectChapter + 1);
        requestString += "," + 3;
        ManagerCommand.instanse.AddCommend("chapterOpen.php", requestString, CommandDelegate_OpenDoor, 0.5f);
    }

    void BtnOpenFp()
    {
        if (Time.time - btnTime < 0.3f)
        {
            return;
        }

        btnTime = Time.time;

        // Short on FP: if no item request window is open, this window closes and an FP request
        // window opens instead. With enough FP, a confirmation leads to OnOpenByFp.
        if (Global._fp < needFp)
        {
            if (WindowItemRequest.instance == null)
            {
                ManagerMenu.instance.DestroyWindow(this, false);

                WindowItemRequest window = ManagerMenu.instance.OpenWindow("WindowItemRequest").GetComponent<WindowItemRequest>();
                window._type = WindowRequestType.eFP;
            }
        }
        else
        {
            WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
            messageWindow._textureName = "FP";
			messageWindow._message = Global._instanse.GetString(EString.eDoor_OpenDoor);
			messageWindow.receiveObj = this.gameObject;
            messageWindow.functionYes = "OnOpenByFp";
        }
    }

    void OnOpenByFp()
    {
        useMoneyType = 1;

        string requestString = string.Empty;
        requestString += "," + (ManagerWorld._selectChapter + 1);
        requestString += "," + 2;
        ManagerCommand.instanse.AddCommend("chapterOpen.php", requestString, CommandDelegate_OpenDoor, 0.5f);
    }

    void BtnOpenCoin()
    {
        if (Time.time - btnTime < 0.3f)
        {
            return;
        }

        btnTime = Time.time;

        // Not enough gems for the price leads to an offer to open the gem shop. Otherwise a
        // confirmation leads to OnOpenByCoin.
        if (Global._jewel < ManagerCdn.instanse._cdnData.chp)
        {
            WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
            messageWindow._textureName = "Gem";
			messageWindow._message = Global._instanse.GetString(EString.eMessageBox__EmptyJewel);
			messageWindow.receiveObj = this.gameObject;
            messageWindow.functionYes = "OpenDiaShop";
        }
        else
        {   
            WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
            messageWindow._textureName = "Gem";
			messageWindow._message = Global._instanse.GetString(EString.eDoor_OpenDoor);
			messageWindow.receiveObj = this.gameObject;
            messageWindow.functionYes = "OnOpenByCoin";
        }
    }

    void OnOpenByCoin()
    {
        useMoneyType = 2;

        string requestString = string.Empty;
        requestString += "," + (ManagerWorld._selectChapter + 1);
        requestString += "," + 1;
        ManagerCommand.instanse.AddCommend("chapterOpen.php", requestString, CommandDelegate_OpenDoor, 0.5f);
    }

    void CommandDelegate_OpenDoor(int in_result, string in_data, int in_caching)
    {
        Protocol_OpenDoor commandData = JsonFx.Json.JsonReader.Deserialize<Protocol_OpenDoor>(in_data);        

        // On success the server's FP and gem totals replace the local ones. The selected chapter
        // is marked open in both the mission data and the user data, then the chapter cache is
        // saved and stage data for that chapter starts loading.
        if (in_result == 1)
        {
            Global._fp = commandData.fp;
            Global._jewel = commandData.jewel;
            MonoSingleton<ManagerData>.Instance._chapterMissionData[ManagerWorld._selectChapter]._state = ChapterState.eOpen;
            MonoSingleton<ManagerData>.Instance._protoUser.chapter[ManagerWorld._selectChapter].state = 1;

            ManagerCaching.instanse.Save(TypeCaching.eChapter);

            MonoSingleton<ManagerData>.Instance.FillStageName(ManagerWorld._selectChapter + 1);
            MonoSingleton<ManagerData>.Instance.StartLoad_StageData();

            MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(commandData, true);

            // Each branch ends in OnCompleteMoneyGrowthyDataComplete, either as the callback of
            // the money log or called directly, so the window only closes and the chapter only
            // opens after logging.
            if (useMoneyType == 1)
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.FriendPoint, 0, commandData.GetFpDifference(), 0, commandData.afp, "U100", string.Empty, string.Empty, OnCompleteMoneyGrowthyDataComplete);
            }
            else if (useMoneyType == 2)
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, commandData.GetPJewelDifference(), commandData.GetFrJewelDifference(), commandData.pjewel, commandData.frjewel, "U100", string.Empty, string.Empty, OnCompleteMoneyGrowthyDataComplete);
            }
            else
            {
                OnCompleteMoneyGrowthyDataComplete();
            }            
        }
    }

    void OnCompleteMoneyGrowthyDataComplete()
    {
        ManagerMenu.instance.DestroyWindow(this, false);
        User.instance.OpenChapter();
    }

    void BtnFpHelpMessage()
    {
        if (WindowFPHelpMessage._instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowFPHelpMessage");
        }
    }	
}

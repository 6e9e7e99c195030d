/*
 * Shows the flower event screen with three missions: flowers collected, star flowers collected and
 * battle stages cleared. Each mission has a count label, a progress slider and a reward button.
 * Start takes the background and title textures held by ManagerWorld, clears those references,
 * loads the three counts from ManagerData, then fills each mission's progress and button state. A
 * reward press sends a flowerEvent.php command carrying the mission number and keeps that number
 * in eventType; the callback stores the returned ex1, opens a message window and re-evaluates all
 * three buttons. clickTimer debounces the buttons and Close, and sendData blocks a second request
 * until the callback runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowFlowerEvent : WindowBase
{
    /// <summary>
    /// Endpoint name passed to ManagerCommand for reward claims.
    /// </summary>
    private const string PROTOCOL_ADDRESS = "flowerEvent.php";

    public static WindowFlowerEvent instance = null;

    /// <summary>
    /// Cached in Awake; NonSerialized keeps Unity from serializing it into the prefab.
    /// </summary>
    [System.NonSerialized]
    public Transform _transform;

    public UITexture _imgMainBG;

    public UITexture _imgMainTitle;

    /// <summary>
    /// These per-mission lists are parallel: index 0 is the flower (clover) mission, 1 the star
    /// flower (cherry) mission and 2 the battle-stage (gem) mission, so each needs at least three
    /// entries.
    /// </summary>
    public List<GameObject> _objEventBtn;

    public List<UISprite> _imgEventBtn;

    public List<UISlider> _listSlider;

    public List<UILabel> _listTextObjectCount;

    public List<GameObject> _listMissionCompleteSign;

    public List<UITexture> _listTitle;

    /// <summary>
    /// Time.time of the last accepted click. The reward buttons need 0.7 seconds to have passed
    /// since it, and Close needs 0.8.
    /// </summary>
    public float clickTimer;

    private int flowerCount;

    private int starFlowerCount;

    private int battleStageCount;

    /// <summary>
    /// True while a reward request is outstanding; the callback clears it whatever the result.
    /// </summary>
    private bool sendData;

    /// <summary>
    /// Mission number of the pending request, read by the callback to pick the reward message.
    /// </summary>
    private int eventType;

    private void SetFlowerCount()
    {
        flowerCount = MonoSingleton<ManagerData>.Instance.GetFlowerCount();
    }

    private void SetStarFlowerCount()
    {
        starFlowerCount = MonoSingleton<ManagerData>.Instance.GetStarFlowerCount();
    }

    private void SetBattleStageCount()
    {
        battleStageCount = MonoSingleton<ManagerData>.Instance.GetClearBattleStageCount();
    }

    private void Awake()
    {
        base.Awake();
        instance = this;
        _transform = base.transform;
    }

    private void Start()
    {
        base.Start();
        // The texture is taken from ManagerWorld and the reference cleared there, so each opening
        // depends on ManagerWorld supplying it again.
        _imgMainBG.mainTexture = ManagerWorld.instanse.flowerMainBG as Texture;
        _imgMainBG.MakePixelPerfect();
        ManagerWorld.instanse.flowerMainBG = null;
        // InitData must run before the SetReward calls, because they read the cached counts.
        InitData();
        SetTexture();
        SetRewardClover();
        SetRewardCherry();
        SetRewardGem();
    }

    private void SetTexture()
    {
        _imgMainTitle.mainTexture = ManagerWorld.instanse.flowerTitle as Texture;
        _imgMainTitle.MakePixelPerfect();
        _listTitle[0].mainTexture = ManagerWorld.instanse.flowerMissionTitle01 as Texture;
        _listTitle[0].MakePixelPerfect();
        _listTitle[1].mainTexture = ManagerWorld.instanse.flowerMissionTitle02 as Texture;
        _listTitle[1].MakePixelPerfect();
        _listTitle[2].mainTexture = ManagerWorld.instanse.flowerMissionTitle03 as Texture;
        _listTitle[2].MakePixelPerfect();
        ManagerWorld.instanse.flowerTitle = null;
        ManagerWorld.instanse.flowerMissionTitle01 = null;
        ManagerWorld.instanse.flowerMissionTitle02 = null;
        ManagerWorld.instanse.flowerMissionTitle03 = null;
        // Only English, Japanese, Taiwan and Thailand reposition the mission titles; other
        // languages keep the prefab positions.
        if (Global.systemLanguage == CurrLang.eEnglish)
        {
            _listTitle[0].transform.localPosition = new Vector3(-143f, 28f, 0f);
            _listTitle[1].transform.localPosition = new Vector3(-111f, 28f, 0f);
            _listTitle[2].transform.localPosition = new Vector3(-76f, 28f, 0f);
            return;
        }
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            _listTitle[0].transform.localPosition = new Vector3(-160f, 28f, 0f);
            _listTitle[1].transform.localPosition = new Vector3(-156f, 28f, 0f);
            _listTitle[2].transform.localPosition = new Vector3(-99f, 28f, 0f);
            return;
        }
        if (Global.systemLanguage == CurrLang.eTaiwan)
        {
            _listTitle[0].transform.localPosition = new Vector3(-160f, 28f, 0f);
            _listTitle[1].transform.localPosition = new Vector3(-168f, 28f, 0f);
            _listTitle[2].transform.localPosition = new Vector3(-93f, 28f, 0f);
            return;
        }
        if (Global.systemLanguage == CurrLang.eThailand)
        {
            _listTitle[0].transform.localPosition = new Vector3(-132f, 28f, 0f);
            _listTitle[1].transform.localPosition = new Vector3(-128f, 28f, 0f);
            _listTitle[2].transform.localPosition = new Vector3(-125f, 28f, 0f);
        }
    }

    private void InitData()
    {
        SetFlowerCount();
        SetStarFlowerCount();
        SetBattleStageCount();
    }

    private void SetRewardClover()
    {
        int flowerEventMaxFlowerCount = MonoSingleton<ManagerData>.Instance.GetFlowerEventMaxFlowerCount();
        // The shown count is clamped to 0..max. For example, 12 flowers with a max of 10 shows
        // "10/10" and a full slider, while 4 shows "4/10" and 0.4.
        int count = flowerCount > flowerEventMaxFlowerCount ? flowerEventMaxFlowerCount : flowerCount;
        if (count < 0)
        {
            count = 0;
        }
        _listTextObjectCount[0].text = count + "/" + flowerEventMaxFlowerCount;
        _listSlider[0].value = (float)count / (float)flowerEventMaxFlowerCount;
        SetBtnRewardClvoer();
    }

    private void SetRewardCherry()
    {
        int flowerEventMaxStarFlowerCount = MonoSingleton<ManagerData>.Instance.GetFlowerEventMaxStarFlowerCount();
        int count = starFlowerCount > flowerEventMaxStarFlowerCount ? flowerEventMaxStarFlowerCount : starFlowerCount;
        if (count < 0)
        {
            count = 0;
        }
        _listTextObjectCount[1].text = count + "/" + flowerEventMaxStarFlowerCount;
        _listSlider[1].value = (float)count / (float)flowerEventMaxStarFlowerCount;
        SetBtnRewardCherry();
    }

    private void SetRewardGem()
    {
        int flowerEventMaxBattleStageCount = MonoSingleton<ManagerData>.Instance.GetFlowerEventMaxBattleStageCount();
        int count = battleStageCount > flowerEventMaxBattleStageCount ? flowerEventMaxBattleStageCount : battleStageCount;
        if (count < 0)
        {
            count = 0;
        }
        _listTextObjectCount[2].text = count + "/" + flowerEventMaxBattleStageCount;
        _listSlider[2].value = (float)count / (float)flowerEventMaxBattleStageCount;
        SetBtnRewardGem();
    }

    private void SetBtnRewardClvoer()
    {
        // The button has three states. If the reward is already claimed, it shows the complete
        // sprite with the collider off. If the target is reached, it shows the active sprite,
        // enables the collider and shows the sign; otherwise it shows the inactive sprite and is
        // disabled. The claimed state wins even when the count is also high enough.
        bool rewardTaken = false;
        if (MonoSingleton<ManagerData>.Instance.HaveGetFlowerEventCloverItem())
        {
            _imgEventBtn[0].spriteName = "flowerevent_complete";
            _imgEventBtn[0].MakePixelPerfect();
            _objEventBtn[0].GetComponent<BoxCollider>().enabled = false;
            _listMissionCompleteSign[0].gameObject.SetActive(false);
            rewardTaken = true;
        }
        if (!rewardTaken)
        {
            // Compares the raw flowerCount, not the clamped display value, against the maximum.
            if (flowerCount >= MonoSingleton<ManagerData>.Instance.GetFlowerEventMaxFlowerCount())
            {
                _imgEventBtn[0].spriteName = "flowerevent_rewardBT1";
                _imgEventBtn[0].MakePixelPerfect();
                _objEventBtn[0].GetComponent<BoxCollider>().enabled = true;
                _listMissionCompleteSign[0].gameObject.SetActive(true);
            }
            else
            {
                _imgEventBtn[0].spriteName = "flowerevent_rewardBT0";
                _imgEventBtn[0].MakePixelPerfect();
                _objEventBtn[0].GetComponent<BoxCollider>().enabled = false;
                _listMissionCompleteSign[0].gameObject.SetActive(false);
            }
        }
    }

    private void SetBtnRewardCherry()
    {
        // Same three-state logic as the clover button, driven by the cherry claim flag and the
        // star flower count.
        bool rewardTaken = false;
        if (MonoSingleton<ManagerData>.Instance.HaveGetFlowerEventCherryItem())
        {
            _imgEventBtn[1].spriteName = "flowerevent_complete";
            _imgEventBtn[1].MakePixelPerfect();
            _objEventBtn[1].GetComponent<BoxCollider>().enabled = false;
            _listMissionCompleteSign[1].gameObject.SetActive(false);
            rewardTaken = true;
        }
        if (!rewardTaken)
        {
            if (starFlowerCount >= MonoSingleton<ManagerData>.Instance.GetFlowerEventMaxStarFlowerCount())
            {
                _imgEventBtn[1].spriteName = "flowerevent_rewardBT1";
                _imgEventBtn[1].MakePixelPerfect();
                _objEventBtn[1].GetComponent<BoxCollider>().enabled = true;
                _listMissionCompleteSign[1].gameObject.SetActive(true);
            }
            else
            {
                _imgEventBtn[1].spriteName = "flowerevent_rewardBT0";
                _imgEventBtn[1].MakePixelPerfect();
                _objEventBtn[1].GetComponent<BoxCollider>().enabled = false;
                _listMissionCompleteSign[1].gameObject.SetActive(false);
            }
        }
    }

    private void SetBtnRewardGem()
    {
        // Same three-state logic, driven by the gem claim flag and the number of cleared battle
        // stages.
        bool rewardTaken = false;
        if (MonoSingleton<ManagerData>.Instance.HaveGetFlowerEventGemItem())
        {
            _imgEventBtn[2].spriteName = "flowerevent_complete";
            _imgEventBtn[2].MakePixelPerfect();
            _objEventBtn[2].GetComponent<BoxCollider>().enabled = false;
            _listMissionCompleteSign[2].gameObject.SetActive(false);
            rewardTaken = true;
        }
        if (!rewardTaken)
        {
            if (battleStageCount >= MonoSingleton<ManagerData>.Instance.GetFlowerEventMaxBattleStageCount())
            {
                _imgEventBtn[2].spriteName = "flowerevent_rewardBT1";
                _imgEventBtn[2].MakePixelPerfect();
                _objEventBtn[2].GetComponent<BoxCollider>().enabled = true;
                _listMissionCompleteSign[2].gameObject.SetActive(true);
            }
            else
            {
                _imgEventBtn[2].spriteName = "flowerevent_rewardBT0";
                _imgEventBtn[2].MakePixelPerfect();
                _objEventBtn[2].GetComponent<BoxCollider>().enabled = false;
                _listMissionCompleteSign[2].gameObject.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void BtnRewardClover()
    {
        // Clicks within 0.7 seconds of any accepted click are dropped. An accepted click restarts
        // the timer even when sendData then blocks the request.
        if (Time.time - clickTimer < 0.7f)
        {
            return;
        }
        clickTimer = Time.time;
        if (!sendData)
        {
            sendData = true;
            // Mission 1 is the clover reward; the cherry and gem buttons send 2 and 3.
            GetFlowerEventReward(1);
        }
    }

    private void BtnRewardCherry()
    {
        if (Time.time - clickTimer < 0.7f)
        {
            return;
        }
        clickTimer = Time.time;
        if (!sendData)
        {
            sendData = true;
            GetFlowerEventReward(2);
        }
    }

    private void BtnRewardGem()
    {
        if (Time.time - clickTimer < 0.7f)
        {
            return;
        }
        clickTimer = Time.time;
        if (!sendData)
        {
            sendData = true;
            GetFlowerEventReward(3);
        }
    }

    private void GetFlowerEventReward(int eventType)
    {
        // The body is the mission number with a leading comma; for example, mission 2 sends ",2".
        string in_body = string.Empty;
        in_body = in_body + "," + eventType;
        // Stored on the instance because the callback does not receive the mission number.
        this.eventType = eventType;
        ManagerCommand.instanse.AddCommend(PROTOCOL_ADDRESS, in_body, new CommandDelegate(CommandDelegate_FlowerEventReward), -1f);
    }

    private void CommandDelegate_FlowerEventReward(int in_result, string in_data, int in_caching = 1)
    {
        // Only result 1 is handled. Any other result just releases sendData, so the button can be
        // pressed again.
        if (in_result == 1)
        {
            Protocol_FlowerEvent response = JsonFx.Json.JsonReader.Deserialize<Protocol_FlowerEvent>(in_data);
            // The returned ex1 replaces the user's value in ManagerData before the buttons are
            // re-evaluated.
            MonoSingleton<ManagerData>.Instance._protoUser.ex1 = response.ex1;
            WindowMessage windowMessage = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            if (eventType == 1)
            {
                windowMessage._textureName = "Clovergift";
                // The reward amounts in the messages are fixed text substituted for "[0]": 3 for
                // clover, 1000 for cherry and 10 for gem.
                windowMessage._message = Global._instanse.GetString(EString.FlowerEvent_GetReward01).Replace("[0]", "3");
            }
            else if (eventType == 2)
            {
                windowMessage._textureName = "Cherrygift";
                windowMessage._message = Global._instanse.GetString(EString.FlowerEvent_GetReward02).Replace("[0]", "1000");
            }
            else if (eventType == 3)
            {
                windowMessage._textureName = "Gemgift";
                windowMessage._message = Global._instanse.GetString(EString.FlowerEvent_GetReward03).Replace("[0]", "10");
            }
            // All three buttons are refreshed, not only the one just claimed, because each reads
            // its claim state from ManagerData.
            SetBtnRewardCherry();
            SetBtnRewardClvoer();
            SetBtnRewardGem();
        }
        sendData = false;
    }

    /// <summary>
    /// A scene load tears this window down.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true, null);
    }

    private void Close()
    {
        // Close uses 0.8 seconds rather than the buttons' 0.7. When accepted, it refreshes the
        // world's flower event state and message count before destroying the window.
        if (!(Time.time - clickTimer < 0.8f))
        {
            clickTimer = Time.time;
            ManagerWorld.instanse.SetFlowerEventState();
            ManagerWorld.instanse.RefleshMsgCount();
            ManagerMenu.instance.DestroyWindow(this, false, null);
        }
    }
}

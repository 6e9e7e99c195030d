/*
 * Loads and holds the player's session data for the whole game, as one object that persists across
 * scenes. Its Start coroutine runs a fixed sequence: native SDK init and login, friend paging,
 * server login or join, CDN tables checked against their versions, event manager setup, product
 * info, string tables and stage assets. It ends by setting _dataSuccess. Most steps send a request
 * through mBehavior.callNative or ManagerCommand.AddCommend, and the reply handler sets a private
 * bool flag that Start polls with yield return null. Cached JSON is replayed through the same
 * handlers, and the remaining methods read the loaded state for events, refills, rankings,
 * purchases and Growthy log JSON.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System.Text;
using System.IO;

using System;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;

public class ManagerData : MonoSingleton<ManagerData>
{
    /// <summary>
    /// Script name sent by Start after ManagerBingo has asked for its user data. The reply goes
    /// through Commanddelegate_BingoEvent into ManagerBingo.BingoData.
    /// </summary>
    private const String COMMAND_GET_BINGO_EVENT_DATA = "getBingoData.php";
    /// <summary>
    /// Upper bound on a stage's star count. CommandDelegate_MyStage clamps stars with the literal 5
    /// rather than this constant, so changing one does not change the other.
    /// </summary>
    public const int STAGE_STAR_MAX_COUNT = 5;
    /// <summary>
    /// Minimum _myProfile._stagePos for IsFlagEvent. For example, a player at position 39 never
    /// sees the flag event, while one at 40 does if the server flag and user state also allow it.
    /// </summary>
    private const int FLAG_EVENT_STAGE_CONDITION = 40;

    private const String MAT_ADVERTISER_ID = "YOUR_MAT_ADVERTISER_ID";
    private const String MAT_CONVERSION_KEY = "YOUR_MAT_CONVERSION_KEY";

    /// <summary>
    /// Thresholds for the three flower-event rewards. Ten flowers unlock the clover item, five
    /// stages with four or more stars unlock the cherry item, and five battle stages cleared at
    /// least once unlock the gem item. The CanGet methods compare the counts with &gt;=.
    /// </summary>
    private const int FLOWEREVENT_MAX_FLOWER_COUNT = 10;
    private const int FLOWEREVENT_MAX_STARFLOWER_COUNT = 5;
    private const int FLOWEREVENT_MAX_BATTLESTAGE_COUNT = 5;

    public string productCode { get; set; }

    /// <summary>
    /// Latest currency snapshot. CommandDelegate_BuyDiamondResult and CommandDelegate_PurchaseInfo
    /// both overwrite it with their deserialized reply.
    /// </summary>
    public MoneyLogData moneyLogData;

    public GameObject _objThridParty;
    public GameObject _objManagerMissionStamp;

    /// <summary>
    /// Price string handed to ThirdPartyManager.OnPurchase after each successful diamond, item box,
    /// item pack or limited item pack result.
    /// </summary>
    public string buyJewelPrice = "0";

    #region Geom
    /// <summary>
    /// Notification objects reused for every local push. The RefleshPushLocalService methods set
    /// their text and delay, send them, and keep the ID in PlayerPrefs so the next refresh can
    /// cancel the pending one first.
    /// </summary>
    public ELANNotification _androidPushClover;
    public ELANNotification _androidPushAnimal;
    /// <summary>
    /// Reset in Awake and set only as the last step of Start. OnApplicationPause ignores pause and
    /// resume until it is true, so no reboot or token check happens while loading.
    /// </summary>
    static public bool _dataSuccess = false;
    // ----------------------------
	[System.NonSerialized]
    public bool _LGLoginSuccess = false;
    /// <summary>
    /// _LGLoginSuccess above is set by onGameStart once the native login result is stored. This
    /// flag is set by onGameRestart and onGameExit instead; it releases the login wait without
    /// success, so Start goes round its login loop again.
    /// </summary>
    bool _LGReStartSuccess = false;
    bool _LGSetClientInfoToPushSuccess = false;
    bool _LGUserProfile = false;

    // ----------------------------
    bool _LGServiceSuccess = false;
    /// <summary>
    /// Completion flags for native-layer calls. callback, reverseCallbackFromCore and
    /// onNoticeResult raise them when the matching service answers, and Start clears each one
    /// before its request and polls it between frames. _LGServiceSuccess, set by the init reply,
    /// also decides whether init is sent at all.
    /// </summary>
    bool _LGAddListener = false;
    bool _LGFriendEndLoop = false;
    bool _LGFriendSuccess = false;
    bool _LGAggregatedInfoLoop = false;
    bool _LGNoticeSuccess = false;
    bool _LGGameFriendEndLoop = false;
    bool _LGGameFriendSuccess = false;

	/// <summary>
	/// Ends the request loop in CoReloadFriendData. CommandDelegate_FriendData sets it together
	/// with _friendDataSuccess on the first successful reply.
	/// </summary>
	[System.NonSerialized]
    public bool _friendDataEndLoop = false;
    bool _friendDataSuccess = false;
    /// <summary>
    /// Set when CoReloadFriendData finishes; Start waits on it after the stage data has loaded.
    /// </summary>
    bool _reloadFriendData = false;

    /// <summary>
    /// Per-request flags for ManagerCommand replies. Each handler sets its flag only when in_result
    /// is 1, and Start polls it. Some flags are shared. _getEventStageCdnSuccess is raised by the
    /// event stage list, the event collection and the toy list handlers. _getSendList is raised by
    /// all four send-list handlers, which Start runs one after another.
    /// </summary>
    bool _getTimeSuccess = false;
    bool _getAnimalCdnSuccess = false;
    bool _getChapterCdnSuccess = false;
    bool _getEventStageCdnSuccess = false;
    bool _getBattleCdnSuccess = false;
    bool _getEnemyDataSuccess = false;
    bool _getStageCdnSuccess = false;
    bool _getSendList = false;
    bool _getFortuneCookieDataSuccess = false;
    bool _getDiaFlowerEventDataSuccess = false;
    bool _getFindFriendDataSuccess = false;
    bool _getBingoDataSuccess = false;
    bool _getAnimalVegetTable = false;

	[System.NonSerialized]
    public bool _enableNetwork;
	/// <summary>
	/// Load phase marker. Something outside this class must set it to eReady before Start proceeds.
	/// Start then moves it through eHSPLogin, eUpdataData and eUserInfo, and to eStageLoad when
	/// chapter assets have to be downloaded.
	/// </summary>
	[System.NonSerialized]
    public DataLoadState _state;

    [System.NonSerialized]
    public Protocol_FlowerEventList _flowerEventData;
    /// <summary>
    /// Filled only by CommandDelegate_FlowerUpEvent. While it is null, IsUpFlowerEventClear reports
    /// true and GetUpFlowerEventStageNo returns -1.
    /// </summary>
    [System.NonSerialized]
    public Protocol_FlowerUpEvent _upFlowerEventData;
    /// <summary>
    /// Vegetable upgrade tables, loaded in Start only when online. They come from the cached JSON
    /// if its version matches cdn aniVegetableVer, and from getVegetableData.php otherwise.
    /// GetAnimalUpgradeTable reads this field directly, so it must be loaded before any upgrade
    /// query.
    /// </summary>
    public ProtocolAnimalUpgradeTables animalUpgradeTables;

    /// <summary>
    /// Login failure text set by onGameRestart. On the next pass of Start's login loop it is shown
    /// in a WindowMessage, Start waits for the window to close, and the text is cleared. An empty
    /// string means there is nothing to show.
    /// </summary>
    string _lineIDfail = string.Empty;

    #endregion

    #region Vegetan
    /// <summary>
    /// Set by CommandDelegate_MyStage once the player's stage records are copied into _myProfile.
    /// Start waits on it before reloading friend data.
    /// </summary>
    bool _loadStageData = false;
    #endregion


    #region Hash
    /// <summary>
    /// Native bridge shared by every ZaldaTra request. It is static, so it is built only by the
    /// first Start that finds it null, on its own GameObject.
    /// </summary>
    public static ZaldaTraBehavior mBehavior;
    /// <summary>
    /// Token taken from the login result or from a getUserDefaultInfo reply. AggregatedInfo sends
    /// it as verifyToken, or an empty string when it is null or empty.
    /// </summary>
    public String mVerifyToken;

    /// <summary>
    /// Created in Start after the wait for eReady. Every method that builds a transactionId or txid
    /// calls random.Next, so those methods rely on Start having reached that point. The ids fall
    /// between 0 and 99999999.
    /// </summary>
    public static System.Random random;

    String mResultMsg;
    bool mIsFlagEventDataLoad = false;
    /// <summary>
    /// Set in the innermost PurchaseManager completion in Start, after init, product ids and
    /// product info have each finished; Start waits on it.
    /// </summary>
    bool isProductsInfoLoaded = false;

    /// <summary>
    /// One-shot completion action for AggregatedInfo. callback runs it and clears it when a
    /// getAggregatedInfo reply with status 0 arrives.
    /// </summary>
    Action onGetAggregatedInfoCompleted;
    #endregion

    #region Growthpot
    /// <summary>
    /// Static, so Growthy initialize and start run once per process. Start checks it before
    /// initialize and sets it after start.
    /// </summary>
    static bool _growthy_initialize = false;

    #endregion

    /// <summary>
    /// bLoadStageData is set false by StartLoad_StageData and true when CoLoadStageData has walked
    /// every stage name, whether or not each download succeeded.
    /// </summary>
    [System.NonSerialized]
    public bool bLoadStageData = false;
    /// <summary>
    /// Answer to the offline sync prompt. It is 0 while waiting, 1 from BtnSynYes and -1 from
    /// BtnSynNo; Start polls until it is non-zero.
    /// </summary>
    int synTry = 0;
    /// <summary>
    /// Blocks a second wing_refill.php while one is in flight. Update sets it, and
    /// CommandDelegate_WingRefill clears it whatever the result.
    /// </summary>
    bool callWingRefill = false;
    /// <summary>
    /// Time of the last pause, from Global.GetTime. On resume, OnApplicationPause compares it with
    /// the cdn reboot minutes.
    /// </summary>
    public int deactiveTime = 0;
    int reloadFriendStart = 0;
    int reloadFriendCount = 0;

    /// <summary>
    /// Static end flag for CoReloadRanking. CommandDelegate_Score sets it once every friend's score
    /// has been read.
    /// </summary>
    static public bool _scoreDataEndLoop = false;
    bool _scoreDataSuccess = false;
    /// <summary>
    /// True once the player's own mid has been sent and its score stored. Only the first ranking
    /// batch carries the own mid.
    /// </summary>
    bool _reloadMyScore = false;
    /// <summary>
    /// reloadScoreCount counts friends already put into a request. reloadScoreStart is the index of
    /// the first friend in the batch awaiting its reply, and CommandDelegate_Score writes scores
    /// from there.
    /// </summary>
    int reloadScoreStart = 0;
    int reloadScoreCount = 0;

    /// <summary>
    /// Clover total and next refill time worked out by RefleshClover. CommandDelegate_Refill copies
    /// them into Global once the server accepts the refill.
    /// </summary>
    int sendClover = 0;
    int sendCloverTimer = 0;
    /// <summary>
    /// Prevents overlapping clover_refill.php requests. CommandDelegate_Refill clears it whatever
    /// the result.
    /// </summary>
    bool refleshClovering = false;
    /// <summary>
    /// Seconds per regenerated clover. RefleshClover uses it to turn elapsed time into clovers and
    /// to move the next refill time forward.
    /// </summary>
    public static int cloverReloadDelta = 1800;

    public bool getPurchaseInfoData = false;

    public UserProfile _myProfile = new UserProfile();
    /// <summary>
    /// Game friends, filled page by page from getMyGameFriends replies. CommandDelegate_FriendData
    /// later updates them and sorts them with starComparer. Rankings and the Growthy friend count
    /// read this list.
    /// </summary>
    public List<UserProfile> _friendsProfile = new List<UserProfile>();
    /// <summary>
    /// Friends from getMyFriends. Once both lists are loaded, Start removes every entry whose mid
    /// also appears in _friendsProfile.
    /// </summary>
    public List<UserProfile> _inviteFriendsProfile = new List<UserProfile>();
    public List<ScoreInfo> _scorInfo = new List<ScoreInfo>();
    /// <summary>
    /// Ten chapter slots indexed by chapter number minus one. Start and CommandDelegate_ChapterCdn
    /// both write into them by that index.
    /// </summary>
    public ChapterMission[] _chapterMissionData = new ChapterMission[10];
    /// <summary>
    /// Event stage definitions appended by CommandDelegate_EventStageCdn. The Is...Event checks
    /// read only the last entry.
    /// </summary>
    public List<EventStage> _eventStageData = new List<EventStage>();
    public List<EventStageExpInfo> eventStageExpInfos = new List<EventStageExpInfo>();
    public List<UserEventStageCollction> userEventStageCollctionsList = new List<UserEventStageCollction>();
    public List<UserEventStageCollction> currentUserEventStageCollctionsList = new List<UserEventStageCollction>();
    public List<Protocol_BattleStage_> _battleStageData = new List<Protocol_BattleStage_>();
    /// <summary>
    /// Maps a target animal number to the source animal whose upgrade and star values
    /// EventChangeAnimal copies. SetEventChangeAnimalData fills it with fixed pairs.
    /// </summary>
    public Dictionary<int, int> _dicEventUpgradeAnimal = new Dictionary<int, int>();

    public List<ToyInfo> _toyData = new List<ToyInfo>();
    public List<ToyRef> _toyRef = new List<ToyRef>();
    /// <summary>
    /// Page size for getMyFriends and getMyGameFriends. Each request asks for up to 200 entries,
    /// starting after the ones already stored.
    /// </summary>
    readonly int QueryCountMax = 200;
    #region Server
    [System.NonSerialized]
    public Protocol_user _protoUser = new Protocol_user();
    /// <summary>
    /// Raw stage records from getListUserStage.php or the offline cache. The flower star count, the
    /// tutorial progress and the last reachable stage are read from it.
    /// </summary>
    public Protocol_Stage _protoStage = new Protocol_Stage();
    #endregion

    string mConfigKey = "YOUR_CONFIG_KEY";
    string mAppId = "YOUR_APP_ID";
    int mConnectionTimeout = 20000;
    string mGcmProjectNumber = "YOUR_GCM_PROJECT_NUMBER";

    /// <summary>
    /// stageName holds the base names of one chapter's stage files. FillStageName fills it and
    /// CoLoadStageData downloads them.
    /// </summary>
    [System.NonSerialized]
    public List<string> stageName = new List<string>();
    /// <summary>
    /// Tracks whether Growthy is running, so OnApplicationPause stops it on the first pause and
    /// restarts it on the next resume.
    /// </summary>
    bool isStart = true;

    protected override void Awake()
    {
        base.Awake();
        // Keeps this object alive across scene loads, so everything Start loads stays available to
        // every scene.
        DontDestroyOnLoad(this);

        _dataSuccess = false;
        // Normal stage records live at index stageno - 1, so stage numbers 1 to 1000 fit. Every
        // slot gets its own StageInfo so that CommandDelegate_MyStage can fill fields in place.
        _myProfile._stageList = new StageInfo[1000];
        for (int i = 0; i < _myProfile._stageList.Length; i++)
            _myProfile._stageList[i] = new StageInfo();
    }

    /// <summary>
    /// Sort order applied to _friendsProfile after each friend data reload.
    /// </summary>
    GameStarComparer starComparer = new GameStarComparer();

    /// <summary>
    /// Maps a zero-based stage index to a chapter: 0 to 8 is chapter 1, 9 to 24 is chapter 2, then
    /// blocks of 15. The division is between ints, so it truncates. For example, 39 gives 3 + 14/15
    /// = 3 + 0 = 3, and 40 gives 3 + 1 = 4. Callers pass stageno - 1, which places stages 26 to 40
    /// in chapter 3, the same ranges FillStageName uses.
    /// </summary>
    public static int GetChapterByStage(int in_stage)
    {
        if (in_stage < 9)
            return 1;
        if (in_stage < 25)
            return 2;
        return 3 + Mathf.CeilToInt((in_stage - 25) / 15);
    }

    public int GetFlowerCount()
    {
        return _myProfile._flower;
    }

    /// <summary>
    /// Counts every record in _protoStage.data with four or more stars, across normal, extra and
    /// event records alike. For example, stars 5, 3 and 4 give 2.
    /// </summary>
    public int GetStarFlowerCount()
    {
        int count = _protoStage.data.Count;
        int starFlowerCount = 0;

        for (int i = 0; i < count; ++i)
        {
            if (_protoStage.data[i].star >= 4) starFlowerCount++;
        }

        return starFlowerCount;
    }

    /// <summary>
    /// Counts battle stages whose ccnt is above zero.
    /// </summary>
    public int GetClearBattleStageCount()
    {
        int count = _battleStageData.Count;
        int battleStageCount = 0;

        for (int i = 0; i < count; ++i)
        {
            if (_battleStageData[i].ccnt > 0) battleStageCount++;
        }

        return battleStageCount;
    }

    /// <summary>
    /// The flower event needs a non-zero cdn fle, an online session and bit 0x01 of _protoUser.ex1.
    /// The other bits record claimed rewards: 0x02 clover, 0x04 cherry and 0x08 gem. For example,
    /// ex1 = 11 (0x0B) means the event is on and the clover and gem rewards are claimed, but not
    /// the cherry reward.
    /// </summary>
    public bool IsFlowerEvent()
    {
        if (ManagerCdn.instanse._cdnData.fle == 0 || !(Global._online))
            return false;

        int ex1 = _protoUser.ex1;

        if ((ex1 & 0x01) > 0)
            return true;

        return false;
    }

    public int GetFlowerEventMaxFlowerCount()
    {
        return FLOWEREVENT_MAX_FLOWER_COUNT;
    }

    public int GetFlowerEventMaxStarFlowerCount()
    {
        return FLOWEREVENT_MAX_STARFLOWER_COUNT;
    }

    public int GetFlowerEventMaxBattleStageCount()
    {
        return FLOWEREVENT_MAX_BATTLESTAGE_COUNT;
    }

    /// <summary>
    /// True only when all three reward bits 0x02, 0x04 and 0x08 are set in ex1.
    /// </summary>
    public bool CompleteFlowerEvent()
    {
        if (HaveGetFlowerEventCherryItem() && HaveGetFlowerEventCloverItem() && HaveGetFlowerEventGemItem())
            return true;

        return false;
    }

    /// <summary>
    /// A reward can be claimed when its ex1 bit is still clear and the matching count has reached
    /// its threshold. The cherry and gem methods below follow the same pattern. For example, 10
    /// flowers with bit 0x02 unset returns true; once the bit is set it returns false whatever the
    /// count.
    /// </summary>
    public bool CanGetFlowerEventCloverItem()
    {
        if (HaveGetFlowerEventCloverItem())
            return false;

        if (GetFlowerCount() >= FLOWEREVENT_MAX_FLOWER_COUNT)
            return true;

        return false;
    }

    public bool HaveGetFlowerEventCloverItem()
    {
        int ex1 = _protoUser.ex1;

        if ((ex1 & 0x02) > 0)
            return true;

        return false;
    }

    public bool CanGetFlowerEventCherryItem()
    {
        if (HaveGetFlowerEventCherryItem())
            return false;

        if (GetStarFlowerCount() >= FLOWEREVENT_MAX_STARFLOWER_COUNT)
            return true;

        return false;
    }

    public bool HaveGetFlowerEventCherryItem()
    {
        int ex1 = _protoUser.ex1;

        if ((ex1 & 0x04) > 0)
            return true;

        return false;
    }

    public bool CanGetFlowerEventGemItem()
    {
        if (HaveGetFlowerEventGemItem())
            return false;

        if (GetClearBattleStageCount() >= FLOWEREVENT_MAX_BATTLESTAGE_COUNT)
            return true;

        return false;
    }

    public bool HaveGetFlowerEventGemItem()
    {
        int ex1 = _protoUser.ex1;

        if ((ex1 & 0x08) > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Instantiates the third-party prefab only when no ThirdPartyManager instance is registered.
    /// </summary>
    void CreateThirdparty()
    {
        if (ThirdPartyManager.instance == null)
            Instantiate(_objThridParty);
    }

    /// <summary>
    /// Destroy takes effect only at the end of the frame, so the static reference is cleared here
    /// by hand. That way the CreateThirdparty call that follows in Start sees null and instantiates
    /// a fresh copy in the same frame.
    /// </summary>
    void DestroyThirdparty()
    {
        if (ThirdPartyManager.instance != null)
        {
            Destroy(ThirdPartyManager.instance.gameObject);
            ThirdPartyManager.instance = null;
        }
    }

    /// <summary>
    /// Start calls this only for the Japanese language while the mission stamp event runs.
    /// </summary>
    void CreateManagerMissionStamp()
    {
        if (ManagerMissionStamp.instance == null)
            Instantiate(_objManagerMissionStamp);
    }

    void DestroyManagerMissionStamp()
    {
        if (ManagerMissionStamp.instance != null)
            Destroy(ManagerMissionStamp.instance.gameObject);
    }

    IEnumerator Start()
    {
        // Start holds here until another component sets _state to eReady.
        while (_state != DataLoadState.eReady)
            yield return null;

        random = new System.Random();
        // The mid is cleared so it can be restored below from offline data; onGameStart overwrites
        // it on a successful login.
        _myProfile._mid = string.Empty;
        Global._online = true;

        // A previous session that ended with offline mode on left its server address, country, mid
        // and cdn version in FixSaveManager. These are restored here, and a network check decides
        // whether this run is online. Without that saved state the run is treated as online.
        if (FixSaveManager.HasKey("gameServerAddress") && FixSaveManager.GetInt("offlineMode", 0) == 1)
        {
            Global.gameServerAddress = FixSaveManager.GetString("gameServerAddress");
            if (Global.gameServerAddress.Length > 0)
            {
                Global.countryCode = FixSaveManager.GetString("countryCode");
                _myProfile._mid = FixSaveManager.GetString("_myProfile._mid");
                ManagerCdn.instanse._cdnData.cdnversion = FixSaveManager.GetInt("cdnversion");

                // Blocks until Global finishes its network check; Global._online then follows its
                // result.
                Global._instanse.CheckNetwork();
                while (!Global._enableNetworkWorkEnd)
                    yield return null;

                Global._online = Global._enableNetwork;
            }
        }
        else
        {
            Global._online = true;
        }

        // The ThirdPartyManager is rebuilt on each run: the old one is destroyed and a new one
        // instantiated.
        ManagerMenu.instance.RefleshNetIcon();
        DestroyThirdparty();
        CreateThirdparty();

        if (mBehavior == null)
        {
            GameObject behaviorObject = new GameObject(ZaldaTraBehavior.gGameObjectName);
            mBehavior = behaviorObject.AddComponent<ZaldaTraBehavior>();
        }

        _state = DataLoadState.eHSPLogin;
        Global._growthy = false;

        // SDK init runs only while _LGServiceSuccess is false. callback sets the flag and stores
        // the country and language codes from the reply. Growthy is then initialized unless an
        // earlier run already started it.
        if (!_LGServiceSuccess)
        {
            Dictionary<string, object> initParam = new Dictionary<string, object>();
            initParam.Add("appId", mAppId);
            initParam.Add("configKey", mConfigKey);
            initParam.Add("connectionTimeout", mConnectionTimeout);
            initParam.Add("gcmProjectNumber", mGcmProjectNumber);

            ZaldaTra.ZaldaTraRequestDataModel initRequest = new ZaldaTra.ZaldaTraRequestDataModel();
            initRequest.serviceId = "init";
            initRequest.transactionId = random.Next(0, 100000000).ToString();
            initRequest.request = makeJsonString(initParam);
            mBehavior.callNative(callback, initRequest);

            while (!_LGServiceSuccess)
                yield return null;

            if (!_growthy_initialize)
                Growthy.Growthy.initialize(mAppId, mConfigKey);

            Global._growthy = true;
        }
        yield return null;

        // The native event handlers are assigned before the addListener request goes out, and
        // Start waits for callback to confirm it.
        _LGAddListener = false;
        mBehavior.onGameStart = onGameStart;
        mBehavior.onGamePause = onGamePause;
        mBehavior.onGameResume = onGameResume;
        mBehavior.onGameRestart = onGameRestart;
        mBehavior.onGameExit = onGameExit;
        mBehavior.onNoticeResult = onNoticeResult;
        // In-app billing results go to PurchaseManager.PurchaseResponse as raw strings.
        mBehavior.onInAppBillingResult = (string result) => MonoSingleton<PurchaseManager>.Instance.PurchaseResponse(result);
        mBehavior.reverseCallbackFromCore = reverseCallbackFromCore;

        ZaldaTra.ZaldaTraRequestDataModel listenerRequest = new ZaldaTra.ZaldaTraRequestDataModel();
        listenerRequest.serviceId = "addListener";
        listenerRequest.transactionId = random.Next(0, 100000000).ToString();
        mBehavior.callNative(callback, listenerRequest);

        while (!_LGAddListener)
            yield return null;
        yield return null;

        Growthy.Growthy.trackSequentialEvent("_spl_", "_ini_");

        // Login loop. Each pass resets both flags, shows any pending failure message and waits
        // while ScreenLoad._showStart is set, then sends login. onGameStart ends the loop through
        // _LGLoginSuccess. onGameRestart or onGameExit set _LGReStartSuccess instead, which
        // repeats the pass.
        while (true)
        {
            yield return null;
            _LGLoginSuccess = false;
            _LGReStartSuccess = false;

            if (_lineIDfail.Length > 0)
            {
                WindowMessage failMessage = ManagerMenu.instance.OpenWindow("WindowMessage", false).GetComponent<WindowMessage>();
                failMessage._message = _lineIDfail;
                while (WindowMessage.instance != null)
                    yield return null;
                _lineIDfail = string.Empty;
            }

            while (ScreenLoad._showStart)
                yield return null;

            ZaldaTra.ZaldaTraRequestDataModel loginRequest = new ZaldaTra.ZaldaTraRequestDataModel();
            // Global._lineLoginFromGuest selects leadLineLogin for one request only. It is cleared
            // straight away, so later passes send plain login.
            loginRequest.serviceId = Global._lineLoginFromGuest ? "leadLineLogin" : "login";
            Global._lineLoginFromGuest = false;
            loginRequest.transactionId = random.Next(0, 100000000).ToString();
            mBehavior.callNative(callback, loginRequest);

            while (!_LGReStartSuccess && !_LGLoginSuccess)
                yield return null;

            if (_LGLoginSuccess)
                break;
        }

        // Push client info is registered only after a successful online login, and the reply is
        // not waited for.
        if (Global._online && _LGLoginSuccess)
        {
            yield return null;
            yield return null;
            yield return null;

            ZaldaTra.ZaldaTraRequestDataModel pushRequest = new ZaldaTra.ZaldaTraRequestDataModel();
            pushRequest.serviceId = "setClientInfoToPush";
            pushRequest.transactionId = random.Next(0, 100000000).ToString();
            mBehavior.callNative(callback, pushRequest);

            yield return null;
            yield return null;
            yield return null;
        }

        // Growthy gets the mid with a guest or non-guest login type, following Global._guestLogin
        // as set by onGameStart.
        if (Global._online && _LGLoginSuccess)
        {
            if (Global._guestLogin)
                Growthy.Growthy.setLoginUser(_myProfile._mid, Growthy.Growthy.UserLoginType.UserLoginTypeGuest);
            else
                Growthy.Growthy.setLoginUser(_myProfile._mid, Growthy.Growthy.UserLoginType.UserLoginTypeLine);
        }

        if (Global._online && ThirdPartyManager.instance != null)
            ThirdPartyManager.instance.Registration();

        // Waits until onNoticeResult reports status 23 or 26 for the notice screen opened by
        // ShowLineNotices; other statuses do not set the flag.
        if (Global._online)
        {
            _LGNoticeSuccess = false;
            ShowLineNotices();
            while (!_LGNoticeSuccess)
                yield return null;
        }

        // Pages through getMyFriends into _inviteFriendsProfile, starting each page at 1 + the
        // entries already held. With 450 friends the pages start at 1, 201 and 401.
        // reverseCallbackFromCore ends the loop when a page is empty or the stored count reaches
        // the reported total. Guest logins skip both friend lists.
        if (!Global._guestLogin && Global._online)
        {
            yield return null;
            _LGFriendEndLoop = false;
            while (!_LGFriendEndLoop)
            {
                _LGFriendSuccess = false;

                Dictionary<string, object> friendParam = new Dictionary<string, object>();
                friendParam.Add("display", QueryCountMax);
                friendParam.Add("start", 1 + _inviteFriendsProfile.Count);

                ZaldaTra.ZaldaTraRequestDataModel friendRequest = new ZaldaTra.ZaldaTraRequestDataModel();
                friendRequest.serviceId = "getMyFriends";
                friendRequest.transactionId = random.Next(0, 100000000).ToString();
                friendRequest.request = makeJsonString(friendParam);
                mBehavior.callNative(callback, friendRequest);

                while (!_LGFriendSuccess)
                    yield return null;
                yield return null;
            }
        }

        // Same paging for game friends into _friendsProfile. Here the reply handler sets both
        // _LGFriendSuccess and _LGGameFriendSuccess.
        if (!Global._guestLogin && Global._online)
        {
            yield return null;
            _LGGameFriendEndLoop = false;
            while (!_LGGameFriendEndLoop)
            {
                _LGGameFriendSuccess = false;

                Dictionary<string, object> gameFriendParam = new Dictionary<string, object>();
                gameFriendParam.Add("display", QueryCountMax);
                gameFriendParam.Add("start", 1 + _friendsProfile.Count);

                ZaldaTra.ZaldaTraRequestDataModel gameFriendRequest = new ZaldaTra.ZaldaTraRequestDataModel();
                gameFriendRequest.serviceId = "getMyGameFriends";
                gameFriendRequest.transactionId = random.Next(0, 100000000).ToString();
                gameFriendRequest.request = makeJsonString(gameFriendParam);
                mBehavior.callNative(callback, gameFriendRequest);

                while (!_LGGameFriendSuccess)
                    yield return null;
                yield return null;
            }
        }

        // Walks the list backwards so that RemoveAt only shifts entries already visited. Each
        // invite entry is dropped if its mid matches any game friend.
        if (!Global._guestLogin && Global._online)
        {
            for (int inviteIndex = _inviteFriendsProfile.Count - 1; inviteIndex >= 0; inviteIndex--)
            {
                string inviteMid = _inviteFriendsProfile[inviteIndex]._mid;
                foreach (UserProfile gameFriend in _friendsProfile)
                {
                    if (gameFriend._mid == inviteMid)
                    {
                        _inviteFriendsProfile.RemoveAt(inviteIndex);
                        break;
                    }
                }
            }
        }

        // Waits for the getAggregatedInfo reply; either callback or reverseCallbackFromCore can
        // set the flag.
        if (Global._online)
        {
            AggregatedInfo();
            _LGAggregatedInfoLoop = false;
            while (!_LGAggregatedInfoLoop)
                yield return null;
        }

        // Growthy.start runs only on Android or iPhone, and only once per process because of
        // _growthy_initialize.
        if (Global._growthy && Global._online && _LGLoginSuccess)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (!_growthy_initialize)
                {
                    Growthy.Growthy.start();
                    _growthy_initialize = true;
                }
                Growthy.Growthy.trackSequentialEvent("_bl_", "_ini_");
            }
        }

        // Creates the local asset folder that CoLoadStageData writes stage files into.
        string assetPath = Application.persistentDataPath + "/asset";
        if (!Directory.Exists(assetPath))
            Directory.CreateDirectory(assetPath);

        _state = DataLoadState.eUpdataData;
        yield return null;

        // When offline mode was on and the same mid left offline data, the player is asked whether
        // to upload it. The window receives the method names as strings, so they must match
        // BtnSynYes and BtnSynNo. Yes starts ManagerCaching synchronization and waits for it to
        // finish. Either answer marks the offline data for deletion after login.
        bool callDeleteOfflineData = false;
        if (Global._online && FixSaveManager.GetInt("offlineMode", 0) == 1)
        {
            string savedMid = FixSaveManager.GetString("_myProfile._mid");
            if (string.Equals(savedMid, _myProfile._mid) && ManagerCaching.instanse.HaveOfflineData())
            {
                synTry = 0;
                WindowMessage synMessage = ManagerMenu.instance.OpenWindow("WindowMessage", false).GetComponent<WindowMessage>();
                synMessage._showNoBtn = true;
                synMessage._hideCloseBtn = true;
                synMessage.receiveObj = gameObject;
                synMessage._textureName = "message_sync";
                synMessage._message = Global._instanse.GetString(EString.eMessageBox_OfflineModeSynStart);
                synMessage.functionYes = "BtnSynYes";
                synMessage.functionNo = "BtnSynNo";
                synMessage.functionClose = "BtnSynNo";

                while (synTry == 0)
                    yield return null;

                if (synTry == 1)
                {
                    ManagerCaching.instanse.TrySynchronization();
                    while (!ManagerCaching.instanse._synchronizationEnd)
                        yield return null;
                }
                callDeleteOfflineData = true;
            }
        }

        // Global.ResetTime receives the server timestamp before any of the LeftTime checks below
        // run.
        if (Global._online)
        {
            _getTimeSuccess = false;
            ManagerCommand.instanse.AddCommend("gettime.php", string.Empty, new CommandDelegate(CommandDelegate_GetTime), -1f);
            while (!_getTimeSuccess)
                yield return null;
        }

        _state = DataLoadState.eUserInfo;
        int loginResult = 0;
        // -1000 marks that no reply has arrived yet. CommandDelegate_Login replaces _protoUser
        // with the server's object, whose ret ends the wait.
        _protoUser.ret = -1000;

        if (Global._online)
        {
            RequestUserData("login.php");
            while (_protoUser.ret == -1000)
                yield return null;

            // loginResult keeps the first ret. A ret of -10 comes with an empty user from
            // CommandDelegate_Login, and Start resets the marker and sends join.php. _firstLogin
            // is therefore true only when join was needed.
            loginResult = _protoUser.ret;
            if (_protoUser.ret == -10)
            {
                _protoUser.ret = -1000;
                RequestUserData("join.php");
                while (_protoUser.ret == -1000)
                    yield return null;
            }
        }
        else
        {
            // Offline runs replay the cached user JSON through CommandDelegate_Login and restore
            // the clock from the cache's last timestamp.
            string userCaching = ManagerCaching.instanse.GetJsonString(TypeCaching.eUser);
            CommandDelegate_Login(1, userCaching, 0);
            Global.ResetTime(ManagerCaching.instanse._caching.lastts);
        }

        // User data is applied only when ret is 1, whether it came from login, join or the cache.
        if (_protoUser.ret == 1)
        {
            // While the abuse timestamp abuts is still ahead, an error window opens and the
            // coroutine then waits forever, so loading never continues.
            if (Global.LeftTime(_protoUser.abuts) > 0 && Global._online)
            {
                WindowMessage abuseMessage = ManagerMenu.instance.OpenWindow("WindowMessage", false).GetComponent<WindowMessage>();
                abuseMessage._textureName = "Error";
                abuseMessage._message = Global._instanse.GetString(EString.eMessageBox_Abusing);
                while (true)
                    yield return null;
            }

            Global._firstLogin = (loginResult == -10);

            Global._setDB = _protoUser.setdb;
            _myProfile._stagePos = _protoUser.stage;
            _myProfile._flower = _protoUser.flow;
            _myProfile._slot = _protoUser.slot;
            _myProfile._growTs = _protoUser.growts;
            _myProfile._message = _protoUser.message;
            _myProfile._msgOn = _protoUser.msgon;
            _myProfile._bestAnimal = _protoUser.banimal;
            _myProfile._weeknow = _protoUser.weeknow;
            _myProfile._weeklast = _protoUser.weeklast;
            _myProfile.classChkBtn = _protoUser.classChkBtn;
            _myProfile.idxSelectToy = _protoUser.idxSelectToy;
            _myProfile.levSelectToy = _protoUser.levSelectToy;
            _myProfile.isProfilePopupView = _protoUser.isProfilePopupView;

            // Cdn settings come from the first element of the user reply, and the chapter count is
            // capped at Global.maxChapter.
            ManagerCdn.instanse._cdnData = _protoUser.cdn[0];
            ManagerCdn.instanse._cdnData.cho = Mathf.Min(Global.maxChapter, ManagerCdn.instanse._cdnData.cho);
            Global._gameNotice = ManagerCdn.instanse._cdnData.notice > 0;

            // chapterno is 1-based, so chapter 3 writes slot 2.
            for (int chapterDataIndex = 0; chapterDataIndex < _protoUser.chapter.Count; chapterDataIndex++)
            {
                int chapterIndex = _protoUser.chapter[chapterDataIndex].chapterno - 1;
                if (chapterIndex < 1000)
                {
                    _chapterMissionData[chapterIndex]._state = (ChapterState)_protoUser.chapter[chapterDataIndex].state;
                    _chapterMissionData[chapterIndex]._missionProg1 = _protoUser.chapter[chapterDataIndex].mprog;
                    _chapterMissionData[chapterIndex]._missionState = (ChapterMissionState)_protoUser.chapter[chapterDataIndex].mstate;
                }
            }

            // Online, the player's stage records come from getListUserStage.php with ",mid,0,1";
            // offline they come from the cached stage JSON. Both go through
            // CommandDelegate_MyStage.
            if (Global._online)
            {
                string stageParam = "," + _myProfile._mid + ",0,1";
                ManagerCommand.instanse.AddCommend("getListUserStage.php", stageParam, new CommandDelegate(CommandDelegate_MyStage), -1f);
            }
            else
            {
                string stageCachingData = ManagerCaching.instanse.GetJsonString(TypeCaching.eStage);
                CommandDelegate_MyStage(1, stageCachingData, 0);
            }

            while (!_loadStageData)
                yield return null;

            // Friend details are merged only for non-guest online sessions, after the stage data
            // has loaded.
            if (!Global._guestLogin && Global._online)
            {
                _reloadFriendData = false;
                ReloadFriendData();
                while (!_reloadFriendData)
                    yield return null;
            }

            // Offline leftovers are removed once the sync question has been answered, and always
            // when the cdn reports offl as 0.
            if (callDeleteOfflineData || ManagerCdn.instanse._cdnData.offl == 0)
                ManagerCaching.instanse.DeleteOfflineData();
        }

        // Cache pattern used here for animals, enemies, chapters, battles, vegetable tables and
        // stages. The cached JSON is deserialized only to read its version. If that matches the
        // cdn version, the JSON is replayed through the same handler with in_caching 0, which does
        // not save again. Otherwise the script is requested, and a reply with in_caching above 1
        // refreshes the cache.
        bool animalReCaching = true;
        string animalCaching = SaveManager.GetString("Protocol_AnimalCdn", string.Empty);
        if (animalCaching.Length > 0)
        {
            Protocol_AnimalCdn cachedAnimal = JsonReader.Deserialize<Protocol_AnimalCdn>(animalCaching);
            if (ManagerCdn.instanse._cdnData.aniV == cachedAnimal.aniV)
            {
                CommandDelegate_AnimalCdn(1, animalCaching, 0);
                animalReCaching = false;
            }
        }
        if (animalReCaching)
        {
            _getAnimalCdnSuccess = false;
            ManagerCommand.instanse.AddCommend("getListAni.php", string.Empty, new CommandDelegate(CommandDelegate_AnimalCdn), -1f);
            while (!_getAnimalCdnSuccess)
                yield return null;
        }
        _getAnimalCdnSuccess = true;

        // Copies each owned animal's upgrade (upg) and star step (step) onto the CDN animal entry
        // with the same ano. Entries the user data does not list keep whatever values they had.
        for (int userAniIndex = 0; userAniIndex < _protoUser.ani.Count; userAniIndex++)
        {
            for (int cdnAniIndex = 0; cdnAniIndex < ManagerCdn.instanse._animals.data.Count; cdnAniIndex++)
            {
                if (_protoUser.ani[userAniIndex].ano == ManagerCdn.instanse._animals.data[cdnAniIndex].ano)
                {
                    ManagerCdn.instanse._animals.data[cdnAniIndex]._dataUpgrade = _protoUser.ani[userAniIndex].upg;
                    ManagerCdn.instanse._animals.data[cdnAniIndex]._dataStar = _protoUser.ani[userAniIndex].step;
                }
            }
        }

        if (!Global._online)
            ManagerCdn.instanse._cdnData.bon = 0;

        // Enemy data is loaded only in battle mode with an online session. Its cached version is
        // read from the cached object's aniV field.
        if (ManagerCdn.instanse._cdnData.IsBattleMod() && Global._online)
        {
            bool enemyReCaching = true;
            string enemyCaching = SaveManager.GetString("Protocol_EnemyCdn", string.Empty);
            if (enemyCaching.Length > 0)
            {
                Protocol_EnemyCdn cachedEnemy = JsonReader.Deserialize<Protocol_EnemyCdn>(enemyCaching);
                if (ManagerCdn.instanse._cdnData.enemyV == cachedEnemy.aniV)
                {
                    CommandDelegate_EnemyCdn(1, enemyCaching, 0);
                    enemyReCaching = false;
                }
            }
            if (enemyReCaching)
            {
                ManagerCommand.instanse.AddCommend("getListEnemy.php", string.Empty, new CommandDelegate(CommandDelegate_EnemyCdn), -1f);
                while (!_getEnemyDataSuccess)
                    yield return null;
            }
            _getEnemyDataSuccess = true;
        }

        bool chapterReCaching = true;
        string chapterCaching = SaveManager.GetString("Protocol_ChapterCdn", string.Empty);
        if (chapterCaching.Length > 0)
        {
            Protocol_ChapterCdn cachedChapter = JsonReader.Deserialize<Protocol_ChapterCdn>(chapterCaching);
            if (ManagerCdn.instanse._cdnData.chapterV == cachedChapter.chapterV)
            {
                CommandDelegate_ChapterCdn(1, chapterCaching, 0);
                chapterReCaching = false;
            }
        }
        if (chapterReCaching)
        {
            _getChapterCdnSuccess = false;
            ManagerCommand.instanse.AddCommend("getChapterList.php", string.Empty, new CommandDelegate(CommandDelegate_ChapterCdn), -1f);
            while (!_getChapterCdnSuccess)
                yield return null;
        }
        _getChapterCdnSuccess = true;

        // Event stages load only when cdn invt is non-zero. A newer cdn stv than the stored
        // EventStageVersion, a missing version or an empty cached list forces
        // getEventStageList.php; otherwise the cached list is replayed. Online sessions then
        // request getEventStageCollection.php with the number of event stages loaded.
        if (ManagerCdn.instanse._cdnData.invt != 0)
        {
            if (SaveManager.HasKey("EventStageVersion"))
            {
                int cacheVersion = SaveManager.GetInt("EventStageVersion");
                if (ManagerCdn.instanse._cdnData.stv > cacheVersion)
                {
                    RequestEventStageData();
                }
                else
                {
                    string eventStageCaching = SaveManager.GetString("Protocol_EventStageListCdn", string.Empty);
                    if (string.IsNullOrEmpty(eventStageCaching))
                        RequestEventStageData();
                    else
                        CommandDelegate_EventStageCdn(1, eventStageCaching, 0);
                }
            }
            else
            {
                RequestEventStageData();
            }

            while (!_getEventStageCdnSuccess)
                yield return null;
            if (Global._online)
            {
                _getEventStageCdnSuccess = false;
                ManagerCommand.instanse.AddCommend("getEventStageCollection.php", "," + _eventStageData.Count, new CommandDelegate(CommandDelegate_EventStageCollectionCdn), -1f);
                while (!_getEventStageCdnSuccess)
                    yield return null;
            }
        }
        else
        {
            // With event stages off the list is emptied, so the event checks find no entries.
            _eventStageData.Clear();
        }

        // Online, the toy list comes from getToy.php; offline, from its cached copy if one exists.
        // CommandDelegate_ToyList sets _getEventStageCdnSuccess, the flag this loop polls.
        if (Global._online)
        {
            ManagerCommand.instanse.AddCommend("getToy.php", string.Empty, new CommandDelegate(CommandDelegate_ToyList), -1f);
            while (!_getEventStageCdnSuccess)
                yield return null;
        }
        else
        {
            string toyCaching = SaveManager.GetString("Protocol_getToy", string.Empty);
            if (toyCaching.Length > 0)
                CommandDelegate_ToyList(1, toyCaching, 0);
        }

        // In battle mode online, the player's battle progress is fetched first, then the battle
        // stage table through the cache pattern.
        if (ManagerCdn.instanse._cdnData.IsBattleMod() && Global._online)
        {
            _getBattleCdnSuccess = false;
            string battleParam = "," + _myProfile._mid;
            ManagerCommand.instanse.AddCommend("getBattle.php", battleParam, new CommandDelegate(CommandDelegate_BattleStageData), -1f);
            while (!_getBattleCdnSuccess)
                yield return null;
        }

        if (ManagerCdn.instanse._cdnData.IsBattleMod() && Global._online)
        {
            bool battleReCaching = true;
            string battleCaching = SaveManager.GetString("Protocol_BattleCdn", string.Empty);
            if (battleCaching.Length > 0)
            {
                Protocol_BattleCdn cachedBattle = JsonReader.Deserialize<Protocol_BattleCdn>(battleCaching);
                if (ManagerCdn.instanse._cdnData.blv == cachedBattle.battleListV)
                {
                    CommandDelegate_BattleCdn(1, battleCaching, 0);
                    battleReCaching = false;
                }
            }
            if (battleReCaching)
            {
                _getBattleCdnSuccess = false;
                ManagerCommand.instanse.AddCommend("getListBattle.php", string.Empty, new CommandDelegate(CommandDelegate_BattleCdn), -1f);
                while (!_getBattleCdnSuccess)
                    yield return null;
            }
        }

        // Vegetable upgrade tables follow the cache pattern, keyed by aniVegetableVer. Offline
        // runs leave animalUpgradeTables unset.
        if (Global._online)
        {
            bool vegetReCaching = true;
            string vegetCaching = SaveManager.GetString("CommandDelegateGetAnimalVegetTable", string.Empty);
            if (vegetCaching.Length > 0)
            {
                ProtocolAnimalUpgradeTables cachedVeget = JsonReader.Deserialize<ProtocolAnimalUpgradeTables>(vegetCaching);
                if (ManagerCdn.instanse._cdnData.aniVegetableVer == cachedVeget.version)
                {
                    CommandDelegateGetAnimalVegetTable(1, vegetCaching, 0);
                    vegetReCaching = false;
                }
            }
            if (vegetReCaching)
            {
                _getAnimalVegetTable = false;
                ManagerCommand.instanse.AddCommend("getVegetableData.php", string.Empty, new CommandDelegate(CommandDelegateGetAnimalVegetTable), -1f);
                while (!_getAnimalVegetTable)
                    yield return null;
            }
        }

        // Fortune cookie data is requested for returning, non-guest online players whose user data
        // flags the event. Languages other than the four listed send no language field.
        if (!Global._firstLogin && !Global._guestLogin && Global._online && _protoUser.CheckFortuneCookieEvent())
        {
            string fortuneParam = string.Empty;
            if (Global.systemLanguage == CurrLang.eJapan)
                fortuneParam += ",jp";
            else if (Global.systemLanguage == CurrLang.eTaiwan)
                fortuneParam += ",tw";
            else if (Global.systemLanguage == CurrLang.eThailand)
                fortuneParam += ",th";
            else if (Global.systemLanguage == CurrLang.eEnglish)
                fortuneParam += ",us";

            ManagerCommand.instanse.AddCommend("fortuneCookie.php", fortuneParam, new CommandDelegate(CommandDelegate_FortuneCookie), -1f);
            while (!_getFortuneCookieDataSuccess)
                yield return null;
        }

        // Each optional event manager is set up in turn. The conditions come from the user reply
        // and cdn values loaded above.
        if (IsFlagEvent())
            yield return StartCoroutine(DoCreateFlagEventManager());

        if (Global._online && !Global._guestLogin && !Global._firstLogin && IsUpFlowerEventOn())
        {
            ManagerCommand.instanse.AddCommend("getFlowerUpEvent.php", string.Empty, new CommandDelegate(CommandDelegate_FlowerUpEvent), -1f);
            while (!_getDiaFlowerEventDataSuccess)
                yield return null;
        }

        if (IsMissionStampEventOn() && Global.systemLanguage == CurrLang.eJapan)
            CreateManagerMissionStamp();

        if (Global._online && GetFindFriendsIndex() > 0)
        {
            ManagerCommand.instanse.AddCommend("getFindFriendsCount.php", string.Empty, new CommandDelegate(CommandDelegate_FindFriendEventCheck), 0.5f);
            while (!_getFindFriendDataSuccess)
                yield return null;
        }

        if (Global._online && !Global._guestLogin && IsOnVegetableStage())
            yield return StartCoroutine(DoCreateVegetableManager());

        if (IsItemBoxEvent())
            yield return StartCoroutine(DoCreateItemBoxManager());

        if (IsWebEvent())
            yield return StartCoroutine(DoCreateWebEventManager());

        // ManagerBingo requests its user data, getBingoData.php then fills ManagerBingo.BingoData,
        // and only after that are the chapter stage data and dummy data built.
        if (IsBingoEvent())
        {
            yield return StartCoroutine(DoCreateBingoEventManagerRoutine());

            ManagerCommand.instanse.AddCommend(COMMAND_GET_BINGO_EVENT_DATA, string.Empty, new CommandDelegate(Commanddelegate_BingoEvent), -1f);
            while (!_getBingoDataSuccess)
                yield return null;

            MonoSingleton<ManagerBingo>.Instance.SetBingoChapterStageData();
            MonoSingleton<ManagerBingo>.Instance.SetBingoChapterDummyData();
        }

        if (Global._instanse.IsUserState(true) && _protoUser.isPocketEvent > 0)
            yield return StartCoroutine(DoPocketEventManagerInit());

        if (Global._online)
            yield return StartCoroutine(DoCreateGrowthyManager());

        // Purchase setup chains Init, product ids and product info, each starting from the
        // completion of the one before. Start waits until the last completion sets
        // isProductsInfoLoaded.
        if (Global._online)
        {
            MonoSingleton<PurchaseManager>.Instance.Init(() =>
            {
                MonoSingleton<PurchaseManager>.Instance.ProductIdsRequest(PurchaseManager.PurchasePlaceType.NONE, () =>
                {
                    MonoSingleton<PurchaseManager>.Instance.ProductsInfoRequest(() =>
                    {
                        isProductsInfoLoaded = true;
                    });
                });
            });

            while (!isProductsInfoLoaded)
                yield return null;
            yield return null;
        }
        yield return null;

        // String table file chosen by language, with the English file as the fallback.
        string stringFileName = "stringE.xml";
        if (Global.systemLanguage == CurrLang.eJapan)
            stringFileName = "stringJ.xml";
        else if (Global.systemLanguage == CurrLang.eTaiwan)
            stringFileName = "stringTa.xml";
        else if (Global.systemLanguage == CurrLang.eThailand)
            stringFileName = "stringTh.xml";
        else if (Global.systemLanguage == CurrLang.eKorean)
            stringFileName = "stringK.xml";

        // A newer string table is downloaded only when cdn textV is above the version saved for
        // this language (1 if none) and at least 3. For example, textV 5 with saved 4 downloads,
        // while textV 2 never does. The saved version is raised only after a non-empty download
        // has been written.
        if (Global._online
            && ManagerCdn.instanse._cdnData.textV > PlayerPrefs.GetInt("_stringV" + Global.systemLanguage, 1)
            && ManagerCdn.instanse._cdnData.textV >= 3)
        {
            WWW stringDownload = new WWW(Global.cdnAddress + "/asset/" + stringFileName);
            yield return stringDownload;

            if (stringDownload.error == null && stringDownload.text.Length > 0)
            {
                byte[] stringBytes = Encoding.UTF8.GetBytes(stringDownload.text);
                using (FileStream stringStream = new FileStream(Application.persistentDataPath + "/" + stringFileName, FileMode.Create))
                {
                    stringStream.Write(stringBytes, 0, stringBytes.Length);
                }
                stringDownload.Dispose();
                PlayerPrefs.SetInt("_stringV" + Global.systemLanguage, ManagerCdn.instanse._cdnData.textV);
            }
        }

        // With textV 3 or more, the string table is parsed from Global.localPath. A failed or
        // empty read leaves Global's current string data in place.
        if (ManagerCdn.instanse._cdnData.textV >= 3)
        {
            WWW stringLoad = new WWW(Global.localPath + "/" + stringFileName);
            yield return stringLoad;

            if (stringLoad.error == null && stringLoad.text.Length > 0)
            {
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                // A null XmlResolver stops the reader from resolving external resources referenced
                // by the document.
                xmlSettings.XmlResolver = null;
                using (StringReader stringReader = new StringReader(stringLoad.text))
                using (XmlReader xmlReader = XmlReader.Create(stringReader, xmlSettings))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(StringArrayData));
                    Global._instanse._stringData = (StringArrayData)serializer.Deserialize(xmlReader);
                }
            }
        }

        bool stageReCaching = true;
        string stageCaching = SaveManager.GetString("Protocol_StageCdn", string.Empty);
        if (stageCaching.Length > 0)
        {
            Protocol_StageCdn cachedStage = JsonReader.Deserialize<Protocol_StageCdn>(stageCaching);
            if (ManagerCdn.instanse._cdnData.stageV == cachedStage.stageV)
            {
                CommandDelegate_StageCdn(1, stageCaching, 0);
                stageReCaching = false;
            }
        }
        if (stageReCaching)
        {
            _getStageCdnSuccess = false;
            ManagerCommand.instanse.AddCommend("getListStage.php", string.Empty, new CommandDelegate(CommandDelegate_StageCdn), -1f);
            while (!_getStageCdnSuccess)
                yield return null;
        }
        _getStageCdnSuccess = true;

        // Each send list is fetched once per install. Its PlayerPrefs key is written before the
        // request, so later runs skip it. The handlers store per-friend expiry times under hashed
        // keys.
        if (Global._online)
        {
            if (!PlayerPrefs.HasKey("sendCloverList"))
            {
                PlayerPrefs.SetInt("sendCloverList", 1);
                _getSendList = false;
                ManagerCommand.instanse.AddCommend("getListSend.php", ",0", new CommandDelegate(CommandDelegate_SendClover), -1f);
                while (!_getSendList)
                    yield return null;
            }

            if (!PlayerPrefs.HasKey("requestCloverList"))
            {
                PlayerPrefs.SetInt("requestCloverList", 1);
                _getSendList = false;
                ManagerCommand.instanse.AddCommend("getListSend.php", ",100", new CommandDelegate(CommandDelegate_RequestClover), -1f);
                while (!_getSendList)
                    yield return null;
            }

            if (!PlayerPrefs.HasKey("requestFPList"))
            {
                PlayerPrefs.SetInt("requestFPList", 1);
                _getSendList = false;
                ManagerCommand.instanse.AddCommend("getListSend.php", ",103", new CommandDelegate(CommandDelegate_RequestFP), -1f);
                while (!_getSendList)
                    yield return null;
            }

            if (!PlayerPrefs.HasKey("inviteList"))
            {
                PlayerPrefs.SetInt("inviteList", 1);
                _getSendList = false;
                ManagerCommand.instanse.AddCommend("getListSend.php", ",79", new CommandDelegate(CommandDelegate_Invite), -1f);
                while (!_getSendList)
                    yield return null;
            }
        }

        if (Global._growthy && Global._online && _LGLoginSuccess)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                Growthy.Growthy.trackSequentialEvent("_al_", "_ini_");
        }

        // Sends the first Growthy profile from the user data, with isUpdate false.
        SendUserInfoGrowthyData(_protoUser, false);

        if (Global._online)
            ManagerCaching.instanse.StartCaching();

        // SetEventChangeAnimalData fills the dictionary with Dictionary.Add, so it must run only
        // once; a second call throws on the duplicate keys.
        SetEventChangeAnimalData();

        // Checks whether the current chapter's stage files are on disk by loading the last name
        // FillStageName produces. If that file cannot be read, the whole chapter is downloaded and
        // Start waits for it. Chapters beyond cdn cho are not checked.
        int nowChapter = GetChapterByStage(_protoUser.stage);
        if (nowChapter <= ManagerCdn.instanse._cdnData.cho)
        {
            FillStageName(nowChapter);
            string lastStageFile = Global.GetHashfromText(stageName[stageName.Count - 1] + ".xml") + ".xml";
            WWW stageCheck = new WWW(Global.localPath + "/asset/" + lastStageFile);
            yield return stageCheck;

            if (stageCheck.error != null)
            {
                _state = DataLoadState.eStageLoad;
                StartLoad_StageData();
                while (!bLoadStageData)
                    yield return null;
            }
        }

        // Marks the load complete, which turns on pause and resume handling.
        _dataSuccess = true;
        yield return null;
    }

    public void AggregatedInfo(Action onGetAggregatedInfoCompleted = null)
    {
        if (onGetAggregatedInfoCompleted != null)
            this.onGetAggregatedInfoCompleted = onGetAggregatedInfoCompleted;

        ZaldaTra.ZaldaTraRequestDataModel request = new ZaldaTra.ZaldaTraRequestDataModel();
        request.serviceId = "getAggregatedInfo";
        request.transactionId = random.Next(0, 100000000).ToString();

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("txid", random.Next(0, 100000000).ToString());
        param.Add("start", 1);
        param.Add("display", 2);
        param.Add("factor", 1);
        param.Add("contentId", "@all");
        param.Add("verifyToken", string.IsNullOrEmpty(mVerifyToken) ? string.Empty : mVerifyToken);
        param.Add("aggregateCommandOption", "verify");

        request.request = makeJsonString(param);
        mBehavior.callNative(callback, request);
    }

    /// <summary>
    /// Each DoCreate wrapper calls one manager's setup and yields a single frame, so Start can run
    /// them with yield return StartCoroutine in a fixed order.
    /// </summary>
    IEnumerator DoCreateVegetableManager()
    {
        MonoSingleton<VegetableStageManager>.Instance.Init();
        yield return null;
    }

    /// <summary>
    /// The flag event data request is sent here, and nothing waits for its reply.
    /// </summary>
    IEnumerator DoCreateFlagEventManager()
    {
        MonoSingleton<FlagEventManager>.Instance.Init();
        MonoSingleton<FlagEventManager>.Instance.OnRequestFlagEventData(false);
        yield return null;
    }

    IEnumerator DoCreateGrowthyManager()
    {
        MonoSingleton<ManagerGrowthy>.Instance.Init();
        yield return null;
    }

    IEnumerator DoCreateItemBoxManager()
    {
        MonoSingleton<ItemBoxManager>.Instance.Init();
        yield return null;
    }

    IEnumerator DoCreateWebEventManager()
    {
        MonoSingleton<ManagerWebEvent>.Instance.Init();
        yield return null;
    }

    IEnumerator DoPocketEventManagerInit()
    {
        MonoSingleton<PocketEventManager>.Instance.Init();
        yield return null;
    }

    IEnumerator DoCreateBingoEventManagerRoutine()
    {
        MonoSingleton<ManagerBingo>.Instance.OnRequestBingoEventUserData();
        yield return null;
    }

    /// <summary>
    /// Clears bLoadStageData before starting the download, so callers can poll it right after this
    /// returns.
    /// </summary>
    public void StartLoad_StageData()
    {
        bLoadStageData = false;
        StartCoroutine(CoLoadStageData());
    }

    /// <summary>
    /// Builds one chapter's file names: first any sub stages listed for that chapter, then its
    /// regular stages. Chapter 1 is nlt1 to nlt9 and chapter 2 is nlt10 to nlt25. Chapter n of 3 or
    /// more starts at 26 + (n − 3) × 15 and runs 15 stages, so chapter 4 gives nlt49-1 to nlt49-5,
    /// then nlt41 to nlt55. The last name is the chapter's final regular stage, and a chapter below
    /// 1 leaves the list empty.
    /// </summary>
    public void FillStageName(int in_chapter)
    {
        stageName.Clear();

        string subStageBase = string.Empty;
        int subStageCount = 0;
        switch (in_chapter)
        {
            case 2: subStageBase = "nlt12"; subStageCount = 1; break;
            case 3: subStageBase = "nlt32"; subStageCount = 4; break;
            case 4: subStageBase = "nlt49"; subStageCount = 5; break;
            case 6: subStageBase = "nlt78"; subStageCount = 7; break;
            case 9: subStageBase = "nlt118"; subStageCount = 5; break;
            case 10: subStageBase = "nlt137"; subStageCount = 5; break;
        }

        for (int sub = 1; sub <= subStageCount; sub++)
            stageName.Add(subStageBase + "-" + sub);

        int firstStage;
        int lastStage;
        if (in_chapter == 1)
        {
            firstStage = 1;
            lastStage = 9;
        }
        else if (in_chapter == 2)
        {
            firstStage = 10;
            lastStage = 25;
        }
        else if (in_chapter >= 3)
        {
            firstStage = 26 + (in_chapter - 3) * 15;
            lastStage = firstStage + 14;
        }
        else
        {
            return;
        }

        for (int stage = firstStage; stage <= lastStage; stage++)
            stageName.Add("nlt" + stage);
    }

    /// <summary>
    /// Downloads each hashed stage file from the cdn stage folder one at a time and writes its text
    /// into the asset folder. Failed requests are skipped. bLoadStageData is set once the whole
    /// list has been walked.
    /// </summary>
    IEnumerator CoLoadStageData()
    {
        for (int i = 0; i < stageName.Count; i++)
        {
            string fileName = Global.GetHashfromText(stageName[i] + ".xml") + ".xml";
            WWW www = new WWW(Global.cdnAddress + "/stage/" + fileName);
            yield return www;

            if (www.error == null && www.text.Length > 0)
            {
                string filePath = Application.persistentDataPath + "/asset/" + fileName;
                try
                {
                    // A reply of 1024 bytes or less jumps to the catch, which deletes any file at
                    // that path; File.Delete does nothing when no file exists.
                    if (www.bytes.Length <= 1024)
                        throw new Exception("stage data too small");

                    byte[] arrInput = Encoding.UTF8.GetBytes(www.text);
                    using (FileStream fs = new FileStream(filePath, FileMode.Create))
                    {
                        fs.Write(arrInput, 0, arrInput.Length);
                    }
                    www.Dispose();
                }
                catch
                {
                    File.Delete(filePath);
                }
            }
        }

        bLoadStageData = true;
        yield return null;
    }

    /// <summary>
    /// Called by name from the sync window built in Start, as is BtnSynNo.
    /// </summary>
    void BtnSynYes()
    {
        synTry = 1;
    }

    void BtnSynNo()
    {
        synTry = -1;
    }

    /// <summary>
    /// Builds the comma-led parameter string: a country code chosen by language (US as the
    /// fallback), the app version, display name, device model and device name.
    /// </summary>
    void RequestUserData(string in_command)
    {
        string data = string.Empty;
        if (Global.systemLanguage == CurrLang.eJapan)
            data += ",JP";
        else if (Global.systemLanguage == CurrLang.eTaiwan)
            data += ",TW";
        else if (Global.systemLanguage == CurrLang.eThailand)
            data += ",TH";
        else if (Global.systemLanguage == CurrLang.eKorean)
            data += ",KR";
        else
            data += ",US";

        // The app version loses its dots and gains 10000. For example, "1.2.3" becomes 123 + 10000
        // = 10123, so the data reads ",JP,10123,name,model,device".
        int appVersion = int.Parse(Global.appVersion.Replace(".", string.Empty)) + 10000;
        data = data + "," + appVersion;
        data = data + "," + _myProfile._displayName;
        data = data + "," + SystemInfo.deviceModel;
        data = data + "," + SystemInfo.deviceName;

        ManagerCommand.instanse.AddCommend(in_command, data, new CommandDelegate(CommandDelegate_Login), -1f);
    }

    /// <summary>
    /// Reads the chapter of the stage slot at _stagePos − 1. If the slot at _stagePos belongs to a
    /// different chapter and _chapterMissionData at index chapter is open, it moves on one. With
    /// slots filled by CommandDelegate_MyStage, _stagePos 25 compares chapter 2 with chapter 3 and
    /// returns 3 when slot 2 is open. A _stagePos of 0 returns 1.
    /// </summary>
    public int GetNowChapter()
    {
        int chapter = 1;
        if (_myProfile._stagePos > 0)
        {
            StageInfo lastStage = _myProfile._stageList[_myProfile._stagePos - 1];
            chapter = lastStage._cIndex;
            if (lastStage._cIndex != _myProfile._stageList[_myProfile._stagePos]._cIndex
                && _chapterMissionData[chapter]._state == ChapterState.eOpen)
                chapter++;
        }
        return chapter;
    }

    /// <summary>
    /// On Android, the back key opens an exit box, or closes it when the exit box is already
    /// showing. BtnExit is called by name from that box.
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && SystemBox.instance == null)
            {
                GameObject prefab = Resources.Load("Prefab/SystemBox Root") as GameObject;
                SystemBox box = Instantiate(prefab).GetComponent<SystemBox>();
                box._textureName = "ExitGame";
                box._message = Global._instanse.GetString(EString.eMessageBox__Exit);
                box.receiveObj = gameObject;
                box.functionYes = "BtnExit";
                box._textBtnOk.text = Global._instanse.GetString(EString.Btn_OK);
            }
            else if (Input.GetKeyDown(KeyCode.Escape) && SystemBox.instance != null && SystemBox.instance._textureName == "ExitGame")
            {
                SystemBox.instance.BtnClose();
            }
        }

        // While a battle or race window is open, wing_refill.php is queued once the refill time
        // has passed and wings are below the maximum; callWingRefill blocks repeats until the
        // reply.
        if (WindowBattleStage._instance != null || WindowReadyRace.instance != null)
        {
            if (Global.LeftTime(_protoUser.wingts) < 0 && _protoUser.wing < _protoUser.wingm && !callWingRefill)
            {
                callWingRefill = true;
                ManagerCommand.instanse.AddCommend("wing_refill.php", string.Empty, new CommandDelegate(CommandDelegate_WingRefill), 0.5f);
            }
        }
    }

    /// <summary>
    /// Applies the new wing count and refill time, and logs the difference to Growthy when the
    /// reply shows a change. callWingRefill is cleared for any result, so Update can try again. The
    /// reply is deserialized before its result is checked.
    /// </summary>
    void CommandDelegate_WingRefill(int in_result, string in_data, int in_caching)
    {
        Protocol_GameStart data = JsonReader.Deserialize<Protocol_GameStart>(in_data);
        if (in_result == 1)
        {
            _protoUser.wing = data.wing;
            _protoUser.wingts = data.wingts;

            if (data.IsDifferenceWing())
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Wing, data.GetWingDifference(), 0, data.aWing, 0, "G019", string.Empty);
                SendUserInfoGrowthyData(data, true);
            }
        }
        callWingRefill = false;
    }

    /// <summary>
    /// Stores the friend count for the find-friends event; Start waits on the flag.
    /// </summary>
    void CommandDelegate_FindFriendEventCheck(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_FindFriendEvent data = JsonReader.Deserialize<Protocol_FindFriendEvent>(in_data);
            ManagerWorld._findFriendCount = data.friendCnt;
            _getFindFriendDataSuccess = true;
        }
    }

    void OnApplicationQuit()
    {
    }

    /// <summary>
    /// Growthy is stopped on pause and restarted on resume, with isStart tracking which call comes
    /// next. On pause, deactiveTime is stored and pending Growthy present events are flushed.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        bool isMobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;

        if (Global._growthy && Global._online && _dataSuccess)
        {
            if (pause && isStart)
            {
                Growthy.Growthy.stop();
                isStart = false;
            }
            else if (!isStart)
            {
                Growthy.Growthy.start();
                isStart = true;
            }
        }

        if (Global._online && _dataSuccess)
        {
            if (!pause)
            {
                // On resume after more than reboot minutes away while the Menu scene is loaded,
                // the game reboots; for example, reboot 10 means any pause longer than 600
                // seconds. Other mobile resumes check the token through verifyToken.php when
                // ManagerCommand can take a command.
                if (deactiveTime > 0
                    && Global.GetTime() - deactiveTime > 60 * ManagerCdn.instanse._cdnData.reboot
                    && Application.loadedLevelName == "Menu")
                {
                    ManagerCommand.ReBoot();
                }
                else if (isMobile)
                {
                    if (ManagerCommand.instanse.CanCommand())
                        ManagerCommand.instanse.AddCommend("verifyToken.php", string.Empty, new CommandDelegate(CommandDelegate_VerifyToken), 0.5f);
                }
            }
            else
            {
                deactiveTime = Global.GetTime();
                if (Global._growthy && Global._online && isMobile)
                    Growthy.Growthy.flushPresentReceivedEvents();
            }
        }
    }

    /// <summary>
    /// The same four status codes that onGameRestart handles open the relogin box here; any other
    /// token result is ignored.
    /// </summary>
    void CommandDelegate_VerifyToken(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_VerifyToken data = JsonReader.Deserialize<Protocol_VerifyToken>(in_data);
            if (data.retToken == 412 || data.retToken == 401 || data.retToken == 26100 || data.retToken == 26000)
                LogoutAndReLogin();
        }
    }

    /// <summary>
    /// Both the OK and the close button call BtnLogoutAndRelogin by name. That sends
    /// deleteAuthInfo, and callback reboots when the reply arrives.
    /// </summary>
    void LogoutAndReLogin()
    {
        GameObject prefab = Resources.Load("Prefab/SystemBox Root") as GameObject;
        SystemBox box = Instantiate(prefab).GetComponent<SystemBox>();
        box._textureName = "Error";
        box._message = Global._instanse.GetString(EString.eMessageBox_TryReLogin);
        box.receiveObj = gameObject;
        box.functionYes = "BtnLogoutAndRelogin";
        box.functionClose = "BtnLogoutAndRelogin";
    }

    void BtnLogoutAndRelogin()
    {
        LineLoginOut();
    }

    /// <summary>
    /// Flushes pending Growthy events on mobile before quitting.
    /// </summary>
    void BtnExit()
    {
        if (Global._growthy && Global._online)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                Growthy.Growthy.flushPresentReceivedEvents();
        }
        Application.Quit();
    }

    /// <summary>
    /// Sends getMyScore with a listFactor array holding one {"factor":1} object, and uses the same
    /// txid as the transaction id.
    /// </summary>
    public void GetScore()
    {
        string txid = random.Next(0, 100000000).ToString();

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("txid", txid);

        StringBuilder factorBuilder = new StringBuilder();
        UnityJson.JsonWriter factorWriter = new UnityJson.JsonWriter(factorBuilder);
        factorWriter.WriteObjectStart();
        factorWriter.WritePropertyName("factor");
        factorWriter.Write(1);
        factorWriter.WriteObjectEnd();

        UnityJson.JSONArray factorList = new UnityJson.JSONArray();
        factorList.Add(UnityJson.JSON.Parse(factorBuilder.ToString()));
        param.Add("listFactor", factorList.ToString());

        ZaldaTra.ZaldaTraRequestDataModel request = new ZaldaTra.ZaldaTraRequestDataModel();
        request.serviceId = "getMyScore";
        request.transactionId = txid;
        request.request = makeJsonString(param);
        mBehavior.callNative(callback, request);
    }

    /// <summary>
    /// Sends setMyScore with one entry of factor 1, factorType 0 and score "1014", packed into a
    /// JSON array string.
    /// </summary>
    public void SetScore()
    {
        string txid = random.Next(0, 100000000).ToString();

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("txid", txid);

        StringBuilder scoreBuilder = new StringBuilder();
        UnityJson.JsonWriter scoreWriter = new UnityJson.JsonWriter(scoreBuilder);
        scoreWriter.WriteObjectStart();
        scoreWriter.WritePropertyName("factor");
        scoreWriter.Write(1);
        scoreWriter.WritePropertyName("factorType");
        scoreWriter.Write(0);
        scoreWriter.WritePropertyName("score");
        scoreWriter.Write("1014");
        scoreWriter.WriteObjectEnd();

        UnityJson.JSONArray scoreList = new UnityJson.JSONArray();
        scoreList.Add(UnityJson.JSON.Parse(scoreBuilder.ToString()));
        param.Add("inputScoreWithFactorType", scoreList.ToString());

        ZaldaTra.ZaldaTraRequestDataModel request = new ZaldaTra.ZaldaTraRequestDataModel();
        request.serviceId = "setMyScore";
        request.transactionId = txid;
        request.request = makeJsonString(param);
        mBehavior.callNative(callback, request);
    }

    /// <summary>
    /// Replaces characters matched by two patterns with □ and can shorten the result. The first
    /// pattern matches single UTF-16 code units from U+D83C to U+DFFF, so an emoji stored as a
    /// surrogate pair becomes two □. The second range contains □ itself, so those replacements stay
    /// □. With in_len 10, "ABCDEFGHIJKL" becomes "ABCDEFGHIJ..."; in_len 0 skips truncation.
    /// </summary>
    public static string ClipString(string in_name, int in_len = 0)
    {
        Regex surrogateRegex = new Regex("[\uD83C-\uDFFF]");
        Regex symbolRegex = new Regex("[□-⛰]");

        string clipName = surrogateRegex.Replace(in_name, "□");
        clipName = symbolRegex.Replace(clipName, "□");

        if (in_len > 0 && clipName.Length > in_len)
            clipName = clipName.Remove(in_len) + "...";

        return clipName;
    }

    void CommandDelegate_GetTime(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_GetTime data = JsonReader.Deserialize<Protocol_GetTime>(in_data);
            Global.ResetTime(data.ts);
            _getTimeSuccess = true;
        }
    }

    /// <summary>
    /// On success, stores the user, initialises SaveManager with it, and saves the server address,
    /// country, mid, cdn version and offline flag to FixSaveManager; the next Start reads those to
    /// decide on offline mode. A ret of -10 yields an empty user that carries only ret, so Start
    /// can send join.php.
    /// </summary>
    void CommandDelegate_Login(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            _protoUser = JsonReader.Deserialize<Protocol_user>(in_data);
            SaveManager.SetInit(_protoUser);

            FixSaveManager.SetString("gameServerAddress", Global.gameServerAddress);
            FixSaveManager.SetString("countryCode", Global.countryCode);
            FixSaveManager.SetString("_myProfile._mid", _myProfile._mid);
            FixSaveManager.SetInt("cdnversion", _protoUser.cdn[0].cdnversion);
            FixSaveManager.SetInt("offlineMode", _protoUser.cdn[0].offl);
            SaveManager.Save();

            ManagerCaching.instanse._caching.lastts = _protoUser.ats;
        }
        else if (in_result == -10)
        {
            _protoUser = new Protocol_user();
            _protoUser.ret = -10;
        }
    }

    /// <summary>
    /// Saves the raw JSON only for fresh server replies (in_caching above 1) and then fills
    /// ManagerCdn. The animal and stage handlers below follow the same rule, so cache replays with
    /// 0 never rewrite storage.
    /// </summary>
    void CommandDelegate_EnemyCdn(int in_result, string in_data, int in_caching = 1)
    {
        if (in_result == 1)
        {
            if (in_caching > 1)
            {
                SaveManager.SetString("Protocol_EnemyCdn", in_data);
                SaveManager.Save();
            }
            ManagerCdn.instanse._enemies = JsonReader.Deserialize<Protocol_EnemyCdn>(in_data);
            _getEnemyDataSuccess = true;
        }
    }

    void CommandDelegate_AnimalCdn(int in_result, string in_data, int in_caching = 1)
    {
        if (in_result == 1)
        {
            if (in_caching > 1)
            {
                SaveManager.SetString("Protocol_AnimalCdn", in_data);
                SaveManager.Save();
            }
            ManagerCdn.instanse._animals = JsonReader.Deserialize<Protocol_AnimalCdn>(in_data);
            _getAnimalCdnSuccess = true;
        }
    }

    void CommandDelegate_StageCdn(int in_result, string in_data, int in_caching = 1)
    {
        if (in_result == 1)
        {
            ManagerCdn.instanse._stages = JsonReader.Deserialize<Protocol_StageCdn>(in_data);
            if (in_caching > 1)
            {
                SaveManager.SetString("Protocol_StageCdn", in_data);
                SaveManager.Save();
            }
            _getStageCdnSuccess = true;
        }
    }

    /// <summary>
    /// For each send record, stores when this friend can be sent a clover again: the send time plus
    /// Global._cloverWaitTimer, under "sc" plus a hash of the friend id. The request, FP and invite
    /// handlers below use the prefixes "rc", "rf" and "iv", and the invite handler stores the send
    /// time alone.
    /// </summary>
    void CommandDelegate_SendClover(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_SendList data = JsonReader.Deserialize<Protocol_SendList>(in_data);
            foreach (var send in data.data)
                PlayerPrefs.SetInt("sc" + Global.GetHashfromText(send.fsno), send.ts + Global._cloverWaitTimer);
            _getSendList = true;
        }
    }

    void CommandDelegate_RequestClover(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_SendList data = JsonReader.Deserialize<Protocol_SendList>(in_data);
            foreach (var send in data.data)
                PlayerPrefs.SetInt("rc" + Global.GetHashfromText(send.fsno), send.ts + Global._cloverWaitTimer);
            _getSendList = true;
        }
    }

    void CommandDelegate_RequestFP(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_SendList data = JsonReader.Deserialize<Protocol_SendList>(in_data);
            foreach (var send in data.data)
                PlayerPrefs.SetInt("rf" + Global.GetHashfromText(send.fsno), send.ts + Global._cloverWaitTimer);
            _getSendList = true;
        }
    }

    void CommandDelegate_Invite(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_SendList data = JsonReader.Deserialize<Protocol_SendList>(in_data);
            foreach (var send in data.data)
                PlayerPrefs.SetInt("iv" + Global.GetHashfromText(send.fsno), send.ts);
            _getSendList = true;
        }
    }

    /// <summary>
    /// Appends every toy and decoration in the reply to the current lists, then caches fresh
    /// replies. It sets _getEventStageCdnSuccess, the flag Start polls after requesting getToy.php.
    /// </summary>
    void CommandDelegate_ToyList(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_ToyList data = JsonReader.Deserialize<Protocol_ToyList>(in_data);
            foreach (var toy in data.data)
            {
                ToyInfo toyInfo = new ToyInfo();
                toyInfo.ind = toy.ind;
                toyInfo.level = toy.lev;
                toyInfo.va1 = toy.va1;
                toyInfo.va2 = toy.va2;
                _toyData.Add(toyInfo);
            }

            if (data.deco != null)
            {
                foreach (var deco in data.deco)
                {
                    ToyRef toyRef = new ToyRef();
                    toyRef.idx = deco.idx;
                    toyRef.lev = deco.lev;
                    toyRef.decoName = deco.decoName;
                    _toyRef.Add(toyRef);
                }
            }

            if (in_caching > 1)
            {
                SaveManager.SetString("Protocol_getToy", in_data);
                SaveManager.Save();
            }
            _getEventStageCdnSuccess = true;
        }
    }

    /// <summary>
    /// This and the next two checks index _eventStageData with WindowStamp._stampIndex, so that
    /// index must lie within the list.
    /// </summary>
    public bool IsHalloweenEvent()
    {
        return _eventStageData[WindowStamp._stampIndex]._type == EventStageType.eHalloween;
    }

    public bool IsAnimalBonusRward()
    {
        return _eventStageData[WindowStamp._stampIndex]._ex1 != 1;
    }

    /// <summary>
    /// True when the selected stamp index is the last event stage.
    /// </summary>
    public bool IsMainEvent()
    {
        return WindowStamp._stampIndex == _eventStageData.Count - 1;
    }

    public StampEventType getStampEventType()
    {
        return _eventStageData[WindowStamp._stampIndex]._stampType;
    }

    public int GetCollaboTitleIndex()
    {
        return ManagerCdn.instanse._cdnData.collaboTitleIndex;
    }

    public int GetFindFriendsIndex()
    {
        return ManagerCdn.instanse._cdnData.findFriendsIndex;
    }

    /// <summary>
    /// Replaces the player's battle progress list with the reply. GetLastClearBattleArea and
    /// GetLastClearBattleStage read its last entry.
    /// </summary>
    void CommandDelegate_BattleStageData(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_BattleStage data = JsonReader.Deserialize<Protocol_BattleStage>(in_data);
            _battleStageData = data.data;
            _getBattleCdnSuccess = true;
        }
    }

    /// <summary>
    /// Groups battle stages by area, where area is stage / 1000; 2003, for example, is area 2. The
    /// first pass adds at most one empty area per entry while the list is shorter than that area,
    /// so the entries must bring areas 1, 2, 3 in rising order for each slot to exist. Stages 1001,
    /// 1002 and 2001 give two areas. The second pass appends each stage to slot area − 1.
    /// </summary>
    void CommandDelegate_BattleCdn(int in_result, string in_data, int in_caching = 1)
    {
        if (in_result == 1)
        {
            Protocol_BattleCdn data = JsonReader.Deserialize<Protocol_BattleCdn>(in_data);
            if (in_caching > 1)
            {
                SaveManager.SetString("Protocol_BattleCdn", in_data);
                SaveManager.Save();
            }

            ManagerCdn.instanse._stageBattleList.Clear();
            foreach (Protocol_BattleCdn_ battle in data.data)
            {
                int area = battle.stage / 1000;
                if (ManagerCdn.instanse._stageBattleList.Count < area)
                {
                    BattleCdn battleArea = new BattleCdn();
                    battleArea.data = new List<Protocol_BattleCdn_>();
                    ManagerCdn.instanse._stageBattleList.Add(battleArea);
                }
            }

            foreach (Protocol_BattleCdn_ battle in data.data)
            {
                int area = battle.stage / 1000;
                ManagerCdn.instanse._stageBattleList[area - 1].data.Add(battle);
            }

            _getBattleCdnSuccess = true;
        }
    }

    void RequestEventStageData()
    {
        ManagerCommand.instanse.AddCommend("getEventStageList.php", string.Empty, new CommandDelegate(CommandDelegate_EventStageCdn), -1f);
    }

    /// <summary>
    /// Fresh replies also store cdn stv as EventStageVersion, which Start compares on the next run.
    /// Each entry becomes an EventStage appended to _eventStageData, with the jp text for Japan and
    /// the us text for every other language.
    /// </summary>
    void CommandDelegate_EventStageCdn(int in_result, string in_data, int in_caching = 1)
    {
        if (in_result == 1)
        {
            Protocol_EventStageListCdn data = JsonReader.Deserialize<Protocol_EventStageListCdn>(in_data);
            if (in_caching > 1)
            {
                SaveManager.SetInt("EventStageVersion", ManagerCdn.instanse._cdnData.stv);
                SaveManager.SetString("Protocol_EventStageListCdn", in_data);
                SaveManager.Save();
            }

            foreach (var info in data.eventstage_list)
            {
                EventStage eventStage = new EventStage();
                eventStage._rewardType = (ChapterMissionReward)info.rty;
                eventStage._rewardCount = info.rc;
                eventStage._rewardCount2 = info.rc2;
                eventStage._stageVersion = info.sver;
                eventStage._stageCount = info.sc;
                eventStage._info = (Global.systemLanguage == CurrLang.eJapan) ? info.jp : info.us;
                eventStage._type = (EventStageType)info.ty;
                eventStage._ex1 = info.ex1;
                eventStage._stampType = (StampEventType)info.ex2;
                eventStage._fc = info.fc;
                eventStage.ind = info.ind;
                eventStage._collectionMaxCount = info.collectionMaxCount;
                eventStage.rty2 = info.rty2;
                eventStage.ty2 = info.ty2;
                eventStage.ex3 = info.ex3;
                _eventStageData.Add(eventStage);
            }
            _getEventStageCdnSuccess = true;
        }
    }

    /// <summary>
    /// Rebuilds the player's collection list on each call. The expansion info is replaced only when
    /// the reply has entries; otherwise the previous list stays.
    /// </summary>
    void CommandDelegate_EventStageCollectionCdn(int in_result, string in_data, int in_caching = 1)
    {
        if (in_result == 1)
        {
            Protocol_userEventcollectionList data = JsonReader.Deserialize<Protocol_userEventcollectionList>(in_data);

            userEventStageCollctionsList.Clear();
            foreach (var collection in data.userEventcollection)
            {
                UserEventStageCollction userCollection = new UserEventStageCollction();
                userCollection.ind = collection.ind;
                userCollection.itemIndex = collection.itemIndex;
                userCollection.exData1 = collection.exData1;
                userCollection.exData2 = collection.exData2;
                userCollection.exData3 = collection.exData3;
                userEventStageCollctionsList.Add(userCollection);
            }

            if (data.eventStageExpansionInfo != null && data.eventStageExpansionInfo.Count > 0)
            {
                eventStageExpInfos.Clear();
                foreach (var expansion in data.eventStageExpansionInfo)
                {
                    EventStageExpInfo expInfo = new EventStageExpInfo();
                    expInfo.ind = expansion.ind;
                    expInfo.itemIndex = expansion.itemIndex;
                    expInfo.itemType = expansion.itemType;
                    expInfo.itemCount = expansion.itemCount;
                    expInfo.positionX = expansion.positionX;
                    expInfo.positionY = expansion.positionY;
                    expInfo.exData1 = expansion.exData1;
                    expInfo.exData2 = expansion.exData2;
                    expInfo.exData3 = expansion.exData3;
                    eventStageExpInfos.Add(expInfo);
                }
            }
            _getEventStageCdnSuccess = true;
        }
    }

    /// <summary>
    /// For each slot index, finds the entry whose ind is index + 1 and copies its reward type,
    /// reward count and required FP. For example, an entry with ind 3 fills slot 2. Only indices
    /// below the list's length are searched, so with 5 entries an ind of 7 is never placed.
    /// </summary>
    void CommandDelegate_ChapterCdn(int in_result, string in_data, int in_caching = 1)
    {
        if (in_result == 1)
        {
            Protocol_ChapterCdn data = JsonReader.Deserialize<Protocol_ChapterCdn>(in_data);
            if (in_caching > 1)
            {
                SaveManager.SetString("Protocol_ChapterCdn", in_data);
                SaveManager.Save();
            }

            for (int index = 0; index < data.chapterList.Count; index++)
            {
                foreach (Protocol_ChapterCdn_ chapter in data.chapterList)
                {
                    if (chapter.ind - 1 == index)
                    {
                        _chapterMissionData[index]._rewardType = (ChapterMissionReward)chapter.rty;
                        _chapterMissionData[index]._rewardCount = chapter.rc;
                        _chapterMissionData[index]._needFP = chapter.fp;
                        break;
                    }
                }
            }
            _getChapterCdnSuccess = true;
        }
    }

    /// <summary>
    /// Sorts the records into three groups. A stageno above 5000 with at least one star goes to the
    /// event list, with _cIndex = stageno − 5001 (5003 gives 2). Any stageex above zero goes to the
    /// extra list. The rest fill _stageList[stageno − 1] in place, taking their chapter from
    /// GetChapterByStage(stageno − 1). Stars are clamped to 0 to 5 before
    /// ChapterMission.RefleshStageProg runs.
    /// </summary>
    void CommandDelegate_MyStage(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            _protoStage = JsonReader.Deserialize<Protocol_Stage>(in_data);
            foreach (Protocol_Stage_ stage in _protoStage.data)
            {
                if (stage.stageno > 5000)
                {
                    if (stage.star > 0)
                    {
                        StageInfo eventInfo = new StageInfo();
                        eventInfo._cIndex = stage.stageno - 5001;
                        eventInfo._index = stage.stageno;
                        eventInfo._indexEx = stage.stageex;
                        eventInfo._score = stage.score;
                        eventInfo._star = Mathf.Clamp(stage.star, 0, 5);
                        eventInfo._missionTs = stage.mts;
                        eventInfo._missionProg1 = stage.mprog1;
                        eventInfo._missionProg2 = stage.mprog2;
                        _myProfile._stageListEvent.Add(eventInfo);
                    }
                }
                else if (stage.stageex > 0)
                {
                    StageInfo exInfo = new StageInfo();
                    exInfo._cIndex = GetChapterByStage(stage.stageno - 1);
                    exInfo._index = stage.stageno;
                    exInfo._indexEx = stage.stageex;
                    exInfo._score = stage.score;
                    exInfo._star = Mathf.Clamp(stage.star, 0, 5);
                    exInfo._missionTs = stage.mts;
                    exInfo._missionProg1 = stage.mprog1;
                    exInfo._missionProg2 = stage.mprog2;
                    _myProfile._stageListEx.Add(exInfo);
                }
                else
                {
                    StageInfo normalInfo = _myProfile._stageList[stage.stageno - 1];
                    normalInfo._index = stage.stageno;
                    normalInfo._cIndex = GetChapterByStage(stage.stageno - 1);
                    normalInfo._indexEx = stage.stageex;
                    normalInfo._score = stage.score;
                    normalInfo._star = Mathf.Clamp(stage.star, 0, 5);
                    normalInfo._missionTs = stage.mts;
                    normalInfo._missionProg1 = stage.mprog1;
                    normalInfo._missionProg2 = stage.mprog2;
                }
            }

            ChapterMission.RefleshStageProg();
            _loadStageData = true;
        }
    }

    public void SetLimitTimeItemPackLimitTime(int tsWeeklyPack, int cntWeeklyDays)
    {
        _protoUser.tsWeeklyPack = tsWeeklyPack;
        _protoUser.cntWeeklyDays = cntWeeklyDays;
    }

    public void SetItemPackLimitTime(int time)
    {
        _protoUser.packets = time;
    }

    /// <summary>
    /// For Taiwan the deadline is shown one hour (3600 seconds) before the stored timestamp. The
    /// weekly pack and both mission stamp getters below apply the same shift.
    /// </summary>
    public int GetItemPackLimitTime()
    {
        if (Global.systemLanguage == CurrLang.eTaiwan)
            return _protoUser.packets - 3600;
        return _protoUser.packets;
    }

    public int GetLimitTimeItemPackLimitTime()
    {
        if (Global.systemLanguage == CurrLang.eTaiwan)
            return _protoUser.tsWeeklyPack - 3600;
        return _protoUser.tsWeeklyPack;
    }

    public int GetThemeEventLimitTime()
    {
        return ManagerCdn.instanse._cdnData.themeEventEts;
    }

    public int GetThemeEventStartTime()
    {
        return ManagerCdn.instanse._cdnData.themeEventSts;
    }

    /// <summary>
    /// On when the switch is above zero, the end time is still ahead and the start time has been
    /// reached (LeftTime of start at or below 0).
    /// </summary>
    public bool IsThemeEventOn()
    {
        return ManagerCdn.instanse._cdnData.themeEventSwitch > 0
            && Global.LeftTime(GetThemeEventLimitTime()) > 0
            && Global.LeftTime(GetThemeEventStartTime()) <= 0;
    }

    public int GetMissionStampLimitTime()
    {
        if (Global.systemLanguage == CurrLang.eTaiwan)
            return ManagerCdn.instanse._cdnData.stickerEventTs - 3600;
        return ManagerCdn.instanse._cdnData.stickerEventTs;
    }

    public int GetMissionStampEventLimitTime()
    {
        if (Global.systemLanguage == CurrLang.eTaiwan)
            return ManagerCdn.instanse._cdnData.eventStampEndDate - 3600;
        return ManagerCdn.instanse._cdnData.eventStampEndDate;
    }

    /// <summary>
    /// These checks stay true while the remaining time is zero or more, so a deadline reached
    /// exactly this second still counts.
    /// </summary>
    public bool CheckItemPackTime()
    {
        return Global.LeftTime(GetItemPackLimitTime()) >= 0;
    }

    public bool CheckLimitTimeItemPackTime()
    {
        return Global.LeftTime(GetLimitTimeItemPackLimitTime()) >= 0;
    }

    public bool CheckMissionStampTime()
    {
        return Global.LeftTime(GetMissionStampLimitTime()) >= 0;
    }

    /// <summary>
    /// The mission stamp needs an online session, an unexpired deadline and the cdn stickerEventOn
    /// flag. The event variant below uses eventStampVer instead.
    /// </summary>
    public bool IsMissionStampOn()
    {
        return Global._online && CheckMissionStampTime() && ManagerCdn.instanse._cdnData.stickerEventOn > 0;
    }

    public bool CheckMissionStampEventTime()
    {
        return Global.LeftTime(GetMissionStampEventLimitTime()) >= 0;
    }

    public bool IsMissionStampEventOn()
    {
        return Global._online && CheckMissionStampEventTime() && ManagerCdn.instanse._cdnData.eventStampVer > 0;
    }

    /// <summary>
    /// Clears the end flag before starting the coroutine. Start waits on _reloadFriendData, which
    /// the coroutine sets when it ends.
    /// </summary>
    public void ReloadFriendData()
    {
        _friendDataEndLoop = false;
        StartCoroutine(CoReloadFriendData());
    }

    /// <summary>
    /// Sends getListUserInfo.php with the access token and waits for the reply.
    /// CommandDelegate_FriendData sets both flags on success, so one good reply ends the loop.
    /// </summary>
    IEnumerator CoReloadFriendData()
    {
        reloadFriendCount = 0;
        reloadFriendStart = 0;

        while (!_friendDataEndLoop)
        {
            _friendDataSuccess = false;
            string data = "," + Global._accessToken;
            ManagerCommand.instanse.AddCommend("getListUserInfo.php", data, new CommandDelegate(CommandDelegate_FriendData), -1f);

            while (!_friendDataSuccess)
                yield return null;
            yield return null;
        }

        _reloadFriendData = true;
        yield return null;
    }

    /// <summary>
    /// Updates only friends already in _friendsProfile, matched by mid; unknown mids are ignored.
    /// The list is re-sorted with starComparer afterwards.
    /// </summary>
    void CommandDelegate_FriendData(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            _friendDataSuccess = true;
            _friendDataEndLoop = true;

            Protocol_friendR data = JsonReader.Deserialize<Protocol_friendR>(in_data);
            foreach (Protocol_friendR_ friendData in data.data)
            {
                foreach (UserProfile profile in _friendsProfile)
                {
                    if (!string.Equals(profile._mid, friendData.mid))
                        continue;

                    profile._message = friendData.message;
                    profile._bestAnimal = friendData.banimal;
                    profile._msgOn = friendData.msgon;
                    profile._star = friendData.star;
                    profile._area = friendData.area;
                    profile._flower = friendData.flow;
                    profile._stagePos = Mathf.Clamp(friendData.stage, 0, Global.maxStage);
                    profile._lts = friendData.lts;
                    profile.idxSelectToy = friendData.idxSelectToy;
                    profile.levSelectToy = friendData.levSelectToy;
                    profile.classChkBtn = friendData.classChkBtn;

                    // The clamped stage position is pulled back by one when the friend's area is
                    // below the chapter that position maps to. For example, position 25 with area
                    // 2 gives GetChapterByStage(25) = 3, so the position becomes 24.
                    if (profile._area < GetChapterByStage(profile._stagePos))
                    {
                        profile._stagePos--;
                        if (profile._stagePos < 0)
                            profile._stagePos = 0;
                    }
                    break;
                }
            }

            _friendsProfile.Sort(starComparer);
        }
    }

    /// <summary>
    /// Resets the batch counters and the end flag before starting; the coroutine resets
    /// _reloadMyScore itself.
    /// </summary>
    public void ReloadRankingData(bool in_nowWeek = true)
    {
        reloadScoreCount = 0;
        reloadScoreStart = 0;
        _scoreDataEndLoop = false;
        StartCoroutine(CoReloadRanking(in_nowWeek));
    }

    /// <summary>
    /// Requests scores in batches. Each batch is ",week" followed by up to 100 friend mids joined
    /// with |, and the first batch also carries the player's own mid. With 250 friends the batches
    /// hold 100 plus the own mid, then 100, then 50. CommandDelegate_Score advances
    /// reloadScoreStart and ends the loop once every friend has been sent.
    /// </summary>
    IEnumerator CoReloadRanking(bool in_nowWeek)
    {
        _scoreDataEndLoop = false;
        _reloadMyScore = false;

        while (!_scoreDataEndLoop)
        {
            _scoreDataSuccess = false;
            bool first = true;
            int count = 0;

            string data = string.Empty;
            if (in_nowWeek)
                data = data + "," + _myProfile._weeknow;
            else
                data = data + "," + _myProfile._weeklast;

            for (int i = reloadScoreStart; i < _friendsProfile.Count; i++)
            {
                count++;
                reloadScoreCount++;
                data += (first ? "," : "|") + _friendsProfile[i]._mid;
                first = false;

                if (count >= 100)
                    break;
            }

            if (!_reloadMyScore)
            {
                data += (first ? "," : "|") + _myProfile._mid;
                first = false;
            }

            // Adds an empty mid field when neither a friend nor the own mid went into this batch.
            if (first)
                data += ",";

            ManagerCommand.instanse.AddCommend("getListWeekScore.php", data, new CommandDelegate(CommandDelegate_Score), 0f);

            while (!_scoreDataSuccess)
                yield return null;
            yield return null;
        }

        yield return null;
        yield return null;
    }

    /// <summary>
    /// Reads friend scores in reply order, starting at reloadScoreStart. When the own mid was in
    /// this batch, its score is the last entry and one fewer entry counts as a friend. This relies
    /// on the reply keeping the order the mids were sent in. With no friends, the single reply
    /// holds only the own score, and reloadScoreCount 0 equals the friend count 0, so the loop
    /// ends.
    /// </summary>
    void CommandDelegate_Score(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_Score data = JsonReader.Deserialize<Protocol_Score>(in_data);

            int friendScoreCount = data.data.Count;
            if (!_reloadMyScore)
                friendScoreCount--;

            for (int i = 0; i < friendScoreCount; i++)
                _friendsProfile[reloadScoreStart + i]._raceScore = data.data[i].score;

            if (!_reloadMyScore)
            {
                _reloadMyScore = true;
                _myProfile._raceScore = data.data[data.data.Count - 1].score;
            }

            _scoreDataSuccess = true;
            reloadScoreStart = reloadScoreCount;

            if (reloadScoreCount == _friendsProfile.Count)
                _scoreDataEndLoop = true;
        }
    }

    /// <summary>
    /// Works out how many clovers have regenerated, caps the total at 5, and sends the amount with
    /// the next refill time. For example, 2 clovers with a timer 4000 seconds past gives 1 +
    /// 4000/1800 = 1 + 2 = 3 added, a total of 5 and a timer of 0. With 3 clovers the same case
    /// gives 6, trimmed to 2 added. With 1 clover and a timer 100 seconds past, 1 is added and the
    /// timer moves 1800 seconds on. With no timer and fewer than 5, one clover is sent and a new
    /// timer starts.
    /// </summary>
    public void RefleshClover()
    {
        if (refleshClovering)
            return;

        if (!ManagerCommand.instanse.CanCommand())
            return;

        if (Global._clover < 5 && Global._cloverTimer != 0)
        {
            int leftTime = Global.LeftTime(Global._cloverTimer);
            if (leftTime <= 0)
            {
                int addClover = 1 + Mathf.FloorToInt(-leftTime / cloverReloadDelta);
                int totalClover = Global._clover + addClover;
                if (totalClover > 5)
                    addClover -= totalClover - 5;

                sendClover = Global._clover + addClover;
                sendCloverTimer = Global._cloverTimer;
                sendClover = Mathf.Min(sendClover, 5);

                if (sendClover < 5)
                    sendCloverTimer += addClover * cloverReloadDelta;
                else
                    sendCloverTimer = 0;

                string data = "," + addClover + "," + sendCloverTimer;
                refleshClovering = true;
                ManagerCommand.instanse.AddCommend("clover_refill.php", data, new CommandDelegate(CommandDelegate_Refill), 0.5f);
            }
        }
        else if (Global._clover < 5 && Global._cloverTimer == 0)
        {
            sendClover = Global._clover + 1;
            if (sendClover < 5)
                sendCloverTimer = Global.GetTime() + cloverReloadDelta;
            else
                sendCloverTimer = 0;

            string data = "," + 1 + "," + sendCloverTimer;
            refleshClovering = true;
            ManagerCommand.instanse.AddCommend("clover_refill.php", data, new CommandDelegate(CommandDelegate_Refill), 0.5f);
        }
    }

    /// <summary>
    /// Drops the timer to 0 when the server reports 5 or more clovers, then applies the count and
    /// logs the change to Growthy. refleshClovering is cleared for any result.
    /// </summary>
    void CommandDelegate_Refill(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_Refill data = JsonReader.Deserialize<Protocol_Refill>(in_data);
            if (data.clover >= 5)
                sendCloverTimer = 0;

            Global._cloverTimer = sendCloverTimer;
            Global._clover = data.clover;

            MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, data.GetCloverDifference(), 0, data.aClover, 0, "G019", "Refill Clover");
            SendUserInfoGrowthyData(data, true);
        }
        refleshClovering = false;
    }

    /// <summary>
    /// Formats the remaining seconds as mm:ss; for example, 754 gives "12:34". A deadline already
    /// past shows 00:00.
    /// </summary>
    public static string GetCloverFreeTimeText()
    {
        int leftTime = Mathf.Max(Global.LeftTime(Global._cloverFreeTime), 0);
        return string.Format("{0:D2}:{1:D2}", leftTime / 60, leftTime % 60);
    }

    /// <summary>
    /// Shows "-- : --" offline, "FULL" at five or more clovers, and otherwise the minutes and
    /// seconds until the next clover.
    /// </summary>
    public static string GetCloverTimeText()
    {
        if (!Global._online)
            return "-- : --";

        if (Global._clover >= 5)
            return "FULL";

        int leftTime = Mathf.Max(Global.LeftTime(Global._cloverTimer), 0);
        return string.Format("{0:D2}:{1:D2}", leftTime / 60, leftTime % 60);
    }

    /// <summary>
    /// Parses the native login result and ignores it unless status is 0. The server addresses and
    /// the guest flag use different field names on iPhone and elsewhere. On iPhone the server info
    /// is applied only when gameServerIP is non-empty, and guest means authType "GUEST". Elsewhere,
    /// authType "false" in any of three casings means guest. Names are clipped to 10 characters.
    /// _LGLoginSuccess is set last, after every field is stored.
    /// </summary>
    public void onGameStart(string aParam)
    {
        ZaldaTra.ZaldaTraResponseModel response = getResponseModel(aParam);
        if (response.status != 0)
            return;

        bool isIPhone = Application.platform == RuntimePlatform.IPhonePlayer;

        mVerifyToken = (string)response.RstMsg["verifyToken"];
        Global._ticket = mVerifyToken;
        Global._accessToken = (string)response.RstMsg["accessToken"];
        Global._guestLogin = false;

        if (isIPhone)
        {
            UnityJson.JSONNode serverInfo = response.RstMsg["serverInfoModel"];
            string serverIP = (string)serverInfo["gameServerIP"];
            if (serverIP != null && serverIP.Length > 0)
            {
                Global.gameServerAddress = serverIP + "/pokopoko/";
                Global.cdnAddress = (string)serverInfo["cdnServer"];
            }

            if (string.Equals((string)response.RstMsg["authType"], "GUEST"))
                Global._guestLogin = true;
        }
        else
        {
            UnityJson.JSONNode serverAddress = response.RstMsg["serverAddress"];
            Global.gameServerAddress = (string)serverAddress["GAMESERVER_ADDRESS"] + "/pokopoko/";
            Global.cdnAddress = (string)serverAddress["CDNSERVER_ADDRESS"];

            string authType = (string)response.RstMsg["authType"];
            Global._guestLogin = false;
            if (authType == "false" || authType == "FALSE" || authType == "False")
                Global._guestLogin = true;
        }

        UnityJson.JSONNode appInfo = response.RstMsg[isIPhone ? "appInfoModel" : "appInfo"];
        Global.marketUrl = (string)appInfo["marketBrowserLink"];

        if (isIPhone)
        {
            UnityJson.JSONNode profile = response.RstMsg["profileModel"];
            _myProfile._mid = (string)profile["mid"];
            if (Global._guestLogin)
            {
                _myProfile._displayName = "GUEST USER";
                _myProfile._photoURL = string.Empty;
            }
            else
            {
                _myProfile._displayName = ClipString((string)profile["displayName"], 10);
                _myProfile._photoURL = (string)profile["pictureUrl"];
            }
        }
        else
        {
            UnityJson.JSONNode profile = response.RstMsg["profile"];
            _myProfile._mid = (string)profile["mid"];
            _myProfile._displayName = ClipString((string)profile["displayName"], 10);
            _myProfile._photoURL = (string)profile["pictureUrl"];
        }

        _LGLoginSuccess = true;
    }

    public void onGamePause(string aParam)
    {
    }

    public void onGameResume(string aParam)
    {
    }

    /// <summary>
    /// Handles native restart statuses. 21 and 22 are ignored, and 20, 10 and 11 just release the
    /// login wait. Status 1 sets a localized failure message, while 36 and 37 take the message from
    /// the reply. 31 and 32 open warning windows without releasing the wait, and the four token
    /// statuses open the relogin box. Any other status also releases the wait. Each release except
    /// 20, 10 and 11 also sets ScreenLoad._showStart, which Start waits to clear before trying
    /// again.
    /// </summary>
    public void onGameRestart(string aParam)
    {
        ZaldaTra.ZaldaTraResponseModel response = getResponseModel(aParam);
        int status = response.status;

        if (status == 21 || status == 22)
            return;

        if (status == 20)
        {
            _LGReStartSuccess = true;
        }
        else if (status == 1)
        {
            if (Global.systemLanguage == CurrLang.eJapan)
                _lineIDfail = "正常にログインできませんでした。しばらく経ってからもう一度お試しください。";
            else
                _lineIDfail = "Login failed. Please try again.";

            _LGReStartSuccess = true;
            ScreenLoad._showStart = true;
        }
        else if (status == 31)
        {
            WindowMessage message = ManagerMenu.instance.OpenWindow("WindowMessage", false).GetComponent<WindowMessage>();
            message._message = Global._instanse.GetString(EString.eMessageBox_DETECT_ROOTING);
        }
        else if (status == 32)
        {
            WindowMessage message = ManagerMenu.instance.OpenWindow("WindowMessage", false).GetComponent<WindowMessage>();
            message._message = Global._instanse.GetString(EString.eMessageBox_DETECT_CHEATING);
        }
        else if (status == 412 || status == 401 || status == 26100 || status == 26000)
        {
            LogoutAndReLogin();
        }
        else if (status == 10 || status == 11)
        {
            _LGReStartSuccess = true;
        }
        else if (status == 36 || status == 37)
        {
            _lineIDfail = (string)response.RstMsg["msg"];
            _LGReStartSuccess = true;
            ScreenLoad._showStart = true;
        }
        else
        {
            _LGReStartSuccess = true;
            ScreenLoad._showStart = true;
        }
    }

    /// <summary>
    /// Releases the login wait and raises ScreenLoad._showStart, like an unrecognised restart
    /// status.
    /// </summary>
    public void onGameExit(string aParam)
    {
        _LGReStartSuccess = true;
        ScreenLoad._showStart = true;
    }

    /// <summary>
    /// Only status 23 or 26 ends Start's wait for the notice screen.
    /// </summary>
    public void onNoticeResult(string aParam)
    {
        ZaldaTra.ZaldaTraResponseModel response = getResponseModel(aParam);
        if (response.status == 23 || response.status == 26)
            _LGNoticeSuccess = true;
    }

    /// <summary>
    /// Handles asynchronous replies with status 0. Friend lists read their entries under "contacts"
    /// on iPhone and "userList" elsewhere. Each page appends profiles with names clipped to 10
    /// characters. A page with count 0, or a stored count equal to the reported total, ends that
    /// paging loop; a total of 450 ends after pages of 200, 200 and 50.
    /// </summary>
    public void reverseCallbackFromCore(string aParam)
    {
        ZaldaTra.ZaldaTraResponseModel response = getResponseModel(aParam);
        if (response.status != 0)
            return;

        string userListKey = (Application.platform == RuntimePlatform.IPhonePlayer) ? "contacts" : "userList";

        if (response.serviceId == "getAggregatedInfo")
            _LGAggregatedInfoLoop = true;

        if (response.serviceId == "getMyFriends")
        {
            if (response.RstMsg["count"].AsInt > 0)
            {
                UnityJson.JSONArray friendList = (UnityJson.JSONArray)response.RstMsg[userListKey];
                foreach (UnityJson.JSONNode friendNode in friendList)
                {
                    UserProfile profile = new UserProfile();
                    profile._mid = (string)friendNode["mid"];
                    profile._displayName = ClipString((string)friendNode["displayName"], 10);
                    profile._photoURL = (string)friendNode["pictureUrl"];
                    _inviteFriendsProfile.Add(profile);
                }
            }
            else
            {
                _LGFriendEndLoop = true;
            }

            if (response.RstMsg["total"].AsInt == _inviteFriendsProfile.Count)
                _LGFriendEndLoop = true;

            _LGFriendSuccess = true;
        }
        else if (response.serviceId == "getMyGameFriends")
        {
            if (response.RstMsg["count"].AsInt > 0)
            {
                UnityJson.JSONArray gameFriendList = (UnityJson.JSONArray)response.RstMsg[userListKey];
                foreach (UnityJson.JSONNode friendNode in gameFriendList)
                {
                    UserProfile profile = new UserProfile();
                    profile._mid = (string)friendNode["mid"];
                    profile._displayName = ClipString((string)friendNode["displayName"], 10);
                    profile._photoURL = (string)friendNode["pictureUrl"];
                    _friendsProfile.Add(profile);
                }
            }
            else
            {
                _LGGameFriendEndLoop = true;
            }

            if (response.RstMsg["total"].AsInt == _friendsProfile.Count)
                _LGGameFriendEndLoop = true;

            _LGFriendSuccess = true;
            _LGGameFriendSuccess = true;
        }

        if (response.serviceId == "getUserDefaultInfo")
        {
            mVerifyToken = (string)response.RstMsg["verifyToken"];
            _LGUserProfile = true;
        }
    }

    /// <summary>
    /// Writes each dictionary entry as a property in enumeration order. Callers pass nested parts
    /// in as strings built by this same method.
    /// </summary>
    public static string makeJsonString(Dictionary<string, object> param)
    {
        StringBuilder builder = new StringBuilder();
        UnityJson.JsonWriter writer = new UnityJson.JsonWriter(builder);
        writer.WriteObjectStart();
        foreach (KeyValuePair<string, object> pair in param)
        {
            writer.WritePropertyName(pair.Key);
            writer.Write(pair.Value);
        }
        writer.WriteObjectEnd();
        return builder.ToString();
    }

    /// <summary>
    /// Reads status, command, transactionId and serviceId from the native reply. RstMsg stays a
    /// JSON node that the handlers index by key.
    /// </summary>
    public static ZaldaTra.ZaldaTraResponseModel getResponseModel(string aParam)
    {
        UnityJson.ZaldaTraJSONUtil jsonUtil = new UnityJson.ZaldaTraJSONUtil();
        jsonUtil.jsonString = aParam;
        jsonUtil.makeReader();

        ZaldaTra.ZaldaTraResponseModel response = new ZaldaTra.ZaldaTraResponseModel();
        response.status = Convert.ToInt32(jsonUtil.GetVal("status"));
        response.command = Convert.ToInt16(jsonUtil.GetVal("command"));
        response.transactionId = jsonUtil.GetVal("transactionId");
        response.serviceId = jsonUtil.GetVal("serviceId");
        response.RstMsg = jsonUtil.GetValJsonNode("RstMsg");
        return response;
    }

    /// <summary>
    /// Handles direct replies with status 0. init stores the country and language codes, and
    /// addListener, getUserDefaultInfo and getAggregatedInfo raise their flags. The aggregated-info
    /// action runs once and is then cleared. deleteAuthInfo reboots through ManagerCommand.
    /// </summary>
    void callback(string aParam)
    {
        ZaldaTra.ZaldaTraResponseModel response = getResponseModel(aParam);
        if (response.status != 0)
            return;

        if (response.serviceId.Equals("init"))
        {
            _LGServiceSuccess = true;
            Global.countryCode = (string)response.RstMsg["countryCode"];
            Global.languageCode = (string)response.RstMsg["languageCode"];
        }
        else if (response.serviceId.Equals("addListener"))
        {
            _LGAddListener = true;
        }

        if (response.serviceId.Equals("getUserDefaultInfo"))
            _LGUserProfile = true;

        if (response.serviceId.Equals("getAggregatedInfo"))
        {
            _LGAggregatedInfoLoop = true;
            if (onGetAggregatedInfoCompleted != null)
            {
                onGetAggregatedInfoCompleted();
                onGetAggregatedInfoCompleted = null;
            }
        }

        if (response.serviceId.Equals("deleteAuthInfo"))
            ManagerCommand.ReBoot();
    }

    /// <summary>
    /// Opens the notice screen with requestToServer true. It returns without sending anything when
    /// mBehavior is null, as do the other native helpers below.
    /// </summary>
    void ShowLineNotices()
    {
        if (mBehavior == null)
            return;

        StringBuilder builder = new StringBuilder();
        UnityJson.JsonWriter writer = new UnityJson.JsonWriter(builder);
        writer.WriteObjectStart();
        writer.WritePropertyName("requestToServer");
        writer.Write(true);
        writer.WriteObjectEnd();

        ZaldaTra.ZaldaTraRequestDataModel request = new ZaldaTra.ZaldaTraRequestDataModel();
        request.serviceId = "showNotice";
        request.transactionId = random.Next(0, 100000000).ToString();
        request.request = builder.ToString();
        mBehavior.callNative(callback, request);
    }

    /// <summary>
    /// The "terms" category sends showBoardWithTermId with the term id and title. Any other
    /// category sends showBoard with both fields empty.
    /// </summary>
    public void ShowBoard(string In_category, string In_termId = "", string in_title = "")
    {
        if (mBehavior == null)
            return;

        string txid = random.Next(0, 100000000).ToString();

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("category", In_category);

        ZaldaTra.ZaldaTraRequestDataModel request = new ZaldaTra.ZaldaTraRequestDataModel();
        if (In_category == "terms")
        {
            param.Add("termId", In_termId);
            param.Add("title", in_title);
            request.serviceId = "showBoardWithTermId";
        }
        else
        {
            param.Add("termId", string.Empty);
            param.Add("title", string.Empty);
            request.serviceId = "showBoard";
        }

        request.transactionId = txid;
        request.request = makeJsonString(param);
        mBehavior.callNative(callback, request);
    }

    /// <summary>
    /// Sends the message and result with a fixed error code 1, location "network" and log level 0.
    /// </summary>
    public void SendNeloLog(string in_message, string in_result)
    {
        if (mBehavior == null)
            return;

        string txid = random.Next(0, 100000000).ToString();

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("errorCode", 1);
        param.Add("location", "network");
        param.Add("logLevel", 0);
        param.Add("message", in_message);
        param.Add("stabilityValue", in_result);

        ZaldaTra.ZaldaTraRequestDataModel request = new ZaldaTra.ZaldaTraRequestDataModel();
        request.serviceId = "sendNeloLogWithLogLevel";
        request.transactionId = txid;
        request.request = makeJsonString(param);
        mBehavior.callNative(callback, request);
    }

    /// <summary>
    /// Appends a language suffix to the template id; Taiwan, for example, turns "x" into "x_ta",
    /// and "_en" is the fallback. The mids go in as a JSON array string, and the sub, alt and link
    /// messages are empty objects.
    /// </summary>
    public void SendLIneMessage(string in_templateId, List<string> in_mids, Dictionary<string, object> in_msg)
    {
        if (mBehavior == null)
            return;

        Dictionary<string, object> param = new Dictionary<string, object>();

        if (Global.systemLanguage == CurrLang.eJapan)
            in_templateId += "_jp";
        else if (Global.systemLanguage == CurrLang.eTaiwan)
            in_templateId += "_ta";
        else if (Global.systemLanguage == CurrLang.eThailand)
            in_templateId += "_th";
        else if (Global.systemLanguage == CurrLang.eKorean)
            in_templateId += "_kr";
        else
            in_templateId += "_en";

        UnityJson.JSONArray userIds = new UnityJson.JSONArray();
        foreach (string mid in in_mids)
            userIds.Add((UnityJson.JSONNode)mid);

        param.Add("userIds", userIds.ToString());
        param.Add("templateId", in_templateId);
        param.Add("msg", makeJsonString(in_msg));
        param.Add("subMsg", makeJsonString(new Dictionary<string, object>()));
        param.Add("altMsg", makeJsonString(new Dictionary<string, object>()));
        param.Add("linkMsg", makeJsonString(new Dictionary<string, object>()));

        ZaldaTra.ZaldaTraRequestDataModel request = new ZaldaTra.ZaldaTraRequestDataModel();
        request.serviceId = "sendMessage";
        request.transactionId = random.Next(0, 100000000).ToString();
        request.request = makeJsonString(param);
        mBehavior.callNative(callback, request);
    }

    /// <summary>
    /// Sends deleteAuthInfo with isLine false for guests and true otherwise. callback reboots when
    /// that reply arrives.
    /// </summary>
    public void LineLoginOut()
    {
        if (mBehavior == null)
            return;

        StringBuilder builder = new StringBuilder();
        UnityJson.JsonWriter writer = new UnityJson.JsonWriter(builder);
        writer.WriteObjectStart();
        writer.WritePropertyName("isLine");
        writer.Write(!Global._guestLogin);
        writer.WriteObjectEnd();

        ZaldaTra.ZaldaTraRequestDataModel request = new ZaldaTra.ZaldaTraRequestDataModel();
        request.serviceId = "deleteAuthInfo";
        request.transactionId = random.Next(0, 100000000).ToString();
        request.request = builder.ToString();
        mBehavior.callNative(callback, request);
    }

    public void AllLocalPushMessageOff()
    {
    }

    /// <summary>
    /// Cancels the animal notification whose ID was saved, then schedules a new one only if a slot
    /// animal is planted and growth time remains. For example, 900 seconds left gives a 900-second
    /// delay.
    /// </summary>
    public void RefleshPushLocalService_Animal()
    {
        if (PlayerPrefs.HasKey("_androidPushAnimal__"))
        {
            ELANManager.CancelLocalNotification(PlayerPrefs.GetInt("_androidPushAnimal__", 200));
            PlayerPrefs.DeleteKey("_androidPushAnimal__");
        }
        int lefttime = Global.LeftTime(_myProfile._growTs);
        if (_myProfile._slot > 0 && lefttime > 0)
        {
            _androidPushAnimal.title = "PokoPoko";
            _androidPushAnimal.message = Global._instanse.GetString(EString.eLocalPush_Animal);
            _androidPushAnimal.delayTypeTime = EnumTimeType.Seconds;
            _androidPushAnimal.delay = lefttime;
            _androidPushAnimal.send();
            PlayerPrefs.SetInt("_androidPushAnimal__", _androidPushAnimal.ID);
        }
        PlayerPrefs.Save();
    }

    public void RefleshPushLocalService_Clover()
    {
        if (PlayerPrefs.HasKey("_androidPushClover__"))
        {
            ELANManager.CancelLocalNotification(PlayerPrefs.GetInt("_androidPushClover__", 100));
            PlayerPrefs.DeleteKey("_androidPushClover__");
        }

        // No clover notification is scheduled while free-clover time remains, and none at 5
        // clovers.
        if (Global.LeftTime(Global._cloverFreeTime) > 0)
        {
            // Do nothing
        }
        else if (Global._clover < 5)
        {
            // The delay is 1800 × (4 − clovers) plus the time to the next clover. The running
            // timer is used only when one exists and clovers are not 4; otherwise the next clover
            // counts as a full 1800. For example, 2 clovers with 600 seconds left give 3600 + 600
            // = 4200. With 0 clovers and no timer the delay is 7200 + 1800 = 9000.
            int defaultTime = 1800;
            if (Global._cloverTimer != 0 && Global._clover != 4)
                defaultTime = Global.LeftTime(Global._cloverTimer);

            _androidPushClover.title = "PokoPoko";
            _androidPushClover.message = Global._instanse.GetString(EString.eLocalPush_Clover);
            _androidPushClover.delayTypeTime = EnumTimeType.Seconds;
            // 1800 * (5 - _clover) + defaultTime - 1800면 저 식으로 즘들어야지만 클로버가 다 찬 이후에 설정한 시간(현재 1800초 = 30)이 지난 이후에 다시 클로버를 분출하는 식이 나옴
            _androidPushClover.delay = (1800 * (4 - Global._clover)) + defaultTime;
            _androidPushClover.send();
            PlayerPrefs.SetInt("_androidPushClover__", _androidPushClover.ID);
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Stores the new jewel total and logs to Growthy the paid and free differences, measured
    /// against Global._pJewel and Global._fJewel; those two values are not changed here.
    /// ThirdPartyManager is then told the purchase completed, with buyJewelPrice.
    /// </summary>
    public void CommandDelegate_BuyDiamondResult(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            #region GROWTHY
            int baseJewel = Global._jewel;
            #endregion

            Protocol_BuyDiamondResult data = JsonReader.Deserialize<Protocol_BuyDiamondResult>(in_data);

            Global._jewel = data.totalJewel;
            moneyLogData = data;

            #region GROWTHY
            SendUserInfoGrowthyData(data, true);
            MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, (data.pjewel - Global._pJewel), (data.frjewel - Global._fJewel), data.pjewel, data.frjewel, "G001", "Diamond");
            #endregion

            ThirdPartyManager.instance.OnPurchase(this.buyJewelPrice);
            ThirdPartyManager.instance.OnPurchaseComplete();
        }
    }

    /// <summary>
    /// Applies the new jewels, cherries and clovers, sets ready item slots 3, 4 and 5 from f4, f5
    /// and f6, and turns the item box event off. Each currency that changed gets its own log,
    /// followed by one profile update if any changed. If the limited item box window is open, its
    /// button is disabled and ItemBoxManager is torn down.
    /// </summary>
    public void CommandDelegate_BuyItemBoxResult(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_BuyItemBox dataResult = JsonReader.Deserialize<Protocol_BuyItemBox>(in_data);
            Global._jewel = dataResult.jewel;
            Global._cherry = dataResult.coin;
            Global._clover = dataResult.clover;

            Global.SetItemReady(3, dataResult.f4);
            Global.SetItemReady(4, dataResult.f5);
            Global.SetItemReady(5, dataResult.f6);

            UpdateItemBoxEvent(false);

            ThirdPartyManager.instance.OnPurchase(this.buyJewelPrice);
            ThirdPartyManager.instance.OnPurchaseComplete();


            if (dataResult.IsDifferenceJewel())
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, dataResult.GetPJewelDifference(), dataResult.GetFrJewelDifference(),
                                        dataResult.pjewel, dataResult.frjewel, "G026", "ItemBox");
            }

            if (dataResult.IsDifferenceCoin())
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, dataResult.GetPCoinDifference(), dataResult.GetFrCoinDifference(),
                                        dataResult.pcoin, dataResult.frcoin, "G026", "ItemBox");
            }

            if (dataResult.IsDifferenceClover())
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, dataResult.GetCloverDifference(), 0,
                                        dataResult.aClover, 0, "G026", "ItemBox");
            }

            if (dataResult.IsDifferenceJewel() || dataResult.IsDifferenceCoin() || dataResult.IsDifferenceClover())
            {
                SendUserInfoGrowthyData(dataResult, true);
            }

            WindowMessage message = ManagerMenu.instance.OpenWindow("WindowMessage", false).GetComponent<WindowMessage>();
            message._textureName = "OK";
            message._message = Global._instanse.GetString(EString.eMessageBox_BuyLimitTimeItemBox);

            if (WindowLimitTimeItemBox.instance != null)
            {
                WindowLimitTimeItemBox.instance.DisableButton();
                MonoSingleton<ManagerData>.Instance._protoUser.isItemBoxEvent = 0;
                MonoSingleton<ItemBoxManager>.Instance.DestroyAll();
            }
        }
    }

    /// <summary>
    /// Applies the jewel total and the weekly pack deadline and day count, refreshes the world
    /// button, logs to Growthy, confirms the purchase and hides the limited pack button.
    /// </summary>
    public void CommandDelegate_BuyLimitTimeItemPackResult(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_BuyLimitTimeItemPack dataResult = JsonReader.Deserialize<Protocol_BuyLimitTimeItemPack>(in_data);
            Global._jewel = dataResult.jewel;

            SetLimitTimeItemPackLimitTime(dataResult.tsWeeklyPack, dataResult.cntWeeklyDays);
            ManagerWorld.instanse.RefleshBtnLimitTimeItemPack();

            SendUserInfoGrowthyData(dataResult, true);
            MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, dataResult.GetPJewelDifference(), dataResult.GetFrJewelDifference(),
                                    dataResult.pjewel, dataResult.frjewel, "G020", "LimitTimeItemPacks");

            ThirdPartyManager.instance.OnPurchase(this.buyJewelPrice);
            ThirdPartyManager.instance.OnPurchaseComplete();

            WindowMessage message = ManagerMenu.instance.OpenWindow("WindowMessage", false).GetComponent<WindowMessage>();
            message._textureName = "OK";
            message._message = Global._instanse.GetString(EString.eMessageBox_BuyLimitTimeItemPack);

            if (WindowLimitTimeItemPack.instance != null)
            {
                WindowLimitTimeItemPack.instance.RefleshEnableUI();
            }

            ManagerWorld.instanse._objBtnLimitTimeItemPack.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies currencies, the three items, the pack type and the pack deadline, then logs each
    /// changed currency and the profile once, the same way as the item box.
    /// </summary>
    public void CommandDelegate_BuyItemPackResult(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_BuyItemPackResult dataResult = JsonReader.Deserialize<Protocol_BuyItemPackResult>(in_data);
            Global._jewel = dataResult.jewel;
            Global._cherry = dataResult.coin;
            Global._clover = dataResult.clover;
            this._protoUser.f4 = dataResult.f4;
            this._protoUser.f5 = dataResult.f5;
            this._protoUser.f6 = dataResult.f6;
            this._protoUser.packtype = dataResult.packtype;

            SetItemPackLimitTime(dataResult.packets);
            ManagerWorld.instanse.RefleshBtnItemPack();

            if (WindowItemPack.instance != null)
            {
                WindowItemPack.instance.EnableBtnBuy(false);
            }

            if (dataResult.IsDifferenceJewel() == true)
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, dataResult.GetPJewelDifference(), dataResult.GetFrJewelDifference(),
                                       dataResult.pjewel, dataResult.frjewel, "G020", "ItemPack");
            }

            if (dataResult.IsDifferenceCoin() == true)
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, dataResult.GetPCoinDifference(), dataResult.GetFrCoinDifference(),
                                        dataResult.pcoin, dataResult.frcoin, "G020", "ItemPack");
            }

            if (dataResult.IsDifferenceClover() == true)
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, dataResult.GetCloverDifference(), 0,
                                        dataResult.aClover, 0, "G020", "ItemPack");
            }

            if (dataResult.IsDifferenceJewel() || dataResult.IsDifferenceCoin() || dataResult.IsDifferenceClover())
            {
                SendUserInfoGrowthyData(dataResult, true);
            }

            ThirdPartyManager.instance.OnPurchase(this.buyJewelPrice);
            ThirdPartyManager.instance.OnPurchaseComplete();
        }
    }

    /// <summary>
    /// Deletes the option keys and the tutorial flags numbered 0 to 29. Other PlayerPrefs keys,
    /// such as the send-list markers, are kept.
    /// </summary>
    public void ResetLocalData()
    {
        PlayerPrefs.DeleteKey("WindowNoticeStart");
        PlayerPrefs.DeleteKey("optionEff");
        PlayerPrefs.DeleteKey("optionLPush");
        PlayerPrefs.DeleteKey("optSoundBgm");
        PlayerPrefs.DeleteKey("OpenItemGetMsg");
        PlayerPrefs.DeleteKey("eMessageBox_LineNickname");

        for (int i = 0; i < 30; i++)
        {
            if (PlayerPrefs.HasKey("TutorialShow" + i))
            {
                PlayerPrefs.DeleteKey("TutorialShow" + i);
            }

            if (PlayerPrefs.HasKey("MenuTutorialShow" + i))
            {
                PlayerPrefs.DeleteKey("MenuTutorialShow" + i);
            }
        }
    }

    /// <summary>
    /// Checks in order: the exact id a_pkpk_11_5, then ids containing _pkpk_11_1 to _pkpk_11_4,
    /// then any other id containing _pkpk_11. For example, "x_pkpk_11_2" is an item pack and
    /// "x_pkpk_11_5" falls through to item box; everything else is Normal.
    /// </summary>
    public BuyJewelType GetBuyJewelType(string in_data)
    {
        if (in_data == "a_pkpk_11_5")
            return BuyJewelType.LimitTimeItemPack;
        else if (in_data.Contains("_pkpk_11_1") || in_data.Contains("_pkpk_11_2") ||
                            in_data.Contains("_pkpk_11_3") || in_data.Contains("_pkpk_11_4"))
            return BuyJewelType.ItemPack;
        else if (in_data.Contains("_pkpk_11"))
            return BuyJewelType.ItemBox;

        return BuyJewelType.Normal;
    }

    /// <summary>
    /// Sends only when cdn growthy is at least 1, Growthy and the online session are on,
    /// ManagerTool is absent, and the platform is Android or iPhone. Every Send...GrowthyData
    /// method below applies the same checks.
    /// </summary>
    public void SendSocialLogGrowthyData(string type, string friendMid)
    {
        if (ManagerCdn.instanse._cdnData.growthy < 1)
            return;

        if (Global._growthy == false || Global._online == false || ManagerTool.instanse != null)
            return;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string customGroup = "SOCIAL";
            string customLog = GetSocialLogGrowthyData(type, friendMid);

            Growthy.Growthy.trackCustomEvent(customLog, customGroup);
            Growthy.Growthy.flushCustomEvents();
        }
    }

    /// <summary>
    /// Builds the SOCIAL log from the tag, own mid, last cleared normal stage, friend mid and a
    /// "yyyyMMdd HHmmss" stamp taken from server time.
    /// </summary>
    public string GetSocialLogGrowthyData(string type, string friendMid)
    {
        string L_LOGTYPE = "SOCIAL";
        string L_TAG = type;
        string L_MID = _myProfile._mid;
        string L_ULV = GetLastClearNormalStage().ToString();
        string L_FRN_MID = friendMid;
        string L_CDT = Global.GetDateTime(Global.GetTime()).ToString("yyyyMMdd HHmmss");

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("L_LOGTYPE", L_LOGTYPE);
        dic.Add("L_TAG", L_TAG);
        dic.Add("L_MID", L_MID);
        dic.Add("L_ULV", L_ULV);
        dic.Add("L_FRN_MID", L_FRN_MID);
        dic.Add("L_CDT", L_CDT);

        string jsonString = JsonWriter.Serialize(dic);
        return jsonString;
    }

    public void SendGachaLogGrowthyData(GachaCodeType codeType, int ano)
    {
        if (ManagerCdn.instanse._cdnData.growthy < 1)
            return;

        if (Global._growthy == false || Global._online == false || ManagerTool.instanse != null)
            return;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string customGroup = "SPECIFIC";
            string customLog = GetGachaLogString(codeType, ano);

            Growthy.Growthy.trackCustomEvent(customLog, customGroup);
            Growthy.Growthy.flushCustomEvents();
        }
    }

    /// <summary>
    /// The tag is the numeric value of the code type, and L_STR1 carries the animal number.
    /// </summary>
    public string GetGachaLogString(GachaCodeType codeType, int ano)
    {
        string L_LOGTYPE = "GACHA";
        string L_TAG = ((int)codeType).ToString();
        string L_MID = _myProfile._mid;
        string L_ULV = GetLastClearNormalStage().ToString();
        string L_CDT = Global.GetDateTime(Global.GetTime()).ToString("yyyyMMdd HHmmss");
        string L_STR1 = ano.ToString();

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("L_LOGTYPE", L_LOGTYPE);
        dic.Add("L_TAG", L_TAG);
        dic.Add("L_MID", L_MID);
        dic.Add("L_ULV", L_ULV);
        dic.Add("L_CDT", L_CDT);
        dic.Add("L_STR1", L_STR1);

        string jsonString = JsonWriter.Serialize(dic);
        return jsonString;
    }

    public void SendGameItemLogGrowthyData(bool isGrownItem, string itemType, int itemCount, int itemLevel = 1, int ano = 0, int aniLevel = 0)
    {
        if (ManagerCdn.instanse._cdnData.growthy < 1)
            return;

        if (Global._growthy == false || Global._online == false || ManagerTool.instanse != null)
            return;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string customGroup = "ITEM";
            string customLog = GetGameItemLogGrowthyString(isGrownItem, itemType, itemCount,
                                                        itemLevel, ano, aniLevel);

            Growthy.Growthy.trackCustomEvent(customLog, customGroup);
            Growthy.Growthy.flushCustomEvents();
        }
    }

    /// <summary>
    /// Grown items use the last cleared normal stage for L_ULV. Otherwise event stage 5003 at event
    /// step 7 gives "3-7", and a _selectStageEx of 0 or more gives "stage-ex" (for example "12-0").
    /// Bingo gives "chapter-stage". With no stage or bingo chapter selected, the battle stage index
    /// is used.
    /// </summary>
    public string GetGameItemLogGrowthyString(bool isGrownItem, string itemType, int itemCount,
                                              int itemLevel, int ano, int aniLevel)
    {
        string L_LOGTYPE = "ITEM";
        string L_TAG = "1";
        string L_MID = _myProfile._mid;

        string L_ULV;

        if (isGrownItem == true)
        {
            L_ULV = GetLastClearNormalStage().ToString();
        }
        else
        {
            if (ManagerWorld._selectStage > 0)
            {
                if (ManagerWorld._selectStage > 5000)
                {
                    int selectEvent = ManagerWorld._selectStage - 5000;
                    int selectStage = ManagerWorld._selectStageEventStage;

                    L_ULV = selectEvent.ToString() + "-" + selectStage.ToString();
                }
                else if (ManagerWorld._selectStageEx >= 0)
                {
                    L_ULV = ManagerWorld._selectStage.ToString() + "-" + ManagerWorld._selectStageEx.ToString();
                }
                else if (ManagerWorld._selectStage < 0)
                {
                    L_ULV = GetLastClearNormalStage().ToString();
                }
                else
                {
                    L_ULV = ManagerWorld._selectStage.ToString();
                }
            }
            else
            {
                if (ManagerWorld._selectBingoChapter > 0)
                {
                    L_ULV = ManagerWorld._selectBingoChapter.ToString() + "-" + ManagerWorld._selectBingoStage.ToString();
                }
                else
                {
                    L_ULV = WindowBattleStage._selectStageIndex.ToString();
                }
            }
        }

        string L_ITEM = itemType;
        string L_ILV = itemLevel.ToString();
        int L_ITEM_C = itemCount;
        string L_EVT = string.Empty;
        string L_CDT = Global.GetDateTime(Global.GetTime()).ToString("yyyyMMdd HHmmss");

        string L_STR1 = string.Empty;

        // L_STR1 marks the mode. Event stage 5003 gives 5003 % 1000 + 2 = 5, battle gives "2",
        // bingo gives "bingo_n" or "specialBingo_n" for collaborations, and everything else gives
        // "1".
        if (isGrownItem == true)
        {
            L_STR1 = "1";
        }
        else
        {
            if (ManagerWorld._selectStage > 5000)
            {
                L_STR1 = ((ManagerWorld._selectStage % 1000) + 2).ToString();
            }
            else if (ManagerWorld._selectBattleStage > 0)
            {
                L_STR1 = "2";
            }
            else if(ManagerWorld._selectBingoChapter > 0)
            {
                if (MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent())
                {
                    L_STR1 = "specialBingo_" + ManagerWorld._selectBingoChapter.ToString();
                }
                else
                {
                    L_STR1 = "bingo_" + ManagerWorld._selectBingoChapter.ToString();
                }
            }
            else
            {
                L_STR1 = "1";
            }
        }

        string L_STR2 = string.Empty;
        if (ano > 0)
            L_STR2 = ano.ToString();

        int L_NUM1 = aniLevel;

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("L_LOGTYPE", L_LOGTYPE);
        dic.Add("L_TAG", L_TAG);
        dic.Add("L_MID", L_MID);
        dic.Add("L_ULV", L_ULV);
        dic.Add("L_ITEM", L_ITEM);
        dic.Add("L_ILV", L_ILV);
        dic.Add("L_ITEM_C", L_ITEM_C);
        dic.Add("L_EVT", L_EVT);
        dic.Add("L_CDT", L_CDT);
        dic.Add("L_STR1", L_STR1);
        dic.Add("L_STR2", L_STR2);
        dic.Add("L_NUM1", L_NUM1);

        string jsonString = JsonWriter.Serialize(dic);
        return jsonString;
    }

    /// <summary>
    /// Sends the profile JSON with Growthy.sendProfile and then flushes custom events.
    /// </summary>
    public void SendUserInfoGrowthyData(MoneyLogData in_data, bool isUpdate = true)
    {
        if (ManagerCdn.instanse._cdnData.growthy < 1)
            return;

        if (Global._growthy == false || Global._online == false || ManagerTool.instanse != null)
            return;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string jsonString = GetUserInfoGrowthyData(in_data, isUpdate);

            Growthy.Growthy.sendProfile(jsonString, isUpdate);
            Growthy.Growthy.flushCustomEvents();
        }
        else
        {
            // do nothing..
        }
    }

    /// <summary>
    /// L_ULV depends on context. A battle-mode clear in game or an open race window uses the last
    /// battle area and stage, and bingo uses the bingo manager's last clear; otherwise the last
    /// cleared normal stage is used. L_STR1 is "area-stage" for battle progress, or "0" when there
    /// is none.
    /// </summary>
    public string GetUserInfoGrowthyData(MoneyLogData in_data, bool isUpdate)
    {
        string L_MID = _myProfile._mid;

        string L_ULV = GetLastClearNormalStage().ToString();
        if (ManagerBlock.instanse != null)
        {
            if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
            {
                L_ULV = GetLastClearBattleArea().ToString() + "-" + GetLastClearBattleStage().ToString();
            }
        }
        else if (WindowReadyRace.instance != null)
        {
            L_ULV = GetLastClearBattleArea().ToString() + "-" + GetLastClearBattleStage().ToString();
        }
        else if (ManagerWorld._selectBingoChapter > 0 && MonoSingleton<ManagerBingo>.Instance != null)
        {
            L_ULV = MonoSingleton<ManagerBingo>.Instance.GetLastClearChapterIndex().ToString() + "-" + MonoSingleton<ManagerBingo>.Instance.GetLastClearStageIndex().ToString();
        }

        int L_PCASH = (int)in_data.pjewel;
        int L_FCASH = (int)in_data.frjewel;
        int L_PGOLD = (int)in_data.pcoin;
        int L_FGOLD = (int)in_data.frcoin;
        int L_FPNT = (int)in_data.afp;
        int L_APNT = (int)in_data.aClover;
        int L_NUM1 = (int)in_data.aWing;

        int L_FRN;
        if (_friendsProfile == null)
        {
            L_FRN = 0;
        }
        else
        {
            L_FRN = _friendsProfile.Count;
        }

        string L_TUTORIAL = GetClearTutorialStage().ToString();
        string L_CHAR = "[0]";

        string L_CDT = Global.GetDateTime(Global.GetTime()).ToString("yyyyMMdd HHmmss");

        string L_STR1 = GetLastClearBattleArea().ToString() + "-" + GetLastClearBattleStage().ToString();
        if (GetLastClearBattleArea() == 0)
            L_STR1 = "0";

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("L_MID", L_MID);
        dic.Add("L_ULV", L_ULV);
        dic.Add("L_PCASH", L_PCASH);
        dic.Add("L_FCASH", L_FCASH);
        dic.Add("L_PGOLD", L_PGOLD);
        dic.Add("L_FGOLD", L_FGOLD);
        dic.Add("L_FPNT", L_FPNT);
        dic.Add("L_APNT", L_APNT);
        dic.Add("L_NUM1", L_NUM1);
        dic.Add("L_FRN", L_FRN);
        dic.Add("L_TUTORIAL", L_TUTORIAL);
        dic.Add("L_CHAR", L_CHAR);

        dic.Add("L_CDT", L_CDT);
        dic.Add("L_STR1", L_STR1);

        string jsonString = JsonWriter.Serialize(dic);

        string animalJsonData = GetAnimalGrowthyData();
        // L_CHAR was serialized as the string "[0]". Replacing the quoted placeholder with the raw
        // array from GetAnimalGrowthyData embeds the animals as a JSON array rather than a string.
        jsonString = jsonString.Replace(@"""[0]""", animalJsonData);

        return jsonString;
    }

    /// <summary>
    /// Scans the records backwards for the last one with stageex of zero or less and returns its
    /// number. It returns 0 when the data is missing or no record matches.
    /// </summary>
    public int GetCanPlayNormalStage()
    {
        if (_myProfile == null)
            return 0;
        if (_protoStage == null)
            return 0;
        if (_protoStage.data == null)
            return 0;

        int maxStageData = 0;

        for (int i = _protoStage.data.Count - 1; i > 0; i--)
        {
            if (_protoStage.data[i].stageex <= 0)
            {
                maxStageData = _protoStage.data[i].stageno;
                break;
            }
        }

        return maxStageData;
    }

    /// <summary>
    /// Adds one when the selected stage lies beyond the saved position. For example, position 30
    /// with stage 31 selected gives 31; with stage 12 selected it gives 30.
    /// </summary>
    public int GetLastClearNormalStage()
    {
        if (_myProfile == null)
            return 0;

        if (ManagerWorld._selectStage > MonoSingleton<ManagerData>.Instance._myProfile._stagePos)
            return _myProfile._stagePos + 1;
        else
            return _myProfile._stagePos;
    }

    /// <summary>
    /// The last record's sta encodes area × 1000 + stage, so 3005 gives area 3 here and stage 5
    /// below. An empty list gives 0.
    /// </summary>
    public int GetLastClearBattleArea()
    {
        if (_battleStageData == null)
            return 0;
        if (_battleStageData.Count == 0)
            return 0;

        return _battleStageData[_battleStageData.Count - 1].sta / 1000;
    }

    public int GetLastClearBattleStage()
    {
        if (_battleStageData == null)
            return 0;
        if (_battleStageData.Count == 0)
            return 0;

        return _battleStageData[_battleStageData.Count - 1].sta % 1000;
    }

    /// <summary>
    /// Counts which of the six ready-item slots are marked in use.
    /// </summary>
    public int GetUseReadyItemCount()
    {
        int useCount = 0;
        for (int i = 0; i < 6; i++)
        {
            if (ManagerGameReadyItem.useItem[i] == true)
                useCount++;
        }

        return useCount;
    }

    /// <summary>
    /// Joins item names without separators in slot order 3, 4, 5, 1, 0, 2. For example, slots 3 and
    /// 1 give "Arrow BombScore".
    /// </summary>
    public string GetUseItem()
    {
        string useItemString = string.Empty;
        if (ManagerGameReadyItem.useItem[3] == true)
            useItemString += "Arrow Bomb";
        if (ManagerGameReadyItem.useItem[4] == true)
            useItemString += "Double Bomb";
        if (ManagerGameReadyItem.useItem[5] == true)
            useItemString += "Rainbow item";

        if (ManagerGameReadyItem.useItem[1] == true)
            useItemString += "Score";
        if (ManagerGameReadyItem.useItem[0] == true)
            useItemString += "Apple";
        if (ManagerGameReadyItem.useItem[2] == true)
            useItemString += "random item";

        return useItemString;
    }

    /// <summary>
    /// C# has no octal literals, so the leading zeros keep the decimal value; 0086 is 86.
    /// GetClearTutorialStage needs the entries in ascending order.
    /// </summary>
    readonly int[] tutorialStage =
    {
        0001,
        0002,
        0004,
        0005,
        0007,
        0008,
        0009,
        0010,
        0014,
        0017,
        0018,
        0020,
        0027,
        0086,
        0116,
        0146,
        0191,
        0206,
        0251,
        0281,
        0314,
        0331,
        0371
    };

    /// <summary>
    /// Finds the first tutorial stage above the highest reachable stage and returns the entry
    /// before it. For example, stage 15 meets 17 first and returns 14. When the stage equals an
    /// entry, such as 14, it returns 14 if that stage's record has pcnt above 0, and the previous
    /// entry, 10, otherwise. A stage below 1 returns 0.
    /// </summary>
    public int GetClearTutorialStage()
    {
        int clearStage = 0;
        int normalStage = GetCanPlayNormalStage();

        for (int i = 0; i < tutorialStage.Length; i++)
        {
            if (tutorialStage[i] > normalStage)
            {
                if (i == 0)
                    clearStage = 0;
                else
                    clearStage = tutorialStage[i - 1];

                break;
            }
            else if (tutorialStage[i] == normalStage)
            {
                int count = _protoStage.data.Count;
                for (int j = count - 1; j > 0; j--)
                {
                    if (_protoStage.data[j].stageno == normalStage && _protoStage.data[j].stageex == 0)
                    {
                        if (_protoStage.data[j].pcnt > 0)
                        {
                            clearStage = normalStage;
                        }
                        else
                        {
                            if (j == 0)
                                clearStage = 0;
                            else
                                clearStage = tutorialStage[i - 1];
                        }

                        break;
                    }
                }

                break;
            }
        }

        return clearStage;
    }

    /// <summary>
    /// Lists every animal with an upgrade above 0 as L_CID, L_CLV (star), L_CAGE (upgrade) and
    /// L_STATUS. The status is "1" when the animal is used in a battle stage and "2" otherwise. The
    /// objects are joined by commas inside brackets, and "[]" is returned when there are none.
    /// </summary>
    public string GetAnimalGrowthyData()
    {
        string animalUpgradeJson = string.Empty;
        string curAno = string.Empty;
        int curStar = 0;
        int curUpgrade = 0;
        string statusType = string.Empty;

        List<Dictionary<string, object>> listAnimalData = new List<Dictionary<string, object>>();

        for (int i = 0, cound = ManagerCdn.instanse._animals.data.Count; i < cound; ++i)
        {
            if (ManagerCdn.instanse._animals.data[i]._dataUpgrade > 0)
            {
                curAno = ManagerCdn.instanse._animals.data[i].ano.ToString();
                curStar = ManagerCdn.instanse._animals.data[i]._dataStar;
                curUpgrade = ManagerCdn.instanse._animals.data[i]._dataUpgrade;

                if (Global.IsUseAnimalBattleStage(ManagerCdn.instanse._animals.data[i].ano))
                {
                    statusType = "1";
                }
                else
                {
                    statusType = "2";
                }

                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("L_CID", curAno);
                dic.Add("L_CLV", curStar);
                dic.Add("L_CAGE", curUpgrade);
                dic.Add("L_STATUS", statusType);

                listAnimalData.Add(dic);
            }
        }

        if (listAnimalData.Count == 0)
            return "[]";

        string jsonString = "[";
        for (int i = 0; i < listAnimalData.Count; ++i)
        {
            string jsonTemp = JsonWriter.Serialize(listAnimalData[i]);
            jsonString += jsonTemp;

            if (i < listAnimalData.Count - 1)
            {
                jsonString += ",";
            }
        }
        jsonString += "]";

        return jsonString;
    }

    public void SendPlayEndLogGrowthydata(GameEndType endType, int battleRewardType = 0)
    {
        if (ManagerCdn.instanse._cdnData.growthy < 1)
            return;

        if (Global._growthy == false || Global._online == false || ManagerTool.instanse != null)
            return;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string customGroup = "PLAYEND";
            string customLog = GetPlayEndLogGrowthyData(endType, battleRewardType);

            Growthy.Growthy.trackCustomEvent(customLog, customGroup);
            Growthy.Growthy.flushCustomEvents();
        }
    }

    /// <summary>
    /// L_ULV is the progress level and L_ULV_S the position shown before play. Vegetable stages use
    /// the vegetable version for both. Battle mode uses the last battle clear and the race window's
    /// position, bingo uses the bingo manager's last clear and the selected bingo stage, and normal
    /// play uses the last cleared stage and WindowReady's position.
    /// </summary>
    public string GetPlayEndLogGrowthyData(GameEndType endType, int battleRewardType = 0)
    {
        string L_LOGTYPE = "PLAYEND";
        string L_TAG = ((int)endType).ToString();
        string L_MID = _myProfile._mid;

        string L_ULV;
        string L_ULV_S;


        if (ManagerGame.bonusStageType == ManagerGame.BonusStageType.VEGETABLE)
        {
            L_ULV = MonoSingleton<ManagerData>.Instance.GetVegetableStageVersion().ToString();
            L_ULV_S = MonoSingleton<ManagerData>.Instance.GetVegetableStageVersion().ToString();
        }
        else
        {
            if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
            {
                L_ULV = GetLastClearBattleArea().ToString() + "-" + GetLastClearBattleStage().ToString();
                L_ULV_S = WindowReadyRace.userPosBattleArea.ToString() + "-" + WindowReadyRace.userPosBattleStage.ToString();
            }
            else if (ManagerWorld._selectBingoChapter > 0 && MonoSingleton<ManagerBingo>.Instance != null)
            {
                L_ULV = MonoSingleton<ManagerBingo>.Instance.GetLastClearChapterIndex().ToString() + "-" + MonoSingleton<ManagerBingo>.Instance.GetLastClearStageIndex().ToString();
                L_ULV_S = ManagerWorld._selectBingoChapter.ToString() + "-" + ManagerWorld._selectBingoStage.ToString();
            }
            else
            {
                L_ULV = GetLastClearNormalStage().ToString();
                L_ULV_S = WindowReady.userPosNormalStage.ToString();
            }
        }


        string L_GMOD = GetPlayModGrowthyData().ToString();
        int L_SCR = Global._score.Value;
        int L_CASH_G = 0;

        int L_GOLD_G =Global._cherryCount.Value;
        int L_EXPR_G = 0;
        int L_PTM = (int)ManagerGame.instanse.GetGamePlayTime();
        string L_STG;
        // Event stage 5003 at step 7 gives "3-7". A normal stage gives "12", or "12-2" when the
        // extra index is above 0. Bingo gives "chapter-stage", and battle gives the 0-based tower
        // plus one, so tower 0 stage 4 gives "1-4".
        if (ManagerGame.bonusStageType == ManagerGame.BonusStageType.VEGETABLE)
        {
            L_STG = MonoSingleton<ManagerData>.Instance.GetVegetableStageVersion().ToString();
        }
        else
        {
            if (ManagerWorld._selectStage > 5000)
            {
                L_STG = (ManagerWorld._selectStage % 5000).ToString() + "-" + ManagerWorld._selectStageEventStage.ToString();
            }
            else if (ManagerWorld._selectStage > 0)
            {
                L_STG = ManagerWorld._selectStage.ToString();
                if (ManagerWorld._selectStageEx > 0)
                {
                    L_STG += "-";
                    L_STG += ManagerWorld._selectStageEx.ToString();
                }
            }
            else if (ManagerWorld._selectBingoChapter > 0)
            {
                L_STG = ManagerWorld._selectBingoChapter.ToString() + "-" + ManagerWorld._selectBingoStage.ToString();
            }
            else
            {
                L_STG = (WindowBattleStage._selectTower + 1).ToString() + "-" + WindowBattleStage._selectStageIndex.ToString();
            }
        }

        // "0" on failure. Vegetable, battle and bingo clears give "1", and a normal clear gives
        // its star count.
        string L_PWIN = "0";
        if ((ManagerGame.instanse.IsStageClear() == true))
        {
            if (ManagerGame.bonusStageType == ManagerGame.BonusStageType.VEGETABLE)
            {
                L_PWIN = "1";
            }
            else if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
            {
                L_PWIN = "1";
            }
            else if (ManagerWorld._selectBingoChapter > 0)
            {
                L_PWIN = "1";
            }
            else
            {
                L_PWIN = Global._star.Value.ToString();
            }
        }

        string L_CDT = Global.GetDateTime(Global.GetTime()).ToString("yyyyMMdd HHmmss");


        // L_STR1
        string L_STR1 = "0";
        if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
        {
            L_STR1 = battleRewardType.ToString();
        }

        string L_STR2 = (ManagerGame.instanse.GetIsUseGameItem() ? "1" : "0");

        int L_NUM1 = Global._instanse.GetGameClearScore();

        int L_NUM2 = 0;

        // Leftover moves are logged only for ordinary clears: not battle or lava modes, not timer
        // fails, and not vegetable or cherry bonus stages.
        if (ManagerGame.instanse.IsStageClear() == true
            && ManagerBlock._clearType != GameClearType.BATTLE_MODE
            && ManagerBlock._clearType != GameClearType.LAVA
            && ManagerBlock._failType != GameFailType.eTimer
            && ManagerGame.bonusStageType != ManagerGame.BonusStageType.VEGETABLE
            && ManagerGame.bonusStageType != ManagerGame.BonusStageType.CHERRY)
        {
            L_NUM2 = Global._leftMove.Value;
        }

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("L_LOGTYPE", L_LOGTYPE);
        dic.Add("L_TAG", L_TAG);
        dic.Add("L_MID", L_MID);
        dic.Add("L_ULV", L_ULV);
        dic.Add("L_ULV_S", L_ULV_S);
        dic.Add("L_GMOD", L_GMOD);
        dic.Add("L_SCR", L_SCR);
        dic.Add("L_CASH_G", L_CASH_G);
        dic.Add("L_GOLD_G", L_GOLD_G);
        dic.Add("L_EXPR_G", L_EXPR_G);
        dic.Add("L_PTM", L_PTM);
        dic.Add("L_STG", L_STG);
        dic.Add("L_PWIN", L_PWIN);
        dic.Add("L_CDT", L_CDT);
       

        dic.Add("L_STR1", L_STR1);
        dic.Add("L_STR2", L_STR2);
        dic.Add("L_NUM1", L_NUM1);
        dic.Add("L_NUM2", L_NUM2);

        string jsonString = JsonWriter.Serialize(dic);
        return jsonString;
    }

    /// <summary>
    /// Above 5000 is an event stage, above 0 a normal stage, and with neither but a bingo chapter
    /// selected it is bingo; everything else is battle.
    /// </summary>
    public StageType GetStageType()
    {
        if (ManagerWorld._selectStage > 5000)
            return StageType.eEvent;
        else if (ManagerWorld._selectStage > 0)
            return StageType.eNormal;
        else if (ManagerWorld._selectBingoChapter > 0)
            return StageType.eBingo;

        return StageType.eBattle;
    }

    /// <summary>
    /// Event stages give (stage % 1000) + 2, so 5001 gives "3", the same value the item log puts in
    /// L_STR1.
    /// </summary>
    string GetPlayModGrowthyData()
    {
        if (GetStageType() == StageType.eNormal)
            return "1";
        else if (GetStageType() == StageType.eBattle)
            return "2";
        else if (GetStageType() == StageType.eBingo)
        {
            if (MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent())
            {
                return "specialBingo_" + ManagerWorld._selectBingoChapter.ToString();
            }
            else
            {
                return "bingo_" + ManagerWorld._selectBingoChapter.ToString();
            }
        }

        return ((ManagerWorld._selectStage % 1000) + 2).ToString();
    }

    /// <summary>
    /// True when the stored fortune time falls on an earlier calendar day than now, both in server
    /// time. That means an earlier year, an earlier month in the same year, or an earlier day in
    /// the same month; a time from earlier today returns false.
    /// </summary>
    public bool CheckFortuneTs()
    {
        DateTime ts = Global.GetDateTime(_protoUser.fortunets);
        DateTime now = Global.GetDateTime(Global.GetTime());

        if (ts.Year == now.Year)
        {
            if (ts.Month == now.Month)
            {
                if (ts.Day < now.Day)
                {
                    return true;
                }
            }
            else if (ts.Month < now.Month)
            {
                return true;
            }
        }
        else if (ts.Year < now.Year)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The flag is raised even when the request fails, so Start continues without fortune data.
    /// </summary>
    private void CommandDelegate_FortuneCookie(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_FortuneCookie data = JsonReader.Deserialize<Protocol_FortuneCookie>(in_data);
            WindowAttendanceCheck._data = data;
            WindowAttendanceResult._data = data;
        }
        _getFortuneCookieDataSuccess = true;
    }

    private void CommandDelegate_FlowerUpEvent(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_FlowerUpEvent data = JsonReader.Deserialize<Protocol_FlowerUpEvent>(in_data);
            _upFlowerEventData = data;
            _getDiaFlowerEventDataSuccess = true;
        }
    }

    /// <summary>
    /// Caches fresh replies under the same key Start reads, then stores the tables and raises the
    /// flag.
    /// </summary>
    private void CommandDelegateGetAnimalVegetTable(int inResult, string inData, int inCaching)
    {
        if (inResult == 1)
        {
            ProtocolAnimalUpgradeTables data = JsonReader.Deserialize<ProtocolAnimalUpgradeTables>(inData);
            if (inCaching > 1)
                SaveManager.SetString("CommandDelegateGetAnimalVegetTable", inData);

            animalUpgradeTables = data;
            _getAnimalVegetTable = true;
        }
    }

    private void Commanddelegate_BingoEvent(int result, string data, int caching)
    {
        if(result == 1)
        {
            ProtocolBingoData bingoData = JsonReader.Deserialize<ProtocolBingoData>(data);
            MonoSingleton<ManagerBingo>.Instance.BingoData = bingoData;
            _getBingoDataSuccess = true;
        }
    }

    /// <summary>
    /// These checks look only at the last event stage entry, and guests never see the ShinChan
    /// event. CompareEventStageType below does the same test for any given type.
    /// </summary>
    public bool IsShinChanEvent()
    {
        if (Global._guestLogin == true)
            return false;

        int eventCount = MonoSingleton<ManagerData>.Instance._eventStageData.Count;
        if (eventCount <= 0)
            return false;

        if (MonoSingleton<ManagerData>.Instance._eventStageData[eventCount - 1]._type == EventStageType.eShinChan)
            return true;

        return false;
    }

    public bool IsMarukoEvent()
    {
        int eventCount = MonoSingleton<ManagerData>.Instance._eventStageData.Count;
        if (eventCount <= 0)
            return false;

        if (MonoSingleton<ManagerData>.Instance._eventStageData[eventCount - 1]._type == EventStageType.eMaruko)
            return true;

        return false;
    }

    public bool IsBonoBonoEvent()
    {
        int evnetCount = MonoSingleton<ManagerData>.Instance._eventStageData.Count;
        if (evnetCount > 0 && MonoSingleton<ManagerData>.Instance._eventStageData[evnetCount - 1]._type == EventStageType.eBonoBono)
            return true;

        return false;
    }

    public bool IsRascalEvent()
    {
        int evnetCount = MonoSingleton<ManagerData>.Instance._eventStageData.Count;
        if (evnetCount > 0 && MonoSingleton<ManagerData>.Instance._eventStageData[evnetCount - 1]._type == EventStageType.eRascal)
            return true;

        return false;
    }

    public bool IsWaterMelonEvent()
    {
        int evnetCount = MonoSingleton<ManagerData>.Instance._eventStageData.Count;
        if (evnetCount > 0 && MonoSingleton<ManagerData>.Instance._eventStageData[evnetCount - 1]._type == EventStageType.eWaterMelon)
            return true;

        return false;
    }

    public bool IsWebEvent()
    {
        return MonoSingleton<ManagerData>.Instance._protoUser.isWebEvent > 0;
    }

    public bool IsSnoopyEvent()
    {
        int evnetCount = MonoSingleton<ManagerData>.Instance._eventStageData.Count;
        if (evnetCount > 0 && MonoSingleton<ManagerData>.Instance._eventStageData[evnetCount - 1]._type == EventStageType.eSnoopy)
            return true;

        return false;
    }

    public bool IsFunasyyiEvent()
    {
        int evnetCount = MonoSingleton<ManagerData>.Instance._eventStageData.Count;
        if (evnetCount > 0 && MonoSingleton<ManagerData>.Instance._eventStageData[evnetCount - 1]._type == EventStageType.eFunasyyi)
            return true;

        return false;
    }

    public bool CompareEventStageType(EventStageType eventStageType)
    {
        int evnetCount = MonoSingleton<ManagerData>.Instance._eventStageData.Count;
        bool ret = false;
        if (evnetCount <= 0)
            return false;

        if (MonoSingleton<ManagerData>.Instance._eventStageData[evnetCount - 1]._type == eventStageType)
            ret = true;

        return ret;
    }

    /// <summary>
    /// Online only. The reply updates the paid and free jewel counts and the money snapshot, and
    /// sets getPurchaseInfoData.
    /// </summary>
    public void GetPurchaseInfoData()
    {
        if (Global._online == true)
        {
            string data = string.Empty;
            data = data + "," + MonoSingleton<ManagerData>.Instance._myProfile._mid;
            ManagerCommand.instanse.AddCommend("getJewelInfo.php", data, new CommandDelegate(CommandDelegate_PurchaseInfo), 0.5f);
        }
    }

    private void CommandDelegate_PurchaseInfo(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_Purchase data = JsonReader.Deserialize<Protocol_Purchase>(in_data);
            Global._pJewel = data.paidJewel;
            Global._fJewel = data.freeJewel;
            this.moneyLogData = data;
            this.getPurchaseInfoData = true;
        }
    }

    /// <summary>
    /// Replaces the target animal in every one of the five slots that holds it.
    /// </summary>
    public void ChangeSlotAno(int targetAno, int changeAno)
    {
        if (MonoSingleton<ManagerData>.Instance._protoUser.slot1 == targetAno)
            MonoSingleton<ManagerData>.Instance._protoUser.slot1 = changeAno;

        if (MonoSingleton<ManagerData>.Instance._protoUser.slot2 == targetAno)
            MonoSingleton<ManagerData>.Instance._protoUser.slot2 = changeAno;

        if (MonoSingleton<ManagerData>.Instance._protoUser.slot3 == targetAno)
            MonoSingleton<ManagerData>.Instance._protoUser.slot3 = changeAno;

        if (MonoSingleton<ManagerData>.Instance._protoUser.slot4 == targetAno)
            MonoSingleton<ManagerData>.Instance._protoUser.slot4 = changeAno;

        if (MonoSingleton<ManagerData>.Instance._protoUser.slot5 == targetAno)
            MonoSingleton<ManagerData>.Instance._protoUser.slot5 = changeAno;
    }

    /// <summary>
    /// changePlantAnimal is reset to false when a change is sent and set true by the server reply.
    /// </summary>
    bool changePlantAnimal = false;
    public void ChangePlantAnimal(int in_ano)
    {
        StartCoroutine(CoChangePlantAnimal(in_ano));
    }

    /// <summary>
    /// The growth end time is the animal's seed time plus now, or 0 when the ano is not in the CDN
    /// list. The profile and the animal display are updated at once, without waiting for
    /// setSlot.php to answer.
    /// </summary>
    private IEnumerator CoChangePlantAnimal(int in_ano)
    {
        string data = string.Empty;

        int time = 0;
        for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++)
        {
            if (ManagerCdn.instanse._animals.data[i].ano == in_ano)
            {
                time = ManagerCdn.instanse._animals.data[i].GetSeedTime() + Global.GetTime();
                break;
            }
        }
        data += "," + in_ano + ",0," + time;
        ManagerCommand.instanse.AddCommend("setSlot.php", data, CommandDelegate_ChangePlantAnimal, 0.5f);
        MonoSingleton<ManagerData>.Instance._myProfile._slot = in_ano;
        MonoSingleton<ManagerData>.Instance._myProfile._growTs = time;
        AnimalState.ChangeAll();
        changePlantAnimal = false;

        yield return null;
    }

    private void CommandDelegate_ChangePlantAnimal(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            changePlantAnimal = true;
        }
    }

    #region ToyInfo
    /// <summary>
    /// Returns the decoration name of the first entry matching both index and level, or an empty
    /// string.
    /// </summary>
    public string GetToyTitleName(int idx, int lev = 1)
    {
        string titleName = string.Empty;

        for (int i = 0; i < _toyRef.Count; i++)
        {
            if (_toyRef[i].idx == idx && _toyRef[i].lev == lev)
            {
                titleName = _toyRef[i].decoName;
                break;
            }
        }
        return titleName;
    }

    /// <summary>
    /// x carries the toy index and y its level; a default Pos comes back when the mid is not found.
    /// </summary>
    public Pos GetFriendSelectToy(string in_mid)
    {
        Pos data = new Pos();

        for (int i = 0; i < _friendsProfile.Count; i++)
        {
            if (_friendsProfile[i]._mid == in_mid)
            {
                data.x = _friendsProfile[i].idxSelectToy;
                data.y = _friendsProfile[i].levSelectToy;
                break;
            }
        }

        return data;
    }

    /// <summary>
    /// Keeps scanning after a match, so the last entry with that mid wins; it returns 0 when there
    /// is none.
    /// </summary>
    public int GetFriendSelectAnimal(string in_mid)
    {
        int ano = 0;

        for (int i = 0; i < _friendsProfile.Count; i++)
        {
            if (_friendsProfile[i]._mid == in_mid)
            {
                ano = _friendsProfile[i]._bestAnimal;
            }
        }

        return ano;
    }

    public bool IsUpFlowerEventOn()
    {
        return _protoUser.flowerUpEventOn == 1;
    }

    /// <summary>
    /// Reports clear when no flower-up data has been loaded.
    /// </summary>
    public bool IsUpFlowerEventClear()
    {
        if (_upFlowerEventData != null)
        {
            return _upFlowerEventData.isClear == 1;
        }

        return true;
    }

    public int GetUpFlowerEventStageNo()
    {
        if (_upFlowerEventData != null)
        {
            return _upFlowerEventData.stageNo;
        }
        return -1;
    }
    #endregion

    /// <summary>
    /// Needs the user state check, the server flag and a stage position of at least
    /// FLAG_EVENT_STAGE_CONDITION.
    /// </summary>
    public bool IsFlagEvent()
    {
        return Global._instanse.IsUserState(false) && _protoUser.isFlagEvent > 0 && _myProfile._stagePos >= FLAG_EVENT_STAGE_CONDITION;
    }
    public bool CheckBingoEventTime()
    {
        return (Global.LeftTime(ManagerCdn.instanse._cdnData.bingoEventEndTime) > 0);
    }

    /// <summary>
    /// Collaboration bingo is offered only for the Japanese language. Ordinary bingo needs only the
    /// user state and the server flag.
    /// </summary>
    public bool IsBingoEvent()
    {
        if (MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent())
        {
            if (Global.systemLanguage == CurrLang.eJapan)
            {
                return Global._instanse.IsUserState(true) && _protoUser.isBingoEvent > 0;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return Global._instanse.IsUserState(true) && _protoUser.isBingoEvent > 0;
        }
    }

    /// <summary>
    /// Returns 0 for an animal number missing from the CDN list.
    /// </summary>
    public int GetAnimalDataUpgrade(int in_ano)
    {
        int index = GetAnimalIndex(in_ano);

        if (index != -1)
            return ManagerCdn.instanse._animals.data[index]._dataUpgrade;

        return 0;
    }

    public bool IsValuePackEvent()
    {
        return (Global._instanse.IsUserState(true) || Global._instanse.IsReviewCDN()) && _protoUser.isValuePack > 0;
    }

    public bool IsItemBoxEvent()
    {
        return Global._instanse.IsUserState(true) && _protoUser.isItemBoxEvent > 0;
    }

    public void UpdateItemBoxEvent(bool enabled)
    {
        _protoUser.isItemBoxEvent = enabled ? 1 : 0;
    }

    /// <summary>
    /// An in_type of 0 matches target animals (keys); any other value matches source animals
    /// (values).
    /// </summary>
    public bool IsEventChangeAnimal(int in_ano, int in_type)
    {
        foreach (KeyValuePair<int, int> animalList in _dicEventUpgradeAnimal)
        {
            if (in_type == 0)
            {
                if (animalList.Key == in_ano)
                    return true;
            }
            else
            {
                if (animalList.Value == in_ano)
                    return true;
            }
        }

        return false;
    }

    public int GetEventChangeAnimal(int in_ano)
    {
        foreach (KeyValuePair<int, int> animalList in _dicEventUpgradeAnimal)
        {
            if (animalList.Key == in_ano)
                return animalList.Value;
        }

        return -1;
    }

    /// <summary>
    /// Returns 0 when no entry has in_ano as its source.
    /// </summary>
    public int GetEventChangeTargetAnimal(int in_ano)
    {
        int returnAno = 0;

        foreach (KeyValuePair<int, int> animalList in _dicEventUpgradeAnimal)
        {
            if (animalList.Value == in_ano)
            {
                returnAno = animalList.Key;
                break;
            }
        }

        return returnAno;
    }

    /// <summary>
    /// When a target animal still has upgrade 0, it takes the upgrade and star values of its mapped
    /// source. For example, 994 copies from 993. Both animal numbers must be in the CDN animal
    /// list.
    /// </summary>
    public void EventChangeAnimal(int in_ano)
    {
        int targetAno = in_ano;
        int sourceAno = 0;

        if (_dicEventUpgradeAnimal != null && _dicEventUpgradeAnimal.ContainsKey(targetAno))
        {
            sourceAno = _dicEventUpgradeAnimal[targetAno];
        }

        if (sourceAno > 0 && GetAnimalDataUpgrade(targetAno) == 0)
        {
            int sourceIndex = GetAnimalIndex(sourceAno);
            int targetIndex = GetAnimalIndex(targetAno);

            ManagerCdn.instanse._animals.data[targetIndex]._dataUpgrade = ManagerCdn.instanse._animals.data[sourceIndex]._dataUpgrade;
            ManagerCdn.instanse._animals.data[targetIndex]._dataStar = ManagerCdn.instanse._animals.data[sourceIndex]._dataStar;
        }
    }

    public int GetAnimalIndex(int in_ano)
    {
        if (ManagerCdn.instanse._animals.data != null)
        {
            for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++)
            {
                if (ManagerCdn.instanse._animals.data[i].ano == in_ano)
                    return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Fixed target-to-source pairs used by the event animal helpers above.
    /// </summary>
    private void SetEventChangeAnimalData()
    {
        _dicEventUpgradeAnimal.Add(994, 993);
        _dicEventUpgradeAnimal.Add(988, 987);
        _dicEventUpgradeAnimal.Add(985, 984);
        _dicEventUpgradeAnimal.Add(978, 977);
        _dicEventUpgradeAnimal.Add(970, 969);
        _dicEventUpgradeAnimal.Add(965, 964);
    }

    #region Stamp
    /// <summary>
    /// Needs the stamp deadline stt still ahead and an online session. The Snoopy event
    /// additionally requires the Japanese language.
    /// </summary>
    public bool OnEventStamp()
    {
        if (Global.LeftTime(ManagerCdn.instanse._cdnData.stt) > 0 && Global._online)
        {
            if (IsSnoopyEvent())
            {
                if (Global.systemLanguage == CurrLang.eJapan)
                {
                    return true;
                }
                return false;
            }

            return true;
        }
        return false;
    }
    #endregion

    #region GetItemInfo
    /// <summary>
    /// Types 0 to 7 index the cdn ready item info; any higher type gets price 0 and price type 0
    /// here and below.
    /// </summary>
    public int GetItemPrice(TypeItem itemType)
    {
        if ((int)itemType < 8)
        {
            return ManagerCdn.instanse._cdnData.readyItemData.info[(int)itemType].price;
        }
        else
        {
            return 0;
        }
    }

    public int GetItemPriceType(TypeItem itemType)
    {
        if ((int)itemType < 8)
        {
            return ManagerCdn.instanse._cdnData.readyItemData.info[(int)itemType].priceType;
        }
        else
        {
            return 0;
        }
    }

    #endregion

    #region ToyInfo
    /// <summary>
    /// Adds a toy at level 1 with both values set to 1.
    /// </summary>
    public void MakeToyData(int index)
    {
        ToyInfo data = new ToyInfo();
        data.ind = index;
        data.level = 1;
        data.va1 = 1;
        data.va2 = 1;
        _toyData.Add(data);
    }

    #endregion

    #region WingUpgrade

    /// <summary>
    /// These read the wing sale settings from the user data; SetDisableWingUpgrade turns the switch
    /// off only in the local copy.
    /// </summary>
    public bool IsOnWingUpgradeEvent()
    {
        return _protoUser.wingSales.wing_event_switch > 0;
    }

    public bool IsOnWingUpgradeEventSale()
    {
        return _protoUser.wingSales.isSaleWing > 0;
    }

    public int GetUpgradeWingValue()
    {
        return _protoUser.wingSales.wing_max_value;
    }

    public int GetWingUpgradeCost()
    {
        return _protoUser.wingSales.wing_cost_value;
    }

    public void SetDisableWingUpgrade()
    {
        _protoUser.wingSales.wing_event_switch = 0;
    }

    #endregion

    #region VegetableStage

    public bool IsVegetableStageEvent()
    {
        return ManagerCdn.instanse._cdnData.isVegetableDouble >= 1;
    }

    /// <summary>
    /// Playable when the vegetable stage is enabled and the next play time has strictly passed.
    /// </summary>
    public bool CanPlayVegetableStage()
    {
        if (IsOnVegetableStage())
        {
            if (GetVegetableLeftTIme() < 0)
                return true;

            return false;
        }
        else
        {
            return false;
        }
    }

    public int GetVegetableLeftTIme()
    {
        return Global.LeftTime(_protoUser.vegetableStage.nextPlayTime);
    }

    public bool IsOnVegetableStage()
    {
        return ManagerCdn.instanse._cdnData.isVegetableStage >= 1;
    }

    public int GetVegetableStageVersion()
    {
        return ManagerCdn.instanse._cdnData.vegetable_ver;
    }

    public Protocol_AnimalCdn_ GetAnimalData(int ano)
    {
        Protocol_AnimalCdn_ animalData = null;
        for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; ++i)
        {
            if (ManagerCdn.instanse._animals.data[i].ano == ano)
            {
                animalData = ManagerCdn.instanse._animals.data[i];
                break;
            }
        }
        return animalData;
    }

    /// <summary>
    /// False when the animal or its vegetable table is missing; otherwise the decision comes from
    /// HaveEnoughVegetable.
    /// </summary>
    public bool CanAniamlUpgrade(int ano)
    {
        Protocol_AnimalCdn_ animalInfo = GetAnimalData(ano);
        if (animalInfo != null)
        {
            int vegetType = animalInfo.vegetableType;

            ProtocolAnimalUpgradeTable upgradeTable = GetAnimalUpgradeTable(vegetType);

            if (upgradeTable != null)
            {
                return HaveEnoughVegetable(ref animalInfo, ref upgradeTable);
            }
        }

        return false;
    }

    /// <summary>
    /// The player holds vegetable types 1 to 4 in i1 to i4, and the animal's star step picks the
    /// column of each needed count; a step of cl × 2 or more cannot upgrade. Every table entry must
    /// be covered. For example, with entries for types 1 and 3 needing 5 and 8 at this step,
    /// holding 6 and 7 matches 1 of 2 and returns false.
    /// </summary>
    public bool HaveEnoughVegetable(ref Protocol_AnimalCdn_ animalInfo, ref ProtocolAnimalUpgradeTable upgradeTable)
    {
        int[] haveVegetableCount = new int[] { MonoSingleton<ManagerData>.Instance._protoUser.i1,
            MonoSingleton<ManagerData>.Instance._protoUser.i2, MonoSingleton<ManagerData>.Instance._protoUser.i3,
            MonoSingleton<ManagerData>.Instance._protoUser.i4 };

        int upgradeCountIndex = animalInfo._dataStar;
        int matchedVegetableCount = 0;

        if (upgradeCountIndex >= animalInfo.cl * 2)
            return false;

        for (int i = 0; i < haveVegetableCount.Length; i++)
        {
            int vegetableType = i + 1;

            for (int j = 0; j < upgradeTable.vegetData.Count; j++)
            {
                if (upgradeTable.vegetData[j].vegetType == vegetableType)
                {
                    int needCount = upgradeTable.vegetData[j].count[upgradeCountIndex];

                    int haveCount = haveVegetableCount[i];

                    if (haveCount >= needCount)
                    {
                        matchedVegetableCount++;
                    }
                }
            }
        }

        if (matchedVegetableCount == upgradeTable.vegetData.Count)
            return true;

        return false;
    }

    /// <summary>
    /// Keeps scanning after a match, so the last table with that type wins; null when none matches.
    /// </summary>
    public ProtocolAnimalUpgradeTable GetAnimalUpgradeTable(int tableType)
    {
        ProtocolAnimalUpgradeTable table = null;

        for (int i = 0; i < animalUpgradeTables.data.Count; i++)
        {
            if (animalUpgradeTables.data[i].tableType == tableType)
            {
                table = animalUpgradeTables.data[i];
            }
        }

        return table;
    }

    /// <summary>
    /// Returns the count the table lists for this vegetable at the animal's current star step. It
    /// returns 10000 when the animal, table or vegetable type is missing, or the step has reached
    /// cl × 2.
    /// </summary>
    public int GetNeedUpgradeVegetableCount(int ano, int vegetType)
    {
        Protocol_AnimalCdn_ animalInfo = GetAnimalData(ano);

        if (animalInfo != null)
        {
            int upgradeCountIndex = animalInfo._dataStar;
            int vegetableType = animalInfo.vegetableType;

            ProtocolAnimalUpgradeTable upgradeTable = GetAnimalUpgradeTable(vegetableType);

            if (upgradeCountIndex < animalInfo.cl * 2 && upgradeTable != null)
            {
                for (int j = 0; j < upgradeTable.vegetData.Count; j++)
                {
                    if (upgradeTable.vegetData[j].vegetType == vegetType)
                    {
                        return upgradeTable.vegetData[j].count[upgradeCountIndex];
                    }
                }
            }
        }

        return 10000;
    }

    #endregion

    #region PocketEvent
    public bool IsPocketEvent()
    {
        return _protoUser.isPocketEvent > 0;
    }
    #endregion
}

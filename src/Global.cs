/*
 * Holds process-wide game state for a Unity game: one persistent MonoBehaviour singleton plus many
 * static fields. The statics cover board dimensions, per-stage counters, currencies and slots
 * forwarded to the user record in ManagerData, prices, language, timing and input. Awake registers
 * the first instance in _instanse and destroys later copies, so static helpers such as AudioPlay,
 * GetPangSound and GetAudioBattle need a scene that has already created it. Each frame, Update
 * drains the sound queue that AudioPlay fills and refreshes the scaled delta times and
 * mouse-or-touch state that other code reads from statics. Battle sounds are fetched from the CDN
 * one at a time by coroutines that save each file locally, reload it as a clip into
 * _listAudioBattle and coordinate through the shared doneDownAudio flag. Server time is kept as an
 * offset: ResetTime records a server timestamp, and GetTime adds the local seconds elapsed since
 * then.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Net.NetworkInformation;

/// <summary>
/// Inspector-assigned clips and prefabs live on the instance; most game state is static so any
/// script can read it without a reference.
/// </summary>
public class Global : MonoBehaviour
{
    public const string EVENT_RESOURCES_PATH = "EVENT/";
    /// <summary>
    /// Folder prefixes chosen by LangPath from systemLanguage; any language without its own prefix
    /// falls back to EN_PATH.
    /// </summary>
    public const string EN_PATH = "En/";
    public const string JP_PATH = "Jp/";
    public const string TA_PATH = "Ta/";
    public const string TH_PATH = "Th/";

    public GameObject editModePrefab;
    public GameDevUser gameDevUser;
    public static string localPath;
    /// <summary>
    /// Eleven combo pang clips; GetPangSound caps its index at highSpeedCombo - 1, which is 10, the
    /// last slot of this array.
    /// </summary>
    public AudioClip[] _audioBlockPang = new AudioClip[11];
    public AudioClip _audioLand;
    public AudioClip _audioSwitch;
    public AudioClip _audioSwitchFail;
    public AudioClip _audioCherryPang;
    public AudioClip _audioBomb;
    public AudioClip _audioLineBomb;
    public AudioClip _audioRainbow;
    public AudioClip _audioSwitchLineBomb;
    public AudioClip _audioRainbowRainbow;
    public AudioClip _audioNetPlant;
    public AudioClip _audioRockStone;
    public AudioClip _audioWater;
    public AudioClip _audioCrack;
    public AudioClip _audioDoll;
    public AudioClip _audioApple;
    public AudioClip _audioCherry;
    public AudioClip _audioSpriteCherry;
    public AudioClip _audioClockBlock;
    public AudioClip _audioTimeBlock;
    public AudioClip _audioDuck;
    public AudioClip _audioCloudWhite;
    public AudioClip _audioCloudBlack;
    public AudioClip _audioCactus;
    public AudioClip _audioKeyPang;
    public AudioClip _audioKeyOut;
    public AudioClip _audioBGM01;
    public AudioClip _audioBGMTimer;
    public AudioClip _audioBGMRace;
    public AudioClip _audioGetApple;
    public AudioClip _audioSecond;
    public AudioClip _audioStageClear;
    public AudioClip _audioStageFail;
    public AudioClip _audioStageFail02;
    public AudioClip _audioLavaDisaster;
    public AudioClip[] _audioLastBonusBlockPang;
    public AudioClip _audioCreateBomb;
    public AudioClip _audioCreateLineBomb;
    public AudioClip _audioCreateRainbow;
    public AudioClip _audioMakeNextCrack;
    public AudioClip _audioMakeNextCrackBonus;
    public AudioClip _audioShorkBlock;
    public AudioClip _audioPlantFarm;
    public AudioClip _audioRecoveryBlackBlock;
    public AudioClip _audioWaterLog;
    public AudioClip _audioLavaLog;
    public AudioClip _audioCreateLastBonusBlock;
    public AudioClip _audioPokoButton;
    public AudioClip _audioShowWindow;
    public AudioClip _audioMenuBGM;
    public AudioClip _audioCallClearStage;
    public AudioClip _audioMove;
    public AudioClip _audioArrival;
    public AudioClip _audioClover;
    public AudioClip _audioShowTargetWindow;
    public AudioClip _audioGameStart;
    public AudioClip _audioGameContinue;
    public AudioClip _audioIntro;
    public AudioClip _audioDrum;
    public AudioClip _audiofanfare;
    public AudioClip _audioFanfareS;
    public AudioClip _audioFirstIntroAnimation;
    public AudioClip _audioCreateRoad;
    public AudioClip _audioClassUp;
    public AudioClip[] _audioTutorial;

    public AudioClip _audioSelectAnimal;
    public AudioClip _audioSelectPlant;
    public AudioClip _audioItemChange;
    public AudioClip _audioItemChangeMove;
    public AudioClip _audioItemchangeEnd;
    public AudioClip _audioItemChangeSelect;
    public AudioClip _audioItemHammer;
    public AudioClip _audioItemRainbow;
    public AudioClip _audioClickItem;
    public AudioClip _audioItemRelocation;
    public AudioClip _audioGrowComplete;
    public AudioClip _audioGetGrowItemApple;
    public AudioClip _audioGetCherry;
    public AudioClip _audioDynamiteCount;
    public AudioClip _audioDynamiteFail;
    public AudioClip _audioSlimeMove;
    public AudioClip _audioSlimePang;
    public AudioClip _audioSlimeGameFail;

    public AudioClip _audioHoneyPang;
    public AudioClip _audioHoneyGet;
    public AudioClip _audioBeePang;
    public AudioClip _audioGetIceApple;
    public AudioClip _audioAppleSlimeGetApple;
    public AudioClip _audioDiscountIce;
    public AudioClip _audioGetWaterMelon;

    public AudioClip _audioClickBonyStone01;
    public AudioClip _audioClickBonyStone02;
    public AudioClip _audioShowFortuneMsg;
    public AudioClip _audioChangeBonyStone;
    public AudioClip _audioGetFortuneReward;
    public AudioClip _audioLoginShinChan;

    public AudioClip _audioCrackMaker;
    public AudioClip _audioCreateCrack;

    public AudioClip _audioTransformShinChan;


    /// <summary>
    /// NonSerialized keeps Unity from saving these prices with the scene, so the initializer values
    /// below are always the ones used at runtime.
    /// </summary>
    [System.NonSerialized]
    public readonly int battleContinueDiamondPrice = 12;
    [System.NonSerialized]
    public readonly int wingCherryPrice = 1500;
    [System.NonSerialized]
    public readonly int wingJewelPrice = 10;
    [System.NonSerialized]
    public int[] readyItemPrice = new int[] { 200, 500, 1000, 3, 5, 7, 600, 1200 };
    [System.NonSerialized]
    public int[] gameItemPrice = new int[] { 5, 8, 20, 15, 5, 7 };
    [System.NonSerialized]
    public int[] normalContinuePrice = new int[] { 10, 12, 16, 20, 24 };

    public GameObject _spineBony;
    public GameObject _spineLoading;
    public GameObject _spineClear;
    public GameObject _spinePlant;


    /// <summary>
    /// Time.time of the last InitClickTime call; CanClickButton compares against it to throttle
    /// repeated presses.
    /// </summary>
    public static float clickTime = 0f;
    public static void InitClickTime()
    {
        clickTime = Time.time;
    }
    
    /// <summary>
    /// True once more than one second has passed since InitClickTime, e.g. InitClickTime at 10.0s
    /// gives false at 10.8s and true at 11.2s; before any call, clickTime is 0, so clicks pass
    /// after the first second of play.
    /// </summary>
    public static bool CanClickButton()
    {
        return Time.time - clickTime > 1f;
    }

	/// <summary>
	/// Set by Awake to the first instance; static members such as AudioPlay, GetPangSound and
	/// GetAudioBattle dereference it and fail if it is still null.
	/// </summary>
	public static Global _instanse = null;
    [System.NonSerialized]
	public StringArrayData _stringData;


    /// <summary>
    /// When false, EnableBattle returns false, IsUserState reports no user, and GetTimeText shows
    /// "00:00" instead of a countdown.
    /// </summary>
    public static bool _online = true;
    
    public static int _comboCount = 0;
    public static bool _waterCrash = false;

    public static bool _growthy = false;

    /// <summary>
    /// _timeScale multiplies the frame delta in Update; the resulting _deltaTime and
    /// _smoothDeltaTime are what game code should use instead of Time.deltaTime.
    /// </summary>
    public static float _timeScale = 1.0f;
    public static float _deltaTime = 0.0f;
    public static float _smoothDeltaTime = 0.0f;
    public static float _deltaTimeNoScale = 0.0f;
    public static Vector3 _mousePos = Vector3.zero;
    public static Vector3 _mouseDeltaPos = Vector3.zero;
    public static bool _touching = false;
    public static int _touchCount = 0;
    /// <summary>
    /// Id of the touch Update is tracking, or -1 when none; only that finger moves _mousePos, so
    /// extra fingers are counted but do not drag.
    /// </summary>
    private int fingerId = -1;
    /// <summary>
    /// A quarter turn, 90 degrees, in radians.
    /// </summary>
    public static float PI90 = Mathf.PI / 2.0f;

    public static string appVersion = "1.3.3";
    public static int maxChapter = 42;
    public static int maxStage = 625;
    public static string countryCode = "US";
    public static string languageCode = "US";
    public static string marketUrl = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";

    public static int _setDB = 1;
    public static CurrLang systemLanguage = CurrLang.eJapan;

    public static string gameServerAddress = "http://gameserver.example:5886/pokopoko/";
    public static string cdnAddress = "http://gameserver.example:5886/www/pokopoko/cdn/";

    public static string timeLineAddress = "http://timeline.example/jp-smp/dist/YOUR_APP_ID/timeline/";

	public static string testGameServer = "http://gameserver.example:5886/www/pokopoko/";
	public static string testDataServer = "http://gameserver.example:5886/www/pokopoko/cdn/";


    public static float _blockOffsetX = -390.6f;
    public static readonly float _blockOffsetY = 431f;
    public static readonly float _blockInterval = 78f;

    public static readonly int _cloverWaitTimer = 43200;

    public static readonly int _maxMoveBonusSetCount = 4;

    public static bool _makeCrack = true;
    public static readonly int _maxRaceCrackCount = 26;

    /// <summary>
    /// Copied from ManagerBlock when Global's statics first initialize; later changes go through
    /// the blockMaxWCount and blockMaxHCount setters.
    /// </summary>
    static int mBlockMaxWCount = (ManagerBlock._maxWidth);
    static int mBlockMaxHCount = (ManagerBlock._maxHeight);
    
    static int mBlockExtWCount = 0;
    static int mBlockExtHCount = 0;
    
	/// <summary>
	/// The getter adds the side extension to the base width, but the setter replaces only the base,
	/// so reading back after a write returns value plus mBlockExtWCount.
	/// </summary>
	public static int blockMaxWCount { get { return mBlockMaxWCount + mBlockExtWCount; } set { mBlockMaxWCount = value; } }
	public static int blockMinWCount { get { return 0; } }
    /// <summary>
    /// The playable column range is shifted by moveWay: it starts at moveWay and ends before
    /// maxWCount.
    /// </summary>
    public static int minWCount { get { return moveWay; } }
	/// <summary>
	/// With a base width of 9 and moveWay 2, the range ends at 11, or at 10 when the loaded stage
	/// has reduceMode set; ManagerBlock's data must be loaded before this is read.
	/// </summary>
	public static int maxWCount { get { 
            if (ManagerBlock.instanse._data.reduceMode)
                return (mBlockMaxWCount + moveWay) - 1;
            else
                return (mBlockMaxWCount + moveWay); 
        } }

    /// <summary>
    /// Same pattern as the width: base plus extension on read, base only on write; maxHCount
    /// returns the base alone and blockMinHCount starts at the extension.
    /// </summary>
    public static int blockMaxHCount { get { return mBlockMaxHCount + mBlockExtHCount; } set { mBlockMaxHCount = value; } }
    public static int maxHCount { get { return mBlockMaxHCount; } }
    public static int minHCount { get { return 0; } }
	public static int blockMinHCount { get { return mBlockExtHCount; } }


    /// <summary>
    /// Writing also copies the value into the loaded stage data's extBlockWCount, so
    /// ManagerBlock.instanse._data must exist before assigning.
    /// </summary>
    public static int blockExtWCount { 
        get { return mBlockExtWCount; } 
        set { 
            mBlockExtWCount = value;
            ManagerBlock.instanse._data.extBlockWCount = mBlockExtWCount; 
        } 
    }
    public static int blockExtHCount { get { return mBlockExtHCount; } set { } }

    /// <summary>
    /// Resource subfolder for the current language; Japanese, Taiwan and Thailand have their own
    /// folders and every other value, Korean included, maps to EN_PATH.
    /// </summary>
    public static string LangPath
    {
        get
        {
            if (systemLanguage == CurrLang.eJapan)
                return JP_PATH;
            if (systemLanguage == CurrLang.eTaiwan)
                return TA_PATH;
            if (systemLanguage == CurrLang.eThailand)
                return TH_PATH;
            return EN_PATH;
        }
    }

    public static int _lavaMovePos = 0;
    public static bool _lavaInc = false;


    public static int moveWay = 0;
    public static int tempMoveWay = 0;
    
    public static string _ticket = "ti";
    public static string _accessToken = "to";
    
    public static int _pJewel = 0;
    public static int _fJewel = 0;
    /// <summary>
    /// Reads return 0 while ManagerTool exists, yet writes always go to the ManagerData user
    /// record, so in tool mode a written value is not read back.
    /// </summary>
    public static int _jewel{
        get{
            if(ManagerTool.instanse == null)
                return MonoSingleton<ManagerData>.Instance._protoUser.jewel;
            else
                return 0;
        }
        set {
            MonoSingleton<ManagerData>.Instance._protoUser.jewel = value;
        }
    }

    public static int _pCherry = 0;
    public static int _fCherry = 0;
    /// <summary>
    /// Same tool-mode rule as _jewel: reads give 0 under ManagerTool, and writes always land in the
    /// user record's coin.
    /// </summary>
    public static int _cherry{
        get{
            if(ManagerTool.instanse == null)
                return MonoSingleton<ManagerData>.Instance._protoUser.coin;
            else
                return 0;
        }
        set {
            MonoSingleton<ManagerData>.Instance._protoUser.coin = value;
        }
    }
    /// <summary>
    /// Unlike _jewel and _cherry there is no tool-mode check, so ManagerData must exist for both
    /// read and write.
    /// </summary>
    public static int _fp{
        get{
                return MonoSingleton<ManagerData>.Instance._protoUser.fp;
        }
        set {
            MonoSingleton<ManagerData>.Instance._protoUser.fp = value;
        }
    }

    /// <summary>
    /// In tool mode the level comes from the loaded stage data's toolDragonUpgrade; otherwise it
    /// comes from the user's dlv.
    /// </summary>
    public static int GetDragonLevel()
    {
        if (ManagerTool.instanse != null)
            return ManagerBlock.instanse._data.toolDragonUpgrade;
        return MonoSingleton<ManagerData>.Instance._protoUser.dlv;
        
    }
    /// <summary>
    /// The cap grows with battle progress: 5 plus 2 for each stage past the first, taken from one
    /// saved battle record; without ManagerCdn the cap is 5.
    /// </summary>
    public static int GetDragonLevelMax()
    {
        if (ManagerCdn.instanse == null)
            return 5;
        
        int l_temp = 0;
        // Counts every entry across all groups of the CDN battle list; this total bounds which
        // saved battle record may be used below.
        for (int i = 0; i < ManagerCdn.instanse._stageBattleList.Count; ++i)
        {
            for (int j = 0; j < ManagerCdn.instanse._stageBattleList[i].data.Count; j++)
            {
                l_temp++;
            }
        }

        // Walks saved battle records from the end; the first index below l_temp wins, so the
        // record used is at min(Count, l_temp) - 1, and an empty list falls through to 5.
        for (int i = MonoSingleton<ManagerData>.Instance._battleStageData.Count - 1; i >= 0; --i)
        {
            // sta holds the stage number times 1000 plus a remainder that integer division drops;
            // e.g. sta 3012 gives stage 3 and a cap of 5 + (3 - 1) * 2 = 9.
            int l_stage = MonoSingleton<ManagerData>.Instance._battleStageData[i].sta / 1000;


            if (i < l_temp){

                return 5 + ((l_stage - 1) * 2);
            }

        }
        return 5;
    }
    /// <summary>
    /// Linear power from CDN values: base drs plus drp per level above 1; with drs 100 and drp 10,
    /// level 3 gives 120.
    /// </summary>
    public static int GetDraongpower()
    {
        return ManagerCdn.instanse._cdnData.drs + ((GetDragonLevel() - 1) * ManagerCdn.instanse._cdnData.drp);
    }

    /// <summary>
    /// Same formula as GetDraongpower but for an explicit level, with guards; the default in_level
    /// of 0 yields 100 outside tool mode.
    /// </summary>
    public static int GetDragonPower(int in_level = 0)
   {
       // Tool mode uses fixed numbers, base 100 and 10 per level, so level 3 gives 120; in_level 0
       // here gives 90 because the level guard below is not reached.
       if(ManagerTool.instanse != null)
           return 100 + ((in_level - 1) * 10);

       if (MonoSingleton<ManagerData>.Instance == null)
           return 100;
        
       // Zero or negative levels return the flat 100 instead of applying the CDN step.
       if (in_level <= 0)
           return 100;

       return ManagerCdn.instanse._cdnData.drs + ((in_level - 1) * ManagerCdn.instanse._cdnData.drp);
    }
    /// <summary>
    /// Cherry cost for the next dragon upgrade keyed by current level: level 1 is free, 6 and 7
    /// share 900, 8 and 9 share 1400, and level 10 or higher, as well as 0 or negative, costs 2000.
    /// </summary>
    public static int GetDragonUpgradeCherryCount()
    {
        if (GetDragonLevel() == 1) return 0;
        if (GetDragonLevel() == 2) return 50;
        if (GetDragonLevel() == 3) return 150;
        if (GetDragonLevel() == 4) return 300;
        if (GetDragonLevel() == 5) return 500;
        if (GetDragonLevel() == 6) return 900;
        if (GetDragonLevel() == 7) return 900;
        if (GetDragonLevel() == 8) return 1400;
        if (GetDragonLevel() == 9) return 1400;
        if (GetDragonLevel() >= 10) return 2000;
        return 2000;
    }
    /// <summary>
    /// Class 0 costs nothing, classes 1 to 5 read bu2 to bu6 from CDN data, and any other value,
    /// including negatives and anything above 5, reads bu7.
    /// </summary>
    public static int GetNeedCherry_forAnimalUpgrade(int in_class)
    {
        if (in_class == 0)
            return 0;
        else if (in_class == 1)
            return ManagerCdn.instanse._cdnData.bu2;
        else if (in_class == 2)
            return ManagerCdn.instanse._cdnData.bu3;
        else if (in_class == 3)
            return ManagerCdn.instanse._cdnData.bu4;
        else if (in_class == 4)
            return ManagerCdn.instanse._cdnData.bu5;
        else if (in_class == 5)
            return ManagerCdn.instanse._cdnData.bu6;
        return ManagerCdn.instanse._cdnData.bu7;
    }

    /// <summary>
    /// Three battle slots; GetSlot in tool mode and IsUseAnimalBattleStage only look at indexes 0
    /// to 2.
    /// </summary>
    public static int GetMaxSlot() {return 3; }
    public static int GetNeedWingValue() { return 100; }
    /// <summary>
    /// Returns the animal number stored in a battle slot, 0 meaning empty; in tool mode only
    /// indexes 0 to 2 are served, by ManagerTool.
    /// </summary>
    public static int GetSlot(int in_index)
    {
        if (ManagerTool.instanse != null)
        {
            if (in_index >= 0 && in_index <= 2)
                    return ManagerTool.instanse.GetSlot(in_index);
            return 0;
        }

        if (MonoSingleton<ManagerData>.Instance == null)
            return 0;
        if (in_index == 0)
        {
            // -1 in slot1 means unset, and the slot then defaults to animal 1.
            if (MonoSingleton<ManagerData>.Instance._protoUser.slot1 == -1)
            {
                // The default is withheld when slot2 or slot3 already holds animal 1, so the same
                // animal never shows in two slots through this default.
                if (MonoSingleton<ManagerData>.Instance._protoUser.slot2 == 1 || MonoSingleton<ManagerData>.Instance._protoUser.slot3 == 1)
                    return 0;
                return 1;
            }
            return MonoSingleton<ManagerData>.Instance._protoUser.slot1;
        }
        if (in_index == 1)
        {
            // For slots 2 and 3, -1 reads as empty (0) with no default; indexes 3 and 4 return the
            // stored value without translating -1.
            if (MonoSingleton<ManagerData>.Instance._protoUser.slot2 == -1)
                return 0;
            return MonoSingleton<ManagerData>.Instance._protoUser.slot2;
        }
        if (in_index == 2)
        {
            if (MonoSingleton<ManagerData>.Instance._protoUser.slot3 == -1)
                return 0;
            return MonoSingleton<ManagerData>.Instance._protoUser.slot3;
        }
        if (in_index == 3)
            return MonoSingleton<ManagerData>.Instance._protoUser.slot4;
        if (in_index == 4)
            return MonoSingleton<ManagerData>.Instance._protoUser.slot5;
        return 0;

    }
    /// <summary>
    /// Searches the three battle slots through GetSlot, so its defaults and -1 handling apply;
    /// since an empty slot reads as 0, in_ano 0 matches whenever any slot is empty.
    /// </summary>
    public static bool IsUseAnimalBattleStage(int in_ano)
    {
        for (int i = 0; i < 3; ++i)
        {
            if (GetSlot(i) == in_ano)
                return true;
        }
        return false;


    }
    /// <summary>
    /// Writes the raw value for indexes 0 to 4, with no -1 translation or duplicate check, and
    /// ignores any other index.
    /// </summary>
    public static void SetSlot(int in_index, int in_value)
    {
        if (in_index == 0)
            MonoSingleton<ManagerData>.Instance._protoUser.slot1 = in_value;
        else if (in_index == 1)
            MonoSingleton<ManagerData>.Instance._protoUser.slot2 = in_value;
        else if (in_index == 2)
            MonoSingleton<ManagerData>.Instance._protoUser.slot3 = in_value;
        else if (in_index == 3)
            MonoSingleton<ManagerData>.Instance._protoUser.slot4 = in_value;
        else if (in_index == 4)
            MonoSingleton<ManagerData>.Instance._protoUser.slot5 = in_value;
    }

    /// <summary>
    /// Backed by the user record; the setter also refreshes the local clover notification when the
    /// value differs from the last one pushed.
    /// </summary>
    public static int _clover{
        get{
                return MonoSingleton<ManagerData>.Instance._protoUser.clover;
        }
        set {
            MonoSingleton<ManagerData>.Instance._protoUser.clover = value;

            // temp_LocalPushClover starts at -1, so the first assignment always triggers a
            // refresh; repeated writes of the same count do not.
            if (temp_LocalPushClover != value)
            {
                temp_LocalPushClover = value;
                MonoSingleton<ManagerData>.Instance.RefleshPushLocalService_Clover();
            }

        }
    }

    public static int temp_LocalPushClover = -1;

    public static int _cloverFreeTime {
        get{
                return MonoSingleton<ManagerData>.Instance._protoUser.cts;
        }
        set {
            MonoSingleton<ManagerData>.Instance._protoUser.cts = value;

        }
    }
    public static int _cloverTimer{
        get{
                return MonoSingleton<ManagerData>.Instance._protoUser.cloverts ;
        }
        set {
            MonoSingleton<ManagerData>.Instance._protoUser.cloverts = value;
        }
    }


    /// <summary>
    /// Pre-game item counts: index 0 to 5 maps to f1 to f6, and anything else returns 0.
    /// </summary>
    public static int GetItemReady(int in_index)
    {
        if (in_index == 0)
            return MonoSingleton<ManagerData>.Instance._protoUser.f1;
        if (in_index == 1)
            return MonoSingleton<ManagerData>.Instance._protoUser.f2;
        if (in_index == 2)
            return MonoSingleton<ManagerData>.Instance._protoUser.f3;
        if (in_index == 3)
            return MonoSingleton<ManagerData>.Instance._protoUser.f4;
        if (in_index == 4)
            return MonoSingleton<ManagerData>.Instance._protoUser.f5;
        if (in_index == 5)
            return MonoSingleton<ManagerData>.Instance._protoUser.f6;
        return 0;
    }
    /// <summary>
    /// Mirror of GetItemReady; indexes outside 0 to 5 are ignored.
    /// </summary>
    public static void SetItemReady(int in_index, int in_value)
    {
        if (in_index == 0)
            MonoSingleton<ManagerData>.Instance._protoUser.f1 = in_value;
        else if (in_index == 1)
            MonoSingleton<ManagerData>.Instance._protoUser.f2 = in_value;
        else if (in_index == 2)
            MonoSingleton<ManagerData>.Instance._protoUser.f3 = in_value;
        else if (in_index == 3)
            MonoSingleton<ManagerData>.Instance._protoUser.f4 = in_value;
        else if (in_index == 4)
            MonoSingleton<ManagerData>.Instance._protoUser.f5 = in_value;
        else if (in_index == 5)
            MonoSingleton<ManagerData>.Instance._protoUser.f6 = in_value;
    }
    /// <summary>
    /// In-game item counts: index 0 to 4 maps to f7 to f11; in tool mode or for other indexes the
    /// result is 0.
    /// </summary>
    public static int GetItemGame(int in_index)
    {


        if(ManagerTool.instanse == null)
        {

            if (in_index == 0)
                return MonoSingleton<ManagerData>.Instance._protoUser.f7;
            if (in_index == 1)
                return MonoSingleton<ManagerData>.Instance._protoUser.f8;
            if (in_index == 2)
                return MonoSingleton<ManagerData>.Instance._protoUser.f9;
            if (in_index == 3)
                return MonoSingleton<ManagerData>.Instance._protoUser.f10;
            if (in_index == 4)
                return MonoSingleton<ManagerData>.Instance._protoUser.f11;
        }
        return 0;
    }

    /// <summary>
    /// Enum values up to BATTLE_CRACK_REPLACE map to the integer overload at value minus one, so
    /// enum value 1 reads f7; BATTLE_RAINBOW reads item1 and other values give 0.
    /// </summary>
    public static int GetItemGame(TypeGameItem inItem)
    {
        if(ManagerTool.instanse == null)
        {
            if(inItem <= TypeGameItem.BATTLE_CRACK_REPLACE)
            {
                return GetItemGame((int)(inItem - 1));
            }
            else if(inItem == TypeGameItem.BATTLE_RAINBOW)
            {
                return MonoSingleton<ManagerData>.Instance._protoUser.item1;
            }

            
        }
       return 0;
    }

    /// <summary>
    /// Index 0 to 4 writes f7 to f11 and index 6 writes item1; 5 and any other index write nothing.
    /// </summary>
    public static void SetItemGame(int in_index, int in_value)
    {
        if (in_index == 0)
            MonoSingleton<ManagerData>.Instance._protoUser.f7 = in_value;
        else if (in_index == 1)
            MonoSingleton<ManagerData>.Instance._protoUser.f8 = in_value;
        else if (in_index == 2)
            MonoSingleton<ManagerData>.Instance._protoUser.f9 = in_value;
        else if (in_index == 3)
            MonoSingleton<ManagerData>.Instance._protoUser.f10 = in_value;
        else if (in_index == 4)
            MonoSingleton<ManagerData>.Instance._protoUser.f11 = in_value;
        else if (in_index == 6)
            MonoSingleton<ManagerData>.Instance._protoUser.item1 = in_value;
    }

    /// <summary>
    /// Half of the cherries earned in the battle, rounded up: 7 gives 4, 0 gives 0.
    /// </summary>
    public static int BattleFailCherry()
    {
        return Mathf.CeilToInt(_battleGameCherry.Value * 0.5f);
    }

    /// <summary>
    /// Battle needs online play and a non-guest login; the CDN checks apply only when ManagerCdn
    /// exists, so without it battle is enabled.
    /// </summary>
    public static bool EnableBattle()
    {
        if (_online == false)
            return false;
        if (_guestLogin)
            return false;

        if (ManagerCdn.instanse != null)
        {
            if (ManagerCdn.instanse._cdnData.IsBattleMod() == false)
                return false;

            // _stagePos is zero-based, so adding one gives the next stage number; battle opens
            // only past stage bop2 and only if the user owns at least one animal.
            int l_stage = MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 1;
            if (MonoSingleton<ManagerData>.Instance._protoUser.ani.Count <= 0)
                return false;
            if (l_stage <= ManagerCdn.instanse._cdnData.bop2)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Only the upper bound is checked; an index at or past the array length returns null, and the
    /// clip may also be null if its download has not finished.
    /// </summary>
    public static AudioClip GetAudioBattle(int in_index)
    {
        if (_instanse._listAudioBattle.Length <= in_index)
            return null;
        return _instanse._listAudioBattle[in_index];
    }

    public static bool _firstLogin = false;
    public static bool _guestLogin = false;
    public static bool _lineLoginFromGuest = false;
    public static int _openChapter = 2;
    public static int _raceOpenStage = 0;
    public static int _raceCrackGap = 10;


    /// <summary>
    /// These counters are EncValue objects accessed through their Value property; ResetStageData
    /// zeroes many of them between stages.
    /// </summary>
    public static EncValue _moveCount = new EncValue(0);
    public static EncValue _limitTime = new EncValue(0);
    public static EncValue _leftMove = new EncValue(0);
    /// <summary>
    /// -1 is the reset value set by ResetStageData.
    /// </summary>
    public static int iceCount = -1;
    
    public static EncValue _star = new EncValue(0);
    public static EncValue _score = new EncValue(0);
    public static int _crackIndex = 0;
    public static int _crackCount = 0;
    public static EncValue _leftCollectCount = new EncValue(0);   // 수거스테이지 수확량
    public static int _slimeLiveCount = 0;      // 슬라임 살아있는 수

    public static int _keyLiveCount = 0;
    public static int _keyTreeLiveCount = 0;
    public static int _keyCreateStage = 0;
    public static bool _createKey = false;
    public static int _LeftKeycount = 0;
    public static int _keyPlantCount = 0;
    public static int _dollLiveCount = 0;
    
    public static int _timeBombCount = 0;
    public static int _bombCount = 0;
    public static int _laboratorAnimalCount = 0;
    public static int _clockCount = 0;
    public static int _smallTimeBombLiveCount = 0;
    public static int _largeTimeBombTotalCreateCount = 0;
    public static int _totalTimeBombCount = 0;
    public static int _plantPotCreateCount = 0;
    public static int _waterPlantPotCreateCount = 0;
    public static int _larvaCreateCount = 0;
    public static int _applePlantPotCreateCount = 0;
    public static int _displayApplePlantCount = 0;

    public static int _blockHp20Count = 0;
    public static int _blockHp50Count = 0;
    public static int _blockSkill01Count = 0;
    public static int _honeyCount = 0;
    public static int _honeyPlantCount = 0;
    public static bool _createHoney = false;
    
    public static int _blockCrackMaker = 0;
    public static int _addCrackCount = 0;
    public static int _crackMakerBlockBomb = 0;

    public static int _eventItem = 0;
    public static EncValue _eventItemGetCount = new EncValue(0);
    public static int _eventitemCount = 0;
    
    public static bool _portalPause = false;
    public static EncValue _raceCrackIndex = new EncValue(0);
    public static EncValue _raceCrackCount = new EncValue(0);

    public static EncValue _duckPangCount = new EncValue(0);
    public static EncValue _candyPangCount = new EncValue(0);
    public static EncValue _stonePangCount = new EncValue(0);
    public static EncValue _crossLineBombPangCount = new EncValue(0);
    public static EncValue _switchDoubleBombPangCount = new EncValue(0);
    public static int _leftBlockCount = 0;
    public static int _rightBlockCount = 0;
    public static int _left3BlockCount = 0;
    public static int _right3BlockCount = 0;
    public static int _cannonCount = 0;

	public static int[] _toyCollectCount = new int[] { 100, 200, 300 };
    public static EncValue _battleGameCherry = new EncValue(0);
    public static EncValue _battleGameFruit = new EncValue(0);
    
    public static EncValue _cherryCount = new EncValue(0); // 스테이지에서 획득한 체리갯수
    public static EncValue _stageCount = new EncValue(0);

    public static int _lavaCount = 0;
    public static bool _bgm = true;
    public static bool _soundEffect = true;
    public static bool _gameNotice = true;
    public static bool _localPush = true;
    public static float _lastAudioPlayTime = 0f;
    public static bool _useItem = false;


    public AudioClip[] _audioPlant = new AudioClip[3];
    public AudioClip[] _audioStar = new AudioClip[3];
    public AudioClip[] _audioGameResult= new AudioClip[2];
    public AudioClip[] _audioResultStar = new AudioClip[4];
    public AudioClip[] _audioPraise = new AudioClip[5];
    private AudioClip _playingAudio = new AudioClip();
    private AudioClip _tempAudio = new AudioClip();
    
    public AudioPriority _audioPriority = AudioPriority.eNone;

    public static bool _starFlowerMode = false;
    public static bool _starUpFlowerMode = false;

    /// <summary>
    /// Pending sound-effect queue: AudioPlay appends and CheckAudioList plays from the front at
    /// most once every 0.07s.
    /// </summary>
    private List<AudioClip> _listAudioClip = new List<AudioClip>();

    public static float getCherryTime = 0f;

    public AudioClip bingoLucky;
    public AudioClip bingoComplete;
    public AudioClip bingoStageClear;
    public AudioClip bingoClearVoice;

    public AudioClip[] _listAudioBattle;

    /// <summary>
    /// Last server timestamp in seconds, paired with the local tick count at which ResetTime
    /// received it.
    /// </summary>
    public static int serverTime = 0;
    private static long serverTime_updataTime = 0;
    /// <summary>
    /// Estimates current server time as the stored timestamp plus whole seconds elapsed locally;
    /// ResetTime must run first, or the elapsed part counts from tick zero.
    /// </summary>
    public static int GetTime()
    {
        // DateTime ticks are 100 nanoseconds, so dividing by 10,000,000 gives seconds; e.g.
        // 25,000,000 ticks gives 2.
        int l_time = (int)((DateTime.Now.Ticks - serverTime_updataTime)/10000000);
        return l_time + serverTime;
    }
    public static int LeftTime(int in_time)
    {
        return in_time - GetTime();
    }
    /// <summary>
    /// Call whenever the server reports its time; GetTime then advances from this point using the
    /// local clock.
    /// </summary>
    public static void ResetTime(int in_time)
    {
        serverTime = in_time;
        serverTime_updataTime = DateTime.Now.Ticks;
    }
    /// <summary>
    /// Formats the seconds left until in_time as HH:MM:SS, clamped at zero; e.g. 3725 seconds left
    /// gives "01:02:05", and hours are not wrapped, so 100 hours gives "100:00:00".
    /// </summary>
    public static string GetTimeText(int in_time)
    {
        if(_online == false)
        {
            // Offline there is no trusted clock offset, so a fixed zero display is shown.
            return "00:00";
        }
        int l_time = LeftTime(in_time);
        if (l_time < 0)
            l_time = 0;

        string l_text = string.Format("{0:D2}", l_time / 3600);
        l_text += ":" + string.Format("{0:D2}", (l_time / 60) % 60);
        l_text += ":" + string.Format("{0:D2}", l_time % 60);
        return l_text;
    }



    /// <summary>
    /// BGM : 다운로드
    /// </summary>
    public void StartDownloadBGM()
    {
        StartCoroutine(CoDownloadBGM());
    }

    /// <summary>
    /// Fetches the battle background music into slot 20, waits for it, then puts that clip on
    /// ManagerGame's AudioSource if a game is running.
    /// </summary>
    IEnumerator CoDownloadBGM()
    {
        // CoDownLoadAudios reports completion only through doneDownAudio, so this routine polls
        // the flag once per frame instead of yielding on the inner coroutine.
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBattleBGM.ToString(), 20));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        // Clearing the flag readies it for the next download; a stale true would let the next
        // waiter proceed at once.
        doneDownAudio = false;


        if (ManagerGame.instanse != null)
        {
            // The source is stopped and only given the new clip; this routine does not start
            // playback.
            ManagerGame.instanse.GetComponent<AudioSource>().GetComponent<AudioSource>().Stop();
            ManagerGame.instanse.GetComponent<AudioSource>().GetComponent<AudioSource>().clip = _listAudioBattle[20];
            // Queues the apple sound effect through AudioPlay, so it is subject to the 0.07s
            // spacing and the sound-effect setting.
            AudioPlay(Global._instanse._audioApple);
        }
        yield return null;
    }

    /// <summary>
    /// Completion flag shared by every download sequence; both CoDownloadBGM and CoDownloadAudio
    /// rely on only one download being in flight at a time.
    /// </summary>
    bool doneDownAudio = false;
    /// <summary>
    /// Downloads one battle sound from the CDN, saves it under persistentDataPath/asset, then
    /// reloads the saved file as an AudioClip into _listAudioBattle[index].
    /// </summary>
    IEnumerator CoDownLoadAudios(string fileName, int index)
    {
        // The CDN folder layout is audio/<name>.wav, and the local copy uses the same file name.
        string loadFilePath = cdnAddress + "audio/" + fileName + ".wav";

        WWW loadData = new WWW(loadFilePath);
        yield return loadData;

        while (!loadData.isDone)
        {
            yield return null;
        }

        // The asset folder must already exist; File.Open with FileMode.Create creates or truncates
        // the file but not its directory.
        string filePath = Application.persistentDataPath + "/asset/" + fileName + ".wav";
     

        // Any download error is not checked here, so whatever bytes the request returned are
        // written to disk.
        FileStream file = File.Open(filePath, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(loadData.bytes);
        file.Close();
        writer.Close();

        loadData = new WWW(localPath + "/asset/" + fileName + ".wav");
        yield return loadData;

        while (!loadData.isDone)
        {
            yield return null;
        }
        // On a load error the slot keeps its previous clip, but doneDownAudio is still set below
        // so waiting sequences do not stall.
        if (loadData.error == null)
        {
            _listAudioBattle[index] = loadData.audioClip;
        }
        doneDownAudio = true;
        yield return null;
    }


    public void StartDownloadAudio()
    {
        // Starts the full battle sound download; it takes one network round trip per clip because
        // each waits for the previous one.
        StartCoroutine(CoDownloadAudio());
    }

    /// <summary>
    /// Downloads every battle sound in a fixed order, each into its own _listAudioBattle slot;
    /// slots 0 to 46 are all written, so the array needs at least 47 entries.
    /// </summary>
    IEnumerator CoDownloadAudio()
    {
        // Reset first so a true left over from an earlier download does not satisfy the first
        // wait.
        doneDownAudio = false;
        // Each block below repeats the same pattern: start one download with an enum name and
        // target slot, poll doneDownAudio each frame, then clear it.
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAnimalChangePosition1.ToString(), 0));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAnimalDead.ToString(), 4));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBossBattleStage.ToString(), 17));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAnimalHit.ToString(), 1));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAnimalHit02.ToString(), 2));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAnimalHit03.ToString(), 3));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBattleAtkEnemy.ToString(), 5));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBattleDecEnemyTurnCount.ToString(), 6));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBattleDecEnemyLastTurnCount.ToString(), 7));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBattleReadyAnimal.ToString(), 8));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBattleReadyAnimal02.ToString(), 9));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBattleReadyAnimal03.ToString(), 10));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAnimalLandAll.ToString(), 11));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioEndAtk.ToString(), 12));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioGetHp.ToString(), 13));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioGetSkillItem.ToString(), 14));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioFirstBattleStage.ToString(), 15));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioNextBattleStage.ToString(), 16));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioUseSkill.ToString(), 18));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        // The order does not follow slot numbers: slot 20, the battle music, is fetched before
        // slot 19.
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBattleBGM.ToString(), 20));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioCreateReward.ToString(), 19));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBattleEnemyDead.ToString(), 21));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBattleBossDead.ToString(), 22));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAnimalRevival.ToString(), 23));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        // Level-up sounds go to slots 26 and 27 before 25 and 24; each slot still receives exactly
        // one file.
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAnimalLevelUpMain.ToString(), 26));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAnimalLevelUpsub.ToString(), 27));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAnimalLevelUpFlyVeget.ToString(), 25));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBattleClearRewardBox.ToString(), 24));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        // Slots 28 to 34 hold the animal crack sequence; the enum name decides the file and the
        // number decides the slot, so both must change together.
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAddAnimalCrack01.ToString(), 28));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAddAnimalCrack02.ToString(), 29));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAddAnimalCrack03.ToString(), 30));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAddAnimalCrack04.ToString(), 31));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAddAnimalCrack05.ToString(), 32));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAddAnimalCrackMax.ToString(), 33));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAddAnimalCrackMaxItem.ToString(), 34));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioFlower.ToString(), 35));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioItemCheck.ToString(), 36));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioStageCheck.ToString(), 37));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioMaxCrack.ToString(), 38));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioDragonLevelUpTitle.ToString(), 39));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioDragonLevelUpPower.ToString(), 40));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioGetRewardWing.ToString(), 41));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioGetRewardItem.ToString(), 42));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioCreateCherry.ToString(), 43));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBuyCoinItem.ToString(), 44));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioBattleReadyBgm.ToString(), 45));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        doneDownAudio = false;
        StartCoroutine(CoDownLoadAudios(BattleAudio.audioAnimalReCountDec.ToString(), 46));
        while (true)
        {
            if (doneDownAudio == true)
                break;
            yield return null;
        }
        // The flag is left cleared so a later sequence starts from a known state.
        doneDownAudio = false;
        yield return null;

    }

    /// <summary>
    /// True only when the CDN data reports cdnversion 1; ManagerCdn must exist.
    /// </summary>
    public bool IsReviewCDN()
    {
        return ManagerCdn.instanse._cdnData.cdnversion == 1;
    }

    /// <summary>
    /// Called from Update; plays the front clip of the queue at most once every 0.07s, so clips
    /// requested in a burst come out spaced over frames.
    /// </summary>
    private void CheckAudioList()
    {
        if (_soundEffect == true && _instanse._listAudioClip.Count > 0)
        {
            // While sound effects are off nothing is played or removed, so queued clips stay until
            // the setting is turned back on.
            if (Time.time - _lastAudioPlayTime >= 0.07f)
            {
			    if (_instanse._listAudioClip[0] != null)
			    {
				    AudioSource.PlayClipAtPoint(_instanse._listAudioClip[0], Vector3.zero);
				    _lastAudioPlayTime = Time.time;
				    // Only the played clip is removed, so each frame drains at most one entry.
				    _listAudioClip.RemoveAt(0);
			    }
            }
        }
    }
    /// <summary>
    /// Queues a sound effect instead of playing it; null clips and a disabled setting are dropped,
    /// and in_priority does not affect the result.
    /// </summary>
    public static void AudioPlay(AudioClip in_audio, AudioPriority in_priority = AudioPriority.eSystem)
    {
        if (_soundEffect == false || in_audio == null)
            return;

        // Any clip is queued when the list is empty; otherwise it is added only if it differs from
        // the last queued clip, so the same sound requested twice in a row is queued once.
        if (Time.time - _lastAudioPlayTime < 0.07f && _instanse._listAudioClip.Count == 0)
        {
            _instanse._listAudioClip.Add(in_audio);
        }
        else if (_instanse._listAudioClip.Count == 0)
        {
            _instanse._listAudioClip.Add(in_audio);
        }
        else if (_instanse._listAudioClip[_instanse._listAudioClip.Count - 1] != in_audio)
        {
            _instanse._listAudioClip.Add(in_audio);
        }
    }
    /// <summary>
    /// Delays the landing sound by 0.1s so a landing that follows another effect can fall outside
    /// the spacing window checked in PlayLandSound.
    /// </summary>
    public void PlayLandAudio()
    {
        Invoke("PlayLandSound", 0.1f);
    }

    /// <summary>
    /// Plays the landing clip directly, bypassing the queue, only if 0.2s have passed since the
    /// last played effect and _tempAudio is null; otherwise the sound is skipped, not deferred.
    /// </summary>
    private void PlayLandSound()
    {
        if (_soundEffect == true && Time.time - _lastAudioPlayTime >= 0.2f)
        {
            if (_instanse._tempAudio == null)
            {
                AudioSource.PlayClipAtPoint(_instanse._audioLand, Vector3.zero);
                _lastAudioPlayTime = Time.time;
            }
        }        
    }

	/// <summary>
	/// Also the length of _audioBlockPang; any combo at or above it uses the last clip.
	/// </summary>
	const int highSpeedCombo = 11;
    /// <summary>
    /// In high-speed mode every pang uses the cherry pang clip; otherwise the clip rises with
    /// _comboCount.
    /// </summary>
    public static AudioClip GetPangSound()
    {
		if(ManagerBlock.instanse._data.setHighSpeed) 
		{
			return _instanse._audioCherryPang;
		}
		else
		{
			if (_comboCount >= highSpeedCombo)  return _instanse._audioBlockPang[highSpeedCombo-1];
			// The combo count is one-based here: combo 1 picks index 0 and combo 3 picks index 2.
			return _instanse._audioBlockPang[_comboCount - 1];
		}
    }
	/// <summary>
	/// Same selection for an explicit count, but the count is used directly as the index: count 3
	/// picks index 3, and 11 or more picks index 10.
	/// </summary>
	public static AudioClip GetPangSound(int count)
	{
		if(ManagerBlock.instanse._data.setHighSpeed) 
		{
			return _instanse._audioCherryPang;
		}
		else
		{
			if (count >= highSpeedCombo) return _instanse._audioBlockPang[highSpeedCombo-1];
			return _instanse._audioBlockPang[count];
		}
	}

    /// <summary>
    /// Progress within the current flower class as a fraction; e.g. 25 flowers gives class 3, begin
    /// 20, end 30, max 40, so the ratio is (25 - 20) / (40 - 30) = 0.5.
    /// </summary>
    public static float GetClassGauge()
    {
        int l_class = GetClassByStar(MonoSingleton<ManagerData>.Instance._myProfile._flower);
        int l_begin = GetStarInClass(l_class - 1);
        int l_end = GetStarInClass(l_class);
        int l_max = GetStarInClass(l_class + 1);


        // Because classes are 10 flowers wide, the denominator is always 10, and the ratio runs
        // from 0 up to just under 1 within a class.
        float l_ratio = (float)(MonoSingleton<ManagerData>.Instance._myProfile._flower - l_begin) / (float)(l_max - l_end);

        return l_ratio;
    }
    /// <summary>
    /// Flowers needed to finish a class: 10 per class, floored at 0 for class 0 or below.
    /// </summary>
    public static int GetStarInClass(int in_class)
    {
        return Mathf.Max(0, in_class * 10);
    }
    /// <summary>
    /// Integer division puts every 10 flowers in one class, one-based: 0 to 9 is class 1 and 37 is
    /// class 4.
    /// </summary>
    public static int GetClassByStar(int in_count)
    {
        return Mathf.FloorToInt(in_count/10) + 1;
    }

    private string stickerPageURL = "http://line.me/R/shop/detail/";





    /// <summary>
    /// Enforces one persistent Global; a second copy loaded with a later scene destroys itself
    /// before touching any static state.
    /// </summary>
    void Awake()
    {
        if (_instanse != null)
        {
            // DestroyImmediate removes the duplicate in the same frame, so it never runs Start or
            // Update.
            DestroyImmediate(gameObject);
            return;
        }
        _instanse = this;
        DontDestroyOnLoad(gameObject);
        // Recomputed from maxChapter, so the initializer value of maxStage is replaced; with 42
        // chapters this gives 15 * 42 - 6 = 624.
        maxStage = 15 * maxChapter - 6;

        localPath = "file:///"+ Application.persistentDataPath + "/";

        // Options default to on (1) when no saved preference exists.
        _soundEffect = PlayerPrefs.GetInt("optionEff", 1) == 1;
        _bgm = PlayerPrefs.GetInt("optSoundBgm", 1) == 1;
        _localPush = PlayerPrefs.GetInt("optionLPush", 1) == 1;

        // A saved language choice wins over the device language; otherwise Japanese and
        // Traditional Chinese devices get their own language and everything else gets English.
        if (PlayerPrefs.HasKey("_language_") == true)
        {
            systemLanguage = (CurrLang)PlayerPrefs.GetInt("_language_");
            // A stored Korean choice is mapped to English at startup.
            if (systemLanguage == CurrLang.eKorean)
                systemLanguage = CurrLang.eEng;
        } 
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            systemLanguage = CurrLang.eJapan;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            systemLanguage = CurrLang.eTaiwan;
        }
        else
            systemLanguage = CurrLang.eEng;
    }
    /// <summary>
    /// Loads the string table for systemLanguage from Resources and deserializes it into
    /// _stringData; call it again after changing the language so GetString returns the new text.
    /// </summary>
    public void ReLoadText()
    {
        TextAsset l_asset = null;
        if (systemLanguage == CurrLang.eJapan)
        {
            l_asset = Resources.Load("stringJ") as TextAsset;
        }
        else if (systemLanguage == CurrLang.eTaiwan)
        {
            l_asset = Resources.Load("stringTa") as TextAsset;
        }
        else if (systemLanguage == CurrLang.eThailand)
        {
            l_asset = Resources.Load("stringTh") as TextAsset;
        }
        else if (systemLanguage == CurrLang.eKorean)
        {
            l_asset = Resources.Load("stringK") as TextAsset;
        }
        else
        {
            l_asset = Resources.Load("stringE") as TextAsset;
        }
    	// The asset is read as XML into StringArrayData; a missing resource leaves l_asset null
    	// and this method throws when reading its bytes.
    	XmlSerializer l_xmlSer = new XmlSerializer(typeof(StringArrayData));

		MemoryStream l_stream = new MemoryStream(l_asset.bytes);
		XmlTextReader l_xmlTextReader = new XmlTextReader(l_stream);
		_stringData = (StringArrayData)l_xmlSer.Deserialize(l_xmlTextReader);
		l_xmlTextReader.Close();
		l_stream.Close();
    }


	/// <summary>
	/// Runs after Awake has set systemLanguage, so the first string load uses the chosen language.
	/// </summary>
	private void Start()
	{
        ReLoadText();

        // Frame rate is requested at 60 for the whole app once the singleton starts.
        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Clears per-stage counters, flags and window-open markers before a stage starts; the stage's
    /// block data must already be loaded because the time limit is copied from it.
    /// </summary>
    public void ResetStageData()
    {
        _star.Value = 0;
        _score.Value = 0;
        _cherryCount.Value = 0;
        _keyLiveCount = 0;
        _keyTreeLiveCount = 0;
        // The time limit is reset to the stage's configured value rather than zero, unlike the
        // other counters.
        _limitTime.Value = ManagerBlock.instanse._data.limitTime;

        _lavaMovePos = 0;
        moveWay = 0;
        _lavaCount = 0;
        _lavaInc = false;
        iceCount = -1;
        _duckPangCount.Value = 0;
        _candyPangCount.Value = 0;
        _stonePangCount.Value = 0;
        _crossLineBombPangCount.Value = 0;
        _switchDoubleBombPangCount.Value = 0;
        _cannonCount = 0;
        _laboratorAnimalCount = 0;

        _honeyCount = 0;
        _honeyPlantCount = 0;
        _createHoney = false;


        _leftBlockCount = 0;
        _rightBlockCount = 0;
         _left3BlockCount = 0;
        _right3BlockCount = 0;

        _blockCrackMaker= 0;
        _addCrackCount = 0;
        _crackMakerBlockBomb = 0;

        _useItem = false;
        _clockCount = 0;
        _smallTimeBombLiveCount = 0;
        _largeTimeBombTotalCreateCount = 0;
        _totalTimeBombCount = 0;
        _plantPotCreateCount = 0;
        _larvaCreateCount = 0;

        _applePlantPotCreateCount = 0;
        _displayApplePlantCount = 0;
        // These static window flags are cleared so no window is treated as still open from the
        // previous stage.
        WindowBase._liveWindowPause = false;
        WindowBase._liveWindowReady = false;
        WindowBase._liveWindowBattleStage = false;
        WindowBase._liveWindowReadyRace = false;
        WindowBase._liveWindowAnimalDetailinfo = false;
        WindowBase._liveWindowBattleFail = false;


        _battleGameCherry.Value = 0;
        WindowContinue._useContinueCount = 0;

        _waterCrash = false;
    }


    /// <summary>
    /// IP
    /// </summary>
    public string GetLocalIPv4(NetworkInterfaceType _type)
    {
        string output = string.Empty;
        // Returns the IPv4 address of active interfaces of the given type; when several match, the
        // last one found wins, and an empty string means none matched.
        foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (item.NetworkInterfaceType == _type && item.OperationalStatus == OperationalStatus.Up)
            {
                foreach (UnicastIPAddressInformation ip in item.GetIPProperties().UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        output = ip.Address.ToString();
                    }
                }
            }
        }
        return output;
    }

    public string GetAddress()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation ip in item.GetIPProperties().UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        return ip.Address.ToString();
                    }
                }
            }
        }
        else
        {
            return Network.player.ipAddress;
        }
        return "0.0.0.0";
    }
    /// <summary>
    /// 해시
    /// </summary>
    private static string ByteArrayToString(byte[] arrInput)
    {
        int i;
        System.Text.StringBuilder sOutput = new System.Text.StringBuilder(arrInput.Length);
        for (i = 0; i < arrInput.Length - 1; i++)
        {
            // X2 renders a byte as two uppercase hex digits, so 10 becomes "0A".
            sOutput.Append(arrInput[i].ToString("X2"));
        }
        return sOutput.ToString();
    }

    /// <summary>
    /// One MD5 instance shared by every call to GetHashfromText.
    /// </summary>
    private static MD5CryptoServiceProvider _hash = new MD5CryptoServiceProvider();
    public static string GetHashfromText(string in_text)
    {

        // ASCII encoding turns any character outside ASCII into '?', so texts differing only in
        // such characters hash the same.
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(in_text);
        byte[] encryptedBytes = _hash.ComputeHash(bytes);
        return ByteArrayToString(encryptedBytes);
    }

    /// <summary>
    /// Converts a seconds count to a DateTime counted from the Unix epoch shifted forward nine
    /// hours, with Kind left Unspecified; in_time 3600 gives one hour past that base.
    /// </summary>
    public static System.DateTime GetDateTime(int in_time)
    {
        return new System.DateTime(1970, 1, 1, 9, 0, 0, 0, System.DateTimeKind.Unspecified).AddSeconds(in_time);
    }

    /// <summary>
    /// Real time at the previous Update, used to measure the unscaled frame delta.
    /// </summary>
    float _startTime = 0.0f;

    /// <summary>
    /// Per-frame bookkeeping: play at most one queued sound, refresh the time deltas, then rebuild
    /// touch state from mouse or touch input.
    /// </summary>
    void Update()
    {
        CheckAudioList();

        // realtimeSinceStartup ignores Time.timeScale, so _deltaTimeNoScale keeps advancing while
        // the game is paused.
        float l_time = Time.realtimeSinceStartup;
        _deltaTimeNoScale = (l_time - _startTime);
        _startTime = l_time;

        // Clamped so a long frame cannot jump the game too far: a 0.1s frame at scale 1 yields
        // 0.05.
        _deltaTime = Mathf.Min(Time.deltaTime * _timeScale ,0.05f);
        _smoothDeltaTime = Time.smoothDeltaTime * _timeScale;
        
        _touchCount = 0;
        _touching = false;
        // In the editors and the Windows player the mouse stands in for touch; every other
        // platform reads real touches.
        if (Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.WindowsPlayer)
        {

           
            // On press, the drag origin resets so the first held frame reports zero movement.
            if (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2"))
            {
                _mouseDeltaPos = Vector3.zero;
                _mousePos = Input.mousePosition;
            }
            if (Input.GetButton("Fire1") || Input.GetButton("Fire2"))
            {
                _touchCount = 1;
                _touching = true;
                _mouseDeltaPos = Input.mousePosition - _mousePos;
                _mousePos = Input.mousePosition;
            }
            // Holding the second button reports two touches, mimicking a two-finger gesture on
            // desktop.
            if (Input.GetButton("Fire2"))
            {
                _touchCount = 2;
            }
            
        }
        else
        {
            // The touch count reflects every finger, but position and delta follow only the
            // tracked fingerId.
            _touchCount = Input.touchCount;

            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch lTouch = Input.GetTouch(i);
                switch (lTouch.phase)
                {
                    case TouchPhase.Began:
                        // A new finger is tracked only when none is; later fingers are ignored
                        // until the tracked one lifts.
                        if (fingerId < 0)
                        {
                            fingerId = lTouch.fingerId;
                            _mousePos = lTouch.position;
                        }
                        break;
                    case TouchPhase.Moved:
                        if (fingerId == lTouch.fingerId)
                        {
                            _touching = true;
                            _mouseDeltaPos = new Vector3(lTouch.position.x, lTouch.position.y, 0) - _mousePos;
                            _mousePos = lTouch.position;
                        }
                        break;
                    case TouchPhase.Stationary:
                        if (fingerId == lTouch.fingerId)
                        {
                            _touching = true;
                        }
                        break;
                    // The release frame still reports _touching with the final delta so listeners
                    // can act on the lift; then tracking is released.
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        if (fingerId == lTouch.fingerId)
                        {
                            _touching = true;
                            _mouseDeltaPos = new Vector3(lTouch.position.x, lTouch.position.y, 0) - _mousePos;
                            _mousePos = lTouch.position;
                            // Clearing the id lets the next Began touch become the tracked finger.
                            fingerId = -1;
                        }
                        break;
                }
            }
        }
    }

    
    /// <summary>
    /// Returns the localized text for a string id, or "..." if the table is not loaded, the id is
    /// past the table's end, or the entry has no text.
    /// </summary>
    public string GetString(EString in_index)
    {
        if (_stringData == null)
            return "...";

        // Guards against a string table shorter than the enum, which can happen when a language
        // file lacks newer entries.
        if ((int)in_index >= _stringData.text.Length)
            return "...";

        if (_stringData.text[(int)in_index].t == null)
            return "...";

        return _stringData.text[(int)in_index].t;
    }

    /// <summary>
    /// Debug dump of every loaded string; _stringData must be loaded, or this throws.
    /// </summary>
    public void ShowAllString()
    {

		for(int l_i=0;l_i<_stringData.text.Length;++l_i){
			// Entries are numbered from eMessageBox_ChangeLanguage, so table index i is logged as
			// that enum value plus i; the printed number is i + 2.
			Debug.Log( (l_i+2) + " : "+(EString)(EString.eMessageBox_ChangeLanguage+ l_i)+" ,\n  "+ GetString((EString)(EString.eMessageBox_ChangeLanguage+ l_i)));
		}
		
    }

    /// <summary>
    /// Result of the last CheckNetwork probe; it is only meaningful once _enableNetworkWorkEnd is
    /// true.
    /// </summary>
    public static bool _enableNetwork = false;
    public static bool _enableNetworkWorkEnd = false;
    /// <summary>
    /// Starts a reachability probe; callers poll _enableNetworkWorkEnd, then read _enableNetwork.
    /// </summary>
    public void CheckNetwork()
    {
        _enableNetwork = false;
        _enableNetworkWorkEnd = false;
        StartCoroutine(CoCheckNetwork());
    }
    /// <summary>
    /// Posts a small form to the server's time page; any response without a WWW error counts as
    /// network available.
    /// </summary>
    IEnumerator CoCheckNetwork()
    {
        WWWForm form = new WWWForm();
        form.AddField("q", "aa");

        WWW www = new WWW(Global.gameServerAddress + "/gettime.php", form);
        yield return www;

        // Only transport errors are checked; the response body is not read.
        if (www.error == null)
        {
            _enableNetwork = true;
        }
        else
        {
            _enableNetwork = false;
        }
        _enableNetworkWorkEnd = true;
    }

    /// <summary>
    /// Score to report for a cleared stage: 0 when no game is running, the stage is not cleared, or
    /// the stage is a battle.
    /// </summary>
    public int GetGameClearScore()
    {
        if (ManagerGame.instanse == null || ManagerGame.instanse.IsStageClear() == false)
            return 0;
        // Battle-mode clears never report a score from here.
        if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
            return 0;
        return _score.Value;
    }

    /// <summary>
    /// A regular user state needs a completed login and online play; with isGuestLogin true, guest
    /// sessions also count.
    /// </summary>
    public bool IsUserState(bool isGuestLogin = false)
    {
        if (isGuestLogin)
            return _firstLogin == false && _online;

        return _firstLogin == false && _guestLogin == false && _online;
    }

    public static void Log(string text)
    {
    }
}

/*
 * Builds the ready window shown before a stage starts. Start loads the chosen stage's XML into the
 * shared static _stageData, then uses it to build the clear-target icons, the move or time
 * counter, the chapter-mission marker and the star-flower grade. Start runs as a coroutine, so
 * this layout appears only after the stage file has loaded; Awake first resets the static flags
 * that Start fills in. The buttons do nothing until OnWindowOpen clears skipButton. BtnStart
 * checks or spends clovers; on an empty clover count it routes through a message window to
 * OnCloverShop, which closes this window through the same BtnCloseLocal teardown as BtnClose.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class WindowReady : WindowBase
{
    /// <summary>
    /// Set from the profile's _stagePos in BtnStart, and only when an online start is accepted.
    /// </summary>
    public static int userPosNormalStage = 0;
    public static WindowReady instance = null;
    public UILabel _textTitle;
    public GameObject _objItem;
    public UITexture _doorMissionType;
    public UISprite _gradeFlower;
    public UISprite _collectObj;
    public UISprite _missionCheck;
    public UILabel _doorMissionCount;
    public GameObject _doorTarget;
    public GameObject _btnTextStart;
    public UITexture _textureTarget;
    public GameObject _missionRoot;
    public UISlider _missionGauge;
    public GameObject _BtnStart;
    public GameObject _BtnClose;
    public UITexture _textureCount;
    public UISprite _spriteUseItem;
    public GameObject _objSignCherryEvent;
    public UILabel _textCherryEvent;
    public static bool[] _useItem = new bool[6];
    public static bool[] _useItemFree = new bool[6];
    public static bool[] _useItemCoin = new bool[6];
    public static bool[] _tempUseItem = new bool[6];
    public static bool[] _tempUseItemFree = new bool[6];
    public static bool[] _tempUseItemCoins = new bool[6];
    public static int _usedAllCoin = 0;
    public static int _usedAllJewel = 0;
    public static int _sStar = 0;
    public static bool _haveCandy = false;
    public static bool _haveDuck = false;
    public static bool _haveStoneStar = false;
    public static bool _haveCrossLineBomb = false;
    public static bool _haveSwitchDoublebomb = false;
    [System.NonSerialized]
    public static bool _liveWindow = false;
    /// <summary>
    /// Parsed stage definition kept in static state. Start replaces it each time the window opens,
    /// and GetFailType and RefreshUseItemUI read it, so neither can run before Start has loaded the
    /// file.
    /// </summary>
    public static XMLStageSave _stageData = null;
    /// <summary>
    /// Bit flags that Start builds from the stage data. Awake resets this to NONE because Start
    /// only ORs flags in, so flags from the previous stage would otherwise remain.
    /// </summary>
    public static GameClearType _clearType;
    public static GameFailType _failType;
    public UILabel _info;
    public UITexture _collectScoreTexture;
    bool alram = false;

    public AnimationCurve _curveScale = new AnimationCurve() { keys = new Keyframe[] { new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f) } };

    /// <summary>
    /// Both times are set to the open time in Awake, so BtnClose ignores presses during the first
    /// half second after the window appears.
    /// </summary>
    float _openTime = 0f;
    float _closeTime = 0f;
    public List<ReadyItem> _listItem = new List<ReadyItem>();
    public List<ReadyItem> _listSpecialItem = new List<ReadyItem>();

    public GameObject readyCollectUiObj;
    public GameObject readytreasuretUiObj;

    public AnimalState _animal;

    /// <summary>
    /// Starts true so that BtnMission, BtnStart and BtnCloseLocal return at once; only OnWindowOpen
    /// sets it false, which keeps presses from landing on a half-built window.
    /// </summary>
    bool skipButton = true;

    /// <summary>
    /// Resets the static per-stage state before Start runs: it clears the clear type, the
    /// collectible flags and the coin and jewel totals, and publishes this window as instance.
    /// </summary>
    void Awake()
    {
        base.Awake();
        _clearType = GameClearType.NONE;
        _openTime = Time.time;
        _closeTime = Time.time;
        WindowReady.instance = this;
        _sStar = 0;
        _haveDuck = false;
        _haveCandy = false;
        _haveStoneStar = false;
        _haveCrossLineBomb = false;
        _haveSwitchDoublebomb = false;
        _usedAllCoin = 0;
        _usedAllJewel = 0;

        WindowBattleStage._selectStageIndex = 0;
    }

    /// <summary>
    /// Runs as a coroutine, and its order matters. It names and loads the stage file, derives the
    /// collectible flags and the clear-type flags from it, then lays out targets, the title, the
    /// star grade, the animal and any event panel. The layout steps read _stageData and _clearType,
    /// so they must stay after the load.
    /// </summary>
    IEnumerator Start()
    {
        base.Start();

        UILabel btnTextStart = _btnTextStart.GetComponent<UILabel>();
        btnTextStart.text = Global._instanse.GetString(EString.Btn_Start);
        // Japanese and Korean get their own target-text texture, and every other language uses the
        // English one; the non-Japanese branches also widen label spacing to 4.
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            _textureTarget.mainTexture = Resources.Load("Text/Jp/targettext") as Texture;
        }
        else if (Global.systemLanguage == CurrLang.eKorean)
        {
            _textureTarget.mainTexture = Resources.Load("Text/Kr/targettext") as Texture;
            btnTextStart.spacingX = 4;
            _textTitle.spacingX = 4;
        }
        else
        {
            btnTextStart.spacingX = 4;
            _textTitle.spacingX = 4;
            _textureTarget.mainTexture = Resources.Load("Text/En/targettext") as Texture;
        }

        string _infoString = Global._instanse.GetString(EString.item_Select);
        StageItem stageData = null;

        // The cherry sign shows only for online, non-event, non-bingo stages when cbe is above 1.
        // The label shows cbe times 100 with a percent sign, so a cbe of 2 displays "200%".
        if (ManagerCdn.instanse._cdnData.cbe > 1 && ManagerWorld._selectStageEventStage <= 0 && Global._online && ManagerWorld._selectBingoChapter <= 0)
        {
            _objSignCherryEvent.gameObject.SetActive(true);
            _textCherryEvent.text = (ManagerCdn.instanse._cdnData.cbe * 100).ToString() + "%";
        }

        // Picks the stage file name in priority order: event stage, then Ex stage, then bingo
        // stage, then normal stage. Only the Ex and normal names are hashed, and ".xml" is
        // appended before hashing.
        string stageName = "nlt" + ManagerWorld._selectStage;
        if (ManagerWorld._selectStageEventStage > 0)
        {
            // Builds the event name from the stage number minus 5000 (three digits), the event
            // stage (two digits) and the version. For example, stage 5003, event stage 7 and
            // version 1 give "00307-1".
            stageName = (string.Format("{0:D3}", ManagerWorld._selectStage - 5000) + string.Format("{0:D2}", ManagerWorld._selectStageEventStage) + "-" + ManagerWorld._selectStageEventStageVer);
            _missionRoot.gameObject.SetActive(false);
        }
        else if (ManagerWorld._selectStageExLocal >= 0)
        {
            stageName = stageName + "-" + ManagerWorld.instanse._listStageEx[ManagerWorld._selectStageExLocal]._stageExIndex;
            stageData = ManagerWorld.instanse._listStageEx[ManagerWorld._selectStageExLocal];
            stageName = Global.GetHashfromText(stageName + ".xml");
        }
        else if (ManagerWorld._selectBingoChapter > 0)
        {
            stageName = MonoSingleton<ManagerBingo>.Instance.GetBingoStageName(ManagerWorld._selectBingoChapter, ManagerWorld._selectBingoStage);
            _missionRoot.gameObject.SetActive(false);
        }
        else
        {
            // Normal stages are numbered from 1, so stage 12 reads entry 11 of _listStage.
            // stageData is the source that the mission sprites below read _missionProg1 from.
            stageData = ManagerWorld.instanse._listStage[ManagerWorld._selectStage - 1];
            stageName = Global.GetHashfromText(stageName + ".xml");
        }
        
        // Tries the downloaded copy under localPath/asset first; the yield suspends Start until
        // the WWW request finishes, whether or not it succeeds.
        string localPath = Global.localPath + "/asset/" + stageName + ".xml";
        WWW www = new WWW(localPath);
        yield return www;

        if (www.error == null)
        {
            StringReader reader = new StringReader(www.text);
            XmlSerializer serializer = new XmlSerializer(typeof(XMLStageSave));
            _stageData = serializer.Deserialize(reader) as XMLStageSave;
        }
        else
        {
            ///////////////////////////////Resources Load//////////////////////////////
            stageName = "Stage/" + stageName; ;
            // If the local file fails to load, the same name is loaded from bundled Resources
            // under "Stage/". Resources paths take no extension, which is why ".xml" is not added
            // here.
            TextAsset m_XmlTextAsset = (TextAsset)Resources.Load(stageName, typeof(TextAsset));

            StringReader reader = new StringReader(m_XmlTextAsset.text);
            XmlSerializer serializer = new XmlSerializer(typeof(XMLStageSave));
            _stageData = serializer.Deserialize(reader) as XMLStageSave;
         }
        // These flags come only from the stage's own counts; the cross-line and switch-double-bomb
        // flags are set further down from the chapter mission type instead.
        if (_stageData._duckCount > 0)
        {
            _haveDuck = true;
        }
        if (_stageData._candyCount > 0)
        {
            _haveCandy = true;
        }
        if (_stageData._stoneCount > 0)
        {
            _haveStoneStar = true;
        }

        // The mission marker runs only when _selectStageEventStage is negative; for any other
        // value both the collect icon and the completion check are destroyed.
        ChapterMission mission = MonoSingleton<ManagerData>.Instance._chapterMissionData[ManagerWorld._selectChapter];
        if (ManagerWorld._selectStageEventStage < 0)
        {
            if (mission._missionType == ChapterMissionType.eCollectionClass)
            {
                // For a class-collection mission the gauge is flowers owned divided by the star
                // total of the target class minus one. For example, 30 flowers against a total of
                // 60 gives 0.5. Every other mission type divides _allStageMissionPog1 by
                // _missionTargetCount.
                _missionGauge.value = (float)MonoSingleton<ManagerData>.Instance._myProfile._flower / (float)Global.GetStarInClass(mission._missionTargetCount - 1);
            }
            else
            {
                _missionGauge.value = (float)mission._allStageMissionPog1 / (float)mission._missionTargetCount;
            }
            // Each collection type shows its icon only when this stage offers that collectible.
            // The sprite name with the "E" suffix is used while this stage's _missionProg1 is
            // still 0.
            if (mission._missionType == ChapterMissionType.eCollectionDuck && _haveDuck)
            {
                if (stageData.info._missionProg1 > 0)
                {
                    _collectObj.spriteName = "ready_missionduck";
                }
                else
                {
                    _collectObj.spriteName = "ready_missionduckE";
                }
                _collectObj.MakePixelPerfect();
            }
            else if (mission._missionType == ChapterMissionType.eCollectionCandy && _haveCandy)
            {
                if (stageData.info._missionProg1 > 0)
                {
                    _collectObj.spriteName = "ready_missioncandy";
                }
                else
                {
                    _collectObj.spriteName = "ready_missioncandyE";
                }
                _collectObj.MakePixelPerfect();
            }
            else if (mission._missionType == ChapterMissionType.eCollectionStoneStar && _haveStoneStar)
            {
                if (stageData.info._missionProg1 > 0)
                {
                    _collectObj.spriteName = "ready_missionrock";
                }
                else
                {
                    _collectObj.spriteName = "ready_missionrockE";
                }
                _collectObj.MakePixelPerfect();
            }
            else if (mission._missionType == ChapterMissionType.eCollecttionCrossLineBomb && ManagerWorld._selectStageExLocal < 0)
            {
                _haveCrossLineBomb = true;
                if (stageData.info._missionProg1 > 0)
                {
                    _collectObj.spriteName = "ready_missionlinecross";
                }
                else
                {
                    _collectObj.spriteName = "ready_missionlinecrossE";
                }

                _collectObj.MakePixelPerfect();
            }
            else if (mission._missionType == ChapterMissionType.eCollectionSwitchDoubleBomb && ManagerWorld._selectStageExLocal < 0)
            {
                _haveSwitchDoublebomb = true;
                if (stageData.info._missionProg1 > 0)
                {
                    _collectObj.spriteName = "ready_missiondouble";
                }
                else
                {
                    _collectObj.spriteName = "ready_missiondoubleE";
                }
                _collectObj.MakePixelPerfect();
            }
            else
            {
                Destroy(_collectObj.gameObject);
            }
            // The check mark survives only when the chapter mission is complete.
            if (mission._missionState != ChapterMissionState.eComplete)
            {
                Destroy(_missionCheck.gameObject);
            }
        }
        else
        {
            Destroy(_collectObj.gameObject);
            Destroy(_missionCheck.gameObject);
        }

        // Stored in the static _failType. RefreshUseItemUI makes the same call itself, so the two
        // always agree for the loaded stage.
        _failType = GetFailType();

        // Stage files with _newClearType of -1 hold a single old-style clear type, which maps to
        // exactly one flag here; an old value outside the eight listed adds no flag.
        int _oldClearType = _stageData._clearType;
        if (_stageData._newClearType == -1)
        {
            //=================================
            // 신버전 클리어타입이 없을 경우.
            //=================================
            if (_oldClearType == (int)OldGameClearType.eBonusStage)
            {
                _clearType = _clearType | GameClearType.CHERRY_BONUS_MODE;
            }
            else if (_oldClearType == (int)OldGameClearType.eCrack)
            {
                _clearType = _clearType | GameClearType.CRACK;
            }
            else if (_oldClearType == (int)OldGameClearType.eLava)
            {
                _clearType = _clearType | GameClearType.LAVA;
            }
            else if (_oldClearType == (int)OldGameClearType.eScore)
            {
                _clearType = _clearType | GameClearType.SCORE;
            }
            else if (_oldClearType == (int)OldGameClearType.eKey)
            {
                _clearType = _clearType | GameClearType.KEY;
            }
            else if (_oldClearType == (int)OldGameClearType.eRace)
            {
                _clearType = _clearType | GameClearType.RACE;
            }
            else if (_oldClearType == (int)OldGameClearType.eAnimalBlock)
            {
                _clearType = _clearType | GameClearType.ANIMAL_BLOCK;
            }
            else if (_oldClearType == (int)OldGameClearType.eRail)
            {
                _clearType = _clearType | GameClearType.RAIL;
            }
        }
        else
        {
            // Newer files store a bitmask. Only these eight flags are copied across, so any other
            // bits in _newClearType are dropped.
            GameClearType _newCleartype = (GameClearType)_stageData._newClearType;
            if (ManagerBlock.IsSetClearType(_newCleartype, GameClearType.ANIMAL_BLOCK))
            {
                _clearType = _clearType | GameClearType.ANIMAL_BLOCK;
            }

            if (ManagerBlock.IsSetClearType(_newCleartype, GameClearType.CRACK))
            {
                _clearType = _clearType | GameClearType.CRACK;
            }
            if (ManagerBlock.IsSetClearType(_newCleartype, GameClearType.KEY))
            {
                _clearType = _clearType | GameClearType.KEY;
            }
            if (ManagerBlock.IsSetClearType(_newCleartype, GameClearType.LAVA))
            {
                _clearType = _clearType | GameClearType.LAVA;
            }
            if (ManagerBlock.IsSetClearType(_newCleartype, GameClearType.RACE))
            {
                _clearType = _clearType | GameClearType.RACE;
            }
            if (ManagerBlock.IsSetClearType(_newCleartype, GameClearType.RAIL))
            {
                _clearType = _clearType | GameClearType.RAIL;
            }
            if (ManagerBlock.IsSetClearType(_newCleartype, GameClearType.CHERRY_BONUS_MODE))
            {
                _clearType = _clearType | GameClearType.CHERRY_BONUS_MODE;
            }
            if (ManagerBlock.IsSetClearType(_newCleartype, GameClearType.SCORE))
            {
                _clearType = _clearType | GameClearType.SCORE;
            }
        }

        // This must follow the clear-type step, because RefreshUseItemUI checks the LAVA flag
        // before choosing between the move and time displays.
        RefreshUseItemUI();

        // Offsets for the target icon grid: 45 left or right of centre, and a top row at y 10
        // above a bottom row at y -80.
        float skipX = 45;
        float skipUpY = 10;
        float skipDownY = -80;

        // Cherry bonus stages swap the door icon and remove its count label child; the score, rail
        // or target layout below can still rewrite the same sprite.
        if (ManagerBlock.IsSetClearType(_clearType, GameClearType.CHERRY_BONUS_MODE) == true)
        {
            UISprite sprite = _doorTarget.GetComponent<UISprite>();
            sprite.spriteName = "targetready_cherry";
            Destroy(sprite.transform.GetChild(0).gameObject);
        }

        // The score icon is used only when SCORE is the only goal among the seven target flags.
        // Its label shows collectScoreCount and moves down to y -50.
        if (ManagerBlock.IsSetClearType(_clearType, GameClearType.SCORE) == true &&
            ManagerBlock.IsSetClearType(_clearType, GameClearType.ANIMAL_BLOCK) == false &&
            ManagerBlock.IsSetClearType(_clearType, GameClearType.CRACK) == false &&
            ManagerBlock.IsSetClearType(_clearType, GameClearType.KEY) == false &&
            ManagerBlock.IsSetClearType(_clearType, GameClearType.LAVA) == false &&
            ManagerBlock.IsSetClearType(_clearType, GameClearType.RAIL) == false &&
            ManagerBlock.IsSetClearType(_clearType, GameClearType.RACE) == false)
        {
            UISprite sprite = _doorTarget.GetComponent<UISprite>();
            sprite.spriteName = "targetready_score";
            UILabel text = sprite.transform.GetChild(0).GetComponent<UILabel>();
            text.text = _stageData.collectScoreCount.ToString();
            text.cachedTransform.localPosition = new Vector3(0, -50, 0);
        }
        else if (ManagerBlock.IsSetClearType(_clearType, GameClearType.RAIL) == true)
        {
            UISprite sprite = _doorTarget.GetComponent<UISprite>();
            sprite.spriteName = "targetready_rail";
            sprite.transform.GetChild(0).GetComponent<UILabel>().text = _stageData.railCount.ToString();
        }
        else
        {
            // Each goal clones _doorTarget under the same parent, and targetCount records where
            // the next goal's clones start. For example, two animals and three cracks fill indexes
            // 0–1 and then 2–4.
            List<UISprite> targetList = new List<UISprite>();
            int targetCount = 0;
            if (ManagerBlock.IsSetClearType(_clearType, GameClearType.ANIMAL_BLOCK) == true)
            {
                List<int> anmimalIndex = new List<int>();
                // Only animal slots whose collectCount is above 0 get an icon, and anmimalIndex
                // keeps the slot numbers so that collectType and the count label read the same
                // slot.
                for (int i = 0; i < _stageData.collectCount.Length; ++i)
                {
                    int collect = _stageData.collectCount[i];
                    if (collect > 0)
                    {
                        anmimalIndex.Add(i);
                    }
                }
                for (int i = 0; i < anmimalIndex.Count; ++i)
                {
                    UISprite body = NGUITools.AddChild(_doorTarget.transform.parent.gameObject, _doorTarget).GetComponent<UISprite>();
                    targetList.Add(body);
                }

                targetCount = targetList.Count;
                for (int i = 0; i < targetList.Count; ++i)
                {
                    // The collectType of each kept slot picks the sprite; a value matched by no
                    // branch leaves the clone with the template's sprite name and only sets the
                    // count.
                    if (_stageData.collectType[anmimalIndex[i]] == 2)
                    {
                        targetList[i].spriteName = "targetready_bear";
                    }
                    else if (_stageData.collectType[anmimalIndex[i]] == 3)
                    {
                        // One collectType value has an event-only sprite. It is used only on an
                        // event stage, while that event is running, and when the last entry of
                        // _eventStageData has that event type.
                        if (ManagerWorld.IsEventStage() == true && MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() == true && MonoSingleton<ManagerData>.Instance._eventStageData[MonoSingleton<ManagerData>.Instance._eventStageData.Count - 1]._type == EventStageType.eFunasyyi)
                        {
                            targetList[i].spriteName = "targetready_funassyi";
                        }
                        else
                        {
                            targetList[i].spriteName = "targetready_kangaroo";
                        }
                    }
                    else if (_stageData.collectType[anmimalIndex[i]] == 1)
                    {
                        targetList[i].spriteName = "targetready_rabbit";
                    }
                    else if (_stageData.collectType[anmimalIndex[i]] == 4)
                    {
                        targetList[i].spriteName = "targetready_tiger";
                    }
                    else if (_stageData.collectType[anmimalIndex[i]] == 6)
                    {
                        targetList[i].spriteName = "targetready_wildpig";
                    }
                    else if (_stageData.collectType[anmimalIndex[i]] == 5)
                    {
                        targetList[i].spriteName = "targetready_wolf";
                    }
                    else if (_stageData.collectType[anmimalIndex[i]] == 49)
                    {
                        targetList[i].spriteName = "targetready_pot";
                    }
                    else if (_stageData.collectType[anmimalIndex[i]] == 50)
                    {
                        targetList[i].spriteName = "targetready_plant1";
                    }
                    else if (_stageData.collectType[anmimalIndex[i]] == 56)
                    {
                        targetList[i].spriteName = "targetready_honey";
                    }
                    targetList[i].transform.GetChild(0).GetComponent<UILabel>().text = _stageData.collectCount[anmimalIndex[i]].ToString();
                }
            }
            if (ManagerBlock.IsSetClearType(_clearType, GameClearType.CRACK) == true ||
                ManagerBlock.IsSetClearType(_clearType, GameClearType.LAVA) == true)
            {
                List<int> crackIndex = new List<int>();
                int animalCrackCount = 0;
                // Keeps each positive crackIndex entry in order. The first four clones get the
                // four crack sprite names; a fifth or later clone keeps the template sprite but
                // still shows its count.
                for (int i = 0; i < _stageData.crackIndex.Length; ++i)
                {
                    if (_stageData.crackIndex[i] > 0)
                    {
                        crackIndex.Add(_stageData.crackIndex[i]);
                    }
                }
                for (int i = 0; i < crackIndex.Count; ++i)
                {
                    UISprite body = NGUITools.AddChild(_doorTarget.transform.parent.gameObject, _doorTarget).GetComponent<UISprite>();
                    targetList.Add(body);
                }
                for (int i = 0; i < crackIndex.Count; ++i)
                {
                    if (i == 0)
                    {
                        targetList[targetCount + i].spriteName = "targetready_crack";
                    }
                    else if (i == 1)
                    {
                        targetList[targetCount + i].spriteName = "targetready_crack2";
                    }
                    else if (i == 2)
                    {
                        targetList[targetCount + i].spriteName = "targetready_crack3";
                    }
                    else if (i == 3)
                    {
                        targetList[targetCount + i].spriteName = "targetready_crack4";
                    }
                    targetList[targetCount + i].transform.GetChild(0).GetComponent<UILabel>().text = crackIndex[i].ToString();
                    TweenPosition tPos = targetList[targetCount + i].GetComponent<TweenPosition>();
                    tPos.from = targetList[targetCount + i].transform.localPosition;
                    tPos.to = tPos.from + Vector3.up * 5;
                    // This delay is overwritten by the common layout loop below, which sets from,
                    // to and delay again for every entry in targetList.
                    tPos.delay = (targetCount + i) * 0.03f;
                }

                // The pink crack icon is added after the cracks and is shown only when
                // animalCrackCount is positive.
                if (_stageData.animalCrackCount > 0)
                {
                    UISprite body = NGUITools.AddChild(_doorTarget.transform.parent.gameObject, _doorTarget).GetComponent<UISprite>();
                    body.spriteName = "targetready_pinkcrack";
                    body.transform.GetChild(0).GetComponent<UILabel>().text = _stageData.animalCrackCount.ToString();
                    targetList.Add(body);
                    targetCount = targetList.Count;
                }
            }

            // The key goal reuses _doorTarget itself rather than a clone, which is why the
            // template is hidden below only when KEY is not set.
            if (ManagerBlock.IsSetClearType(_clearType, GameClearType.KEY) == true)
            {
                UISprite sprite = _doorTarget.GetComponent<UISprite>();
                sprite.spriteName = "targetready_key";
                sprite.transform.GetChild(0).GetComponent<UILabel>().text = _stageData.collectKeyCount.ToString();
                targetList.Add(sprite);
                targetCount = targetList.Count;
            }

            // Places icons by how many there are. One icon sits at (0,-30). Two sit at (-45,0) and
            // (45,0). Three put the first two on the top row and the third at (0,-80). Four fill a
            // 2x2 grid at x ±45 and y 10 or -80.
            for (int i = 0; i < targetList.Count; ++i)
            {
                if (targetList.Count == 1)
                {
                    targetList[i].transform.localPosition = new Vector3(0, -30, 0);
                }
                else if (targetList.Count == 3 && i == 2)
                {
                    targetList[i].transform.localPosition = new Vector3(0, i < 2 ? skipUpY : skipDownY, 0);
                }
                else if (targetList.Count < 3)
                {
                    targetList[i].transform.localPosition = new Vector3(i % 2 == 0 ? -skipX : skipX, 0, 0);
                }
                else
                {
                    targetList[i].transform.localPosition = new Vector3(i % 2 == 0 ? -skipX : skipX, i < 2 ? skipUpY : skipDownY, 0);
                }
                
                // Each icon bobs 5 units upward from wherever it was just placed, staggered 0.03 s
                // per index, so the fourth icon (index 3) starts 0.09 s after the first.
                TweenPosition tPos = targetList[i].GetComponent<TweenPosition>();
                tPos.from = targetList[i].transform.localPosition;
                tPos.to = tPos.from + Vector3.up * 5;
                tPos.delay = i * 0.03f;
            }

            // _doorTarget served only as a clone template unless the key branch put it into
            // targetList.
            if (ManagerBlock.IsSetClearType(_clearType, GameClearType.KEY) == false)
            {
                _doorTarget.gameObject.SetActive(false);
            }
        }

        // Event titles use the stage minus 5000, so stage 5003 with event stage 7 reads "… 3-7".
        // Ex titles append _selectStageEx, bingo uses a fixed string, and normal titles show the
        // stage number.
        if (ManagerWorld._selectStageEventStage > 0)
        {
            _textTitle.text = Global._instanse.GetString(EString.eWindowReady_Title) + " " + (ManagerWorld._selectStage - 5000) + "-" + ManagerWorld._selectStageEventStage;
        }
        else if (ManagerWorld._selectStageEx >= 0 && ManagerWorld._selectBingoChapter < 0)
        {
            _textTitle.text = Global._instanse.GetString(EString.eWindowReady_Title) + " " + ManagerWorld._selectStage + "-" + ManagerWorld._selectStageEx;
        }
        else if (ManagerWorld._selectBingoChapter > 0)
        {
            _textTitle.text = Global._instanse.GetString(EString.BINGO_STAGE_TITLE);
        }
        else
        {
            _textTitle.text = Global._instanse.GetString(EString.eWindowReady_Title) + " " + ManagerWorld._selectStage;
        }
        // Stages 1 to 5 (from 1 up to, but not including, upItemOpenStage) replace the item-select
        // hint with the "don't use" string.
        int upItemOpenStage = 6;
        if (ManagerGameReadyItem.instance != null)
        {
            ManagerGameReadyItem.instance.CreateReadyItem();
        }

        if (ManagerWorld._selectStage > 0 && ManagerWorld._selectStage < upItemOpenStage)
        {
            _infoString = Global._instanse.GetString(EString.item_StateDontUse);
        }

        // For non-event stages, reads the saved star count: normal stages index _stageList by
        // stage minus 1, and Ex or bingo selections scan _stageListEx for a matching _index and
        // _indexEx. If nothing matches, _sStar stays at the 0 set in Awake.
        if (MonoSingleton<ManagerData>.Instance != null && ManagerWorld._selectStageEventStage <= 0)
        {
            if (ManagerWorld._selectStageEx == -1 && ManagerWorld._selectBingoChapter < 0)
            {
                if (MonoSingleton<ManagerData>.Instance._myProfile._stageList[ManagerWorld._selectStage - 1] != null)
                {
                    _sStar = MonoSingleton<ManagerData>.Instance._myProfile._stageList[ManagerWorld._selectStage - 1]._star;
                }
            }
            else
            {
                foreach (StageInfo info in MonoSingleton<ManagerData>.Instance._myProfile._stageListEx)
                {
                    if (info._index == ManagerWorld._selectStage && info._indexEx == ManagerWorld._selectStageEx)
                    {
                        _sStar = info._star;
                        break;
                    }
                }
            }
        }

        // Both flags are static and are cleared before being recomputed for this stage. Up-flower
        // mode comes from the up-flower event stage or from 5 stars; flower mode needs the
        // chapter's _allFlower and at least 3 stars.
        Global._starFlowerMode = false;
        Global._starUpFlowerMode = false;

        if (MonoSingleton<ManagerData>.Instance.IsUpFlowerEventOn() == true &&
            ManagerWorld._selectStage == MonoSingleton<ManagerData>.Instance.GetUpFlowerEventStageNo() &&
            ManagerWorld._selectStageEx < 0)
        {
            // 업플라워이벤트. 
            Global._starUpFlowerMode = true;
        }
        else if (_sStar == 5)
        {
            Global._starUpFlowerMode = true;
        }

        if (ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter]._allFlower == true && _sStar >= 3)
        {
            Global._starFlowerMode = true;
        }
        // Flower modes override the star sprite, giving result5 with up mode and result4 without
        // it; otherwise the name is built from the star count, so 2 stars gives "ready_result2".
        if (Global._starFlowerMode == true)
        {
            if (Global._starUpFlowerMode == true)
            {
                _gradeFlower.spriteName = "ready_result5";
            }
            else
            {
                _gradeFlower.spriteName = "ready_result4";
            }
        }
        else
        {
            _gradeFlower.spriteName = "ready_result" + _sStar;
        }
        _gradeFlower.MakePixelPerfect();

        _info.text = _infoString;

        // Waits one frame before creating the animal, and another before adding any event panel.
        yield return null;

        // The animal is parented to _window on the MENU layer with render queue 4000; OnWindowOpen
        // later moves it to 10 above the panel's starting queue.
        _animal = GameObject.Instantiate(ManagerMenu.instance._objAnimalState).GetComponent<AnimalState>();
        _animal.transform.parent = _window.transform;
        _animal.gameObject.layer = LayerMask.NameToLayer("MENU");
        _animal.transform.localPosition = new Vector3(190, -265, 0);
        _animal.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        if (_animal != null)
        {
            _animal._renderQuere = 4000;
        }

        yield return null;

        // Each event panel needs an event stage whose event is the main event. The Halloween check
        // and the stamp-type checks are independent, so more than one panel could be added.
        if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.IsHalloweenEvent() == true && MonoSingleton<ManagerData>.Instance.IsMainEvent() == true)
        {
            UpdateCollectionUi();
        }
        if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.COLLECTION && MonoSingleton<ManagerData>.Instance.IsMainEvent() == true)
        {
            UpdateCollectUi();
        }
        if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.TREASUREBOX && MonoSingleton<ManagerData>.Instance.IsMainEvent() == true)
        {
            UpdateTreasureBoxUi();
        }
        if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.COLLECT_SCORE && MonoSingleton<ManagerData>.Instance.IsMainEvent() == true)
        {
            UpdateCollectScoreUi();
        }
        // In the Menu scene a bingo stage sets _liveWindowBingo, which BtnCloseLocal uses to
        // reopen the bingo window when this one closes.
        if (Application.loadedLevelName == "Menu")
        {
            if (ManagerWorld._selectBingoChapter > 0)
            {
                WindowBase._liveWindowBingo = true;
            }
        }
    }

    /// <summary>
    /// Replaces the grade flower with the collect-score image of the current stamp event. For
    /// example, a _stampIndex of 2 loads "Event/Event3/3_CollectScore". The image stays at 40%
    /// alpha unless this stage's saved _missionProg1 is exactly 1.
    /// </summary>
    void UpdateCollectScoreUi()
    {
        UITexture body = NGUITools.AddChild(_window.gameObject, _collectScoreTexture.gameObject).GetComponent<UITexture>();
        string num = (WindowStamp._stampIndex + 1).ToString();
        body.mainTexture = Resources.Load<Texture>("Event/Event" + num + "/" + num + "_CollectScore");
        body.MakePixelPerfect();
        body.gameObject.transform.localScale = Vector3.one * 1.2f;
        body.gameObject.transform.localPosition = _gradeFlower.gameObject.transform.localPosition - Vector3.up * 30;
        
        _gradeFlower.gameObject.SetActive(false);
        body.color = new Color(1, 1, 1, 0.4f);

        for (int i = 0; i < MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent.Count; ++i)
        {
            if (MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._index == (ManagerWorld._selectStage) && MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._indexEx == (ManagerWorld._selectStageEventStage))
            {
                int prog1 = MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._missionProg1;
                if (prog1 == 1)
                {
                    body.color = new Color(1, 1, 1, 1f);
                }
            }
        }
    }

    /// <summary>
    /// Shows a treasure panel with the saved progress for this event stage. If no saved entry
    /// exists but the stage has event collectibles, it shows the panel starting from 0; if there is
    /// neither, only the grade flower is hidden.
    /// </summary>
    void UpdateCollectUi()
    {
        bool isEventStage = false;
        _gradeFlower.gameObject.SetActive(false);

        for (int i = 0; i < MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent.Count; ++i)
        {
            if (MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._index == (ManagerWorld._selectStage) && MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._indexEx == (ManagerWorld._selectStageEventStage))
            {
                string stampName = (WindowStamp._stampIndex + 1).ToString();
                GameObject readyCollectionUi = NGUITools.AddChild(_window.gameObject, readytreasuretUiObj);
                ReadyTreasureUI uiCollect = readyCollectionUi.GetComponent<ReadyTreasureUI>();
                uiCollect.Init(MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._missionProg1, _stageData.eventCollectionCount, "Event" + stampName + "/" + stampName + "_CollectScore");
                isEventStage = true;
                break;
            }
        }

        if (isEventStage == false && _stageData.eventCollectionCount > 0)
        {
            string stampName = (WindowStamp._stampIndex + 1).ToString();
            GameObject readyCollectionUi = NGUITools.AddChild(_window.gameObject, readytreasuretUiObj);
            ReadyTreasureUI uiCollect = readyCollectionUi.GetComponent<ReadyTreasureUI>();
            uiCollect.Init(0, _stageData.eventCollectionCount, "Event" + stampName + "/" + stampName + "_CollectScore");
        }
    }

    /// <summary>
    /// Unlike the other event panels, this adds the pumpkin panel only when a saved entry for the
    /// stage exists; otherwise it just hides the grade flower.
    /// </summary>
    void UpdateCollectionUi()
    {
        _gradeFlower.gameObject.SetActive(false);

        for (int i = 0; i < MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent.Count; ++i)
        {
            if (MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._index == (ManagerWorld._selectStage) && MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._indexEx == (ManagerWorld._selectStageEventStage))
            {
                GameObject readyCollectionUi = NGUITools.AddChild(_window.gameObject, readyCollectUiObj);
                ReadyCollectionUI uiCollect = readyCollectionUi.GetComponent<ReadyCollectionUI>();
                uiCollect.Init(MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._missionProg1, _stageData.eventCollectionCount, "pumpkinicon");
                break;
            }
        }
    }

    /// <summary>
    /// Same flow as UpdateCollectUi, except that the panel's icon key is the stamp event type's
    /// name rather than a collect-score path.
    /// </summary>
    void UpdateTreasureBoxUi()
    {
        bool isEventStage = false;
        _gradeFlower.gameObject.SetActive(false);

        for (int i = 0; i < MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent.Count; ++i)
        {
            if (MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._index == (ManagerWorld._selectStage) && MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._indexEx == (ManagerWorld._selectStageEventStage))
            {
                GameObject readyCollectionUi = NGUITools.AddChild(_window.gameObject, readytreasuretUiObj);
                ReadyTreasureUI uiCollect = readyCollectionUi.GetComponent<ReadyTreasureUI>();
                uiCollect.Init(MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._missionProg1, _stageData.eventCollectionCount, MonoSingleton<ManagerData>.Instance.getStampEventType().ToString());
                isEventStage = true;
                break;
            }
        }

        if (isEventStage == false && _stageData.eventCollectionCount > 0)
        {
            GameObject readyCollectionUi = NGUITools.AddChild(_window.gameObject, readytreasuretUiObj);
            ReadyTreasureUI uiCollect = readyCollectionUi.GetComponent<ReadyTreasureUI>();
            uiCollect.Init(0, _stageData.eventCollectionCount, MonoSingleton<ManagerData>.Instance.getStampEventType().ToString());
        }
       
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the pulse runs for flower mode with 3 stars or
    /// up-flower mode with 4. Alpha swings between 0.4 and 0.8, with one cycle taking about 0.63 s.
    /// </summary>
    void Update()
    {
        if (Global._starFlowerMode == true && _sStar == 3 || Global._starUpFlowerMode == true && _sStar == 4)
        {
            _gradeFlower.color = new Color(1, 1, 1, 0.6f + Mathf.Sin(Time.time * 10) * 0.2f);
        }
    }

    /// <summary>
    /// Runs once the window has opened: it lifts the animal above the panel, shows a first-visit
    /// tutorial or item message, and finally enables the buttons.
    /// </summary>
    void OnWindowOpen()
    {
        if (_animal != null)
        {
            _animal._renderQuere = _panel.startingRenderQueue + 10;
        }
        // The per-stage PlayerPrefs counter makes each tutorial show once. Stage 1 also needs the
        // first world run and first login, and stage 6 needs a saved _stagePos of 5.
        int showTutorial = PlayerPrefs.GetInt("MenuTutorialShow" + ManagerWorld._selectStage, 0);
        if (ManagerWorld._selectStage == 1 && ManagerWorld._firstRunWorld == true && Global._firstLogin == true && showTutorial < 1)
        {
            GameObject go = Resources.Load("Prefab/TutorialMenu") as GameObject;
            GameObject.Instantiate(go);
            ++showTutorial;
            PlayerPrefs.SetInt("MenuTutorialShow" + ManagerWorld._selectStage, showTutorial);
        }
        else if (ManagerWorld._selectStage == 6 && MonoSingleton<ManagerData>.Instance._myProfile._stagePos == 5 && showTutorial < 1)
        {
            GameObject go = Resources.Load("Prefab/TutorialMenu") as GameObject;
            GameObject.Instantiate(go);
            ++showTutorial;
            PlayerPrefs.SetInt("MenuTutorialShow" + ManagerWorld._selectStage, showTutorial);
        }
        else if (ManagerWorld._selectStage == 15 && MonoSingleton<ManagerData>.Instance._myProfile._stagePos == 14 && PlayerPrefs.HasKey("OpenItemGetMsg") == false)
        {
            WindowMessage _windowMessage = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
            _windowMessage._textureName = "itemget";
            _windowMessage._message = Global._instanse.GetString(EString.eInfo_ReadyItemOpen);
            PlayerPrefs.SetInt("OpenItemGetMsg", 1);
        }

        skipButton = false;
    }

    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this);
    }

    /// <summary>
    /// A limitTime of 999 marks a move-limited stage; any other value makes the stage timed.
    /// </summary>
    public GameFailType GetFailType()
    {
        GameFailType failType = GameFailType.eMove;
        if (_stageData.limitTime != 999)
        {
            failType = GameFailType.eTimer;
        }
        return failType;
    }

    /// <summary>
    /// Refreshes the door counter and the chosen-item badges from ManagerGameReadyItem.useItem. It
    /// reads _stageData and _clearType, so it must run only after Start has set both.
    /// </summary>
    public void RefreshUseItemUI()
    {
        if (ManagerBlock.IsSetClearType(_clearType, GameClearType.LAVA) == true)
        {
            _doorMissionCount.gameObject.SetActive(false);
            _doorMissionType.mainTexture = Resources.Load("UI/target_magma") as Texture;
            _doorMissionType.transform.localPosition = new Vector3(21, 114, 0);
        }
        else if (GetFailType() == GameFailType.eMove)
        {
            _doorMissionType.mainTexture = Resources.Load("UI/target_apple") as Texture;
            _doorMissionCount.text = _stageData.move[0].ToString();
            // On stage 2, once TutorialShow2 has been set or the profile has passed stage 2, the
            // display adds 17 moves; a move[0] of 8 shows 25.
            if (ManagerWorld._selectStage == 2)
            {
                int showTutorial = PlayerPrefs.GetInt("TutorialShow2", 0);
                if (showTutorial > 0 || MonoSingleton<ManagerData>.Instance._myProfile._stagePos > 2)
                {
                    _doorMissionCount.text = (_stageData.move[0] + 17).ToString();
                }
            }
            // useItem[0] takes precedence over useItem[6]. Move stages show +3 or +6, and timed
            // stages show +5 or +10.
            if (ManagerGameReadyItem.useItem[0] == true)
            {
                _textureCount.mainTexture = Resources.Load("UI/plus3") as Texture;
                _textureCount.gameObject.SetActive(true);
            }
            else if (ManagerGameReadyItem.useItem[6] == true)
            {
                _textureCount.mainTexture = Resources.Load("UI/plus6") as Texture;
                _textureCount.gameObject.SetActive(true);
            }
            else
            {
                _textureCount.gameObject.SetActive(false);
            }
        }
        else
        {
            _doorMissionType.mainTexture = Resources.Load("UI/target_time") as Texture;
            _doorMissionCount.text = _stageData.limitTime.ToString();
            if (ManagerGameReadyItem.useItem[0] == true)
            {
                _textureCount.mainTexture = Resources.Load("UI/plus5") as Texture;
                _textureCount.gameObject.SetActive(true);
            }
            else if (ManagerGameReadyItem.useItem[6] == true)
            {
                _textureCount.mainTexture = Resources.Load("UI/plus10") as Texture;
                _textureCount.gameObject.SetActive(true);
            }
            else
            {
                _textureCount.gameObject.SetActive(false);
            }
        }
        // Only one badge is shown, checked in the order line, bomb, rainbow.
        if (ManagerGameReadyItem.useItem[3] == true)
        {
            _spriteUseItem.gameObject.SetActive(true);
            _spriteUseItem.spriteName = "animalinfo_line";
            _spriteUseItem.MakePixelPerfect();
        }
        else if (ManagerGameReadyItem.useItem[4] == true)
        {
            _spriteUseItem.gameObject.SetActive(true);
            _spriteUseItem.spriteName = "animalinfo_bomb";
            _spriteUseItem.MakePixelPerfect();
        }
        else if (ManagerGameReadyItem.useItem[5] == true)
        {
            _spriteUseItem.gameObject.SetActive(true);
            _spriteUseItem.spriteName = "animalinfo_rainbow";
            _spriteUseItem.MakePixelPerfect();
        }
        else
        {
            _spriteUseItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the static reference so that other code does not reach a destroyed window.
    /// </summary>
    void OnDestroy()
    {
        WindowReady.instance = null;
    }

    /// <summary>
    /// Opens the chapter window only if none exists, hiding the animal first; ShowAnimal can bring
    /// it back later.
    /// </summary>
    void BtnMission()
    {
        if (ManagerMenu.CheckOffineMessage() == true)
        {
            return;
        }

        if (skipButton == true)
        {
            return;
        }

        if (WindowChapter.instance == null)
        {
            HideAnimal();
            WindowChapter._selectChapter = ManagerWorld._selectChapter;
            GameObject go = ManagerMenu.instance.OpenWindow("WindowChapter");
        }
    }

    float btnTime = 0;

    /// <summary>
    /// Presses within 0.3 s of the last accepted press are ignored. btnTime is stamped only after
    /// CanCommand passes, so a rejected command does not restart the wait.
    /// </summary>
    void BtnStart()
    {
        if (Time.time - btnTime < 0.3f)
        {
            return;
        }
        if (ManagerCommand.instanse.CanCommand() == false)
        {
            return;
        }
        btnTime = Time.time;

        if (skipButton == true)
        {
            return;
        }

        // Offline, starting needs at least one clover; otherwise a clover message opens with
        // OnCloverShop as its yes callback on this object.
        if (Global._online == false)
        {
            if (Global._clover <= 0)
            {
                if (WindowMessage.instance == null)
                {
                    WindowMessage _windowMessage = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
                    _windowMessage._textureName = "Clover";
                    _windowMessage._message = Global._instanse.GetString(EString.eMessageBox__EmptyClover);
                    _windowMessage.receiveObj = gameObject;
                    _windowMessage.functionYes = "OnCloverShop";
                }
            }
            else
            {
                NGUITools.AddChild(ManagerMenu.instance._panelTopUI.gameObject, ManagerMenu.instance._objFlyClover);
                Global.AudioPlay(Global._instanse._audioClover, AudioPriority.eSystem);
                if (MenuTutorial.instanse != null)
                {
                    MenuTutorial.instanse.BtnOk();
                }
            }
        }
        else
        {
            // Online, a start is also allowed with no clovers while free clover time remains, or
            // when an event stage at or below the event's _fc is replayed.
            bool isTutorial = false;
            if (ManagerWorld._selectStageEventStage > 0)
            {
                int lastPlayStage = MonoSingleton<ManagerData>.Instance._eventStageData[WindowStamp._stampIndex]._fc;
                if (lastPlayStage >= ManagerWorld._selectStageEventStage)
                {
                    isTutorial = true;
                }
            }

            if (Global._clover <= 0 && Global.LeftTime(Global._cloverFreeTime) <= 0 && isTutorial == false)
            {
                if (WindowMessage.instance == null)
                {
                    WindowMessage _windowMessage = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
                    _windowMessage._textureName = "Clover";
                    _windowMessage._message = Global._instanse.GetString(EString.eMessageBox__EmptyClover);
                    _windowMessage.receiveObj = gameObject;
                    _windowMessage.functionYes = "OnCloverShop";
                }
            }
            else
            {
                NGUITools.AddChild(ManagerMenu.instance._panelTopUI.gameObject, ManagerMenu.instance._objFlyClover);
                Global.AudioPlay(Global._instanse._audioClover, AudioPriority.eSystem);
                if (MenuTutorial.instanse != null)
                {
                    MenuTutorial.instanse.BtnOk();
                }
                userPosNormalStage = MonoSingleton<ManagerData>.Instance._myProfile._stagePos;
            }
        }
    }

    /// <summary>
    /// Closes through Close, which leaves _liveWindowReady untouched, and then sets it true once a
    /// gift or shop window has been requested. The gift window is chosen when gifting is possible
    /// online, cfv exceeds abucnt and the login is not a guest.
    /// </summary>
    void OnCloverShop()
    {
        if (WindowBase._liveWindowBingo == true) WindowBase._liveWindowBingo = false;
        
        Close();
        if (CanSendGift() == true && Global._online == true &&
            ManagerCdn.instanse._cdnData.cfv > MonoSingleton<ManagerData>.Instance._protoUser.abucnt &&
            Global._guestLogin == false)
        {
            if (WindowSendGift._instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowSendGift");
            }
            WindowBase._liveWindowReady = true;
        }
        else
        {
            if (WindowCloverShop.instance == null && Global._online == true)
            {
                ManagerMenu.instance.OpenWindow("WindowCloverShop", true);
                WindowBase._liveWindowReady = true;
            }
        }
    }

    /// <summary>
    /// Closes without clearing _liveWindowReady and without the pause-window reopen that
    /// BtnCloseLocal gates on in_opt.
    /// </summary>
    public void Close()
    {
        BtnCloseLocal(false);
    }

    /// <summary>
    /// Ignores presses in the first 0.5 s after opening and within 0.5 s of the previous close
    /// attempt.
    /// </summary>
    void BtnClose()
    {
        if (Time.time - _openTime < 0.5f)
        {
            return;
        }

        if (Time.time - _closeTime < 0.5f)
        {
            return;
        }

        _closeTime = Time.time;

        BtnCloseLocal();
    }

    /// <summary>
    /// Does nothing until OnWindowOpen has run. Otherwise it destroys the animal, resets the ready
    /// items, destroys the window, and then reopens the pause window in the Game scene (only when
    /// in_opt) or the bingo window in the Menu scene.
    /// </summary>
    void BtnCloseLocal(bool in_opt = true)
    {
        if (skipButton)
        {
            return;
        }
        if(in_opt) WindowBase._liveWindowReady = false;

        if (_animal != null)
        {
            Destroy(_animal.gameObject);
            _animal = null;
        }

        if (ManagerGameReadyItem.instance != null)
        {
            ManagerGameReadyItem.instance.Init();
        }

        ManagerMenu.instance.DestroyWindow(this, false);
        if (WindowBase._liveWindowPause == true && in_opt&&Application.loadedLevelName == "Game")
        {
            if (WindowPause.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowPause", false);
            }
            WindowBase._liveWindowPause = false;
        }
        else if (WindowBase._liveWindowBingo == true && Application.loadedLevelName == "Menu")
        {
            if (WindowBingo.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowBingo", false);
            }
            WindowBase._liveWindowBingo = false;
        }
    }

    /// <summary>
    /// Returns true as soon as any friend's elapsed value reaches cft, and false for an empty
    /// friend list.
    /// </summary>
    bool CanSendGift()
    {
        for (int i = 0; i < MonoSingleton<ManagerData>.Instance._friendsProfile.Count; ++i)
        {
            UserProfile user = MonoSingleton<ManagerData>.Instance._friendsProfile[i];
            // Integer division by 86400 truncates; for example, a difference of 200000 gives 2.
            int fSec = (Global.GetTime() - user._lts) / 86400;

            if (ManagerCdn.instanse._cdnData.cft <= fSec)
            {
                return true;
            }
        }
        return false;
    }

    public void HideAnimal()
    {
        if (_animal != null)
        {
            _animal.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reactivation is deferred to the coroutine; because it runs on this component, destroying the
    /// window stops it.
    /// </summary>
    public void ShowAnimal()
    {
        if (_animal != null)
        {
            StartCoroutine(CoShowAnimal());
        }
    }

    /// <summary>
    /// Waits 0.1 s before reactivating the animal.
    /// </summary>
    IEnumerator CoShowAnimal()
    {
        yield return new WaitForSeconds(0.1f);
        _animal.gameObject.SetActive(true);
        yield return null;
    }
}

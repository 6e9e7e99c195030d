/*
 * Drives the scrolling world map scene: it sets up the camera, background, event buttons and class
 * display, then runs a long series of start-up popups before it accepts button input. Awake stores
 * the instance in instanse and caches materials. The Start coroutine waits for
 * ManagerData._dataSuccess, places the camera on the stage the player should see and seats friends
 * on stages. It then opens the notice, toy, attendance, gift and ranking windows one at a time,
 * waiting for each to close. Static selection fields such as _selectStage carry the chosen stage
 * to other scenes, and _endStart, set at the end of Start, gates most button handlers. Update
 * keeps backgrounds, timers, chapter visibility and button animations in step with the camera, and
 * stage entry ends in CoOpenStage, which checks, downloads and caches the stage XML before opening
 * WindowReady.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class ManagerWorld : MonoBehaviour
{
    /// <summary>
    /// Records which clip the AudioSource was last switched to, so PlayBGM and PlayBattleBGM can
    /// skip restarting a track that is already playing.
    /// </summary>
    private BGMType bgmType;

    /// <summary>
    /// Set in Awake to the latest instance. Static helpers and other scripts reach the map through
    /// it, and OnDestroy does not clear it.
    /// </summary>
    public static ManagerWorld instanse = null;

    public GameObject objGlobal = null;																// 로딩화면에서 지속되야 하는 오브젝트들을 넣어둔다
    public GameObject objManagerData = null;														// 데이터관리자 오브젝트도 스케일 강제 초기화하기 위해서 지정해둔다

    /// <summary>
    /// PlayerPrefs key prefixes; the FindFriendType value is appended as its enum text. friendType_
    /// keys with value 1 exclude a type from ResetFriendFindUI, while setFriendType_ keys are set
    /// and cleared within one ResetFriendFindUI pass so the same type is not picked twice.
    /// </summary>
    public const string friendTypeCached = "friendType_";
    public const string setFriendTypeCached = "setFriendType_";
    /// <summary>
    /// Cap on friend-search markers shown at once. It is also the number of enum values, counted
    /// from 0, whose PlayerPrefs keys are cleared.
    /// </summary>
    public const int FIND_FRIEND_EVENT_MAX_COUNT = 3;

    public UIAnchor _mountainAnchor = null;
    public GameObject _objMountainItem = null;
    public GameObject _objStageItem = null;
    public GameObject _objStageItemClear = null;
    public GameObject _objStageItemBonus = null;
    public GameObject _objStageICountUp = null;
    public GameObject _objStageICountDown = null;
    public GameObject _objUserFriend = null;
    public GameObject _objEffectChapterClear = null;
    public Transform _cameraTransform = null;
    public GameObject _mapBg = null;
    public GameObject _mapGreenBg = null;
    public Transform _greenBg = null;
    public GameObject _mapCloudBg = null;
    public GameObject _mapCloudBgH = null;
    public Transform _cloudBg = null;
    public UIDraggableCamera _worldDrag = null;
    public GameObject _objInvite = null;

    public GameObject _screenShadowUp = null;

    /// <summary>
    /// Evaluated in Update to produce the static _positionRatio; the default keys ease from 0 to 1.
    /// </summary>
    public AnimationCurve _curveReposition = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f));
    public AnimationCurve _curvePlant = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f));
    public AnimationCurve _curveTreeScaleOut = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f));
    public AnimationCurve _curveTreeScaleIn = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f));

    public User _userMy = null;
    /// <summary>
    /// Filled by index elsewhere. ChapterAutoShowHide and the cleared-chapter scan in Start treat
    /// the first null entry as the end of the list.
    /// </summary>
    [System.NonSerialized] public ChapterItem[] _listChapter = new ChapterItem[100];
    /// <summary>
    /// Indexed directly by stage position, both the player's _stagePos and each friend's. An entry
    /// can be null, and Start handles that by falling back to the previous stage.
    /// </summary>
    [System.NonSerialized] public StageItem[] _listStage = new StageItem[1000];
    /// <summary>
    /// Extra stages. SelectStageEx indexes this list, and the chosen position is stored in
    /// _selectStageExLocal so CoOpenStage can build the file name.
    /// </summary>
    [System.NonSerialized] public List<StageItem> _listStageEx = new List<StageItem>();

    public UITexture _class = null;
    public UILabel _textStarCount = null;
    public UISlider _gaugeClass = null;

    public UITexture _btnInviteText = null;
    public UITexture _btnMessageText = null;
    public UITexture _btnOptionText = null;
    public UITexture _btnRankText = null;
    public PokoButton _btnBattle = null;
    public UITexture _btnBattleText = null;
    public UITexture _btnBattleBody = null;
    public Transform _btnBattleDevil = null;
    public Transform _btnBattleLigth1 = null;
    public Transform _btnBattleLigth2 = null;
    public UITexture _imgEventReward = null;
    public UILabel _textEventReward = null;
    public UITexture _imgEventSummonAnimal = null;    
    public UITexture _imgEventWing = null;
    public GameObject _btnEventStage = null;
    public UITexture _btnEventStageText = null;
    public UITexture _btnEventStageText02 = null;
    public UITexture _textureEventBtnEffect = null;
    public UISprite _spriteMsgCountBG = null;
    public UILabel _textMsgCount = null;

    public UITexture _textureBlack = null;
    private int itemPackTime = 0;

    private float clickTimer = 0.0f;
    public GameObject _objBonusClover = null;
    public GameObject anchorDownObj = null;
    public GameObject anchorUpObj = null;

    private float moveCameraPos = 0.0f;
    private float moveCameraLen = 0.0f;
    private int _deleteCount = 0;
    private float _clickTime = 0.0f;

    private float _startY = 220.0f;
    /// <summary>
    /// _chapterSkipX and _sphereSKip feed the _stageMinLen calculation in Awake.
    /// </summary>
    private float _chapterSkipX = 280.0f;
    private float _stageSkip = 30.0f;
    private float _stageSkip5 = 50.0f;
    private float _stageSkip10 = 70.0f;
    private float _stageSkipMy = 90.0f;
    private float _stageSkipFriend = 80.0f;
    private float _stageSelectGuide = 70.0f;
    private float _sphereSKip = 100.0f;

    /// <summary>
    /// Start appends exactly one language folder to this once; the button texture names below are
    /// loaded from that folder.
    /// </summary>
    private string _textPath = "Text/";
    private string _btnInviteName = "BT_text_invite";
    private string _btnMessageName = "BT_text_message";
    private string _btnOptionName = "BT_text_option";
    private string _btnRaceName = "BT_text_race";
    private string _btnRankName = "BT_text_ranking";
    private string _btnBattleName = "BT_text_battle";

    /// <summary>
    /// Orders the server notices before Start shows them.
    /// </summary>
    private NoticeIndCompare noticeComparer = new NoticeIndCompare();
    /// <summary>
    /// Height (chapter local y plus its parent's y, plus the body texture's y when present) of the
    /// first chapter not yet cleared, computed in Start. Update places the green background from
    /// it, and the 600 default holds only until Start sets it.
    /// </summary>
    [System.NonSerialized] public float clearChapterHeight = 600.0f;

    /// <summary>
    /// Static curve output sampled in Update. Other scripts can read it as a 0 to 1 blend value.
    /// </summary>
    public static float _positionRatio = 1.0f;
    private float _positionRatioTimer = 1.0f;

    /// <summary>
    /// Selection state passed between scenes. A value above 0 means selected (see IsNormalStage and
    /// the other tests), -1 means none, and InitSelectStage resets them all. Being static, they
    /// outlive this object.
    /// </summary>
    public static int _selectStage = -1;
    public static int _selectStageEx = -1;
    public static int _selectStageExLocal = -1;
    public static int _selectStageEventStage = -1;
    public static int _selectStageEventStageVer = 1;
    public static int _selectBattleStage = -1;
    public static int _selectBingoChapter = -1;
    public static int _selectBingoStage = -1;
    public static int _selectChapter = 0;
    /// <summary>
    /// _firstRunWorld starts true and OnDestroy sets it false, so the first-visit popups in Start
    /// run once per app session. _endStart marks that Start has finished its popups, and
    /// _endWorldStart that friends have been placed.
    /// </summary>
    public static bool _firstRunWorld = true;
    public static bool _endStart = false;
    public static bool _fromRaceStage = false;
    public static bool _endWorldStart = false;

    public static int _shinChanFriendCount = 0;
    public static int _marukoFriendCount = 0;
    public static int _findFriendCount = 0;
    public static bool _emptyExStageData = true;
    public static List<StageInfo> _exStageData = new List<StageInfo>();

    /// <summary>
    /// Vertical lift of a friend marker above a passed stage, indexed by that stage's star count
    /// from 0 to 5. A one-star stage lifts the marker by 35.
    /// </summary>
    public static readonly float[] _stagePlantPos = new float[6]{ 55.0f, 35.0f, 40.0f, 50.0f, 50.0f, 50.0f };
    /// <summary>
    /// Camera height saved every frame after start-up. Being static, Start restores it when the
    /// player returns from a stage other than the frontier one.
    /// </summary>
    private static float beforePlayHeight = 0f;
    /// <summary>
    /// Set in Start when battle mode is open but the player has no battle stage data and no
    /// btlStartWorld preference. It makes Start create the TutorialMenu prefab at its end.
    /// </summary>
    public static bool playBattleTutorial = false;

    /// <summary>
    /// Runs before Start: registers the instance, derives _stageMinLen and caches the background
    /// materials. It also resets the three WindowBase live flags so state from an earlier scene
    /// does not carry in.
    /// </summary>
    void Awake()
    {
        instanse = this;
        _endStart = false;

        // 두개의 구가 만나는 최소거리	
        float c = _chapterSkipX * 2 - _sphereSKip;
        // With _chapterSkipX at 280 and _sphereSKip at 100, c is 460 and d is 464.6, so
        // _stageMinLen = sqrt(464.6² − 460²) ≈ 65.2. That is the other leg of a right triangle
        // whose hypotenuse is 1% longer than c.
        float d = c * 1.01f;
        _stageMinLen = Mathf.Sqrt(d * d - c * c);

        // Reading .material gives each renderer its own material instance, so the texture offsets
        // Update writes do not change other users of the shared material.
        _matMapBg = _mapBg.GetComponent<Renderer>().material;
        _matMapBgGreen = _mapGreenBg.GetComponent<Renderer>().material;

        _userMy._myPoint = true;

        WindowBase._liveWindowPause = false;
        WindowBase._liveWindowReady = false;
        WindowBase._liveWindowBingo = false;
    }

    /// <summary>
    /// Stops whatever clip is loaded. bgmType keeps its value, so a later PlayBGM restarts the clip
    /// because isPlaying is then false.
    /// </summary>
    public void StopBGM()
    {
        GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// Resumes the clip already assigned without choosing between normal and battle music. Does
    /// nothing while Global._bgm is off.
    /// </summary>
    public void PlayBGM_setting()
    {
        if (Global._bgm == true)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Starts the looping menu clip unless music is off. Battle music takes priority while
    /// User._autoOpenBattleStageWindow is set. If the menu clip is already playing nothing
    /// restarts; otherwise any other clip is stopped and replaced.
    /// </summary>
    public void PlayBGM()
    {
		if(Global._bgm == true)
		{
            if (User._autoOpenBattleStageWindow == true)
            {                
                PlayBattleBGM();
                return;
            }

            if (GetComponent<AudioSource>().isPlaying == true && bgmType == BGMType.Normal)
            {
                return;
            }

            if (GetComponent<AudioSource>().isPlaying == true)
            {
                GetComponent<AudioSource>().Stop();
            }

            GetComponent<AudioSource>().clip = Global._instanse._audioMenuBGM;
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
            bgmType = BGMType.Normal;
        }
    }

    /// <summary>
    /// Switches to the looping battle clip returned by Global.GetAudioBattle(45). An already
    /// playing battle track is left running, and the clip is swapped only when one is returned.
    /// </summary>
    public void PlayBattleBGM()
    {
        if (Global._bgm == true)
        {
            if (GetComponent<AudioSource>().isPlaying == true && bgmType == BGMType.Battle)
            {
                return;
            }

            AudioClip audio = Global.GetAudioBattle(45);
            bgmType = BGMType.Battle;

            if (audio != null)
            {
                if (GetComponent<AudioSource>().isPlaying == true)
                {
                    GetComponent<AudioSource>().Stop();
                }

                GetComponent<AudioSource>().clip = audio;
                GetComponent<AudioSource>().loop = true;
                GetComponent<AudioSource>().Play();
            }        
        }
    }

    /// <summary>
    /// Start-up sequence. Each yield return null waits one frame, and the while loops poll until a
    /// flag or window changes. Data must be loaded before the profile is read, chapters must exist
    /// before the camera and friends are placed, and _endStart is set only after the popups, so
    /// buttons stay inactive until then.
    /// </summary>
    IEnumerator Start()
    {
        // The message badge shows the unread count from the user proto; a count of zero hides both
        // the label and its background.
        if (MonoSingleton<ManagerData>.Instance._protoUser.msgcnt == 0)
        {
            _textMsgCount.gameObject.SetActive(false);
            _spriteMsgCountBG.gameObject.SetActive(false);
        }
        else
        {
            _textMsgCount.text = MonoSingleton<ManagerData>.Instance._protoUser.msgcnt.ToString();
        }

        // Fades in from black only on the first visit of the session.
        if (_firstRunWorld == true)
        {
            CameraFade.StartAlphaFade(Color.black, true, 1f, 0.1f, null);
        }

        if (ManagerMenu.instance != null)
        {
            ManagerMenu.instance.ShowWing(false);
        }

        // 상단 그림자의 위치 , 크기 조정 
        _screenShadowUp.transform.localScale = new Vector3(720.0f * ManagerMenu.instance.transform.localScale.x, 180.0f * ManagerMenu.instance.transform.localScale.y, 1.0f);
        // The 720x180 quad is scaled by the menu's scale. The y offset of 90 is half the 180
        // height, taken below the anchor's y: an anchor y of 640 at scale 1 gives 550.
        _screenShadowUp.transform.localPosition = new Vector3(0.0f, (ManagerMenu.instance._anchorUp.transform.localPosition.y - 90.0f) * ManagerMenu.instance.transform.localScale.y , 0.0f);

        // Nothing below may read ManagerData until this load flag is set.
        while (ManagerData._dataSuccess == false)
        {
            yield return null;
        }

        yield return null;

        // 일일퀘스트
        ChapterMission.RefleshStageProg();

        // class 바(게이지) 설정
        int flowerClass = Global.GetClassByStar(MonoSingleton<ManagerData>.Instance._myProfile._flower);
		_textStarCount.text = "" + MonoSingleton<ManagerData>.Instance._myProfile._flower + "/" + Global.GetStarInClass(flowerClass);
		_gaugeClass.value = Global.GetClassGauge();		

		int imgIndex = flowerClass;	// 이미지는 무조건 0으로 시작 클래스는 1로 시작하니까

		// The class number is zero-padded to three digits, so class 3 loads World/Class/class003.
		Texture targetTexture = Resources.Load("World/Class/class" + string.Format("{0:D3}", imgIndex)) as Texture;
		_class.mainTexture = targetTexture;
		_class.MakePixelPerfect();

        // A cdn invt of 0 hides the invite button.
        if (ManagerCdn.instanse._cdnData.invt == 0)
        {
            _objInvite.gameObject.SetActive(false);
        }

        // sstage is the stage position plus one, plus one more when the frontier stage was just
        // cleared: stagePos 19 with User._clearStage gives 21. The battle thresholds bop1 and bop2
        // are compared against it.
        int sstage = MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 1;
        if (User._clearStage == true)
        {
            sstage = sstage + 1;
        }

        playBattleTutorial = false;

        // The battle button shows only online, for non-guests, when the cdn enables battle mode,
        // sstage is past bop1 and the proto's ani list is not empty.
        if (ManagerCdn.instanse._cdnData.IsBattleMod() == true && Global._online == true
            && Global._guestLogin == false && sstage > ManagerCdn.instanse._cdnData.bop1 && MonoSingleton<ManagerData>.Instance._protoUser.ani.Count > 0)
        {
            _btnBattle.gameObject.SetActive(true);

            // Past bop2, a positive isGachaDiscount shows an event badge. Only Japanese gets its
            // own texture; every other language uses the English one.
            if (ManagerCdn.instanse._cdnData.isGachaDiscount > 0 && sstage > ManagerCdn.instanse._cdnData.bop2)
            {
                _imgEventSummonAnimal.gameObject.SetActive(true);

                if (Global.systemLanguage == CurrLang.eJapan)
                {
                    _imgEventSummonAnimal.mainTexture = Resources.Load("Text/Jp/gachaeventicon") as Texture;
                }
                else
                {
                    _imgEventSummonAnimal.mainTexture = Resources.Load("Text/En/gachaeventicon") as Texture;
                }
            }

            // The wing badge appears when either cdn wing price (bwc or bwj) is below the price
            // held in Global. Its x depends only on the language, because both suE branches set
            // the same positions, and it becomes visible only past bop2.
            if (ManagerCdn.instanse._cdnData.bwc < Global._instanse.wingCherryPrice || ManagerCdn.instanse._cdnData.bwj < Global._instanse.wingJewelPrice)
            {
                if (Global.systemLanguage == CurrLang.eJapan)
                {
                    _imgEventWing.mainTexture = Resources.Load("Text/Jp/wingeventicon") as Texture;
                    _imgEventWing.MakePixelPerfect();
                }
                else
                {
                    _imgEventWing.mainTexture = Resources.Load("Text/En/wingeventicon") as Texture;
                    _imgEventWing.MakePixelPerfect();
                }
                if (ManagerCdn.instanse._cdnData.suE == 0)
                {
                    if (Global.systemLanguage == CurrLang.eJapan)
                    {
                        _imgEventWing.transform.localPosition = new Vector3(32.0f, 255.18f, 0f);
                    }
                    else
                    {
                        _imgEventWing.transform.localPosition = new Vector3(24.2f, 255.18f, 0f);
                    }
                }
                else
                {
                    if (Global.systemLanguage == CurrLang.eJapan)
                    {
                        _imgEventWing.transform.localPosition = new Vector3(32.0f, 255.18f, 0f);
                    }
                    else
                    {
                        _imgEventWing.transform.localPosition = new Vector3(24.2f, 255.18f, 0f);
                    }
                }
                
                if(sstage > ManagerCdn.instanse._cdnData.bop2)
                {
                    _imgEventWing.gameObject.SetActive(true);
                }                
            }

            // A bbe above 1 is shown as a percentage, so a bbe of 2 displays 200%.
            if (ManagerCdn.instanse._cdnData.bbe > 1 && sstage > ManagerCdn.instanse._cdnData.bop2)
            {
                _imgEventReward.gameObject.SetActive(true);
                _textEventReward.gameObject.SetActive(true);
                _textEventReward.text = (ManagerCdn.instanse._cdnData.bbe * 100).ToString() + "%";
            }

            // At or below bop2 the button stays visible but greyed: effect off, 40% grey tint,
            // devil hidden and lights at half alpha. Past bop2, with no battle stage data and no
            // saved btlStartWorld key, the tutorial is queued.
            if (sstage <= ManagerCdn.instanse._cdnData.bop2)
            {
                _btnBattle.effectColor = false;
                _btnBattleText.GetComponent<UIWidget>().color = new Color(0.4f, 0.4f, 0.4f);
                _btnBattleBody.color = new Color(0.4f, 0.4f, 0.4f);
                _btnBattleDevil.GetComponent<UIWidget>().color = Color.clear;
                _btnBattleLigth1.GetComponent<UIWidget>().color = new Color(1f, 1f, 1f, 0.5f);
                _btnBattleLigth2.GetComponent<UIWidget>().color = new Color(1f, 1f, 1f, 0.5f);
            }
            else if (MonoSingleton<ManagerData>.Instance._battleStageData.Count == 0 && PlayerPrefs.HasKey("btlStartWorld") == false)
            {
                playBattleTutorial = true;
            }
        }
        else
        {
            _btnBattle.gameObject.SetActive(false);
        }
		
        yield return null;

        // Queue 4000 is Unity's Overlay queue, after geometry (2000) and transparent (3000), so
        // the cloud layers draw over the map.
        _mapCloudBg.GetComponent<Renderer>().material.renderQueue = 4000;
        _mapCloudBgH.GetComponent<Renderer>().material.renderQueue = 4000;
        // The clouds are parented to the chapter at cdn index cho, so they move with that chapter
        // 70 units above its origin. The drag limit is set to that chapter's world y plus 0.3.
        _cloudBg.parent = _listChapter[ManagerCdn.instanse._cdnData.cho]._transform;
        Vector3 pp = _cloudBg.localPosition;
        pp.y = 70.0f;
        _cloudBg.localPosition = pp;

        _worldDrag.scrollMaxY = _listChapter[ManagerCdn.instanse._cdnData.cho]._transform.position.y + 0.3f;

        // 텍스트 설정
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            _textPath += "Jp/";
        }
        else if (Global.systemLanguage == CurrLang.eKorean)
        {
            _textPath += "Kr/"; 
        }
        else
        {
            _textPath += "En/";             
        }

        _btnOptionText.mainTexture = Resources.Load(_textPath + _btnOptionName) as Texture;
        _btnOptionText.MakePixelPerfect();
        _btnMessageText.mainTexture = Resources.Load(_textPath + _btnMessageName) as Texture;
        _btnMessageText.MakePixelPerfect();
        _btnRankText.mainTexture = Resources.Load(_textPath + _btnRankName) as Texture;
        _btnRankText.MakePixelPerfect();
        _btnInviteText.mainTexture = Resources.Load(_textPath + _btnInviteName) as Texture;
        _btnInviteText.MakePixelPerfect();
        if (_btnBattle.gameObject != null)
        {
            _btnBattleText.mainTexture = Resources.Load(_textPath + _btnBattleName) as Texture;
            _btnBattleText.MakePixelPerfect();
        }

        // With the stamp event off the event stage button is hidden. With it on, CoOpenEventStage
        // is tried from stage position 20 onward (position plus one after a fresh clear), and it
        // shows the button only if its image loads.
        if (MonoSingleton<ManagerData>.Instance.OnEventStamp() == true)
        {
            if (User._clearStage == true)
            {
                if (MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 1 >= 20)
                {
                    yield return StartCoroutine(CoOpenEventStage());
                }
            }
            else
            {
                if (MonoSingleton<ManagerData>.Instance._myProfile._stagePos >= 20)
                {
                    yield return StartCoroutine(CoOpenEventStage());
                }
            }
        }
        else
        {
            _btnEventStage.gameObject.SetActive(false);
        }
        yield return null;

        // 문 앞 스테이지를 한번이라도 깨본적이 있는지
        bool frontOfDoor = false;
            // frontOfDoor is true when the chapter mission at index _cIndex − 1 of the current
            // stage has state 0. The camera code below then steps back one stage.
            if ((int)MonoSingleton<ManagerData>.Instance._chapterMissionData[
                MonoSingleton<ManagerData>.Instance._myProfile._stageList[MonoSingleton<ManagerData>.Instance._myProfile._stagePos]._cIndex - 1]._state == 0)
            {
                frontOfDoor = true;
            }

        // 클리어한 챕터 구하기
        int clearChapterIndex = -1;
        // Finds the last chapter marked cleared, stopping at the first null slot. If none is
        // cleared the index stays −1, so chapter 0 is used below.
        for (int i = 0; i < instanse._listChapter.Length; i++)
        {
            if (instanse._listChapter[i] == null)
            {
                break;
            }
            if (instanse._listChapter[i]._clearChapter == true)
            {
                clearChapterIndex = i;
            }
        }

        // 맨 마지막 챕터를 이미 깬 상태라면 끝 문 기준으로 게임판 길이를 구하지 않는다.
        if (clearChapterIndex > -1 && User._clearChapter == true)
        {
            clearChapterIndex--;
        }

        // Example: with chapters 0 to 2 cleared and User._clearChapter false, clearChapterIndex is
        // 2 and chapter 3 sets the height; with _clearChapter true it drops to 1 and chapter 2 is
        // used.
        Transform t = instanse._listChapter[clearChapterIndex + 1]._transform;
        if (instanse._listChapter[clearChapterIndex + 1]._textureBody == null)
        {
            clearChapterHeight = t.localPosition.y + t.parent.localPosition.y;
        }
        else
        {
            clearChapterHeight = t.localPosition.y + t.parent.localPosition.y + instanse._listChapter[clearChapterIndex + 1]._textureBody.cachedTransform.localPosition.y;
        }

        // 초기에 월드맵에 왔을때는 보고있는 시각이 플레이할 스테이지다.

        int index = MonoSingleton<ManagerData>.Instance._myProfile._stagePos;

        float height = 0.0f;
        // 도달스테이지가 아니라 이미 끝문칸까지 도달했는지
        if (User._clearChapter == true)
        {
            // The height averages the stage's full height with the height of its two parents,
            // which gives the parents' y plus half the stage's own offset. Parents at 1000 and 200
            // with a stage at 60 give (1260 + 1200) / 2 = 1230.
            index--;
            t = instanse._listStage[index]._transform;
            height = t.parent.parent.transform.localPosition.y + t.parent.transform.localPosition.y + t.localPosition.y;
            height += t.parent.parent.transform.localPosition.y + t.parent.transform.localPosition.y;
            height /= 2.0f;
        }
        else
        {
            // 이미 도달스테이지를 클리어했다면 다음 스테이지를 보여준다.
            if (User._clearStage == true)
            {
                index++;
            }
            else
            {
                // 문앞스테이지를 깨본적이 없다면 문앞 스테이지를 보여준다.
                if (frontOfDoor == true)
                {
                    index--;
                }
            }
            t = null;
            // When the chosen stage slot is empty, the previous stage's transform is used instead.
            if (instanse._listStage[index] == null)
            {
                t = instanse._listStage[index - 1]._transform;
            }
            else
            {
                t = instanse._listStage[index]._transform;
            }
            height = t.parent.parent.transform.localPosition.y + t.parent.transform.localPosition.y + t.localPosition.y;
            height += t.parent.parent.transform.localPosition.y + t.parent.transform.localPosition.y;
            height /= 2.0f;

            //초기에 선택한 스테이지랑 다르면 원래 보고있던 카메라의 위치로 
            if (_selectStage > 0)
            {
                // Coming back from a stage other than the frontier one (stagePos + 1) restores
                // beforePlayHeight, so the map reopens where the player was looking.
                if (_selectStage != (MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 1))
                {
                    height = beforePlayHeight;
                }
            }
        }

        // A height of 0 or less leaves the camera at its scene position.
        if (height > 0.0f)
        {
            _cameraTransform.localPosition = Vector3.up * height;
        }

        // 첫 로그인시 인트로 처리
        if (Global._firstLogin == true && _firstRunWorld == true)
        {
            GameObject loadObj = Resources.Load("Prefab/UserIntro") as GameObject;
            Instantiate(loadObj);

            while (UserIntro.instance != null)
            {
                yield return null;
            }

            while(WindowChapter.instance == null)
            {
                yield return null;
            }

            while (WindowChapter.instance != null)
            {
                yield return null;
            }   
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            PlayBGM();
        }

        // Places friend markers with one UserFriend per stage: the first friend on a stage creates
        // it, and later ones are appended to its _dataList. Positions above Global.maxStage are
        // clamped to it, and this changes the stored profile.
        List<UserProfile> friendsProfile = MonoSingleton<ManagerData>.Instance._friendsProfile;
        for(int i = 0; i < friendsProfile.Count; i++)
        {
            UserProfile user = friendsProfile[i];

            if (user._stagePos > Global.maxStage)
            {
                user._stagePos = Global.maxStage;
            }

            if (_listStage[user._stagePos]._userFriend == null)
            {
                GameObject obj =NGUITools.AddChild(_listStage[user._stagePos].gameObject , _objUserFriend);
                _listStage[user._stagePos]._userFriend = obj.GetComponent<UserFriend>();
                // 관리자용 마루코와 샤인찬을 위해서 처리
                _listStage[user._stagePos].HaveUser(false);
                _listStage[user._stagePos]._userFriend._stage = _listStage[user._stagePos];

                // Marker height depends on the friend's place relative to the player. A friend
                // behind is lifted by _stagePlantPos for that stage's star count, or by entry 0
                // without info. A friend on the same stage is offset to (23, 23), and one ahead
                // sits at the stage origin.
                if (MonoSingleton<ManagerData>.Instance._myProfile._stagePos > user._stagePos)
                {
                    if (_listStage[user._stagePos].info != null)
                    {
                        _listStage[user._stagePos]._userFriend._transform.localPosition = Vector3.up * _stagePlantPos[_listStage[user._stagePos].info._star];
                    }
                    else
                    {
                        _listStage[user._stagePos]._userFriend._transform.localPosition = Vector3.up * _stagePlantPos[0];
                    }
                }
                else
                {
                    // 나와 같은 스테이지에 있다면 지정된 위치에서
                    if (MonoSingleton<ManagerData>.Instance._myProfile._stagePos == user._stagePos)
                    {
                        _listStage[user._stagePos]._userFriend._transform.localPosition = new Vector3(23f, 23f, 0f);
                    }
                    else
                    {
                        _listStage[user._stagePos]._userFriend._transform.localPosition = Vector3.zero;
                    }
                }
                _listStage[user._stagePos]._userFriend._dataList.Add(user);
            }
            else
            {
                _listStage[user._stagePos]._userFriend._dataList.Add(user);
            }
        }

        yield return null;

        // Signals that stages and friends are placed; OnDestroy resets it.
        _endWorldStart = true;

        // 챕터 월드맵 출동시간을 벌기 위한 딜레이
        for (int i = 0; i < Global.maxChapter; i++)
        {
            yield return null;
        }

        RefleshBtnItemPack();
        RefleshBtnLimitTimeItemPack();
        RefleshMissionStampEvent();
        RefleshBtnMissionStamp(true);
        RefleshBtnFlowerEvent();
        RefleshFlowerUpEvent();
        RefleshFindFriendEvent();
        RefreshWebEvent();
        
        // Called once here so chapters far from the camera are hidden before the first popup.
        // Update only takes over culling after _endStart is set.
        ChapterAutoShowHide();

        // 공지다이얼로그
        if (Global._online == true)
        {
            // The start notice shows on the first visit of a session (not on first login) while
            // chapter mission 2 is not open. A saved WindowNoticeStart time that still has time
            // left suppresses it.
            if (Global._firstLogin == false && _firstRunWorld == true && Global._gameNotice == true && MonoSingleton<ManagerData>.Instance._chapterMissionData[2]._state != ChapterState.eOpen)
            {
                if (PlayerPrefs.HasKey("WindowNoticeStart") == true && Global.LeftTime(PlayerPrefs.GetInt("WindowNoticeStart")) > 0)
                {
                    // 무시
                }
                else
                {
                    if (WindowNoticeStart._instance == null)
                    {
                        ManagerMenu.instance.OpenWindow("WindowNoticeStart", false, false);
                    }

                    while (WindowNoticeStart._instance != null)
                    {
                        yield return null;
                    }
                }
            }

            // Server notices are shown in sorted order, one window at a time. A notice is skipped
            // when its os targets another platform (1 is iPhone, 2 is Android, any other value
            // all). It is also skipped when csh is set and differs from 1 + the language value
            // (csh 0 means every language), or when a PlayerPrefs entry named by na still has time
            // left.
            if(Global._firstLogin == false && _firstRunWorld == true && Global._gameNotice == true && MonoSingleton<ManagerData>.Instance._protoUser.notice != null)
            {
                MonoSingleton<ManagerData>.Instance._protoUser.notice.Sort(noticeComparer);

                for (int a = 0; a < MonoSingleton<ManagerData>.Instance._protoUser.notice.Count; a++)
                {
                    CdnNotice notice = MonoSingleton<ManagerData>.Instance._protoUser.notice[a];

                    // 플랫폼 체크
                    if (notice.os == 1)
                    {
                        if (Application.platform != RuntimePlatform.IPhonePlayer)
                        {
                            continue;
                        }

                    }
                    else if (notice.os == 2)
                    {
                        if (Application.platform != RuntimePlatform.Android)
                        {
                            continue;
                        }
                    }

                    if (MonoSingleton<ManagerData>.Instance._protoUser.notice[a].csh > 0)
                    {
                        if (MonoSingleton<ManagerData>.Instance._protoUser.notice[a].csh != 1 + (int)Global.systemLanguage)
                        {
                            continue;
                        }
                    }

                    if (PlayerPrefs.HasKey(notice.na) == true && Global.LeftTime(PlayerPrefs.GetInt(notice.na)) > 0)
                    {
                        continue;
                    }



                    if (WindowNotice._instance == null)
                    {
                        ManagerMenu.instance.OpenWindow("WindowNotice", false, false);
                    }

                    // Relies on OpenWindow creating WindowNotice._instance before it returns, so
                    // the notice data is set before the window's next frame.
                    WindowNotice._instance._data = notice;

                    while (WindowNotice._instance != null)
                    {
                        yield return null;
                    }
                }
            }
        }

        // 장난감 요청    
        if (Global.LeftTime(ManagerCdn.instanse._cdnData.tot) > 0 && Global._online == true && Global._guestLogin == false && CheckRequestToy() == true)
        {
            yield return null;

            // Waits until ManagerCommand can take a command. The payload is a comma-prefixed field
            // list.
            while (ManagerCommand.instanse.CanCommand() == false)
            {
                yield return null;
            }

            yield return null;
            string data = string.Empty;
            data += ","; data += "1";   // ind   
            ManagerCommand.instanse.AddCommend("setToy.php", data, CommandDelegate_Toy, 0.5f);

            _receiveToy = false;
            // CommandDelegate_Toy opens a message box, and ButtonReceiveToy sets this flag when
            // the box is closed. If the request fails, CommandDelegate_Toy sets the flag itself.
            while (_receiveToy == false)
            {
                yield return null;
            }

            // CommandDelegate_Toy unlocks input in this case so its popup can be clicked; input is
            // locked again here once the popup has closed.
            if (User._clearStage == true)
            {
                UICamera.LockInput();
            }
        }

        //포춘
        if(Global._firstLogin == false && _firstRunWorld == true && MonoSingleton<ManagerData>.Instance._protoUser.CheckFortuneCookieEvent() == true && Global._guestLogin == false && Global._online == true)
        {
            if (WindowAttendanceCheck._instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowAttendanceCheck");
            }
            yield return new WaitForSeconds(0.5f);


            while (WindowAttendanceCheck._instance != null)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.5f);


            while (WindowAttendanceResult._instance)
            {
                yield return null;
            }
        }

        //클로버친구 패스티켓 이벤트
        if(Global._firstLogin == false && _firstRunWorld == true && MonoSingleton<ManagerData>.Instance._protoUser.cntWeeklyDays > 0 && Global._guestLogin == false && Global._online == true)
        {
            WindowMessage message = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
            message._textureName = "timeclovergift";
            message._message = Global._instanse.GetString(EString.eMessageBox_GetLimitTimeItemFreeClover).Replace("[0]", MonoSingleton<ManagerData>.Instance._protoUser.cntWeeklyDays.ToString());

            while(WindowMessage.instance != null)
            {
                yield return null;
            }
        }

        // 랭킹
        if (Global._firstLogin == false && _firstRunWorld == true && Global._online == true && Global._guestLogin == false)
        {
            if (WindowRank.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowRank", false, false, null);
            }

            while (WindowRank.instance != null)
            {
                yield return null;
            }
        }

        // From here the button handlers that test _endStart respond, and Update starts saving
        // beforePlayHeight and culling chapters.
        SetMsgCount();
        _endStart = true;

        // 배틀모드 튜토리얼이 필요한지 체크
        if (playBattleTutorial == true)
        {
            while (User._playStart == true)
            {
                yield return null;
            }
            
            GameObject loadObj = Resources.Load("Prefab/TutorialMenu") as GameObject;
            Instantiate(loadObj);
        }

        // 특별 시즌 이벤트가 있는지 체크
        if (MonoSingleton<ManagerData>.Instance.IsFlagEvent() == true)
        {
            MonoSingleton<FlagEventManager>.Instance.ShowFlagButton();
        }

        // 깃발 모으기 이벤트
        if (MonoSingleton<ManagerData>.Instance.IsItemBoxEvent() == true)
        {
            MonoSingleton<ItemBoxManager>.Instance.ShowItemBoxButton();
        }

		// 수집 이벤트
		if(MonoSingleton<ManagerData>.Instance.IsBingoEvent() == true && MonoSingleton<ManagerData>.Instance.CheckBingoEventTime() == true)
		{
			MonoSingleton<ManagerBingo>.Instance.ShowBingoButton();
		}

        // 밸류 팩 이벤트
        if (MonoSingleton<ManagerData>.Instance.IsValuePackEvent() == true)
        {
            // valuePackButtonObj must be set in the inspector. GetValuePackButton returns null
            // until this runs.
            valuePackButtonObj.gameObject.SetActive(true);
            valuePackButton = valuePackButtonObj.GetComponent<ValuePackButton>();
        }

        // 야채 스테이지
        if (Global._online == true && Global._guestLogin == false && 
            MonoSingleton<ManagerData>.Instance.IsOnVegetableStage() == true && 
            MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 1 > ManagerCdn.instanse._cdnData.bop2)
        {
            MonoSingleton<VegetableStageManager>.Instance.CreateButton();
        }
    }

    ValuePackButton valuePackButton = null;

    public ValuePackButton GetValuePackButton()
    {
        return valuePackButton;
    }

    /// <summary>
    /// Clears the session flags so the next world scene skips the first-visit popups and waits for
    /// friend placement again. Selection fields are left for the next scene to read.
    /// </summary>
    void OnDestroy()
    {
        _firstRunWorld = false;
        _emptyExStageData = false;

        _endWorldStart = false;
    }

    public void Show(int in_stage)
    {
        _stageIndex = in_stage;
    }

    private Material _matMapBg = null;
    private Material _matMapBgGreen = null;
    private float _stageMinLen;
    private int _stageIndex;

    /// <summary>
    /// A successful reply stores the server's friend count and marks the check done; any other
    /// result changes nothing.
    /// </summary>
    private void CommandDelegate_ShinChanFriendEventCheck(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_ShinChanFriendEventCheck protocol = JsonReader.Deserialize<Protocol_ShinChanFriendEventCheck>(in_data);
            _shinChanFriendCount = protocol.friendCnt;

            _checkShinChanFriend = true;
        }

    }    

    // 캔디 스위치 장난감
    private void CommandDelegate_Toy(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_ToyList protocol = JsonReader.Deserialize<Protocol_ToyList>(in_data);

            int oldToyCount = MonoSingleton<ManagerData>.Instance._toyData.Count;
            // _toyData is cleared and refilled, so the server list replaces the local toy state
            // completely.
            MonoSingleton<ManagerData>.Instance._toyData.Clear();

            for (int i = 0; i < protocol.data.Count; i++)
            {
                ToyInfo toyInfo = new ToyInfo();
                toyInfo.ind = protocol.data[i].ind;
                toyInfo.level = protocol.data[i].lev;
                toyInfo.va1 = protocol.data[i].va1;
                toyInfo.va2 = protocol.data[i].va2;

                MonoSingleton<ManagerData>.Instance._toyData.Add(toyInfo);
            }
            int nowToyCount = MonoSingleton<ManagerData>.Instance._toyData.Count;

            // Input may be locked after returning from a cleared stage; it is unlocked here so the
            // popup's buttons respond.
            if (User._clearStage == true)
            {
                UICamera.UnlockInput();
            }

            WindowMessage window = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
            window._textureName = "Decoget";
            window.receiveObj = this.gameObject;
            window.functionYes = "ButtonReceiveToy";
            window.functionNo = "ButtonReceiveToy";
            window.functionClose = "ButtonReceiveToy";

            if (oldToyCount == nowToyCount)
            {
                window._message = Global._instanse.GetString(EString.eLabel_EventDecoUpgrade);
            }
            else
            {
                window._message = Global._instanse.GetString(EString.eLabel_EventDecoGet);
            }

            // The window panel starts at the base render queue with sorting order 0, and the
            // particle material gets queue 4500, so the particle draws above the window.
            window.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
            window.GetComponent<UIPanel>().sortingOrder = 0;

            Global.AudioPlay(Global._instanse._audioCallClearStage);
            // The particle is kept in _particle so ButtonReceiveToy can destroy it.
            _particle = Instantiate(ManagerMenu.instance._objParticle) as GameObject;
            _particle.transform.GetChild(0).gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 4500;
        }
        else
        {
            if (User._clearStage == true)
            {
                UICamera.UnlockInput();
            }
            // On failure the flag is set directly, so the waiting loop in Start ends without a
            // popup.
            _receiveToy = true;
        }
    }

    private bool _checkShinChanFriend;

    private bool _receiveToy;
    private GameObject _particle = null;

    /// <summary>
    /// WindowMessage calls this through the name strings set in functionYes, functionNo and
    /// functionClose, so renaming it breaks those callbacks. It ends the wait in Start and removes
    /// the particle.
    /// </summary>
    void ButtonReceiveToy()
    {
        _receiveToy = true;
        Destroy(_particle.gameObject);
    }

    // 장난감 요청
    bool CheckRequestToy()
    {
        int index = 0;
        int level = 0;

        if (MonoSingleton<ManagerData>.Instance._myProfile._flower >= Global._toyCollectCount[2])
        {
            index = 1;
            level = 3;
        }
        else if (MonoSingleton<ManagerData>.Instance._myProfile._flower >= Global._toyCollectCount[1])
        {
            index = 1;
            level = 2;
        }
        else if (MonoSingleton<ManagerData>.Instance._myProfile._flower >= Global._toyCollectCount[0])
        {
            index = 1;
            level = 1;
        }
        else
        {
            return false;
        }

        for (int i = 0; i < MonoSingleton<ManagerData>.Instance._toyData.Count; i++)
        {
            if (MonoSingleton<ManagerData>.Instance._toyData[i].ind == index && MonoSingleton<ManagerData>.Instance._toyData[i].level == level)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Selects a normal stage only when it is at or before the frontier and its chapter mission is
    /// open. It clears the extra and battle selections so CoOpenStage resolves a plain stage, and a
    /// locked stage plays the duck sound.
    /// </summary>
    public void SelectStage(int in_index)
    {
        if (in_index <= MonoSingleton<ManagerData>.Instance._myProfile._stagePos && 
            MonoSingleton<ManagerData>.Instance._chapterMissionData[_listStage[in_index]._chapterIndex]._state == ChapterState.eOpen)
        {
            _selectStage = _listStage[in_index]._stageIndex;
            _selectStageEx = -1;
            _selectStageExLocal = -1;
            _selectBattleStage = -1;
            _selectChapter = _listStage[in_index]._chapterIndex;

            _listStage[in_index].SelectStage();
        }
        else
        {
            Global.AudioPlay(Global._instanse._audioDuck);
        }
    }

    /// <summary>
    /// Assumes the stage already has a friend marker and forwards the tap to it.
    /// </summary>
    public void SelectStageUser(int in_index)
    {
        _listStage[in_index]._userFriend.SelectUser();
    }

    /// <summary>
    /// Selects an extra stage by list position. It checks only the base stage index against the
    /// frontier, not the chapter state.
    /// </summary>
    public void SelectStageEx(int in_index)
    {
        if (_listStageEx[in_index]._stageIndex <= MonoSingleton<ManagerData>.Instance._myProfile._stagePos)
        {
            _selectStage = _listStageEx[in_index]._stageIndex;
            _selectStageExLocal = in_index;
            _selectStageEx = _listStageEx[in_index]._stageExIndex;
            _selectChapter = _listStageEx[in_index]._chapterIndex;

            _listStageEx[in_index].SelectStage();
        }
        else
        {
            Global.AudioPlay(Global._instanse._audioDuck);
        }
    }

    /// <summary>
    /// Finds the extra stage that matches both the base stage and the extra index. With no match,
    /// the selection is unchanged and no sound plays.
    /// </summary>
    public void SelectStageEx(int inIndex, int inEx)
    {
        for (int i = 0, iLen = _listStageEx.Count; i < iLen; i++)
        {
            if (_listStageEx[i]._stageIndex == inIndex && _listStageEx[i]._stageExIndex == inEx)
            {
                _selectStage = _listStageEx[i]._stageIndex;
                _selectStageExLocal = i;
                _selectStageEx = _listStageEx[i]._stageExIndex;
                _selectChapter = _listStageEx[i]._chapterIndex;

                _listStageEx[i].SelectStage();

                break;
            }
        }
    }

    /// <summary>
    /// The flower event button shows only online, with the event running and not yet completed.
    /// </summary>
    private void RefleshBtnFlowerEvent()
    {
        if (Global._online == true)
        {
            if (MonoSingleton<ManagerData>.Instance.IsFlowerEvent() == true && MonoSingleton<ManagerData>.Instance.CompleteFlowerEvent() == false)
            {
                EnableBtnFlowerEvent(true);
            }
            else
            {
                EnableBtnFlowerEvent(false);
            }
        }
        else
        {
            EnableBtnFlowerEvent(false);
        }
    }

    /// <summary>
    /// The button sits higher (y 409) when the event stage button is active or a bingo event is
    /// running, and at y 247.26 otherwise. The title texture is replaced only for English,
    /// Japanese, Taiwan and Thai; other languages keep the scene's texture.
    /// </summary>
    private void EnableBtnFlowerEvent(bool in_enable)
    {
        _objBtnFlowerEvent.gameObject.SetActive(in_enable);

        if (_btnEventStage.activeSelf == true ||
            (MonoSingleton<ManagerData>.Instance.IsBingoEvent() == true && MonoSingleton<ManagerData>.Instance.CheckBingoEventTime() == true))
        {
            _objBtnFlowerEvent.transform.localPosition = new Vector3(280.5f, 409.0f, 0.0f);
        }
        else
        {
            _objBtnFlowerEvent.transform.localPosition = new Vector3(280.5f, 247.26f, 0.0f);
        }

        if (in_enable == true)
        {
            if (Global.systemLanguage == CurrLang.eEnglish)
            {
                _imgFlowerEventTitle.mainTexture = Resources.Load("Event/FlowerEvent/En/flowerevent_icontext") as Texture;
                _imgFlowerEventTitle.MakePixelPerfect();
            }
            else if (Global.systemLanguage == CurrLang.eJapan)
            {
                _imgFlowerEventTitle.mainTexture = Resources.Load("Event/FlowerEvent/Jp/flowerevent_icontext") as Texture;
                _imgFlowerEventTitle.MakePixelPerfect();
            }
            else if (Global.systemLanguage == CurrLang.eTaiwan)
            {
                _imgFlowerEventTitle.mainTexture = Resources.Load("Event/FlowerEvent/Ta/flowerevent_icontext") as Texture;
                _imgFlowerEventTitle.MakePixelPerfect();
            }
            else if (Global.systemLanguage == CurrLang.eThailand)
            { 
				_imgFlowerEventTitle.mainTexture = Resources.Load("Event/FlowerEvent/Th/flowerevent_icontext") as Texture;
                _imgFlowerEventTitle.MakePixelPerfect();
            }  

            // 플라워에벤트 진행현황 체크
            SetFlowerEventState();
        }
    }

    public void ScrollWorld(float in_height)
    {
        StartCoroutine(CoScrollWorld(in_height));
    }

    /// <summary>
    /// Eases the camera from its current y to in_height over about one second of Global._deltaTime,
    /// using Sin(timer * Global.PI90) as the blend. The timer is clamped at 1, so the last frame
    /// uses that exact value.
    /// </summary>
    IEnumerator CoScrollWorld(float in_height)
    {
        float timer = 0.0f;
        float height = _cameraTransform.localPosition.y;
        while (timer < 1.0f)
        {
            timer += Global._deltaTime;
            if (timer > 1.0f)
            {
                timer = 1.0f;
            }

            _cameraTransform.localPosition = Vector3.up * Mathf.Lerp(height, in_height, Mathf.Sin(timer * Global.PI90));

            yield return null;
        }
    }

    /// <summary>
    /// Loads the icon and title from the CDN by stepping each image loader by hand; the loader's
    /// last Current is its result. A null result leaves the current texture in place, and the
    /// completion marker follows isCompleteMissionStamp &gt; 0. Only the Jp folder is used, which
    /// matches RefleshBtnMissionStamp showing the button for Japanese players only.
    /// </summary>
    IEnumerator CoGetMissionStampImage()
    {
        string path = Global.cdnAddress + "/etcImage/MissionStamp/Jp/";

        string missionStampIconName = "stampmission_icon";
        string missionStampTitleName = "stampmission_title";

        IEnumerator missionStampIcon = PhotoHelp.WWW_LoadImage(path + missionStampIconName, false);
        while (missionStampIcon.MoveNext())
        {
            yield return missionStampIcon.Current;
        }

        IEnumerator missionStampTitle = PhotoHelp.WWW_LoadImage(path + missionStampTitleName, false);
        while (missionStampTitle.MoveNext())
        {
            yield return missionStampTitle.Current;
        }

        if (missionStampIcon.Current != null)
        {
            _imgMissionStampBG.mainTexture = missionStampIcon.Current as Texture;
            _imgMissionStampBG.MakePixelPerfect();
            yield return null;
        }

        if (missionStampTitle.Current != null)
        {
            _imgMissionStampTitle.mainTexture = missionStampTitle.Current as Texture;
            _imgMissionStampTitle.MakePixelPerfect();
            yield return null;
        }

        if (MonoSingleton<ManagerData>.Instance._protoUser.isCompleteMissionStamp > 0)
        {
            _imgMissionStampComplete.gameObject.SetActive(true);
        }
        else
        {
            _imgMissionStampComplete.gameObject.SetActive(false);
        }

        yield return null;
    }

    IEnumerator CoOpenEventStage()
    {
        // The file name is the number of event stages held, zero-padded: 4 entries give
        // eventstage/004_button. The button is switched on only if that image loads.
        string path = Global.cdnAddress + "/eventstage/" + string.Format("{0:D3}", MonoSingleton<ManagerData>.Instance._eventStageData.Count) + "_button";
        IEnumerator e = PhotoHelp.WWW_LoadImage(path);
        while (e.MoveNext()) { yield return e.Current; }

        if (e.Current != null)
        {
            _btnEventStage.gameObject.SetActive(true);

            _btnEventStageText.mainTexture = e.Current as Texture;
            _btnEventStageText.MakePixelPerfect();

            if (Global.systemLanguage == CurrLang.eJapan)
            {
                _btnEventStageText02.mainTexture = Resources.Load("Text/Jp/BT_text_event") as Texture;
            }
            else
            {
                _btnEventStageText02.mainTexture = Resources.Load("Text/En/BT_text_event") as Texture;
            }

            _textureEventBtnEffect.mainTexture = Resources.Load("UI/eventstagebutton_back1") as Texture;
            _textureEventBtnEffect.MakePixelPerfect();
        }

        yield return null;
    }

    #region EventBtnMember

    public UITexture _imgItemPack = null;
    public UILabel _textItemPackLimitTime = null;

    public GameObject _objBtnLimitTimeItemPack = null;
    public UITexture _imgLimitTimeItemPack = null;
    public UILabel _textLimitItemPackLimitTime = null;

    public GameObject _objBtnMissionStamp = null;
    public UITexture _imgMissionStampBG = null;
    public UITexture _imgMissionStampTitle = null;
    public UISprite _imgMissionStampComplete = null;

    public GameObject _objBtnFlowerUpEvent = null;
    public UISprite _imgFlowerUpEventReward = null;
    public UILabel _textFlowerUpEventRewardCount = null;
    public UILabel _textFlowerUpEventStage = null;
    public UITexture _imgFlowerUpEventTitle = null;

    public GameObject _objBtnFlowerEvent = null;
    public UITexture _imgFlowerEventIcon = null;
    public UITexture _imgFlowerEventTitle = null;
    public UISprite _imgFlowerEventComplete = null;

    #endregion //EventBtnMember

    #region EventResource

    public GameObject _objBtnItemPack = null;
    /// <summary>
    /// Filled by CoBtnItemPack, CoBtnLimitTimeItemPack, CoFlowerEvent and CoBtnMissionStamp before
    /// each opens its window. A field holds null when its image gave up after its retries.
    /// </summary>
    public System.Object itemPackBG = null;
    public System.Object itemPackBonus = null;
    public System.Object itemPackGem = null;
    public System.Object itemPackPrice = null;
    public System.Object itemPackText01 = null;
    public System.Object itemPAckText02 = null;
    public System.Object itemPackTitle = null;
    public System.Object flowerMainBG = null;
    public System.Object flowerTitle = null;
    public System.Object flowerMissionTitle01 = null;
    public System.Object flowerMissionTitle02 = null;
    public System.Object flowerMissionTitle03 = null;
    public System.Object limitTimeItemPackBG = null;
    public System.Object limitTimeItemPackPrice = null;
    public System.Object limitTimeItemPackTitle = null;
    public System.Object limitTimeItemPackMsg01 = null;
    public System.Object limitTimeItemPackMsg02 = null;
    public System.Object limitTimeItemPackCloverItemMsg = null;
    public System.Object MissionStampBG;

    /// <summary>
    /// Pack type 1 picks the itempack1 art and any other type the itempack2 art. Japanese and any
    /// language not listed use the _ja image.
    /// </summary>
    private void SetBtnItemPackImg()
    {
        int itemPackType = GetItemPackType();

        if (itemPackType == 1)
        {
            string targetImageName = "itempack1_icon_ja";

            if (Global.systemLanguage == CurrLang.eEnglish)
            {
                targetImageName = "itempack1_icon_en";
            }
            else if (Global.systemLanguage == CurrLang.eTaiwan)
            {
                targetImageName = "itempack1_icon_ta";
            }
            else if (Global.systemLanguage == CurrLang.eThailand)
            {
                targetImageName = "itempack1_icon_th";
            }

            _imgItemPack.mainTexture = Resources.Load("Event/ItemPack/button/" + targetImageName) as Texture;
            _imgItemPack.MakePixelPerfect();
        }
        else
        {
            string targetImageName = "itempack2_icon_ja";

            if (Global.systemLanguage == CurrLang.eEnglish)
            {
                targetImageName = "itempack2_icon_en";
            }
            else if (Global.systemLanguage == CurrLang.eTaiwan)
            {
                targetImageName = "itempack2_icon_ta";
            }
            else if (Global.systemLanguage == CurrLang.eThailand)
            {
                targetImageName = "itempack2_icon_th";
            }

            _imgItemPack.mainTexture = Resources.Load("Event/ItemPack/button/" + targetImageName) as Texture;
            _imgItemPack.MakePixelPerfect();
        }
    }

    #endregion //EventResource

    #region BtnItemPack

    /// <summary>
    /// Guards are the click debounce, an open item-pack period and online play. InitClickTime runs
    /// before the period and online checks, so a rejected tap still starts the debounce.
    /// </summary>
    void BtnItemPack()
    {
        if (Global.CanClickButton() == false)
        {
            return;
        }

        Global.InitClickTime();

        if (MonoSingleton<ManagerData>.Instance.CheckItemPackTime() == false)
        {
            return;
        }

        if (Global._online == false)
        {
            return;
        }

        StartCoroutine(CoBtnItemPack());
    }

    void BtnLimitTimeItemPack()
    {
        if (Global.CanClickButton() == false)
        {
            return;
        }

        Global.InitClickTime();

        if (MonoSingleton<ManagerData>.Instance.CheckLimitTimeItemPackTime() == false)
        {
            return;
        }

        if (Global._online == false)
        {
            return;
        }

        StartCoroutine(CoBtnLimitTimeItemPack());
    }

    /// <summary>
    /// Fetches the limited pack art before opening its window. The background is retried until it
    /// loads. Each text image is tried up to 31 times (count &gt; 30) and then stored as null, with
    /// count reset after each image. The network indicator added first is removed only after the
    /// window is requested.
    /// </summary>
    IEnumerator CoBtnLimitTimeItemPack()
    {
        NetworkBony.AddNetworkBony(0.0f);
        int count = 0;
        int type = 0;
        // type is 0 here, so the folder is etcImage/LimitTimeItemPack/0/. The language folder is
        // added after the background, and a language other than the four listed adds none.
        string path = Global.cdnAddress + "etcImage/LimitTimeItemPack/" + type + "/";

        while (true)
        {
            IEnumerator bg = PhotoHelp.WWW_LoadImage(path + "itempack5_BG");
            while (bg.MoveNext()) { yield return bg.Current; }

            if (bg.Current != null)
            {
                limitTimeItemPackBG = bg.Current;
                break;
            }
            yield return null;
        }

        if (Global.systemLanguage == CurrLang.eJapan)
        {
            path += "jp/";
        }
        else if (Global.systemLanguage == CurrLang.eEnglish)
        {
            path += "en/";
        }
        else if (Global.systemLanguage == CurrLang.eTaiwan)
        {
            path += "ta/";
        }
        else if (Global.systemLanguage == CurrLang.eThailand)
        {
            path += "th/";
        }

        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "itempack5_title");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null || count > 30)
            {
                limitTimeItemPackTitle = e.Current;
                count = 0;
                break;
            }
            yield return null;
        }

        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "itempack5_price");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null || count > 30)
            {
                limitTimeItemPackPrice = e.Current;
                count = 0;
                break;
            }
            yield return null;
        }

        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "itempack5_30min");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null || count > 30)
            {
                limitTimeItemPackCloverItemMsg = e.Current;
                count = 0;
                break;
            }
            yield return null;
        }

        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "itempack5_text1");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null || count > 30)
            {
                limitTimeItemPackMsg01 = e.Current;
                count = 0;
                break;
            }
            yield return null;
        }

        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "itempack5_text2");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null || count > 30)
            {
                limitTimeItemPackMsg02 = e.Current;
                count = 0;
                break;
            }
            yield return null;
        }

        if (WindowLimitTimeItemPack.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowLimitTimeItemPack");
        }

        NetworkBony.RemoveNetworkBony();

        yield return null;
    }

    /// <summary>
    /// Same pattern for the regular pack, but the folder also holds the pack type: Japanese with
    /// packtype 2 gives etcImage/ItemPack/jp/2/. The background, text2 and title are retried until
    /// they load. Bonus is tried once and keeps its old value on failure, while gem, price and
    /// text1 give up after 31 tries.
    /// </summary>
    IEnumerator CoBtnItemPack()
    {
        NetworkBony.AddNetworkBony(0.0f);
        int count = 0;
        string path = Global.cdnAddress + "etcImage/ItemPack/";

        while (true)
        {
            IEnumerator bg = PhotoHelp.WWW_LoadImage(path + "itempackBG");
            while (bg.MoveNext()) { yield return bg.Current; }

            if (bg.Current != null)
            {
                itemPackBG = bg.Current;
                break;
            }
            yield return null;
        }
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            path += "jp/";
        }
        else if (Global.systemLanguage == CurrLang.eEnglish)
        {
            path += "en/";
        }
        else if (Global.systemLanguage == CurrLang.eTaiwan)
        {
            path += "ta/";
        }
        else if (Global.systemLanguage == CurrLang.eThailand)
        {
            path += "th/";
        }

        int itemPackType = GetItemPackType();
        path += itemPackType + "/";

        {
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "itempack_bonus");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null)
            {
                itemPackBonus = e.Current;
            }
        } yield return null;

        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "itempack_gem");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null || count > 30)
            {
                itemPackGem = e.Current;
                break;
            }
            yield return null;
        }

        count = 0;
        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "itempack_price");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null || count > 30)
            {
                itemPackPrice = e.Current;
                break;
            }
            yield return null;
        }
        count = 0;
        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "itempack_text1");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null || count > 30)
            {
                itemPackText01 = e.Current;
                break;
            }
            yield return null;
        }
        count = 0;
        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "itempack_text2");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null)
            {
                itemPAckText02 = e.Current;
                break;
            }
            yield return null;
        }
        count = 0;
        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "itempack_title");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null)
            {
                itemPackTitle = e.Current;
                break;
            }

            yield return null;
        }

        NetworkBony.RemoveNetworkBony();

        if (WindowItemPack.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowItemPack");
        }
            
        yield return null;
    }

    /// <summary>
    /// The three getters below pass a ManagerData end time through GetTimeDataText.
    /// </summary>
    public string GetItemPackLimitTimeData()
    {
        int limitTime = MonoSingleton<ManagerData>.Instance.GetItemPackLimitTime();

        return GetTimeDataText(limitTime);
    }

    public string GetLimitTimeItemPackLimitTimeData()
    {
        int limitTime = MonoSingleton<ManagerData>.Instance.GetLimitTimeItemPackLimitTime();

        return GetTimeDataText(limitTime);
    }

    public string GetMissionStampTimeData()
    {
        int limitTime = MonoSingleton<ManagerData>.Instance.GetMissionStampLimitTime();

        return GetTimeDataText(limitTime);
    }

    /// <summary>
    /// Formats the seconds left until in_limitEventTime as HH:MM:SS, with hours not wrapped at 24.
    /// Example: 3725 seconds left gives 01:02:05, 90000 gives 25:00:00, and a past time is clamped
    /// to 00:00:00.
    /// </summary>
    public string GetTimeDataText(int in_limitEventTime)
    {
        int limitEventTime = Global.LeftTime(in_limitEventTime);

        if (limitEventTime < 0)
        {
            limitEventTime = 0;
        }

        string limitTimeText = string.Empty;

        limitTimeText += string.Format("{0:D2}", limitEventTime / 3600) + ":";
        limitTimeText += string.Format("{0:D2}", (limitEventTime / 60) % 60) + ":";
        limitTimeText += string.Format("{0:D2}", limitEventTime % 60);

        return limitTimeText;
    }

    private void RefleshItemPackLimitTimeData()
    {
        _textItemPackLimitTime.text = GetItemPackLimitTimeData();
    }

    private void RefleshLimitTimeItemPackTimeData()
    {
        _textLimitItemPackLimitTime.text = GetLimitTimeItemPackLimitTimeData();
    }

    #endregion //BtnItemPack


    #region SetMissionStampTimeData

    [SerializeField]
    private UITexture imgLimitTimeItemBox;

    [SerializeField]
    private UILabel textLimitTimeItemBoxLimitTime;

    #endregion //SetMissionStampTimeData

    /// <summary>
    /// Runs every frame: countdown labels, background scroll, green background placement, button
    /// animations, chapter culling and mission-stamp button state.
    /// </summary>
    void Update()
    {
        // The countdown labels are rewritten only while they are visible.
        if (_textItemPackLimitTime.cachedGameObject.activeSelf == true)
        {
            RefleshItemPackLimitTimeData();
        }

        if (_textLimitItemPackLimitTime.cachedGameObject.activeSelf == true)
        {
            RefleshLimitTimeItemPackTimeData();
        }

        // The timer advances at twice Global._deltaTime and is clamped to 0 to 1, so from 0 it
        // reaches the curve's end in half a second; _positionRatio holds the curve value at that
        // point.
        _positionRatioTimer += Global._deltaTime * 2.0f;
        _positionRatioTimer = Mathf.Clamp(_positionRatioTimer, 0.0f, 1.0f);
        _positionRatio = _curveReposition.Evaluate(_positionRatioTimer);

        // The map background's texture offset moves in proportion to the camera's height, so the
        // background scrolls with the camera.
        _matMapBg.mainTextureOffset = Vector3.up * _cameraTransform.localPosition.y * 0.0054500f;

        // The height is saved only after start-up, so the placement Start computes is not
        // overwritten before it finishes.
        if(_endStart)
        {
            beforePlayHeight = _cameraTransform.localPosition.y;
        }

        // While the camera is more than 640 units below clearChapterHeight, the green texture
        // scrolls with the camera movement added up in those frames, and its transform is held at
        // y 634.6345 or above. Closer in, it is placed at camera y − clearChapterHeight downward:
        // with clearChapterHeight 2000 and camera 1500 it sits at y 500.
        float dist = clearChapterHeight - _cameraTransform.localPosition.y;
        if (dist > 640.0f)
        {
            float dif = _cameraTransform.localPosition.y - moveCameraPos;
            moveCameraPos = _cameraTransform.localPosition.y;
            moveCameraLen += dif;
            _matMapBgGreen.mainTextureOffset = Vector3.up * moveCameraLen * 0.0054500f;

            if (_greenBg.localPosition.y < 634.6345f)
            {
                _greenBg.localPosition = new Vector3(0, 634.6345f, 0);
            }
        }
        else
        {
            _greenBg.localPosition = Vector3.down * (_cameraTransform.localPosition.y - clearChapterHeight);
        }

        // 배틀복불복 관련 모션        
        if (_btnBattle.gameObject.active == true)
        {
            _btnBattleDevil.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.time * 1f) * 30.0f);
            float scalea = Mathf.Sin(Time.time * 6f) * 0.1f;
            _btnBattleDevil.localScale = new Vector3(1f + scalea, 1f - scalea, 1f);

            _btnBattleLigth1.Rotate(0f, 0f, Global._deltaTime * 80f);
            _btnBattleLigth2.Rotate(0f, 0f, Global._deltaTime * 50f);
        }

        // 특수 이벤트 관련 모션
        if (_objBtnFlowerEvent.gameObject.active == true)
        {
            _imgFlowerEventIcon.cachedTransform.localPosition 
                = new Vector3(-6f, -22f + Mathf.Abs(Mathf.Sin(Time.time * 4f) * 10.0f), 0f);

            float b = Mathf.Cos(Time.time * 8f) * 0.05f;
            _imgFlowerEventIcon.cachedTransform.localScale = new Vector3(1f + b, 1f - b, 1f);
        }

        // 미션스탬프 이벤트 관련 모션
        if (_objBtnMissionStamp.gameObject.active == true)
        {
            float missionStampScale = Mathf.Sin(Time.time * 8f) * 0.05f;
            _imgMissionStampBG.cachedTransform.localScale = new Vector3(1f + missionStampScale, 1f - missionStampScale, 1f);
        }

        // 챕터 열기닫기
        if (_endStart)
        {
            ChapterAutoShowHide();
        }

        // 미션 스탬프 이벤트
        if (MonoSingleton<ManagerData>.Instance.IsMissionStampOn() == true)
        {
            // Passes false so the per-frame call only toggles visibility and does not start the
            // image download again.
            RefleshBtnMissionStamp(false);
        }
    }

    /// <summary>
    /// Hides chapters far from the camera and shows them again when near, with a 50-unit gap
    /// between hide and show distances so a chapter near the limit does not flip every frame.
    /// Chapters above the camera use y + 100 with limits of 1550 and 1500, the rest 750 and 700.
    /// Example: a chapter at y 2000 with the camera at 400 gives 1700, so it is hidden. The scan
    /// stops at the first null chapter or the first one whose startWorkEnd is false, and later
    /// chapters keep their state.
    /// </summary>
    void ChapterAutoShowHide()
    {
        foreach (ChapterItem chapter in _listChapter)
        {
            if (chapter == null)
            {
                return;
            }

            if (chapter.startWorkEnd == false)
            {
                return;
            }

            if (chapter._transform.localPosition.y > _cameraTransform.localPosition.y)
            {
                float height = Mathf.Abs((chapter._transform.localPosition.y + 100f) - _cameraTransform.localPosition.y);
                if (height > 1550.0f && chapter.gameObject.activeSelf == true)
                {
                    chapter.gameObject.SetActive(false);
                }
                if (height < 1500.0f && chapter.gameObject.activeSelf == false)
                {
                    chapter.gameObject.SetActive(true);
                }
            }
            else
            {
                float height = Mathf.Abs(chapter._transform.localPosition.y - _cameraTransform.localPosition.y);
                if (height > 750.0f && chapter.gameObject.activeSelf == true)
                {
                    chapter.gameObject.SetActive(false);
                }
                if (height < 700.0f && chapter.gameObject.activeSelf == false)
                {
                    chapter.gameObject.SetActive(true);
                }
            }
        }
    }

    #region Button Click Func

    /// <summary>
    /// Opens the race window once data is loaded, outside the first visit after first login, and
    /// only when CheckOffineMessage returns false. _fromRaceStage is passed to the window.
    /// </summary>
    void BtnRace()
    {
        if (ManagerData._dataSuccess == false)
        {
            return;
        }

        if (Global._firstLogin == true && _firstRunWorld == true)
        {
            return;
        }

        if (ManagerMenu.CheckOffineMessage())
            return;

        if (WindowRacing.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowRacing", true, _fromRaceStage);
        }
    }

    /// <summary>
    /// The ranking window needs start-up finished and a non-guest; guests get the guest-login
    /// message instead. An open battle stage window blocks it.
    /// </summary>
    void BtnRank()
    {
        if (ManagerData._dataSuccess == false || _endStart == false)
        {
            return;
        }

        if (Global._firstLogin == true && _firstRunWorld == true)
        {
            return;
        }

        if (ManagerMenu.CheckOffineMessage())
            return;

        if (Global.CanClickButton() == false)
        {
            return;
        }

        Global.InitClickTime();
        if (Global._guestLogin == true)
        {
            ManagerMenu.MessageGuestLogin();
        }
        else
        {
            if (WindowBattleStage._instance != null)
            {
                return;
            }

            if (WindowRank.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowRank", false, false, null);
            }
        }
    }

    /// <summary>
    /// The invite button uses the same guards as the other menu buttons and is also blocked while
    /// the ready, battle stage or stamp window is open. Guests get the guest-login message.
    /// </summary>
    void BtnInvite()
    {
        if (ManagerData._dataSuccess == false || _endStart == false)
        {
            return;
        }

        if (Global._firstLogin == true && _firstRunWorld == true)
        {
            return;
        }

        if (ManagerMenu.CheckOffineMessage())
            return;

        if (WindowReady.instance != null)
        {
            return;
        }

        if (WindowBattleStage._instance != null)
        {
            return;
        }

        if (WindowStamp._instance != null)
        {
            return;
        }

        if (Global.CanClickButton() == false)
        {
            return;
        }

        Global.InitClickTime();


        if (Global._guestLogin == true)
        {
            ManagerMenu.MessageGuestLogin();
        }
        else
        {
            if (WindowFriendInvite.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowFriendInvite", false, false, null);
            }
        }
    }

    /// <summary>
    /// Class info has no CheckOffineMessage guard, unlike the other menu buttons.
    /// </summary>
    void BtnClass()
    {
        if (ManagerData._dataSuccess == false || _endStart == false)
        {
            return;
        }

        if (Global._firstLogin == true && _firstRunWorld == true)
        {
            return;
        }

        if (WindowReady.instance != null)
        {
            return;
        }

        if (WindowBattleStage._instance != null)
        {
            return;
        }

        if (WindowStamp._instance != null)
        {
            return;
        }

        if (Global.CanClickButton() == false)
        {
            return;
        }

        Global.InitClickTime();

        if (WindowClassInfo._instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowClassInfo", false, false, null);
        }
    }

    void BtnMessage()
    {
        if (ManagerData._dataSuccess == false || _endStart == false)
        {
            return;
        }

        if (Global._firstLogin == true && _firstRunWorld == true)
        {
            return;
        }

        if (ManagerMenu.CheckOffineMessage())
            return;

        if (WindowReady.instance != null)
        {
            return;
        }

        if (WindowBattleStage._instance != null)
        {
            return;
        }

        if (WindowStamp._instance != null)
        {
            return;
        }

        if (Global.CanClickButton() == false)
        {
            return;
        }

        Global.InitClickTime();
        if (WindowMessageBox.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowMessageBox", false, false, null);
        }
    }

    void BtnOption()
    {
        if (ManagerData._dataSuccess == false || _endStart == false)
        {
            return;
        }

        if (Global._firstLogin == true && _firstRunWorld == true)
        {
            return;
        }

        if (ManagerMenu.CheckOffineMessage())
            return;

        if (WindowReady.instance != null)
        {
            return;
        }

        if (WindowBattleStage._instance != null)
        {
            return;
        }

        if (WindowStamp._instance != null)
        {
            return;
        }

        if (Global.CanClickButton() == false)
        {
            return;
        }

        Global.InitClickTime();
        if (WindowOption.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowOption");
        }
    }

    /// <summary>
    /// The stamp window needs stages loaded (StageItem.endStageLoad) and opens only online.
    /// _stampIndex is set to the last event stage on every accepted tap, even when no window opens.
    /// </summary>
    void BtnStamp()
    {
        if (ManagerData._dataSuccess == false || _endStart == false)
        {
            return;
        }

        if (Global._firstLogin == true && _firstRunWorld == true)
        {
            return;
        }

        if (ManagerMenu.CheckOffineMessage())
            return;

        if (WindowReady.instance != null)
        {
            return;
        }

        if (WindowBattleStage._instance != null)
        {
            return;
        }

        if (StageItem.endStageLoad == false)
        {
            return;
        }

        if (Global.CanClickButton() == false)
        {
            return;
        }

        Global.InitClickTime();
        if (WindowStamp._instance == null && Global._online == true)
        {
            ManagerMenu.instance.OpenWindow("WindowStamp");
        }
        WindowStamp._stampIndex = MonoSingleton<ManagerData>.Instance._eventStageData.Count - 1;
    }

    /// <summary>
    /// Shows the badge with the unread count when it is above zero and hides it otherwise. Start
    /// calls it at its end, and so does the RefleshMsgCount reply.
    /// </summary>
    public void SetMsgCount()
    {
        if (MonoSingleton<ManagerData>.Instance._protoUser.msgcnt > 0)
        {
            _textMsgCount.gameObject.SetActiveRecursively(true);
            _spriteMsgCountBG.gameObject.SetActiveRecursively(true);
            _textMsgCount.text = MonoSingleton<ManagerData>.Instance._protoUser.msgcnt.ToString();
        }
        else
        {
            _textMsgCount.gameObject.SetActiveRecursively(false);
            _spriteMsgCountBG.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Requests the gift list and sets msgcnt to the number of entries returned. A failed request
    /// leaves the badge as it was.
    /// </summary>
    public void RefleshMsgCount()
    {
        string sendMsg = string.Empty;
        ManagerCommand.instanse.AddCommend("getListGifts.php", sendMsg, CommandDelegate_RefleshMsgCount, 0.0f);
    }

    private void CommandDelegate_RefleshMsgCount(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_GetMsg protocol = JsonReader.Deserialize<Protocol_GetMsg>(in_data);
            MonoSingleton<ManagerData>.Instance._protoUser.msgcnt = protocol.data.Count;
            SetMsgCount();
        }
    }

    /// <summary>
    /// Opens the same toy popup as CommandDelegate_Toy, with the get text, and unlocks input first
    /// so it can be clicked.
    /// </summary>
    void CreateWindowMsgBox()
    {
        UICamera.UnlockInput();
        _particle = Instantiate(ManagerMenu.instance._objParticle) as GameObject;
        _particle.transform.GetChild(0).gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 4500;
        WindowMessage windowMessage = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
        windowMessage._textureName = "Decoget";
        windowMessage._message = Global._instanse.GetString(EString.eLabel_EventDecoGet);
        windowMessage.receiveObj = gameObject;
        windowMessage.functionYes = "ButtonReceiveToy";
        windowMessage.functionNo = "ButtonReceiveToy";
        windowMessage.functionClose = "ButtonReceiveToy";
        windowMessage.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        windowMessage.GetComponent<UIPanel>().sortingOrder = 0;

        Global.AudioPlay(Global._instanse._audioCallClearStage);
    }

    void CreateParticle()
    {
        _particle = Instantiate(ManagerMenu.instance._objParticle) as GameObject;
        _particle.transform.GetChild(0).gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 4500;
    }

    void Test()
    {
        CreateParticle();
        CreateWindowMsgBox();
    }

    /// <summary>
    /// Battle entry is also blocked while a stage play is starting or stages are still loading.
    /// Before bop2 it shows the lock message, filling both the full-width and half-width [0]
    /// placeholders with bop2. It tests the plain _stagePos with &lt;, matching Start's stagePos +
    /// 1 &gt; bop2: with bop2 at 30, stagePos 29 is locked and 30 opens.
    /// </summary>
    void BtnBattle()
    {
        if (ManagerData._dataSuccess == false || _endStart == false)
        {
            return;
        }

        if (Global._firstLogin == true && _firstRunWorld == true)
        {
            return;
        }

        if (User._playStart == true)
        {
            return;
        }

        if (ManagerMenu.CheckOffineMessage())
            return;

        if (Global.CanClickButton() == false)
        {
            return;
        }

        Global.InitClickTime();

        if (StageItem.endStageLoad == false)
        {
            return;
        }

        int sstage = MonoSingleton<ManagerData>.Instance._myProfile._stagePos;
        if (sstage < ManagerCdn.instanse._cdnData.bop2)
        {
            if (WindowMessage.instance == null)
            {
                WindowMessage window = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
                window._textureName = "wingbig";
                string msg = Global._instanse.GetString(EString.Mode_Lock);
                msg = msg.Replace("［0］", "" + ManagerCdn.instanse._cdnData.bop2);  // 전각괄호
                msg = msg.Replace("[0]", "" + ManagerCdn.instanse._cdnData.bop2);  // 반각괄호
                window._message = msg;
            }

            return;
        }

		// Clears the normal, event and extra selections so the battle window works from a clean
		// selection.
		_selectStage = -1;
		_selectStageEventStage = -1;
		_selectStageEx = -1;

		if (WindowBattleStage._instance == null  && WindowReady.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowBattleStage", true);
		}
	}

	/// <summary>
	/// The network indicator is added here and removed by CoFlowerEvent after its images load.
	/// </summary>
	void BtnFlowerEvent()
    {
        if (Global.CanClickButton() == false)
        {
            return;
        }

        Global.InitClickTime();

        if (ManagerData._dataSuccess == false || _endStart == false)
        {
            return;
        }
        NetworkBony.AddNetworkBony(0.0f);

        StartCoroutine(CoFlowerEvent());
    }

    /// <summary>
    /// The background is retried until it loads, and each of the four title images gives up after
    /// 31 tries and is stored as null. Only English, Japanese, Taiwan and Thai add a language
    /// folder.
    /// </summary>
    IEnumerator CoFlowerEvent()
    {
        string path = Global.cdnAddress + "etcImage/FlowerEvent/";

        int count = 0;

        while (true)
        {
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "flowerevent_image");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null)
            {
                flowerMainBG = e.Current;
                break;
            }
            yield return null;
        }

        if (Global.systemLanguage == CurrLang.eEnglish)
        {
            path += "En/";
        }
        else if (Global.systemLanguage == CurrLang.eJapan)
        {
            path += "Jp/";
        }
        else if (Global.systemLanguage == CurrLang.eTaiwan)
        {
            path += "Ta/";
        }
        else if (Global.systemLanguage == CurrLang.eThailand)
        {
            path += "Th/";
        }

        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "flowerevent_title");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null || count > 30)
            {
                flowerTitle = e.Current;
                break;
            }
            yield return null;
        }

        count = 0;
        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "flowerevent1_title");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null || count > 30)
            {
                flowerMissionTitle01 = e.Current;
                break;
            }
            yield return null;
        }

        count = 0;
        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "flowerevent2_title");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null || count > 30)
            {
                flowerMissionTitle02 = e.Current;
                break;
            }
            yield return null;
        }

        count = 0;
        while (true)
        {
            count++;
            IEnumerator e = PhotoHelp.WWW_LoadImage(path + "flowerevent3_title");
            while (e.MoveNext()) { yield return e.Current; }

            if (e.Current != null || count > 30)
            {
                flowerMissionTitle03 = e.Current;
                break;
            }
            yield return null;
        }

        NetworkBony.RemoveNetworkBony();

        if (WindowFlowerEvent.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowFlowerEvent");
        }

        yield return null;
    }

    /// <summary>
    /// The completion marker shows when any of the three flower event rewards can be collected.
    /// </summary>
    public void SetFlowerEventState()
    {
        if (MonoSingleton<ManagerData>.Instance.CanGetFlowerEventCloverItem() == true ||
            MonoSingleton<ManagerData>.Instance.CanGetFlowerEventCherryItem() == true ||
            MonoSingleton<ManagerData>.Instance.CanGetFlowerEventGemItem() == true)
        {
            _imgFlowerEventComplete.gameObject.SetActive(true);
        }
        else
        {
            _imgFlowerEventComplete.gameObject.SetActive(false);
        }
    }

    #region setButton

    /// <summary>
    /// Requests mission stamp info from the server. The reply starts CoBtnMissionStamp, which loads
    /// the background and opens the window.
    /// </summary>
    void BtnMissionStamp()
    {
        if (Global.CanClickButton() == false)
        {
            return;
        }

        Global.InitClickTime();

        if (MonoSingleton<ManagerData>.Instance.IsMissionStampOn() == false)
        {
            return;
        }

        string data = string.Empty;
        data += ","; data += "0";
        ManagerCommand.instanse.AddCommend("getMissionStampInfo.php", data, CommandDelegate_GetMissionStampData, 0.5f);
    }

    void BtnUpFlowerEvent()
    {
        if (Global.CanClickButton() == false)
        {
            return;
        }

        Global.InitClickTime();

        // stageNo is 1-based and _listStage is indexed from 0, hence the −1.
        OpenStage(MonoSingleton<ManagerData>.Instance._upFlowerEventData.stageNo - 1);
    }

    void OpenStage(int in_index)
    {
        StartCoroutine(CoOpenStage(in_index));
    }

    /// <summary>
    /// Uses the same entry checks as SelectStage, then scrolls the camera 30% of the way from the
    /// selected chapter to the next and starts the download and ready flow. Example: chapter y 0,
    /// next chapter 1000 and parent 500 give a height of 800. A failed check does nothing and plays
    /// no sound, and the indicator added here is removed at the end of CoOpenStage().
    /// </summary>
    IEnumerator CoOpenStage(int in_index)
    {
        if (in_index <= MonoSingleton<ManagerData>.Instance._myProfile._stagePos &&
            MonoSingleton<ManagerData>.Instance._chapterMissionData[_listStage[in_index]._chapterIndex]._state == ChapterState.eOpen)
        {
            NetworkBony.AddNetworkBony(0.0f);

            _selectStage = _listStage[in_index]._stageIndex;
            _selectStageEx = -1;
            _selectStageExLocal = -1;
            _selectBattleStage = -1;
            _selectChapter = _listStage[in_index]._chapterIndex;

            Transform t1 = instanse._listChapter[_selectChapter]._transform;
            Transform t2 = instanse._listChapter[_selectChapter + 1]._transform;
            float height = t1.localPosition.y + (t2.localPosition.y - t1.localPosition.y) * 0.3f + t1.parent.transform.localPosition.y;

            IEnumerator e = CoScrollWorld(height);
            while (e.MoveNext()) { yield return e.Current; }

            StartCoroutine(CoOpenStage());
        }

        yield return null;
    }

    /// <summary>
    /// Sets the camera's world position to the origin, not its local position.
    /// </summary>
    public void InitCameraPos()
    {
        _cameraTransform.position = Vector3.zero;
    }

    /// <summary>
    /// Passes the target value, user value and sticker id from the reply to the window coroutine; a
    /// failed reply is ignored.
    /// </summary>
    private void CommandDelegate_GetMissionStampData(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_MissionStamp protocol = JsonReader.Deserialize<Protocol_MissionStamp>(in_data);
            StartCoroutine(CoBtnMissionStamp(protocol.stickerEventTargetValue, protocol.stickerEventUserValue, protocol.stickerId));
        }
    }

    private void CommandDelegate_GetMissionStampEventData(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_MissionStampEvent protocol = JsonReader.Deserialize<Protocol_MissionStampEvent>(in_data);
        }
    }

    /// <summary>
    /// The background is retried until it loads. Relies on OpenWindow making
    /// WindowMissionStamp.instance available before SetMissionStampData is called on it.
    /// </summary>
    IEnumerator CoBtnMissionStamp(int targetValue, int userValue, string stickerID)
    {
        NetworkBony.AddNetworkBony(0.0f);
        string path = Global.cdnAddress + "etcImage/MissionStamp/Jp/";

        while (true)
        {
            IEnumerator bg = PhotoHelp.WWW_LoadImage(path + "stampmissionBG");
            while (bg.MoveNext()) { yield return bg.Current; }

            if (bg.Current != null)
            {
                MissionStampBG = bg.Current;
                break;
            }
            yield return null;
        }

        if (WindowMissionStamp.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowMissionStamp");
            WindowMissionStamp.instance.SetMissionStampData(userValue, targetValue, stickerID, MonoSingleton<ManagerData>.Instance._protoUser.isCompleteMissionStamp);
        }

        NetworkBony.RemoveNetworkBony();

        yield return null;
    }

    /// <summary>
    /// Builds a built-in resource path with capitalised folders; English and any language not
    /// listed use En.
    /// </summary>
    void SetBtnLimitTimeItemPackImg()
    {
        string path = "Event/LimitItemEvent/0/";

        if (Global.systemLanguage == CurrLang.eJapan)
        {
            path += "Jp/";
        }
        else if (Global.systemLanguage == CurrLang.eTaiwan)
        {
            path += "Ta/";
        }
        else if (Global.systemLanguage == CurrLang.eThailand)
        {
            path += "Th/";
        }
        else
        {
            path += "En/";
        }

        path += "itempack5_icon";

        _imgLimitTimeItemPack.mainTexture = Resources.Load(path) as Texture;
        _imgLimitTimeItemPack.MakePixelPerfect();
    }

    void SetBtnMissionStampImg()
    {
        StartCoroutine(CoGetMissionStampImage());
    }

    #endregion //setButton

    #region get

    public int GetItemPackType()
    {
        return MonoSingleton<ManagerData>.Instance._protoUser.packtype;
    }

    #endregion //get

    #region Reflesh

    public void RefleshBtnItemPack()
    {
        if (Global._online == true)
        {
            if (MonoSingleton<ManagerData>.Instance.CheckItemPackTime() == true)
            {
                _objBtnItemPack.gameObject.SetActive(true);
                SetBtnItemPackImg();
            }
            else
            {
                _objBtnItemPack.gameObject.SetActive(false);
            }
        }
        else
        {
            _objBtnItemPack.gameObject.SetActive(false);
        }
    }

    public void RefleshBtnLimitTimeItemPack()
    {
        if (Global._online == true && Global._guestLogin == false)
        {
            if (MonoSingleton<ManagerData>.Instance.CheckLimitTimeItemPackTime() == true)
            {
                _objBtnLimitTimeItemPack.gameObject.SetActive(true);
                SetBtnLimitTimeItemPackImg();

                if (MonoSingleton<ManagerData>.Instance.CheckItemPackTime() == true)
                {
                    _objBtnLimitTimeItemPack.transform.localPosition = new Vector3(_objBtnLimitTimeItemPack.transform.localPosition.x, -300.0f, 0.0f);
                }
                else
                {
                    _objBtnLimitTimeItemPack.transform.localPosition = new Vector3(_objBtnLimitTimeItemPack.transform.localPosition.x, -150.0f, 0.0f);
                }
            }
            else
            {
                _objBtnLimitTimeItemPack.gameObject.SetActive(false);
            }
        }
        else
        {
            _objBtnLimitTimeItemPack.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Gives the lower-case language folder; English and any other language map to en/.
    /// </summary>
    private string GetLanguagePath()
    {
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            return "jp/";
        }
        else if (Global.systemLanguage == CurrLang.eTaiwan)
        {
            return "ta/";
        }
        else if (Global.systemLanguage == CurrLang.eThailand)
        {
            return "th/";
        }
        else
        {
            return "en/";
        }
    }

	/// <summary>
	/// The mission stamp button is for Japanese online non-guest players only. in_refleshImage
	/// decides whether the textures are downloaded again: Start passes true, Update passes false.
	/// </summary>
	public void RefleshBtnMissionStamp(bool in_refleshImage)
	{
		if (Global._online == true && Global._guestLogin == false&& Global.systemLanguage == CurrLang.eJapan)
		{
			if (MonoSingleton<ManagerData>.Instance.IsMissionStampOn() == true)
			{
				_objBtnMissionStamp.gameObject.SetActive(true);
				if (in_refleshImage == true)
				{
					SetBtnMissionStampImg();
				}
			}
			else
			{
				_objBtnMissionStamp.gameObject.SetActive(false);
			}
		}
		else
		{
			_objBtnMissionStamp.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The event is switched on only for Japanese online non-guests, and only when
	/// ManagerMissionStamp reports it running; otherwise it is forced off.
	/// </summary>
	public void RefleshMissionStampEvent()
    {
        if (ManagerMissionStamp.instance != null)
        {
            if (Global.systemLanguage == CurrLang.eJapan && Global._online == true && Global._guestLogin == false)
            {
                ManagerMissionStamp.instance.OnMissionStamp(ManagerMissionStamp.instance.IsMissionStampEventOn());
            }
            else
            {
                ManagerMissionStamp.instance.OnMissionStamp(false);
            }
        }
    }

    public void RefreshWebEvent()
    {
        if(MonoSingleton<ManagerData>.Instance.IsWebEvent() == true)
        {
            MonoSingleton<ManagerWebEvent>.Instance.CreateButton();
        }
    }

    /// <summary>
    /// Friend-search markers appear for Japanese players online when GetFindFriendsIndex returns 1
    /// and fewer than the maximum have been found this session.
    /// </summary>
    public void RefleshFindFriendEvent()
    {
        if (Global._online == true)
        {
            if (MonoSingleton<ManagerData>.Instance.GetFindFriendsIndex() > 0 &&
                MonoSingleton<ManagerData>.Instance.GetFindFriendsIndex() == 1 &&
                Global.systemLanguage == CurrLang.eJapan && _findFriendCount < FIND_FRIEND_EVENT_MAX_COUNT)
            {
                ResetFriendFindUI();
            }
        }
    }

    /// <summary>
    /// For a running, uncleared flower-up event, this highlights the target stage and fills the
    /// button with the reward sprite, count and stage number. It picks a language title and moves
    /// the button lower (y −333) when the mission stamp event also shows, or to y −155.2 otherwise.
    /// </summary>
    public void RefleshFlowerUpEvent()
    {
        if (MonoSingleton<ManagerData>.Instance.IsUpFlowerEventOn() == true && MonoSingleton<ManagerData>.Instance.IsUpFlowerEventClear() == false)
        {
            // Stops at the first stage whose _stageIndex matches the event stage.
            for (int i = 0; i < _listStage.Length; i++)
            {
                if (_listStage[i]._stageIndex == MonoSingleton<ManagerData>.Instance.GetUpFlowerEventStageNo())
                {
                    _listStage[i].UpFlowerEventEffect();
                    break;
                }
            }

            _objBtnFlowerUpEvent.gameObject.SetActive(true);
            _imgFlowerUpEventReward.spriteName = MonoSingleton<ManagerData>.Instance._upFlowerEventData.GetRewardTypeName();
            _imgFlowerUpEventReward.MakePixelPerfect();
            _imgFlowerUpEventReward.transform.localScale = Vector3.one * 0.7f;
            _textFlowerUpEventRewardCount.text = MonoSingleton<ManagerData>.Instance._upFlowerEventData.rCount.ToString();
            _textFlowerUpEventStage.text = MonoSingleton<ManagerData>.Instance._upFlowerEventData.stageNo.ToString();
            
            if (Global.systemLanguage == CurrLang.eJapan)
            {
                _imgFlowerUpEventTitle.mainTexture = Resources.Load("Event/DiaFlowerEvent/floweruptext_ja") as Texture;
            }
            else if (Global.systemLanguage == CurrLang.eTaiwan)
            {
                _imgFlowerUpEventTitle.mainTexture = Resources.Load("Event/DiaFlowerEvent/floweruptext_ta") as Texture;
            }
            else if (Global.systemLanguage == CurrLang.eThailand)
            {
                _imgFlowerUpEventTitle.mainTexture = Resources.Load("Event/DiaFlowerEvent/floweruptext_th") as Texture;
            }
            else
            {
                _imgFlowerUpEventTitle.mainTexture = Resources.Load("Event/DiaFlowerEvent/floweruptext_en") as Texture;
            }
            _imgFlowerUpEventTitle.MakePixelPerfect();

            if (ManagerMissionStamp.instance != null && Global.systemLanguage == CurrLang.eJapan && ManagerMissionStamp.instance.IsMissionStampEventOn() == true)
            {
                _objBtnFlowerUpEvent.transform.localPosition = new Vector3(279.0f, -333f, 0.0f);
            }
            else
            {
                _objBtnFlowerUpEvent.transform.localPosition = new Vector3(279.0f, -155.2f, 0.0f);
            }
        }
        else
        {
            _objBtnFlowerUpEvent.gameObject.SetActive(false);
        }
    }

    #endregion //Reflesh

    #region Flag Event

    /// <summary>
    /// Same conditions Start uses to show the battle button, plus the bop2 unlock; IsOpenBattleMode
    /// checks only the bop2 part.
    /// </summary>
    public bool CanPlayBattleMode()
    {
        int sstage = MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 1;

        if (ManagerCdn.instanse._cdnData.IsBattleMod() == true && Global._online == true
            && Global._guestLogin == false && sstage > ManagerCdn.instanse._cdnData.bop1
            && MonoSingleton<ManagerData>.Instance._protoUser.ani.Count > 0 && sstage > ManagerCdn.instanse._cdnData.bop2)
        {
            return true;
        }

        return false;
    }

	public bool IsOpenBattleMode()
	{
		return MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 1 > ManagerCdn.instanse._cdnData.bop2;
	}

    #endregion //Flag Event

    #region Find Friend Event

    /// <summary>
    /// Deletes friendType_ keys set to 1 for enum values 0 to 2, so a new session's search starts
    /// with no types excluded.
    /// </summary>
    private void ResetFindFriendCachedData()
    {
        for (int i = 0; i < FIND_FRIEND_EVENT_MAX_COUNT; i++)
        {
            if (PlayerPrefs.GetInt(friendTypeCached + (FindFriendType)i) == 1)
            {
                PlayerPrefs.DeleteKey(friendTypeCached + (FindFriendType)i);
            }
        }
    }

    private bool IsFindFriendType(FindFriendType type)
    {
        if (PlayerPrefs.GetInt(friendTypeCached + type) == 1)
        {
            return true;
        }

        return false;
    }

    private bool IsSetFriendWorldMap(FindFriendType type)
    {
        if (PlayerPrefs.GetInt(setFriendTypeCached + type) == 1)
        {
            return true;
        }

        return false;
    }

    private void SetFriendWorldMap(FindFriendType type)
    {
        PlayerPrefs.SetInt(setFriendTypeCached + type, 1);
    }

    private void RemoveAllSetFriendData()
    {
        for (int i = 0; i < FIND_FRIEND_EVENT_MAX_COUNT; i++)
        {
            if (IsSetFriendWorldMap((FindFriendType)i) == true)
            {
                PlayerPrefs.DeleteKey(setFriendTypeCached + (FindFriendType)i);
            }
        }
    }

    /// <summary>
    /// Chooses which friend-search markers to show, up to FIND_FRIEND_EVENT_MAX_COUNT minus those
    /// already found. It walks chapters from the one before the open chapter back to 0. In each
    /// chapter that is cleared or playable and whose mission state is not 0, it takes events whose
    /// type is neither found nor already taken in this pass. Taken types are marked with
    /// setFriendType_ so a type in several chapters is taken once, and those marks are cleared at
    /// the end.
    /// </summary>
    public void ResetFriendFindUI()
    {
        if (_findFriendCount >= FIND_FRIEND_EVENT_MAX_COUNT)
        {
            return;
        }

        // Found markers are cleared only at the start of a session (count 0), so types found
        // earlier in the session stay excluded.
        if (_findFriendCount == 0)
        {
            ResetFindFriendCachedData();
        }

        int openChapter = ManagerData.GetChapterByStage(MonoSingleton<ManagerData>.Instance._myProfile._stagePos);

        List<FindFriendEvent> listTemp = new List<FindFriendEvent>();

        for (int i = openChapter - 1; i >= 0; i--)
        {
            if (_listChapter[i]._eventFindFriendList.Count > 0)
            {
                if (_listChapter[i]._clearChapter == true
                    || _listChapter[i]._enablePlay == true)
                {
                    if ((int)MonoSingleton<ManagerData>.Instance._chapterMissionData[i]._state != 0)
                    {
                        for (int j = 0; j < _listChapter[i]._eventFindFriendList.Count; j++)
                        {
                            if (IsFindFriendType((FindFriendType)_listChapter[i]._eventFindFriendList[j].type) == false
                                && IsSetFriendWorldMap((FindFriendType)_listChapter[i]._eventFindFriendList[j].type) == false)
                            {
                                listTemp.Add(_listChapter[i]._eventFindFriendList[j]);

                                SetFriendWorldMap((FindFriendType)_listChapter[i]._eventFindFriendList[j].type);

                                if (listTemp.Count >= FIND_FRIEND_EVENT_MAX_COUNT)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (listTemp.Count >= FIND_FRIEND_EVENT_MAX_COUNT)
            {
                break;
            }
        }


        // Example: with one already found, at most 3 − 1 = 2 of the collected markers are switched
        // on and loaded.
        int setFriendCount = 0;

        for (int i = 0; i < listTemp.Count; i++)
        {
            listTemp[i].gameObject.SetActive(true);
            listTemp[i].LoadImage();
            
            setFriendCount++;

            if (setFriendCount >= FIND_FRIEND_EVENT_MAX_COUNT - _findFriendCount)
            {
                break;
            }
        }

        RemoveAllSetFriendData();
    }

    public float GetFlowerEventPositionY()
    {
        return _objBtnFlowerEvent.transform.localPosition.y;
    }

    public float GetEventStagePositionY()
    {
        return _btnEventStage.transform.localPosition.y;
    }

    #endregion //Find Friend Event

    #endregion //Button Click Func

    #region InitStage

    [SerializeField] GameObject valuePackButtonObj = null;

    /// <summary>
    /// The timer advances at 2.5 times Global._deltaTime and the loop ends once it reaches 1, about
    /// 0.4 seconds. On each pass with the timer between 0.8 and 1, the stage file is checked and
    /// WindowReady is opened. The window checks prevent a second ready window, and a file saved on
    /// an earlier pass is found locally on later ones.
    /// </summary>
    IEnumerator CoOpenStage()
    {
        float timer = 0f;

        while (true)
        {
            timer += Global._deltaTime * 2.5f;
            if (timer >= 1f)
            {
                break;
            }
            if (timer > 0.8f)
            {
                // Looks up the CDN version v for the selection: a plain stage matches on stage
                // with _selectStageEx at −1, an extra stage on both stage and ex. No match leaves
                // stagev at 0, and online play then opens the window without checking the file.
                List<Protocol_StageCdn_> stageList = ManagerCdn.instanse._stages.stageList;
                int stagev = 0;
                for (int i = 0; i < stageList.Count; i++)
                {
                    if (stageList[i].stage == _selectStage && _selectStageEx == -1)
                    {
                        stagev = stageList[i].v;
                        break;
                    }

                    if (stageList[i].stage == _selectStage && stageList[i].ex == _selectStageEx)
                    {
                        stagev = stageList[i].v;
                        break;
                    }
                }
                // The local name is a hash of nltN.xml, or nltN-E.xml for an extra stage, with
                // .xml appended when the path is formed.
                string stageName = "nlt" + _selectStage.ToString();

                if (_selectStageExLocal >= 0)
                {
                    stageName = stageName + "-" + instanse._listStageEx[_selectStageExLocal]._stageExIndex;
                    stageName = Global.GetHashfromText(stageName + ".xml");
                }
                else
                {
                    stageName = Global.GetHashfromText(stageName + ".xml");
                }

                // Offline, the file must already be on disk. A failed read shows the empty-stage
                // message, and the ready window is still opened below.
                if(Global._online == false)     // 오프라인모드
                {
                    string localPath = Global.localPath + "/asset/" + stageName + ".xml";
                    WWW www = new WWW(localPath);
                    yield return www;

                    if (www.error != null)
                    {
                        GameObject obj = ManagerMenu.instance.OpenWindow("WindowMessage");
                        WindowMessage messageBox = obj.GetComponent<WindowMessage>();
                        messageBox._makeAudioPlay = false;
                        messageBox._textureName = "Error";
                        messageBox._message = Global._instanse.GetString(EString.eMessageBox_EmptyStageData);
                    }
                }
                else if (stagev >= 1)
                {
                    bool loadStage = false;
                    string localPath = Global.localPath + "/asset/" + stageName + ".xml";
                    {
                        WWW www = new WWW(localPath);
                        yield return www;

                        if (www.error == null)
                        {
                            try
                            {
                                // A cached file of 1024 bytes or less, or one that fails to parse,
                                // is deleted and downloaded again. A valid one is replaced only
                                // when the CDN version is newer than its saved version (stagev >
                                // stageData.version).
                                int mapSize = www.bytes.Length;

                                if (mapSize > 1024)
                                {
                                    StringReader reader = new StringReader(www.text);
                                    XmlReaderSettings settings = new XmlReaderSettings();
                                    settings.XmlResolver = null;
                                    XmlSerializer serializer = new XmlSerializer(typeof(XMLStageSave));
                                    XMLStageSave stageData = serializer.Deserialize(XmlReader.Create(reader, settings)) as XMLStageSave;

                                    if (stagev > stageData.version)
                                    {
                                        loadStage = true;
                                    }
                                }
                                else
                                {
                                    loadStage = true;
                                    throw new System.Exception();
                                }
                            }
                            catch
                            {
                                // 오류난 파일을 지워준다.
                                string stagePath = Application.persistentDataPath + "/asset/" + stageName + ".xml";
                                System.IO.File.Delete(stagePath);
                                loadStage = true;
                            }
                        }
                        else
                        {
                            loadStage = true;
                        }
                    }

                    if (loadStage == true)
                    {
                        NetworkBony.AddNetworkBony(0.0f);
                        stageName = "nlt" + _selectStage.ToString();

                        if (_selectStageExLocal >= 0)
                        {
                            stageName = stageName + "-" + instanse._listStageEx[_selectStageExLocal]._stageExIndex;
                        }

                        // The CDN copy uses the same hashed name plus .xml under /stage/.
                        stageName = Global.GetHashfromText(stageName + ".xml") + ".xml";

                        WWW www = new WWW(Global.cdnAddress + "/stage/" + stageName);
                        yield return www;

                        if (www.error == null)
                        {
                            // An empty response saves nothing, but the flow still goes on to the
                            // ready window.
                            if (www.text.Length > 0)
                            {
                                try
                                {
                                    int mapSize = www.bytes.Length;

                                    // The download is accepted only if it is over 1024 bytes and
                                    // parses. The key for Decrypt256 is filekey with the unhashed
                                    // file name inserted at index 4, then cut back to filekey's
                                    // length, so it differs per stage. The downloaded text is
                                    // written to persistentDataPath/asset and replaces any older
                                    // copy.
                                    if (mapSize > 1024)
                                    {
                                        System.IO.StringReader reader = new System.IO.StringReader(www.text);
                                        System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                                        settings.XmlResolver = null;
                                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(XMLStageSave));
                                        XMLStageSave stageData = serializer.Deserialize(System.Xml.XmlReader.Create(reader, settings)) as XMLStageSave;

                                        string loadFileName = "";
                                        loadFileName = "nlt" + _selectStage.ToString();

                                        if (_selectStageEx >= 0)
                                        {
                                            loadFileName = loadFileName + "-" + instanse._listStageEx[_selectStageExLocal]._stageExIndex;
                                        }

                                        loadFileName = loadFileName + ".xml";

                                        string key = ManagerCdn.filekey;
                                        key = key.Insert(4, loadFileName); //키의4번째 인덱스에 파일이름 추가                        
                                        key = key.Substring(0, ManagerCdn.filekey.Length);
                                        ManagerCdn.Decrypt256(stageData.data, key);

                                        byte[] arrInput = System.Text.Encoding.UTF8.GetBytes(www.text);
                                        FileStream fs = new System.IO.FileStream(Application.persistentDataPath + "/asset/" + stageName, FileMode.Create);
                                        fs.Seek(0, SeekOrigin.Begin);
                                        fs.Write(arrInput, 0, arrInput.Length);
                                        fs.Close();
                                        www.Dispose();
                                    }
                                    else
                                    {
                                        throw new System.Exception();
                                    }
                                }
                                catch
                                {
                                    // 오류난 파일을 지워준다.
                                    string stagePath = Application.persistentDataPath + "/asset/" + stageName;
                                    System.IO.File.Delete(stagePath);

                                    ManagerCommand.instanse.OpenPopupNetworkError(EString.eMessageBox_ErrorNetwork, string.Empty);
                                    NetworkBony.RemoveNetworkBony();
                                    yield break;
                                }
                            }
                            NetworkBony.RemoveNetworkBony();
                        }
                        else
                        {
                            ManagerCommand.instanse.OpenPopupNetworkError(EString.eMessageBox_ErrorNetwork, string.Empty);
                            NetworkBony.RemoveNetworkBony();
                            yield break;
                        }
                    }
                }
                
                // Opened only when no ready, race-ready or battle stage window exists.
                if (WindowReady.instance == null && WindowReadyRace.instance == null && WindowBattleStage._instance == null)
                {
                    ManagerMenu.instance.OpenWindow("WindowReady", true);
                }
            }

            yield return null;
        }
        yield return null;

        // Removes the indicator added by CoOpenStage(int) on the normal path.
        NetworkBony.RemoveNetworkBony();
    }

    /// <summary>
    /// Scrolls to the point 30% of the way from the selected chapter to the next, as
    /// CoOpenStage(int) does. It needs a chapter at _selectChapter + 1.
    /// </summary>
    public void ScrollChapter()
    {
        Transform t1 = instanse._listChapter[_selectChapter]._transform;
        Transform t2 = instanse._listChapter[_selectChapter + 1]._transform;
        float height = t1.localPosition.y + (t2.localPosition.y - t1.localPosition.y) * 0.3f + t1.parent.transform.localPosition.y;
        instanse.ScrollWorld(height);
    }

    /// <summary>
    /// Repeats Start's class label, gauge and badge setup; call it after the flower count changes.
    /// </summary>
    public void RefreshClassUI()
    {
        int flowerClass = Global.GetClassByStar(MonoSingleton<ManagerData>.Instance._myProfile._flower);
        _textStarCount.text = "" + MonoSingleton<ManagerData>.Instance._myProfile._flower + "/" + Global.GetStarInClass(flowerClass);
        _gaugeClass.value = Global.GetClassGauge();

        int imgIndex = flowerClass; // 이미지는 무조건 0으로 시작 클래스는 1로 시작하니까

        Texture targetTexture = Resources.Load("World/Class/class" + string.Format("{0:D3}", imgIndex)) as Texture;
        _class.mainTexture = targetTexture;
        _class.MakePixelPerfect();
    }

    /// <summary>
    /// Selection tests: a value above 0 means that kind of stage is selected, so −1 after a reset
    /// and 0 both count as not selected.
    /// </summary>
    public static bool IsNormalStage()
	{
		return _selectStage > 0;
	}

	public static bool IsEventStage()
	{
		return _selectStageEventStage > 0;
    }

	public static bool IsBingoStage()
	{
		return _selectBingoChapter > 0;
	}

	public static bool IsBattleStage()
	{
		return _selectBattleStage > 0;
	}

	/// <summary>
	/// Clears every selection to −1 and the chapter to 0.
	/// </summary>
	public static void InitSelectStage()
	{
		_selectStage = -1;
		_selectStageEx = -1;
		_selectStageExLocal = -1;
		_selectStageEventStage = -1;
		_selectBattleStage = -1;
		_selectBingoChapter = -1;
		_selectBingoStage = -1;
		_selectChapter = 0;
	}
	#endregion //InitStage
}

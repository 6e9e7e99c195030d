/*
 * Keeps the bingo event's state for the whole app. It fetches the user's board progress from the
 * server and merges it with the master board data in BingoData, building one BingoChapterData per
 * chapter. It then answers UI queries about clear, selected and lucky stages and completed lines.
 * OnResultBingoEventUserData must fill UserBingoData, and BingoData must be set, before
 * SetBingoChapterStageData builds the chapter list; SetBingoChapterDummyData can then append a
 * trailing placeholder chapter. Each board is 5x5, stored as 25 states in row-major order, and the
 * server's 1-based stage numbers are shifted down by one when written. The serializable records at
 * the end hold timestamped item-use, game-start, clear and continue entries, collected in lists on
 * ProtocolCaching.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System;

/// <summary>
/// Singleton that owns every chapter board, the cached frame textures and the event button, and
/// survives scene loads through Awake.
/// </summary>
public class ManagerBingo : MonoSingleton<ManagerBingo>
{
    #region property
    /// <summary>
    /// ビンゴのユーザー情報を取得
    /// </summary>
    public ProtocolBingoData BingoData { get; set; }

    /// <summary>
    /// ビンゴの全チャプター情報を取得.
    /// </summary>
    public ProtocolBingoChapterUserInfo UserBingoData { get; set; }

    /// <summary>
    /// 選択しているチャプター番号のゲッター.
    /// </summary>
    public int SelectChapterIndex { get; set; }

    /// <summary>
    /// 次の画面に渡すデータ
    /// </summary>
    public ProtocolBingoClear BingoClearData { get; set; }

    /// <summary>
    /// 選択してているステージ
    /// </summary>
    public List<int> BeforeSelectStage { get; set; }

    /// <summary>
    /// Holds the 1-based stage numbers that SetSelectStage last marked as selected.
    /// BackupSelectStage fills BeforeSelectStage with 0-based board positions instead, so the two
    /// lists differ by one for the same cell.
    /// </summary>
    public List<int> AfterSelectStage { get; set; }

    /// <summary>
    /// Holds the line ids (0–11, as produced by GetMatchBingoLine) that SetMatchLineStage found
    /// newly completed. GetMatchLineToMatchStage reads it, so it must be set first or that method
    /// throws on null.
    /// </summary>
    public List<int> NewMatchLine { get; set; }

    public bool IsClearBingo { get; set; }

    public bool IsOnEvent { get; set; }
    
    /// <summary>
    /// ラッキーステージでクリアした
    /// </summary>
    public bool IsLuckyClearBingo { get; set; }

    #endregion


    #region private
    private const string START_BLOCK_SPRITE_NAME = "bingoblock_start";
    private const string SELECT_BLOCK_SPRITE_NAME = "bingoblock_select";
    private const string CLEAR_BLOCK_SPRITE_NAME = "bingoblockclear";
    private const string BLOCK_SPRITE_NAME = "bingoblock";
    
    private const string BINGO_BONUS_REWARD_BG_NAME = "bingo_bonusframe_";
    private const string BINGO_MAIN_BG_NAME = "bingo_mainframe_";
    private const string BINGO_RESOURCE_LOCAL_PATH = "Event/Bingo/";
    private const string BINGO_RESOURCES_URL_PATH = "etcImage/BingoEvent/";
    private const string COMMAND_BINGO_CLEAR = "bingoClear.php";
    private const string COMMAND_GET_BINGO_EVENT_USER_DATA = "getBingoUserData.php";
    private const string BINGO_BUTTON_ICON_NAME = "bingo_icon";
    private const string BINGO_STAGE_URL_PATH = "bingoStage/";
    private const string BINGO_PREFAB_PATH = "Prefab/Bingo/";
    private const string BINGO_BUTTON_NAME = "btnBingo";
    
    /// <summary>
    /// Local position given to the spawned button inside the anchor object it is parented to, and
    /// also returned by GetBingoButtonPosition.
    /// </summary>
    private readonly Vector3 BINGO_BUTTON_POSITION = new Vector3(282.48f, 217.43f, 0f);
    
    private const string BINGO_STAGE_FOLDER_URL_PATH = "bingoStage/";
    private const string NORMAL_BINGO_MAP_FIRST_NAME = "bingo";
    private const string EVENT_BINGO_MAP_FIRST_NAME = "bingoEvent";

    /// <summary>
    /// The board is BINGO_WIDTH cells per row. Cell i sits in row i / 5 and column i % 5, so cell
    /// 13 is row 2, column 3.
    /// </summary>
    private const int BINGO_WIDTH = 5;
    private const int BINGO_HEIGHT = 5;
    /// <summary>
    /// ビンゴのチャプター内の情報
    /// すべて取得した 日削除をしないように.
    /// </summary>
    private List<BingoChapterData> bingoChapterData = new List<BingoChapterData>(); 

    /// <summary>
    /// チャプターの背景テクスチャビンゴ読み込んだ時点の背景.
    /// </summary>
    private Dictionary<string, Texture> chapterRewardBG = new Dictionary<string, Texture>();

    /// <summary>
    /// メインフレームのテクスチャ.
    /// </summary>
    private Dictionary<string, Texture> chapterMainBG = new Dictionary<string, Texture>();
    #endregion

    #region Bingo Button
    [SerializeField]
    private GameObject bingoEventButtonObj;
    /// <summary>
    /// Component of the button spawned by the most recent ShowBingoButton call. HideBingoButton and
    /// the LateUpdate expiry check only act when it is non-null.
    /// </summary>
    private PokoButton bingoEventButton;
    /// <summary>
    /// Latch that blocks repeated clicks while frame textures load. BingoButtonClick clears it, and
    /// GetBingoResourcesRoutine sets it again after the window is opened.
    /// </summary>
    private bool getData;
    #endregion

    public List<BingoClearReward> ClearRewardData = new List<BingoClearReward>();

    public List<BingoClearReward> MatchRewardData = new List<BingoClearReward>();

    public List<BingoClearReward> LuckyRewardData = new List<BingoClearReward>();

    public List<BingoClearReward> StepRewardData = new List<BingoClearReward>();
    #region typedef

    public Vector3 GetBingoButtonPosition()
    {
        return BINGO_BUTTON_POSITION;
    }
    public Texture GetChapterRewardBG(string key)
    {
        // The indexer throws KeyNotFoundException until GetBingoResourcesRoutine has loaded the
        // texture. Keys come from GetBonusFrameBGName.
        return chapterRewardBG[key];
    }

    public Texture GetChapterMainBG(string key)
    {
        // Same rule as GetChapterRewardBG, with keys from GetMainFrameBGName.
        return chapterMainBG[key];
    }

    public static string GetMainFrameBGName(int chapterIndex, int type)
    {
        // Pads the chapter to two digits. Chapter 3 with type 1 gives "bingo_mainframe_03_1", the
        // name used both as the CDN file name and as the key in chapterMainBG.
        return BINGO_MAIN_BG_NAME + string.Format("{0:D2}", chapterIndex) + "_" + type;
    }

    public static string GetBonusFrameBGName(int chapterIndex, int type)
    {
        // Chapter 3 with type 2 gives "bingo_bonusframe_03_2", which also serves as the key in
        // chapterRewardBG.
        return BINGO_BONUS_REWARD_BG_NAME + string.Format("{0:D2}", chapterIndex) + "_" + type;
    }

    public static string GetCollaborationButtonImageName(int chapterIndex, int type)
    {
        // Chapter 12 with type 2 gives "bingo_icon_12_2". SetBingoButtonImage passes the current
        // chapter and the CDN bingoType here for collaboration events.
        return BINGO_BUTTON_ICON_NAME + "_" + string.Format("{0:D2}", chapterIndex) + "_" + type;
    }
    #endregion

    #region Property Function

    
    /// <summary>
    /// UI用のデータ取得時に呼ばれます.
    /// </summary>
    public List<BingoChapterData> GetBingoChapterDatas()
    {
        // Returns the live list rather than a copy, so callers that add or remove entries change
        // the manager's state. The list includes the dummy entry when one was appended.
        return bingoChapterData;
    }

    public BingoChapterData GetBingoChapterData(int chapterIndex)
    {
        // Linear search by chapterIndex rather than by list position. It returns null when the
        // list is empty or no chapter matches.
        if (bingoChapterData.Count > 0)
        {
            foreach (var chapterData in bingoChapterData)
            {
                if (chapterData.chapterIndex == chapterIndex)
                {
                    return chapterData;
                }
            }
        }


        return null;
    }

    #endregion

    #region MonoBehaviour
    /// <summary>
    /// awake
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Keeps the manager, and with it the chapter list and cached textures, alive across scene
        // loads, so GetBingoResourcesRoutine only downloads the frames once.
        DontDestroyOnLoad(gameObject);
        // Starts unlatched so the first button click can proceed.
        getData = true;
        // Falls back to the prefab in Resources when none was assigned in the inspector.
        if(bingoEventButtonObj == null)
            bingoEventButtonObj = Resources.Load(BINGO_PREFAB_PATH + BINGO_BUTTON_NAME) as GameObject;
    }  

    #endregion

    #region function

    public int GetTime()
    {
        // Returns 0 whenever a ManagerTool instance exists. LateUpdate treats 0 as expired and
        // removes the button.
        if (ManagerTool.instanse == null)
        {
            return Global.LeftTime(ManagerCdn.instanse._cdnData.bingoEventEndTime);
        }
        return 0;
    }

    /// <summary>
    /// ビンゴデータをサーバーから取得
    /// チュートリアル分は取得しない
    /// 接続後OnWindowOpenで呼ばれます.
    /// </summary>
    public void OnRequestBingoEventUserData()
    {
        // The command parameters are a comma-led string; this request sends only the leading
        // comma.
        var _parm = "";
        _parm += ",";

        ManagerCommand.instanse.AddCommend(COMMAND_GET_BINGO_EVENT_USER_DATA, _parm, OnResultBingoEventUserData, 0.5f);
    }

    /// <summary>
    /// ビンゴのユーザーデータ取得時に呼ばれます.
    /// </summary>
    /// <param name="result"></param>
    /// <param name="data"></param>
    /// <param name="caching"></param>
    private void OnResultBingoEventUserData(int result, string data, int caching)
    {
        // Any result other than 1 leaves UserBingoData and SelectChapterIndex unchanged.
        if (result == 1)
        {
            var bingoUserOnlineData = JsonReader.Deserialize<ProtocolBingoChapterUserInfo>(data);
            UserBingoData = bingoUserOnlineData;
            // Starts the selection at the chapter the server reports as last played;
            // GetShowChapterIndex later clamps it.
            SelectChapterIndex = bingoUserOnlineData.lastestPlayChapter; // 遊んでいるチャプター
        }
    }

    //ボード内の情報をセットする.
    public void SetBingoChapterStageData()
    {
        // Needs both BingoData and UserBingoData filled. Each call appends new entries without
        // clearing, so calling it twice duplicates every chapter.
        for (int i = 0; i < BingoData.infos.Count; i++)
        {
            BingoChapterData bingoData = new BingoChapterData();

            // ステージの初期データセット.
            bingoData.stageData = CreateDefaultStageData();

            // チャプター番号をセット.
            bingoData.chapterIndex = BingoData.infos[i].index;

	        // Chapter Type をセット.
	        bingoData.chapterType = BingoData.infos[i].type;

            // Luckyステージのデータをセットする.
            bingoData = SetLuckyStageData(bingoData);

            // クリアステージのデータをセットする.
            bingoData = SetClearStageData(bingoData);

            // 遊んでいるステージのデータをセットする.
            bingoData = SetSelectStageData(bingoData);

            // 報酬データをマスタデータから取得
            bingoData = SetRewardData(bingoData);

            // 報酬取得済みのデータをオンラインデータから取得.
            bingoData = SetUserRewardData(bingoData);

            // Real chapters are flagged non-dummy so the BingoChapterData helpers read stageData,
            // which only these entries have.
            bingoData.isDummyData = false;
            // マスターチャプターデータを保存.
            bingoChapterData.Add(bingoData);
        }
    }

    /// <summary>
    /// サムネイル用にダミーデータセットの作成.
    /// </summary>
    public void SetBingoChapterDummyData()
    {
        BingoChapterData bingoData = new BingoChapterData();
        // Needs at least one chapter already in the list and numbers the placeholder one past the
        // last entry. Chapters 1–4 give a dummy with chapterIndex 5.
        bingoData.chapterIndex = bingoChapterData[bingoChapterData.Count - 1].chapterIndex + 1;
        // The placeholder has no stageData. The isDummyData guards in BingoChapterData keep its
        // methods from touching the null list.
        bingoData.isDummyData = true;
        bingoChapterData.Add(bingoData);
    }

    /// <summary>
    /// 選択していた前のデータをバックアップ
    /// 選択していたステージの取得
    /// </summary>
    public void BackupSelectStage(int chapterIndex)
    {
        // Reuses one list across calls: it creates the list on first use and clears it afterwards.
        if (BeforeSelectStage == null)
        {
            BeforeSelectStage = new List<int>();
        }
        else
        {
            BeforeSelectStage.Clear();
        }

        for (int i = 0; i < bingoChapterData.Count; i++)
        {
            if (bingoChapterData[i].chapterIndex == chapterIndex)
            {
                for (int j = 0; j < bingoChapterData[i].stageData.Count; j++)
                {
                    if (bingoChapterData[i].stageData[j] == BingoStageState.SELECT_STAGE)
                    {
                        // Records the 0-based board position, so stage number 8 from the server is
                        // stored here as 7.
                        BeforeSelectStage.Add(j);
                    }
                }
                // Only the first entry with a matching chapterIndex is read.
                break;
            }
        }          
    }

    /// <summary>
    /// 選択中データをセットする.
    /// </summary>
    /// <param name="chapterIndex"> チャプター番号</param>
    /// <param name="currentStages">現在のステップ情報</param>
    public void SetSelectStage(int chapterIndex, List<BingoCurrentStage> currentStages)
    {
        if (AfterSelectStage == null)
        {
            AfterSelectStage = new List<int>();
        }
        else
        {
            AfterSelectStage.Clear();
        }

        // ステージデータを選択中以外をクリア中以外にしておく
        SetSelectStageToNoneClearStage(chapterIndex);

        for (int i = 0; i < currentStages.Count; i++)
        {
            // currentStages index is 1-based; SetStageState subtracts one. Index 8 changes
            // stageData[7].
            SetBingoChapterStageState(chapterIndex, currentStages[i].index, BingoStageState.SELECT_STAGE);

            AfterSelectStage.Add(currentStages[i].index);
             
        }
    }

    /// <summary>
    /// ステージデータを選択中以外をクリア中以外にしておく
    /// </summary>
    /// <param name="chapterIndex"></param>
    public void SetSelectStageToNoneClearStage(int chapterIndex)
    {
        // Finds the first entry for the chapter and resets its selected cells. A missing chapter
        // is silently ignored.
        for (int i = 0; i < bingoChapterData.Count; i++)
        {
            if (bingoChapterData[i].chapterIndex == chapterIndex)
            {
                bingoChapterData[i].SetSelectStageToNoneClearStage();
                break;
            }
        }
    }
    /// <summary>
    /// 状態をセットする.
    /// </summary>
    /// <param name="chapterIndex">チャプター番号</param>
    /// <param name="stageIndex">ボード内のステージ番号</param>
    /// <param name="state">変更するステートの状態</param>
    public void SetBingoChapterStageState(int chapterIndex, int stageIndex, BingoStageState state)
    {
        // Does nothing when no entry has the given chapterIndex, and nothing for the dummy entry
        // through SetStageState's guard.
        for (int i = 0; i < bingoChapterData.Count; i++)
        {
            if (bingoChapterData[i].chapterIndex == chapterIndex)
            {
                bingoChapterData[i].SetStageState(stageIndex, state);
                break;
            }
        }
    }

    /// <summary>
    /// Returns 0 both when the chapter is missing and when it has no completed line.
    /// </summary>
    public int GetMatchBingoLineCount(int chapterIndex)
    {
        for (int i = 0; i < bingoChapterData.Count; i++)
        {
            if (bingoChapterData[i].chapterIndex == chapterIndex)
            {
                return bingoChapterData[i].GetMatchBingoLineCount();
            }
        }

        return 0;
    } 

    #region Data

    public List<BingoStageState> CreateDefaultStageData()
    {
        var stageDatas = new List<BingoStageState>();

        // One NONE_CLEAR_STAGE per cell of the 5x5 board.
        for (int i = 0; i < 25; i++)
        {
            stageDatas.Add(BingoStageState.NONE_CLEAR_STAGE);
        }
        return stageDatas;
    }

    /// <summary>
    /// LuckyStageのみをセットする
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    ManagerBingo.BingoChapterData SetLuckyStageData(BingoChapterData data)
    {
        int chapterIndex = data.chapterIndex;

        // Copies the lucky list reference from the first master entry with the same index. It
        // stays null when none matches.
        foreach (var board in BingoData.infos)
        {
            if (board.index == chapterIndex)
            {
                data.luckyStageInfos = board.luckyInfos;
                break;
            }
         }

        return data;
    }


    ManagerBingo.BingoChapterData SetClearStageData(BingoChapterData data)
    {
        // クリアステージのチャプター情報を取得.
        var chapterId = data.chapterIndex;

        // Server stage numbers are 1-based. ClearStage index 7 marks stageData[6], and an index of
        // 0 or above 25 throws ArgumentOutOfRangeException.
        foreach (var chapter in UserBingoData.BingoChapterUserInfo)
        {
            if (chapterId == chapter.index)
            {
                // クリアステージをセットする.
                for (int j = 0; j < chapter.ClearStage.Count; j++)
                {
                    data.stageData[chapter.ClearStage[j].index - 1] = BingoStageState.CLEAR_STAGE;
                }
                break;
            }
        }

        return data;
    }

    /// <summary>
    /// 選択中のステージ情報をセット.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    ManagerBingo.BingoChapterData SetSelectStageData(BingoChapterData data)
    {
        // 現在遊んでいるステージのチャプター情報を取得.
        int chapterId = data.chapterIndex;

        // Same 1-based mapping as SetClearStageData, but marks cells SELECT_STAGE.
        foreach (var chapter in UserBingoData.BingoChapterUserInfo)
        {
            if (chapterId == chapter.index)
            {
                // 選択中のステージをセットする.
                for (int j = 0; j < chapter.CurrentStage.Count; j++)
                {
                    data.stageData[chapter.CurrentStage[j].index - 1] = BingoStageState.SELECT_STAGE;
                }
                break;
            }
        }

        return data;
    }

    /// <summary>
    /// マックス達成報酬とステップ達成報酬の付与
    /// 受け取り済みか.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    ManagerBingo.BingoChapterData SetUserRewardData(BingoChapterData data)
    {
        // 報酬受け取りチャプター
        var chapterId = data.chapterIndex;

        // No break here, so if the server lists a chapter twice, the last entry's flags win.
        foreach (var chapter in UserBingoData.BingoChapterUserInfo)
        {
            if (chapterId == chapter.index)
            {
                data.isStepReward = chapter.isStepReward;
                data.isMaxReward = chapter.isMaxReward;
            }
        }

        return data;
    }

    /// <summary>
    /// マスターデータからステップ報酬とマックス達成報酬を設定する.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    ManagerBingo.BingoChapterData SetRewardData(BingoChapterData data)
    {
        // 報酬受け取りチャプター
        var chapterId = data.chapterIndex;
        // Copies the step reward list reference from the master entry. It stays null when no entry
        // matches.
        foreach (var board in BingoData.infos)
        {
            if (board.index == chapterId)
            {
                // 各ステップの報酬内容.
                data.stepRewardInfos = board.stepRewardInfos;
                break;
            }
        }

        return data;
    }

    #endregion

    #region Button

    /// <summary>
    /// ビンゴボタンの表示
    /// </summary>
    public void ShowBingoButton()
    {
        // Each call adds a new child under the world's lower anchor. bingoEventButton then points
        // to the newest instance, and HideBingoButton destroys only that one.
        var eventBtn = NGUITools.AddChild(ManagerWorld.instanse.anchorDownObj, bingoEventButtonObj);

        BingoButtonInit(eventBtn);
    }

    /// <summary>
    /// ビンゴボタンを非表示
    /// </summary>
    public void HideBingoButton()
    {
        if (bingoEventButton != null)
        {
            // Destroys the whole button object, and the field is nulled so the LateUpdate check
            // stops firing.
            Destroy(bingoEventButton.gameObject);
            bingoEventButton = null;
        }
    }

    /// <summary>
    /// ビンゴのボタンの初期化.
    /// </summary>
    /// <param name="obj"></param>
    private void BingoButtonInit(GameObject obj)
    {
        bingoEventButton = obj.GetComponent<PokoButton>();
        // Points the button's target at this manager object.
        bingoEventButton.target = gameObject;
        SetBingoButtonImage();

        bingoEventButton.transform.localPosition = BINGO_BUTTON_POSITION;
    }

    /// <summary>
    /// ビンゴボタンの画像の初期化.
    /// </summary>
    private void SetBingoButtonImage()
    {
        // Collaboration events load a chapter- and type-specific icon from the CDN asynchronously.
        // Otherwise a local texture is applied at once.
        if (IsCollaborationEvent())
        {
            ImageLoader.Instance.LoadImage(BINGO_RESOURCES_URL_PATH, null, GetCollaborationButtonImageName(
                BingoData.currentIndex, ManagerCdn.instanse._cdnData.bingoType),
                OnLoadBingoButtonImage, null);
        }
        else
        if (bingoEventButton != null)
        {
			// The local icon path has no language folder, unlike GetBingoIconLocalPath.
			bingoEventButton.GetComponent<BtnBingo>().SetButtonTexture(
                Resources.Load<Texture2D>(BINGO_RESOURCE_LOCAL_PATH + BINGO_BUTTON_ICON_NAME));
        }
    }

    void OnLoadBingoButtonImage()
    {
        // Callback from ImageLoader. It reads the texture ImageLoader has just loaded and hands it
        // to the button's BtnBingo.
        Texture2D texture = ImageLoader.Instance.GetTexture();
        bingoEventButton.GetComponent<BtnBingo>().SetButtonTexture(texture);
        NetworkBony.RemoveNetworkBony();
    }

    public static string GetBingoIconLocalPath()
    {
        // Japanese, Taiwanese and Thai get their own folders. Every other language falls back to
        // English, so Thai gives "Event/Bingo/Th/" and Korean gives "Event/Bingo/En/".
        switch (Global.systemLanguage)
        {
            case CurrLang.eJapan:
                return BINGO_RESOURCE_LOCAL_PATH + "Jp/";
            case CurrLang.eTaiwan:
                return BINGO_RESOURCE_LOCAL_PATH + "Ta/";
            case CurrLang.eThailand:
                return BINGO_RESOURCE_LOCAL_PATH + "Th/";
            default:
                return BINGO_RESOURCE_LOCAL_PATH + "En/";
        }
    }

    public static string GetBingoResourcesCdnPath()
    {
        // Same language mapping as GetBingoIconLocalPath, but under the CDN folder. The result is
        // appended to Global.cdnAddress in GetBingoResourcesRoutine.
        switch (Global.systemLanguage)
        {
            case CurrLang.eJapan:
                return BINGO_RESOURCES_URL_PATH + "Jp/";
            case CurrLang.eTaiwan:
                return BINGO_RESOURCES_URL_PATH + "Ta/";
            case CurrLang.eThailand:
                return BINGO_RESOURCES_URL_PATH + "Th/";
            default:
                return BINGO_RESOURCES_URL_PATH + "En/";
        }
    }

    public bool IsCollaborationEvent()
    {
        if (ManagerTool.instanse == null)
        {
            // A CDN bingoType of 0 or 1 is a normal event, and 2 or more a collaboration event.
            // With a ManagerTool instance present it is always false.
            return ManagerCdn.instanse._cdnData.bingoType > 1;
        }
        else
        {
            return false;
        }
    }



    /// <summary>
    /// ビンゴのボタンを押したときに呼ばれます.
    /// </summary>
    private void BingoButtonClick()
    {
        // Skips clicks that come too soon after the previous one, then restarts the click timer.
        if( ! Global.CanClickButton() )
            return;
        Global.InitClickTime();


        // Ignored while another stage window is queued to auto-open or a bingo flow is already
        // flagged.
        if (User._autoOpenBattleStageWindow || User._autoOpenReadyWindow || User.clearBingo || User.openBingo)
            return;

        if(!getData)
            return;

        // Closed here and reopened only at the end of GetBingoResourcesRoutine, so clicks during
        // loading are dropped.
        getData = false;

        // 各ステージ選択をすべて初期化する
        ManagerWorld._selectStage = -1;
        ManagerWorld._selectStageEventStage = -1;
        ManagerWorld._selectStageEx = -1;
        ManagerWorld._selectStageExLocal = -1;
        ManagerWorld._selectBattleStage = -1;

        // ウインドウ生成前に、ビンゴのステージ画像などを読み込み
        GetBingoResources();
    }

    /// <summary>
    /// マスを光らせたり、ステップ報酬受けれるときに呼ばれます.
    /// </summary>
    public void OnRequestBingoClearData(int chapterIndex, int stageIndex)
    {
        var _parm = "";
        _parm += ",";

        // Sends chapter, stage and the chapter's current line count. Chapter 2, stage 7 with one
        // line gives ",2,7,1".
        _parm += chapterIndex + "," + stageIndex;
        // Reads the chapter by list position, so it relies on chapter indexes starting at 1 with
        // no gaps.
        _parm += ("," + bingoChapterData[chapterIndex - 1].GetMatchBingoLineCount());
        ManagerCommand.instanse.AddCommend(COMMAND_BINGO_CLEAR, _parm, OnResultBingoClearData, 0.5f);
    }

    /// <summary>
    /// ビンゴクリアする.
    /// </summary>
    private void OnResultBingoClearData(int inResult, string inData, int inCaching)
    {
        if (inResult == 1)
        {
            var data = JsonReader.Deserialize<ProtocolBingoClear>(inData);
        }
    }

    /// <summary>
    /// すべてのチャプターのメイン背景を作る
    /// </summary>
    /// <returns></returns>
	private string[] CreateMainBGName()
	{
		var bgNames = new List<string>();

		// One name per master chapter in BingoData.infos order, built from each chapter's index
		// and type.
		for (int i = 0; i < BingoData.infos.Count; i++)
		{
			bgNames.Add(GetMainFrameBGName(BingoData.infos[i].index, BingoData.infos[i].type));
		}
		
		return bgNames.ToArray();
	}

    /// <summary>
    /// マックス達成時の報酬の背景を作る
    /// </summary>
    /// <returns></returns>
	private string[] CreateBonusRewardBGName()
	{
        var bgNames = new List<string>();

        // Built like CreateMainBGName but from the bonus frame prefix.
        for (int i = 0; i < BingoData.infos.Count; i++)
        {
            bgNames.Add(GetBonusFrameBGName(BingoData.infos[i].index, BingoData.infos[i].type));
        }
		
		return bgNames.ToArray();
	}

    /// <summary>
    /// 読み込みタイミングは、ボタン押したとき.
    /// </summary>
    private void GetBingoResources()
    {
        // Shows the network indicator. GetBingoResourcesRoutine removes it once the window is
        // opened.
        NetworkBony.AddNetworkBony(0.5f);
        StartCoroutine(GetBingoResourcesRoutine());
    }

    IEnumerator GetBingoResourcesRoutine()
    {
        bool loadResource = false;

        // Main and bonus reward frames are fetched only on the first open. After that the cached
        // textures are reused, so clearing is a no-op here.
        if (chapterMainBG.Count == 0)
        {
            // Only the main frame count gates the block, and both dictionaries are filled together
            // inside it.
            chapterMainBG.Clear();

            string[] mainBGName = CreateMainBGName();

            foreach(string fileName in mainBGName)
            {
                // Steps the download enumerator by hand, forwarding each yield so this coroutine
                // waits until it finishes. The last Current value is then taken as the texture.
                var www = PhotoHelp.WWW_LoadImage(Global.cdnAddress + GetBingoResourcesCdnPath() + fileName, false);
                while (www.MoveNext())
                    yield return www.Current;
                // Dictionary.Add throws on a repeated key, so two chapters producing the same name
                // would stop the routine here.
                chapterMainBG.Add(fileName, www.Current as Texture);
                yield return null;
            }

            foreach(string fileName in CreateBonusRewardBGName())
            {
                var www = PhotoHelp.WWW_LoadImage(Global.cdnAddress + GetBingoResourcesCdnPath() + fileName, false);
                while (www.MoveNext())
                    yield return www.Current;
                chapterRewardBG.Add(fileName, www.Current as Texture);
                yield return null;
            }
            loadResource = true;
        }

        if (loadResource)
        {
            // Unused assets are released only after fresh downloads, and the window opens only
            // after that finishes.
            AsyncOperation unloader = Resources.UnloadUnusedAssets();
            while (!unloader.isDone)
                yield return null;
        }

        NetworkBony.RemoveNetworkBony();
        OpenWindowBingo();
        // Reopens the click latch that BingoButtonClick closed.
        getData = true;
        yield return null;
    }

    /// <summary>
    /// WindowBingoを開く.
    /// </summary>
    private void OpenWindowBingo()
    {
        // Does not open a second WindowBingo when one already exists.
        if (WindowBingo.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowBingo", false, false, null);
        }
    }

    void OnLoadBingoResources()
    {
        // Same open-if-absent check as OpenWindowBingo, and it also removes the network indicator.
        if (WindowBingo.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowBingo", false, false, null);
        }
        NetworkBony.RemoveNetworkBony();
    }

    public bool NeedToTUtorial()
    {
        // True when every entry is unplayed, counting the dummy as unplayed, and also when the
        // list is empty. Any selected or cleared cell makes it false.
        for (int i = 0; i < bingoChapterData.Count; i++)
        {
            if (!bingoChapterData[i].IsNotPlayBingo())
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// 開いたビンゴがどのチャプターか格納.
    /// </summary>
    /// <param name="chapterIndex"></param>
    public void SetShowChapterIndex(int chapterIndex)
    {
        // Writes the chapter into both BingoData.currentIndex and SelectChapterIndex, so either
        // branch of GetShowChapterIndex returns it.
        BingoData.currentIndex = chapterIndex;
        SelectChapterIndex = chapterIndex;
    }

    /// <summary>
    /// 今回表示するチャプターのIndexを取得
    /// </summary>
    /// <returns></returns>
    public int GetShowChapterIndex()
    {
        //今回表示するチャプター番号
        if (SelectChapterIndex <= 0)
        {
            // A selection of 0 or less falls back to the master data's current chapter.
            return BingoData.currentIndex;
        }
        else
        {
            // 最後のチャプター
			if (bingoChapterData.Count - 1 < SelectChapterIndex)
			{
				// (ダミー)の1つ手前のデータを取る
                return bingoChapterData[bingoChapterData.Count - 2].chapterIndex;
			}
            return SelectChapterIndex;
        }
    }

    /// <summary>
    /// ステージがLuckyステージかどうかを調べる.
    /// </summary>
    /// <param name="chapterIndex"></param>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public bool IsLuckyStage(int chapterIndex, int stageIndex)
    {
        // Checks only the first entry for the chapter. It returns false when the chapter is
        // missing or the stage is not in its lucky list.
        for (int i = 0; i < bingoChapterData.Count; i++)
        {
            if (bingoChapterData[i].chapterIndex == chapterIndex)
            {
                if (bingoChapterData[i].IsLuckyStage(stageIndex))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    public void SetMatchLineStage(int chapterIndex, List<int> beforeMatchLine, List <int> afterMatchLine)
    {
        // 一個前の値.
        for (int i = 0; i < beforeMatchLine.Count; i++)
        {
            for (int j = 0; j < afterMatchLine.Count; j++)
            {
                if (beforeMatchLine[i] == afterMatchLine[j])
                {
                    afterMatchLine.Remove(beforeMatchLine[i]);
                    break;
                }
            }
        }   

        // NewMatchLine is the caller's list itself, now shortened, not a copy.
        NewMatchLine = afterMatchLine;
    }

    public List<List<int>> GetMatchLineToMatchStage()
    {
        List<List<int>> matchStages = new List<List<int>>();

        for (int i = 0; i < NewMatchLine.Count; i++)
        {
            // Ids 0–4 are rows, 5–9 columns, 10 the top-left to bottom-right diagonal and 11 the
            // other diagonal. Other ids add nothing.
            switch (NewMatchLine[i])
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    {
                        matchStages.Add(GetMatchStageHorizontalLines(NewMatchLine[i]));
                        break;
                    }
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    {
                        matchStages.Add(GetMatchLineVerticalLine(NewMatchLine[i])); 
                        break;
                    }
                case 10:
                {
                    matchStages.Add(GetMatchDiagonalRightToLeft());
                    break;
                }
                case 11:
                {
                    matchStages.Add(GetMatchDiagonalLeftToRight());
                    break;
                }
            }
        }
    
        return matchStages;
    }

    #region GetMatchLineToMatchStage

    List<int> GetMatchStageHorizontalLines(int lineIndex)
    {
        List<int> stages = new List<int>();
        for (int i = 0; i < BINGO_WIDTH; i++)
        {
            // Row 2 yields cells 10, 11, 12, 13 and 14.
            stages.Add(i + lineIndex * BINGO_WIDTH);
        }
        return stages;
    }

    List<int> GetMatchLineVerticalLine(int lineIndex)
    {
        List<int> stages = new List<int>();

        // Column ids start at 5, so id 7 is column 2 and yields 2, 7, 12, 17 and 22.
        lineIndex = lineIndex - 5;    // 配列の添字をそろえる.
        for (int i = 0; i < BINGO_HEIGHT; i++)
        {
            stages.Add(lineIndex + i * BINGO_WIDTH);
        }
        return stages;
    }

    List<int> GetMatchDiagonalRightToLeft()
    {
        List<int> stages = new List<int>();

        // 左上から右下に向かう線
        for (int i = 0; i < BINGO_WIDTH; i++)
        {
            int move = BINGO_WIDTH + 1;
            // Steps by 6 to give cells 0, 6, 12, 18 and 24.
            stages.Add(move * i);
        }

        return stages;
    }

    List<int> GetMatchDiagonalLeftToRight()
    {
        List<int> stages = new List<int>();

        // Starts at 1 and steps by 4 to give cells 4, 8, 12, 16 and 20.
        for (int i = 1; i < 6; i++)
        {
            int move = BINGO_WIDTH - 1;
            stages.Add(move * i);
        }

        return stages; 
    }

    #endregion

    /// <summary>
    /// Resourcesのステージ選択読み込みに使うパスを取得
    /// </summary>
    /// <param name="chapterIndex"></param>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public string GetBingoStageName(int chapterIndex, int stageIndex)
    {
        // Defaults to version 1 when no master entry matches the chapter.
        var version = 1;

        // コレクションのバージョンを取得
        for (int i = 0; i < BingoData.infos.Count; i++)
        {
            if (BingoData.infos[i].index == chapterIndex)
            {
                version = BingoData.infos[i].mapVersion;
                break;
            }
        }

        if (IsCollaborationEvent())
        {
            // Packs chapter and stage into five digits. Chapter 2, stage 13, version 3 gives
            // "bingoEvent00213-3", and "bingo00213-3" for a normal event.
            return EVENT_BINGO_MAP_FIRST_NAME + string.Format("{0:D5}", chapterIndex * 100 + stageIndex) + "-" + version;
        }
        return NORMAL_BINGO_MAP_FIRST_NAME + string.Format("{0:D5}", chapterIndex * 100 + stageIndex) + "-" + version;
    }

    public bool IsStartBingoTutorial()
    {
        return BingoData.isTutorial == 1;
    }

    #endregion

    #endregion

    void LateUpdate()
    {
        // Runs every frame and removes the button once the remaining time is 0 or less, including
        // whenever GetTime returns 0.
        if (GetTime() <= 0 && bingoEventButton != null)
        {
            HideBingoButton();
        }   
    }

    public int GetLastClearChapterIndex()
    {
        int lastClearIndex = 0;
        var lastIndex = bingoChapterData.Count - 1;
        // Walks back from the end, skipping unplayed entries and the dummy, and returns the first
        // played chapter's number. It returns 0 when none was played.
        for (int i = lastIndex; i >= 0; i--)
        {
            if (!bingoChapterData[i].IsNotPlayBingo())
            {
                lastClearIndex = bingoChapterData[i].chapterIndex;
                break;
            }
        }

        return lastClearIndex;
    }

    public int GetLastClearStageIndex()
    {
        int lastClearIndex = 0;

        var lastIndex = bingoChapterData.Count - 1;
        for (int i = lastIndex; i >= 0; i--)
        {
            if (!bingoChapterData[i].IsNotPlayBingo())
            {
                // Scans the played chapter's cells from the last one downward and returns the
                // first cleared cell as a 1-based stage number. Cell 11 gives 12, and 0 means no
                // clear was found.
                for (int j = bingoChapterData[i].stageData.Count -1; j > 0; j--)
                {
                    if (bingoChapterData[i].stageData[j] == BingoStageState.CLEAR_STAGE)
                    {
                        lastClearIndex = j + 1;
                        break;
                    }
                }
                break;
            }
        }

        return lastClearIndex;
    }

    public EventStageType GetStageType()
    {
        // Only a live, in-time collaboration bingo event on a bingo stage of chapter 1 maps to
        // eSnoopy; anything else is normal.
        if (ManagerData.Instance.IsBingoEvent()
            && ManagerData.Instance.CheckBingoEventTime()
            && ManagerWorld.IsBingoStage()
            && ManagerBingo.Instance.IsCollaborationEvent()
			&& ManagerWorld._selectBingoChapter == 1)
        {
            return EventStageType.eSnoopy;
        }
        else
        {
            return EventStageType.eNormal;
        }
    }

    /// <summary>
    /// 格納用のデータ.
    /// 各チャプター情報・ステージ情報
    /// マスターデータからもらってくる
    /// </summary>
    public class BingoChapterData
    {
        /// <summary>
        /// ダミー
        /// </summary>
        public bool isDummyData;

        /// <summary>
        /// チャプター番号
        /// </summary>
        public int chapterIndex;

        /// <summary>
        /// チャプタータイプ
        /// </summary>
        public int chapterType;

        /// <summary>
        /// true：受け取り済み，false：受け取っていない.
        /// </summary>
        public int isStepReward;

        /// <summary>
        /// マックス達成報酬を受け取っているか.
        /// </summary>
        public int isMaxReward;


		/// <summary>
		/// プレイヤーが現在進めているビンゴの連鎖
		/// </summary>
		public int currentBingoStep;

        /// <summary>
        /// ビンゴしていればステップ達成，マックス達成報酬獲得可能状態.
        /// </summary>
        public List<BingoStepRewardInfo> stepRewardInfos; /*報酬*/

        /// <summary>
        /// 盤面のステージ状態.
        /// </summary>
        public List<BingoStageState> stageData;

        /// <summary>
        /// ラッキーステージ.
        /// </summary>
        public List<BingoLuckyRewardInfo> luckyStageInfos;



        #region GetterSetter

        /// <summary>
        /// Luckyステージかどうか
        /// </summary>
        /// <param name="stageIndex"></param>
        /// <returns></returns>
        public bool IsLuckyStage(int stageIndex)
        {
            // The dummy entry never has lucky stages, and a null lucky list also gives false.
            if (isDummyData)
            {
                return false;
            }

            if (luckyStageInfos != null)
            {
                for (int i = 0; i < luckyStageInfos.Count; i++)
                {
                    // Matches on the lucky entry's index field, using the same numbering the
                    // caller passes in.
                    if (luckyStageInfos[i].index == stageIndex)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// どこのステージを光らせるか.
        /// </summary>
        /// <returns></returns>
        public List<int> GetMatchBingoLine()
        {
            var matchIndex = new List<int>();
            // The dummy has no stageData, so it returns an empty list before any cell access.
            if (isDummyData)
            {
                return matchIndex;
            }

            // 横ラインかどうか判定　1～5個
            for (var j = 0; j < BINGO_WIDTH; j++)
            {
                // A row counts only when all five of its cells are CLEAR_STAGE. SELECT_STAGE cells
                // do not count.
                int clearStageCount = 0;
                for (var i = 0; i < BINGO_WIDTH; i++)
                {
                    if (stageData[i + j * BINGO_WIDTH] == BingoStageState.CLEAR_STAGE)
                    {
                        clearStageCount++;
                    }
                }

                if (clearStageCount == BINGO_WIDTH)
                {
                    matchIndex.Add(j);    // 横ライン
                }
            }

            // 縦ラインかどうか判定　6～10個
            for (var j = 0; j < BINGO_WIDTH; j++)
            {
                // Walks down column j (cells j, j+5, j+10, j+15, j+20) and records it as j+5.
                int clearStageCount = 0;
                for (var i = 0; i < BINGO_WIDTH; i++)
                {
                    if (stageData[j + i * BINGO_WIDTH] == BingoStageState.CLEAR_STAGE)
                    {
                        clearStageCount++;
                    }
                }

                if (clearStageCount == BINGO_WIDTH)
                {
                    matchIndex.Add(j + 5); // 横ラインと被らないように
                }
            }

            // 対角線右から左に.
            int clearStageC = 0;
            // Cells divisible by 6 below 25 are 0, 6, 12, 18 and 24, the main diagonal, recorded
            // as id 10.
            for (var i = 0; i < BINGO_WIDTH * BINGO_HEIGHT; i++)
            {
                if (i % 6 == 0 && i < 25)
                {
                    if (stageData[i] == BingoStageState.CLEAR_STAGE)
                    {
                        clearStageC++;
                    }                     
                }
            }

            if (clearStageC == 5)
            {
                matchIndex.Add(10); // 11番目のビンゴ  　  
            }

            // 対角線左から右に.
            clearStageC = 0;
            // Cells 4, 8, 12, 16 and 20 pass the test, the other diagonal, recorded as id 11.
            for (var i = 0; i < BINGO_WIDTH * BINGO_HEIGHT -1; i++)
            {
                if (i % 4 == 0 && i > 0)
                {
                    if (stageData[i] == BingoStageState.CLEAR_STAGE)
                    {
                        clearStageC++;
                    }
                }
            }

            if (clearStageC == 5)
            {
                matchIndex.Add(11);// 12番目のビンゴ
            }

            return matchIndex;
        }

        public int GetMatchBingoLineCount()
        {
            // The dummy always reports zero lines.
            if (isDummyData)
            {
                return 0;
            }
            // 何ビンゴしているか取得.
            return GetMatchBingoLine().Count;
        }

        /// <summary>
        /// 盤面のクリア済みステージの数
        /// </summary>
        /// <returns></returns>
        public int GetClearStageCount()
        {
            // Counts only CLEAR_STAGE cells and stays 0 for the dummy.
            int count = 0;    // クリア数

            if (!isDummyData)
            {
                for (int i = 0; i < stageData.Count; i++)
                {
                    if (stageData[i] == BingoStageState.CLEAR_STAGE)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// ステージのクリア状況
        /// </summary>
        /// <param name="stageIndex"></param>
        /// <param name="state"></param>
        public void SetStageState(int stageIndex, BingoStageState state)
        {
            if (!isDummyData)
            {
                // stageIndex is 1-based, and 0 or above 25 throws ArgumentOutOfRangeException. The
                // dummy is left untouched.
                stageData[stageIndex - 1] = state;
            }
        }

        /// <summary>
        /// 選択中ステージをさせないようにする
        /// </summary>
        public void SetSelectStageToNoneClearStage()
        {
            if (!isDummyData)
            {
                // Turns every selected cell back to not cleared and leaves cleared cells as they
                // are.
                for (int i = 0; i < stageData.Count; i++)
                {
                    if (stageData[i] == BingoStageState.SELECT_STAGE)
                    {
                        stageData[i] = BingoStageState.NONE_CLEAR_STAGE;
                    }
                    
                }
            }
        }

        /// <summary>
        /// すべてビンゴしているか
        /// </summary>
        /// <returns></returns>
        public bool IsAllClearBingo()
        {
            if (isDummyData)
            {
                return false;
            }
            
            // True only when every cell is CLEAR_STAGE; one selected or untouched cell makes it
            // false.
            for (int i = 0; i < stageData.Count; i++)
            {
                if(stageData[i] != BingoStageState.CLEAR_STAGE)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 未挑戦か
        /// </summary>
        /// <returns></returns>
        public bool IsNotPlayBingo()
        {
            if (isDummyData)
            {
                return true;
            }


            // A selected cell also counts as played, so a board with only a current stage is not
            // untried.
            for (int i = 0; i < stageData.Count; i++)
            {
                if (stageData[i] != BingoStageState.NONE_CLEAR_STAGE)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

    }
}

#region CachingItem
[Serializable]
public class ProtocolCaching_useItem{
	/// <summary>
	/// Timestamp of the item use.
	/// </summary>
	public int	ts;		//timestamp
	public int	index;	//アイテムインデックス
	public int	stageno;
	/// <summary>
	/// Defaults to -1 until a value is assigned.
	/// </summary>
	public int	stageex = -1;

}

#endregion

#region CachingStageStart
[Serializable]
public class ProtocolCaching_gameStart{
	public int	ts;		//timestamp
	public int	stageno;
	public int	stageex = -1;

	/// <summary>
	/// Both arrays hold eight slots from construction.
	/// </summary>
	public int[]	itemf = new int[8];		//使用したアイテム構成(前)
	public int[]	item = new int[8];		//使用したアイテム数(後)

}

//▼ゲームで勝利した時のキャッシュデータ(1ステージ)

#endregion

#region CachingStageClear
[Serializable]
public class ProtocolCaching_gameClaer{
	public int	ts;		//timestamp
	public int	stageno;
	/// <summary>
	/// Moves left at the clear.
	/// </summary>
	public int	leftMove;
	public int	star;
	public int	score;
	public int	openchapter;
	public int	addexstage;
	public int	prog1;
	public int	prog2;
	/// <summary>
	/// Defaults to -1 like the other caching records.
	/// </summary>
	public int	stageex = -1;

}

//▼ゲームを継続した時のキャッシュデータ(5スロハート消費で再開)

#endregion

#region CachingStageConitue
[Serializable]
public class ProtocolCaching_gameContinue{
	public int	ts;		//timestamp
	public int	stageno;
	/// <summary>
	/// Defaults to -1 like the other caching records.
	/// </summary>
	public int	stageex = -1;

}
#endregion




[Serializable]
public class ProtocolCaching {
	//実体
	public Protocol_user	user;
	/// <summary>
	/// Empty until assigned, never null, on a new instance.
	/// </summary>
	public string			mid = string.Empty;	//形式, フラグ(これはメイン複写ごとに必要)
	public int				lastts;				//通信を行うごとにサーバー返答のあったtsに更新する（連続処理における　最後のts）
	public int				cdnversion;			//直近でのcdn_version

	//キャッシュ処理用
	public List<ProtocolCaching_useItem>	gameItem = new List<ProtocolCaching_useItem>();
	public List<ProtocolCaching_gameStart>	gameStart   = new List<ProtocolCaching_gameStart>();
	public List<ProtocolCaching_gameClaer>	gameClear   = new List<ProtocolCaching_gameClaer>();
	public List<ProtocolCaching_gameContinue> gameContinue = new List<ProtocolCaching_gameContinue>();
}

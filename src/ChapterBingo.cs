/*
 * Shows one chapter's 5x5 bingo board and its two line-count rewards. Start either writes a
 * placeholder message for dummy chapter data, or loads the frame texture, builds 25 stage items in
 * row-major order, marks the centre start stage and sets the completion texture. Chapter data
 * comes from the ManagerBingo singleton by ChapterIndex on every access. List position i matches
 * stageData[i] and StageIndex i + 1. Outside callers then drive refreshes, matched-line flags and
 * stage animations. Reward claims go to the server through ManagerCommand, and its callback
 * updates the chapter data and the reward buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class ChapterBingo : MonoBehaviour
{
	/// <summary>
	/// Matched lines needed before the first reward button can be enabled; the second reward needs
	/// 12, which is the full MAX_MATCH_LINE_COUNT.
	/// </summary>
	public const int FIRST_REWARD_CONDITION = 6;
	public const int SECOND_REWARD_CONDITION = 12;

    private const string ENABLE_REWARD_BUTTON_BG_NAME = "flowerevent_rewardBT1";
    private const string DISABLE_REWARD_BUTTON_BG_NAME = "flowerevent_rewardBT0";

    private const string ANIMAL_ICON_PATCH = "Animal/animalicon";
    private const string ITEMBOX_IMG_PATH = "UI/";
    private const string ITEMBOX_IMG_NAME = "bingo_itembox";
    private const string DECO_IMG_PATH = "/World/BonusDeco/bonusdeco";

    private const string COMMAND_BINGO_GETREWARD = "getBingoReward.php";

    private const float STAGE_SPACE_X = 95.0f;
    private const float STAGE_SPACE_Y = 95.0f;

    private const int BINGO_SIZE_WIDTH = 5;
    private const int BINGO_SIZE_HEIGHT = 5;

    /// <summary>
    /// Row-major index of the centre cell, row 2 column 2 (2 * 5 + 2), used as the starting stage.
    /// </summary>
    private const int START_BUTTON_INDEX = 12;

    private const int FIRST_REWARD_INDEX = 0;
    private const int SECOND_REWARD_INDEX = 1;

    /// <summary>
    /// 5 rows + 5 columns + 2 diagonals on the 5x5 board.
    /// </summary>
    private const int MAX_MATCH_LINE_COUNT = 12;

    /// <summary>
    /// Local position of the top-left cell; each later cell steps right by STAGE_SPACE_X and down
    /// by STAGE_SPACE_Y.
    /// </summary>
    private readonly Vector3 INIT_STAGE_POS = new Vector3(-190.0f, 110.0f, 0);

    [SerializeField]
    private GameObject stagePanel;
    [SerializeField]
    private GameObject bingoStageObj;

    [SerializeField]
    private UILabel stageClearLabel;
    [SerializeField]
	private UILabel bingoLimitTime;
	[SerializeField]
	private UISlider stageClearGuage;

	[SerializeField]
	private UITexture mainFrame;
	[SerializeField]
	private UITexture bonusFrame;
	[SerializeField]
	private UITexture bingoComplete;
	
    [SerializeField]
    private List<BingoReward> bingoRewards = new List<BingoReward>();
		
    [SerializeField]
    private UILabel dummyChapterMessage;
    
    /// <summary>
    /// CreateStages fills this in row-major order, and every index-based lookup in this class
    /// relies on that order matching chapterData.stageData.
    /// </summary>
    private List<ItemBingoStage> bingoStages = new List<ItemBingoStage>();

	public int Index
	{ 
		get; 
        set; 
    }
    public int ChapterIndex
    { 
		get; 
        set; 
    }

    /// <summary>
    /// Not cached: each access asks the manager again, so it reflects whatever the manager
    /// currently holds for ChapterIndex.
    /// </summary>
    public ManagerBingo.BingoChapterData chapterData
    {
        get
        {
            return MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(ChapterIndex);
        }
    }

	/// <summary>
	/// Expects every stage item and this object to carry a BoxCollider.
	/// </summary>
	public void SetBoxCollider( bool enable )
    {	
		var cnt = bingoStages.Count;
		for( int i = 0 ; i < cnt ; i++ )
		{
			bingoStages[i].GetComponent<BoxCollider>().enabled = enable;
		}		
		gameObject.GetComponent<BoxCollider>().enabled = enable;
	}
	
    private IEnumerator Start()
    {
        // Dummy chapters get only the message; no stages are built, so bingoStages stays empty for
        // them.
        if (!chapterData.isDummyData)
        {            
            SetBingoFrameUI();
            // Stages must exist before SetStartButtonUI, which indexes
            // bingoStages[START_BUTTON_INDEX].
            CreateStages();
            SetStartButtonUI();
            SetCompleteTexture();
        }
        else
        {            
            SetDummyChapterMessage();
        }

        yield return null;
    }    

    private void SetDummyChapterMessage()
    {
        if (dummyChapterMessage != null)
        {
            dummyChapterMessage.text = Global._instanse.GetString(EString.BINGO_DUMMY_CHAPTER_MESSAGE);
        }        
    }

    private void SetCompleteTexture()
    {
        if (chapterData.IsAllClearBingo())
        {
			bingoComplete.gameObject.SetActive( true );
		}
        else
        {
            bingoComplete.gameObject.SetActive(false);
        }
    }


    private void SetBingoFrameUI()
    {
        // StartCoroutine runs the routine up to its first yield at once, so the main frame texture
        // is set before CreateStages runs.
        StartCoroutine(SetBingoFrameUIRoutine());
    }

    private IEnumerator SetBingoFrameUIRoutine()
    {
        yield return StartCoroutine(SetMainFrameRoutine());
    }

    private IEnumerator SetMainFrameRoutine()
    {
        string fileName = ManagerBingo.GetMainFrameBGName(ChapterIndex, chapterData.chapterType);
        
        mainFrame.mainTexture = MonoSingleton<ManagerBingo>.Instance.GetChapterMainBG(fileName);

        mainFrame.MakePixelPerfect();

        yield return null;
    }

    

    private IEnumerator SetBonusFrameRoutine()
    {
        string fileName = ManagerBingo.GetBonusFrameBGName(ChapterIndex, chapterData.chapterType);

        // Steps the loader enumerator by hand and passes on each value it yields; the last Current
        // value is then taken as the texture.
        var www = PhotoHelp.WWW_LoadImage(Global.cdnAddress + ManagerBingo.GetBingoResourcesCdnPath() + fileName, false);
        while (www.MoveNext())
        {
            yield return www.Current;
        }
        
        // The as cast gives null if the loader's last value is not a Texture.
        bonusFrame.mainTexture = www.Current as Texture;
        bonusFrame.MakePixelPerfect();
        
        yield return null;
    }

    private void SetMatchBingoGuageUI()
    {
        // For example, 6 matched lines gives the text 6/12 and a gauge value of 0.5.
        stageClearLabel.text = chapterData.GetMatchBingoLineCount() + "/" + MAX_MATCH_LINE_COUNT;
        stageClearGuage.value = (float)chapterData.GetMatchBingoLineCount() / (float)MAX_MATCH_LINE_COUNT;
    }

    private void CreateStages()
    {
        for (int i = 0; i < BINGO_SIZE_HEIGHT; ++i)
        {
            for (int j = 0; j < BINGO_SIZE_WIDTH; ++j)
            {
                ItemBingoStage StageObject = CreateStage();
                StageObject = SetStageState(StageObject, j, i);
                // For example, column 2, row 2 (the centre) lands at (-190 + 190, 110 - 190) = (0,
                // -80), and column 4, row 4 lands at (190, -270).
                StageObject.transform.localPosition = (INIT_STAGE_POS) + (Vector3.right * STAGE_SPACE_X * j) + (Vector3.down * STAGE_SPACE_Y * i);
                
                bingoStages.Add(StageObject);
            }
        }
    }

    private void GetBingoFirstRward()
    {        
        string serialized = string.Empty;
        // Parameters are a leading comma, the chapter, then 0 for the first reward; chapter 3
        // gives ",3,0".
        serialized += ","+ChapterIndex;
        serialized += ",0";

        ManagerCommand.instanse.AddCommend(COMMAND_BINGO_GETREWARD, serialized, new CommandDelegate(CommandDelegate_GetBingoReward), 0.5f);
    }

    private void GetBingoSecondReward()
    {        
        string serialized = string.Empty;
        // Same request, with 1 selecting the second reward.
        serialized += ","+ChapterIndex;
        serialized += ",1";

        ManagerCommand.instanse.AddCommend(COMMAND_BINGO_GETREWARD, serialized, new CommandDelegate(CommandDelegate_GetBingoReward), 0.5f);
    }

    private void CommandDelegate_GetBingoReward(int result, string data, int caching)
    {
        // Only result 1 is handled; any other result leaves the data and the buttons unchanged.
        if (result == 1)
        {
            var data_Prefix = JsonReader.Deserialize<ProtocolBingoStepReward>(data);

            for (int i = 0; i < data_Prefix.ClearReward.Count; ++i)
            {
                // Claimed rewards are appended to the manager's StepRewardData list, which is not
                // cleared here.
                MonoSingleton<ManagerBingo>.Instance.StepRewardData.Add(data_Prefix.ClearReward[i]);
            }

            // The server flags overwrite the local chapter data, then a flag of 1 disables the
            // matching button so the reward cannot be claimed again.
            chapterData.isStepReward = data_Prefix.isStepReward;
            chapterData.isMaxReward = data_Prefix.isMaxReward;

            if (data_Prefix.isStepReward == 1)
            {
                SetFirstRewardState(false);
            }

            if (data_Prefix.isMaxReward == 1)
            {
                SetSecondRewardState(false);
            }

            // Opens the reward window only when none is open already.
            if (WindowBingoReward.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowbingoReward", false, false, null);
            }
        }
    }
    
    private ItemBingoStage CreateStage()
    {
        ItemBingoStage StageObject = NGUITools.AddChild(stagePanel, bingoStageObj).GetComponent<ItemBingoStage>();
        return StageObject;
    }

    private ItemBingoStage SetStageState(ItemBingoStage stage, int indexX, int indexY)
    {
        // Row-major: column 2, row 1 gives position 7 and StageIndex 8, because stage indices
        // start at 1.
        int arrayPosition = indexX + (indexY * BINGO_SIZE_WIDTH);
        stage.ChapterIndex = ChapterIndex;
        stage.StageIndex = arrayPosition + 1;
        stage.state = chapterData.stageData[arrayPosition];
        return stage;
    }

    private void SetRewardButton()
    {
        SetRewardUI();
        SetRewardButtonState();
    }
       
    private void SetRewardButtonState()
    {
        SetFirstRewardState();
        SetSecondRewardState();
    }

    private void SetFirstRewardState()
    {
        // Disabled until 6 lines are matched, and again once isStepReward shows the reward was
        // taken.
        if (chapterData.GetMatchBingoLineCount() < FIRST_REWARD_CONDITION || chapterData.isStepReward > 0)
        {
            SetFirstRewardState(false);
        }
        else
        {
            SetFirstRewardState(true);
        }
    }

    /// <summary>
    /// The collider and the sprite change together, so the button's look matches whether it can be
    /// tapped.
    /// </summary>
    private void SetFirstRewardState(bool enable)
    {
        if (enable)
        {            
            bingoRewards[FIRST_REWARD_INDEX].rewardButton.GetComponent<BoxCollider>().enabled = true;
            bingoRewards[FIRST_REWARD_INDEX].rewardButtonBG.spriteName = ENABLE_REWARD_BUTTON_BG_NAME;
        }
        else
        {            
            bingoRewards[FIRST_REWARD_INDEX].rewardButton.GetComponent<BoxCollider>().enabled = false;
            bingoRewards[FIRST_REWARD_INDEX].rewardButtonBG.spriteName = DISABLE_REWARD_BUTTON_BG_NAME;
        }
    }

    private void SetSecondRewardState()
    {
        // Same rule with 12 lines and isMaxReward.
        if (chapterData.GetMatchBingoLineCount() < SECOND_REWARD_CONDITION || chapterData.isMaxReward > 0)
        {
            SetSecondRewardState(false);
        }
        else
        {
            SetSecondRewardState(true);
        }
    }

    private void SetSecondRewardState(bool enable)
    {
        if (enable)
        {            
            bingoRewards[SECOND_REWARD_INDEX].rewardButton.GetComponent<BoxCollider>().enabled = true;
            bingoRewards[SECOND_REWARD_INDEX].rewardButtonBG.spriteName = ENABLE_REWARD_BUTTON_BG_NAME;
        }
        else
        {
            bingoRewards[SECOND_REWARD_INDEX].rewardButton.GetComponent<BoxCollider>().enabled = false;
            bingoRewards[SECOND_REWARD_INDEX].rewardButtonBG.spriteName = DISABLE_REWARD_BUTTON_BG_NAME;
        }
    }

    private void SetRewardUI()
    {
        SetFirstRewardUI();
        SetSecondRewardUI();
    }
    
    private void SetFirstRewardUI()
    {
        // Skips chapter data with no step reward entries; the first reward shows a sprite and a
        // count.
        if (chapterData.stepRewardInfos.Count > FIRST_REWARD_INDEX)
        {
            bingoRewards[FIRST_REWARD_INDEX].rewardImg.spriteName = GetRewardSpriteName((BingoRewardType)chapterData.stepRewardInfos[FIRST_REWARD_INDEX].type);
            bingoRewards[FIRST_REWARD_INDEX].rewardCount.text = chapterData.stepRewardInfos[FIRST_REWARD_INDEX].value.ToString();
        }
    }

    private void SetSecondRewardUI()
    {
        if (chapterData.stepRewardInfos.Count > SECOND_REWARD_INDEX)
        {
            int type = (int)chapterData.stepRewardInfos[SECOND_REWARD_INDEX].type;

            // Types 0 and 12 each load a texture from a path built with the reward value; for
            // example, value 5 with type 0 loads Animal/animalicon5. Other types show the generic
            // item box, and all three branches clear the count text.
            if (type == 0)
            {
                bingoRewards[SECOND_REWARD_INDEX].rewardTexture.mainTexture = Resources.Load(ANIMAL_ICON_PATCH + chapterData.stepRewardInfos[SECOND_REWARD_INDEX].value.ToString()) as Texture;
                bingoRewards[SECOND_REWARD_INDEX].rewardTexture.MakePixelPerfect();
                bingoRewards[SECOND_REWARD_INDEX].rewardTexture.transform.localScale = Vector3.one * 0.8f;
                bingoRewards[SECOND_REWARD_INDEX].rewardCount.text = string.Empty;
            }
            else if (type == 12)
            {
                bingoRewards[SECOND_REWARD_INDEX].rewardTexture.mainTexture = Resources.Load(DECO_IMG_PATH + chapterData.stepRewardInfos[SECOND_REWARD_INDEX].value.ToString() + "_1") as Texture;
                bingoRewards[SECOND_REWARD_INDEX].rewardTexture.MakePixelPerfect();
                bingoRewards[SECOND_REWARD_INDEX].rewardCount.text = string.Empty;
            }
            else
            {
                bingoRewards[SECOND_REWARD_INDEX].rewardTexture.mainTexture = Resources.Load(ITEMBOX_IMG_PATH+ITEMBOX_IMG_NAME) as Texture;
                bingoRewards[SECOND_REWARD_INDEX].rewardTexture.MakePixelPerfect();
                bingoRewards[SECOND_REWARD_INDEX].rewardTexture.transform.localScale = Vector3.one * 0.8f;
                bingoRewards[SECOND_REWARD_INDEX].rewardCount.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Reward types not listed fall back to the item box sprite name.
    /// </summary>
    public static string GetRewardSpriteName( BingoRewardType type )
    {
        switch( type ){
            case BingoRewardType.CLOVER:            return "gift101";
            case BingoRewardType.CHERRY:            return "gift103";
            case BingoRewardType.DIAMOND:           return "gift102";
            case BingoRewardType.APPLE:	            return "gift104";
            case BingoRewardType.LINE_BOMB:	        return "gift105";
            case BingoRewardType.DOUBLE_BOMB:       return "gift106";
            case BingoRewardType.RAINBOW_BOMB:      return "gift107";
            case BingoRewardType.SCORE_UP:          return "gift108";
            case BingoRewardType.ANIMAL_SUMMON_TYPE01:  return "gift112";
            case BingoRewardType.ANIMAL_SUMMON_TYPE02:  return "gift111";
            case BingoRewardType.ANIMAL_SUMMON_TYPE03:  return "gift110";

            default:
                return ITEMBOX_IMG_NAME;
        }
    }

    /// <summary>
    /// Copies state by position, so bingoStages must be in the same order as stageData; call
    /// RefreshUI afterwards to redraw.
    /// </summary>
    public void RefreshData()
    {
        for (int i = 0; i < bingoStages.Count; ++i)
        {
            bingoStages[i].state = chapterData.stageData[i];
        }
    }

    public void RefreshUI()
    {
        for (int i = 0; i < bingoStages.Count; ++i)
        {
            bingoStages[i].RefreshUI();
        }
    }

    public void SetBingoLimitTimeText(string text)
    {        
        if (bingoLimitTime != null)
        {
            bingoLimitTime.text = text;
        }
    }

    private void SetStartButtonUI()
    {
        if (chapterData.IsNotPlayBingo())
        {
            // Overrides the centre stage's loaded state and redraws it, so an unplayed board has a
            // start point.
            bingoStages[START_BUTTON_INDEX].state = BingoStageState.START_STAGE;
            bingoStages[START_BUTTON_INDEX].RefreshUI();
        }
    }

    public void SetMatchFlag( int lineIndex )
    {
        // Line indices 0-4 are rows, 5-9 are columns, and 10 and 11 are the diagonals; any other
        // value changes nothing.
        switch (lineIndex)
        {
            case 0: 
            case 1:
            case 2: 
            case 3:
            case 4: SetMatchFlagHorizontalLines(lineIndex);
                break;

            case 5:
            case 6:
            case 7:
            case 8:
            // Columns follow the 5 rows, so 5..9 maps to column 0..4.
            case 9: SetMatchFlagVerticalLine(lineIndex - BINGO_SIZE_HEIGHT);
                break;
            
            case 10: SetMatchDiagonalRightToLeft();
                break;
            
            case 11: SetMatchDiagonalLeftToRight();
                break;
        }
    }

    private void SetMatchFlagHorizontalLines(int lineIndex)
    {
        for (int i = 0; i < ChapterBingo.BINGO_SIZE_WIDTH; ++i)
        {
            // For example, row 3 flags positions 15 to 19.
            bingoStages[i + (lineIndex * BINGO_SIZE_HEIGHT)].IsMatchStage = true;
        }
    }

    private void SetMatchFlagVerticalLine(int lineIndex)
    {
        for (int i = 0; i < BINGO_SIZE_HEIGHT; ++i)
        {            
            // For example, column 2 flags positions 2, 7, 12, 17 and 22.
            bingoStages[lineIndex + (i * BINGO_SIZE_WIDTH)].IsMatchStage = true;
        }
    }

    private void SetMatchDiagonalRightToLeft()
    {
        for (int i = 0; i < BINGO_SIZE_HEIGHT; ++i)
        {
            int indexAdd = BINGO_SIZE_WIDTH + 1;
            // Steps of 6 flag 0, 6, 12, 18 and 24, from top-left to bottom-right.
            bingoStages[indexAdd * i].IsMatchStage = true;
        }
    }

    private void SetMatchDiagonalLeftToRight()
    {
        // Starts at 1, so steps of 4 flag 4, 8, 12, 16 and 20, from top-right to bottom-left;
        // starting at 0 would include position 0 and miss 20.
        for (int i = 1; i <= BINGO_SIZE_HEIGHT; ++i)
        {
            int indexMinus = BINGO_SIZE_WIDTH - 1;
            bingoStages[indexMinus * i].IsMatchStage = true;
        }
    }

    public void SetStageState()
    {
        // AfterSelectStage holds 1-based StageIndex values and is matched by search, while the
        // BeforeSelectStage entries below are used directly as list positions.
        foreach (int afterIndex in MonoSingleton<ManagerBingo>.Instance.AfterSelectStage)
        {
            for (int i = 0; i < bingoStages.Count; ++i)
            {                
                if (bingoStages[i].StageIndex == afterIndex)
                {
                    bingoStages[i].HideAfterSelectStage();
                }
            }
        }

        foreach (int beforeIndex in MonoSingleton<ManagerBingo>.Instance.BeforeSelectStage)
        {
            bingoStages[beforeIndex].ShowBeforeSelectStage();
        }
    }

    public void SetClearStageAnimation()
    {        
        for (int i = 0; i < bingoStages.Count; ++i)
        {
            // Compares with the 1-based StageIndex, not the list position.
            if (bingoStages[i].StageIndex == ManagerWorld._selectBingoStage)
            {                
                bingoStages[i].clearStage();
            }
        }        
    }

    public void SetNoneClearStageAnimation()
    {
        for (int i = 0; i < MonoSingleton<ManagerBingo>.Instance.BeforeSelectStage.Count; ++i)
        {
            int findIndex = MonoSingleton<ManagerBingo>.Instance.BeforeSelectStage[i];            
            // Every before-select stage except the chosen one reverts to its not-cleared look.
            if (bingoStages[findIndex].StageIndex != ManagerWorld._selectBingoStage)
            {
                bingoStages[findIndex].selectToNoneClearStage();
            }
        }
    }

    public void SetNextStageAnimation()
    {
        foreach (int afterIndex in MonoSingleton<ManagerBingo>.Instance.AfterSelectStage)
        {
            for (int i = 0; i < bingoStages.Count; ++i)
            {
                if (bingoStages[i].StageIndex == afterIndex)
                {
                    bingoStages[i].ShowNextStage();
                }
            }
        }
    }

    public void bingoStageShow()
    {
        List<ItemBingoStage> showLineStage = new List<ItemBingoStage>();
        List<List<int>> AllMatchLines = MonoSingleton<ManagerBingo>.Instance.GetMatchLineToMatchStage();

        foreach (var lines in AllMatchLines)
        {
            for (int i = 0; i < lines.Count; ++i)
            {
                // Crossing lines share cells; the centre, for example, lies on four lines. The
                // Contains check makes each stage animate once.
                if (!showLineStage.Contains(bingoStages[lines[i]]))
                {
                    showLineStage.Add(bingoStages[lines[i]]);
                }
            }
        }
        for (int i = 0; i < showLineStage.Count; i++)
        {
            showLineStage[i].ShowBingoStage();
        }
    }

	/// <summary>
	/// 모든 스테이지가 CLEAR_STAGE가 됐는지 체크한다.
	/// </summary>
	/// <returns><c>true</c>, if stage all clear was checked, <c>false</c> otherwise.</returns>
	public bool CheckStageAllClear()
	{
		// An empty board, such as a dummy chapter's, counts as all clear.
		for( var i = 0; i < bingoStages.Count; ++i )
		{
			if( bingoStages[i].state != BingoStageState.CLEAR_STAGE )
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// 연출용 빙고 스테이지 처리
	/// </summary>
	public void BingoAllStage()
	{
		for(int i = 0; i < bingoStages.Count; ++i)
		{
			bingoStages[i].ShowBingoStage();
		}
	}

	public bool isLeft3Stage()
	{
		int clearCount = 0;
		for(int i = 0; i < bingoStages.Count; ++i)
		{
			if( bingoStages[i].state == BingoStageState.CLEAR_STAGE )
				clearCount++;
		}
		// True when 23 or more of the 25 stages are cleared, which means at most 2 remain.
		return clearCount > BINGO_SIZE_WIDTH * BINGO_SIZE_HEIGHT - 3;
	}

	private bool isCompleteBingo()
	{
		// Same check as CheckStageAllClear.
		for(int i = 0; i < bingoStages.Count; ++i)
		{
			if( bingoStages[i].state != BingoStageState.CLEAR_STAGE)
				return false;
		}
		return true;
	}
}

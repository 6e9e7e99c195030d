/*
 * Shows the bingo event window: one horizontally scrolling panel per chapter, a row of five
 * chapter-state slots, a reward strip and a countdown of the remaining event time. Awake hooks the
 * scroll view callbacks, picks the starting chapter and builds the state slots. Start then builds
 * the chapter panels from ManagerBingo's chapter list and places them around the current chapter.
 * Dragging, momentum callbacks and the arrow buttons all update currentChapterIndex and refresh
 * arrows, visible pages, rewards and slots from it. When ManagerBingo reports a freshly cleared
 * stage, DirectionRoutine plays the clear sequence and opens a reward window for each pending
 * reward list in turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

public class WindowBingo : WindowBase 
{
	/// <summary>
	/// Used both as the number of chapter-state slots and as the modulus that decides when the slot
	/// row must be rebuilt.
	/// </summary>
	public const int CHAPTER_STATE_VIEW_SCROLL_DEFAULT_STAGE_COUNT = 5;
	private const float SIZE_WIDTH = 96f;
	private const float SIZE_HEIGHT = 96f;
	/// <summary>
	/// Horizontal gap between chapter panels: CreateChapterPanel places panel i at x = i * 720, and
	/// the arrow buttons move the scroll view by this amount.
	/// </summary>
	private const float BINGO_SPACE_WIDTH = 720f;	
	private const float ITEM_SPACE_WIDTH = 122f;	
	private const float ITEM_SPACE_HEIGHT = 13f;
	private const int MIN_PAGE_COUNT = 1;
	
	[SerializeField]
	private GameObject chapterBingoObj;
	
	[SerializeField]
	private GameObject dummyChapterBingoObj;
	
	[SerializeField]
	private GameObject clippedPanel;
	
	[SerializeField]
	private UICenterOnChild centerOnChild;	
	
	[SerializeField]
	private UIScrollView scrollView;
	
	[SerializeField]
	private GameObject leftArrowIcon;	
	
	[SerializeField]
	private GameObject rightArrowIcon;

	[SerializeField]
	private GameObject stateRoot;	

    [SerializeField]
    private GameObject collabrationStateRoot;
	
	[SerializeField]
	private GameObject statePanel;

	[SerializeField]
	private GameObject itemBingoStateObj;
	
	[SerializeField]
	private GameObject itemBingoEffectObj;	

	[SerializeField]
	private BingoRewardState bingoRewardState;

	[SerializeField]
	private GameObject bingoCompleteEffect;
	
	public AnimationCurve stageClearAnimationCurve;
	public AnimationCurve nonclearStageHideAnimationCurve;
	public AnimationCurve showStageAnimationCurve;

	/// <summary>
	/// Local position of slot 0 in the chapter-state row; each later slot is offset from here by
	/// ITEM_SPACE_WIDTH.
	/// </summary>
	private readonly Vector3 INIT_ITEM_BINGO_CHAPTER_STATE_POSITION = new Vector3(-244.6f, -9.5f, 0f);
	private readonly Vector3 INIT_STAGE_BLOCK_POSITION = new Vector3( -192f, 109f, 0f );
	

	
	public AnimationCurve _curveTreeScaleOut = new AnimationCurve( new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f) );
	public AnimationCurve _curveTreeScaleIn = new AnimationCurve( new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f) ); 

	/// <summary>
	/// The five state slots, filled by CreateBingoChapterState outside collaboration events; slot i
	/// shows chapter first + i, where first is the first chapter of the current group of five.
	/// </summary>
	public List<ItemBingoChapterState> bingoChapterStates = new List<ItemBingoChapterState>();
	public static WindowBingo instance = null;

	public int currentChapterIndex
	{
		get;
		set;
	}
	public int beforeCurrentChapterIndex
	{
		get;
		set;
	}
	/// <summary>
	/// Scratch value for the chapter found under the scroll view's center during momentum moves.
	/// </summary>
	int tempChapterIndex = 1;

	/// <summary>
	/// Same value as BINGO_SPACE_WIDTH, but SetPos uses this field when laying panels out around
	/// the selected chapter.
	/// </summary>
	float PANEL_SPACE = 720;
	/// <summary>
	/// True while DirectionRoutine runs; it stops BtnClose and OnWindowOpen from acting
	/// mid-sequence.
	/// </summary>
	public bool isEventOn = false;
	bool isDragWindow = false;

	/// <summary>
	/// One ChapterBingo per panel, in the order of bingoChapterData, skipping dummy entries during
	/// collaboration events.
	/// </summary>
	List<ChapterBingo> bingos = new List<ChapterBingo>();
	/// <summary>
	/// Re-read from ManagerBingo on every access, so each loop iteration queries the manager again.
	/// </summary>
	public List<ManagerBingo.BingoChapterData> bingoChapterData
	{
		get
		{
			return MonoSingleton<ManagerBingo>.Instance.GetBingoChapterDatas();
		}
	}

	/// <summary>
	/// SetData runs here, before Start, so the scroll callbacks, the current chapter and the state
	/// slots exist before Init builds and positions the panels.
	/// </summary>
	void Awake()
	{
		base.Awake();
		instance = this;

		SetData();
	}

	/// <summary>
	/// The tutorial check comes before Init because ShowTutorial forces chapter 1, and Init
	/// positions the panels and reward UI around currentChapterIndex.
	/// </summary>
	IEnumerator Start()
	{
		base.Start();

		_liveWindowBingo = false;

		if(MonoSingleton<ManagerBingo>.Instance.IsStartBingoTutorial())
		{
			ShowTutorial();
		}

		Init();

		if(MonoSingleton<ManagerBingo>.Instance.IsClearBingo)
		{
			Direction();
		}
		yield return null;
	}

	/// <summary>
	/// Forces chapter 1 to be shown, clears the tutorial flag in the bingo data and creates the
	/// tutorial menu prefab only if no tutorial menu instance exists.
	/// </summary>
	void ShowTutorial()
	{
		MonoSingleton<ManagerBingo>.Instance.SetShowChapterIndex(1);
		MonoSingleton<ManagerBingo>.Instance.BingoData.isTutorial = 0;
		currentChapterIndex = 1;
		if(MenuTutorial.instanse == null)
		{
			GameObject obj;
            obj = Resources.Load("Prefab/TutorialMenu") as GameObject;
			Instantiate(obj);
		}
    }

	/// <summary>
	/// Re-enables panel colliders only when no clear sequence is running, so clicks stay blocked
	/// while DirectionRoutine runs.
	/// </summary>
	void OnWindowOpen()
	{
		if(!isEventOn)
		{
			for(int i=0; i<bingos.Count; i++)
			{
				bingos[i].SetBoxCollider(true);
			}
		}
	}

	void SetData()
	{
		scrollView.onMomentumMove = OnMomentumMove;
		scrollView.onStoppedMoving = OnStoppedMoving;
		SetCurrentChapterIndex();
		CreateBingoChapterState();
	}

	/// <summary>
	/// Order matters: CheckArrow and SetPos read the bingos list that CreateChapterPanel fills.
	/// </summary>
	void Init()
	{
		CreateChapterPanel();
		CheckArrow();

		SetPos();
		RefreshRewardUI();
		RefreshBingoLimitTime();
	}

	public void SetChapterBoxCollider( bool enable )
	{
		for( int nCnt= 0; nCnt<bingos.Count; nCnt++ ) {
			bingos[nCnt].SetBoxCollider(enable);
		}
	}

	public void Direction()
	{
		StartCoroutine(DirectionRoutine());
	}

	/// <summary>
	/// Runs the stage-clear sequence for the chapter in ManagerWorld._selectBingoChapter: stage
	/// state, clear animation, new bingo lines, match rewards, hiding uncleared stages, the next
	/// stage, then the all-clear reward. Colliders stay off and isEventOn stays true for the whole
	/// run.
	/// </summary>
	IEnumerator DirectionRoutine()
	{		
		bool leftStageCount3 = false;
		int clearChaperCount = 0;
		SetChapterBoxCollider(false);
		isEventOn = true;

		// Reset first so the sequence is not started again the next time the window opens.
		MonoSingleton<ManagerBingo>.Instance.IsClearBingo = false;

		yield return null;
		for(int i=0; i<bingos.Count; i++)
		{
			if(bingos[i].ChapterIndex == ManagerWorld._selectBingoChapter)
			{				
				leftStageCount3 = bingos[i].isLeft3Stage();

				yield return null;
			}
		}

		// A pending lucky reward replaces the stage-state step below; the reward window opens only
		// if none is showing, and the routine then polls each frame until ManagerBingo.IsOnEvent
		// turns false.
		if(MonoSingleton<ManagerBingo>.Instance.LuckyRewardData != null && MonoSingleton<ManagerBingo>.Instance.LuckyRewardData.Count > 0)
		{
			if(WindowBingoReward.instance == null)
			{
				Global.AudioPlay(Global._instanse.bingoLucky, AudioPriority.eSystem);
				yield return null;
				ManagerMenu.instance.OpenWindow("WindowBingoReward", false);
				WindowBingoReward.instance.Init(MonoSingleton<ManagerBingo>.Instance.LuckyRewardData, WindowBingoReward.BingoClearType.LUCKY);
				WindowBingoReward.instance.RefreshUI();
				MonoSingleton<ManagerBingo>.Instance.IsOnEvent = true;
			}

			yield return null;
			while(MonoSingleton<ManagerBingo>.Instance.IsOnEvent)
			{
				yield return null;
			}

			MonoSingleton<ManagerBingo>.Instance.LuckyRewardData.Clear();
			MonoSingleton<ManagerBingo>.Instance.IsLuckyClearBingo = false;
		}
		else
		{
			// When the selected chapter reports isLeft3Stage, both the stage-state step and the
			// later hide and next-stage animations are skipped.
			if(!leftStageCount3)
			{
				for(int i=0; i<bingos.Count; i++)
				{
					if(bingos[i].ChapterIndex == ManagerWorld._selectBingoChapter)
					{
						bingos[i].SetStageState();
						yield return null;
						yield return new WaitForSeconds(0.5f);
					}
				}
			}
		}

		for(int i=0; i<bingos.Count; i++)
		{
			if(bingos[i].ChapterIndex == ManagerWorld._selectBingoChapter)
			{
				bingos[i].SetClearStageAnimation();
				
				yield return null;
				yield return new WaitForSeconds(0.5f);
			}
		}
		
		// New bingo lines are shown on the panel, then the clear data for the selected chapter and
		// stage is requested and the line list cleared, so they are not shown twice.
		if(MonoSingleton<ManagerBingo>.Instance.NewMatchLine != null && MonoSingleton<ManagerBingo>.Instance.NewMatchLine.Count != 0 )
		{
			for(int i=0; i<bingos.Count; i++)
			{
				if(bingos[i].ChapterIndex == ManagerWorld._selectBingoChapter)
				{					
					bingos[i].bingoStageShow();
					yield return null;
					yield return new WaitForSeconds(0.5f);
					
				}
			}
			MonoSingleton<ManagerBingo>.Instance.OnRequestBingoClearData(ManagerWorld._selectBingoChapter, ManagerWorld._selectBingoStage);
			MonoSingleton<ManagerBingo>.Instance.NewMatchLine.Clear();
		}

		if(MonoSingleton<ManagerBingo>.Instance.MatchRewardData != null && MonoSingleton<ManagerBingo>.Instance.MatchRewardData.Count > 0)
		{
			if(WindowBingoReward.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowBingoReward", false);
				WindowBingoReward.instance.Init(MonoSingleton<ManagerBingo>.Instance.MatchRewardData, WindowBingoReward.BingoClearType.BINGO);
				WindowBingoReward.instance.RefreshUI();
				MonoSingleton<ManagerBingo>.Instance.IsOnEvent = true;
				yield return new WaitForSeconds(0.2f);
				Global.AudioPlay(Global._instanse.bingoClearVoice, AudioPriority.eSystem);
				yield return null;
			}

			yield return null;
			while(MonoSingleton<ManagerBingo>.Instance.IsOnEvent)
			{
				yield return null;
			}

			MonoSingleton<ManagerBingo>.Instance.MatchRewardData.Clear();
			RefreshRewardUI();
		}

		if(!leftStageCount3)
		{
			for(int i=0; i<bingos.Count; i++)
			{
				if(bingos[i].ChapterIndex == ManagerWorld._selectBingoChapter)
				{
					bingos[i].SetNoneClearStageAnimation();
					yield return null;
					yield return new WaitForSeconds(0.5f);
				}
				
			}

			for(int i=0; i<bingos.Count; i++)
			{
				if(bingos[i].ChapterIndex == ManagerWorld._selectBingoChapter)
				{
					bingos[i].SetNextStageAnimation();
				}
			}
		}

		// The all-clear reward needs both every stage cleared and ClearRewardData from the
		// manager; the routine waits on IsOnEvent as for the other rewards before refreshing the
		// reward strip.
		for(int i=0; i<bingos.Count; i++)
		{
			if(bingos[i].ChapterIndex == ManagerWorld._selectBingoChapter)
			{
				if(bingos[i].CheckStageAllClear() && MonoSingleton<ManagerBingo>.Instance.ClearRewardData != null)
				{		
					bingos[i].BingoAllStage();
					yield return null;
					yield return new WaitForSeconds(0.5f);

					if(WindowBingoReward.instance == null)
					{
						Global.AudioPlay(Global._instanse.bingoComplete, AudioPriority.eSystem);
						yield return null;
						ManagerMenu.instance.OpenWindow("WindowBingoReward", false);
						WindowBingoReward.instance.Init(MonoSingleton<ManagerBingo>.Instance.ClearRewardData, WindowBingoReward.BingoClearType.BINGO_COMPLETE);
						WindowBingoReward.instance.RefreshUI();
						MonoSingleton<ManagerBingo>.Instance.IsOnEvent = true;
					}

					yield return null;
					while(MonoSingleton<ManagerBingo>.Instance.IsOnEvent)
					{
						yield return null;
					}

					RefreshRewardUI();
					MonoSingleton<ManagerBingo>.Instance.ClearRewardData.Clear();
				}
			}
		}
		
		yield return new WaitForSeconds(0.7f);
		SetChapterBoxCollider(true);
		isEventOn = false;

		yield return null;
	}

	void SetCurrentChapterIndex()
	{
		currentChapterIndex = MonoSingleton<ManagerBingo>.Instance.GetShowChapterIndex();
	}

	/// <summary>
	/// Lays panels out relative to the selected one: x = (i - selected) * 720, plus Vector3.one.
	/// For example, if the current chapter is at list index 2, panel 0 goes to (-1439, 1, 1) and
	/// panel 2 to (1, 1, 1). With a single panel the layout from CreateChapterPanel is kept.
	/// </summary>
	void SetPos()
	{
		if(bingos.Count == 1)
		{
			return;
		}

		int selectedPageIndex = 0;

		for(int i=0; i<bingos.Count; i++)
		{
			if(bingos[i].ChapterIndex == currentChapterIndex)
			{
				selectedPageIndex = i;
				break;
			}
		}


		for(int i=0; i<bingos.Count; i++)
		{
			bingos[i].transform.localPosition = Vector3.one + (selectedPageIndex-i) * Vector3.left * PANEL_SPACE;
		}
	}

	void OnDragStart()
	{
		isDragWindow = true;
	}

	void OnDragFinish()
	{
		isDragWindow = false;
	}

	/// <summary>
	/// When the centered chapter changes, the previous one is recorded before the switch, because
	/// RefreshBingoChapterState compares the two.
	/// </summary>
	void OnMomentumMove()
	{
		tempChapterIndex = GetCurrentChapterIndex();

		if(tempChapterIndex != currentChapterIndex)
		{
			beforeCurrentChapterIndex = currentChapterIndex;
			currentChapterIndex = tempChapterIndex;
			RefreshBingoChapterState();			
			RefreshRewardUI();
		}

		currentChapterIndex = GetCurrentChapterIndex();
		CheckArrow();
		UpdateToyPageEnable();
	}	

	void OnStoppedMoving()
	{
		UpdateToyPageEnable();
	}

	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Clears the chapter and stage selection to -1 on close so a reopened window does not replay a
	/// clear sequence for them.
	/// </summary>
	void BtnClose()
	{
		if(!isEventOn)
		{
			ManagerWorld._selectBingoChapter = -1;
			ManagerWorld._selectBingoStage = -1;

			ManagerMenu.instance.DestroyWindow(this);
		}
	}

	void OnLevelWasLoaded( int level )
	{
		ManagerMenu.instance.DestroyWindow( this, true );
	}

	/// <summary>
	/// Panel i is named after its position i in bingoChapterData, and GetCurrentChapterIndex
	/// matches the centered object by this name. In collaboration events dummy entries get no
	/// panel, so positions and names can skip numbers.
	/// </summary>
	void CreateChapterPanel()
	{
		for(int i=0; i<bingoChapterData.Count; i++)
		{
			if(!bingoChapterData[i].isDummyData)
			{
				ChapterBingo obj = NGUITools.AddChild( this.clippedPanel, chapterBingoObj).GetComponent<ChapterBingo>();
				obj.transform.localPosition = Vector3.zero + Vector3.right * (float)(i * BINGO_SPACE_WIDTH);					
				obj.Index = i;
				obj.ChapterIndex = bingoChapterData[i].chapterIndex;
				obj.name = ( i ).ToString();
				bingos.Add(obj);
			}
			else
			{
				if(!MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent())
				{
					ChapterBingo obj = NGUITools.AddChild( this.clippedPanel, dummyChapterBingoObj).GetComponent<ChapterBingo>();
					obj.transform.localPosition = Vector3.zero + Vector3.right * (float)(i * BINGO_SPACE_WIDTH);				
					obj.Index = i;
					obj.ChapterIndex = bingoChapterData[i].chapterIndex;
					obj.name = ( i ).ToString();
					bingos.Add(obj);
				}
			}
		}
	}

	public void RefreshUI(int chapterIndex)
	{
		for(int i=0; i<bingos.Count;i++)
		{
			if(bingos[i].ChapterIndex == chapterIndex)
			{
				bingos[i].RefreshUI();
			}
		}
	}

	public void RefreshStageData(int chapterIndex)
	{
		for(int i=0; i<bingos.Count;i++)
		{
			if(bingos[i].ChapterIndex == chapterIndex)
			{
				bingos[i].RefreshData();
			}
		}
	}

	void RefreshBingoLimitTime()
	{	
		StartCoroutine(RefreshBingoLimitTimeRoutine());
	}

	/// <summary>
	/// Refreshes the countdown text once per second with no exit condition; it stops only when this
	/// component is destroyed or disabled, as Unity coroutines do.
	/// </summary>
	IEnumerator RefreshBingoLimitTimeRoutine()
	{		
		while(true)
		{			
			SetTimeDate(TimeHelper.GetDate(MonoSingleton<ManagerBingo>.Instance.GetTime(), true));
			yield return new WaitForSeconds(1f);
		}
	}

	void SetTimeDate(string text)
	{
		for(int i=0; i<bingos.Count; i++)
		{
			if(bingos[i] != null)
			{	
				bingos[i].SetBingoLimitTimeText(Global._instanse.GetString(EString.eLeftTime) + " : " + text);
			}
		}
	}

	void LeftArrowEnable(bool enable)
	{
		leftArrowIcon.gameObject.SetActive(enable);
	}

	void RightArrowEnable(bool enalble)
	{
		rightArrowIcon.gameObject.SetActive(enalble);
	}

	/// <summary>
	/// In collaboration events both arrows stay hidden. Otherwise chapter 1 shows only the right
	/// arrow, the chapter of the last panel shows only the left arrow, and anything in between
	/// shows both.
	/// </summary>
	void CheckArrow()
	{
		if(MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent())
		{
			LeftArrowEnable(false);
			RightArrowEnable(false);
		}
		else
		{
			if(bingos.Count == 1)
			{
				LeftArrowEnable(false);
				RightArrowEnable(false);
			}
			else if(currentChapterIndex == 1)
			{
				LeftArrowEnable(false);
				RightArrowEnable(true);
			}
			else if(currentChapterIndex == bingos[bingos.Count-1].ChapterIndex)
			{
				LeftArrowEnable(true);
				RightArrowEnable(false);
			}
			else
			{
				LeftArrowEnable(true);
				RightArrowEnable(true);
			}
		}
	}

	/// <summary>
	/// Returns the chapter of the panel whose name equals the centered object's name, or 0 when
	/// none matches.
	/// </summary>
	int GetCurrentChapterIndex()
	{
		int chapterIndex = 0;

		for(int i=0; i<bingos.Count; i++)
		{
			if(centerOnChild.centeredObject.name.Equals(bingos[i].name))
			{
				chapterIndex = bingos[i].ChapterIndex;
				break;
			}
		}
		
		return chapterIndex;
	}	

	/// <summary>
	/// Keeps only the current chapter and its two neighbours active. For example, with current
	/// chapter 3, chapters 2, 3 and 4 stay on and all others are turned off.
	/// </summary>
	void UpdateToyPageEnable()
	{		
		for(int i=0; i<bingos.Count; i++)
		{
			if(bingos[i].ChapterIndex == currentChapterIndex)
			{
				NGUITools.SetActive(bingos[i].gameObject, true);
			}			
			else if(bingos[i].ChapterIndex == currentChapterIndex - 1 || 
			   bingos[i].ChapterIndex == currentChapterIndex + 1)
			{
				NGUITools.SetActive(bingos[i].gameObject, true);
			}
			else
			{
				NGUITools.SetActive(bingos[i].gameObject, false);
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the slots only when the chapter's remainder modulo 5 differs from the previous
	/// chapter's. For example, moving from chapter 3 to 4 compares 3 with 4, so the slots are
	/// rebuilt.
	/// </summary>
	void RefreshBingoChapterState()
	{
		if(!MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent())
		{
			if(beforeCurrentChapterIndex % CHAPTER_STATE_VIEW_SCROLL_DEFAULT_STAGE_COUNT != currentChapterIndex % CHAPTER_STATE_VIEW_SCROLL_DEFAULT_STAGE_COUNT)
			{
				SetBingoChapterState();
			}
		}
	}	

	/// <summary>
	/// The slots cover the block of five chapters that holds the current one: first = ((current -
	/// 1) / 5) * 5 + 1. For example, chapter 7 gives (6 / 5) * 5 + 1 = 6, so slots 0 to 4 show
	/// chapters 6 to 10.
	/// </summary>
	void SetBingoChapterState()
	{
		if(!MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent())
		{
			int first = (((currentChapterIndex - 1) / 5)) * 5 + 1;
			for(int i=0; i<bingoChapterStates.Count; i++)
			{
				ManagerBingo.BingoChapterData chapterData = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(first +i);
				
				int bingoCount = 0;
				if(chapterData != null)
					bingoCount = chapterData.GetMatchBingoLineCount();

				// A missing or unplayed chapter shows NONE; otherwise the matched line count picks
				// the state: 0 to 5 OPEN, 6 to 11 HALF_PROGRESS, exactly 12 ALL_CLEAR.
				if(chapterData == null || chapterData.IsNotPlayBingo())
				{
					bingoChapterStates[i].state = BingoChapterItemState.NONE;
				}
				else
				{					
					if(bingoCount < 6)
					{
						bingoChapterStates[i].state = BingoChapterItemState.OPEN;
					}
					else if(bingoCount < 12)
					{
						bingoChapterStates[i].state = BingoChapterItemState.HALF_PROGRESS;
					}
					else if(bingoCount == 12)
					{
						bingoChapterStates[i].state = BingoChapterItemState.ALL_CLEAR;
					}
				}
			
				// A slot that now points at a different chapter is fully re-initialised; a slot
				// whose chapter is unchanged re-initialises only if it is the current chapter, but
				// always refreshes its selection ring.
				if(bingoChapterStates[i].ChapterIndex != (first) + i)
				{
					bingoChapterStates[i].ChapterIndex = (first) + i;
					bingoChapterStates[i].Init();
					bingoChapterStates[i].RefreshSelectRing();
				}			
				else
				{
					if(currentChapterIndex == bingoChapterStates[i].ChapterIndex)
					{
						bingoChapterStates[i].Init();
					}
					bingoChapterStates[i].RefreshSelectRing();
				}
			}
		}
        else
        {
            RefreshCollaborationState();
        }
	}

	/// <summary>
	/// Updates only the slot already showing chapterIndex, using the same line-count thresholds as
	/// SetBingoChapterState; if no slot shows it, nothing changes.
	/// </summary>
	public void RefreshChapterState(int chapterIndex)
	{
		if(!MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent())
		{
			for(int i=0; i<bingoChapterStates.Count; i++)
			{
				if(bingoChapterStates[i].ChapterIndex == chapterIndex)
				{
					ManagerBingo.BingoChapterData chapterData = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(chapterIndex);					

					if(chapterData != null)
					{
					    int bingoCount = chapterData.GetMatchBingoLineCount();
					
    					if(bingoCount < 6)
    					{
    						bingoChapterStates[i].state = BingoChapterItemState.OPEN;
    					}
    					else if(bingoCount < 12)
    					{
    						bingoChapterStates[i].state = BingoChapterItemState.HALF_PROGRESS;
    					}
    					else if(bingoCount == 12)
    					{
    						bingoChapterStates[i].state = BingoChapterItemState.ALL_CLEAR;
    					}

    					bingoChapterStates[i].Init();
    					bingoChapterStates[i].RefreshSelectRing();	
					}
					break;
				}
			}
		}
        else
        {
            RefreshCollaborationState();
        }
	}

	/// <summary>
	/// Either the collaboration root or the normal slot row is shown, never both. Odd slots are
	/// raised by ITEM_SPACE_HEIGHT to stagger the row; for example, slot 1 sits at (-122.6, 3.5,
	/// 0).
	/// </summary>
	void CreateBingoChapterState()
	{
		if(MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent())
		{
			stateRoot.gameObject.SetActive(false);
			collabrationStateRoot.gameObject.SetActive(true);
		}
		else
		{
			stateRoot.gameObject.SetActive(true);
			collabrationStateRoot.gameObject.SetActive(false);

			for(int i=0; i<CHAPTER_STATE_VIEW_SCROLL_DEFAULT_STAGE_COUNT; i++)
			{
				ItemBingoChapterState obj = NGUITools.AddChild( this.statePanel, this.itemBingoStateObj).GetComponent<ItemBingoChapterState>();
				obj.Index = i;
				
				if(i%2 == 0)
				{
					obj.transform.localPosition = INIT_ITEM_BINGO_CHAPTER_STATE_POSITION + Vector3.right * i * ITEM_SPACE_WIDTH;
				}
				else
				{
					obj.transform.localPosition = INIT_ITEM_BINGO_CHAPTER_STATE_POSITION + Vector3.right * i * ITEM_SPACE_WIDTH + Vector3.up * ITEM_SPACE_HEIGHT;
				}
				bingoChapterStates.Add(obj);
			}
		}

		SetBingoChapterState();
	}

	public void RefreshCollaborationState()
	{
        collabrationStateRoot.GetComponent<BingoCollaborationState>().RefreshState(currentChapterIndex);
	}

	/// <summary>
	/// Hides the reward strip when the current chapter's data is marked as dummy.
	/// </summary>
	void RefreshRewardUI()
	{
		ManagerBingo.BingoChapterData data = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(currentChapterIndex);		
		if(!data.isDummyData)
		{
			bingoRewardState.gameObject.SetActive(true);
			bingoRewardState.SetRewardUI(currentChapterIndex);
		}
		else
		{
			bingoRewardState.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Spawns the effect 0.1 units along negative z from pos and parents it to this window's root.
	/// </summary>
	public void BingoItemEffect(Vector3 pos)
	{
		GameObject obj = Instantiate(itemBingoEffectObj, pos + Vector3.back * 0.1f, Quaternion.identity) as GameObject;
		obj.transform.parent = this._window.transform;
	}
	
	/// <summary>
	/// The target scroll offset is the negated local position of the current panel, shifted one
	/// panel width right. For example, a current panel at x = 1440 gives -720. Input stays locked
	/// until the SpringPanel's onFinished calls OnArrowMovementFinish.
	/// </summary>
	public void OnClickLeftArrow()
	{
		if(currentChapterIndex != 0)
		{
			int chapterIndex = currentChapterIndex - 1;
			Vector3 movePosition = Vector3.zero;
			for(int i=0; i<bingos.Count; i++)
			{
				if(bingos[i].ChapterIndex == currentChapterIndex)
				{
					movePosition = -bingos[i].transform.localPosition + Vector3.right * BINGO_SPACE_WIDTH;
					break;
				}
			}
			SpringPanel.Begin(this.scrollView.gameObject, movePosition, 18f);
			this.scrollView.GetComponent<SpringPanel>().onFinished =  OnArrowMovementFinish;
			currentChapterIndex = chapterIndex;
			UpdateToyPageEnable();
			RefreshRewardUI();
			CheckArrow();
			SetBingoChapterState();
			UICamera.LockInput();
		}
	}
	
	public void OnClickRightArrow()
	{
		if(currentChapterIndex != bingos[bingos.Count-1].ChapterIndex)
		{
			int chapterIndex = currentChapterIndex + 1;
			Vector3 movePosition = Vector3.zero;
			for(int i=0; i<bingos.Count; i++)
			{
				if(bingos[i].ChapterIndex == currentChapterIndex)
				{
					movePosition = -bingos[i].transform.localPosition + Vector3.left * BINGO_SPACE_WIDTH;
					break;
				}
			}
			// onFinished is set after Begin because Begin is what puts the SpringPanel on the
			// scroll view.
			SpringPanel.Begin(this.scrollView.gameObject, movePosition, 18f);
			this.scrollView.GetComponent<SpringPanel>().onFinished =  OnArrowMovementFinish;
			currentChapterIndex = chapterIndex;
			UpdateToyPageEnable();
			RefreshRewardUI();
			CheckArrow();
			SetBingoChapterState();
			UICamera.LockInput();
		}
	}

	void OnArrowMovementFinish()
	{	
		UICamera.UnlockInput();	
	}

	public void ShowBingoCompleteEffect()
	{
		Instantiate(this.bingoCompleteEffect);
	}
}

/*
 * Builds the battle map: one tower per chapter from ManagerCdn, with the player's progress from
 * ManagerData's battle stage records. Awake groups the records by chapter and derives bonus tower
 * data. Start then runs CoCreateBattleTower, which picks the tower to play, sets each tower's
 * round state and look, inserts bonus towers, and lays out and scrolls the row. Static fields
 * carry the selected tower, stage and clear flags between window instances. The clear flags are
 * consumed and reset when towers are built and when the window closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowBattleStage : WindowBase
{
	[System.NonSerialized]
	public Transform _transform;
	public GameObject _objTowerProgress;
	public UILabel _textTitle;
	public UILabel[] _listVeCount;
	public GameObject _objItemBattleStage;
	public GameObject _objTower;
	public GameObject _objBtnAnimalList;
	public GameObject _objBonusTower;
	public UIGrid _upGrid;
	public GameObject _upView;
	public UIGrid _centerGrid;
	public GameObject _centerView;

	/// <summary>
	/// Chapter index (an ItemBattleTower._index, not a list position) of the tower that is
	/// highlighted; it outlives the window, so a reopened window still knows the last chapter
	/// played.
	/// </summary>
	public static int _selectTower;

	public static int _selectStageCdnIndex;

	public static int _selectStageIndex;

	/// <summary>
	/// Chapter index that RefleshTowerPos centres on; after a clear it stays on the chapter just
	/// played rather than jumping to the newest one.
	/// </summary>
	public static int _selectProgressTower;

	public static Protocol_BattleStage_ _selectStageClearData;

	public static Protocol_BattleCdn_ _selectStageData;

	/// <summary>
	/// Set outside this class when returning from a battle; CoCreateBattleTower reads it to choose
	/// the tower and stage to restore, then resets it together with _isLastStage.
	/// </summary>
	public static bool _isStageClear;

	public static bool _isLastStage;

	public UserVegetInfo _objVegetInfo;

	/// <summary>
	/// Element k holds the records of chapter k+1, filled by CreateBattleStageData.
	/// </summary>
	private List<Protocol_BattleStage> _listClearBattleStageData = new List<Protocol_BattleStage>();

	public List<BonusTowerData> _listBonusTowerData = new List<BonusTowerData>();

	[NonSerialized]
	public List<ItemBattleTower> _listBattleTower = new List<ItemBattleTower>();

	[NonSerialized]
	public List<ItemBattleStage> _listBattleStage = new List<ItemBattleStage>();

	/// <summary>
	/// Left end of the tower row; ResetTowerPos moves it further left by 140 for each bonus tower
	/// counted, so the field changes on each call.
	/// </summary>
	private Vector3 _startPos = new Vector3(-213f, -139f, 0f);

	private float _towerSpace = 107f;

	/// <summary>
	/// List position of the chapter the player is on; stays -1 until CoCreateBattleTower picks one.
	/// </summary>
	public int _playTowerIndex = -1;

	/// <summary>
	/// Ease-in-out curve from 0 to 1 over one unit of time.
	/// </summary>
	public AnimationCurve _curveTreeScaleOut = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

	private float nomalTownScale = 1f;

	private float selectTownScale = 1.1f;

	/// <summary>
	/// Time of the last accepted close click, used to ignore repeat clicks within 0.5 seconds.
	/// </summary>
	private float clickTimer;

	[NonSerialized]
	public static WindowBattleStage _instance = null;

	/// <summary>
	/// Set only by Close so the wing stays as it is when the window is closed from code.
	/// </summary>
	private bool skipShowWing;

	public WindowBattleStage()
	{
	}

	/// <summary>
	/// Groups the stage records by chapter, where chapter = sta / 1000 (sta 2004 is chapter 2,
	/// stored at index 1).
	/// </summary>
	private void CreateBattleStageData()
	{
		this._listClearBattleStageData.Clear();
		List<Protocol_BattleStage_> list = MonoSingleton<ManagerData>.Instance._battleStageData;
		for (int i = 0; i < list.Count; i++)
		{
			int stage = list[i].sta;
			int chapter = stage / 1000;
			// At most one group is added per record, so with records sorted by chapter and no gaps
			// the list ends with one group per chapter; the second loop then indexes by chapter -
			// 1.
			if (this._listClearBattleStageData.Count < chapter)
			{
				Protocol_BattleStage protocol_BattleStage = new Protocol_BattleStage();
				protocol_BattleStage.data = new List<Protocol_BattleStage_>();
				this._listClearBattleStageData.Add(protocol_BattleStage);
			}
		}
		for (int j = 0; j < list.Count; j++)
		{
			int stage = list[j].sta;
			int chapter = stage / 1000;
			this._listClearBattleStageData[chapter - 1].data.Add(list[j]);
		}
	}

	/// <summary>
	/// Needs _listClearBattleStageData already built, since isGet and canGet read it; Awake keeps
	/// that order.
	/// </summary>
	private void CreateBonusData()
	{
		List<BattleCdn> stageBattleList = ManagerCdn.instanse._stageBattleList;
		for (int i = 0; i < stageBattleList.Count; i++)
		{
			int count = stageBattleList[i].data.Count;
			// A chapter gets a bonus tower only if its last stage has a reward pair with both type
			// and count above zero, either bot1/boc1 or bot2/boc2.
			if ((stageBattleList[i].data[count - 1].bot1 > 0 && stageBattleList[i].data[count - 1].boc1 > 0) || (stageBattleList[i].data[count - 1].bot2 > 0 && stageBattleList[i].data[count - 1].boc2 > 0))
			{
				BonusTowerData bonusTowerData = new BonusTowerData();
				bonusTowerData.index = i;
				bonusTowerData.bot1 = stageBattleList[i].data[count - 1].bot1;
				bonusTowerData.bot2 = stageBattleList[i].data[count - 1].bot2;
				bonusTowerData.boc1 = stageBattleList[i].data[count - 1].boc1;
				bonusTowerData.boc2 = stageBattleList[i].data[count - 1].boc2;
				bonusTowerData.isGet = this.IsGetBattleBonusItem(i);
				bonusTowerData.canGet = this.CanGetBattleBonusItem(i);
				bonusTowerData.lastStage = count;
				this._listBonusTowerData.Add(bonusTowerData);
			}
		}
	}

	/// <summary>
	/// True when the last record of the chapter has ex1 == 1; a chapter with no records yet returns
	/// false.
	/// </summary>
	private bool IsGetBattleBonusItem(int in_index)
	{
		if (in_index >= this._listClearBattleStageData.Count)
		{
			return false;
		}
		int index = this._listClearBattleStageData[in_index].data.Count - 1;
		return this._listClearBattleStageData[in_index].data[index].ex1 == 1;
	}

	/// <summary>
	/// True when the last record of the chapter has ccnt above zero; a chapter with no records yet
	/// returns false.
	/// </summary>
	private bool CanGetBattleBonusItem(int in_index)
	{
		if (in_index >= this._listClearBattleStageData.Count)
		{
			return false;
		}
		int index = this._listClearBattleStageData[in_index].data.Count - 1;
		return this._listClearBattleStageData[in_index].data[index].ccnt > 0;
	}

	private void Awake()
	{
		base.Awake();
		WindowBattleStage._instance = this;
		this._transform = base.transform;
		// Grouping must come before CreateBonusData, which reads the groups.
		this.CreateBattleStageData();
		this.CreateBonusData();
	}

	private void Start()
	{
		base.Start();
		if (ManagerMenu.instance != null)
		{
			ManagerMenu.instance.ShowWing(true);
		}
		if (WindowReady.instance != null)
		{
			ManagerMenu.instance.DestroyWindow(WindowReady.instance, false, null);
		}
		// CoCreateBattleTower runs its whole body before its only yield, so the towers exist when
		// Start continues.
		WindowBase._liveWindowBattleStage = false;
		this.CreateBattleTower();
		if (Global.systemLanguage == CurrLang.eJapan)
		{
			this._textTitle.text = "ポコ森の冒険";
		}
		this._objVegetInfo.transform.localPosition = new Vector3(-192f, 338.4f, 0f);
		this._objVegetInfo._textVeget01.text = MonoSingleton<ManagerData>.Instance._protoUser.i1.ToString();
		this._objVegetInfo._textVeget02.text = MonoSingleton<ManagerData>.Instance._protoUser.i2.ToString();
		this._objVegetInfo._textVeget03.text = MonoSingleton<ManagerData>.Instance._protoUser.i3.ToString();
		this._objVegetInfo._textVeget04.text = MonoSingleton<ManagerData>.Instance._protoUser.i4.ToString();
		if (!Global._guestLogin && Global._online)
		{
			// Ranking appears one second later, and only for an online non-guest login.
			base.Invoke("LoadRanking", 1f);
		}
	}

	private void LoadRanking()
	{
		ManagerBattleRank.instance.ShowRank(GameState.eReady);
	}

	private void BtnClose()
	{
		// Ignores a second close within 0.5 seconds of the last accepted one.
		if (Time.time - this.clickTimer < 0.5f)
		{
			return;
		}
		this.clickTimer = Time.time;
		ManagerMenu.instance.DestroyWindow(this, false, null);
		ManagerBattleRank.instance.DestroyRankView(false);
		// Clears the return-from-battle flags so the next open starts without a clear state.
		WindowBattleStage._isStageClear = false;
		WindowBattleStage._isLastStage = false;
		if (ManagerMenu.instance != null && !this.skipShowWing)
		{
			ManagerMenu.instance.ShowWing(false);
		}
		ManagerWorld.InitSelectStage();
	}

	public void Close()
	{
		// Marks the window as live and keeps the wing unchanged before using the normal close
		// path; the 0.5 second guard applies here too.
		WindowBase._liveWindowBattleStage = true;
		this.skipShowWing = true;
		this.BtnClose();
	}

	/// <summary>
	/// Unity calls this after a scene loads; the window is destroyed rather than carried into the
	/// new scene.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true, null);
	}

	private void OnDestroy()
	{
		WindowBattleStage._instance = null;
	}

	private void CreateBattleTower()
	{
		base.StartCoroutine(this.CoCreateBattleTower());
	}

	/// <summary>
	/// Counts bonus towers that are taken or can be taken and shifts the row left 140 for each,
	/// then places every entry of _listBattleTower 140 apart in a zigzag.
	/// </summary>
	private void ResetTowerPos()
	{
		int bonusTowerCount = 0;
		for (int i = 0; i < this._listBattleTower.Count; i++)
		{
			if (this._listBattleTower[i]._state == BattleStageState.eBonus)
			{
				if (this._listBattleTower[i]._bonusData.isGet || this._listBattleTower[i]._bonusData.canGet)
				{
					bonusTowerCount++;
				}
			}
		}
		this._startPos += Vector3.left * 140f * (float)bonusTowerCount;
		for (int j = 0; j < this._listBattleTower.Count; j++)
		{
			// Even entries sit 5 below and odd entries 10 above the start; with one counted bonus
			// the start is x -353, so entry 2 lands at (-73, -144).
			this._listBattleTower[j].transform.localPosition = this._startPos + Vector3.right * 140f * (float)j + Vector3.up * ((float)((j % 2 == 0) ? -5 : 10));
		}
		int count = this._listBattleTower.Count;
		for (int k = 0; k < this._listBattleTower.Count; k++)
		{
			ItemBattleTower itemBattleTower = this._listBattleTower[k];
			// The last entry has no next tower, so its road image is destroyed and set to null;
			// later code checks for null.
			if (k == count - 1)
			{
				UnityEngine.Object.Destroy(itemBattleTower._imgRoad.gameObject);
				itemBattleTower._imgRoad = null;
			}
			else
			{
				// Even entries tilt the road 100 degrees and odd entries 80, matching the up and
				// down steps of the zigzag.
				if (k % 2 == 0)
				{
					itemBattleTower._imgRoad.cachedTransform.rotation = Quaternion.Euler(0f, 0f, 100f);
					itemBattleTower._imgRoad.cachedTransform.localPosition = new Vector3(70f, -37f, 0f);
				}
				else
				{
					itemBattleTower._imgRoad.cachedTransform.rotation = Quaternion.Euler(0f, 0f, 80f);
					itemBattleTower._imgRoad.cachedTransform.localPosition = new Vector3(63f, -52f, 0f);
				}
				itemBattleTower._imgRoad.color = new Color(1f, 1f, 1f, 0.4f);
			}
		}
	}

	private IEnumerator CoCreateBattleTower()
	{
		// Chapters open on the map are all chapters listed by the CDN.
		int battleTowerCount = ManagerCdn.instanse._stageBattleList.Count;
		int openChapterCount = ManagerCdn.instanse._stageBattleList.Count;
		int clearStageCount = 0;
		// clearStageCount is the number of stage records whose chapter is within the open
		// chapters.
		for (int i = 0; i < MonoSingleton<ManagerData>.Instance._battleStageData.Count; i++)
		{
			if (MonoSingleton<ManagerData>.Instance._battleStageData[i].sta / 1000 <= openChapterCount)
			{
				clearStageCount++;
			}
		}
		int stageCount = 0;
		for (int i = 0; i < battleTowerCount; i++)
		{
			ItemBattleTower tower = NGUITools.AddChild(this._upGrid.gameObject, this._objTower).GetComponent<ItemBattleTower>();
			tower._index = i;
			tower._data = ManagerCdn.instanse._stageBattleList[i].data;
			tower._maxStageIndex = tower._data.Count;
			tower._startStageIndex = stageCount;
			stageCount += tower._data.Count;
			// The play tower is the first chapter whose running stage total passes the record
			// count, or the one whose total equals it. With three 10-stage chapters and 15
			// records, chapter 1 (total 20) is chosen; with 20 records chapter 1 matches exactly
			// and later towers are skipped since _playTowerIndex is no longer -1.
			if (stageCount > clearStageCount && this._playTowerIndex == -1)
			{
				// After a clear, the progress tower stays on the chapter just played.
				if (WindowBattleStage._isStageClear)
				{
					WindowBattleStage._selectProgressTower = WindowBattleStage._selectTower;
				}
				else
				{
					WindowBattleStage._selectProgressTower = i;
				}
				this._playTowerIndex = i;
				WindowBattleStage._selectTower = i;
			}
			else if (stageCount == clearStageCount)
			{
				if (WindowBattleStage._isStageClear)
				{
					WindowBattleStage._selectProgressTower = WindowBattleStage._selectTower;
				}
				else
				{
					WindowBattleStage._selectProgressTower = i;
				}
				this._playTowerIndex = i;
				WindowBattleStage._selectTower = i;
			}
			// Stage within this chapter to play: chapter size minus stages still missing beyond
			// the records. A 10-stage chapter with total 20 and 15 records gives 5, or 4 if the
			// newest record has ccnt 0. Earlier chapters exceed their size and are capped.
			if (MonoSingleton<ManagerData>.Instance._battleStageData.Count == 0)
			{
				tower._playStageIndex = 0;
			}
			else if (MonoSingleton<ManagerData>.Instance._battleStageData[clearStageCount - 1].ccnt == 0)
			{
				tower._playStageIndex = tower._data.Count - (stageCount - clearStageCount) - 1;
			}
			else
			{
				tower._playStageIndex = tower._data.Count - (stageCount - clearStageCount);
			}
			if (tower._playStageIndex > tower._maxStageIndex)
			{
				tower._playStageIndex = tower._maxStageIndex;
			}
			this._listBattleTower.Add(tower);
		}
		// State for each chapter up to the play tower: ePlay if any stage lacks a record or has
		// ccnt 0, else eFirstRound if any ccnt2 is 0, else eSecondRound.
		for (int i = 0; i <= this._playTowerIndex; i++)
		{
			int startStageIndex = this._listBattleTower[i]._startStageIndex;
			int maxStageIndex = this._listBattleTower[i]._maxStageIndex;
			BattleStageState towerState = BattleStageState.eSecondRound;
			for (int j = 0; j < maxStageIndex; j++)
			{
				int ccnt = 0;
				if (MonoSingleton<ManagerData>.Instance._battleStageData.Count > startStageIndex + j)
				{
					ccnt = MonoSingleton<ManagerData>.Instance._battleStageData[startStageIndex + j].ccnt;
				}
				if (ccnt == 0)
				{
					towerState = BattleStageState.ePlay;
					break;
				}
			}
			if (towerState == BattleStageState.eSecondRound)
			{
				// Reaching here means every stage of the chapter has a record, so direct indexing
				// stays in range.
				for (int j = 0; j < maxStageIndex; j++)
				{
					int ccnt2 = MonoSingleton<ManagerData>.Instance._battleStageData[startStageIndex + j].ccnt2;
					if (ccnt2 == 0)
					{
						towerState = BattleStageState.eFirstRound;
						break;
					}
				}
			}
			this._listBattleTower[i]._state = towerState;
		}
		for (int i = 0; i < this._listBattleTower.Count; i++)
		{
			ItemBattleTower tower = this._listBattleTower[i];
			// Chapters past the play tower are drawn locked at 0.9 scale and cannot be dragged.
			if (this._playTowerIndex < tower._index)
			{
				tower._root.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
				tower._imgBody.spriteName = "battlemap_towerlock";
				tower._imgBody.MakePixelPerfect();
				tower._imgShadow.color = new Color(1f, 1f, 1f, 0.8f);
				tower._textChapterIndex.gameObject.SetActive(false);
				tower.GetComponent<PokoButtonDrag>().enabled = false;
			}
			else if (i == this._playTowerIndex)
			{
				// Without a return from a clear, the play tower builds its stage list at once;
				// after a clear, the branch below handles it.
				if (!WindowBattleStage._isStageClear && this._listBattleTower[i]._state != BattleStageState.eBonus)
				{
					this._listBattleTower[i].SetClearStageCount();
					this._listBattleTower[i].CreateStageList();
					this._listBattleTower[i]._clear = true;
					this._listBattleTower[i]._imgFlower.gameObject.SetActive(true);
					this._listBattleTower[i]._imgRoof.enabled = false;
				}
				if (this._listBattleTower[i]._state != BattleStageState.eBonus)
				{
					this._listBattleTower[i]._imgSelectTower.enabled = true;
					this._listBattleTower[i]._imgFlower.MakePixelPerfect();
					this._listBattleTower[i]._root.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
				}
			}
			else
			{
				tower._root.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
				if (tower._state == BattleStageState.eFirstRound)
				{
					// Marks the flower clear animation only for the chapter just finished on its
					// last stage.
					if (i == WindowBattleStage._selectProgressTower && WindowBattleStage._isLastStage)
					{
						tower._playFlowerClear = true;
					}
					tower._imgFlower.spriteName = "battlemap_flower1";
					tower._imgFlower.MakePixelPerfect();
				}
				else if (tower._state == BattleStageState.eSecondRound)
				{
					if (i == WindowBattleStage._selectProgressTower && WindowBattleStage._isLastStage)
					{
						tower._playStarFlowerClear = true;
					}
					tower._imgFlower.spriteName = "battlemap_flower";
					tower._imgFlower.MakePixelPerfect();
				}
				if (tower._imgRoad != null)
				{
					tower._imgRoad.color = new Color(1f, 1f, 1f, 0.6f);
					tower._imgRoad.spriteName = "battle_road1";
					tower._imgRoad.MakePixelPerfect();
				}
			}
		}
		// After a clear, restores the selection. When the last stage was cleared and
		// WindowBattleClear's clear data has ccnt2 0, the play tower restarts at stage 0;
		// otherwise the chapter just played reopens at _selectStageIndex.
		if (WindowBattleStage._isStageClear)
		{
			if (WindowBattleStage._isLastStage)
			{
				if (WindowBattleClear._clearData.ccnt2 == 0)
				{
					this.SelectTower(this._playTowerIndex);
					this.InitView();
					this._listBattleTower[this._playTowerIndex]._playStageIndex = 0;
					this._listBattleTower[this._playTowerIndex].SetClearStageCount();
					this._listBattleTower[this._playTowerIndex].CreateStageList();
					this._listBattleTower[this._playTowerIndex]._imgFlower.gameObject.SetActive(true);
					this._listBattleTower[this._playTowerIndex]._imgRoof.gameObject.SetActive(false);
				}
				else
				{
					this.SelectTower(WindowBattleStage._selectProgressTower);
					this.InitView();
					this._listBattleTower[WindowBattleStage._selectProgressTower]._playStageIndex = WindowBattleStage._selectStageIndex;
					this._listBattleTower[WindowBattleStage._selectProgressTower].SetClearStageCount();
					this._listBattleTower[WindowBattleStage._selectProgressTower].CreateStageList();
					this._listBattleTower[this._playTowerIndex]._imgFlower.gameObject.SetActive(true);
					this._listBattleTower[this._playTowerIndex]._imgRoof.gameObject.SetActive(false);
				}
			}
			else if (WindowBattleStage._selectProgressTower != this._playTowerIndex)
			{
				this.SelectTower(WindowBattleStage._selectProgressTower);
				this.InitView();
				this._listBattleTower[WindowBattleStage._selectProgressTower]._playStageIndex = WindowBattleStage._selectStageIndex;
				this._listBattleTower[WindowBattleStage._selectProgressTower].SetClearStageCount();
				this._listBattleTower[WindowBattleStage._selectProgressTower].CreateStageList();
				this._listBattleTower[this._playTowerIndex]._imgFlower.gameObject.SetActive(true);
				this._listBattleTower[this._playTowerIndex]._imgRoof.enabled = false;
			}
			else
			{
				this._listBattleTower[this._playTowerIndex].SetClearStageCount();
				this._listBattleTower[this._playTowerIndex].CreateStageList();
				this._listBattleTower[this._playTowerIndex]._clear = true;
				this._listBattleTower[this._playTowerIndex]._imgFlower.gameObject.SetActive(true);
				this._listBattleTower[this._playTowerIndex]._imgRoof.enabled = false;
			}
		}
		// Each bonus tower goes right after the normal tower of the same chapter. The state check
		// keeps the search from matching an inserted bonus tower, whose _index is not set here.
		for (int i = 0; i < this._listBonusTowerData.Count; i++)
		{
			ItemBattleTower bonus = NGUITools.AddChild(this._upGrid.gameObject, this._objBonusTower).GetComponent<ItemBattleTower>();
			bonus._bonusData = this._listBonusTowerData[i];
			bonus._state = BattleStageState.eBonus;
			for (int j = 0; j < this._listBattleTower.Count; j++)
			{
				if (this._listBattleTower[j]._index == bonus._bonusData.index && this._listBattleTower[j]._state != BattleStageState.eBonus)
				{
					this._listBattleTower.Insert(j + 1, bonus);
					break;
				}
			}
		}
		// Layout runs after insertion so bonus towers take their own slots in the zigzag.
		this.ResetTowerPos();
		this.RefleshTowerPos(WindowBattleStage._selectProgressTower);
		// Flags are consumed once; a later rebuild acts as a normal open.
		WindowBattleStage._isStageClear = false;
		WindowBattleStage._isLastStage = false;
		yield return null;
	}

	/// <summary>
	/// Scrolls the centre stage list back to its origin before a new list is built.
	/// </summary>
	public void InitView()
	{
		this._centerView.GetComponent<UIScrollView>().ResetPosition();
		this._centerView.transform.localPosition = Vector3.zero;
		this._centerView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
	}

	/// <summary>
	/// Returns the list position of the first tower with the given chapter index, or -1. Positions
	/// differ from chapter indices once bonus towers are inserted.
	/// </summary>
	private int SearchTowerIndex(int in_index)
	{
		for (int i = 0; i < this._listBattleTower.Count; i++)
		{
			if (this._listBattleTower[i]._index == in_index)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Both the current _selectTower and in_index must match a tower; a -1 result would index out
	/// of range.
	/// </summary>
	public void SelectTower(int in_index)
	{
		int oldIndex = this.SearchTowerIndex(WindowBattleStage._selectTower);
		int newIndex = this.SearchTowerIndex(in_index);
		this._listBattleTower[newIndex].SetClearStageCount();
		this._listBattleTower[oldIndex]._imgSelectTower.enabled = false;
		this._listBattleTower[newIndex]._imgSelectTower.enabled = true;
		this._listBattleTower[oldIndex].GetComponent<PokoButtonDrag>().clickScaleTimer = 0f;
		this._listBattleTower[oldIndex].SelectTownEffect(false);
		this._listBattleTower[newIndex].SelectTownEffect(true);
		WindowBattleStage._selectTower = in_index;
	}

	/// <summary>
	/// Scrolls the row so entry in_index sits third from the left, but shows the last four entries
	/// when fewer than four remain from in_index. With 8 entries, in_index 5 gives shift 3, then 4
	/// from the clamp; in_index 1 gives 0.
	/// </summary>
	private void RefleshTowerPos(int in_index)
	{
		int shift = 0;
		if (in_index > 2)
		{
			shift = in_index - 2;
		}
		if (this._listBattleTower.Count < in_index + 4)
		{
			shift = this._listBattleTower.Count - 4;
		}
		for (int j = 0; j < this._listBattleTower.Count; j++)
		{
			this._listBattleTower[j].transform.localPosition += Vector3.left * 140f * (float)shift;
		}
	}
}

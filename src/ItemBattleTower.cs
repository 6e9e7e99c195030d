/*
 * Drives one tower on the battle map, which is either a chapter of numbered stages or a bonus
 * reward box, chosen by whether _state is eBonus. Start draws the matching look once, Update
 * animates normal towers every frame, and a click goes through BtnSelectStage. Selecting a chapter
 * tower makes WindowBattleStage select it, then rebuilds that window's stage list in a coroutine
 * that creates one ItemBattleStage per stage from _data and from ManagerData._battleStageData,
 * starting at _startStageIndex. Selecting an unclaimed bonus tower opens WindowBattleMessage with
 * GetBonusItem as its yes action, which sends a server request whose callback updates currencies,
 * local stage and toy data, and redraws the box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemBattleTower : MonoBehaviour
{
	/// <summary>
	/// Used twice: toy ids are this plus the reward code, and bonus stage keys are (chapter + 1)
	/// times this plus the stage number, as in SetBonusGetBattleStageData.
	/// </summary>
	private const int TOY_DEFAULT_INDEX = 1000;

	public static int	_clickTowerIndex				= 0;

	/// <summary>
	/// Zero-based chapter index; the label shows it plus one, and it is compared with
	/// WindowBattleStage._selectTower.
	/// </summary>
	public int					_index  = -1;
	/// <summary>
	/// Number of stages in this chapter; the last one, at _maxStageIndex - 1, is the boss stage,
	/// and loops read that many records from the stage lists.
	/// </summary>
	public int					_maxStageIndex = -1;
	/// <summary>
	/// Count of stages with a second clear (ccnt2 above zero), filled by SetClearStageCount and fed
	/// to both progress displays.
	/// </summary>
	public int					_secondClearCount = 0;
	/// <summary>
	/// Playable stage in an ePlay tower; stages below it count as reached, and a value equal to
	/// _maxStageIndex means progress reached the end.
	/// </summary>
	public int					_playStageIndex = -1;
	
	/// <summary>
	/// Stage definitions for this chapter, read by stage index 0 to _maxStageIndex - 1 in MakeItem,
	/// so it must hold at least that many entries.
	/// </summary>
	[System.NonSerialized]
	public List<Protocol_BattleCdn_>	_data;

	// 보너스 스테이지 데이터
	[System.NonSerialized]
	public BonusTowerData _bonusData;

	/// <summary>
	/// eBonus selects the reward-box behaviour everywhere; ePlay, eFirstRound and eSecondRound
	/// select the chapter visuals and the states given to stage items.
	/// </summary>
	public BattleStageState		_state;

	[System.NonSerialized]
	public bool					_firstStart;

	[System.NonSerialized]
	public bool					_lastStageClear;

	/// <summary>
	/// Offset of this chapter's first stage inside ManagerData._battleStageData; stage i of the
	/// chapter is record _startStageIndex + i.
	/// </summary>
	[System.NonSerialized]
	public int					_startStageIndex;

	public GameObject			_root;
	Transform					_tRoot;

	public UILabel				_textChapterIndex; 
	public UILabel				_textStageIndex;
	public UISprite				_imgRoof;
	public UITexture			_imgClearEffect;
	public UISprite				_imgFlower;
	public UISprite				_imgBody;
	public UISprite				_imgRoad;
	public UISprite				_imgShadow;
	public UISprite				_imgSelectTower;
	public UISprite				_imgEvil;
	public UISprite				_imgEvilBG;

	public GameObject			_objProgress;
	public UISprite				_imgProgressBG;
	public UISprite				_imgProgressPoint;

	[System.NonSerialized]
	public bool			_clear				= false;

	/// <summary>
	/// Amplitude of the clear-effect squash in Update: 0.05 makes the scale swing between 0.95 and
	/// 1.05.
	/// </summary>
	float				_scale				= 0.05f;

	/// <summary>
	/// Read only in SetNormalUI; when both flags are set, the plain flower animation wins over the
	/// star one.
	/// </summary>
	[System.NonSerialized]
	public bool			_playFlowerClear	= false;

	[System.NonSerialized]
	public bool			_playStarFlowerClear	= false;

	// 보너스 타워
	public UISprite				_bonusTowerbody;
	public GameObject			_objBonusTowerBtn;
	public UISprite				_imgBtnBonusTowerBG;
	public GameObject			_objReward;
	public UISprite				_imgReward01;
	public UISprite				_imgReward02;
	public UILabel				_textBtn;
	public UISprite				_imgGetSign;
	
	void Awake()
	{
		// Cached once because Update writes this transform's scale during the select effect.
		_tRoot	= _root.transform;
	}

	float	selectTimer;
	bool	selectTower;
	/// <summary>
	/// Starts the grow or shrink of _root; Update drains selectTimer from 1 at 20 per second, so
	/// the effect ends after about 0.05 s at scale 1.1 when selected and 0.9 otherwise.
	/// </summary>
	public void SelectTownEffect(bool in_select)
	{
		selectTimer	= 1.0f;
		selectTower	= in_select;
	}

	void Start()
	{
		// Runs once, so _state, _bonusData and the clear flags must be set before the first frame;
		// later changes are not redrawn here.
		if(_state == BattleStageState.eBonus)
		{
			SetBonusUI();
		}
		else
		{
			SetNormalUI();
		}
	}

	void SetNormalUI()
	{
		this._textChapterIndex.text	= (this._index + 1).ToString();

		// 버튼이 일반 탑처럼 까딱이는 Effect가 들어가 있으면 보너스 상태에서 말풍선이 까딱이는 것 처럼 보여서
		// Effect가 들어가지 않게 처리 해줌.
		this.GetComponent<PokoButtonDrag>().effectScale = false;

		// ePlay shows the evil marker that Update sways; the round states hide the roof and show
		// the clear glow and flower instead.
		if(_state == BattleStageState.ePlay)
		{
			this._imgFlower.gameObject.SetActive(false);

			this._imgEvil.gameObject.SetActive(true);
			this._imgEvilBG.gameObject.SetActive(true);
		}
		else if(_state == BattleStageState.eFirstRound || _state == BattleStageState.eSecondRound)
		{
			this._imgRoof.gameObject.SetActive(false);
			this._imgClearEffect.gameObject.SetActive(true);

			this._imgFlower.gameObject.SetActive(true);
		}
		
		// Start frame of the clear animation; the coroutine swaps the sprite 0.4 s later and
		// bounces the flower.
		if(_playFlowerClear == true)
		{
			this._imgFlower.spriteName	= "battlemap_flower0";
			this._imgFlower.MakePixelPerfect();

			this._imgClearEffect.gameObject.SetActive(false);
			StartCoroutine(CoClearEvent_playFlower());
		}
		else if(_playStarFlowerClear == true)
		{
			this._imgFlower.spriteName	= "battlemap_flower1";
			this._imgFlower.MakePixelPerfect();

			this._imgClearEffect.gameObject.SetActive(true);
			StartCoroutine(CoClearEvent_playFlower(true));
		}

		// Per-state sprite, applied after the clear branch, so for these states it replaces the
		// sprite set just above until the coroutine sets its own.
		if(_state == BattleStageState.eFirstRound)
		{
			this._imgFlower.spriteName	= "battlemap_flower1";
		}
		else if (_state == BattleStageState.eSecondRound)
		{
			this._imgFlower.spriteName	= "battlemap_flower";
		}
		else if(_state == BattleStageState.ePlay)
		{
			this._imgFlower.spriteName	= "battlemap_flower0";
		}

		this._imgFlower.MakePixelPerfect();
	}

	/// <summary>
	/// 보너스 타워의 UI를 세팅한다.
	/// </summary>
	void SetBonusUI()
	{
		// isGet wins over canGet: a collected box shows box2, the narrow grey button and the
		// localized get sign, hides the rewards and button, and mutes the drag-button sound.
		if(_bonusData.isGet == true)
		{
			// 이미 받아간 상태.
			_bonusTowerbody.spriteName	= "bonusreward_box2";
			_bonusTowerbody.MakePixelPerfect();

			_imgBtnBonusTowerBG.spriteName	= "bonusreward_BT0";
			_imgBtnBonusTowerBG.MakePixelPerfect();

			_imgBtnBonusTowerBG.width	= 100;

			_objReward.gameObject.SetActive(false);
			_objBonusTowerBtn.gameObject.SetActive(false);

			gameObject.GetComponent<PokoButtonDrag>().canPlayAudio = false;

			_bonusTowerbody.transform.localPosition	= new Vector3(8.55f, -2f, 0f);

			_imgGetSign.gameObject.SetActive(true);

			if(Global.systemLanguage == CurrLang.eJapan)
			{
				_imgGetSign.spriteName	= "battletext_get_ja";
			}
			else
			{
				_imgGetSign.spriteName	= "battletext_get_en";
			}
		}
		else
		{
			// Both unclaimed looks use box1 and the same button text; only the button sprite and
			// width show whether the reward can be taken.
			if(_bonusData.canGet == true)
			{
				_bonusTowerbody.spriteName	= "bonusreward_box1";
				_bonusTowerbody.MakePixelPerfect();

				_imgBtnBonusTowerBG.spriteName	= "bonusreward_BT1";
				_imgBtnBonusTowerBG.MakePixelPerfect();

				_textBtn.text	= Global._instanse.GetString(EString.BattleBonusItem_BtnTextGetBonus);
			}
			else
			{
				_bonusTowerbody.spriteName	= "bonusreward_box1";
				_bonusTowerbody.MakePixelPerfect();

				_imgBtnBonusTowerBG.spriteName	= "bonusreward_BT0";
				_imgBtnBonusTowerBG.MakePixelPerfect();

				_imgBtnBonusTowerBG.width	= 100;

				_textBtn.text	= Global._instanse.GetString(EString.BattleBonusItem_BtnTextGetBonus);
			}

			// Reward type 4 builds a numbered sprite from the code, e.g. bot1 4 with boc1 3 gives
			// bonusdeco3_1 drawn at 0.55 scale; other types use a fixed icon and ignore the code.
			if(_bonusData.bot1 == 4)
			{
				_imgReward01.spriteName		= GetRewardItemSpriteName(_bonusData.bot1) + _bonusData.boc1 + "_1";
				_imgReward01.MakePixelPerfect();
				_imgReward01.transform.localScale	= Vector3.one * 0.55f;
			}
			else
			{
				_imgReward01.spriteName		= GetRewardItemSpriteName(_bonusData.bot1);
				_imgReward01.MakePixelPerfect();
			}

			if(_bonusData.bot2 == 4)
			{
				_imgReward02.spriteName		= GetRewardItemSpriteName(_bonusData.bot2) + _bonusData.boc2 + "_1";
				_imgReward02.MakePixelPerfect();
				_imgReward02.transform.localScale	= Vector3.one * 0.55f;
			}
			else
			{
				_imgReward02.spriteName		= GetRewardItemSpriteName(_bonusData.bot2);
				_imgReward02.MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// 아이템 타입에 따른 아이템 스프라이트 이름을 리턴한다.
	/// </summary>
	string GetRewardItemSpriteName(int in_type)
	{
		// Maps reward types 1 to 4 to icon sprites; any other type yields an empty name.
		if(in_type == 1)
		{
			return	"clovermini";
		}
		else if(in_type == 2)
		{
			return	"diamondmini";
		}
		else if(in_type == 3)
		{
			return	"cherrymini";
		}
		else if(in_type == 4)
		{
			return	"bonusdeco";
		}

		return	string.Empty;
	}

	/// <summary>
	/// 보너스 아이템 획득
	/// </summary>
	void GetBonusItem()
	{
		// Request parameter is a comma followed by the one-based chapter, e.g. _bonusData.index 2
		// sends ",3"; the reply arrives in CommandDelegate_ChapterSectionReward.
		string	param	= string.Empty;
		param	+= "," + (_bonusData.index + 1).ToString();

		ManagerCommand.instanse.AddCommend("chapterSectionReward.php", param, CommandDelegate_ChapterSectionReward, 0.5f);
	}

	/// <summary>
	/// 챕터 보상 획득에 대한 응답
	/// </summary>
	void CommandDelegate_ChapterSectionReward(int in_result, string in_data, int in_caching)
	{
		// Only result 1 changes anything; any other result leaves the box unclaimed and all data
		// untouched.
		if(in_result == 1)
		{
			Protocol_BattleBonusReward	rewardData	= JsonFx.Json.JsonReader.Deserialize<Protocol_BattleBonusReward>(in_data);
			// Server totals replace the local jewel, cherry and clover counts instead of being
			// added to them.
			Global._jewel	= rewardData.jewel;
			Global._cherry	= rewardData.coin;
			Global._clover	= rewardData.clover;

			// isGet must be set before SetBonusUI so the box redraws in its collected look and
			// later clicks return early in SelectBonusStage.
			_bonusData.isGet	= true;
			SetBonusUI();

			// 로컬 데이터 설정
			SetBonusGetBattleStageData();

			// 로컬 데이터 획득한 상태로 변경
			if(_bonusData.bot1 == 4)
			{
				// Toy rewards are added to the local toy list as id 1000 plus the reward code at
				// level 1, e.g. code 7 becomes 1007.
				ToyInfo	toyInfo	= new ToyInfo();
				toyInfo.ind			= TOY_DEFAULT_INDEX + _bonusData.boc1;
				toyInfo.level		= 1;
				toyInfo.va1			= 1;
				toyInfo.va2			= 1;
				ManagerData.Instance._toyData.Add(toyInfo);
			}

			if(_bonusData.bot2 == 4)
			{
				ToyInfo	toyInfo	= new ToyInfo();
				toyInfo.ind			= TOY_DEFAULT_INDEX + _bonusData.boc2;
				toyInfo.level		= 1;
				toyInfo.va1			= 1;
				toyInfo.va2			= 1;
				ManagerData.Instance._toyData.Add(toyInfo);
			}

			// Money logs go out only for currencies whose amounts changed, and the user info log
			// is sent once if either changed.
			if(rewardData.IsDifferenceJewel() == true)
			{
				ManagerGrowthy.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, rewardData.GetPJewelDifference(), rewardData.GetFrJewelDifference(),
								rewardData.pjewel, rewardData.frjewel,
								"G025", "BattleChapterClearReward", string.Empty, null);
			}

			if(rewardData.IsDifferenceCoin() == true)
			{
				ManagerGrowthy.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, rewardData.GetPCoinDifference(), rewardData.GetFrCoinDifference(),
								rewardData.pcoin, rewardData.frcoin,
								"G025", "BattleChapterClearReward", string.Empty, null);
			}

			if(rewardData.IsDifferenceCoin() == true
			   || rewardData.IsDifferenceJewel() == true)
			{
				ManagerData.Instance.SendUserInfoGrowthyData(rewardData, true);
			}
		}
	}

	/// <summary>
	/// 보너스 타워의 배틀스테이지 데이터를 챕터 클리어 상태로 수정
	/// </summary>
	void SetBonusGetBattleStageData()
	{
		// Key of the chapter's last stage, e.g. index 2 and lastStage 5 give 3 * 1000 + 5 = 3005;
		// only the first matching record gets ex1 = 1, and nothing changes if no key matches.
		int	sta	= ((_bonusData.index + 1) * TOY_DEFAULT_INDEX) + _bonusData.lastStage;

		for(int i = 0; i < ManagerData.Instance._battleStageData.Count; ++i)
		{
			if(ManagerData.Instance._battleStageData[i].sta == sta)
			{
				ManagerData.Instance._battleStageData[i].ex1	= 1;
				break;
			}
		}
	}

	int GetChapterLastStage(int in_chapterIndex)
	{
		return	-1;
	}

	/// <summary>
	/// Only the two round states recount; an ePlay tower keeps its previous _secondClearCount. E.g.
	/// three of six stages with ccnt2 above zero gives 3.
	/// </summary>
	public void SetClearStageCount()
	{
		if(_state == BattleStageState.eFirstRound
		   || _state == BattleStageState.eSecondRound)
		{
			int clearCount = 0;
			for (int index = 0; index < _maxStageIndex; index++)
			{
				Protocol_BattleStage_ 	data = ManagerData.Instance._battleStageData[_startStageIndex + index];
				if (data.ccnt2 > 0)
					clearCount++;
			}
			_secondClearCount = clearCount;
		}
	}

	/// <summary>
	/// Waits 0.4 s, swaps to the next flower sprite, plays battle sound 35 if it loads, then
	/// bounces the flower over one second of Global._deltaTime.
	/// </summary>
	IEnumerator CoClearEvent_playFlower(bool in_star = false)
	{
		yield return new WaitForSeconds(0.4f);

		float	timer = 0;

		if(in_star == false)
		{
			this._imgFlower.spriteName	= "battlemap_flower1";
			this._imgFlower.MakePixelPerfect();

			this._imgClearEffect.gameObject.SetActive(true);
		}
		else
		{
			this._imgFlower.spriteName	= "battlemap_flower";
			this._imgFlower.MakePixelPerfect();
		}

		// Play Audio
		AudioClip	cFlowerAudio	= Global.GetAudioBattle(35);
		if(cFlowerAudio != null)
		{
			Global.AudioPlay(cFlowerAudio, AudioPriority.eSystem);
		}

		Vector3	pos		= this._imgFlower.cachedTransform.localPosition;

		while (true)
		{
			timer	+= Global._deltaTime;

			// Clamping to exactly 1.0 lets the equality test below end the loop after the final
			// pose is drawn.
			if(timer >= 1.0f)
				timer	= 1.0f;

			// Height is 30 * |cos(4πt)| / e^(3t): 30 at t = 0, about 14 at t = 0.25 and about 1.5
			// at t = 1, so the hops decay and the flower ends about 1.5 units above pos.
			this._imgFlower.cachedTransform.localPosition	= pos + new Vector3(0f, 30f * Mathf.Abs(Mathf.Cos(4f * timer * Mathf.PI)) / Mathf.Exp(timer*3), 0f);

			if(timer == 1.0f)
			{
				break;
			}

			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// Non-ePlay towers count as fully first-cleared. In ePlay, true needs _playStageIndex at or
	/// above _maxStageIndex and every stage below it with ccnt above zero; e.g. play 4 of 5 stages
	/// fails at index 4.
	/// </summary>
	bool IsAllStageFirstClear()
	{
		bool check = true;

		if (_state == BattleStageState.ePlay)
		{
			for (int index = 0; index < _maxStageIndex; index++)
			{
				if (index < _playStageIndex)
				{
					if (ManagerData.Instance._battleStageData[_startStageIndex + index].ccnt == 0)
						check = false;
					}
				else
				{
					check = false;
				}
			}
		}else
		{
			return true;
		}
	
		return check;
	} 


	/// <summary>
	/// True only when every stage of the chapter has ccnt2 above zero; a chapter with no stages
	/// gives true.
	/// </summary>
	bool IsAllStageSecondClear()
	{
		bool check = true;
		for (int index = 0; index < _maxStageIndex; index++)
		{
			if ( (ManagerData.Instance._battleStageData[_startStageIndex + index].ccnt2) == 0)
				check = false;
		}

		return check; 
	}


	/// <summary>
	/// First-round boss opens when every non-boss stage is below _playStageIndex with ccnt above
	/// zero and the boss record has ccnt 0; any unreached or uncleared stage returns false at once.
	/// </summary>
	bool CheckFirstBossStageOpen()
	{
		bool check = true;
		bool open = false;
		
		for (int index = 0; index < _maxStageIndex - 1; index++)
		{
			Protocol_BattleStage_ 	data = null;
			if (index < _playStageIndex)
			{
				data = ManagerData.Instance._battleStageData[_startStageIndex + index];
			}else
			{
				return false;
			}

			if (data.ccnt == 0)
			{
					check = false;
					return false;
			}
		}

		if (check == true)
		{
			if (ManagerData.Instance._battleStageData[_startStageIndex + _maxStageIndex - 1].ccnt == 0)
			{
				open = true;
			}
		}

		return open;
	}


	/// <summary>
	/// Same test for the second round using ccnt2, without the _playStageIndex limit.
	/// </summary>
	bool CheckSecondBossStageOpen()
	{
		bool check = true;
		bool open = false;

		for (int index = 0; index < _maxStageIndex - 1; index++)
		{
			Protocol_BattleStage_ 	data = ManagerData.Instance._battleStageData[_startStageIndex + index];
	
		
			if (data.ccnt2 == 0)
			{
				check = false;
				return false;
			}
		}

		if (check == true)
		{
			if (ManagerData.Instance._battleStageData[_startStageIndex + _maxStageIndex - 1].ccnt2 == 0)
			{
				open = true;
			}
		}

		return open;
	}



	/// <summary>
	/// Refreshes the shared progress widget, destroys the old stage items one per frame, builds new
	/// hidden ones, then reveals them starting near the playable stage.
	/// </summary>
	IEnumerator CoCreateStageList()
	{
		RefleshTowerProgress();

		for(int i = 0; i < WindowBattleStage._instance._listBattleStage.Count; ++i)
		{
			// Hiding first makes the old list vanish at once while the Destroy calls spread over
			// frames.
			WindowBattleStage._instance._listBattleStage[i].gameObject.SetActive(false);
		}

		// 기존거 완료될때까지 기다림
		foreach (var itembattlestage in WindowBattleStage._instance._listBattleStage)
		{
			Destroy(itembattlestage.gameObject);
			yield return null;
		}
		
		WindowBattleStage._instance._listBattleStage.Clear();


		for (int stageIndex = 0; stageIndex < _maxStageIndex; stageIndex++)
		{
			ItemBattleStage stage =  MakeItem(stageIndex, _maxStageIndex);
			// Each stage item carries the tower's index, size and state along with its own data.
			stage._towerIndex = _index;
			stage._maxStageIndex = _maxStageIndex;
			stage._towerState = _state;
			WindowBattleStage._instance._listBattleStage.Add(stage);
		}

		float time = 0.0f;
		// Reveal start is one below the playable stage, 0 at the start or end, and max - 4 near
		// the end, clamped at 0; e.g. max 10 with play 5 gives 4, play 8 gives 6, and max 3 with
		// play 2 gives 0.
		int	index = _playStageIndex - 1;

		if (_maxStageIndex == _playStageIndex ||
			_playStageIndex == 0)
			index = 0;
		else if (_maxStageIndex - 2 <= _playStageIndex)
		{
			index = _maxStageIndex - 4;
			if (index < 0)
				index = 0;
		}

		// A changed list count means another rebuild replaced the list, so both reveal loops stop
		// instead of touching the new items.
		int	towerCount	= WindowBattleStage._instance._listBattleStage.Count;

		while (true)
		{

			time += Global._deltaTime;

			// Advances index once every 0.02 s of Global._deltaTime until it reaches
			// _maxStageIndex or the list end.
			if (time >= 0.02f)
			{
				if (towerCount != WindowBattleStage._instance._listBattleStage.Count)
				{
					break;
				}

				if (WindowBattleStage._instance._listBattleStage.Count < index)
				{
					if(WindowBattleStage._instance._listBattleStage[index] != null)
					{
						WindowBattleStage._instance._listBattleStage[index].gameObject.SetActive(true);
					}
				}
				time = 0.0f;

		
			
				index++;

				if (index == _maxStageIndex ||
					 WindowBattleStage._instance._listBattleStage.Count <= index)
					break;
			}

			yield return null;
		}

		// Then activates every item from index 0, one per frame.
		if (index != 0)
		{
			for(int i = 0; i < WindowBattleStage._instance._listBattleStage.Count; ++i)
			{
				if (towerCount != WindowBattleStage._instance._listBattleStage.Count)
				{
					break;
				}

				if(WindowBattleStage._instance._listBattleStage[i] != null)
				{
					WindowBattleStage._instance._listBattleStage[i].gameObject.SetActive(true);
				}

				yield return null;
			}
		}

		yield return null;
	}

	ItemBattleStage MakeItem(int in_index, int in_maxStageIndex)
	{
		// Creates one stage item under the window's centre grid from the window's stage template,
		// then places it and fills its data, boss flags, state and clear-effect flags.
		ItemBattleStage stage = NGUITools.AddChild(WindowBattleStage._instance._centerGrid.gameObject, WindowBattleStage._instance._objItemBattleStage.gameObject).GetComponent<ItemBattleStage>();


		// 하단부터 쌓아올리는중 모든 스테이지 중 플레이 할 수 있는 가장 높은 스테이지 일 경우
		if (WindowBattleStage._isLastStage)
		{
			// 만약 진행도가 마지막 스테이지에 도달 했으면 아래의 계산method로 계산
			if (_maxStageIndex - 2 <= _playStageIndex ||
				_maxStageIndex == _playStageIndex ||
				_index + 1 == WindowBattleStage._instance._listBattleTower.Count)
			{
					// Anchored at the bottom: y = -480 + (max - index) * 118, e.g. max 10 puts
					// stage 0 at 700 and stage 9 at -362.
					stage.transform.localPosition = new Vector3(0, -480, 0) + Vector3.up * (in_maxStageIndex - in_index) * 118;
			}else if (_playStageIndex == 0 ||	// 만약 진행도가 첫번째 스테이지
					 _playStageIndex == 1)		// 혹은 두번째 스테이지에 있으면 그냥 나열
			{
					// Plain list from the top: y = -10 - index * 118, so stage 1 sits at -128.
					stage.transform.localPosition = new Vector3(0, -10, 0) + Vector3.down * in_index * 118;	
			}else	// 아니면 진행도 기준 -2 번째 스테이지부터 하나하나 쌓아올림. (사다리 타듯이) 
			{  
					// Ladder: Vector3.down times a negative factor moves up, giving y = -10 +
					// (play - index - 2) * 118, so stage play - 2 sits at -10; e.g. play 5 puts
					// stage 0 at 344 and stage 4 at -128.
					stage.transform.localPosition = new Vector3(0, -10, 0) + Vector3.down * (_playStageIndex - in_index - 2) * -118f;
			}
		}else if (_maxStageIndex == _playStageIndex ||		// 만약 진행도가 마지막 스테이지에 도달 했으면 아래의 계산method로 계산
				_playStageIndex == 0 ||						// 만약 진행도가 첫번째 스테이지
				_playStageIndex == 1)						// 혹은 두번째 스테이지에 있으면 그냥 나열
		{
				// Without _isLastStage, play equal to max uses this plain list, and only max - 2
				// <= play below uses the bottom anchor.
				stage.transform.localPosition = new Vector3(0, -10, 0) + Vector3.down * in_index * 118;
		}else if (_maxStageIndex - 2 <= _playStageIndex)	// 아니면 진행도 기준 -2 번째 스테이지부터 하나하나 쌓아올림. (사다리 타듯이) 
		{
				stage.transform.localPosition = new Vector3(0, -480, 0) + Vector3.up * (in_maxStageIndex - in_index) * 118;
		}else
		{
				stage.transform.localPosition = new Vector3(0, -10, 0) + Vector3.down * (_playStageIndex - in_index -2) * -118f;
		}
		// Shown stage numbers are one-based, and _totalStageIndex is the record position in
		// _battleStageData.
		stage._stageData = _data[in_index];
		stage._stageIndex = in_index+1;
		stage._totalStageIndex = _startStageIndex + in_index;

		// Reached stages read their record directly; later ones read it if the list is long
		// enough, otherwise they get a new empty record.
		if (in_index < _playStageIndex)
		{
			stage._clearData = ManagerData.Instance._battleStageData[_startStageIndex + in_index];
		}else if (_startStageIndex + in_index < ManagerData.Instance._battleStageData.Count)
		{
			stage._clearData = ManagerData.Instance._battleStageData[_startStageIndex+ in_index];
		}else
		{
			Protocol_BattleStage_ data = new Protocol_BattleStage_();
			stage._clearData = data;
		}
			
		// Boss _openCount is 2 when the first round is done, the second is not and the second boss
		// is open, 1 when the first boss is open, and otherwise left as the item has it.
		if (in_index == _maxStageIndex - 1)
		{
			stage._isBossStage = true;

			if (IsAllStageFirstClear())
			{
				if (IsAllStageSecondClear() == false &&
					CheckSecondBossStageOpen())
				{
					stage._openCount = 2;
				}
			}else 
			{
				if (CheckFirstBossStageOpen())
				{
					stage._openCount = 1;
				}
			}
		}
		
	
		// In an ePlay tower, stages past the playable one keep the item's own state.
		if (_state == BattleStageState.ePlay)
		{
			if (in_index == _playStageIndex)
			{							
				stage._state = BattleStageState.ePlay;
			}else if (in_index < _playStageIndex)
			{
				stage._state = BattleStageState.eFirstRound;
			}
		}else
		{
			if (stage._clearData.ccnt2 == 0)
			{
				stage._state = BattleStageState.eFirstRound;
			}else 
			{
				stage._state = BattleStageState.eSecondRound;
			}
		}


		if (WindowBattleStage._isStageClear)
		{
			// Only the stage at _selectStageCdnIndex - 1 gets flags: with ccnt2 0, ccnt 1 plays
			// item1 and clear while ccnt 2 plays item2; with ccnt2 1 the star plays, plus item2
			// when ccnt is 2.
			if (stage._totalStageIndex == WindowBattleStage._selectStageCdnIndex - 1 && checkStage == false)
			{
				// 처음 클리어, 별 1개
				if (WindowBattleClear._clearData.ccnt2 == 0)
				{
					// clear 아이템 획득 보상
					if (WindowBattleClear._clearData.ccnt == 1)
					{
						stage._playCheckItem1 = true;
						stage._playCheckClear = true;
					}else if (WindowBattleClear._clearData.ccnt == 2)
					{
						stage._playCheckItem2 = true;
					}
				}else if (WindowBattleClear._clearData.ccnt2 > 0)
				{
					if (WindowBattleClear._clearData.ccnt2 == 1)
					{
						stage._playCheckClearStar = true;

						if (WindowBattleClear._clearData.ccnt == 2)
							stage._playCheckItem2 = true;
					}
				}
				// Keeps the flags to one item per tower component, since nothing in this class
				// resets it.
				checkStage = true;
			}
		}
		
	
		// Items start hidden; CoCreateStageList reveals them.
		stage.gameObject.SetActive(false);

		return stage;
	}




	bool checkStage = false;


	public static float clickTime;
	void BtnSelectStage()
	{
		// clickTime is static, so a click on any tower within 0.3 s of the last accepted one is
		// ignored.
		if (Time.time - clickTime < 0.3f)
			return;

		clickTime = Time.time;

		if(_state == BattleStageState.eBonus)
		{
			SelectBonusStage();
		}
		else
		{
			SelectNormalStage();
		}
	}

	/// <summary>
	/// 일반 스테이지 선택 처리
	/// </summary>
	void SelectNormalStage()
	{
		// Clicking the already selected tower does nothing; otherwise the window selects it and
		// the stage list is rebuilt.
		if (WindowBattleStage._selectTower != this._index)
		{
			WindowBattleStage._instance.SelectTower( this._index);
			WindowBattleStage._instance.InitView();
			CreateStageList();
		}
	}

	/// <summary>
	/// 보너스 스테이지 선택 처리
	/// </summary>
	void SelectBonusStage()
	{
		// Opens the reward window only if none is open. Claimable boxes pass this object and
		// GetBonusItem as the yes action; unclaimable ones grey the OK button and disable its
		// collider. Both show counts only for non-toy rewards.
		if(_bonusData.isGet == true)
		{
			// 이미 획득 한 상태
			return;
		}

		if(_bonusData.canGet == true && _bonusData.isGet == false)
		{
			if(WindowBattleMessage.instance == null)
			{
				WindowBattleMessage	battleMessage	= ManagerMenu.instance.OpenWindow("WindowBattleMessage", false, false, null).GetComponent<WindowBattleMessage>();
				battleMessage.receiveObj	= this.gameObject;
				battleMessage.functionYes	= "GetBonusItem";

				if(_bonusData.bot1 == 4)
				{
					battleMessage._imgReward01.spriteName	= WindowBattleMessage.GetBattleMessageREwardItemSpriteName(_bonusData.bot1) + _bonusData.boc1.ToString() + "_1";
					battleMessage._imgReward01.MakePixelPerfect();
					battleMessage._textReward01.text		= string.Empty;
				}
				else
				{
					battleMessage._imgReward01.spriteName	= WindowBattleMessage.GetBattleMessageREwardItemSpriteName(_bonusData.bot1);
					battleMessage._imgReward01.MakePixelPerfect();
					battleMessage._textReward01.text		= _bonusData.boc1.ToString();
				}

				if(_bonusData.bot2 == 4)
				{
					battleMessage._imgReward02.spriteName	= WindowBattleMessage.GetBattleMessageREwardItemSpriteName(_bonusData.bot2) + _bonusData.boc2.ToString() + "_1";
					battleMessage._imgReward02.MakePixelPerfect();
					battleMessage._textReward02.text		= string.Empty;
				}
				else
				{
					battleMessage._imgReward02.spriteName	= WindowBattleMessage.GetBattleMessageREwardItemSpriteName(_bonusData.bot2);
					battleMessage._imgReward02.MakePixelPerfect();
					battleMessage._textReward02.text		= _bonusData.boc2.ToString();
				}
			}

			return;
		}

		if(_bonusData.canGet == false && _bonusData.isGet == false)
		{
			if(WindowBattleMessage.instance == null)
			{
				WindowBattleMessage	battleMessage	= ManagerMenu.instance.OpenWindow("WindowBattleMessage", false, false, null).GetComponent<WindowBattleMessage>();
				battleMessage.receiveObj	= this.gameObject;
				battleMessage._objBtnOk.GetComponent<PokoButton>().bLoopAnimation	= false;
				battleMessage._objBtnOk.GetComponent<BoxCollider>().enabled			= false;
				battleMessage._imgBtnOk.spriteName									= "BT_middle4_gray";

				if(_bonusData.bot1 == 4)
				{
					battleMessage._imgReward01.spriteName	= WindowBattleMessage.GetBattleMessageREwardItemSpriteName(_bonusData.bot1) + _bonusData.boc1.ToString() + "_1";
					battleMessage._imgReward01.MakePixelPerfect();
					battleMessage._textReward01.text		= string.Empty;
				}
				else
				{
					battleMessage._imgReward01.spriteName	= WindowBattleMessage.GetBattleMessageREwardItemSpriteName(_bonusData.bot1);
					battleMessage._imgReward01.MakePixelPerfect();
					battleMessage._textReward01.text		= _bonusData.boc1.ToString();
				}

				if(_bonusData.bot2 == 4)
				{
					battleMessage._imgReward02.spriteName	= WindowBattleMessage.GetBattleMessageREwardItemSpriteName(_bonusData.bot2) + _bonusData.boc2.ToString() + "_1";
					battleMessage._imgReward02.MakePixelPerfect();
					battleMessage._textReward02.text		= string.Empty;
				}
				else
				{
					battleMessage._imgReward02.spriteName	= WindowBattleMessage.GetBattleMessageREwardItemSpriteName(_bonusData.bot2);
					battleMessage._imgReward02.MakePixelPerfect();
					battleMessage._textReward02.text		= _bonusData.boc2.ToString();
				}
			}

			return;
		}
	}

	/// <summary>
	/// Pushes this tower's values into the window's single TowerProgress and redraws it, so the
	/// widget shows whichever tower called last.
	/// </summary>
	public void RefleshTowerProgress()
	{
		TowerProgress progress = WindowBattleStage._instance._objTowerProgress.GetComponent<TowerProgress>();
		progress.chapterIndex = _index;
		progress._state = _state;
		progress.maxStageIndex = _maxStageIndex;
		progress.secondClearCount = _secondClearCount;
		progress.playStageIndex = _playStageIndex;
		progress.Reflesh();
	}

	/// <summary>
	/// Places the point on a track from x -22 using integer division: e.g. 6 stages with 3 second
	/// clears gives 42 / 6 * 3 = 21, so x = -1. The else branch always divides, so _maxStageIndex
	/// must be above zero.
	/// </summary>
	void RefleshProgressNormalStage()
	{
		if (_state == BattleStageState.eFirstRound)
		{
			_imgProgressBG.spriteName = "battle_step2";
			float width = 0f; 
			if (_secondClearCount > 0)
			{
				width = 42 / _maxStageIndex * _secondClearCount;
			}
				_imgProgressPoint.transform.localPosition = new Vector3(width - 22, -41.44f, 0f);

		}else if (_state == BattleStageState.eSecondRound)
		{
			_imgProgressBG.spriteName = "battle_step2";
			_imgProgressPoint.transform.localPosition = new Vector3(21, -41.44f, 0);
		}else
		{
			float width = 42 / _maxStageIndex * _playStageIndex;
			_imgProgressPoint.transform.localPosition = new Vector3(width - 22, -41.44f, 0f);
		}
	}

	public void RefleshProgress()
	{
		if(_state != BattleStageState.eBonus)
		{
			RefleshProgressNormalStage();
		}
	}

	public void CreateStageList()
	{
		if(_state != BattleStageState.eBonus)
		{
			StartCoroutine(CoCreateStageList());
		}
	}

	float _timerPos;
	float clickScaleTimer;
	float timer = 0f;

	/// <summary>
	/// Bonus towers have no per-frame animation.
	/// </summary>
	void Update()
	{
		if(_state != BattleStageState.eBonus)
		{
			UpdateDataNormalStage();
		}
	}

	void UpdateDataNormalStage()
	{
		if(_state == BattleStageState.ePlay)
		{
			// The evil marker sways between -13 and -7 degrees.
			_imgEvil.cachedTransform.rotation	= Quaternion.Euler(0, 0, -10.0f + Mathf.Sin(Time.time * 6) * 3);
		}

		if(WindowBattleStage._selectTower == _index)
		{
			// The selected tower's highlight pulses by 5% either way.
			float	scale	= 1.0f + Mathf.Sin(Time.time * 20) * 0.05f;
			_imgSelectTower.transform.localScale	= new Vector3(scale, scale, 1);
		}

		if(_imgClearEffect.cachedGameObject.activeSelf == true)
		{
			// X and Y move in opposite directions, so their sum stays 2 and the glow and flower
			// squash without growing.
			float scale = 1.0f + Mathf.Sin(Time.time * 4) * _scale;
			_imgClearEffect.transform.localScale = new Vector3(scale, 2- scale, 1.0f);
			_imgFlower.transform.localScale = new Vector3(scale, 2- scale, 1.0f);
		}

		if(selectTimer > 0.0f)
		{
			selectTimer	-= Global._deltaTime * 20.0f;

			if(selectTimer <= 0.0f)
			{
				if(selectTower == true)
				{
					_tRoot.localScale	= Vector3.one * 1.1f;
				}
				else
				{
					_tRoot.localScale	= Vector3.one * 0.9f;
				}
			}
			else
			{
				// As selectTimer falls, selected towers grow toward 1.1 and others shrink toward
				// 0.9; the branch above snaps to that end value once the timer runs out.
				float	scale	= Mathf.Sin(Global.PI90 * selectTimer);

				if(selectTower == true)
				{
					_tRoot.localScale	= Vector3.one * (0.9f + (1 - scale) * 0.2f);
				}
				else
				{
					_tRoot.localScale	= Vector3.one * (1.1f - (1 - scale) * 0.2f);
				}
			}
		}
	}
}

/*
 * Lays out the ranking as a horizontal row of items spaced 170 units apart, around the local
 * player's item. CreateRankItem splits ManagerBattleRank's sorted list into players ranked above
 * and below the local player. It builds a first set of items around the player and leaves the rest
 * in _scoreListUp and _scoreListDown. Update creates further items as the panel scrolls and runs
 * the slide-in when a boast item was added. It also deactivates items that stay off-screen and
 * reactivates them when they come back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RankingView : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	public List<ItemBattleRank> _listItem = new List<ItemBattleRank>();
	
	public GameObject _objView;
	public GameObject _objGrid;
	public GameObject _objBtnBoast;
	public UILabel _textLoading;
	
	public UIPanel _viewPanel;
	
	public Transform _viewPanelT;
	
	[HideInInspector]public HashSet<GameObject> itemhideSet = new HashSet<GameObject>();
	
	
	public static RankingView instance = null;
	void Awake()
	{
		instance = this;
	}
	
	List<ItemBattleRank> _evenAfter = new List<ItemBattleRank>();
	
	ItemBattleRank _eventMyItem;
	
	ItemBattleRank _eventBtn;
/// <summary>
/// Players ranked above the local player, in sorted order; the last entry is the one directly
/// above.
/// </summary>
private	List<BattleRankData> _scoreListUp = new List<BattleRankData>();
/// <summary>
/// Players ranked below, in sorted order; index 0 is the one directly below.
/// </summary>
private	List<BattleRankData> _scoreListDown = new List<BattleRankData>();
	
	/// <summary>
	/// How far item creation has advanced on each side; Update compares these with the panel
	/// offset.
	/// </summary>
	int _showItemCountDown = 1;
	int _showItemCountUp = 1;
	
bool bBoast;
	
	float timerBoast;
	
	
	public void CreateRankItem()
	{
		_textLoading.gameObject.SetActive(false);
		for(int i=0; i < ManagerBattleRank.instance._data.Count; i++)
		{
			BattleRankData data = ManagerBattleRank.instance._data[i];
			
			if(data.mid == ManagerBattleRank.instance.myData.mid)
			{
				continue;
			}
			// With no score the player has no row, so every other entry goes to the lower list.
			if(ManagerBattleRank.instance.myData.score == 0)
			{
				_scoreListDown.Add(data);
			}
			else if(data.grade > ManagerBattleRank.instance.myData.grade)
			{
				_scoreListDown.Add(data);
			}
			else if(data.grade == ManagerBattleRank.instance.myData.grade)
			{
				_scoreListUp.Add(data);
			}
			else 
			{
				_scoreListUp.Add(data);
			}
		}
		
		if(ManagerBattleRank.instance.state == GameState.eGameClear)
		{
			// PlayerPrefs now holds the grade just computed and myGrade the earlier one. Lower is
			// better, so going from 4 to 2 enables boasting, as does having no earlier grade (0).
			int getRankiong = PlayerPrefs.GetInt("myBattleRank",0);
			if((ManagerBattleRank.myGrade != 0  && getRankiong < ManagerBattleRank.myGrade ) ||  ManagerBattleRank.myGrade == 0)
			{
				bBoast = true;
			}
			ManagerBattleRank.myGrade = getRankiong;
		}
		// Boasting needs a score and at least one player below to message.
		if(ManagerBattleRank.instance.myData.score == 0 || _scoreListDown.Count == 0)
		{
			bBoast = false;
		}
		
		
		
		int pos = 0;
		//MyData의 스코어가 0보다 클때에는 RankUp 연출이다.
		if(ManagerBattleRank.instance.myData.score > 0 )
		{
			int myLoop = 0;
			int loopMax = 0;
			// Fills up to three slots left of the player with the nearest higher players, fewer
			// when players below exist: one player below leaves two slots.
			if(_scoreListDown.Count == 0)
			{
				loopMax = 3;
			}
			else if(_scoreListDown.Count == 1)
			{
				loopMax = 2;
			}
			else if(_scoreListDown.Count == 2)
			{
				loopMax = 1;
			}
			if(loopMax > 0)
			{
				if(loopMax > _scoreListUp.Count)
				{
					loopMax = _scoreListUp.Count;
				}
				
				for(;myLoop < loopMax && _scoreListUp.Count > 0 ;myLoop++)
				{
					// Takes from the end of the upper list, so the nearest higher player lands at
					// index loopMax-1, next to the player. With loopMax 2 and an upper list [A,
					// B], B goes to index 1 and A to index 0.
					MakeItem(loopMax-1-pos,_scoreListUp[_scoreListUp.Count -1], false);
					_scoreListUp.RemoveAt(_scoreListUp.Count -1);
					pos += 1;
				}
			}
		}
		// Ensures at least one item exists when nothing was placed above.
		if(_scoreListUp.Count > 0 && _listItem.Count == 0)
		{
			MakeItem(pos,_scoreListUp[_scoreListUp.Count -1], false);
			_scoreListUp.RemoveAt(_scoreListUp.Count -1);
			pos += 1;
		}
		
		// End of the initial layout: 7 when the player has no item, 8 when the boast item is
		// shown.
		int loopTotal = 6;
		if(ManagerBattleRank.instance.myData.score > 0 )
		{
			_eventMyItem = MakeItem(pos,ManagerBattleRank.instance.myData, false);
			pos += 1;
		}
		else 
		{
			loopTotal += 1;
		}
		
		if(bBoast)
		{
			_eventBtn = MakeItem(pos, ManagerBattleRank.instance.myData, true);
			pos += 1;
			loopTotal = 8;

			Global.AudioPlay(Global._instanse._audioCallClearStage,AudioPriority.eSystem);
		}

		
		// Both i and pos advance each pass: with pos 3 and loopTotal 6, two entries are placed, at
		// indices 3 and 4.
		for(int i = 0; i < loopTotal - pos; i++,pos++)
		{
			if(_scoreListDown.Count <= 0)
			{
				break;
			}
			if(bBoast)
			{
				// Kept in _evenAfter so Update can slide them aside for the boast item.
				_evenAfter.Add(MakeItem(pos, _scoreListDown[0], false));
			}
			else 
			{
				MakeItem(pos, _scoreListDown[0], false);
			}
			_scoreListDown.RemoveAt(0);
		}
	}
	void RefleshRankUPPos()
	{
		for(int i =0; i < ManagerBattleRank.instance._data.Count; i++)
		{
			_listItem[i].transform.localPosition = Vector3.right * (-265f + 170f*i);
		}
	}
	ItemBattleRank MakeItem(int in_index,BattleRankData in_data,bool in_boast = false)
	{
		ItemBattleRank item = null;
		
		if(in_boast == true)
			item = NGUITools.AddChild(_objGrid.gameObject,ManagerBattleRank.instance._objRankingItemBoast).GetComponent<ItemBattleRank>();
		else
			item = NGUITools.AddChild(_objGrid.gameObject,ManagerBattleRank.instance._objRankingItem).GetComponent<ItemBattleRank>();
		
		item._data = in_data;
		// Index 0 sits at x -265, index 2 at 75, and index -1 at -435.
		item.transform.localPosition = Vector3.right * (-265f + 170f*in_index);
		
		_listItem.Add(item);
		
		return item;
	}
	void OnDestroy()
	{
		instance = null;
	}
	
	void BtnBoast()
	{
		Debug.Log("BtnBoast");
	}
	void Update () 
	{
		if(ManagerBattleRank.instance._data.Count > 0 && _listItem.Count == 0)
		{
			if(_textLoading.gameObject.active)
			{
				string getLabel = "LOADING";
				// PingPong over 0..3, rounded, gives zero to three dots that cycle back and forth.
				int frame = Mathf.RoundToInt(Mathf.PingPong(Time.time * 5f,3f));
				for(int i = 0; i < frame; i++)
				{
					getLabel += '.';
				}
				_textLoading.text = getLabel;
			}
		}
		if(_listItem.Count == 0)
			return;
		
		
		if(bBoast && (timerBoast < 1))
		{
			timerBoast += Global._deltaTime * 2f;
			if(timerBoast > 1f)
				timerBoast = 1f;
			// timerBoast rises at twice the frame delta, so the animation lasts about half a
			// second; the player and boast items both sit at y (1 - curve) * 50.
			float curveResult = Mathf.Sin(Global.PI90 * timerBoast);
			
			_eventMyItem._transform.localPosition = new Vector3(_eventMyItem._transform.localPosition.x,(1f - curveResult) * 50f, 0);
			_eventBtn._transform.localPosition =new Vector3(_eventBtn._transform.localPosition.x,(1f - curveResult) * 50f, 0);
			
			Vector3 targetPos  = _eventMyItem._transform.localPosition;
			targetPos.y = 0;
			for(int i = 0; i < _evenAfter.Count; i++)
			{
				
				// Items below the player move from the player's x to two slots right of it, each
				// one slot further per position in the list.
				_evenAfter[i]._transform.localPosition = Vector3.Lerp(targetPos, _eventMyItem._transform.localPosition + Vector3.right * 170f * 2f ,curveResult)
					+ Vector3.right * (i * 170f);
			}
		}
		else
		{
			int _startCount = 2;
			int _breakCount = 3;
			if(bBoast)
			{
				_startCount = 0;
				_breakCount = 5;
			}
			if(_scoreListDown.Count > 0)
			{
				// Scrolling left makes the panel x negative. At x -350, floor(-2.06) is -3, so the
				// count becomes 5, and starting from 1, items are created at indices 4 to 7.
				int newDownCount = -Mathf.FloorToInt(_viewPanelT.localPosition.x/170f) + _startCount;
				if(newDownCount > _showItemCountDown)
				{
					for(int i = 0; i < newDownCount - _showItemCountDown; i++)
					{
						if(_scoreListDown.Count > 0)
						{
							MakeItem(_showItemCountDown + i + _breakCount,_scoreListDown[0], false);
							_scoreListDown.RemoveAt(0);
						}
					}
					_showItemCountDown = newDownCount;
				}
			}
			if(_scoreListUp.Count > 0)
			{
				// At x 200, ceil(1.18) is 2, so the count becomes 4, and items go to -1, -2 and
				// -3, nearest higher player first.
				int newUpCount = Mathf.CeilToInt(_viewPanelT.localPosition.x/170f) + 2;
				if(newUpCount > _showItemCountUp)
				{
					for(int i = 0; i < newUpCount - _showItemCountUp; i++)
					{
						if(_scoreListUp.Count > 0)
						{
							MakeItem(-_showItemCountUp - i,_scoreListUp.Last(), false);
							_scoreListUp.RemoveAt(_scoreListUp.Count - 1);
						}
					}
					_showItemCountUp = newUpCount;
				}
			}
			
			for(int i = 0; i < _listItem.Count; i++)
			{
				var item = _listItem[i];
				
				// Uses world positions; an item must build up more than 0.5 seconds outside ±1.3
				// before it is deactivated and recorded.
				if(item._transform.position.x > 1.3f || item._transform.position.x < -1.3f)	
				{
					item.hideTimer += Time.deltaTime;
					if(item.hideTimer > 0.5f)
					{
						if(itemhideSet.Add(item.gameObject) == true)
						{
							item.gameObject.SetActive(false);
						}
					}
					
				}
			}
			
			// Reactivation uses the range -1.25 to 1.35; matches are collected first because
			// removing from the set while iterating it would throw.
			var layList = new List<GameObject>();
			foreach (GameObject IL in itemhideSet)
			{		
				if (IL.transform.position.x < 1.35f)
				{
				
					if (IL.transform.position.x > -1.25f)
					{
					
						layList.Add(IL);
					}
				}
			}
			foreach (GameObject IL in layList)
			{
				
				itemhideSet.Remove(IL);
				IL.SetActive(true);
			}
		}
	}
}

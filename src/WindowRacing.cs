/*
 * Shows the weekly race ranking around the player and a countdown to the weekly reset. When the
 * window opens, a coroutine reloads ranking data and waits for ManagerData._scoreDataEndLoop.
 * CreateRankList then grades friends, splits them into those above and below the player, and
 * creates the first rows. Update adds more rows from the two leftover lists as the view scrolls,
 * refreshes the countdown once per second, and reactivates hidden items that enter a vertical
 * band. Rows are spaced 113 units apart by index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class WindowRacing : WindowBase
{
	public static WindowRacing instance = null;

	[System.NonSerialized]public Transform _transform; // this.transform 저장용

	public UIGrid _grid;
	
	public UIPanel _viewPanel;
	public Transform _viewTransform;

	public GameObject _objItemRacing;

	public UILabel _raceResetDate;

	public UILabel _textTitle;
	public UILabel _textBtnStart;
	public UILabel _textMessage;
	public UILabel _textNotice;

	[System.NonSerialized]public List<ItemRace> _listRace = new List<ItemRace>();

	private List<UserProfile> _scoreListUp = new List<UserProfile>();
	private List<UserProfile> _scoreListDown = new List<UserProfile>();
	
	/// <summary>
	/// Counts of rows already revealed below and above, compared in Update with counts derived from
	/// the scroll position.
	/// </summary>
	private int _showItemCountDown = 1;
	private int _showItemCountUp = 1;

	GameRaceComparer raceComparer = new GameRaceComparer();

	/// <summary>
	/// The last whole second drawn, so the countdown text is rebuilt once per second.
	/// </summary>
	private int refleshTime;

	[System.NonSerialized]public HashSet<GameObject> _itemHideSet = new HashSet<GameObject>();
	//----------------------------------------------------------------
	void Awake()
	{
		base.Awake();
		
		instance = this;
		
		_transform = transform;
	}

	void Start()
	{
		base.Start();
		_textTitle.text = Global._instanse.GetString(EString.Race_Title);
		_textBtnStart.text = Global._instanse.GetString(EString.Btn_Start);
	}

	void OnWindowOpen()
	{
		StartCoroutine(CoReloadRanking());
	}

	IEnumerator CoReloadRanking()
	{
		MonoSingleton<ManagerData>.Instance.ReloadRankingData(true);

		while(!ManagerData._scoreDataEndLoop)
			yield return null;

		CreateRankList();
		
		yield return null;
	}

	void CreateRankList()
	{
		List<UserProfile> listFriendsProfile = MonoSingleton<ManagerData>.Instance._friendsProfile;
		UserProfile myProfile = MonoSingleton<ManagerData>.Instance._myProfile;

		// Sorts the shared friend list in place before splitting it.
		listFriendsProfile.Sort(raceComparer);

		if (listFriendsProfile.Count > 0)
		{
			for (int i = 0; i < listFriendsProfile.Count; i++)
			{
				UserProfile p = listFriendsProfile[i];
				// A friend ranks above the player with a higher race score, then on an equal score
				// with more flowers, then on equal both with a lower _stagePos. Everyone else,
				// including full ties, goes below.
				if (p._raceScore > myProfile._raceScore)
					_scoreListUp.Add(p);
				else if (p._raceScore == myProfile._raceScore && p._flower > myProfile._flower)
					_scoreListUp.Add(p);
				else if (p._raceScore == myProfile._raceScore && p._flower == myProfile._flower && p._stagePos < myProfile._stagePos )
					_scoreListUp.Add(p);
				else
					_scoreListDown.Add(p);
			}
		}
		
		// Grades run 1..n for those above, n+1 for the player and n+2 onward below; e.g. 2 above
		// and 3 below gives 1, 2, player 3, then 4, 5, 6.
		for (int i = 0; i < _scoreListUp.Count; i++)
			_scoreListUp[i]._tempRaceGrade = i + 1;

		myProfile._tempRaceGrade = _scoreListUp.Count + 1;

		for (int i = 0; i < _scoreListDown.Count; i++)
			_scoreListDown[i]._tempRaceGrade = i + _scoreListUp.Count + 2;
		
		int index = 0;
		// With nobody below the player, extra rows are first taken from further up the above list
		// so the opening view is filled from above.
		if (_scoreListUp.Count > 2 && _scoreListDown.Count == 0)
		{
			MakeItem(_scoreListUp[_scoreListUp.Count - 3], index);
			_scoreListUp.RemoveAt(_scoreListUp.Count - 3);
			index++;
		}
		if (_scoreListUp.Count > 3 && _scoreListDown.Count == 0)
		{
			MakeItem(_scoreListUp[_scoreListUp.Count - 4], index);
			_scoreListUp.RemoveAt(_scoreListUp.Count - 4);
			index++;
		}
		
		// Next come the last two entries of the above list, then the player's row. Rows from the
		// below list fill the remaining slots up to index 4; e.g. 1 above and 5 below puts rows at
		// 0, 1, 2, 3 and leaves 3 below for Update.
		if (_scoreListUp.Count > 1)
		{
			MakeItem(_scoreListUp[_scoreListUp.Count - 2], index);
			_scoreListUp.RemoveAt(_scoreListUp.Count - 2);
			index++;
		}
		if (_scoreListUp.Count > 0)
		{
			MakeItem(_scoreListUp[_scoreListUp.Count - 1], index);
			_scoreListUp.RemoveAt(_scoreListUp.Count - 1);
			index++;
		}
		MakeItem(MonoSingleton<ManagerData>.Instance._myProfile, index, true);
		index++;

		for (int i = 0; i < 4 - index; i++)
		{
			if (_scoreListDown.Count <= 0)
				break;
			
			MakeItem(_scoreListDown[0], index + i);
			_scoreListDown.RemoveAt(0);
		}
	}

	void MakeItem(UserProfile in_user, int in_index, bool in_myItem = false)
	{
		ItemRace raceItem = null;
		if (in_myItem)
		{
			raceItem = NGUITools.AddChild(_grid.gameObject, _objItemRacing).GetComponent<ItemRace>();
		}
		else
		{
			// A profile with _stagePos -1 still takes its slot but gets a bare row with no data
			// assigned.
			if (in_user._stagePos == -1)
			{
				NGUITools.AddChild(_grid.gameObject, _objItemRacing).transform.localPosition = Vector3.down * (113 + 113 * (in_index - 2));
				return;
			}
			raceItem = NGUITools.AddChild(_grid.gameObject, _objItemRacing).GetComponent<ItemRace>();
		}
		
		// Position is y = -(113 + 113 * (index - 2)), so index 0 sits at +113, index 1 at 0 and
		// index 2 at -113.
		raceItem.transform.localPosition = Vector3.down * (113 + 113 * (in_index - 2));
		raceItem._data = in_user;
	}
	
	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this,true);
	}
	
	void Update()
	{
		if (refleshTime != (int)Time.time)
		{
            refleshTime = (int)Time.time;

			// Seconds left are split into days, hours, minutes and seconds; e.g. 90061 gives
			// "1DAY01:01.01".
			int left = Global.LeftTime(MonoSingleton<ManagerData>.Instance._protoUser.weekNext);
			int d = left / (60 * 60 * 24);
			string timeString = string.Empty;
			if (d > 0)
				timeString = d + "DAY";
			timeString += string.Format("{0:D2}", (left / (60 * 60)) % 24);
			timeString += ":" + string.Format("{0:D2}", (left / 60) % 60);
			timeString += "." + string.Format("{0:D2}", left % 60);

			_raceResetDate.text = timeString;
		}
		
		if (_scoreListDown.Count > 0)
		{
			// plus
			int newItemCount = Mathf.CeilToInt(_viewTransform.localPosition.y / 113) + 1;
			if (newItemCount > _showItemCountDown)
			{
				for (int i = 0; i < (newItemCount - _showItemCountDown); i++)
				{
					if (_scoreListDown.Count > 0)
					{
						MakeItem(_scoreListDown[0], _showItemCountDown + i + 3);
						_scoreListDown.RemoveAt(0);
					}
				}
				_showItemCountDown = newItemCount;
			}
		}
       
		if (_scoreListUp.Count > 0)
		{
			// minus
			int newItemCount = -Mathf.FloorToInt((_viewTransform.localPosition.y) / 113) + 1;
		   
			if (newItemCount > _showItemCountUp)
			{
				for (int i = 0; i < (newItemCount - _showItemCountUp); i++)
				{
					if (_scoreListUp.Count > 0)
					{
						MakeItem(_scoreListUp[_scoreListUp.Count - 1], -_showItemCountUp - i);
						_scoreListUp.RemoveAt(_scoreListUp.Count - 1);
					}
				}
				_showItemCountUp = newItemCount;
			}
		}
		
		// Hidden items are reactivated once their world y falls between -0.75 and 0.5. They are
		// removed after the loop because a HashSet cannot change while it is being enumerated.
		List<GameObject> hideRemoveList = new List<GameObject>();
		
		foreach(GameObject o in _itemHideSet)
		{
			if (o.transform.position.y <= 0.5f)
			{
				if (o.transform.position.y >= -0.75f)
				{
					hideRemoveList.Add(o);
				}
			}
		}

		foreach(GameObject o in hideRemoveList)
		{
			_itemHideSet.Remove(o);
			o.SetActiveRecursively(true);
		}
	}
	
	void OnDestroy()
	{
		instance = null;
		// Also clears ManagerWorld._fromRaceStage when the window goes away.
		ManagerWorld._fromRaceStage = false;
	}
	void BtnStart()
	{
		// Closes this window before opening the race ready window, and does so only when no ready
		// window exists.
		if(WindowReadyRace.instance == null)
        {
            BtnClose();
			ManagerMenu.instance.OpenWindow("WindowReadyRace", true);
        }

		return;
	}
	void BtnClose()
	{
		ManagerMenu.instance.DestroyWindow(this);
	}
}

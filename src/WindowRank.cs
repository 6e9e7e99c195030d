/*
 * Shows the friend ranking window. Friends are ordered by flower count, split into those ranked
 * above and below the player, and laid out as rows on a grid, 152 units apart. Start waits for
 * ManagerData to finish loading and for any open message window before it fills the labels and may
 * launch the profile tutorial. OnWindowOpen builds the first rows through LoadItem. Update then
 * creates more rows from the two leftover lists as the view scrolls, and turns on hidden rows once
 * they enter a band of world y. RefleshTempStarGrade is static and is also called by the rank-up
 * window to compute dense ranks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class WindowRank : WindowBase
{
    /// <summary>
    /// Stage position from which Start may create the profile tutorial, when the player has not yet
    /// seen the profile popup.
    /// </summary>
    const int PROFILE_TUTORIAL_STAGE = 10;

    public static WindowRank instance = null;
    [System.NonSerialized]
    public Transform _transform;

    public UILabel _textFP;
    public UILabel _textInfo;
    public UILabel _textTitle;
    public UIPanel _viewPanel;
    public UIGrid _grid;
    public Transform _viewTransform;
    public GameObject _titleDecoR;
    public GameObject _titleDecoL;
    public GameObject _objItem;
    public GameObject _objItemMy;
    public GameObject _objItemDeco;
    public GameObject _objItemInvite;
    public UILabel _textLoading;
    public GameObject _objMedalGround;

    public RankIconGround _medalObj;

    [System.NonSerialized]
    public bool _event = false;

    [System.NonSerialized]
    public ItemRank myData;

    /// <summary>
    /// Vertical spacing between rows. A rank row sits at y = -(65 + skip * index), so index 2 lands
    /// at -369, and Update turns the scroll offset back into row counts with the same value.
    /// </summary>
    float skip = 152f;

    /// <summary>
    /// Friends ranked above the player, kept in list order so the last entry is the one directly
    /// above; rows are taken from the end.
    /// </summary>
    List<UserProfile> _scoreListUp = new List<UserProfile>();
    /// <summary>
    /// Friends ranked at or below the player, followed by a trailing invite marker; rows are taken
    /// from the front.
    /// </summary>
    List<UserProfile> _scoreListDown = new List<UserProfile>();

	/// <summary>
	/// Highest row count already created on each side by scrolling; both start at 1 and only grow.
	/// </summary>
	int _showItemCountDown = 1;
	int _showItemCountUp = 1;
	
	/// <summary>
	/// Rows waiting to be shown: Update activates each one once its world y is between -1 and 0.75
	/// inclusive, and drops it from the set.
	/// </summary>
	[System.NonSerialized]
	public HashSet<GameObject> _itemHideSet = new HashSet<GameObject>();

    void Awake()
    {
        base.Awake();
        instance = this;
        _transform = transform;
    }

    IEnumerator Start()
    {
        base.Start();

        if (WindowReady.instance != null)
        {
            ManagerMenu.instance.DestroyWindow(WindowReady.instance);
        }

        _textTitle.text = Global._instanse.GetString(EString.eRank_Title);
		
		// The chapter mission data read below must exist first, so nothing continues until
		// ManagerData reports success.
		while(!ManagerData._dataSuccess)
		{
			yield return null;
		}

		
		int ch = MonoSingleton<ManagerData>.Instance.GetNowChapter();
		int needFp = MonoSingleton<ManagerData>.Instance._chapterMissionData[ch]._needFP;
		
		_textInfo.text = Global._instanse.GetString(EString.eRank_Info).Replace("[0]",needFp.ToString());
		// Progress is capped at the requirement: with needFp 100 and 130 FP the label shows
		// 100/100.
		_textFP.text = Mathf.Min(needFp, Global._fp) + "/" + needFp;
           
        _viewPanel.depth = GetComponent<UIPanel>().depth + 1;


		// A positive remaining time on the CDN tot value turns on event mode, which adds the
		// decorated event row in LoadItem and leaves out the second friend above the player.
		int leftTimer = Global.LeftTime(ManagerCdn.instanse._cdnData.tot);
		if(leftTimer>0)
		{
			_event = true;
		}
		
		// check message
		while(WindowMessage.instance != null)
		{
			yield return null;
		}
		
		// The tutorial menu is created only when the profile popup is unseen, the player has
		// reached PROFILE_TUTORIAL_STAGE and no tutorial is already running; the scroll view is
		// then disabled.
		if(MonoSingleton<ManagerData>.Instance._protoUser.isProfilePopupView == 0 && MonoSingleton<ManagerData>.Instance._myProfile._stagePos >= PROFILE_TUTORIAL_STAGE && MenuTutorial.instanse == null)
		{
			GameObject go = Resources.Load("Prefab/TutorialMenu") as GameObject;
			Instantiate(go);
			_viewPanel.GetComponent<UIScrollView>().enabled = false;
		}
    }

    void OnWindowOpen()
    {
        LoadItem();
		
		ManagerMenu.MessageLineNickname();
		
		// The medal ground is parented to the menu's bottom anchor rather than to this window, so
		// the close buttons and OnDestroy handle it separately; its panel depth sits 8 above the
		// list panel so it draws over the rows.
		_medalObj = NGUITools.AddChild(ManagerMenu.instance._anchorDown.gameObject, _objMedalGround).GetComponent<RankIconGround>();
		_medalObj.transform.localPosition = new Vector3(0f, 0f, -200f);
		_medalObj.GetComponent<UIPanel>().depth = _viewPanel.depth + 8;
    }

    /// <summary>
    /// Rebuilds the FP label with the same capped formula as Start.
    /// </summary>
    public void SendMessageReflesh()
    {
        int now = MonoSingleton<ManagerData>.Instance.GetNowChapter();
        int needFp = MonoSingleton<ManagerData>.Instance._chapterMissionData[now]._needFP;
        _textFP.text = Mathf.Min(needFp, Global._fp) + "/" + needFp;
    }


    void OnLevelWasLoaded(int level)
    {
        // Any scene load removes this window, passing true to DestroyWindow.
        ManagerMenu.instance.DestroyWindow(this, true);
    }

    /// <summary>
    /// Assigns dense ranks (_tempStarGrade) by flower count to every friend and to the player,
    /// relying on _friendsProfile being sorted by flowers descending. Equal counts share a grade,
    /// and the next lower count takes the next number, so flowers 9, 9, 7 give grades 1, 1, 2.
    /// </summary>
    public static void RefleshTempStarGrade()
    {
        List<UserProfile> list = MonoSingleton<ManagerData>.Instance._friendsProfile;
        UserProfile my = MonoSingleton<ManagerData>.Instance._myProfile;


        int starGrade = 0;
        // Starting above any real count makes the first friend open grade 1.
        int prevFlower = int.MaxValue;

        // 1등부터 번호를 매김. 꽃개수 같은거 감안함.
        for (int i = 0; i < list.Count; i++)
        {
            if (prevFlower == list[i]._flower)
            {
                list[i]._tempStarGrade = starGrade;
            }
            else if (prevFlower > list[i]._flower)
            {
                prevFlower = list[i]._flower;
                starGrade++;
                list[i]._tempStarGrade = starGrade;
            }
        }

        // 내 순위 계산.
        my._tempStarGrade = -1;
        // Set once a friend with exactly the player's flowers is met; after that, friends below
        // keep their grades because the player shares an existing one.
        bool checkFlower = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i]._flower == my._flower)
            {
                my._tempStarGrade = list[i]._tempStarGrade;
                checkFlower = true;
            }
            else if (my._tempStarGrade == -1 && list[i]._flower < my._flower)
            {
                // The first friend with fewer flowers hands the player that friend's grade,
                // placing the player just ahead. With friends 9, 9, 7 and a player with 8, the
                // player takes grade 2 here.
                my._tempStarGrade = list[i]._tempStarGrade;
            }

            // 친구 순위 재조정하기.
            if (list[i]._flower < my._flower && !checkFlower)
            {
                // Without a tie, each friend below the player drops one grade; in the 9, 9, 7
                // example the friend with 7 becomes 3, after the player has copied its old grade
                // 2.
                list[i]._tempStarGrade++;
            }
        }

        // No friend has fewer or equal flowers, so the player goes one past the last friend: a
        // player with 5 after 9, 9, 7 gets grade 3.
        if (my._tempStarGrade == -1 && list.Count > 0)
        {
            my._tempStarGrade = list[list.Count - 1]._tempStarGrade + 1;
        }
        // Only reached when there are no friends, which makes the player first.
        if (my._tempStarGrade == -1)
        {
            my._tempStarGrade = 1;
        }
    }

    /// <summary>
    /// Builds the opening rows: up to two friends directly above the player, the event row if
    /// active, the player's own row, then friends below until six rows exist. The rest stay in the
    /// lists for Update.
    /// </summary>
    void LoadItem()
    {
        _textLoading.gameObject.SetActive(false);

        List<UserProfile> list = MonoSingleton<ManagerData>.Instance._friendsProfile;
        UserProfile my = MonoSingleton<ManagerData>.Instance._myProfile;

        RefleshTempStarGrade();


        foreach (UserProfile prof in list)
        {
            // Each friend's clover timer is read from PlayerPrefs under a key built from the
            // hashed _mid, defaulting to 0.
            prof._tempCloverTimer = PlayerPrefs.GetInt("sc" + Global.GetHashfromText(prof._mid), 0);
        }


        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                UserProfile item = list[i];
                // A friend counts as above with more flowers, or with equal flowers and a lower
                // _stagePos; anyone else goes below.
                if (item._flower > my._flower)
                {
                    _scoreListUp.Add(item);
                }
                else if (item._flower == my._flower && item._stagePos < my._stagePos)
                {
                    _scoreListUp.Add(item);
                }
                else
                {
                    _scoreListDown.Add(item);
                }
            }
        }

        // A profile with _stagePos -1 marks the invite slot after the last friend below; MakeItem
        // turns it into an invite row instead of a rank row.
        UserProfile dummy = new UserProfile();
        dummy._stagePos = -1;
        _scoreListDown.Add(dummy);

        int count = 0;//상단에 표시할 카운트.
		if(_scoreListUp.Count>2 && _scoreListDown.Count==0)
		{
			MakeItem(_scoreListUp[_scoreListUp.Count-3], count, RankType.eFriend);
            _scoreListUp.RemoveAt(_scoreListUp.Count - 3);
			count++;
		}
		
		if(_scoreListUp.Count>3 && _scoreListDown.Count==0)
		{
			MakeItem(_scoreListUp[_scoreListUp.Count-4], count, RankType.eFriend);
            _scoreListUp.RemoveAt(_scoreListUp.Count - 4);
			count++;
		}
		
		// Outside event mode, the friend two places above is placed first, so the nearer one takes
		// the next slot.
		if(_scoreListUp.Count>1 && !_event)
		{
			MakeItem(_scoreListUp[_scoreListUp.Count-2], count, RankType.eFriend);
            _scoreListUp.RemoveAt(_scoreListUp.Count - 2);
			count++;
		}
		
		// When any friend is above, the nearest one takes the slot just before the player.
		if(_scoreListUp.Count>0)
		{
			MakeItem(_scoreListUp[_scoreListUp.Count-1], count, RankType.eFriend);
			_scoreListUp.RemoveAt(_scoreListUp.Count-1);
			count++;
		}
		
		if(_event)
		{
            MonoSingleton<ManagerData>.Instance._myProfile._event = true;
			MakeItem(MonoSingleton<ManagerData>.Instance._myProfile, count, RankType.eEvent);
			count++;
		}
		
        MakeItem(MonoSingleton<ManagerData>.Instance._myProfile, count, RankType.eMy);
        count++;



        // Fills the remaining slots up to six from the front of the below list. For example, with
        // two friends above, no event and the player at slot 2, slots 3 to 5 are filled.
        for (int i = 0; i < 6 - count; i++)
        {
            if (_scoreListDown.Count > 0)
            {
                MakeItem(_scoreListDown[0], count + i, RankType.eFriend);
                _scoreListDown.RemoveAt(0);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Creates one row under the grid at in_index. Event rows use the decorated prefab, the
    /// player's row uses its own prefab and is stored in myData, and friend rows use the plain
    /// prefab. Negative indices place rows above slot 0, as Update does for the above list.
    /// </summary>
    void MakeItem(UserProfile in_user, int in_index, RankType in_rankType)
    {
        ItemRank item = null;
        if (in_rankType == RankType.eEvent)
        {
            item = NGUITools.AddChild(_grid.gameObject, _objItemDeco).GetComponent<ItemRank>();
            item._event = true;
        }
        else if (in_rankType == RankType.eMy)
        {
            item = NGUITools.AddChild(_grid.gameObject, _objItemMy).GetComponent<ItemRank>();
            myData = item;
        }
        else
        {
            // The invite marker never creates a rank row. The invite prefab appears only when the
            // CDN invt value is non-zero, and sits 12 units higher than a rank row at the same
            // index.
            if (in_user._stagePos == -1)
            {
                if (ManagerCdn.instanse._cdnData.invt != 0)
                {
                    GameObject invi = NGUITools.AddChild(_grid.gameObject, _objItemInvite);
                    invi.transform.localPosition = Vector3.down * (53 + skip * in_index);
                }
                return;
            }
            item = NGUITools.AddChild(_grid.gameObject, _objItem).GetComponent<ItemRank>();


        }

        item.transform.localPosition = Vector3.down * (65 + skip * in_index);
        item._data = in_user;
        if (in_rankType == RankType.eMy)
            item._myRank = true;
    }

    /// <summary>
    /// Creates rows lazily as the view scrolls. Each side derives a row count from the view's y,
    /// compares it with the count already shown, and creates only the difference.
    /// </summary>
    void Update()
    {
        if (_scoreListDown.Count > 0)
        {
            // Scrolling down raises y. At y = 600 this gives ceil(3.95) - 2 = 2, one more than the
            // starting 1, so one row is made at index 1 + 0 + 5 = 6, just after the six opening
            // rows.
            int count = Mathf.CeilToInt(_viewTransform.localPosition.y / skip) - 2;
            if (count > _showItemCountDown)
            {
                for (int i = 0; i < count - _showItemCountDown; i++)
                {
                    if (_scoreListDown.Count > 0)
                    {
                        MakeItem(_scoreListDown[0], _showItemCountDown + i + 5, RankType.eFriend);
                        _scoreListDown.RemoveAt(0);
                    }
                }
                _showItemCountDown = count;
            }
        }

        if (_scoreListUp.Count > 0)
        {
            // Scrolling up lowers y. At y = 0 this gives -floor(-0.07) + 3 = 4, so the first pass
            // creates three rows, at indices -1, -2 and -3, from the end of the above list.
            int count = -Mathf.FloorToInt((_viewTransform.localPosition.y - 10) / skip) + 3;
            if (count > _showItemCountUp)
            {
                for (int i = 0; i < count - _showItemCountUp; i++)
                {
                    if (_scoreListUp.Count > 0)
                    {
                        MakeItem(_scoreListUp[_scoreListUp.Count - 1], -_showItemCountUp - i, RankType.eFriend);
                        _scoreListUp.RemoveAt(_scoreListUp.Count - 1);
                    }
                }
                _showItemCountUp = count;
            }
        }
		
		// Matches are gathered first because the set cannot be changed while it is being
		// enumerated.
		List<GameObject> checkList = new List<GameObject>();
		foreach(GameObject item in _itemHideSet)
		{
			if(item.transform.position.y>0.75f)
				continue;
			if(item.transform.position.y<-1f)
				continue;
			
			checkList.Add(item);
		}
		
		foreach(GameObject item in checkList)
		{
			_itemHideSet.Remove(item);
			item.SetActiveRecursively(true);
		}
    }

    /// <summary>
    /// Besides clearing the singleton, shows the finished item of every animal whose state is
    /// eGrowComplete, and destroys the medal ground, which is not a child of this window.
    /// </summary>
    void OnDestroy()
    {
        instance = null;

        // complete item show
        foreach (AnimalState animal in AnimalState._sList)
        {
            if (animal._state == PlantState.eGrowComplete)
            {
                animal.CompleteItem();
            }
        }

        if (_medalObj != null)
        {
            Destroy(_medalObj.gameObject);
            _medalObj = null;
        }
    }

    /// <summary>
    /// Ignored while a tutorial menu exists; otherwise closes the window and tells the medal ground
    /// to start hiding.
    /// </summary>
    void BtnOk()
    {
        if (MenuTutorial.instanse != null)
            return;

        ManagerMenu.instance.DestroyWindow(this);
		
		if(_medalObj!=null)
		{
			_medalObj.StartHide();
		}
    }

    /// <summary>
    /// Same behaviour as BtnOk, but public.
    /// </summary>
    public void BtnClose()
    {
        if (MenuTutorial.instanse != null)
            return;

        ManagerMenu.instance.DestroyWindow(this);
		
		if(_medalObj!=null)
		{
			_medalObj.StartHide();
		}
    }

    private void BtnFpHelp()
    {
        // Opens the FP help window only if one is not already open.
        if (WindowFPHelpMessage._instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowFPHelpMessage");
        }
    }


    private void BtnClassInfo()
    {
        // The window closes first, so the checks below only decide whether class info follows. It
        // needs the profile popup already seen, no tutorial menu, no battle tutorial and no class
        // info window already open.
        ManagerMenu.instance.DestroyWindow(this);

        if (MonoSingleton<ManagerData>.Instance._protoUser.isProfilePopupView == 0)
            return;

        if (MenuTutorial.instanse != null)
            return;

        // battle tutorial check
        if (ManagerWorld.playBattleTutorial)
            return;



        if (WindowClassInfo._instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowClassInfo", true);
        }
    }
    public void RefleshMyData()
    {

    }

}

/*
 * Shows the friend-invite window: a progress bar and checkmarks for three invite-count reward
 * tiers, a list of invited users built a few rows at a time as the view scrolls, and a Spine
 * animal that fades in on the third reward. Start fills the labels and calls RefleshInvite, which
 * reads the user's invite count from ManagerData. OnWindowOpen then runs CoShowView, whose
 * LoadItem orders the invited profiles and builds the first six rows. The remaining profiles wait
 * in _friendList until Update creates them as the scroll view moves down. Closing destroys the
 * window and the animal, and may reopen WindowReady.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 友達招待ウィンドウ.
/// </summary>
public class WindowFriendInvite : WindowBase
{
  /// <summary>
  /// Set in Awake and cleared in OnDestroy, so other code can compare it with null to tell whether
  /// the window is open.
  /// </summary>
  public static WindowFriendInvite instance;							// 外部参照用インスタンス.

  [System.NonSerialized]
  public Transform _transform;										// トランスフォーム.

  public UIGrid _grid;												// UIGrid.
  public UIPanel _viewPanel;
  public Transform _viewTransform;
  public GameObject _objItemFriendInvite;
  /// <summary>
  /// Profiles still waiting for a row; LoadItem fills it and Update takes from its front.
  /// </summary>
  [System.NonSerialized]
  public List<UserProfile> _friendList = new List<UserProfile>();
  public UISlider _slider;
  public UILabel _textFriendInviteCount;
  public UILabel _textMsg;
  public UILabel _textTitle;
  public UILabel _textReward01;
  public UILabel _textReward02;
  public UITexture _emptyBony;
  public UILabel _textLoading;
  public GameObject _reward3;
  public GameObject[] _rewardCheck;

  Vector2 _initPos = new Vector2(0, -201);
  /// <summary>
  /// Vertical pitch between rows in local units, used both to place rows in MakeItem and to turn
  /// scroll distance into a row count in Update.
  /// </summary>
  float space = 107;
  
  [System.NonSerialized]
  public HashSet<GameObject> _itemHideSet = new HashSet<GameObject>();
  /// <summary>
  /// Denominator of the progress bar and label, and the cap on the shown count.
  /// </summary>
  int maxFriendInviteCount = 30;
  
  [System.NonSerialized]
  public int rewardCount1 = 15;
  [System.NonSerialized]
  public int rewardCount2 = 30;
  [System.NonSerialized]
  public int rewardCount3 = 991;
  
  /// <summary>
  /// Invite counts at which each reward checkmark turns on, matched by position to _rewardCheck 0,
  /// 1 and 2.
  /// </summary>
  [System.NonSerialized]
  public int targetInviteCount1 = 5;
  [System.NonSerialized]
  public int targetInviteCount2 = 12;
  [System.NonSerialized]
  public int targetInviteCount3 = 30;
  
  SkeletonAnimation _animal;

  /// <summary>
  /// Row count last reached by the scroll check in Update; it only grows.
  /// </summary>
  int _showItemCount = 1;


  /// <summary>
  /// 起動.
  /// </summary>
  void Awake()
  {
    base.Awake();
    instance = this;
    _transform = transform;
  }
  
  /// <summary>
  /// 初期化.
  /// </summary>
  void Start()
  {
    base.Start();

    _textReward01.text = Global._instanse.GetString(EString.eFriendinvite_Reward01);
    _textReward02.text = Global._instanse.GetString(EString.eFriendinvite_Reward02);
    
    RefleshInvite();
    _textTitle.text = Global._instanse.GetString(EString.eFriendInvite_Title);
	_textMsg.text = Global._instanse.GetString(EString.eFriendInvite_Message);
  }
  
  public void RefleshInvite()
  {
    // Raw ratio, e.g. 12 invites give 0.4.
    _slider.value = MonoSingleton<ManagerData>.Instance._protoUser.invcnt / (float)maxFriendInviteCount;
    // The label is capped, so 42 invites show as 30/30.
    _textFriendInviteCount.text = Mathf.Min(MonoSingleton<ManagerData>.Instance._protoUser.invcnt, maxFriendInviteCount) + "/" + maxFriendInviteCount;
    
    // Each tier is set both ways, so a lower count also clears a check: with 12 invites the first
    // two checks show and the third hides.
    if (MonoSingleton<ManagerData>.Instance._protoUser.invcnt >= targetInviteCount1)
    {
      _rewardCheck[0].SetActive(true);
    }
    else
    {
      _rewardCheck[0].SetActive(false);
    }
    
    if (MonoSingleton<ManagerData>.Instance._protoUser.invcnt >= targetInviteCount2)
    {
      _rewardCheck[1].SetActive(true);
    }
    else
    {
      _rewardCheck[1].SetActive(false);
    }
    
    if (MonoSingleton<ManagerData>.Instance._protoUser.invcnt >= targetInviteCount3)
    {
      _rewardCheck[2].SetActive(true);
    }
    else
    {
      _rewardCheck[2].SetActive(false);
    }
    
    // The same invite count is passed on to ThirdPartyManager after the UI is updated.
    ThirdPartyManager.instance.OnInvitenUserCount(MonoSingleton<ManagerData>.Instance._protoUser.invcnt);
  }

  void OnWindowOpen()
  {
    // Puts the scrolling list panel one depth above this window's _panel so its rows draw over the
    // window.
    _viewPanel.depth = _panel.depth + 1;
    StartCoroutine(CoShowView());
    ManagerMenu.MessageLineNickname();
  }

  IEnumerator CoShowView()
  {
    // With no invited profiles the empty-state texture shows instead of rows; the loading label is
    // hidden either way.
    if (MonoSingleton<ManagerData>.Instance._inviteFriendsProfile.Count > 0)
    {
      LoadItem();
    }
    else
    {
      _emptyBony.gameObject.SetActive(true);
    }

    _textLoading.gameObject.SetActive(false);

    // Lets a frame pass after the rows are built and before the Spine model is loaded.
    yield return 0;

    // Zero-pads the reward id to three digits to form the resource folder, so 5 would become 005.
    string animalFile = "Spine/Animal/" + string.Format("{0:D3}", rewardCount3) + "/animalData";
    GameObject spine = Resources.Load(animalFile) as GameObject;
    _animal = (Instantiate(spine) as GameObject).GetComponent<SkeletonAnimation>();
    _animal.gameObject.layer = gameObject.layer;
    _animal.transform.parent = _reward3.transform;
    _animal.transform.localPosition = new Vector3(-63, 29.0f, 0);
    _animal.transform.localScale = Vector3.one * 0.7f;
    _animal.state.SetAnimation(0, string.Format("{0:D2}", 1), true);

    // Starts fully transparent; the loop below adds seven times the frame delta to alpha, reaching
    // 1 after about a seventh of a second, then pins it at exactly 1.
    _animal.skeleton.a = 0;
    _animal.renderQueue = _viewPanel.startingRenderQueue + 5;

    float timer = 0;
    while (true)
    {
      timer += Global._deltaTime * 7.0f;
      if (timer >= 1.0f)
      {
        // The null checks matter because BtnClose or BtnReward3 can destroy the animal and clear
        // _animal while the fade is still running.
        if (_animal != null)
        {
          _animal.skeleton.a = 1;
        }
        break;
      }

      if (_animal != null)
      {
        _animal.skeleton.a = timer;
      }
      yield return 0;
    }

    yield return 0;
  }
  
  /// <summary>
  /// Returns the first profile in ManagerData's invite list, or null when the list is empty.
  /// </summary>
  public static UserProfile GetInviteFriend()
  {
    List<UserProfile> friends = MonoSingleton<ManagerData>.Instance._inviteFriendsProfile;
    if (friends.Count > 0)
    {
      for (int i = 0; i < friends.Count; i++)
      {
        UserProfile data = friends[i];
        return data;
      }
    }
    
    return null;
  }

  
  //招待された人
  void LoadItem()
  {
    int index = 0;
    List<UserProfile> friends = MonoSingleton<ManagerData>.Instance._inviteFriendsProfile;
    List<UserProfile> muzukasiFriends = MonoSingleton<ManagerData>.Instance._friendsProfile;
    List<UserProfile> allCheckend = new List<UserProfile>();
    
    if (friends.Count > 0)
    {
      // Profiles without a stored PlayerPrefs key (built from "iv" plus the hash of the member id)
      // go into _friendList first; those with the key are set aside and appended after, each group
      // keeping its original order.
      for (int iii = 0; iii < friends.Count; iii++)
      {
        var friend = friends[iii];
        if (PlayerPrefs.HasKey("iv" + Global.GetHashfromText(friend._mid)))
        {
          allCheckend.Add(friend);
        }
        else
        {
          _friendList.Add(friend);
        }
      }
    }

    while (allCheckend.Count > 0)
    {
      _friendList.Add(allCheckend[0]);
      allCheckend.RemoveAt(0);
    }

    // Only the first six rows are built here, at indices 0 to 5; the rest stay in _friendList for
    // Update.
    for (int i = 0; i < 6; i++)
    {
      if (_friendList.Count <= 0)
      {
        break;
      }

      MakeItem(_friendList[0], index + i);
      _friendList.RemoveAt(0);
    }
  }

  /// <summary>
  /// 招待アイテム作成.
  /// </summary>
  ItemFriendInvite MakeItem(UserProfile in_user, int in_index)
  {
    ItemFriendInvite script = NGUITools.AddChild(_grid.gameObject, _objItemFriendInvite).GetComponent<ItemFriendInvite>();
    // Rows step down from 200 by the pitch, e.g. index 3 sits at y = -521.
    script.transform.localPosition = Vector3.down * (200 + space * in_index);
    script._data = in_user;
    script._index = in_index;
    return script;
  }

  /// <summary>
  /// 更新.
  /// </summary>
  void Update()
  {
    if (_friendList.Count > 0)
    {
      // Turns scroll distance into a row count: at y = 550, 550/107 rounds up to 6, minus 2 gives
      // 4, so with _showItemCount at 1 three rows are made at indices 6, 7 and 8.
      int itemCount = Mathf.CeilToInt((_viewTransform.localPosition.y / space)) - 2;
      if (itemCount > _showItemCount)
      {
        for (int i = 0; i < itemCount - _showItemCount; i++)
        {
          if (_friendList.Count > 0)
          {
            MakeItem(_friendList[0], _showItemCount + i + 5);
            _friendList.RemoveAt(0);
          }
        }

        _showItemCount = itemCount;
      }
    }

    //hideとshowの動的管理
    List<GameObject> hideList = new List<GameObject>();
    // Objects in _itemHideSet whose world y lies between -0.95 and 0.32 are collected first and
    // changed afterwards, because removing from a HashSet while enumerating it throws.
    foreach (GameObject item in _itemHideSet)
    {
      if (item.transform.position.y <= +(0.32f))
      {
        if (item.transform.position.y >= -(0.95f))
        {
          hideList.Add(item);
        }
      }
    }

    foreach (GameObject item in hideList)
    {
      _itemHideSet.Remove(item);
      item.SetActiveRecursively(true);
    }
  }

  /// <summary>
  /// ロード完了.
  /// </summary>
  void OnLevelWasLoaded(int level)
  {
    // A scene load tears the window down through ManagerMenu with its second argument set to true.
    ManagerMenu.instance.DestroyWindow(this, true);
  }

  /// <summary>
  /// 破棄時.
  /// </summary>
  void OnDestroy()
  {
    instance = null;
  }

  /// <summary>
  /// 閉じるボタン.
  /// </summary>
  void BtnClose()
  {
    ManagerMenu.instance.DestroyWindow(this);
    // The animal is destroyed and the field cleared, which also stops the fade loop from writing
    // to it.
    if (_animal != null)
    {
      Destroy(_animal.gameObject);
      _animal = null;
    }
	// When _liveWindowReady is set, closing reopens WindowReady unless one already exists, and the
	// flag is cleared so this happens once.
	if(_liveWindowReady){
		if(WindowReady.instance == null){
			ManagerMenu.instance.OpenWindow("WindowReady", true);
		}
		_liveWindowReady = false;
	}
  }
  
  public void Close()
  {
    ManagerMenu.instance.DestroyWindow(this);
  }

  void BtnReward3()
  {
    Close();
    if (_animal != null)
    {
      Destroy(_animal.gameObject);
      _animal = null;
    }
    // The detail window takes its animal id from this static; _openInvite is set on the instance
    // only when this call opened the window.
    WindowAnimalDetailInfo._index = rewardCount3;
    if (WindowAnimalDetailInfo.instance == null)
    {
      ManagerMenu.instance.OpenWindow("WindowAnimalDetailInfo", false, false);
      WindowAnimalDetailInfo.instance._openInvite = true;
    }
  }  
}

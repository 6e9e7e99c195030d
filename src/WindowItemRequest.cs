/*
 * Lists friends for a friend-point or clover request, chosen by _type, which Start and every row
 * read. On open, LoadItem orders the friends, builds only the first seven rows and keeps the rest
 * in _friendList. Update adds rows as the list panel scrolls and reactivates rows that
 * ItemItemRequest hid. The static instance is how rows reach the window, and it is cleared on
 * destroy.
 */
using System.Collections.Generic;
using UnityEngine;
public class WindowItemRequest : WindowBase
{
    [System.NonSerialized]
    public static WindowItemRequest instance;
    [System.NonSerialized]
    public WindowRequestType _type;
    [System.NonSerialized]
    public Transform _transform;
    public UIGrid _grid; //スクロールグリッド
    public UIPanel _viewPanel; //リストパネル
    public Transform _viewTransform; //リストパネルTransform

    public GameObject _objItemItemRequest; //フレンドアイテムのプレハブ
    public UITexture _emptyBony;
    public UILabel _title;
    public UILabel _message;

    private Vector3 _initPos = new Vector3(0, -68 + 9, 0);
    /// <summary>
    /// The vertical distance between rows, also the step used when rows are added or removed.
    /// </summary>
    private float space = 107;
    private int maxFriendInviteCount = 30; //一度にInviteできる最大人数
    public int totalFriendInviteCount = 0; //今までInviteした人数

    public UILabel _textLoading;

    /// <summary>
    /// The baseline for Update's scroll check. It starts at 1 and drops by one for each removed
    /// row.
    /// </summary>
    private int _showItemCount = 1;


    /// <summary>
    /// Rows built so far, in display order. The last one becomes the _upItem of the next row made.
    /// </summary>
    private List<ItemItemRequest> _listItemRequest = new List<ItemItemRequest>(); //現在表示されているアイテムのリスト

    /// <summary>
    /// Friends not yet built as rows. LoadItem fills it, and each MakeItem call takes from the
    /// front.
    /// </summary>
    [System.NonSerialized]
    public List<UserProfile> _friendList = new List<UserProfile>(); //送れるフレンドの候補

    /// <summary>
    /// Rows deactivated by ItemItemRequest.Update. This window's Update reactivates them once they
    /// are back in range.
    /// </summary>
    [System.NonSerialized]
    public HashSet<GameObject> _itemHideSet = new HashSet<GameObject>(); //ひっそりさせたいアイテムのリスト、左右のpanelの端の0.2の差を持たせないとポンってでちゃうので
    /// <summary>
    /// Profiles added at the end of the list and built with canRequest false. MakeItem matches them
    /// with ==.
    /// </summary>
    [System.NonSerialized]
    public List<UserProfile> disableList = new List<UserProfile>();

    // Use this for initialization
    void Awake()
    {
        base.Awake();
        instance = this;
        _transform = transform;
    }

    void Start()
    {
        base.Start();

        if (_type == WindowRequestType.eFP)
        {
            _title.text = Global._instanse.GetString(EString.eRequestFp_Title);
            _message.text = Global._instanse.GetString(EString.eRequestFp_Info).Replace("[0]", ManagerCdn.instanse._cdnData.rfp.ToString());
        }
        else if (_type == WindowRequestType.eClover)
        {
            _title.text = Global._instanse.GetString(EString.eRequestClover_Title);
            _message.text = Global._instanse.GetString(EString.eRequestClover_Info);
        }
    }

    void OnWindowOpen()
    {
        // The list panel is drawn one depth above the window's own panel.
        _viewPanel.depth = _panel.depth + 1;
        if (WindowRank.instance != null) WindowRank.instance.BtnClose();
        //フレンドお知らせ
        ManagerMenu.MessageLineNickname();
        LoadItem();
    }

    /// <summary>
    /// Orders _friendList as: friends free to ask first, then those whose wait is still running,
    /// then disableList, each group in _friendsProfile order. A key whose wait has ended is
    /// deleted, so later reads find no key.
    /// </summary>
    void LoadItem()
    {
        //これまで表示した回数
        int prevCount = 0;
        List<UserProfile> friendsProfile = MonoSingleton<ManagerData>.Instance._friendsProfile; //フレンドのプロフィールリストを取得
        var openLaterList = new List<UserProfile>();

        if (friendsProfile.Count > 0)
        {
            for (int i = 0; i < friendsProfile.Count; ++i)
            {
                var profile = friendsProfile[i];
                if (_type == WindowRequestType.eFP) // 友達のフレンドポイントのお願い
                {
                    if (PlayerPrefs.HasKey("rf" + Global.GetHashfromText(profile._mid)))
                    {
                        var time = PlayerPrefs.GetInt("rf" + Global.GetHashfromText(profile._mid));
                        var ret = Global.LeftTime(time);
                        if (ret > 0)
                        {
                            openLaterList.Add(profile);
                        }
                        else
                        {
                            PlayerPrefs.DeleteKey("rf" + Global.GetHashfromText(profile._mid));
                            _friendList.Add(profile);
                        }
                    }
                    else
                    {
                        _friendList.Add(profile);
                    }
                }
                else if (_type == WindowRequestType.eClover) //クローバーお願い
                {
                    if (PlayerPrefs.HasKey("rc" + Global.GetHashfromText(profile._mid)))
                    {
                        var time = PlayerPrefs.GetInt("rc" + Global.GetHashfromText(profile._mid));
                        var ret = Global.LeftTime(time);
                        if (ret > 0)
                        {
                            openLaterList.Add(profile);
                        }
                        else if (ret < 0)
                        {
                            PlayerPrefs.DeleteKey("rc" + Global.GetHashfromText(profile._mid));
                            _friendList.Add(profile);
                        }
                    }
                    else
                    {
                        _friendList.Add(profile);
                    }
                }
            }
        }
        while (openLaterList.Count > 0)
        {
            _friendList.Add(openLaterList[0]);
            openLaterList.RemoveAt(0);
        }
        for (int i = 0; i < disableList.Count; ++i)
        {
            _friendList.Add(disableList[i]);
        }

        if (_friendList.Count <= 0)
        {
            _emptyBony.gameObject.SetActive(true);
        }
        _textLoading.gameObject.SetActive(false);

        //ロードが多いのでスクロールリストに表示できる（7）枚だけ作成
        for (int i = 0; i < 7; ++i)
        {
            // Only seven rows are made here, at indexes 0 to 6, taken from the front of
            // _friendList. Update continues from index 7.
            if (_friendList.Count <= 0)
            {
                break;
            }

            // prevCount is 0, so each index equals the loop counter.
            MakeItem(_friendList[0], prevCount + i);
            _friendList.RemoveAt(0);
        }
    }

    //アイテムを作成する
    ItemItemRequest MakeItem(UserProfile in_user, int in_index)
    {
        var obj = NGUITools.AddChild(_grid.gameObject, _objItemItemRequest);
        var item = obj.GetComponent<ItemItemRequest>();

        // Rows run downward from -68 in steps of 107, so index 2 sits at y -282.
        item.transform.localPosition = Vector3.down * (68 + space * in_index);
        item._data = in_user;
        item._index = in_index;

        // The new row is linked both ways with the row appended before it.
        if (_listItemRequest.Count > 0)
        {
            item._upItem = _listItemRequest[_listItemRequest.Count - 1];
            _listItemRequest[_listItemRequest.Count - 1]._downItem = item;
        }

        //リクエスト制限されてる人だとクールタイムを表示させる
        for (int i = 0; i < disableList.Count; ++i)
        {
            if (disableList[i] == in_user)
            {
                item.canRequest = false;
            }
        }
        _listItemRequest.Add(item);

        return item;
    }

    void Update()
    {
        if (_friendList.Count > 0)
        {
            // overheight grows with the panel's scroll offset. At y 362 it is ceil(107/107) = 1,
            // so nothing is added. At y 470 it is ceil(215/107) = 3, so rows are made at indexes
            // 1+0+6 = 7 and 1+1+6 = 8, and _showItemCount becomes 3.
            int overheight = Mathf.CeilToInt((_viewTransform.localPosition.y - 362 + space) / space); //表示数オーバー

            //表示するものを追加する
            if (overheight > _showItemCount)
            {
                //オーバーした分だけ追加する
                for (int i = 0; i < overheight - _showItemCount; ++i)
                {
                    if (_friendList.Count > 0)
                    {
                        MakeItem(_friendList[0], _showItemCount + i + 6);
                        _friendList.RemoveAt(0);
                    }
                }
                _showItemCount = overheight;
            }
        }

        //パネルから出るとひっそりさせるやつ
        var removeItemList = new List<GameObject>();
        // Rows back within world y -0.9 to 0.5 are collected first and removed in a second loop,
        // because a HashSet cannot change while it is being enumerated.
        foreach (var item in _itemHideSet)
        {
            if (item.transform.position.y <= 0.5f)
            {
                if (item.transform.position.y >= -0.9f)
                {
                    removeItemList.Add(item);
                }
            }
        }
        foreach (var item in removeItemList)
        {
            _itemHideSet.Remove(item);
            item.SetActiveRecursively(true);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        // The window is destroyed whenever a new scene loads.
        ManagerMenu.instance.DestroyWindow(this, true, null);
    }

    void OnDestroy()
    {
        instance = null;
    }



    void BtnClose()
    {
        // The window is destroyed first. Then, if WindowBase._liveWindowReady was set, WindowReady
        // opens when it is not already there and the flag is cleared.
        ManagerMenu.instance.DestroyWindow(this, false, null);

        //森ステージ画面が開けて無い場合は開く
        if (WindowBase._liveWindowReady)
        {
            if (WindowReady.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowReady", true, false, null);
            }
            WindowBase._liveWindowReady = false;
        }
    }
    void Close()
    {
        ManagerMenu.instance.DestroyWindow(this, false, null);
    }

    /// <summary>
    /// Every row after the removed one moves up by space, so no gap remains. The row is then
    /// destroyed and _showItemCount drops, letting Update's scroll check build a replacement. The
    /// empty image shows once no rows and no pending friends remain.
    /// </summary>
    public void RemoveItem(ItemItemRequest in_item)
    {
        for (int i = 0; i < _listItemRequest.Count; ++i)
        {
            if (_listItemRequest[i] == in_item)
            {
                for (int index = i + 1; index < _listItemRequest.Count; ++index)
                {
                    _listItemRequest[index].transform.localPosition += Vector3.up * space;
                }
                Destroy(in_item.gameObject);
                _listItemRequest.RemoveAt(i);

                _showItemCount--;

                //もうフレンドいないから
                if (_listItemRequest.Count <= 0 && _friendList.Count <= 0)
                {
                    _emptyBony.gameObject.SetActive(true);
                }

                break;
            }
        }
    }

}

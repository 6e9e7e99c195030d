/*
 * Shows the friends recorded on a stage as ranked rows. The caller must set _data before Start,
 * which puts its stage index into the title. OnWindowOpen copies _data's profile list into
 * _friendList and builds the first six ItemRank rows, and Update builds the rest as the view
 * scrolls, using a 152-unit pitch in the same way as the invite window.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージにいる友達ウィンドウの処理.
/// </summary>
public class WindowFriendProfile : WindowBase
{
    [System.NonSerialized]
    public static WindowFriendProfile instance;				// 外部参照用インスタンス.

    [System.NonSerialized]
    public UserFriend _data;
    public UIGrid _grid;
    public UnityEngine.Transform _viewTransform;
    [System.NonSerialized]
    public Transform _transform;								// トランスフォーム.

    public GameObject _objItem;

    public UILabel _textButtonOK;
    public UILabel _textTitle;

    [System.NonSerialized]
    public List<UserProfile> _friendList = new List<UserProfile>();
    List<UserProfile> _scoreListUp = new List<UserProfile>();
    List<UserProfile> _scoreListDown = new List<UserProfile>();
    int _showItemCountDown = 1;
    int _showItemCountUp = 1;

    [System.NonSerialized]
    public HashSet<GameObject> _itemHideSet = new HashSet<GameObject>();
    int _showItemCount = 1;
    /// <summary>
    /// 起動.
    /// </summary>
    void Awake()
    {
        // 拡張処理.
        base.Awake();
        instance = this;
        _transform = transform;
    }

    /// <summary>
    ///  初期化.
    /// </summary>
    void Start()
    {
        base.Start();
        _textButtonOK.text = Global._instanse.GetString(EString.Btn_Close);
        // Fills the [0] placeholder of the title string with the stage index.
        _textTitle.text = Global._instanse.GetString(EString.eFriendList_Title).Replace("[0]", _data._stage._stageIndex.ToString());
    }

    void OnWindowOpen()
    {
        LoadItem();
    }

    //ステージにいる友達
    void LoadItem()
    {
        // ランキング順.
        int index = 0;

        // Keeps the order of _data._dataList, which sets the ranking order on screen.
        foreach (UserProfile item in _data._dataList)
        {
            _friendList.Add(item);
        }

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

    void MakeItem(UserProfile in_user, int in_index)
    {
        ItemRank script = NGUITools.AddChild(_grid.gameObject, _objItem).GetComponent<ItemRank>();
        // Rows step down from 60 by 152, e.g. index 2 sits at y = -364.
        script.transform.localPosition =  Vector3.down * (60 + 152 * in_index);
        script._data = in_user;
    }

    /// <summary>
    /// 更新.
    /// </summary>
    void Update()
    {
        if (_friendList.Count > 0)
        {
            // At y = 760, 760/152 is 5, minus 2 gives 3; with _showItemCount at 1, two rows are
            // made at indices 6 and 7, at y = -972 and -1124.
            int itemCount = Mathf.CeilToInt((_viewTransform.localPosition.y / 152)) - 2;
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
        // Entries whose world y is within ±0.8 are reactivated with their children and removed
        // from the set, after the loop because the set can't change while it is enumerated.
        foreach (GameObject item in _itemHideSet)
        {
            if (item.transform.position.y <= +(0.8f))
            {
                if (item.transform.position.y >= -(0.8f))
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
    /// 閉じるボタン.
    /// </summary>
    void BtnClose()
    {
        ManagerMenu.instance.DestroyWindow(this);
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// ロード完了.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true);
    }

    // クローバー送り.
    void BtnSendClover()
    {
        
    }
}

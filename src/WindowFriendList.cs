/*
 * Displays a friend-list window that, on start, adds seven ItemFriendList rows under the grid and
 * records them so closing can destroy them. Rows are placed in a fixed column and are given no
 * data here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フレンドリストウィンドウ.
/// </summary>
public class WindowFriendList : WindowBase
{
    public static WindowFriendList instance;							// 外部参照用インスタンス.

    [System.NonSerialized]
    public Transform _transform;										// トランスフォーム.

    public UIGrid _grid;												// UIGrid.
    public UIPanel _viewPanel;
    public Transform _viewTransform;
    public GameObject _objItemFriend;
    /// <summary>
    /// Every created row is kept here so BtnClose can destroy each one before the window goes.
    /// </summary>
    public List<ItemFriendList> _listFriend = new List<ItemFriendList>();

    float space = 110;
    Vector3 initPos = new Vector3(0, -50, 0);

    int count = 0;

    /// <summary>
    /// 起動.
    /// </summary>
    void Awake()
    {
        base.Awake();
        instance = this;
        _transform = transform;
        count = 5;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    IEnumerator Start()
    {
        base.Start();
        CreateFriendList(7);
        yield return null;
    }

    /// <summary>
    /// フレンドリストのアイテム作成.
    /// </summary>
    void CreateFriendList(int in_count)
    {
        for (int i = 0; i < in_count; i++)
        {
            ItemFriendList script = NGUITools.AddChild(_grid.gameObject, _objItemFriend).GetComponent<ItemFriendList>();
            _listFriend.Add(script);
            // Rows start at y = -50 and step down by 110, so the third row (i = 2) sits at -270.
            script.transform.localPosition = new Vector3(initPos.x, initPos.y - (space * i), 0);
        }
    }

    /// <summary>
    /// ロード完了.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        // A scene load closes the window through ManagerMenu with the second argument true.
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
        foreach (ItemFriendList item in _listFriend)
        {
            Destroy(item.gameObject);
        }

        ManagerMenu.instance.DestroyWindow(this);
    }

    
}

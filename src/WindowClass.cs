/*
 * Shows a window listing ten class rows. Start creates each row from the prefab under the grid,
 * stacks the rows downward and keeps them in _listClass. Awake registers the static instance and
 * OnDestroy clears it. Both buttons and a scene load destroy the window through ManagerMenu.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowClass : WindowBase
{
    public static WindowClass instance = null;

    [System.NonSerialized] public Transform _transform;

    public UITexture _textureInfo;
    public UIGrid _grid;
    public UIPanel _viewPanel;

    public Transform _viewTransform;
    public GameObject _objClass;

    [System.NonSerialized] public List<ItemClass> _listClass = new List<ItemClass>();

    private int count = 0;

    Vector2 initPos = new Vector2(0f, 30f);
    private float space = 106f;

    private void Awake()
    {
        base.Awake();
        instance = this;
        _transform = transform;
    }

    private void Start()
    {
        base.Start();

        CreateClass(10);
    }

    private void CreateClass(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            ItemClass _itemClass = NGUITools.AddChild(_grid.gameObject, _objClass).GetComponent<ItemClass>();
            _listClass.Add(_itemClass);
            // Row i sits at y = 30 - 106 * i, so the tenth row (i = 9) is at -924.
            _itemClass.transform.localPosition = new Vector3(initPos.x, initPos.y -(space * i), 0);
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this);
    }

    private void Update()
    {

    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void BtnOk()
    {
        ManagerMenu.instance.DestroyWindow(this, false);
    }

    private void BtnClose()
    {
        ManagerMenu.instance.DestroyWindow(this, false);
    }
}

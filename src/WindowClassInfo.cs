/*
 * Shows a horizontal strip of 168 class badges, highlights the player's current class and scrolls
 * the panel toward it. Start fills in localized text and works out the player's class from the
 * profile's _flower value. LoadItem, run from OnWindowOpen, then builds every badge, and MakeItem
 * records where the view should scroll. Update shows or hides the arrow sprites from the panel's
 * clip offset, so each arrow disappears at its end of the strip.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowClassInfo : WindowBase
{
    [System.NonSerialized]
    public static WindowClassInfo _instance = null;

    [System.NonSerialized] public Transform _transform;

    public UIGrid _grid;
    public UIPanel _viewPanel;
    public UIPanel _viewTransform;
    public GameObject _objClass;

    public UILabel _textTitle;
    public UILabel _textMessage;

    List<ItemClassInfo> _listClass = new List<ItemClassInfo>();
    public UISprite _spriteLeftArrow;
    public UISprite _spriteRightArrow;

    private int myClass = 0;
    /// <summary>
    /// Scroll target set by MakeItem: the player's own badge, or badge 166 when the class is above
    /// 166.
    /// </summary>
    private Vector3 _myClasSPos;

    private int _classMaxCount = 168;

    public int value = 8695;

    private void Awake()
    {
        base.Awake();
        _instance = this;
        _transform = transform;
    }

    private void Start()
    {
        base.Start();

        _textTitle.text = Global._instanse.GetString(EString.ClassInfo_Title);
        _textMessage.text = Global._instanse.GetString(EString.ClassInfo_Message);

        if(Global.systemLanguage != CurrLang.eJapan)
        {
            _textTitle.spacingX = 3;
        }
        // LoadItem and MakeItem read myClass, so this has to run before OnWindowOpen. If it has
        // not, myClass is still 0, no badge is highlighted and the view does not scroll.
        myClass = Global.GetClassByStar(ManagerData.Instance._myProfile._flower);
    }

    private void OnWindowOpen()
    {
        LoadItem();
    }

    private void LoadItem()
    {
        int value = 0;
        for (int i = 0; i < _classMaxCount; ++i)
        {
            // Class numbers start at 1 while positions start at 0, so badge i shows class i + 1.
            MakeItem(i + 1, i);
        }

        // Only classes above 3 scroll the view; the panel springs to minus the target's x. Class
        // 10 sits at x = 595, so the panel moves to -595.
        if(myClass > 3)
        { 
            SpringPanel.Begin(_viewPanel.gameObject, new Vector3(-_myClasSPos.x, 81.38f, 0), 3.5f);
        }
    }

    private void Sort()
    {
        if (myClass > 3 && myClass < _classMaxCount - 3)
        {
            for (int i = 0; i < _listClass.Count; ++i)
            {
                // Moves every badge left by 60 per class, and only for classes 4 to 164.
                _listClass[i].transform.localPosition += Vector3.left * (myClass * 60f) ;
            }
        }
    }

    private ItemClassInfo MakeItem(int in_classIndex, int in_index)
    {
        ItemClassInfo _itemClass = NGUITools.AddChild(_grid.gameObject, _objClass).GetComponent<ItemClassInfo>();
        // Badges sit 90 apart starting at x = -215, so the last one (index 167) ends at x = 14815.
        _itemClass.transform.localPosition = new Vector3(-215 + 90f * in_index, -40f, 0);
        // Texture names use three-digit class numbers: class 7 loads World/Class/class007.
        _itemClass._imgClass.mainTexture = Resources.Load("World/Class/class" + string.Format("{0:D3}",in_classIndex)) as Texture;
        _itemClass._imgClass.MakePixelPerfect();

        if(in_classIndex == myClass)
        {
            _itemClass._imgClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            _itemClass._imgCheck.gameObject.SetActive(true);
            // For the top two classes the target is badge 166 instead, set below, so the scroll
            // stops short of the end of the strip.
            if(myClass <= _classMaxCount - 2)
            { 
            _myClasSPos = _itemClass.transform.localPosition;
            }
        }

        if(_classMaxCount - 2 < myClass)
        {
            if(in_classIndex == _classMaxCount - 2)
            {
                _myClasSPos = _itemClass.transform.localPosition;
            }
        }

        _listClass.Add(_itemClass);
        return _itemClass;
    }

    private void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this);
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    private void BtnClose()
    {
        ManagerMenu.instance.DestroyWindow(this, false);
    }

    private void Update()
    {
        // The left arrow hides near the start of the strip and the right arrow hides near its end.
        if(_viewPanel.clipOffset.x <= 11f)
        {
            _spriteLeftArrow.enabled = false;
        }
        else
        {
            _spriteLeftArrow.enabled = true;
        }

        if(_viewPanel.clipOffset.x >= 14594f)
        {
            _spriteRightArrow.enabled = false;
        }
        else
        {
            _spriteRightArrow.enabled = true;
        }
    }
}

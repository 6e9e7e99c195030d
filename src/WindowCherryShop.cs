/*
 * Shows the cherry shop popup. On start it fills in localized text and builds five purchase rows,
 * taking each row's cherry and bonus amounts from ManagerCdn's _cdnData and stacking the rows in a
 * scroll panel drawn above the window. The static instance lets other code find the open shop;
 * Awake sets it and OnDestroy clears it. The close button returns the player to the earlier window
 * marked by the inherited _live flags, while OpenDiaShop replaces this window with the gem shop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowCherryShop : WindowBase
{
    /// <summary>
    /// Set in Awake and reset to null in OnDestroy, so other windows can check whether a shop is
    /// currently showing.
    /// </summary>
    public static WindowCherryShop instance = null;

    public UILabel _textTitle;
    public UILabel _textMessage;
    [System.NonSerialized] public Transform _transform;
    public UIGrid _grid;
    public UIPanel _viewPanel;
    public Transform _viewTransform;
    public GameObject _objItemCherryShop;
    [System.NonSerialized] public bool _fromPauseWindow;

    public UILabel _textHaveDiamond;

    /// <summary>
    /// CreateCherry fills this in row order, so a row's list position matches its _index.
    /// </summary>
    [System.NonSerialized] public List<ItemShopCherry> _listCherry = new List<ItemShopCherry>();

    /// <summary>
    /// Time.time of the last accepted close click. Because it starts at 0, clicks in the first half
    /// second of play are dropped as well.
    /// </summary>
    private float clickTimer = 0f;

    /// <summary>
    /// Rows are spaced vertically by this amount from initPos: row i sits at y = -64.5 - 140 * i,
    /// so row 2 is at -344.5.
    /// </summary>
    private float space = 140f;
    private Vector3 initPos = new Vector3(-1.6f, -64.5f, 0f);

    private void Awake()
    {
        base.Awake();
        instance = this;
        _transform = transform;
    }

    // Use this for initialization
    private IEnumerator Start () {
        base.Start();

        _textTitle.text = Global._instanse.GetString(EString.eCherryShop_Title);
        _textMessage.text = Global._instanse.GetString(EString.eCherryShop_Message);

        CreateCherry();
        // Puts the scroll panel one depth above the window's own panel so the rows are drawn on
        // top of it.
        _viewPanel.depth = _panel.depth + 1;
        yield return null;
    }

    private void CreateCherry()
    {
        // Always builds exactly five rows; row i takes the pair c(i+1) and cb(i+1) from the CDN
        // data.
        for(int i = 0; i < 5; ++i)
        {
            ItemShopCherry _itemCheryy = NGUITools.AddChild(_grid.gameObject, _objItemCherryShop).GetComponent<ItemShopCherry>();
            _itemCheryy._index = i;
            if(i == 0)
            {
                _itemCheryy._cherry = ManagerCdn.instanse._cdnData.c1;
                _itemCheryy._bonus = ManagerCdn.instanse._cdnData.cb1;
            }
            else if (i == 1)
            {
                _itemCheryy._cherry = ManagerCdn.instanse._cdnData.c2;
                _itemCheryy._bonus = ManagerCdn.instanse._cdnData.cb2;
            }
            else if (i == 2)
            {
                _itemCheryy._cherry = ManagerCdn.instanse._cdnData.c3;
                _itemCheryy._bonus = ManagerCdn.instanse._cdnData.cb3;
            }
            else if(i == 3)
            {
                _itemCheryy._cherry = ManagerCdn.instanse._cdnData.c4;
                _itemCheryy._bonus = ManagerCdn.instanse._cdnData.cb4;
            }
            else if (i == 4)
            {
                _itemCheryy._cherry = ManagerCdn.instanse._cdnData.c5;
                _itemCheryy._bonus = ManagerCdn.instanse._cdnData.cb5;
            }            

            // Shows the total the player receives, base plus bonus, with thousand separators: 1000
            // plus 200 shows as 1,200.
            _itemCheryy._labelItemMsg.text = string.Format("{0:N0}", (_itemCheryy._cherry + _itemCheryy._bonus));
            // Shows the bonus as a percentage of the base amount, rounded down: 1000 with a 150
            // bonus gives 100 * 150 / 1000 = 15, shown as " + 15%".
            _itemCheryy._labelItemBonusCount.text = " + " + Mathf.FloorToInt(100f * _itemCheryy._bonus / _itemCheryy._cherry) + "%";
            _listCherry.Add(_itemCheryy);
            
            _itemCheryy.transform.localPosition = new Vector3(initPos.x, initPos.y -space * i, 0);
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        // On a scene change the menu manager destroys the window, so it does not stay over the new
        // scene.
        ManagerMenu.instance.DestroyWindow(this);
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void BtnOK()
    {
    }

    private void Close()
    {
        ManagerMenu.instance.DestroyWindow(this,false);
    }

    private void BtnClose()
    {
        // A click within 0.5 seconds of the last accepted one is ignored, so a double tap cannot
        // close the shop and reopen a window twice.
        if (Time.time - clickTimer < 0.5f)
            return;
        clickTimer = Time.time;

        // The shop destroys itself first and then reopens the window it came from. Only the first
        // true flag in this chain is acted on and cleared; any later flags stay set.
        ManagerMenu.instance.DestroyWindow(this,false);

        if(_liveWindowDragonUpgrade == true)
        {
            // Each branch opens its window only when that window's static instance is null, so a
            // window that is already open is not opened a second time.
            if (WindowDragonUpgradeMessage._instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowDragonUpgradeMessage", false);
            }

            _liveWindowDragonUpgrade = false;
            // The dragon upgrade branch also clears the wing shop flag, so a later close will not
            // return to the wing shop.
            _liveWindowWingShop = false;
        }
        else if (_liveWindowAnimalDetailinfo == true)
        {
            if(WindowAnimalDetailInfo.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowAnimalDetailInfo", false);
            }

            _liveWindowAnimalDetailinfo = false;
        }
        else if (_liveWindowAnimalInfo == true)
        {
            if(WindowAnimalInfo.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowAnimalInfo");
            }

            _liveWindowAnimalInfo = false;
        }
        else if (_liveWindowWingUpgrade == true)
        {
            if (WindowWingUpgrade.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowWingUpgrade");
            }

            _liveWindowWingUpgrade = false;
        }
        else if (_liveWindowWingShop == true)
        {
            if (WindowWingShop._instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowWingShop");
            }

            _liveWindowWingShop = false;
        }
        else if(_liveWindowReady == true)
        {
            if (WindowReady.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowReady");
            }

            _liveWindowReady = false;            
        }
        else if (_liveWindowReadyRace == true)
        {
            if (WindowReadyRace.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowReadyRace");
            }

            _liveWindowReadyRace = false;
        }

        else if (_liveWindowBattleStage == true)
        {
            if (WindowBattleStage._instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowBattleStage");
            }

            _liveWindowBattleStage = false;
        }
    }

    public void OpenDiaShop()
    {
        // Closes this shop before opening the gem shop. The gem shop is opened only if none is
        // already showing.
        Close();
        if(WindowGemShop.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowGemShop");
        }
    }
}

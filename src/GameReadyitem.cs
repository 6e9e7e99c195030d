/*
 * Drives one slot of the pre-game ready item panel. Its count is a level that maps to a TypeItem
 * at index plus (count - 1) times six. BtnSelect asks ManagerGameReadyItem for the new count.
 * Refresh then rebuilds select mode, icon, price, background, check mark, sale and double signs
 * from that count, and tells WindowReady to update. Cherry-priced items act as toggles and others
 * as radio buttons; the static instance list lets one radio item clear the rest. Locking a slot
 * through itemType clears its entries in the manager's use flags.
 */
using UnityEngine; 
using System.Collections.Generic;

public class GameReadyitem : MonoBehaviour 
{
    /// <summary>
    /// Holds every live instance: Awake adds it and OnDestroy removes it. UnSelectOtherRadioItem
    /// walks this list.
    /// </summary>
    public static List<GameReadyitem> listGameReadyItem = new List<GameReadyitem>();  
    public TypeItem _itemType = TypeItem.eLock;
    /// <summary>
    /// Setting eLock first clears the manager's useItem and tempUseItem flags for the slot's
    /// current type, then zeroes count. GetItemType must still see the old type while the flags are
    /// cleared, which is why _itemType is assigned last.
    /// </summary>
    public TypeItem itemType 
    {
        get{ return _itemType;}
        set 
        {
            if(value == TypeItem.eLock)
            {
                // The count pair uses flags 0 and 6, and the score bonus pair uses flags 1 and 7,
                // so both levels are cleared together.
                if(GetItemType() == TypeItem.eCount || GetItemType() == TypeItem.eUpgradeCount)
                {
                    ManagerGameReadyItem.useItem[6] = false;
                    ManagerGameReadyItem.tempUseItem[6] = false;
                    
                    ManagerGameReadyItem.useItem[0] = false;
                    ManagerGameReadyItem.tempUseItem[0] = false;
                }
                else if(GetItemType() == TypeItem.eScoreBonus || GetItemType() == TypeItem.eUpgradeScoreBonus)
                {
                    ManagerGameReadyItem.useItem[1] = false;
                    ManagerGameReadyItem.tempUseItem[1] = false;
                    
                    ManagerGameReadyItem.useItem[7] = false;
                    ManagerGameReadyItem.tempUseItem[7] = false;
                }
                else
                {
                    // Other types clear only their own flag. GetItemType here still returns the
                    // type from before the lock.
                    ManagerGameReadyItem.useItem[(int)GetItemType()] = false;
                    ManagerGameReadyItem.tempUseItem[(int)GetItemType()] = false;
                }

                count = 0;
            }
            _itemType = value;
        }
    }
    /// <summary>
    /// The base TypeItem value at level one; each higher level adds space.
    /// </summary>
    public int index;
    /// <summary>
    /// The current level: 0 means unselected, and the highest value is maxCount.
    /// </summary>
    public int count;
    /// <summary>
    /// The number of levels; a value of 2 marks a double item.
    /// </summary>
    public int maxCount;
    public bool freeItem;	
	private float timer = 0;
    /// <summary>
    /// The gap between a base TypeItem and its next level, e.g. index 1 at count 2 maps to 7.
    /// </summary>
    private const int space = 6;        // Next item index
    
	/// <summary>
	/// Set by SetSelectType: eToggle for cherry-priced items, eRadio for other price types, eNone
	/// when locked.
	/// </summary>
	public SelectType selectType = SelectType.eNone;

	public UITexture imgItemBG;
    public UISprite imgItem;
    public UISprite imgcheck;
    public UISprite imgPriceType;
    public UILabel textPrice;
    public UISprite imgSignSale;
    public UISprite imgSignDoubleItem;

	void Awake()
	{
		listGameReadyItem.Add( this );
    }
    
    void Start()
    {
        Refresh();
    }

	void OnDestroy()
	{
		listGameReadyItem.Remove( this );
    }
    
    bool IsEnableItem()
    {
        if (count == 0)
        {
            return false;
        }

        return true;
    }

    int GetBeforeItemPrice()
    {
        return ManagerData.Instance.GetItemPrice(GetBeforeItemType());
    }
    
    /// <summary>
    /// Gives the count before the last click. A count of 0 wraps back to maxCount, so maxCount 2
    /// with count 0 gives 2.
    /// </summary>
    int GetBeforeClickCount()
    {
        if (count == 0)
        {
            return maxCount;
        }

        return count - 1;
    }

    /// <summary>
    /// Cycles count from 0 up to maxCount and back to 0; with maxCount 2 the sequence is 0, 1, 2,
    /// 0.
    /// </summary>
    void IncCount()
    {
        count++;
        if (count > maxCount)
        {
            count = 0;
        }
    }

    /// <summary>
    /// Gives the type one level below the current count, wrapping at 0. With index 2 and maxCount
    /// 2, count 0 gives 2 + 1·6 = 8, and count 1 gives 2.
    /// </summary>
    TypeItem GetBeforeItemType()
    {
        if (count == 0)
        {
            return (TypeItem)(index + (maxCount - 1) * space);
        }
        return (TypeItem)(index + (count - 1) * space);
    }

    /// <summary>
    /// Counts 0 and 1 both give the base index, so an unselected slot still reports its level-one
    /// type for icons and prices. Count 3 with index 2 gives 2 + 2·6 = 14.
    /// </summary>
    public TypeItem GetItemType()
    {
        if (itemType == TypeItem.eLock)
        {
            return TypeItem.eLock;
        }

        if (count <= 1)
        {
            return (TypeItem)index;
        }
        else
        {
            return (TypeItem)(index + (count - 1) * space);
        }
    }
    
    public void BtnSelect()
    {
        if(CanClick())
        {
            // The manager returns the new count for this slot, and that value replaces count
            // before Refresh redraws.
            count = ManagerGameReadyItem.instance.SelectReadyItem( index, count );
            Refresh();
            // A count of zero means deselected, so the info line falls back to the select prompt.
            if(count > 0)
            {
            	WindowReady.instance._info.text = GetText();
            }
            else
            {
            	WindowReady.instance._info.text = Global._instanse.GetString(EString.item_Select);
            }
            
            // Advances the tutorial step while a tutorial menu is open.
            if (MenuTutorial.instanse != null)
            {
                MenuTutorial.instanse.BtnOk();
            }
        }

    }
    
    private float clickTime = 0f;
    
    /// <summary>
    /// Both a locked slot and a missing manager instance block clicks.
    /// </summary>
    bool CanClick()
    {
        if (IsLockItem() || ManagerGameReadyItem.instance == null)
        {
            return false;
        }

        return true;
    }
    
    bool IsLockItem()
    {
        if (itemType == TypeItem.eLock)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// SetSelectType runs first because SetCheckImage reads selectType. The other setters read
    /// count and GetItemType directly.
    /// </summary>
    public void Refresh()
    {
        SetSelectType();
        SetItemTypeImage();
        SetPriceTypeImage();
        SetPrice();
        SetItemBG();
        SetCheckImage();
        SetSaleImage();
        SetSignDoubleItem();
        
        WindowReady.instance.RefreshUseItemUI();
    }

    /// <summary>
    /// Count items give the time string when the ready window's fail type is eTimer, and the count
    /// string otherwise. Types without a case, including eLock, give "...".
    /// </summary>
    public string GetText()
    {
        switch( GetItemType() )
        {
            //제한 개수 or 제한 시간
            case TypeItem.eCount: 
                if(WindowReady.instance.GetFailType() == GameFailType.eTimer)
                {
                    return Global._instanse.GetString(EString.item_Time);
                }
                else
                {
                    return Global._instanse.GetString(EString.item_Count);
                }

            //점수 보너스
            case TypeItem.eScoreBonus:
                return Global._instanse.GetString(EString.item_ScoreBonus);

            //Rand 색깔 사탕
            case TypeItem.eRandItem:
                return Global._instanse.GetString(EString.item_RandItem);

            //라인 폭탄 사탕
            case TypeItem.eLineBomb:
                return Global._instanse.GetString(EString.item_LineBomb);

            //폭탄 사탕
            case TypeItem.eBomb:
                return Global._instanse.GetString(EString.item_Bomb);

            //무지개 사탕
            case TypeItem.eRainbow:
                return Global._instanse.GetString(EString.item_Rainbow);

            //제한 개수 or 제한 시간 x2
            case TypeItem.eUpgradeCount: 
                if(WindowReady.instance.GetFailType() == GameFailType.eTimer)
                {
                    return Global._instanse.GetString(EString.item_DoubleTime);
                }
                else
                {
                    return Global._instanse.GetString(EString.item_DoubleCount);
                }

            //점수 보너스 x2
            case TypeItem.eUpgradeScoreBonus:
                return Global._instanse.GetString(EString.item_DoubleScoreBonus);
            default:
                return "...";
        }
    }

    /// <summary>
    /// A locked slot shows the lock texture, hides price, icon, sale and check, and disables its
    /// BoxCollider so it cannot be pressed. An unlocked slot only gets its icon sprite set, with
    /// turn or time art for count items chosen by WindowReady._failType.
    /// </summary>
    void SetItemTypeImage()
    {
        if(GetItemType() == TypeItem.eLock)
        {
            imgItemBG.mainTexture = Resources.Load("UI/itemReady_lock") as Texture;
            textPrice.gameObject.SetActive(false);
            imgPriceType.gameObject.SetActive(false);
            imgItem.gameObject.SetActive(false);
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
            imgSignSale.gameObject.SetActive(false);
            imgcheck.gameObject.SetActive(false);
        }
        else
        {
            switch( GetItemType() )
            {
            //제한 개수
            case TypeItem.eCount: 
                if(WindowReady._failType == GameFailType.eTurn)
                {
                    imgItem.spriteName = "itemTurnPlus";
                }
                else
                {
                    imgItem.spriteName = "itemTimePlus";
                }	
                break;

            //점수 보너스
            case TypeItem.eScoreBonus: 
                imgItem.spriteName = "itemscoreplus";
                break;

            //Rand 색깔 사탕
            case TypeItem.eRandItem:
                imgItem.spriteName = "itemRand";
                break;

            //라인 폭탄 사탕
            case TypeItem.eLineBomb: 
                imgItem.spriteName = "itemLine";
                break;

            //폭탄 사탕
            case TypeItem.eBomb:
                imgItem.spriteName = "itemBomb";
                break;

            //무지개 사탕
            case TypeItem.eRainbow:
                imgItem.spriteName = "itemRainbow";
                break;

            //제한 개수 or 제한 시간 x2 
            case TypeItem.eUpgradeCount: 
                if(WindowReady._failType == GameFailType.eTurn)
                {
                    imgItem.spriteName = "itemTurnPlus_6";
                }
                else
                {
                    imgItem.spriteName = "itemTimePlus_10";
                }	
                break;

            //점수 보너스 x2 
            case TypeItem.eUpgradeScoreBonus: 
                imgItem.spriteName = "itemscoreplus20";
                break;
            }
        }
    }

    /// <summary>
    /// Only toggle items show a check. Its sprite name carries the level: a double item at count 2
    /// uses "dItemCheck_2", and a single item at count 0 uses "sItemCheck_0".
    /// </summary>
    void SetCheckImage()
    {
        if (selectType == SelectType.eToggle)
        {
            imgcheck.gameObject.SetActive(true);

            if (IsDoubleItem())
            {
                imgcheck.spriteName = "dItemCheck_" + count;
                imgcheck.MakePixelPerfect();
            }
            else
            {
                imgcheck.spriteName = "sItemCheck_" + count;
                imgcheck.MakePixelPerfect();
            }
        }
        else
        {
            imgcheck.gameObject.SetActive(false);
        }
    }
                   
    /// <summary>
    /// Checks stock of the base index only, whereas SetPriceTypeImage checks the current level's
    /// type.
    /// </summary>
    bool IsFreeItem()
    {
        if (Global.GetItemReady(index) > 0)
        {
            return true;
        }
        return false;
    }
                    
    /// <summary>
    /// If the player has stock of the current type, the slot is free and shows the free icon.
    /// Otherwise price type 0 shows the cherry icon and any other value shows the diamond icon.
    /// </summary>
    void SetPriceTypeImage()
    {
        if (Global.GetItemReady((int)GetItemType()) > 0)
        {
            imgPriceType.spriteName = "item_free";
            freeItem = true;
        }
        else
        {
             if(ManagerData.Instance.GetItemPriceType(GetItemType()) == 0)
                 imgPriceType.spriteName = "item_cherry";
             else
                 imgPriceType.spriteName = "item_diamond";
            freeItem = false;
        }

        imgPriceType.MakePixelPerfect();
    }
    
    /// <summary>
    /// The background depends on price type and level: a cherry-priced slot at count 2 loads
    /// "UI/itemReady_2", and other currencies load "UI/itemslotB_2".
    /// </summary>
    void SetItemBG()
    {
        if(GetItemType() == TypeItem.eLock)
        {
            imgItemBG.mainTexture = Resources.Load("UI/itemReady_lock") as Texture;
        }
        else if(ManagerData.Instance.GetItemPriceType(GetItemType()) == 0)
        {
            imgItemBG.mainTexture = Resources.Load("UI/itemReady_" + count) as Texture;
        } 
        else
        {
            imgItemBG.mainTexture = Resources.Load("UI/itemslotB_" + count) as Texture;
        }        
    }

    int GetItemPrice()
    {
        return ManagerData.Instance.GetItemPrice(GetItemType());
    }
                    
    /// <summary>
    /// With stock, a selected slot (count above 0) shows one less than owned, so 3 owned and
    /// selected shows 2. Without stock the price is shown. The bracketed hex is an NGUI color tag.
    /// </summary>
    void SetPrice()
    {
        if (Global.GetItemReady((int)GetItemType()) > 0)
        {
            if (count == 0)
            {
                textPrice.text = "[ffd703]" + (Global.GetItemReady((int)GetItemType())).ToString();
            }
            else 
            {
                textPrice.text = "[ffd703]" + (Global.GetItemReady((int)GetItemType()) - 1).ToString();
            }
        }
        else
        {
            textPrice.text = "[ffd703]" + GetItemPrice().ToString();
        }
    }
                    
    public bool IsDoubleItem()
    {
        if( maxCount == 2 )
        {
            return true;
        }
        else
        {
            return false;
        }
    }
                    
    void SetSelectType()
    {
        if (GetItemType() != TypeItem.eLock)
        {
             if(ManagerData.Instance.GetItemPriceType(GetItemType()) == 0)
                selectType = SelectType.eToggle;
            else
                selectType = SelectType.eRadio;
        }
        else{
            selectType = SelectType.eNone;
        }
    }
                    
    void InitItem()
    {
        count = 0;
        Refresh();
    }
                    
    /// <summary>
    /// Resets and redraws every other radio slot in listGameReadyItem, which leaves at most this
    /// one radio item selected. Toggle slots are untouched.
    /// </summary>
    void UnSelectOtherRadioItem()
    {
        foreach(GameReadyitem readyItem in listGameReadyItem)
        {
            if (readyItem.index != index && readyItem.selectType == SelectType.eRadio)
            {
                readyItem.count = 0;
                readyItem.Refresh();
            }
        }
    }

    /// <summary>
    /// The double sign appears only on a two-level item at level one. Count items get turn or time
    /// art, score bonus gets its own sprite, and other types keep whatever sprite the sign already
    /// had.
    /// </summary>
    void SetSignDoubleItem()
    {
        if( GetItemType() != TypeItem.eLock )
        {
            if( maxCount == 2 && count == 1 )
            {
                imgSignDoubleItem.gameObject.SetActive(true);
                if(GetItemType() == TypeItem.eCount )
                {
                    if(WindowReady._failType == GameFailType.eTurn)
                    {
                        imgSignDoubleItem.spriteName = "itemdouble1";
                    }
                    else
                    {
                        imgSignDoubleItem.spriteName = "itemdouble2";
                    }
                }
                else if(GetItemType() == TypeItem.eScoreBonus)
                {
                    imgSignDoubleItem.spriteName = "itemdouble3";
                }
                
                imgSignDoubleItem.MakePixelPerfect();
            }
            else
            {	
                imgSignDoubleItem.gameObject.SetActive(false);
            }
        }
        else
        {
            imgSignDoubleItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The sale sign shows when the CDN sale flag is positive, the slot is unlocked, and the
    /// current price is below Global's base price for that type, e.g. a price of 80 against a base
    /// of 100.
    /// </summary>
    void SetSaleImage()
    {
        if(ManagerCdn.instanse._cdnData.readyItemData.isSale > 0 && GetItemType() != TypeItem.eLock)
        {
            if(imgSignSale != null)
            {
                if(GetItemPrice() < Global._instanse.readyItemPrice[(int)GetItemType()])
                {
                    if(imgSignSale != null)
                        imgSignSale.gameObject.SetActive(true);
                }
                else
                {
                    if(imgSignSale != null)
                        imgSignSale.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if(imgSignSale != null)
                imgSignSale.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Pulses the double sign by squashing it. The offset swings by up to ±0.05, so the x scale
    /// runs 0.95 to 1.05 while y moves the opposite way, about 0.79 s per cycle (2π / 8).
    /// </summary>
    void Update()
    {
        if(imgSignDoubleItem.gameObject.activeSelf)
        {
            float width = Mathf.Sin(Time.time * 8f) * 0.05f;
            imgSignDoubleItem.cachedTransform.localScale = new Vector3(1f + width, 1f - width, 1f);
        }
    }
}

/*
 * One slot on the ready screen for a pre-game item. Start sets the slot up from its _type: locked
 * slots show a lock background and lose their collider. Other slots get a sprite and a price from
 * CDN data, in cherries (_costN) for indices 0 to 2 and in jewels (_costJ) for 3 and up, or a free
 * count when Global.GetItemReady reports stock. Selecting toggles the per-index flag in _useItem
 * and updates the info text. SelectReflesh then settles payment, using free stock first, then
 * deducting currency and recording it in the WindowReady totals, or refunding it; Reflesh redraws
 * the slot afterwards.
 */
using UnityEngine;

public class ReadyItem : MonoBehaviour {
	
	public TypeItem _type = TypeItem.eLock;

	public UITexture _itemBg;
	public UISprite _item;
	public UISprite _check;
	public UILabel _cost;
	public UISprite _costType;
	public UISprite _spriteSignSale;

	/// <summary>
	/// Cached in Awake and kept out of serialization, so the inspector never stores it.
	/// </summary>
	[System.NonSerialized]
	public Transform _transform;

	/// <summary>
	/// Selects the entry in the shared flag arrays and in Global.GetItemReady; indices below 3 pay
	/// cherries, and 3 and above pay jewels.
	/// </summary>
	public int _index;
	public int _costN;
	/// <summary>
	/// Cherries currently charged for this slot, zero when none; this amount is refunded on
	/// deselect or failed payment.
	/// </summary>
	public int _costNUsed = 0;
	public int _costJ;
	/// <summary>
	/// Jewels currently charged for this slot; only one of the two used amounts can be nonzero,
	/// because a fixed index allows only one currency branch.
	/// </summary>
	public int _costJUsed = 0;

	/// <summary>
	/// Indexed by _index: selected, paid with free stock, and paid with currency.
	/// </summary>
	bool[] _useItem;
	bool[] _useItemFree;
	bool[] _useItemCoin;

	/// <summary>
	/// The CDN price for this item type, compared with Global's readyItemPrice to decide the sale
	/// sign.
	/// </summary>
	int tempCoin;

	void Awake()
	{
		_transform = transform;
	}
	
	void Start()
	{
		// 索引大于2时删除check
		if(_index > 2 && _check != null)
		{
			Destroy(_check.gameObject);
		}

		GetComponent<PokoButton>().effectColor = false;

		if(_type == TypeItem.eLock) // 道具没开时
		{
			_itemBg.mainTexture = Resources.Load("UI/itemReady_lock") as Texture;
			_cost.gameObject.SetActive(false);
			_costType.gameObject.SetActive(false);
			_item.gameObject.SetActive(false);
			_check.gameObject.SetActive(false);
			
			// With the collider off, a locked slot receives no clicks at all.
			GetComponent<Collider>().enabled = false;

			if(_spriteSignSale != null)
				Destroy(_spriteSignSale.gameObject);
		}
		else
		{
			_item.gameObject.SetActive(true);
			// 显示道具图
			if(_type == TypeItem.eOldCountAdd)// 道具1
			{
				// Item 1's sprite follows the fail type: a count-limited stage shows turn-plus,
				// and any other shows time-plus.
				if(WindowReady._failType == GameFailType.eCount)
					_item.spriteName = "itemTurnPlus";
				else
					_item.spriteName = "itemTimePlus";

				_costN = ManagerCdn.instanse._cdnData.ri1;
				tempCoin = ManagerCdn.instanse._cdnData.ri1;
			}
			else if(_type == TypeItem.eScoreBonus)// 道具2
			{
				_item.spriteName = "itemscoreplus";
				_costN = ManagerCdn.instanse._cdnData.ri2;
				tempCoin = ManagerCdn.instanse._cdnData.ri2;
			}
			else if(_type == TypeItem.eLineBomb)// 道具3
			{
				_item.spriteName = "itemLine";
				// Jewel-priced items swap the cost icon to the diamond sprite; cherry items keep
				// the icon from the prefab.
				_costType.spriteName = "item_diamond";
				_costJ = ManagerCdn.instanse._cdnData.ri4;
				tempCoin = ManagerCdn.instanse._cdnData.ri4;
			}
			else if(_type == TypeItem.eBomb)// 道具4
			{
				_item.spriteName = "itemBomb";
				_costType.spriteName = "item_diamond";
				_costJ = ManagerCdn.instanse._cdnData.ri5;
				tempCoin = ManagerCdn.instanse._cdnData.ri5;
			}
			else if(_type == TypeItem.eRainbow)// 道具5
			{
				_item.spriteName = "itemRainbow";
				_costType.spriteName = "item_diamond";
				_costJ = ManagerCdn.instanse._cdnData.ri6;
				tempCoin = ManagerCdn.instanse._cdnData.ri6;
			}
			else if(_type == TypeItem.eRandItem)// 道具随机 0
			{
				_item.spriteName = "itemRand";
				_costN = ManagerCdn.instanse._cdnData.ri3;
				tempCoin = ManagerCdn.instanse._cdnData.ri3;
			}
			
			// While free stock exists, the cost label shows the free count instead of a price.
			if(Global.GetItemReady(_index) > 0)
			{
				_costType.spriteName = "item_free";
				_costType.MakePixelPerfect();
				_cost.text = Global.GetItemReady(_index).ToString();
			}
			else
			{
				if(_type == TypeItem.eRandItem)
				{
					_cost.text = ManagerCdn.instanse._cdnData.ri3.ToString(); // 随机道具是常量
				}
				else
				{
					if(_index < 3)
						_cost.text = _costN.ToString();
					else
						_cost.text = _costJ.ToString();
				}
			}
			
			_item.MakePixelPerfect();

			// Applies any selection already flagged for this index, then redraws through Reflesh.
			SelectReflesh();
			
			RefleshSaleSign();
		}
	}

	void Reflesh()
	{
		// Cherry slots use the check mark and the itemReady backgrounds; jewel slots use itemslotB
		// backgrounds and have no check.
		if(_index < 3 && _type != TypeItem.eLock)
		{
			// 如果是选择
			if(_useItem[_index])
			{
				_item.color = Color.white;
				_check.spriteName = "itemCheck_on";
				_itemBg.mainTexture = Resources.Load("UI/itemReady_on") as Texture; 
				_cost.gameObject.SetActive(true);
				_costType.gameObject.SetActive(true);
			}
			else // 如果没选择
			{
				// An unselected item is dimmed to 0.8 alpha.
				_item.color = new Color(1f,1f,1f, 0.8f);
				_check.spriteName = "itemCheck_off_B";
				_itemBg.mainTexture = Resources.Load("UI/itemReady_off_B") as Texture; 
				_cost.gameObject.SetActive(true);
				_costType.gameObject.SetActive(true);
				
				// When the slot is deselected, the label goes back to the free count if stock
				// remains.
				if(Global.GetItemReady(_index) > 0)
				{
					_costType.spriteName = "item_free";
					_costType.MakePixelPerfect();
					_cost.text = Global.GetItemReady(_index).ToString();
				}
			}
		}
		else if(_index >= 3 && _type != TypeItem.eLock)
		{
			// 如果是选择
			if(_useItem[_index])
			{
				_item.color = Color.white;
				_itemBg.mainTexture = Resources.Load("UI/itemslotB_on") as Texture;
				_cost.gameObject.SetActive(true);
				_costType.gameObject.SetActive(true);
			}
			else // 如果没选择
			{
				_item.color = new Color(1f,1f,1f, 0.8f);
				_itemBg.mainTexture = Resources.Load("UI/itemslotB_off") as Texture; 
				_cost.gameObject.SetActive(true);
				_costType.gameObject.SetActive(true);
				
				if(Global.GetItemReady(_index) > 0)
				{
					_costType.spriteName = "item_free";
					_costType.MakePixelPerfect();
					_cost.text = Global.GetItemReady(_index).ToString();
				}
			}
			// Only the jewel slot background is resized pixel-perfect after the swap.
			_itemBg.MakePixelPerfect();
		}
	}
	
	public void SelectReflesh()
	{
		// 如果有激活的道具
		if(_useItem[_index])
		{
			// 免费道具 然后用
			if(Global.GetItemReady(_index) > 0)
			{
				// Free stock is spent first; the label shows what will remain, so 3 free shows
				// "2".
				_useItemFree[_index] = true;
				_cost.text = (Global.GetItemReady(_index)-1).ToString();
			}
			else if(Global._cherry >= _costN && _index <= 2)
			{
				_useItemCoin[_index] = true;
				Global._cherry -= _costN;
				_costNUsed = _costN;
				if(WindowReady.instance != null)
					WindowReady._usedAllCoin += _costNUsed;
			}
			else if(Global._jewel >= _costJ && _index > 2)
			{
				_useItemCoin[_index] = true;
				Global._jewel -= _costJ;
				_costJUsed = _costJ;
				if(WindowReady.instance != null)
					WindowReady._usedAllJewel += _costJUsed;
			}
			else // 如果没钱清空掉
			{
				// When the player cannot pay, all three flags are cleared and any earlier charge
				// is returned to the balance and the window total.
				_useItem[_index] = false;
				_useItemCoin[_index] = false;
				_useItemFree[_index] = false;
				
				if(_costNUsed > 0)
				{
					Global._cherry += _costNUsed;
					if(WindowReady.instance != null)
						WindowReady._usedAllCoin -= _costNUsed;
					_costNUsed = 0;
				}
				else if(_costJUsed > 0)
				{
					Global._jewel += _costJUsed;
					if(WindowReady.instance != null)
						WindowReady._usedAllJewel -= _costJUsed;
					_costJUsed = 0;
				}
			}
		}
		else // 如果该道具是没被选择的
		{
			// On deselect, the flags are cleared and the recorded charge is refunded; a slot that
			// was never charged changes nothing.
			_useItemCoin[_index] = false;
			_useItemFree[_index] = false;

			if(_costNUsed > 0)
			{
				Global._cherry += _costNUsed;
				if(WindowReady.instance != null)
					WindowReady._usedAllCoin -= _costNUsed;
				_costNUsed = 0;
			}
			else if(_costJUsed > 0) 
			{
				Global._jewel += _costJUsed;
				if(WindowReady.instance != null)
					WindowReady._usedAllJewel -= _costJUsed;
				_costJUsed = 0;
			}
		}

		Reflesh();
	}

	public void Select()
	{
		// 如果是樱桃道具，然后金额又不足，则返回
		if(_index < 3)
		{
			// An already selected slot can always be toggled off, even when funds are short.
			if(Global.GetItemReady(_index) == 0 && Global._cherry < _costN && !_useItem[_index])
			{
				return;
			}
		}
		else
		{
			if(Global.GetItemReady(_index) == 0 && Global._jewel < _costJ && !_useItem[_index])
			{

				return;
			}
		}

		// 道具没开的
		if(_type == TypeItem.eLock)
			return;
		
		// The toggle comes only after the affordability and lock checks have passed.
		_useItem[_index] = !_useItem[_index];

		if(_useItem[_index])
		{
			if(WindowReady.instance != null)
			{
				if(_type == TypeItem.eOldCountAdd)
				{
					// The info text for item 1 follows the window's fail type, timer or count.
					if(WindowReady.instance.GetFailType() == GameFailType.eTimer)
						WindowReady.instance._info.text = Global._instanse.GetString(EString.item_Time);
					else
						WindowReady.instance._info.text = Global._instanse.GetString(EString.item_Count);
				}
				else if(_type == TypeItem.eScoreBonus)
				{
					WindowReady.instance._info.text = Global._instanse.GetString(EString.item_ScoreBonus);
				}
				else if(_type == TypeItem.eLineBomb)
				{
					WindowReady.instance._info.text = Global._instanse.GetString(EString.item_LineBomb);
				}
				else if(_type == TypeItem.eBomb)
				{
					WindowReady.instance._info.text = Global._instanse.GetString(EString.item_Bomb);
				}
				else if(_type == TypeItem.eRainbow)
				{
					WindowReady.instance._info.text = Global._instanse.GetString(EString.item_Rainbow);
				}
				else if(_type == TypeItem.eRandItem)
				{
					WindowReady.instance._info.text = Global._instanse.GetString(EString.item_RandItem);
				}
			}
		}
		else
		{
			if(WindowReady.instance != null)
				WindowReady.instance._info.text = Global._instanse.GetString(EString.item_Select);
		}
		if(MenuTutorial.instanse != null)
			MenuTutorial.instanse.BtnOk();

		// 重新绘制图片
		SelectReflesh();
	}

	/// <summary>
	/// Time of the last accepted click.
	/// </summary>
	float clickTime;

	// 回调
	void BtnSelect()
	{
		// Clicks closer than 0.7 s are ignored: a click at 10.0 is accepted, one at 10.5 is
		// dropped and one at 10.8 is accepted.
		if(Time.time - clickTime < 0.7f)
			return;

		clickTime = Time.time;
		if(_index < 3)
		{
			if(Global.GetItemReady(_index) == 0 && Global._cherry < _costN && !_useItem[_index])
			{
				// Only one message window opens at a time; further clicks while it is open do
				// nothing.
				if(WindowMessage.instance != null)
				    return;
				
				WindowMessage window = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
				window._textureName = "Cherry";
				window._message = Global._instanse.GetString(EString.eMessageBox__EmptyCherry);
				// Names OnCherryShop on this object as the handler for the Yes answer.
				window.receiveObj = gameObject;
				window.functionYes = "OnCherryShop";
				
				return;
			}
		}
		else
		{
			if(Global.GetItemReady(_index) == 0 && Global._jewel < _costJ && !_useItem[_index])
			{
				if(WindowMessage.instance != null)
				    return;
				WindowMessage window = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
				window._textureName = "Gem";
				window._message = Global._instanse.GetString(EString.eMessageBox__EmptyJewel);
				window.receiveObj = gameObject;
				// Names OnDiamondShop on this object as the handler for the Yes answer.
				window.functionYes = "OnDiamondShop";
				
				return;
			}
		}

		// From here the flow matches Select, once the prompt case has returned.
		_useItem[_index] = !_useItem[_index];

		if(_useItem[_index])
		{
			if(WindowReady.instance != null)
			{
				if(_type == TypeItem.eOldCountAdd)
				{
					if(WindowReady.instance.GetFailType() == GameFailType.eTimer)
						WindowReady.instance._info.text = Global._instanse.GetString(EString.item_Time);
					else
						WindowReady.instance._info.text = Global._instanse.GetString(EString.item_Count);
				}
				else if(_type == TypeItem.eScoreBonus)
				{
					WindowReady.instance._info.text = Global._instanse.GetString(EString.item_ScoreBonus);
				}
				else if(_type == TypeItem.eLineBomb)
				{
					WindowReady.instance._info.text = Global._instanse.GetString(EString.item_LineBomb);
				}
				else if(_type == TypeItem.eBomb)
				{
					WindowReady.instance._info.text = Global._instanse.GetString(EString.item_Bomb);
				}
				else if(_type == TypeItem.eRainbow)
				{
					WindowReady.instance._info.text = Global._instanse.GetString(EString.item_Rainbow);
				}
				else if(_type == TypeItem.eRandItem)
				{
					WindowReady.instance._info.text = Global._instanse.GetString(EString.item_RandItem);
				}
			}
		}
		else
		{
			if(WindowReady.instance != null)
				WindowReady.instance._info.text = Global._instanse.GetString(EString.item_Select);
		}
		if(MenuTutorial.instanse != null)
			MenuTutorial.instanse.BtnOk();

		// 重新绘制图片
		SelectReflesh();
	}
	
	void OnCherryShop()
	{
		// The shop opens only when it is not already open and the game is online.
		if(WindowCherryShop.instance == null && Global._online)
			ManagerMenu.instance.OpenWindow("WindowCherryShop", true, false, null);
	}
	
	void OnDiamondShop()
	{
		if(WindowGemShop.instance == null && Global._online)
			ManagerMenu.instance.OpenWindow("WindowGemShop", true, false, null);
	}

	/// <summary>
	/// riE 0 hides the sign. riE 1 shows it only when the CDN price is below the reference price
	/// for this index, so 150 against 200 shows it. Any other value leaves the sign as it is.
	/// </summary>
	public void RefleshSaleSign()
	{
		if(ManagerCdn.instanse._cdnData.riE == 0)
		{
			if(_spriteSignSale != null)
				_spriteSignSale.gameObject.SetActive(false);
		}
		else if(ManagerCdn.instanse._cdnData.riE == 1)
		{
			if(_spriteSignSale != null)
			{
				_spriteSignSale.gameObject.SetActive(true);
				
				// Sale signs on jewel item types are moved 1 unit left and 2 down.
				if(_type >= TypeItem.eLineBomb && _type <= TypeItem.eRainbow)
				{
					_spriteSignSale.transform.localPosition += Vector3.left * 1f + Vector3.down * 2;
				}

				bool isSale = false;
				if(_index > 2)
				{
					if(tempCoin < Global._instanse.readyItemPrice[_index])
						isSale = true;
				}
				else
				{
					if(tempCoin < Global._instanse.readyItemPrice[_index])
						isSale = true;
				}
				
				if(isSale)
				{
					_spriteSignSale.gameObject.SetActive(true);
					if(_type >= TypeItem.eLineBomb && _type <= TypeItem.eRainbow)
					{
						_spriteSignSale.transform.localPosition += Vector3.left * 1f + Vector3.down * 2;
					}
				}
				else
				{
					_spriteSignSale.gameObject.SetActive(false);
				}
			}
		}
	}
}

/*
 * Drives one in-game item button. Reflesh chooses a paid look, priced in gems from ManagerCdn
 * data, or a free look, priced by the stored count from Global.GetItemGame. It then sets the icon
 * and the pulsing sale badge. BtnUse runs a chain of game-state guards. If the item is paid and
 * unaffordable it opens a gem shortage message; otherwise it spawns the UseItem prefab and hands
 * it this button. Start collects every widget under the button so both inactivation methods can
 * dim them together.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameItem : MonoBehaviour
{
	private const string LOCK_ITEM_BG_SPRITE_NAME = "stage_itemlock";
	private const string ITEM_bG_SPRITE_NAME = "stage_itemblank";
	private const string HAMMER_ITEM_SPRITE_NAME = "itemHammer";
	private const string CHANGE_ITEM_SPRITE_NAME = "itemTongs";
	private const string RAINBOW_ITEM_SPRITE_NAME = "itemMagicstick";
	private const string RELOCATION_ITEM_SPRITE_NAME = "itemRelocation";
	private const string RESURRECTION_BATTLEITEM_SPRITE_NAME = "itemRecall";
	private const string RAINBOW_BATTLEITEM_SPRITE_NAME = "itemMagicstickA";
	private const string FREE_ITEM_BG_SPRITE_NAME = "item_free";
	private const string GEM_ITEM_BG_SPRITE_NAME = "item_diamond";
	[System.NonSerialized]
	public Transform _transform;
	
	public UISprite _spriteBg;
	public UISprite _spriteBody;
	public UISprite _spriteCountBg;
	public UILabel _textCount;
	
	public bool _useItem;
	public bool _freeItem;	
	
	public UITexture _textureSale;      //할인중?
	
	public TypeGameItem _type = TypeGameItem.HAMMER;
	/// <summary>
	/// In paid mode this holds the gem cost; in free mode it holds the remaining free count. The
	/// default 10 stays until Reflesh runs with ManagerCdn present.
	/// </summary>
	[System.NonSerialized]
	public int _price = 10;
	
	private float _clickTime;
	
	private readonly Vector3 COUNT_IMG_SCALE = new Vector3(0.9f,0.9f,1.0f);
	private readonly Vector3 COUNT_IMG_POSITION = new Vector3(31.6f,-26.9f,0.0f);
	private readonly Vector3 COUNT_TEXT_SCALE = new Vector3(0.9f,0.9f,1.0f);
	private readonly Vector3 COUNT_TEXT_POSITION = new Vector3(32.0f,-36.8f,0.0f);
	private List<UIWidget> _listWidget = new List<UIWidget>();
	void Awake(){_transform = transform;}
	
	void Start()
	{
		_clickTime = Time.time;
		MakeWidgetList(gameObject);
		GetComponent<PokoButton>().effectColor = false;
	}
	
	/// <summary>
	/// Walks in_obj and all its descendants depth-first, adding each UIWidget it finds. Each call
	/// appends to the list, so a second call adds duplicates, and later dimming would hit those
	/// widgets twice.
	/// </summary>
	public void MakeWidgetList(GameObject in_obj)
	{
		UIWidget temp_widget = in_obj.GetComponent<UIWidget>();
		if(temp_widget != null)_listWidget.Add(temp_widget);
		for(int i = 0; i<in_obj.transform.childCount; i++)
			MakeWidgetList(in_obj.transform.GetChild(i).gameObject);
	}
	
	/// <summary>
	/// Maps the type to its CDN gem price. The four basic items and BATTLE_RESURRECTION read gt1 to
	/// gt5, and BATTLE_RAINBOW reads the first userGameItemList entry. Any other type, such as
	/// eLock or _NULL, costs 0.
	/// </summary>
	private int GetItemPrice(TypeGameItem inType)
	{
		if(inType == TypeGameItem.HAMMER) return ManagerCdn.instanse._cdnData.gt2;
		else if(inType == TypeGameItem.RELOCATION) return ManagerCdn.instanse._cdnData.gt1;
		else if(inType == TypeGameItem.CHANGE) return ManagerCdn.instanse._cdnData.gt4;
		else if(inType == TypeGameItem.RAINBOW) return ManagerCdn.instanse._cdnData.gt3;
		else if(inType == TypeGameItem.BATTLE_RESURRECTION) return ManagerCdn.instanse._cdnData.gt5;
		else if (inType == TypeGameItem.BATTLE_RAINBOW)
			return ManagerCdn.instanse._cdnData.userGameItemList [0].gemPrice;
		else return 0;
	}
	
	public void Reflesh()
	{
		// Without ManagerCdn, the free/paid choice and the sale badge are skipped, so _price and
		// the count background keep their earlier values.
		if(ManagerCdn.instanse!=null)
		{
			if(_type == TypeGameItem.HAMMER)
			{
				// Any positive stored count switches the button to free mode, where the label
				// shows that count instead of a price.
				if(Global.GetItemGame((int)_type-1)>0) SetFreeItemUI();
				else SetDefaultItemUI();
				
				// The sale badge shows when Global's stored price is above the CDN price and giE
				// is positive. Each type reads the index one below its gtN field; for example,
				// HAMMER compares index 1 with gt2.
				if(Global._instanse.gameItemPrice[1] > ManagerCdn.instanse._cdnData.gt2 && ManagerCdn.instanse._cdnData.giE > 0)
				{
					_textureSale.enabled = true;
				}
				else
				{
					_textureSale.enabled = false;
				}
			}
			
			else if(_type == TypeGameItem.RELOCATION)
			{
				if(Global.GetItemGame((int)_type-1)>0) SetFreeItemUI();
				else SetDefaultItemUI();
				
				if(Global._instanse.gameItemPrice[0] > ManagerCdn.instanse._cdnData.gt1 && ManagerCdn.instanse._cdnData.giE > 0)
				{
					_textureSale.enabled = true;
				}
				else
				{
					_textureSale.enabled = false;
				}
			}
			else if(_type == TypeGameItem.CHANGE)
			{
				if(Global.GetItemGame((int)_type-1)>0) SetFreeItemUI();
				else SetDefaultItemUI();
				
				if(Global._instanse.gameItemPrice[3] > ManagerCdn.instanse._cdnData.gt4 && ManagerCdn.instanse._cdnData.giE > 0)
				{
					_textureSale.enabled = true;
				}
				else
				{
					_textureSale.enabled = false;
				}
			}
			else if(_type == TypeGameItem.RAINBOW)
			{
				if(Global.GetItemGame((int)_type-1)>0) SetFreeItemUI();
				else SetDefaultItemUI();
				
				if(Global._instanse.gameItemPrice[2] > ManagerCdn.instanse._cdnData.gt3 && ManagerCdn.instanse._cdnData.giE > 0)
				{
					_textureSale.enabled = true;
				}
				else
				{
					_textureSale.enabled = false;
				}
			}

			else if(_type == TypeGameItem.BATTLE_RESURRECTION)
			{
				if(Global.GetItemGame((int)_type-1)>0) SetFreeItemUI();
				else SetDefaultItemUI();
				
				if(Global._instanse.gameItemPrice[4] > ManagerCdn.instanse._cdnData.gt5 && ManagerCdn.instanse._cdnData.giE > 0)
				{
					_textureSale.enabled = true;
				}
				else
				{
					_textureSale.enabled = false;
				}
			}
			else if (_type == TypeGameItem.BATTLE_RAINBOW)
			{
				if(Global.GetItemGame (_type) > 0) SetFreeItemUI ();
				else SetDefaultItemUI();
				
				if(ManagerCdn.instanse._cdnData.userGameItemList[0].isItemSale > 0)
				{
					_textureSale.enabled = true;
				}
				else
				{
					_textureSale.enabled = false;
				}
			}
		}
		
		// Locked or empty slots show a placeholder sprite and hide the count and sale badge. Their
		// collider is disabled, so the button cannot be pressed.
		if(_type == TypeGameItem.eLock || _type == TypeGameItem._NULL)
		{
			_spriteBody.spriteName = _type == TypeGameItem.eLock ? LOCK_ITEM_BG_SPRITE_NAME : ITEM_bG_SPRITE_NAME;
			_spriteBody.MakePixelPerfect();
			_spriteBody.cachedTransform.localPosition = new Vector3(-3.0f,1.0f,0);
			
			_spriteCountBg.enabled = false;
			_textCount.enabled = false;
			
			GetComponent<Collider>().enabled = false;
			
			_textureSale.enabled = false;
		}
		
		else
		{
			_spriteCountBg.enabled = true;
			_spriteBody.enabled = true;
			_textCount.enabled = true;
			
			GetComponent<Collider>().enabled = true;
		
			if(ManagerCdn.instanse!=null)
			{
				_textCount.text = _price.ToString();
			}
			
			if(_type == TypeGameItem.HAMMER)
			{
				_spriteBody.spriteName = HAMMER_ITEM_SPRITE_NAME;
			}
			
			else if(_type == TypeGameItem.CHANGE)
			{
				_spriteBody.spriteName = CHANGE_ITEM_SPRITE_NAME;
			}
			
			else if(_type == TypeGameItem.RAINBOW)
			{
				_spriteBody.spriteName = RAINBOW_ITEM_SPRITE_NAME;
			}
			
			else if(_type == TypeGameItem.RELOCATION)
			{
				_spriteBody.spriteName = RELOCATION_ITEM_SPRITE_NAME;
			}

			else if(_type == TypeGameItem.BATTLE_RESURRECTION)
			{
				_spriteBody.spriteName = RESURRECTION_BATTLEITEM_SPRITE_NAME;
			}
			else if (_type == TypeGameItem.BATTLE_RAINBOW)
			{
				_spriteBody.spriteName = RAINBOW_BATTLEITEM_SPRITE_NAME;
			}

			_spriteBody.MakePixelPerfect();
			
			if(_type == TypeGameItem.RAINBOW || _type == TypeGameItem.HAMMER || _type == TypeGameItem.BATTLE_RAINBOW)
				_spriteBody.cachedTransform.localScale *= 0.85f;
		}
	}
	
	public bool IsFreeItem()
	{
		if(_freeItem)
			return true;

		return false;
	}
	
	private void BtnUse()
	{
		// Each early return leaves the item unused. Battle events must be finished and the click
		// debounce must allow the press. A timer stage needs at least 3 left, and no flying item
		// may be active outside input state. In battle mode the board must also be in input state,
		// with no tutorial and no stones on any battle block.
		if(!ManagerBlock._endBattleEvent)return;
		
		if(!Global.CanClickButton())
		{
			return;
		}
		
		Global.InitClickTime();
		
		if(ManagerBlock._failType==GameFailType.eTimer && Global._limitTime.Value < 3) return;
		if(FlyGameItem._liveCount>0 && ManagerBlock.instanse.subState!=SubState.eInput)return;
		
		if(ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE))
		{
			if(ManagerBlock.instanse.subState!=SubState.eInput)return;
			if(StageTutorial.instanse!=null)return;
			if(ManagerBattle.instance!=null)
			{
				for(int i=0;i<ManagerBattle.instance._blockList.Count;i++)
				{
					if(ManagerBattle.instance._blockList[i].list_Stone.Count>0)return;
				}
			}
		}
		if(ManagerGame.instanse.isStageClear) return;

		if(!ManagerBlock.instanse.CheckState())return;
		
		// Only paid mode checks the gem balance, because SetDefaultItemUI is what sets the gem
		// background sprite. Free items skip straight to use.
		if (Global._jewel < _price && _spriteCountBg.spriteName == GEM_ITEM_BG_SPRITE_NAME)
		{
			WindowMessage window = ManagerMenu.instance.OpenWindow("WindowMessage",false,false).GetComponent<WindowMessage>();
			window._textureName = "Gem";
			window._message = Global._instanse.GetString(EString.eMessageBox__EmptyJewel);
			
			// The Yes button is wired only when online; the window then calls BtnOpenDiamondshop
			// on this object by name.
			if(Global._online)
			{
				window.receiveObj = gameObject;
				window.functionYes = "BtnOpenDiamondshop";
			}
			
			return;
		}
		
		if(ManagerBlock.instanse.CheckState())
		{
			// The new ManagerUseItem is parented under the lower UI root at unit scale and origin
			// and put on the WORLD layer. It gets the type and this button before CreateItem runs.
			GameObject temp_use_Item = Resources.Load("Prefab/UseItem") as GameObject;
			ManagerUseItem create_item = (GameObject.Instantiate(temp_use_Item) as GameObject).GetComponent<ManagerUseItem>();
			
			create_item.gameObject.transform.parent = ManagerGameUI.instanse._downUIroot.transform;
			create_item.gameObject.transform.localScale = Vector3.one;
			create_item.gameObject.transform.localPosition = Vector3.zero;
			
			NGUITools.SetLayer(create_item.gameObject,LayerMask.NameToLayer("WORLD"));
			NGUITools.MarkParentAsChanged(create_item.gameObject);
			
			create_item._useItemType = _type;
			create_item._useItemButton = this;
			create_item.CreateItem();
		}
	}
	
	private void BtnOpenDiamondshop()
	{
		// Opens the gem shop only if it is not already open, then hides the clover and cherry shop
		// buttons either way.
		if (WindowGemShop.instance == null)
			ManagerMenu.instance.OpenWindow("WindowGemShop", true, false);
		ManagerMenu.instance._btnCloverShop.gameObject.SetActiveRecursively(false);
		ManagerMenu.instance._btnCherryShop.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Multiplying by (0.5, 0.5, 0.5, 1) halves RGB and keeps alpha, so white becomes mid-grey, and
	/// each further call halves it again. In free mode the shown count also drops by one, e.g. 3
	/// becomes 2.
	/// </summary>
	public void InactivationButton()
	{
		foreach(UIWidget widget in _listWidget)
		{
			widget.color = widget.color * new Color( 0.5f,0.5f,0.5f,1.0f);
		}
		GetComponent<Collider>().enabled = false;

		if(_freeItem)
		{
			_price--;
			_textCount.text = _price.ToString();
		}
	}
	
	public void Inactivation()
	{
		foreach(UIWidget widget in _listWidget)
		{
			widget.color = widget.color * new Color( 0.5f,0.5f,0.5f,1.0f);
		}
		GetComponent<Collider>().enabled = false;
	}
	
	void Update()
	{
		if(_textureSale.enabled)
		{
			// temp_scale runs from 0 to 0.12, so at its peak the badge is 1.072 wide and 0.88
			// tall. It pulses about once every 1.05 seconds of Time.time.
			float temp_scale = Mathf.Abs(Mathf.Sin(Time.time*3))*0.12f;
			_textureSale.cachedTransform.localScale = new Vector3( 1+temp_scale*0.6f, 1-temp_scale, 1.0f);
		}
	}
	
	private void SetDefaultItemUI()
	{
		_price = GetItemPrice(_type);
		_spriteCountBg.spriteName = GEM_ITEM_BG_SPRITE_NAME;
		_spriteCountBg.MakePixelPerfect();
		_freeItem = false;
	}
	
	/// <summary>
	/// Free mode sets _price to the stored count for this type and switches the count background to
	/// the free sprite.
	/// </summary>
	private void SetFreeItemUI()
	{
		_price = Global.GetItemGame(_type);
		_spriteCountBg.spriteName = FREE_ITEM_BG_SPRITE_NAME;
		_spriteCountBg.MakePixelPerfect();
		_freeItem = true;
	}
}

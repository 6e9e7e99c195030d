/*
 * Offers the player one randomly chosen bonus block item (line bomb, bomb or rainbow) for jewels
 * during a stage. Awake rolls the item, and Start fills in the price, button labels and localized
 * textures for it. BtnBuyItem either sends a purchase command or, when jewels fall short, opens a
 * message that can lead on to the gem shop. The server reply arrives in CommandDelegate_Buy, which
 * places the item on the board, logs it and closes the window, either at once or after the money
 * log completes. The static instance points at the live window and is cleared when it is
 * destroyed.
 */
using System;
using UnityEngine;

public class WindowSpecialItem : WindowBase
{
	/// <summary>
	/// The numeric values go to the server as the item code in the purchase parameters; eNone is
	/// never rolled.
	/// </summary>
	public enum SpecialItemType
	{
		eNone      = 0,
		eLineBomb  = 1,
		eBomb      = 2,
		eRainbow   = 3
	};
	
	public static WindowSpecialItem instance;
	
	[NonSerializedAttribute]
	public Transform _transform;
	public PokoButton _btnBuyItem;
	public PokoButton _btnCancelItem;

	public UILabel _textBuyItem;
	public UILabel _textCancelItem;
	public UILabel _textPayCount;

	public UITexture _imgEventImage;
	public UITexture _imgTitleImage;
	public UITexture _imgSubTitleImage;
	
	private string					eventImagePath;
	private string					titleImagePath;
	private string					subTitleImagePath;
								
	private int						specialItemPrice;
	/// <summary>
	/// Fixed for the window's lifetime once Awake rolls it, and every later branch keys off it.
	/// </summary>
	private SpecialItemType			_selectItem;
	/// <summary>
	/// Time of the last accepted buy press, used for the one-second debounce.
	/// </summary>
	private float					btnTime;
	/// <summary>
	/// Set once a purchase request is sent so later presses are ignored; it is cleared again only
	/// when the player lacks jewels.
	/// </summary>
	private bool					useItem;
	
	private void OnDestroy ()
	{
		instance = null;
	}

	private void Awake ()
	{
		base.Awake();
		instance = this;
		_transform = transform;
		// The int overload of Random.Range excludes its upper bound, so this yields 1, 2 or 3 and
		// never eNone.
		_selectItem = (SpecialItemType)UnityEngine.Random.Range(1,4);
	}


	private void Start()
	{
		base.Start();
		string path = string.Empty;
		// Picks the texture folder for the language; the Japanese and default branches also resize
		// the button labels, while Korean keeps the sizes set on the prefab.
		if( Global.systemLanguage == CurrLang.eJapan )
		{
			path = "Text/Jp/";
			_textBuyItem.fontSize = 49;
			_textCancelItem.fontSize = 49;
		}
		else if( Global.systemLanguage == CurrLang.eKorean)
		{
			path = "Text/Kr/";
		}
		else
		{
			path = "Text/En/";
			_textBuyItem.fontSize = 60;
			_textCancelItem.fontSize = 60;
		}
		
		
		// The price comes from CDN data, one field per item type, and is both shown and kept for
		// the jewel check in BtnBuyItem.
		if( _selectItem == SpecialItemType.eBomb )
		{			
			_textPayCount.text = ManagerCdn.instanse._cdnData.sid.ToString();		
			specialItemPrice = ManagerCdn.instanse._cdnData.sid;
			
		}
		else if( _selectItem == SpecialItemType.eLineBomb )
		{
			_textPayCount.text = ManagerCdn.instanse._cdnData.sia.ToString();
			specialItemPrice = ManagerCdn.instanse._cdnData.sia;
		}
		else if( _selectItem == SpecialItemType.eRainbow )
		{
			_textPayCount.text = ManagerCdn.instanse._cdnData.sir.ToString();
			specialItemPrice = ManagerCdn.instanse._cdnData.sir;
		}

		if( Global.systemLanguage == CurrLang.eJapan )
		{
			subTitleImagePath = "Text/Jp/plusitem_title";
		}
		else
		{			
			subTitleImagePath = "Text/En/plusitem_title";
		}

		// These assignments override the sub-title path set just above, since _selectItem is
		// always one of the three rolled types.
		if( _selectItem == SpecialItemType.eBomb )
		{
			eventImagePath = "UI/plusitem_3bomb";
			subTitleImagePath = path + "plus3bombtext";
		}
		else if( _selectItem == SpecialItemType.eLineBomb )
		{
			eventImagePath = "UI/plusitem_arrow";
			subTitleImagePath = path + "plusarrowtext";
		}
		else if( _selectItem == SpecialItemType.eRainbow )
		{
			eventImagePath = "UI/plusitem_rainbow";
			subTitleImagePath =  path + "plusrainbowtext";
		}
		
		_textBuyItem.text = Global._instanse.GetString(EString.Btn_Buy);
		_textCancelItem.text = Global._instanse.GetString(EString.Btn_Close);
	
		// Resources.Load returns null for a missing path, which leaves that texture empty.
		_imgEventImage.mainTexture = Resources.Load(eventImagePath) as Texture;
		_imgTitleImage.mainTexture = Resources.Load(path + "plusitem_title") as Texture;
		
		_imgSubTitleImage.mainTexture = Resources.Load(subTitleImagePath) as Texture;
		
		_imgEventImage.MakePixelPerfect();
		_imgTitleImage.MakePixelPerfect();
		_imgSubTitleImage.MakePixelPerfect();
		
	}
		
	
	
	private void BtnBuyItem()
	{
		// Presses within one second of the last accepted press are dropped; btnTime is updated
		// before the useItem check, so any press outside that second restarts the count.
		if(Time.time - btnTime < 1.0f)
		{
			return;
		}
		
		btnTime = Time.time;

		if( useItem )
		{						
			return;
		}
		
		useItem				= true;
		
		// This jewel check is local only; the server reply still decides whether the purchase
		// succeeds.
		if( Global._jewel >= specialItemPrice )
		{
			string parameter		= string.Empty;
			
			// Each value is prefixed with a comma, so stage 12, sub stage 0 and a bomb give the
			// string ",12,0,2".
			parameter		+= ( "," + ManagerWorld._selectStage );
			parameter		+= ( "," + ManagerWorld._selectStageEx );
			
			parameter		+= ( "," + (int)_selectItem );

			ManagerCommand.instanse.AddCommend( "useSpecialItem.php", parameter, CommandDelegate_Buy, 0.5f);
		}
		else
		{			
			// When jewels are short, the message window names BtnOpenDiamondshop on this object as
			// its Yes handler, and useItem is reset so the player can try again after topping up.
			GameObject     winObj 		= ManagerMenu.instance.OpenWindow("WindowMessage");
			WindowMessage  Window 		= winObj.GetComponent<WindowMessage>();
			Window._textureName			= "Gem";
			Window._message				= Global._instanse.GetString( EString.eMessageBox__EmptyJewel );
			Window.receiveObj			= this.gameObject;
			Window.functionYes			= "BtnOpenDiamondshop";
			useItem						= false;
		}			
	}
	
	private void BtnOpenDiamondshop()
	{	
		// Opens the gem shop only if none is open yet, but hides the clover and cherry shop
		// buttons either way.
		if( WindowGemShop.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowGemShop", true);
		}
		
		ManagerMenu.instance._btnCloverShop.gameObject.SetActiveRecursively( false );
		ManagerMenu.instance._btnCherryShop.gameObject.SetActiveRecursively( false );
	}
	

	
	
	private void CommandDelegate_Buy( int in_result, string in_data, int in_caching )
	{
		// The reply is parsed before the result code is checked.
		Protocol_DiamonStage protocol = JsonFx.Json.JsonReader.Deserialize<Protocol_DiamonStage>(in_data);
		// Any result other than 1 does nothing: the window stays open and useItem keeps the buy
		// button inert.
		if(in_result == 1)
		{
			Global._jewel = protocol.jewel;
			if( _selectItem == SpecialItemType.eBomb )
			{
				ManagerBlock.instanse.CreateItem( BlockItem.eBomb );
			}
			else if( _selectItem == SpecialItemType.eRainbow )
			{
				ManagerBlock.instanse.CreateItem( BlockItem.eRainbow );
			}
			else if( _selectItem == SpecialItemType.eLineBomb )
			{
				// A line bomb becomes a vertical or a horizontal line item with even odds, since
				// Range(0,2) returns 0 or 1.
				int rnd = UnityEngine.Random.Range(0,2);
				if( rnd == 0 )
				{
					ManagerBlock.instanse.CreateItem( BlockItem.eLineV );
				}
				else
				{
					ManagerBlock.instanse.CreateItem( BlockItem.eLineH );
				}				
			}

			if( _selectItem == SpecialItemType.eBomb )
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "DoubleBomb(Bonus)", -1, 1, 0, 0);
			}
			else if( _selectItem == SpecialItemType.eRainbow )
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "RainbowBomb(Bonus)", -1, 1, 0, 0);
			}
			else if( _selectItem == SpecialItemType.eLineBomb )
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "LineBomb(Bonus)", -1, 1, 0, 0);
			}

			ManagerGame.instanse.SetIsUseGameItem( true );
			
			// When the reply reports a jewel change, closing waits for the money log callback;
			// otherwise the window closes at once.
			if(protocol.IsDifferenceJewel())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, protocol.GetPJewelDifference(), protocol.GetFrJewelDifference(), protocol.pjewel, protocol.frjewel, "U006", "SpecialItem", string.Empty, OnCompleteMoneyGrowthyDataComplete);
				MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(protocol, true);
			}
			else
			{
				BtnClose();
			}
		}
	}

	private void OnCompleteMoneyGrowthyDataComplete()
	{
		BtnClose();
	}
	
	
	private void BtnClose()
	{
		ManagerMenu.instance.DestroyWindow(this);
	}

	/// <summary>
	/// A scene load destroys the window through the menu manager with the extra flag set.
	/// </summary>
	private void OnLevelWasLoaded (int level)
	{
		ManagerMenu.instance.DestroyWindow (this, true);
	}
};

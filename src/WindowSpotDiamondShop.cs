/*
 * Shows a one-off diamond offer. Awake sets the displayed price by language. Start takes its
 * images from the open continue window, labels the buy button with a currency sign and requests
 * the product ids for this offer. BtnBuy records the price for the current platform and starts the
 * purchase, while BtnClose asks for confirmation before the window is destroyed.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// スポットダイヤ
/// </summary>
public class WindowSpotDiamondShop : WindowBase
{
	public GameObject _btnClose;
	public GameObject _btnBuy;
	
	public UITexture _message;
	public UITexture _textureMain;
	public UILabel _textBuy;
	
	public static WindowSpotDiamondShop _instance = null;

	int specialItemPrice;
	private float _price = 900f;
	private float _priceAOS = 900f;
	
	private void Awake ()
	{

		base.Awake();
		
		// Both prices follow the same language rule: 1600 for Japanese, 12.99 for every other
		// language.
		if(Global.systemLanguage == CurrLang.eJapan)
		{
			_priceAOS = 1600f;
			
		}
		else
		{
			_priceAOS = 12.99f;
		}

		if(Global.systemLanguage == CurrLang.eJapan)
		{
			_price = 1600f;
			
		}
		else
		{
			_price = 12.99f;
		}
	}
	
	/// <summary>
	/// WindowContinue.instance must be set when this runs, since both textures are read from it.
	/// </summary>
	private IEnumerator Start()
	{
		base.Start();	

		
		//アイテム表示
		_textureMain.mainTexture = WindowContinue.instance.itemSpotDiamondImg as Texture;
		_textureMain.MakePixelPerfect();						
		
		_message.mainTexture = WindowContinue.instance.itemSpotDiamondText as Texture;
		_message.MakePixelPerfect();	
		
		//ボタン
		if(Global.systemLanguage == CurrLang.eJapan)
		{
			// The float price is appended to the currency sign, so the Japanese label reads ¥1600.
			_textBuy.text = "¥" + _price;
		}
		else
		{
			_textBuy.text = "$" + _price;
		}
		
		_message.MakePixelPerfect();	
		
		MonoSingleton<PurchaseManager>.Instance.ProductIdsRequest(PurchaseManager.PurchasePlaceType.SPOT_DIAMOND, null);

		yield return null;
	}

    void BtnBuy( )
    {
		// On Android the _priceAOS value is stored, elsewhere _price, both as strings.
		MonoSingleton<ManagerData>.Instance.buyJewelPrice = Application.platform == RuntimePlatform.Android ? _priceAOS.ToString() : _price.ToString();
		MonoSingleton<PurchaseManager>.Instance.OnPurchase( null );
    }
	
	void BtnClose()
	{
  		// In the confirmation dialog, Yes and the close button both call Close, while No calls
  		// BtnRetry, which does nothing and leaves the shop open.
  		WindowMessage  Window 		= ManagerMenu.instance.OpenWindow("WindowMessage",false,false,null).GetComponent<WindowMessage>();
		Window._showNoBtn				= true;
		Window._hideCloseBtn			= true;				
		Window.receiveObj				= this.gameObject;
		Window._textureName				= "caution";			
        Window._message					= Global._instanse.GetString( EString.eMessageBox_GiveUpSpotDiamond );
		Window.functionYes				= "Close";	
		Window.functionNo				= "BtnRetry";	
		Window.functionClose			= "Close";	
	}
	
	void Close()
	{
		ManagerMenu.instance.DestroyWindow(this);
	}
	
	
	void BtnRetry()
	{
	}
	
	private void OnDestroy()
	{
		_instance = null;
	}


	private void OnLevelWasLoaded (int level)
	{
		ManagerMenu.instance.DestroyWindow (this, true);
	}
}

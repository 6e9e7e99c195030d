/*
 * Shows one cherry package in the shop. Start maps _index 0–4 to a jewel price and shows the sale
 * badge and background according to the CDN flag cE. Tapping buy opens a confirmation, and Yes
 * sends a server purchase. Its callback stores the new jewel and coin balances, shows the result
 * and logs any balance change.
 */
using UnityEngine;
using JsonFx.Json;

public class ItemShopCherry : MonoBehaviour
{
	public UISprite				_spriteItem;
	public UISprite				_spritePay;
	public UILabel				_labelPayCount;
	public UILabel				_labelItemBonus;
	public UILabel				_labelItemBonusCount;
	public UISprite				_spriteBackImage;
	public UILabel				_labelItemMsg;
	public UISprite				_spriteSignSale;
	
	[System.NonSerialized]
	public int					_index;
	[System.NonSerialized]
	public int					_cherry;
	[System.NonSerialized]
	public int					_bonus;
	
	int	_price;
	
	float	btnTime = 0;
	void Awake()
	{
		
	}
	
	void Start()
	{		
		// An _index outside 0–4 leaves _price at 0.
		if(_index == 0)
		{
			_price = 10;			
		}
		else if(_index == 1)
		{
			_price = 50;
		}
		else if(_index == 2)
		{
			_price = 120;
		}
		else if(_index == 3)
		{
			_price = 250;
		}
		else if(_index == 4)
		{
			_price = 450;
		}
		
		_labelPayCount.text = _price.ToString();
		
		// A cE value other than 0 or 1 leaves both sprites as the prefab has them.
		if(ManagerCdn.instanse._cdnData.cE == 0)
		{
			_spriteSignSale.enabled = false;
			_spriteBackImage.enabled = false;
		}
		else if(ManagerCdn.instanse._cdnData.cE == 1)
		{
			_spriteSignSale.enabled = true;
			_spriteBackImage.enabled = true;
		}
		
	}
	
	void BtnBuyCherry()
	{
		// Taps within 0.3 s are ignored. With too few jewels, Yes routes to OpenDiaShop; otherwise
		// the message shows _cherry+_bonus and Yes routes to OnCherryClover.
		if(Time.time - btnTime < 0.3f)
		{
			return;
		}
		
		btnTime = Time.time;
		
		if(Global._jewel < _price)
		{
			GameObject gameObjWnd = ManagerMenu.instance.OpenWindow("WindowMessage",false,false);
			WindowMessage windowMsg = gameObjWnd.GetComponent<WindowMessage>();
			
			windowMsg._textureName = "Gem";
			windowMsg._message = Global._instanse.GetString(EString.eMessageBox__EmptyJewel);
			
			windowMsg.receiveObj = base.gameObject;
			windowMsg.functionYes = "OpenDiaShop";			
		}
		else
		{
			GameObject gameObjWnd = ManagerMenu.instance.OpenWindow("WindowMessage",false,false);
			WindowMessage windowMsg = gameObjWnd.GetComponent<WindowMessage>();
			
			windowMsg._textureName = "Cherry";		
			windowMsg._message = Global._instanse.GetString(EString.eCloverShop_BuyStart).Replace("[0]",(_cherry+_bonus).ToString());

			windowMsg.receiveObj = base.gameObject;
			windowMsg.functionYes = "OnCherryClover";			
		}
	}
	
	void OpenDiaShop()
	{
		WindowCherryShop.instance.OpenDiaShop();
	}	
	
	void OnCherryClover()
	{
		string command = string.Empty;
		// The server receives a 1-based package number, so _index 2 sends ",3".
		command += "," + (_index+1);
		
		ManagerCommand.instanse.AddCommend("getCoin.php", command, CommandDelegate_BuyCoin, 0.5f);	

	}		

	void CommandDelegate_BuyCoin(int in_result, string in_data, int in_caching)
	{
		if(in_result == 1)
		{
			Protocol_BuyCoin protocol = JsonReader.Deserialize<Protocol_BuyCoin>(in_data);

			Global._jewel = protocol.jewel;
			Global._cherry = protocol.coin;		
			
			GameObject gameObjWnd = ManagerMenu.instance.OpenWindow("WindowMessage",false,false);
			WindowMessage windowMsg = gameObjWnd.GetComponent<WindowMessage>();
			
			windowMsg._textureName = "Ok";
			windowMsg._message = Global._instanse.GetString(EString.eCloverShop_BuyEnd);	
			// The window's own sound is turned off because the purchase sound is played just
			// below.
			windowMsg._makeAudioPlay = false;
			
			AudioClip tAudioclip = Global.GetAudioBattle(44);
			if(tAudioclip != null) Global.AudioPlay(tAudioclip, AudioPriority.eSystem);

			// Jewel and coin changes are logged separately, each only when it changed. User info
			// is sent once if either balance changed.
			if(protocol.IsDifferenceJewel())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(
					BuyMoneyType.Diamond, 
					protocol.GetPJewelDifference(),
					protocol.GetFrJewelDifference(), 
					protocol.pjewel, 
					protocol.frjewel,"U001","Cherry");				
			}

			if(protocol.IsDifferenceCoin())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(
					BuyMoneyType.Cherry, 
					protocol.GetPCoinDifference(),
					protocol.GetFrCoinDifference(), 
					protocol.pcoin, 
					protocol.frcoin,"G002","Cherry");					
			}			
						
			if(protocol.IsDifferenceCoin() ||
				protocol.IsDifferenceJewel())
			{
				MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(protocol,true);	
			}
		}		
	}
}

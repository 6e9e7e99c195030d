/*
 * Shows the player's paid and free diamond and cherry counts. Start fills the localized labels
 * and, when online, sends getJewelInfo.php with the profile's _mid. The reply is parsed into
 * Protocol_Purchase, shown in the four count labels and kept in ManagerData.moneyLogData. When
 * offline no request is made, so the count labels keep their existing text.
 */
using UnityEngine;
using JsonFx.Json;

public class WindowPurchaseInfo : WindowBase
{
	[System.NonSerialized]public static WindowPurchaseInfo _instance;
	[System.NonSerialized]public Transform _transform; // this.transform 저장용
	
	public UILabel _Title;
	public UILabel _textDiaPayCount;
	public UILabel _textDiaFreeCount;
	public UILabel _textCherryPayCount;
	public UILabel _textCherryFreeCount;
	public UILabel _textUpPay;
	public UILabel _textUpFree;
	public UILabel _textDownPay;
	public UILabel _textDownFree;

	public UILabel _textDiamond;
	public UILabel _textCherry;
	//----------------------------------------------------------------
	
	void Awake()
	{
		base.Awake();
		
		_instance = this;
		
		_transform = transform;
	}
	
	void Start()
	{
		base.Start();
		_Title.text = Global._instanse.GetString(EString.ePurchaseInfo_Title); 
		_textUpPay.text = Global._instanse.GetString(EString.ePurchaseInfo_Pay); 
		_textUpFree.text = Global._instanse.GetString(EString.ePurchaseInfo_Free); 
		_textDownPay.text = Global._instanse.GetString(EString.ePurchaseInfo_Pay); 
		_textDownFree.text = Global._instanse.GetString(EString.ePurchaseInfo_Free); 

		_textDiamond.text = Global._instanse.GetString(EString.eOption_Diamond); 
		_textCherry.text = Global._instanse.GetString(EString.eOption_Cherry);
		
		string s = string.Empty;
		// The argument string is comma-prefixed, e.g. mid 123 gives ",123".
		s += "," + MonoSingleton<ManagerData>.Instance._myProfile._mid;
		
		if(Global._online == true){
			ManagerCommand.instanse.AddCommend("getJewelInfo.php", s, CommandDelegate_PurchaseInfo, 0.5f);
		}
	}
	
	void CommandDelegate_PurchaseInfo(int in_result, string in_data, int in_caching)
	{
		// Only a result of 1 is parsed; any other result leaves the labels and moneyLogData
		// unchanged.
		if(in_result == 1)
		{
			Protocol_Purchase p = JsonFx.Json.JsonReader.Deserialize<Protocol_Purchase>(in_data);
			_textDiaPayCount.text = p.paidJewel.ToString();
			// The free diamond count combines two fields, e.g. freeJewel 10 and cpJewel 5 show 15.
			_textDiaFreeCount.text = (p.freeJewel + p.cpJewel).ToString();
			_textCherryPayCount.text = p.paidCoin.ToString();
			_textCherryFreeCount.text = p.freeCoin.ToString();

			MonoSingleton<ManagerData>.Instance.moneyLogData = p;
		}
	}
	
	void BtnClose()
	{
		ManagerMenu.instance.DestroyWindow(this);
	}

	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this,true);
	}

	void OnDestroy()
	{
		_instance = null;
	}
}

/*
 * Shows the dragon upgrade offer: the current level, the power before and after, and the cherry
 * cost, or a greyed maximum-level state. The upgrade button checks the cherry balance and either
 * offers the cherry shop or sends dragonUpgrade.php. On success the reply is stored for
 * WindowDragonUpgradeResult, any cherry spend is logged, and this window is swapped for the result
 * window.
 */
using UnityEngine;

public class WindowDragonUpgradeMessage : WindowBase
{
	public static WindowDragonUpgradeMessage _instance = null;
	
	public UILabel	_textTitle = null;
	public UILabel	_textMsg = null;
	public UILabel	_textLevel = null;
	public UILabel	_textBeforePower = null;
	public UILabel	_textAfterPower = null;
	public UISprite _imgArrow = null;
	public GameObject _objBtnUgprade = null;
	public UILabel	_textBtnUgprade = null;
	public UISprite _imgBG = null;
	public UILabel	_textCherryCOunt = null;
	
	float	clickTimer = 0;
	
	bool upgrade = false;
    
	void Awake()
	{
		base.Awake();
		_instance = this;
	}
	
	
	// Use this for initialization
	void Start ()
	{
		base.Start();
        _textTitle.text = Global._instanse.GetString(EString.eDragonUpgrade_title);
        _textMsg.text = Global._instanse.GetString(EString.eDragonUpgrade_MEssage);
		_textBtnUgprade.text = Global._instanse.GetString(EString.eThunboldUpgrade_Title);
		
		int level = Global.GetDragonLevel();
        
		// At max level only the current power is shown, and the arrow and next power are hidden.
		// The upgrade collider is only switched on in the other branch.
		if(level >= Global.GetDragonLevelMax())
		{
			int before = Global.GetDragonPower(level);
			
			_textLevel.text = "LV.MAX";
			_textBeforePower.text = Global.GetDragonPower(level).ToString();
			
			_textAfterPower.enabled = false;
			_imgArrow.enabled = false;
			_textCherryCOunt.text = string.Empty;
			
			_imgBG.spriteName = "BT_middle4_gray";
		}
		else
		{
			int before = Global.GetDragonPower(level);
			int after = Global.GetDragonPower(level + 1);
			
			_textLevel.text = "LV. " + Global.GetDragonLevel() + "/" + Global.GetDragonLevelMax();
			_textCherryCOunt.text = Global.GetDragonUpgradeCherryCount().ToString();
            // A cost of 0 is shown as "FREE" instead of the number.
            if (Global.GetDragonUpgradeCherryCount() == 0)
            {
                _textCherryCOunt.text = "FREE";
            }
			_imgBG.spriteName = "BT_middle4";
			
			_textBeforePower.text = before.ToString();
			_textAfterPower.text = after.ToString();
			
			_objBtnUgprade.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	void OnDestroy()
	{
		_instance = null;
	}
	
	public void	Reflesh()
	{
		
	}
	
	void BtnUgprade()
	{
		// Once a request has gone out the button stays locked for the rest of this window's life,
		// since the reply closes the window.
		if(upgrade)
			return;
		
		if(Time.time - clickTimer < 0.5f)
			return;
		clickTimer = Time.time;
		
		// Not enough cherries opens a shop offer, but only if no message window is already open.
		if(Global._cherry < Global.GetDragonUpgradeCherryCount())
		{
			if(WindowMessage.instance == null)
			{
				WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
                messageWindow._textureName = "Cherry";
				messageWindow._message = Global._instanse.GetString(EString.eMessageBox__EmptyCherry);
				messageWindow.receiveObj = this.gameObject;
                messageWindow.functionYes = "OnCherryShop";
			}
		}
		else
		{	
			string loginData = string.Empty;
			
			ManagerCommand.instanse.AddCommend("dragonUpgrade.php", loginData, CommandDelegate_DragonUpgrade, 0.5f);
			upgrade = true;
		}
	}
	
	void OnCherryShop()
	{
		ManagerMenu.instance.DestroyWindow(this, false);
        // Flag kept on the window base, set after this window is told to close.
        _liveWindowDragonUpgrade = true;
		
		if(WindowCherryShop.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowCherryShop", true);			
		}
	}
	
	void OnLevelWasLoaded(int level)
	{
        ManagerMenu.instance.DestroyWindow(this, true);
	}
	
	void BtnClose()
	{
        ManagerMenu.instance.DestroyWindow(this, false);
		// Returns to the race ready window if the flag for it is set.
		if(_liveWindowReadyRace)
			ManagerMenu.instance.OpenWindow("WindowReadyRace", true);
		
	}
	
	void CommandDelegate_DragonUpgrade(int in_result, string in_data, int in_caching)
	{
		if(in_result == 1)
		{
			protocol_DragonUpgrade commandData = JsonFx.Json.JsonReader.Deserialize<protocol_DragonUpgrade>(in_data);
            Global._cherry = commandData.coin;
            MonoSingleton<ManagerData>.Instance._protoUser.dlv = commandData.dlv;

            // Stored statically before the result window opens, because that window reads the new
            // level from it in its Start.
            WindowDragonUpgradeResult._data = commandData;

            // Money logs are sent only when the cherry balance changed. Either path then closes
            // this window and opens the result window.
            if (commandData.IsDifferenceCoin() == true)
            {
                MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(commandData, true);

                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, commandData.GetPCoinDifference(), commandData.GetFrCoinDifference(), commandData.pcoin, commandData.frcoin, "U011", string.Empty, string.Empty, OnCompleteMoneyGrowthyDataComplete);
            }
            else
            {
                OnCompleteMoneyGrowthyDataComplete();
            }
		}
	}

    void OnCompleteMoneyGrowthyDataComplete()
    {
        ManagerMenu.instance.DestroyWindow(this, false);

        if (WindowDragonUpgradeResult._instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowDragonUpgradeResult", true);
        }
    }
}

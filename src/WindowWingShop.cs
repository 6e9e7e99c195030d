/*
 * Runs the wing shop window, where a wing can be bought with cherries or jewels at the CDN prices
 * bwc and bwj. Sale badges appear when those prices are below Global's list prices. Each buy
 * button passes a half-second click guard, then does one of three things: it refuses when wing
 * equals wingm, sends buywing.php with a buy type when the player can pay, or offers the matching
 * currency shop otherwise. A successful reply updates the currencies and wing fields, plays a
 * sound, logs the currency changes and shows a message whose buttons all call BtnClose. BtnClose
 * reads the static WindowBase._live flags to reopen the window that led here. The shop sets
 * _liveWindowWingShop when it closes for a currency shop or for the upgrade window.
 */
using UnityEngine;

public class WindowWingShop : WindowBase
{
	private const string UPGRADE_TEXT_TEXTURE_PATH = "Text/";

	private const string UPGRADE_TEXT_TEXTURE_NAME = "dragonupgrade";

	[SerializeField]
	private UITexture upgradeTextTexture;

	public UILabel _textTitle;

	public GameObject _objBtnBuyWingGem;

	public GameObject _objBtnBuyWingCherry;

	public UILabel _textBuyWingcherryCount;

	public UILabel _textBUyWingGemCount;

	public UILabel _textBuyWingCherryMsg;

	public UILabel _textBuyWingGemMsg;

	public UILabel _textMsg;

	public UISprite _imgWingCherrySale;

	public UISprite _imgWingJewelSale;

	[SerializeField]
	private GameObject wingUpgradeButton;

	[SerializeField]
	private UITexture wingUpagadeSaleImage;

	/// <summary>
	/// Time of the last accepted click. The cherry, jewel and close buttons share it, so any press
	/// within 0.5 seconds of the last accepted one is ignored.
	/// </summary>
	private float clickTimer;

	/// <summary>
	/// 1 means a cherry purchase and 2 a jewel purchase. The value becomes the buywing.php
	/// argument.
	/// </summary>
	private int buyType = -1;

	public static WindowWingShop _instance = null;

	private void Awake()
	{
		base.Awake();
		WindowWingShop._instance = this;
		// Opening the shop clears both return flags, so a flag left from an earlier hand-off
		// cannot reopen a window later.
		WindowBase._liveWindowWingShop = false;
		WindowBase._liveWindowWingUpgrade = false;
	}

	private void Start()
	{
		base.Start();
		this.WingUpgradeButtonInit();
		this._textBuyWingcherryCount.text = ManagerCdn.instanse._cdnData.bwc.ToString();
		this._textBUyWingGemCount.text = ManagerCdn.instanse._cdnData.bwj.ToString();
		// A badge is shown only when the CDN price is strictly lower than the list price. Equal
		// prices show no badge.
		if (Global._instanse.wingCherryPrice > ManagerCdn.instanse._cdnData.bwc)
		{
			this._imgWingCherrySale.gameObject.SetActive(true);
		}
		if (Global._instanse.wingJewelPrice > ManagerCdn.instanse._cdnData.bwj)
		{
			this._imgWingJewelSale.gameObject.SetActive(true);
		}
		this._textTitle.text = Global._instanse.GetString(EString.eWingShop_Title);
		this._textMsg.text = Global._instanse.GetString(EString.eWingShop_Message);
		this._textBuyWingCherryMsg.text = Global._instanse.GetString(EString.eWingShop_BuyCherry);
		this._textBuyWingGemMsg.text = Global._instanse.GetString(EString.eWingShop_BuyDiamond);
	}

	private void Update()
	{
		// Runs every frame, even while the sale image is hidden, using the same squash wobble as
		// the event signs in the other windows.
		float num = 1f + Mathf.Sin(Time.time * 5f) * 0.02f;
		this.wingUpagadeSaleImage.transform.localScale = new Vector3(num, 2f - num, 1f);
	}

	private void OnDestroy()
	{
		WindowWingShop._instance = null;
	}

	private void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true);
	}

	private void BtnBuyWingCherry()
	{
		// For example, a tap 0.3 seconds after the last accepted one is dropped, while one at 0.6
		// seconds passes and resets the timer.
		if (Time.time - this.clickTimer < 0.5f)
		{
			return;
		}
		this.clickTimer = Time.time;
		// When wing equals wingm, a lock message is shown and no command is sent.
		if (MonoSingleton<ManagerData>.Instance._protoUser.wingm == MonoSingleton<ManagerData>.Instance._protoUser.wing)
		{
			WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
			messageWindow._message = Global._instanse.GetString(EString.eMessageBox_FullWing);
			messageWindow._textureName = "message_lock";
		}
		else if (Global._cherry >= ManagerCdn.instanse._cdnData.bwc)
		{
			this.buyType = 1;
			string text = string.Empty;
			// The argument string is a comma followed by the type, such as ",1".
			text = text + "," + this.buyType;
			ManagerCommand.instanse.AddCommend("buywing.php", text, new CommandDelegate(this.CommandDelegate_BuyWing), 0.5f);
		}
		else
		{
			WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
			messageWindow._message = Global._instanse.GetString(EString.eMessageBox__EmptyCherry);
			messageWindow._textureName = "Cherry";
			// The message's Yes button calls OnCherryShop on this object by name.
			messageWindow.receiveObj = base.gameObject;
			messageWindow.functionYes = "OnCherryShop";
		}
	}

	private void OnCherryShop()
	{
		if (WindowCherryShop.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowCherryShop", true, false, null);
		}
		// Closes the shop and sets _liveWindowWingShop, marking it as the window to return to
		// after the cherry shop.
		ManagerMenu.instance.DestroyWindow(this, false);
		WindowBase._liveWindowWingShop = true;
	}

	private void BtnBuyWingGem()
	{
		if (Time.time - this.clickTimer < 0.5f)
		{
			return;
		}
		this.clickTimer = Time.time;
		if (MonoSingleton<ManagerData>.Instance._protoUser.wingm == MonoSingleton<ManagerData>.Instance._protoUser.wing)
		{
			WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
			messageWindow._message = Global._instanse.GetString(EString.eMessageBox_FullWing);
			messageWindow._textureName = "message_lock";
		}
		else if (Global._jewel >= ManagerCdn.instanse._cdnData.bwj)
		{
			// Same flow as the cherry button, but it checks Global._jewel against bwj and sends
			// type 2.
			this.buyType = 2;
			string text = string.Empty;
			text = text + "," + this.buyType;
			ManagerCommand.instanse.AddCommend("buywing.php", text, new CommandDelegate(this.CommandDelegate_BuyWing), 0.5f);
		}
		else
		{
			WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
			messageWindow._message = Global._instanse.GetString(EString.eMessageBox__EmptyJewel);
			messageWindow._textureName = "Gem";
			messageWindow.receiveObj = base.gameObject;
			// The message's Yes button calls OnGemShop by name. That method opens the gem shop
			// only if none is open, and marks this shop for return.
			messageWindow.functionYes = "OnGemShop";
		}
	}

	private void OnGemShop()
	{
		if (WindowGemShop.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowGemShop", true, false, null);
		}
		ManagerMenu.instance.DestroyWindow(this, false);
		WindowBase._liveWindowWingShop = true;
	}

	/// <summary>
	/// Besides the close button, every button of the purchase-complete message calls this method.
	/// The flags are checked in a fixed order: dragon upgrade, animal info, ready race, battle
	/// stage. Only the first flag that is set reopens its window and is cleared; any later flags
	/// stay set.
	/// </summary>
	private void BtnClose()
	{
		if (Time.time - this.clickTimer < 0.5f)
		{
			return;
		}
		this.clickTimer = Time.time;
		ManagerMenu.instance.DestroyWindow(this, false);
		if (WindowBase._liveWindowDragonUpgrade)
		{
			if (WindowDragonUpgradeMessage._instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowDragonUpgradeMessage", false, false, null);
			}
			WindowBase._liveWindowDragonUpgrade = false;
		}
		else if (WindowBase._liveWindowAnimalInfo)
		{
			if (WindowAnimalInfo.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowAnimalInfo", true, false, null);
			}
			WindowBase._liveWindowAnimalInfo = false;
		}
		else if (WindowBase._liveWindowReadyRace)
		{
			if (WindowReadyRace.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowReadyRace", true, false, null);
			}
			WindowBase._liveWindowReadyRace = false;
		}
		else if (WindowBase._liveWindowBattleStage)
		{
			if (WindowBattleStage._instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowBattleStage", true, false, null);
			}
			WindowBase._liveWindowBattleStage = false;
		}
	}

	private void CommandDelegate_BuyWing(int in_result, string in_data, int in_caching)
	{
		if (in_result != 1)
		{
			return;
		}
		int num = MonoSingleton<ManagerData>.Instance._protoUser.wing;
		Protocol_BuyWing protocol_BuyWing = JsonFx.Json.JsonReader.Deserialize<Protocol_BuyWing>(in_data);
		// Local jewel, cherry, wing, wingm and wingts values are replaced by the server's values,
		// not adjusted by the price.
		Global._jewel = protocol_BuyWing.jewel;
		Global._cherry = protocol_BuyWing.coin;
		MonoSingleton<ManagerData>.Instance._protoUser.wing = protocol_BuyWing.wing;
		MonoSingleton<ManagerData>.Instance._protoUser.wingm = protocol_BuyWing.wingm;
		MonoSingleton<ManagerData>.Instance._protoUser.wingts = protocol_BuyWing.wingts;
		WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
		messageWindow._textureName = "Ok";
		messageWindow._message = Global._instanse.GetString(EString.eWingShop_CompleteBuyWing);
		messageWindow.receiveObj = base.gameObject;
		messageWindow._makeAudioPlay = false;
		messageWindow.functionNo = "BtnClose";
		messageWindow.functionYes = "BtnClose";
		messageWindow.functionClose = "BtnClose";
		AudioClip audioBattle = Global.GetAudioBattle(44);
		if (audioBattle != null)
		{
			Global.AudioPlay(audioBattle, AudioPriority.eSystem);
		}
		// A cherry payment logs both the cherries spent and the wing gained. The jewel block below
		// does the same for jewels under a different code.
		if (protocol_BuyWing.IsDifferenceCoin())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, protocol_BuyWing.GetPCoinDifference(), protocol_BuyWing.GetFrCoinDifference(), protocol_BuyWing.pcoin, protocol_BuyWing.frcoin, "U010", string.Empty, string.Empty, null);
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Wing, protocol_BuyWing.GetWingDifference(), 0, protocol_BuyWing.aWing, 0, "G003", "Wing", string.Empty, null);
		}
		if (protocol_BuyWing.IsDifferenceJewel())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, protocol_BuyWing.GetPJewelDifference(), protocol_BuyWing.GetFrJewelDifference(), protocol_BuyWing.pjewel, protocol_BuyWing.frjewel, "U010", string.Empty, string.Empty, null);
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Wing, protocol_BuyWing.GetWingDifference(), 0, protocol_BuyWing.aWing, 0, "G002", "Wing", string.Empty, null);
		}
		// The user info is sent once, even if both the coin and jewel values changed.
		if (protocol_BuyWing.IsDifferenceCoin() || protocol_BuyWing.IsDifferenceJewel())
		{
			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(protocol_BuyWing, true);
		}
	}

	private void WingUpgradeButtonInit()
	{
		// The upgrade button and its sale image are shown only while ManagerData reports the
		// upgrade event and its sale.
		this.EnableWingUpgradeButton(MonoSingleton<ManagerData>.Instance.IsOnWingUpgradeEvent());
		this.EnableWingUpageSaleImage(MonoSingleton<ManagerData>.Instance.IsOnWingUpgradeEventSale());
		// Any language other than Japanese loads the English texture from Text/En.
		this.upgradeTextTexture.mainTexture = ((Global.systemLanguage != CurrLang.eJapan) ? Resources.Load<Texture>("Text/En/dragonupgrade") : Resources.Load<Texture>("Text/Jp/dragonupgrade"));
		this.upgradeTextTexture.MakePixelPerfect();
	}

	private void EnableWingUpgradeButton(bool enable)
	{
		this.wingUpgradeButton.gameObject.SetActive(enable);
	}

	private void EnableWingUpageSaleImage(bool enable)
	{
		this.wingUpagadeSaleImage.gameObject.SetActive(enable);
	}

	public void OnClickWingUpgradeButton()
	{
		// The shop is closed first. The upgrade window is opened only when no upgrade window
		// already exists.
		ManagerMenu.instance.DestroyWindow(this, false);
		this.OpenWindowWingUpgrade();
	}

	public void OpenWindowWingUpgrade()
	{
		if (WindowWingUpgrade.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowWingUpgrade", false, false, null);
		}
	}
}

/*
 * Shows the wing upgrade offer. Init fills in the price from ManagerData's upgrade cost, the
 * localized texts, the sale sign and the button, which is enabled only while the upgrade event is
 * on. Pressing upgrade opens a confirmation when the player has enough jewels, and otherwise a
 * message that leads to the gem shop. Confirming sends buywing.php with type 3. The reply updates
 * jewels and wing fields, marks the upgrade as used and runs Init again. Leaving returns to the
 * wing shop, either directly from BtnClose or from OnDestroy when _liveWindowWingShop is set.
 */
using System;
using UnityEngine;

public class WindowWingUpgrade : WindowBase
{
	private const string ENABLE_UPGRADE_BUTTON_BG_SPRITE_NAME = "BT_middle4";

	private const string DISABLE_UPGRADE_BUTTON_BG_SPRITE_NAME = "BT_middle4_gray";

	private const string COMMAND_WING_UPGRADE = "buywing.php";

	private const int WIND_UPGRADE_PROPERTY = 3;

	[SerializeField]
	private GameObject wingUpgradeButton;

	[SerializeField]
	private UISprite upgradeButtonBG;

	[SerializeField]
	private UILabel messageText01;

	[SerializeField]
	private UILabel messageText02;

	[SerializeField]
	private UILabel priceText;

	[SerializeField]
	private UILabel buttonText;

	[SerializeField]
	private UILabel titleText;

	[SerializeField]
	private UISprite saleSign;

	public static WindowWingUpgrade instance = null;

	private void Awake()
	{
		base.Awake();
		WindowWingUpgrade.instance = this;
		// Clears the return flag so that returning from the gem shop does not reopen this window
		// again.
		WindowBase._liveWindowWingUpgrade = false;
	}

	private void Start()
	{
		base.Start();
		this.Init();
	}

	private void Init()
	{
		this.priceText.text = MonoSingleton<ManagerData>.Instance.GetWingUpgradeCost().ToString();
		this.buttonText.text = Global._instanse.GetString(EString.eThunboldUpgrade_Title);
		this.titleText.text = Global._instanse.GetString(EString.WING_UPGRADE_TITLE);
		this.messageText01.text = Global._instanse.GetString(EString.WING_UPGRADE_MESSAGE01);
		this.messageText02.text = Global._instanse.GetString(EString.WING_UPGRADE_MESSAGE02);
		this.saleSign.gameObject.SetActive(MonoSingleton<ManagerData>.Instance.IsOnWingUpgradeEventSale());
		this.OnEnableButton(MonoSingleton<ManagerData>.Instance.IsOnWingUpgradeEvent());
	}

	private void OnDestroy()
	{
		// If the wing shop is marked for return, it is opened as this window is destroyed.
		if (WindowBase._liveWindowWingShop)
		{
			this.OpenWindowWingShop();
		}
		WindowWingUpgrade.instance = null;
	}

	private void BtnClose()
	{
		ManagerMenu.instance.DestroyWindow(this, false);
		this.OpenWindowWingShop();
	}

	private void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true);
	}

	private void OpenWindowWingShop()
	{
		// Opens the shop only when none exists, and clears the flag so that later OnDestroy calls
		// do not open it again.
		if (WindowWingShop._instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowwingShop", true, false, null);
		}
		WindowBase._liveWindowWingShop = false;
	}

	private void OnEnableButton(bool isEnable)
	{
		this.wingUpgradeButton.GetComponent<BoxCollider>().enabled = isEnable;
		if (isEnable)
		{
			this.upgradeButtonBG.spriteName = "BT_middle4";
		}
		else
		{
			this.upgradeButtonBG.spriteName = "BT_middle4_gray";
		}
	}

	private void SetDisableUpgradeData()
	{
		MonoSingleton<ManagerData>.Instance.SetDisableWingUpgrade();
	}

	public void OnClickUpgradeButton()
	{
		if (this.CanUpgradeWing())
		{
			// The "Ok" texture comes with a Yes callback to OnClickUpgradeYesButton. The No and
			// Close callbacks stay unset.
			this.ShowMessageBox(EString.WING_UPGRADE_CHECK_MESSAGE, "Ok", "OnClickUpgradeYesButton", string.Empty, string.Empty);
		}
		else
		{
			this.ShowMessageBox(EString.eMessageBox__EmptyJewel, "Gem", "OpenDiaShop", string.Empty, string.Empty);
		}
	}

	public void OnClickUpgradeYesButton()
	{
		// Checked again here, so confirming with too few jewels sends nothing.
		if (this.CanUpgradeWing())
		{
			string text = string.Empty;
			// The argument is ",3", the upgrade purchase type sent to the same buywing.php command
			// that the shop uses.
			text = text + "," + 3;
			ManagerCommand.instanse.AddCommend("buywing.php", text, new CommandDelegate(this.CommandDelegateUpgradeWing), 0.5f);
		}
	}

	private void OpenDiaShop()
	{
		ManagerMenu.instance.DestroyWindow(this, false);
		// Marks this window for return before the gem shop opens.
		WindowBase._liveWindowWingUpgrade = true;
		if (WindowGemShop.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowGemShop", true, false, null);
		}
	}

	private bool CanUpgradeWing()
	{
		// For example, a cost of 50 with exactly 50 jewels is enough.
		return MonoSingleton<ManagerData>.Instance.GetWingUpgradeCost() <= Global._jewel;
	}

	private void CommandDelegateUpgradeWing(int in_result, string in_data, int in_caching)
	{
		if (in_result != 1)
		{
			return;
		}
		Protocol_BuyWing protocol_BuyWing = JsonFx.Json.JsonReader.Deserialize<Protocol_BuyWing>(in_data);
		Global._jewel = protocol_BuyWing.jewel;
		MonoSingleton<ManagerData>.Instance._protoUser.wing = protocol_BuyWing.wing;
		MonoSingleton<ManagerData>.Instance._protoUser.wingm = protocol_BuyWing.wingm;
		MonoSingleton<ManagerData>.Instance._protoUser.wingts = protocol_BuyWing.wingts;
		AudioClip audioBattle = Global.GetAudioBattle(44);
		if (audioBattle != null)
		{
			Global.AudioPlay(audioBattle, AudioPriority.eSystem);
		}
		// Both the Yes and Close buttons of the completion message call BtnClose, which returns to
		// the wing shop.
		this.ShowMessageBox(EString.WING_UPGRADE_COMPLETE_MESSAGE, "OK", "BtnClose", string.Empty, "BtnClose");
		this.SetDisableUpgradeData();
		// Init reads the cost, sale and event state from ManagerData again after
		// SetDisableWingUpgrade has been called.
		this.Init();
		if (protocol_BuyWing.IsDifferenceJewel())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, protocol_BuyWing.GetPJewelDifference(), protocol_BuyWing.GetFrJewelDifference(), protocol_BuyWing.pjewel, protocol_BuyWing.frjewel, "U012", "WingUpgrade", string.Empty, null);
			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(protocol_BuyWing, true);
		}
	}

	/// <summary>
	/// Each non-empty callback name is assigned and points receiveObj at this window. An empty name
	/// leaves that callback unset.
	/// </summary>
	private void ShowMessageBox(EString message, string textureName, string functionYes = "", string functionNo = "", string functionClose = "")
	{
		WindowMessage component = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
		component._textureName = textureName;
		component._message = Global._instanse.GetString(message);
		if (!functionYes.Equals(string.Empty))
		{
			component.receiveObj = base.gameObject;
			component.functionYes = functionYes;
		}
		if (!functionNo.Equals(string.Empty))
		{
			component.receiveObj = base.gameObject;
			component.functionNo = functionNo;
		}
		if (!functionClose.Equals(string.Empty))
		{
			component.receiveObj = base.gameObject;
			component.functionClose = functionClose;
		}
	}
}

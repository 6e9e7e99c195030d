/*
 * Shows the value pack offer with its end date and runs its purchase. Start fills in the
 * background texture and the date and asks the purchase manager for product ids. A purchase click
 * goes through the purchase manager, whose completion callback sends the server command. The reply
 * updates currencies, removes the pack button, sends currency logs and purchase events, and shows
 * a confirmation box that closes the window.
 */
using UnityEngine;
using JsonFx.Json;

public class WindowValuePack : WindowBase {

	public static WindowValuePack instance;
	const string REQUEST_COMMAND = "getValuePack.php";
	const string MESSAGEBOX_TEXTURE_NAME = "OK";
	const string DATE_FORMAT = "yyyy.MM.dd";
	[SerializeField] UITexture backgroundTexture;
	[SerializeField] UILabel timeLimitLabel;
	[SerializeField] UILabel purchaseLabel;

	Texture2D texture;

	void Awake() {
		base.Awake();
		instance = this;
	}
	
	void OnLevelWasLoaded(int level) {
		ManagerMenu.instance.DestroyWindow (this, true, null);
	}
	
	void Start () {
		base.Start();
		SetTexture();
		SetTimeLimit();
		PurchaseManager.Instance.ProductIdsRequest(PurchaseManager.PurchasePlaceType.VALUE_PACK, null);
	}
	
	void SetTimeLimit() {
		long eventTime = ManagerCdn.instanse._cdnData.mid_event_ets;
		// The [0] placeholder in the localized text is replaced by the end date in yyyy.MM.dd
		// form.
		timeLimitLabel.text = Global._instanse.GetString(EString.EventItemPack_LimitTime).Replace("[0]", GetEventTime(eventTime));
		timeLimitLabel.gameObject.SetActive(true);
	}
	
	void SetTexture() {
		// Reuses the texture already held by the value pack button's singleton rather than loading
		// one.
		backgroundTexture.mainTexture = ValuePackButton.instance.texture;
		backgroundTexture.MakePixelPerfect();
	}
	
	
	string GetEventTime(long endTime){
		System.DateTime dateEndTime = Global.GetDateTime((int)endTime);
		string stringEndTime = dateEndTime.ToString(DATE_FORMAT);
		return stringEndTime;
	}
	
	public void OnPurchaseButtonClick() {
		PurchaseManager.Instance.OnPurchase(OnPurchaseRequestComplete);
	}

	void OnPurchaseRequestComplete() {
		ValuePackRequest();
	}

	void ValuePackRequest() {
		// Sends an empty payload, and OnValuePackResponse handles the reply.
		ManagerCommand.instanse.AddCommend(REQUEST_COMMAND, string.Empty, OnValuePackResponse, 0.5f);
	}
	
	void OnValuePackResponse(int result, string data, int cache) {
		// Server totals replace the local jewel, coin and clover values outright rather than being
		// added to them; a reply of a pack already given (-10) leaves them.
		ProtocolValuePack protocol = JsonReader.Deserialize<ProtocolValuePack>(data);
		// Deserialization runs before this check, so the logging below reads the protocol on every
		// reply.
		if (result == 1) {
			Global._jewel = protocol.jewel;
			Global._cherry = protocol.coin;
			Global._clover = protocol.clover;
		}
		// The pack flag is cleared and the button destroyed whatever the result, so the offer is
		// gone after any reply.
		ManagerData.Instance._protoUser.isValuePack = 0;

		if(ManagerWorld.instanse.GetValuePackButton() != null ) {
			ManagerWorld.instanse.GetValuePackButton().DestroySelf();
		}


		// 그로씨 유져 재화 로그
		if (protocol.IsDifferenceJewel() || protocol.IsDifferenceCoin() || protocol.IsDifferenceClover()) {
			ManagerData.Instance.SendUserInfoGrowthyData(protocol, true);
		}

		// 그로씨 구매 재화 로그
			// 젬
		if (protocol.IsDifferenceJewel()) {
			ManagerGrowthy.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, 
															protocol.GetPJewelDifference(), 
			                                                protocol.GetFrJewelDifference(), 
			                                                protocol.pjewel, protocol.frjewel, 
			                                                "G028", "ValuePack", string.Empty, null);
		}

			// 코인
		if (protocol.IsDifferenceCoin()) {
			ManagerGrowthy.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, 
			                                                protocol.GetPCoinDifference(), 
			                                                protocol.GetFrCoinDifference(), 
			                                                protocol.pcoin, protocol.frcoin, 
			                                                "G028", "ValuePack", string.Empty, null);
		}

			// 클로버
		if (protocol.IsDifferenceClover()) {
			// Clover logging has no free part, so zero fills both free amount slots.
			ManagerGrowthy.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, 
															protocol.GetCloverDifference(), 
															0, protocol.aClover, 0, 
															"G028", "ValuePack", string.Empty, null);
		}

		// Purchase events go to the third party manager with the stored jewel price, whatever the
		// result.
		ThirdPartyManager.instance.OnPurchase(ManagerData.Instance.buyJewelPrice);
		ThirdPartyManager.instance.OnPurchaseComplete();

		ShowMessageBox(MESSAGEBOX_TEXTURE_NAME);
	}
	
	void ShowMessageBox(string textureName) {
		WindowMessage messageBox = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
		messageBox._textureName = MESSAGEBOX_TEXTURE_NAME;
		messageBox._message = Global._instanse.GetString(EString.PURCHASED_MESSAGE);
		// With the close button hidden, the Yes button is the only way to dismiss the box, and it
		// closes this window.
		messageBox._hideCloseBtn = true;
		messageBox.receiveObj = this.gameObject;
		messageBox.functionYes = "OnCloseButtonClick";
	}
	
	public void OnCloseButtonClick() {
		ManagerMenu.instance.DestroyWindow(this, false, null);
	}
}

/*
 * Shows mission stamp progress, the event deadline and a reward button, and claims the reward from
 * the server. ManagerMissionStamp opens the window and passes progress through
 * SetMissionStampData, which redraws every part. The reward button works only while the event is
 * on and the mission is marked complete. A successful claim opens the sticker page for the stored
 * sticker id, and two failure codes restart the game. Update replaces the deadline label with a
 * live countdown each frame.
 */
using UnityEngine;

public class WindowMissionStampEvent : WindowBase
{
	
	[System.NonSerialized] public Transform _transform;
	
	public UITexture _imgBG;
	public UILabel _textLimitTime;
	public UILabel _textMissionMsg;
	public UILabel _textMissionCount;
	public UISlider _sliderMission;

	public GameObject _objBtnOk;
	public UISprite _imgBtnOKBG;
	
	public UILabel _textBtn;
	
	private int missionMaxValue;
	private int missionUserValue;
	private int isComplete;
	
	private bool lineStickerPageEnd;
	private bool startShowStickerPage;
	private bool getReward;
	
	private string stickerURL = "http://line.me/R/shop/detail/";
	private string stickerID = string.Empty;
	/***************************************************/
	public static WindowMissionStampEvent  instance  = null;
	/***************************************************/
	
	new void Awake ()
	{
		base.Awake();
		instance = this;
		_transform = transform;
	}
	
	new void Start ()
	{
		base.Start();
	}
	
	public void SetMissionStampData (int userValue, int maxValue, string stickerID, int isComplete)
	{
		missionUserValue = userValue;
		missionMaxValue = maxValue;
		this.stickerID = stickerID;
		this.isComplete = isComplete;
		RefleshUI ();
	}

	void RefleshUI ()
	{
		_imgBG.mainTexture = ManagerWorld.instanse.MissionStampBG as Texture;
		_imgBG.MakePixelPerfect ();
		
		// Update overwrites this date with the countdown on the next frame.
		_textLimitTime.text = GetEventTime() ;
		_textMissionMsg.text = Global._instanse.GetString (EString.WindowMissionSTamp_Msg02).Replace ("[0]", missionMaxValue.ToString ());
		
		_textBtn.text = Global._instanse.GetString (EString.WindowMissionStamp_Btn);
		
		RefleshProgressUI ();
		EnableBtn (CheckCompleteMission ());
	}
	
	void GetReward ()
	{
		if (!Global.CanClickButton ())
			return;
		
		if (startShowStickerPage)
			return;
		
		Global.InitClickTime ();
		
		string data = string.Empty;
		// The payload is ",token,1", built by appending to an empty string.
		data = data + "," + Global._accessToken;
		data = data + "," + 1;
		ManagerCommand.instanse.AddCommend ("getMissionStampSticker.php", data, CommandDelegate_GetMissionStampReward, 0.5f);
	}
	
	void CommandDelegate_GetMissionStampReward (int in_result, string in_data, int in_caching)
	{
		if (in_result == 1) {
			Protocol_GetMissionStampReward protocol = JsonFx.Json.JsonReader.Deserialize<Protocol_GetMissionStampReward> (in_data);
			// Status 200 marks the reward as taken and opens the sticker page. Status 401 or 412
			// shows an error box and restarts at once, and any other status or result does
			// nothing.
			if(protocol.stampStatus == 200) {
				getReward = true;
				Application.OpenURL(stickerURL + stickerID);
			} else if(protocol.stampStatus == 401 || protocol.stampStatus == 412) {
				WindowMessage messageBox = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
				messageBox._message = "通信エラーでミッションスタンプを受け取りに失敗しました。ゲーム再接続後にもう一度お試しください。";
				messageBox._textureName = "Error";
				messageBox.receiveObj = this.gameObject;
				messageBox.functionYes = "Reboot";
				messageBox.functionClose = "Reboot";
				ManagerCommand.ReBoot();
			}
		}
	}
	
	void Reboot() {
		ManagerCommand.ReBoot();
	}
	
	void RefleshProgressUI ()
	{
		// The slider gets the fraction of the target reached, so 3 of 10 gives 0.3.
		_sliderMission.value = (float)missionUserValue / (float)missionMaxValue;
		// Zero progress stays uncoloured and a full count is coloured as a whole. Partial progress
		// colours only the user value, so 3 of 10 becomes [FBD300]3[FFFFFF]/10.
		if (missionUserValue == 0)
			_textMissionCount.text = missionUserValue.ToString () + "/" + missionMaxValue.ToString ();
		else if (missionUserValue == missionMaxValue) {
			_textMissionCount.text = "[FBD300]" + missionUserValue.ToString () + "/" + missionMaxValue.ToString ();
		} else {
			_textMissionCount.text = "[FBD300]" + missionUserValue.ToString () + "[FFFFFF]/" + missionMaxValue.ToString ();
		}
	}
	
	bool CheckCompleteMission ()
	{
		// Both conditions must hold, so an incomplete mission or an ended event greys out the
		// button.
		if (ManagerMissionStamp.instance.IsMissionStampEventOn () && isComplete > 0)
			return true;
		return false;
	}
	
	void EnableBtn (bool enable)
	{
		// Turning the collider off stops clicks from reaching the button, and the grey sprite is
		// swapped in with it.
		if (enable) {
			_objBtnOk.GetComponent<BoxCollider>().enabled = true;
			_imgBtnOKBG.spriteName = "butTile1";
		} else {
			_objBtnOk.GetComponent<BoxCollider>().enabled = false;
			_imgBtnOKBG.spriteName = "BT_middle4_gray";

		}
	}
	
	void OnDestroy ()
	{
		instance = null;
	}
	
	void OnLevelWasLoaded (int level)
	{
		// Closes the window whenever a new scene loads.
		ManagerMenu.instance.DestroyWindow (this, true, null);
	}
	
	string GetEventTime(){
		return Global.GetDateTime(ManagerData.Instance.GetMissionStampEventLimitTime()).ToString("yyyy.MM.dd");
	}
	
	string RefleshLeftTime ()
	{
		int totalSeconds = Global.LeftTime(ManagerData.Instance.GetMissionStampEventLimitTime());
		// Negative remaining time is clamped to zero, so the countdown stops at all zeros.
		if(totalSeconds < 0)
			totalSeconds = 0;
		
		string txt = string.Empty;
		// Days appear only when at least one full day remains, so 90061 seconds gives 1日 01時間 01分
		// 01秒.
		int temp = totalSeconds / 86400;
		if (temp > 0)
			txt = txt + temp + "日 ";
		
		txt = txt + string.Format("{0:D2}", totalSeconds / 3600 % 24) + "時間 ";
		txt = txt + string.Format("{0:D2}", totalSeconds / 60 % 60) + "分 ";
		txt = txt + string.Format("{0:D2}", totalSeconds % 60) + "秒";
		
		return txt;
	}
	
	void BtnClose(){		
		ManagerMenu.instance.DestroyWindow (this, false, null);
	}
	
	void Update() {
		_textLimitTime.text = RefleshLeftTime();
	}
}

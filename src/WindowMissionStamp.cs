/*
 * Shows mission stamp progress and lets the player claim the reward once the mission is complete.
 * The opener calls SetMissionStampData, which stores the values and redraws the background,
 * message, progress bar and button state. Claiming sends a request: a status of 200 opens the
 * sticker page for stickerID, while 401 or 412 shows an error and reboots. Update overwrites the
 * limit label every frame with a live countdown.
 */
using UnityEngine;
using System;
using JsonFx.Json;

public class WindowMissionStamp : WindowBase 
{
	public static WindowMissionStamp instance = null;
	[NonSerialized]
	public Transform _transform;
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

	private bool lineStickerPageEnd = false;
	private bool startShowStickerPage = false;
	private bool getReward = false;

	private string stickerURL = "http://line.me/R/shop/detail/";
	private string stickerID = string.Empty;

	//コンストラクタ
	public WindowMissionStamp() 
	{
	}

	void Awake()
	{
		base.Awake();
		instance = this;
		_transform = transform;
	}

	// Use this for initialization
	void Start () 
	{
		base.Start();
	}

	//ミッションスタンプに必要な情報をセットして再描画
	public void SetMissionStampData(int userValue, int maxValue,string stickerID, int isComplete)
	{
		missionUserValue = userValue;
		missionMaxValue = maxValue;
		this.stickerID = stickerID;
		this.isComplete = isComplete;

		RefleshUI();
	}

	void RefleshUI()
	{
		//背景
		_imgBG.mainTexture = ManagerWorld.instanse.MissionStampBG as Texture;
		_imgBG.MakePixelPerfect();
		//有効期限
		_textLimitTime.text = GetEventTime();
		// The message shows the goal count in place of [0].
		_textMissionMsg.text = Global._instanse.GetString(EString.WindowMissionStamp_Msg).Replace("[0]", missionMaxValue.ToString());
		_textBtn.text = Global._instanse.GetString(EString.WindowMissionStamp_Btn);

		//進捗バー描画
		RefleshProgressUI();
		//獲得ボタン設定
		//ミッション完了の場合はボタンを有効にする、そうでない場合は無効にする
		EnableBtn(CheckCompleteMission());
	}

	//スタンプ受け取ボタンクリック
	void GetReward()
	{
		// Returns early if the global click guard refuses or the sticker page has started showing.
		// The parameter string starts with a comma; for example, token abc gives ",abc,0".
		if(!Global.CanClickButton())
			return ;
		if(startShowStickerPage)
			return ;
		Global.InitClickTime();
		string str = string.Empty;
		str += "," + Global._accessToken;
		str += "," + "0";
		ManagerCommand.instanse.AddCommend("getMissionStampSticker.php", str, new CommandDelegate(CommandDelegate_GetMissionStampReward), 0.5f);
	}
	
	void CommandDelegate_GetMissionStampReward(int in_result, string in_data, int in_caching)
	{
		if(in_result == 1)
		{
			Protocol_GetMissionStampReward msg = JsonReader.Deserialize<Protocol_GetMissionStampReward>(in_data);
			if(msg.stampStatus == 200 ) 
			{//OK
				getReward = true;
				//ウェブページへ移行
				Application.OpenURL(stickerURL + stickerID);
			}
			else if(msg.stampStatus == 401 || msg.stampStatus == 412) 
			{//401: 認証エラー 412:利用権限がない
				WindowMessage msgWindow = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).GetComponent<WindowMessage>();
				msgWindow._message = "通信エラーでミッションスタンプを受け取りに失敗しました。ゲーム再接続後にもう一度お試しください。";
				msgWindow._textureName = "Error";
				msgWindow.receiveObj = gameObject;
				msgWindow.functionYes = "Reboot";
				msgWindow.functionClose = "Reboot";
				// The reboot starts right away, and both dialog buttons also point to Reboot.
				ManagerCommand.ReBoot();
			}
		}
	}

	void Reboot()
	{
		ManagerCommand.ReBoot();
	}

	//進捗バー描画
	void RefleshProgressUI()
	{
		// Sets the slider to the fraction of the goal; for example, 3 of 10 gives 0.3.
		_sliderMission.value = (float)missionUserValue / (float)missionMaxValue;

		// The label uses NGUI colour tags. Zero progress is plain, a full goal is coloured whole,
		// and partial progress colours only the count, e.g. "[FBD300]3[FFFFFF]/10".
		if(missionUserValue == 0)
		{
			//進捗バー0の場合、色なしで表示
			_textMissionCount.text = missionUserValue.ToString() + "/" + missionMaxValue.ToString();
		}
		else if( missionUserValue == missionMaxValue)
		{
			//最大値に到達した場合
			_textMissionCount.text = "[FBD300]" + missionUserValue.ToString() + "/" + missionMaxValue.ToString();
		}
		else
		{
			//それ以外
			_textMissionCount.text = "[FBD300]" + missionUserValue.ToString() + "[FFFFFF]/" + missionMaxValue.ToString();
		}
		
	}

	//ミッションスタンプの完了状況をチェック
	bool CheckCompleteMission()
	{
		// Both the global mission stamp switch and a positive isComplete are required.
		if(MonoSingleton<ManagerData>.Instance.IsMissionStampOn() && isComplete > 0)
		{
			//true=完了
			return true;
		}
		else
		{
			return false;
		}
	}

	//ボタンの応答設定
	void EnableBtn(bool enable)
	{
		if(enable)
		{
			// Disabling the collider makes the button ignore taps, and the grey sprite shows that
			// state.
			_objBtnOk.GetComponent<BoxCollider>().enabled = true;
			_imgBtnOKBG.spriteName = "butTile1";
		}
		else
		{
			_objBtnOk.GetComponent<BoxCollider>().enabled = false;
			_imgBtnOKBG.spriteName = "BT_middle4_gray";
		}
	}

	void OnDestroy() 
	{
		//clear referneces
		instance = null;
	}
	
	void OnLevelWasLoaded(int level)
	{
		//load scene時はUIを無視して削除する
		ManagerMenu.instance.DestroyWindow(this, true);
	}

	string GetEventTime()
	{
		return Global.GetDateTime(MonoSingleton<ManagerData>.Instance.GetMissionStampLimitTime()).ToString("yyyy.MM.dd");
	}
	
	/// <summary>
	/// Splits the remaining seconds, clamped at 0, into days, hours, minutes and seconds; days
	/// appear only when there is at least one. For example, 90061 gives "1日 01時間 01分 01秒".
	/// </summary>
	string RefleshLeftTime()
	{
		int leftTime = Global.LeftTime(MonoSingleton<ManagerData>.Instance.GetMissionStampLimitTime());
		if(leftTime < 0)
		{
			leftTime = 0;
		}
		string info = string.Empty;
		int day = leftTime / 86400;
		if((day) > 0)
		{
			info += day + "日 ";
		}
		info += string.Format("{0:D2}", (leftTime / 3600) % 24) + "時間 ";
		info += string.Format("{0:D2}", (leftTime / 60) % 60) + "分 ";
		info += string.Format("{0:D2}", (leftTime) % 60) + "秒";
		return info;
	}

	void BtnClose()
	{
		ManagerMenu.instance.DestroyWindow(this);
	}

	void Update () 
	{
		// Replaces the date text set in RefleshUI every frame.
		_textLimitTime.text = RefleshLeftTime();
	}
}

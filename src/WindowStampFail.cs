/*
 * Shows the stage-failed window for event stamp stages, with exit and restart buttons and a
 * failure text image chosen by system language. `_time` grows in Update and gates each button so
 * presses within 0.5 seconds are ignored. Exit and close both load the menu scene, and retry opens
 * the ready window.
 */
using UnityEngine;

/// <summary>
/// ステージ失敗ウィンドウ
/// </summary>
public class WindowStampFail : WindowBase
{
	public static WindowStampFail instance = null;

	public UILabel _textTitle;
	public UILabel _textBtnExit;
	public UILabel _textBtnRestart;

	/// <summary>
	/// ボタン押下ウェイト用時間
	/// </summary>
	private float _time;
	public UITexture _textureInfo;
	
	void Awake()
	{
        base.Awake();
        instance = this;
    }

	void Start()
	{
		base.Start();
		_textBtnExit.text = Global._instanse.GetString(EString.Btn_Exit);
		_textBtnRestart.text = Global._instanse.GetString(EString.Btn_Restart);
		// Japanese and Korean get their own image, and every other language falls back to the
		// English one.
		if(Global.systemLanguage == CurrLang.eJapan){
			_textureInfo.mainTexture = Resources.Load("Text/Jp/text_failed") as Texture;
			_textureInfo.MakePixelPerfect();
		}else
		if(Global.systemLanguage == CurrLang.eKorean){
			_textureInfo.mainTexture = Resources.Load("Text/Kr/text_failed") as Texture;
			_textureInfo.MakePixelPerfect();
		}else{
			_textureInfo.mainTexture = Resources.Load("Text/En/text_failed") as Texture;
			_textureInfo.MakePixelPerfect();
		}

		_textTitle.text = Global._instanse.GetString(EString.StageFail_Title) + " " + (ManagerWorld._selectStage - 5000) + "-" + ManagerWorld._selectStageEventStage;
	}
	
	void Update()
	{
		_time += Global._deltaTime;
	}
	
	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true, null);
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void BtnRetry()
	{
		if(_time < 0.5f) {
			return;
		}
		_time = 0;
		
		// Opens the ready window only if none exists, but marks it live in both cases.
		if(WindowReady.instance == null) {
			ManagerMenu.instance.OpenWindow("WindowReady", true, false, null);
		}
		WindowReady._liveWindow = true;
	}
	
	void BtnExit()
	{
		if(_time < 0.5f) {
			return;
		}
		_time = 0;

		Loading._loadScreenName = "Menu";
		Object.Instantiate(Global._instanse._spineLoading);
	}
	
	void BtnClose()
	{
		if(_time < 0.5f) {
			return;
		}
		_time = 0;
		
		Loading._loadScreenName = "Menu";
		Object.Instantiate(Global._instanse._spineLoading);
	}
}

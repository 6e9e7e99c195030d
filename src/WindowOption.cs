/*
 * Runs the settings window: localized labels, toggles for background music, sound effects, local
 * push and clover messages, and buttons that open other windows, boards, a tutorial or external
 * pages. The music, effects and push toggles flip a Global flag, store it as 1 or 0 in PlayerPrefs
 * and redraw the check sprites through Reflesh. The clover message toggle instead sends a server
 * command and flips the profile flag only after a successful reply. Start waits one frame before
 * filling labels, then hides the LINE Q, purchase info, coupon and stamp buttons based on the
 * language and on values from the CDN data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class WindowOption : WindowBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; other windows can check it for null before opening a
	/// second copy.
	/// </summary>
	public static WindowOption instance = null;
	[System.NonSerialized]
	public Transform _transform; // this.transform 저장용
	
	public PokoButton _btnBGM;
	public PokoButton _btnSoundEffect;
	public PokoButton _btnNotifications;
	public PokoButton _btnCloverMessage;
	public UISprite _spriteBGM;
	public UISprite _spriteSoundEffect;
	public UISprite _spriteNotifications;
	public UISprite _spriteCloverMessage;
	
	public UILabel _version;
	public UILabel _textcSound;
	public UILabel _textcLocalPush;
	public UILabel _textcSoundEffect02;
	public UILabel _textcCloverMessage;
	
	public UILabel _textTitle;
	public UILabel _textBtnNotice;
	public UILabel _textBtnHelp;
	public UILabel _textBtnAppleSong;
	public UILabel _textBtnLanguage;
	public UILabel _textBtnInformation;
	public UILabel _textBtnCoupon;

	public UILabel _textLineQ;
	public GameObject _objLineQButton;
	public GameObject _objCouponButton;
	public GameObject _objBuyInfoButton;
	public GameObject _objStampButton;
	
	//----------------------------------------------------------------
	void Awake()
	{
		base.Awake();
		
		instance = this;
		
		_transform = transform;

		// The four toggle buttons get a small press scale and no color effect; Reflesh later
		// switches their loop animation on and off.
		_btnBGM._scale = 0.08f;
		_btnBGM.effectColor = false;

		_btnSoundEffect._scale = 0.08f;
		_btnSoundEffect.effectColor = false;

		_btnNotifications._scale = 0.08f;
		_btnNotifications.effectColor = false;

		_btnCloverMessage._scale = 0.08f;
		_btnCloverMessage.effectColor = false;
	}

	//----------------------------------------------------------------
	IEnumerator Start()
	{
		base.Start();
		// Yields one frame before touching labels and CDN data.
		yield return null;
		_textTitle.text = Global._instanse.GetString(EString.eOption_Title);
		_textBtnNotice.text = Global._instanse.GetString(EString.eOption_Notice);
		_textBtnHelp.text = Global._instanse.GetString(EString.eOption_Help);
		_textBtnAppleSong.text = Global._instanse.GetString(EString.eOption_AppleSong);
		_textBtnInformation.text = Global._instanse.GetString(EString.eOPtion_Information);
		_textBtnLanguage.text = Global._instanse.GetString(EString.eOption_Language);

		_textcSound.text = Global._instanse.GetString(EString.eOption_cBgm);
		_textcSoundEffect02.text = Global._instanse.GetString(EString.eOption_cSound);
		_textcLocalPush.text = Global._instanse.GetString(EString.eOption_cLocalPush);
		_textcCloverMessage.text = Global._instanse.GetString(EString.eOption_cCloverMessage);
		Reflesh();

		// Japanese text gets tighter spacing. The information label is also forced to a single
		// line and nudged 8 down and 5 left, while other languages allow two lines.
		if(Global.systemLanguage == CurrLang.eJapan)
		{
			_textBtnAppleSong.spacingX = -10;
		}
		if(Global.systemLanguage == CurrLang.eJapan)
		{
			_textBtnInformation.maxLineCount = 1;
			_textBtnInformation.spacingX = 0;
			_textBtnInformation.spacingY = 0;
			_textBtnInformation.transform.localPosition += Vector3.down * 8 + Vector3.left * 5;
		}
		else
		{
			_textBtnInformation.maxLineCount = 2;
			_textBtnInformation.spacingX = 2;
			_textBtnInformation.spacingY = -16;
		}
		_version.text = "v" + Global.appVersion;
		//line Q 버튼 info cdn 값에 따라서 표시.
		if(ManagerCdn.instanse._cdnData.lineq == 0)
			_objLineQButton.gameObject.SetActive(false);

		//line Q 버튼은 일본에서만 표시.
		if(Global.systemLanguage != CurrLang.eJapan)
		{
			// Outside Japan, both the LINE Q and purchase info buttons are hidden regardless of
			// the CDN value checked above.
			_objLineQButton.gameObject.SetActive(false);
			_objBuyInfoButton.gameObject.SetActive(false);
		}

		// Each listed language has its own coupon flag in the CDN data, and a value of 0 hides the
		// button. Languages not listed here keep the coupon button visible.
		if(Global.systemLanguage == CurrLang.eJapan)
		{
			if(ManagerCdn.instanse._cdnData.cpjp == 0)
				_objCouponButton.gameObject.SetActive(false);
		}
		else if(Global.systemLanguage == CurrLang.eUSORUK)
		{
			if(ManagerCdn.instanse._cdnData.cpus == 0)
				_objCouponButton.gameObject.SetActive(false);
		}
		else if(Global.systemLanguage == CurrLang.eTaiwan)
		{
			if(ManagerCdn.instanse._cdnData.cptw == 0)
				_objCouponButton.gameObject.SetActive(false);
		}
		else if(Global.systemLanguage == CurrLang.eThailand)
		{
			if(ManagerCdn.instanse._cdnData.cpth == 0)
				_objCouponButton.gameObject.SetActive(false);
		}
		else if(Global.systemLanguage == CurrLang.eKorean)
		{
			if(ManagerCdn.instanse._cdnData.cpkr == 0)
				_objCouponButton.gameObject.SetActive(false);
		}

		// 스탬프 랠리 관련
		int left = Global.LeftTime(ManagerCdn.instanse._cdnData.stt);
		// The stamp button stays visible only while ManagerData reports a stamp event.
		if(MonoSingleton<ManagerData>.Instance.OnEventStamp() == false)
			_objStampButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// For each toggle, the on state loops the button animation and shows the on sprite. The off
	/// state resets the root scale to one, since the loop may have left it scaled, stops the loop
	/// and shows the off sprite.
	/// </summary>
	void Reflesh()
	{
		if(Global._bgm)
		{
			_btnBGM.bLoopAnimation = true;
			_spriteBGM.spriteName = "itemCheck_on";
		}
		else
		{
			_btnBGM._rootTransform.localScale = Vector3.one;
			_btnBGM.bLoopAnimation = false;
			_spriteBGM.spriteName = "itemCheck_off_B";
		}
		
		if(Global._localPush)
		{
			_btnSoundEffect.bLoopAnimation = true;
			_spriteSoundEffect.spriteName = "itemCheck_on";
		}
		else
		{
			_btnSoundEffect._rootTransform.localScale = Vector3.one;
			_btnSoundEffect.bLoopAnimation = false;
			_spriteSoundEffect.spriteName = "itemCheck_off_B";
		}
		
		if(Global._soundEffect)
		{
			_btnNotifications.bLoopAnimation = true;
			_spriteNotifications.spriteName = "itemCheck_on";
		}
		else
		{
			_btnNotifications._rootTransform.localScale = Vector3.one;
			_btnNotifications.bLoopAnimation = false;
			_spriteNotifications.spriteName = "itemCheck_off_B";
		}

		// Any _msgOn value above zero counts as on.
		if(MonoSingleton<ManagerData>.Instance._myProfile._msgOn > 0)
		{
			_btnCloverMessage.bLoopAnimation = true;
			_spriteCloverMessage.spriteName = "itemCheck_on";
		}
		else
		{
			_btnCloverMessage._rootTransform.localScale = Vector3.one;
			_btnCloverMessage.bLoopAnimation = false;
			_spriteCloverMessage.spriteName = "itemCheck_off_B";
		}
	}

	void BtnCheckBoxBGM()
	{
		// Flips the flag, stores 1 or 0 under optSoundBgm, and starts or stops the music
		// immediately, so the sound changes before the sprites redraw.
		Global._bgm = !Global._bgm;
		
		if(Global._bgm)
			PlayerPrefs.SetInt("optSoundBgm", 1);
		else
			PlayerPrefs.SetInt("optSoundBgm", 0);

		if(Global._bgm)
			ManagerWorld.instanse.PlayBGM();
		else
			ManagerWorld.instanse.StopBGM();
		
		Reflesh();
	}

	void BtnCheckBoxSoundEffect02()
	{
		Global._soundEffect = !Global._soundEffect;
		
		if(Global._soundEffect)
			PlayerPrefs.SetInt("optionEff", 1);
		else
			PlayerPrefs.SetInt("optionEff", 0);
		
		Reflesh();
	}

	void BtnCheckLocalPush()
	{
		Global._localPush = !Global._localPush;
		
		if(Global._localPush)
			PlayerPrefs.SetInt("optionLPush", 1);
		else
			PlayerPrefs.SetInt("optionLPush", 0);
		
		// Turning push on reschedules the animal and clover notifications; turning it off clears
		// every local push message.
		if(Global._localPush) {
			MonoSingleton<ManagerData>.Instance.RefleshPushLocalService_Animal();
			MonoSingleton<ManagerData>.Instance.RefleshPushLocalService_Clover();
		} else {
			MonoSingleton<ManagerData>.Instance.AllLocalPushMessageOff();
		}
		
		Reflesh();
	}

	void BtnCheckBoxCloverMessage()
	{
		// Sends the opposite of the current state as a comma-prefixed argument, e.g. currently on
		// sends ",0". The local flag stays unchanged until the command's reply arrives.
		string s = string.Empty;
		if(MonoSingleton<ManagerData>.Instance._myProfile._msgOn > 0)
		{
			s += ",0";
		}
		else
		{
			s += ",1";
		}
		ManagerCommand.instanse.AddCommend("setMsgOn.php", s, CommandDelegate_CloverMessage, 0.5f);
	}
    
    /// <summary>
    /// Only a result of 1 flips _msgOn and redraws; any other result leaves the toggle as it was.
    /// </summary>
    void CommandDelegate_CloverMessage(int in_result, string in_data, int in_caching)
	{
		if(in_result == 1)
		{
			if(MonoSingleton<ManagerData>.Instance._myProfile._msgOn > 0)
			{
				MonoSingleton<ManagerData>.Instance._myProfile._msgOn = 0;
			}
			else
			{
				MonoSingleton<ManagerData>.Instance._myProfile._msgOn = 1;
			}
			Reflesh();
		}
	}

	void BtnStamps()
	{
		if(ManagerMenu.CheckOffineMessage()==true)
			return;

		if(WindowStampList._instance == null)
			ManagerMenu.instance.OpenWindow("WindowStampList");

		return;
	}
	
	void BtnBuyInfo()
	{
		if(WindowPurchaseInfo._instance == null)
			ManagerMenu.instance.OpenWindow("WindowPurchaseInfo");
	}

	void BtnNotices()
	{
		MonoSingleton<ManagerData>.Instance.ShowBoard("notice", string.Empty, string.Empty);
	}
	
	void BtnHelp()
	{
		MonoSingleton<ManagerData>.Instance.ShowBoard("help", string.Empty, string.Empty);
	}

	void BtnTutorial()
	{
		// Starts the tutorial only if no tutorial root exists. When the sound-effect flag is set,
		// the world's AudioSource is stopped first.
		if (TutorialRoot.instance == null)
		{
			if (ManagerWorld.instanse != null)
			{
				if (Global._soundEffect == true)
				{
					(ManagerWorld.instanse.GetComponent<AudioSource>() as AudioSource).Stop();
				}
			}
			
			GameObject target = Resources.Load("Prefab/Tutorial Root") as GameObject;
			GameObject.Instantiate(target);
		}
	}
	
	void BtnLanguage()
	{
		if(WindowSelectLanguage.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowSelectLanguage");
		}
	}

	void BtnLineQ()
	{
		Application.OpenURL("http://qa.example/m/tag/4786");
	}
	
	void BtnCoupon()
	{
		if(WindowCoupon._instance == null)
			ManagerMenu.instance.OpenWindow("WindowCoupon");

		return;
	}
	
	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// A scene load closes this window through DestroyWindow with true as the second argument.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this,true);
	}

	void BtnClose()
	{
		ManagerMenu.instance.DestroyWindow(this);
	}

	/// <summary>
	/// Quits the application only when the command reports success.
	/// </summary>
	void CommandDelegate_AllClear(int in_result, string in_data, int in_caching)
	{
		if(in_result == 1)
		{
			Application.Quit();
		}
	}
	
	
	/// <summary>
	/// On success, deletes every PlayerPrefs key and saves before quitting, so the next launch
	/// starts with no stored settings.
	/// </summary>
	void CommandDelegate_GameReset(int in_result, string in_data, int in_caching)
	{
		if(in_result == 1)
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();

			Application.Quit();
		}
	}
}

/*
 * Failure popup for a bingo stage. On Start it fills localized button and title labels, picks a
 * failure-text image by system language and logs the play end. Its buttons then either reopen the
 * ready window or load the Menu scene. The static instance is set in Awake and cleared in
 * OnDestroy, so other code can check whether the popup is open.
 */
using System;
using UnityEngine;

public class WindowBingoFail : WindowBase
{
	[SerializeField]
	private UILabel textTitle;

	[SerializeField]
	private UILabel textBtnExit;

	[SerializeField]
	private UILabel textBtnRestart;

	[SerializeField]
	private UITexture textureInfo;

	public static WindowBingoFail instance;

	public WindowBingoFail()
	{
	}

	private void Awake()
	{
		base.Awake();
		instance = this;
	}

	private void Start()
	{
		base.Start();
		textBtnExit.text = Global._instanse.GetString(EString.Btn_Exit);
		textBtnRestart.text = Global._instanse.GetString(EString.Btn_Restart);
		textTitle.text = Global._instanse.GetString(EString.BINGO_STAGE_TITLE);
		// Japanese and Korean have their own image, and every other language falls back to the
		// English one.
		if (Global.systemLanguage == CurrLang.eJapan)
		{
			textureInfo.mainTexture = (Resources.Load("Text/Jp/text_failed") as Texture);
			textureInfo.MakePixelPerfect();
		}
		else if (Global.systemLanguage == CurrLang.eKorean)
		{
			textureInfo.mainTexture = (Resources.Load("Text/Kr/text_failed") as Texture);
			textureInfo.MakePixelPerfect();
		}
		else
		{
			textureInfo.mainTexture = (Resources.Load("Text/En/text_failed") as Texture);
			textureInfo.MakePixelPerfect();
		}
		MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eNormal, 0);
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private new void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true, null);
	}

	/// <summary>
	/// Opens WindowReady only when none exists, but marks it live in both cases.
	/// </summary>
	private void BtnRetry()
	{
		if (!Global.CanClickButton())
		{
			return;
		}
		Global.InitClickTime();
		if (WindowReady.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowReady", true, false, null);
		}
		WindowReady._liveWindow = true;
	}

	private void BtnExit()
	{
		if (!Global.CanClickButton())
		{
			return;
		}
		Global.InitClickTime();
		// Setting User.openBingo before loading Menu is the one difference from BtnClose.
		User.openBingo = true;
		Loading._loadScreenName = "Menu";
		UnityEngine.Object.Instantiate(Global._instanse._spineLoading);
	}

	private void BtnClose()
	{
		if (!Global.CanClickButton())
		{
			return;
		}
		Global.InitClickTime();
		Loading._loadScreenName = "Menu";
		UnityEngine.Object.Instantiate(Global._instanse._spineLoading);
	}
}

/*
 * Shows a start-up notice popup whose image is fetched from the CDN for the current system
 * language, along with invite, link and "don't show again" controls. Awake hides the image and
 * buttons and starts a coroutine that requests the image every frame until a texture arrives. Once
 * it arrives, the coroutine shows the image, hides the loading label and enables the buttons.
 * Start fills the localized labels, reapplies the stored texture and moves the image up by 425
 * units. Closing with the check box ticked stores a future time in PlayerPrefs under the key
 * WindowNoticeStart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class WindowNoticeStart : WindowBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is non-null only while a popup instance exists.
	/// </summary>
	[System.NonSerialized]public static WindowNoticeStart _instance;
	[System.NonSerialized]public Transform _transform; // this.transform 저장용

	public UILabel _textMessage;
	public ItemNotice _objItem;
	public UIGrid _grid;
	public UIPanel _viewPanel;
	public Transform _viewTransform;
	public UISprite _btnCheck;
	public UILabel _textLoading;
	/// <summary>
	/// Toggled by BtnCheck; only while it is true does BtnClose write the suppression time.
	/// </summary>
	[System.NonSerialized]public bool _check = false;
	[System.NonSerialized]public IEnumerator _e;
	public PokoButton _btnInvite;
	public PokoButton _btnUrl;
	public UILabel _btnInviteText;
	public UILabel _btnUrlText;
	public UILabel loadingLabel;

	private bool _load = false;

	private Texture imgNotice;

	//----------------------------------------------------------------
	void Awake()
	{
		base.Awake();

		_instance = this;

		_transform = transform;
		// The image and buttons stay hidden until DoNoticeTextureLoaded gets a texture and calls
		// ButtonEnable(true).
		ButtonEnable(false);
		NoticeTextureLoaded();
	}

	void Start()
	{
		base.Start();

		_textMessage.text = Global._instanse.GetString(EString.eMessageBox_Notice);

		if(Global.systemLanguage == CurrLang.eJapan){
			_btnInviteText.text = "今すぐ友だちを招待";
			_btnUrlText.text = "詳細はこちら";
		}else{
			_btnInviteText.text = "Invite Friends Now!";
			_btnUrlText.text = "Tapping Here is Key!";
		}
		
		_objItem._textureNotice.mainTexture = imgNotice as Texture2D;
		_objItem._textureNotice.MakePixelPerfect();
		_objItem._textureNotice.transform.localScale = Vector3.one;
		_objItem._textureNotice.transform.localPosition += Vector3.up * 425;
	}

	//----------------------------------------------------------------
	void BtnClose()
	{
		// Only a ticked box records the time, which is the current time plus the offset, e.g. 1000
		// + 259200 = 260200.
		if(_check)
			PlayerPrefs.SetInt("WindowNoticeStart", Global.GetTime() + 259200); // 259200초 = 3일

		ManagerMenu.instance.DestroyWindow(this);
	}
	
	//----------------------------------------------------------------
	void OnWindowOpen()
	{
		// Keeps the scroll view panel drawn just above the window's own panel, e.g. window depth
		// 10 gives view depth 11.
		_viewPanel.depth = _panel.depth + 1;
	}
	
	void BtnInvite()
	{
		// The offline check runs first. Guests then get a login prompt instead of the invite
		// window, and the invite window opens only if none exists.
		if(ManagerMenu.CheckOffineMessage()==true)
			return;
		
		if(Global._guestLogin == true)
		{
			ManagerMenu.MessageGuestLogin();
		}
		else
		{
			if(WindowFriendInvite.instance == null)
				ManagerMenu.instance.OpenWindow("WindowFriendInvite");
		}
		return;
	}
	
	void BtnUrl()
	{
		Application.OpenURL("http://game-blog.example/archives/40345268.html");
	}
	
	void BtnCheck()
	{
		// The sprite swaps between the checked and unchecked art, and MakePixelPerfect resizes the
		// widget to the new sprite.
		_check = !_check;
		
		if(_check)
		{
			_btnCheck.spriteName = "button_check1";
			_btnCheck.MakePixelPerfect();
		}
		else
		{
			_btnCheck.spriteName = "button_check0";
			_btnCheck.MakePixelPerfect();
		}
	}
	
	//----------------------------------------------------------------
	IEnumerator CreateNotice()
	{
		_objItem._textureNotice.mainTexture = imgNotice as Texture2D;
		_objItem._textureNotice.MakePixelPerfect();
		_objItem._textureNotice.transform.localScale = Vector3.one;
		_objItem._textureNotice.transform.localPosition += Vector3.up * 420;
		
		yield return null;
	}
	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this,true);
	}
	void OnDestroy()
	{
		_instance = null;
	}

	private void NoticeTextureLoaded()
	{	
		StartCoroutine(DoNoticeTextureLoaded());
	}

	private IEnumerator DoNoticeTextureLoaded()
	{
		while (true)
		{
			// Japan, Taiwan and Thailand each get their own image suffix; every other language
			// falls back to the En image.
			string s = Global.cdnAddress + "/notice/";
			if(Global.systemLanguage == CurrLang.eJapan){
				s += "startPopup_Jp";
			}else if(Global.systemLanguage == CurrLang.eTaiwan){
				s += "startPopup_Ta";
			}else if(Global.systemLanguage == CurrLang.eThailand){
				s += "startPopup_Th";
			}else {
				s += "startPopup_En";
			}
			
			// Drives the loader enumerator by hand and forwards each yielded value, so this
			// coroutine waits exactly as the loader does; the final Current holds the result.
			IEnumerator e = PhotoHelp.WWW_LoadImage(s);
			while (e.MoveNext())
			{
				yield return e.Current; 
			}
			
			// A null result means no texture was loaded, so the loop waits one frame and requests
			// again, with no retry limit.
			if(e.Current != null)
			{
				imgNotice = e.Current as Texture;
				_objItem._textureNotice.mainTexture = imgNotice as Texture2D;
				_objItem._textureNotice.MakePixelPerfect();
				loadingLabel.gameObject.SetActive(false);
				ButtonEnable(true);
				break;
			}
			
			yield return null;
		}

		yield return null;
	}

	private void ButtonEnable(bool isEnable){
		_objItem.gameObject.SetActive(isEnable);
		_btnInvite.gameObject.SetActive(isEnable);
		_btnUrl.gameObject.SetActive(isEnable);
	}
}

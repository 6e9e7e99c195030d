/*
 * Shows a notice image described by _data, which the opener must set before Start. Start loads the
 * image in the background; OnWindowOpen waits until it has loaded, then places it and positions
 * the OK button from _data. Closing with the check box on stores a time in PlayerPrefs under the
 * notice name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using JsonFx.Json;

public class WindowNotice : WindowBase 
{
	[NonSerialized]
	public static WindowNotice 	_instance = null;
	[NonSerialized]
	public Transform _transform;
	[NonSerialized]
	public CdnNotice			_data;
	public UILabel				_textMessage;
	
	public ItemNotice	_objItem;
	public UIGrid		_grid;
	public UIPanel		_viewPanel;
	public Transform 	_viewTransform;
	
	public UISprite		_btnCheck;
	
	public UILabel		_textLoading;
	
	bool		_load = false;
	[NonSerialized]
	public bool			_check = false;
	
	Texture			imgNotice;
	[NonSerialized]
	public IEnumerator	_e;
	
	//コンストラクタ
	public WindowNotice() 
	{
	}
	
	void Awake()
	{
		base.Awake();
		_instance = this;
		_transform = transform;
	}
	
	// Use this for initialization
	void Start () 
	{
		base.Start();
		_textMessage.text = Global._instanse.GetString(EString.eMessageBox_Notice);

		StartCoroutine(LoadNoticeData());
	}
	
	void BtnClose()
	{
		if(_check)
		{
			// The stored value is Global.GetTime() plus 259200, keyed by the notice name.
			PlayerPrefs.SetInt(_data.na, Global.GetTime() + 259200);
		}
		ManagerMenu.instance.DestroyWindow(this);
	}
	
	void OnWindowOpen()
	{
		StartCoroutine(CreateNotice());
	}
	

	
	void BtnCheck()
	{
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
	
	
	
	IEnumerator LoadNoticeData()
	{
		// A name containing "_csh" gets a language suffix in its place; for example, event_csh.png
		// becomes event_ja.png for Japanese. Languages not listed get the English suffix.
		string str = Global.cdnAddress + "/notice/" + _data.na;
		if(_data.na.Contains("_csh"))
		{
			if(Global.systemLanguage == CurrLang.eJapan)
			{
				str = Global.cdnAddress + "/notice/" + _data.na.Replace("_csh", "_ja");
			}
			else if(Global.systemLanguage == CurrLang.eTaiwan)
			{
				str = Global.cdnAddress + "/notice/" + _data.na.Replace("_csh", "_ta");
			}
			else if(Global.systemLanguage == CurrLang.eThailand)
			{
				str = Global.cdnAddress + "/notice/" + _data.na.Replace("_csh", "_th");
			}
			else
			{
				str = Global.cdnAddress + "/notice/" + _data.na.Replace("_csh", "_en");
			}
		}
		// The loader is stepped by hand so its yields pass through this coroutine. Its last
		// Current is the loaded texture, and _load is set only when that is not null.
		IEnumerator e = PhotoHelp.WWW_LoadImage(str, false);
		while(e.MoveNext())
		{
			yield return e.Current;
		}
		if(e.Current != null)
		{
			_load = true;
			imgNotice = e.Current as Texture;
		}
		yield return null;
	}
	
	IEnumerator CreateNotice()
	{
		// Waits one frame at a time until LoadNoticeData has stored the image.
		while(!_load)
		{
			yield return null;
		}
		
		_objItem._textureNotice.mainTexture = (Texture2D)imgNotice;
		_objItem._textureNotice.MakePixelPerfect();
		_objItem._textureNotice.transform.localScale = new Vector3(1.16f, 1.16f, 1.0f);
		_objItem._textureNotice.transform.localPosition += Vector3.up * 416 + Vector3.right * 0.3f;
		
		Destroy(_textLoading.gameObject);
		_objItem._btnOk.gameObject.SetActive(true);
		_objItem._btnOk.transform.localPosition = new Vector3(_data.ubx, _data.uby, 1.0f);
		_objItem._btnOk.transform.localScale = new Vector3(_data.ubw, _data.ubh, 1.0f);
		// All four button values at zero means the notice has no button, so the button is removed.
		if(_data.ubx == 0 && _data.uby == 0 && _data.ubw == 0 && _data.ubh == 0)
		{
			Destroy(_objItem._btnOk.gameObject);
		}
		yield return null;
	}
	
	void OnLevelWasLoaded(int level)
	{
		//load scene時はUIを無視して削除する
		ManagerMenu.instance.DestroyWindow(this, true);
	}
	
	void OnDestroy() 
	{
		//clear referneces
		_instance = null;
	}
}

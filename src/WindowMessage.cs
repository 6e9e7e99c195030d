/*
 * A general message box. Callers open it through ManagerMenu and set its public fields before
 * Start runs. Start then lays out one or two buttons and the title, plus either centered text or
 * an image from Resources/Message with side text. Each button closes the window and, when a
 * matching function name is set, sends that message to receiveObj with this window's GameObject as
 * the argument.
 */
using System;
using UnityEngine;

public class WindowMessage : WindowBase
{
	[System.NonSerialized] public Transform _transform;
	
	public UITexture _textureInfo; //みんなのキャラランクをupしてね
	public UILabel _textInfoSide;//みんなのキャラランクをupしてね
	public UILabel _textInfoCenter;//みんなのキャラランクをupしてね
	public UILabel _textBtnOk;
	public UILabel _textBtnNo;
	public UILabel _textTitle;
	public PokoButton _btnOk;
	public PokoButton _btnNo;
	public PokoButton _btnClose;
	[System.NonSerialized] public bool _showNoBtn = false;
	[System.NonSerialized] public bool _hideCloseBtn = false;
	[System.NonSerialized] public string _message = string.Empty; //メッセージ
	
	[System.NonSerialized] public string _textureName = null; //表示するテクスチャの名前
	private UnityEngine.Texture _texture = null;
	
	[System.NonSerialized] public GameObject receiveObj; //見た目には影響しない
	[System.NonSerialized] public string functionYes; //見た目には影響しない
	[System.NonSerialized] public string functionNo; //見た目には影響しない
	[System.NonSerialized] public string functionClose;
	private float _clickTime = 0; //ダブルクリック防止
	
	public static WindowMessage instance = null;
	void Awake () 
	{
		base.Awake();
		instance = this;
		_transform = transform;
	}
	void Start()
	{
		base.Start();

		// When _showNoBtn is false, the No button is destroyed and OK is moved to x = 0 to centre
		// it, and its label reads OK instead of Yes.
		if (_showNoBtn)
		{
			_textBtnOk.text = Global._instanse.GetString(EString.Btn_Yes);
			_textBtnNo.text = Global._instanse.GetString(EString.Btn_No);
		}
		else
		{
			Vector3 leftPos = _btnOk.transform.localPosition;
			leftPos.x = 0;
			_btnOk.transform.localPosition = leftPos;
			
			_textBtnOk.text = Global._instanse.GetString(EString.Btn_OK);
			Destroy(_btnNo.gameObject);	
		}
		_textTitle.text = Global._instanse.GetString(EString.eMessageBox_Title);
		
		// A null _textureName selects the centered-text layout. Any other name loads "Message/"
		// plus that name from Resources; for example, "Gem" loads Message/Gem beside the side
		// text.
		if (_textureName == null)
		{
			_textInfoCenter.gameObject.SetActive(true);
			_textInfoCenter.text = _message;
		}
		else
		{
			_textureInfo.gameObject.SetActive(true);
			_texture = Resources.Load("Message/" + _textureName) as Texture;
			_textureInfo.mainTexture = _texture;
			_textureInfo.MakePixelPerfect();
			
			_textInfoSide.gameObject.SetActive(true);
			_textInfoSide.text = _message;
		}
		
		if (_hideCloseBtn)
		{
			Destroy(_btnClose.gameObject);
		}
	}
	
	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true, null);
	}
	
	void OnDestroy()
	{
		instance = null;
	}

    private void BtnOk()
	{
		// All three buttons share _clickTime, so a tap within 0.5 seconds of the last accepted tap
		// on any of them is ignored.
		if (Time.time - _clickTime < 0.5f) return;
		_clickTime = Time.time;
		
		ManagerMenu.instance.DestroyWindow(this, false, null);
		if (functionYes != null)
		{
			// DontRequireReceiver avoids an error if receiveObj has no method of that name, but
			// receiveObj must be set whenever a function name is.
			receiveObj.SendMessage(functionYes, gameObject, SendMessageOptions.DontRequireReceiver);
			functionYes = null;
		}
	}

    private void BtnNo()
	{
		if (Time.time - _clickTime < 0.5f) return;
		_clickTime = Time.time;
		
		ManagerMenu.instance.DestroyWindow(this, false, null);
		if (functionNo != null)
		{
			receiveObj.SendMessage(functionNo, gameObject, SendMessageOptions.DontRequireReceiver);
			functionNo = null;
		}
	}

    private void BtnClose()
	{
		if (Time.time - _clickTime < 0.5f) return;
		_clickTime = Time.time;
		
		ManagerMenu.instance.DestroyWindow(this, false, null);
		if (functionClose != null)
		{
			receiveObj.SendMessage(functionClose, gameObject, SendMessageOptions.DontRequireReceiver);
			functionClose = null;
		}
	}
}

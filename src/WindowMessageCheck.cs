/*
 * Shows a confirmation dialog whose text, close-button visibility and callbacks are set by the
 * opener before Start runs. OK and close both destroy the window and then call the named method on
 * receiveObj through SendMessage, clearing the name so it is sent only once. The check toggle
 * flips _check and its sprite. All three buttons share one 0.5-second press guard.
 */
using UnityEngine;

public class WindowMessageCheck : WindowBase 
{
	[System.NonSerialized]
	public Transform _transform;
	public static WindowMessageCheck instance = null;
	[System.NonSerialized]
	public bool _hideCloseBtn;
	
	public UILabel _textInfoCenter;
	
	public UILabel _textBtnOk;
	public UILabel _textTitle;
	
	public PokoButton _btnOk;
	public PokoButton _btnClose;
	
	public UISprite _checkSprite;
	public UILabel _checkText;
	[System.NonSerialized]
	public bool _check = true;

	[System.NonSerialized]
	public string _message = string.Empty;
	[System.NonSerialized]
	public string _textureName;
	Texture _texture;
	
	[System.NonSerialized]
	public GameObject	receiveObj;
	[System.NonSerialized]
	public string		functionYes;
	[System.NonSerialized]
	public string		functionClose;
	
	float _clickTime = 0.0f;
	//コンストラクタ
	public WindowMessageCheck() 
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
		// The OK button is centred horizontally whatever its prefab position.
		Vector3 pos = _btnOk.transform.localPosition;
		pos.x = 0.0f;
		_btnOk.transform.localPosition = pos;
		_textBtnOk.text = Global._instanse.GetString(EString.Btn_OK);
		_textTitle.text = Global._instanse.GetString(EString.eMessageBox_Title);
		_textInfoCenter.gameObject.SetActive(true);
		_textInfoCenter.text = _message;
		if(_hideCloseBtn)
		{
			// With _hideCloseBtn set, the close button is removed, so only OK can dismiss the
			// dialog.
			Destroy(_btnClose.gameObject);
		}
	}
	
	void OnLevelWasLoaded(int level)
	{
		//load scene時はUIを無視して削除する
		ManagerMenu.instance.DestroyWindow(this, true);
	}
	
	void OnDestroy() 
	{
		//clear referneces
		instance = null;
	}
	
	void BtnOk()
	{
		// Because _clickTime is shared, a press on any button blocks the others for 0.5 seconds.
		if(Time.time - _clickTime < 0.5f)
			return ;
		_clickTime = Time.time;
		ManagerMenu.instance.DestroyWindow(this);
		if(functionYes != null)
		{
			receiveObj.SendMessage(functionYes, gameObject, SendMessageOptions.DontRequireReceiver);
			functionYes = null;
		}
	}
	void BtnCheck()
	{
		if(Time.time - _clickTime < 0.5f)
			return ;
		_clickTime = Time.time;
		_check = !_check;
		if(_check)
		{
			_checkSprite.spriteName = "checkOn";
		}
		else
		{
			_checkSprite.spriteName = "checkOff";
		}
	}

	void BtnClose()
	{
		if(Time.time - _clickTime < 0.5f)
			return ;
		_clickTime = Time.time;
		ManagerMenu.instance.DestroyWindow(this);
		if(functionClose != null)
		{
			receiveObj.SendMessage(functionClose, gameObject, SendMessageOptions.DontRequireReceiver);
			functionClose = null;
		}
	}
}

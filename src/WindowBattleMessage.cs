/*
 * Shows a bonus reward message window with a localized title, message and OK label. The static
 * helper maps reward types 1 to 4 to sprite names and returns an empty string for any other type.
 * OK closes the window and, when functionYes is set, sends that message to receiveObj. Close only
 * destroys the window. Both buttons are gated by Global.CanClickButton.
 */
using UnityEngine;

public class WindowBattleMessage : WindowBase

{
	public UISprite _imgReward01;
	public UISprite _imgReward02;
	public UILabel _textReward01;
	public UILabel _textReward02;
	public UILabel _textMessage;
	
	/// <summary>
	/// Set by the opener as the callback target for the OK button.
	/// </summary>
	[System.NonSerialized]
	public GameObject receiveObj;
	[System.NonSerialized]
	public string functionYes;
	
	public GameObject _objBtnClose;
	public GameObject _objBtnOk;
	public UILabel _textBtnOk;
	public UISprite _imgBtnOk;

	public UILabel _textTitle;
	
	public static WindowBattleMessage instance = null;
	
	void Awake()
	{
		base.Awake();
		instance = this;
	}
	void Start()
	{
		base.Start();

		_textTitle.text = Global._instanse.GetString(EString.BattleBonusItem_Title);
		_textBtnOk.text = Global._instanse.GetString(EString.Btn_OK);

		_textMessage.text = Global._instanse.GetString(EString.Message_BonusReward);

	}

	public static string GetBattleMessageREwardItemSpriteName( int in_type)			// アイテムの種類によってスプライト名を取得する
	{
		switch( in_type )
		{
		case 1:		return "topFrameClover";
		case 2:		return "topFrameJewel";
		case 3:		return "topFrameCherry";
		case 4:		return "bonusdeco";
		}
		
		return string.Empty;
	}
	
	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true);
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	void BtnOK()
	{
		if(!Global.CanClickButton())
		{
			return;
		}
		Global.InitClickTime();
		
		ManagerMenu.instance.DestroyWindow(this);
		if(functionYes != null)
		{
			// Sends this window's gameObject as the argument, and a receiver without the method is
			// ignored. Clearing functionYes afterwards stops a second call from sending it again.
			receiveObj.SendMessage(functionYes, gameObject, SendMessageOptions.DontRequireReceiver);
			functionYes = null;
		}
	}
	void BtnClose()
	{
		if(!Global.CanClickButton())
		{
			return;
		}
		Global.InitClickTime();
		ManagerMenu.instance.DestroyWindow(this);
	}
}

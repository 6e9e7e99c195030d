/*
 * A window with OK and No buttons whose labels are set in Start; No and close both destroy it
 * through ManagerMenu. OK checks Global._jewel against 10. When there are fewer, it opens
 * WindowMessage with the Gem image and the empty-jewel text, asking it to call OpenDiamondShop on
 * this GameObject if Yes is pressed.
 */
using System;
using UnityEngine;

public class WindowMessageAnimalClassUp : WindowBase
{
	[System.NonSerialized] public Transform _transform;	
	public UILabel _textTitle;
	public UILabel _textBtnCancel;
	public UILabel _textBtnOk;
	public GameObject _objBtnOk;
	public GameObject _objBtnCancel;
	
	public static WindowMessageAnimalClassUp _instance = null;
	void Awake () 
	{
		base.Awake();
		_instance = this;
		_transform = transform;
	}
	void Start()
	{
		base.Start();
		_textBtnCancel.text = Global._instanse.GetString(EString.Btn_No);
		_textBtnOk.text = Global._instanse.GetString(EString.Btn_OK);
	}
	
	void BtnCancel()
	{
		ManagerMenu.instance.DestroyWindow(this,false,null);
	}
	
	void BtnOk()
	{
		//ジュエルが充分にあるかチェック
		if(Global._jewel >= 10) //cost
		{
		}
		else
		{
			GameObject obj = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null);
			WindowMessage window = obj.GetComponent<WindowMessage>();
			// These fields are set right after OpenWindow returns, before the message window's
			// Start reads them.
			window._textureName = "Gem";
			window._message = Global._instanse.GetString(EString.eMessageBox__EmptyJewel);		
			window.receiveObj = this.gameObject;
			window.functionYes = "OpenDiamondShop";
		}
	}
	
	void BtnClose()
	{
		ManagerMenu.instance.DestroyWindow(this,false,null);
	}
	
	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true, null);
	}
	
	void OnDestroy()
	{
		_instance = null;
	}
}

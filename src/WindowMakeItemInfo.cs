/*
 * Shows how to obtain an item, with a localized title, two message lines and a button label set in
 * Start. The get button closes this window and opens WindowFriendInvite unless one is already
 * open. That button is greyed and made untappable for guest logins, for offline play, or when the
 * CDN data's invt value is 0. Closing or a scene load destroys the window through ManagerMenu.
 */
using System;
using UnityEngine;

public class WindowMakeItemInfo : WindowBase
{
	//アイテム作りかた
	[System.NonSerialized] public static WindowMakeItemInfo _instance;
	[System.NonSerialized] public Transform _transform;
	
	public UILabel _textTitle; //即戦力緊急トレーニング
	public UILabel _textMessage1; //サプライズを　ワナったら
	public UILabel _textMessage2; //使うことができるようになるよ！
	public UILabel _btnText; //トレーニング作成方法
	public UITexture _imgItemInfo; //緊急トレーニングの画像
	public UISprite _btnAnimalBg; //フレンドから受け取ろう！（画像）
	
	// Use this for initialization
	void Awake ()
	{
		base.Awake();
		_instance = this;
		_transform = transform;
	}
	
	void Start()
	{
		base.Start();
		
		_textTitle.text = Global._instanse.GetString(EString.MakeItemInfo_Title);
		_textMessage1.text = Global._instanse.GetString(EString.MakeItemInfo_Message1);
		_textMessage2.text = Global._instanse.GetString(EString.MakeItemInfo_Message2);
		_btnText.text = Global._instanse.GetString(EString.MakeItemInfo_Get);

        if (Global._guestLogin || !Global._online || ManagerCdn.instanse._cdnData.invt == 0)
        {
            _btnAnimalBg.spriteName = "BT_middle4_gray";
            // The collider is on the sprite's grandparent, not on the sprite itself.
            _btnAnimalBg.transform.parent.parent.GetComponent<Collider>().enabled = false;
        }
	}
	
	void OnWindowOpen()
	{
	}
	
	//フレンドから受け取ろうボタン
	void BtGet()
	{
		ManagerMenu.instance.DestroyWindow(this,false,null);
		if(WindowFriendInvite.instance==null)
		{
			ManagerMenu.instance.OpenWindow("WindowFriendInvite",true,false,null);	
		}
	}
	void BtnClose()
	{
		ManagerMenu.instance.DestroyWindow(this,false,null);
	}
	
	void OnDestroy()
	{
		_instance = null;
	}
	
	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true, null);
	}
}

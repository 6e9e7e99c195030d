/*
 * Popup that tells the player about local mode, with a localized title, two messages and an OK
 * label. Both the OK and close buttons just destroy the window, and a scene load destroys it as
 * well. The static instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

public class WindowAlramLocalMode : WindowBase
{
    // 인스턴스
	[System.NonSerialized]
	public static WindowAlramLocalMode instance = null;

	// 트랜스폼
	[System.NonSerialized]
	public Transform _transform;

    public UILabel _textTitle;
    public UILabel _textMessage;
    public UILabel _textSubMessage;
    public UILabel _textBtnOK;

    // 초기화
	new void Awake()
	{
        // Awake and Start hide the base versions with new, so the base ones are called explicitly.
        base.Awake();
		instance = this;
		_transform = transform;

	}

	// Use this for initialization
	new void Start () 
	{
        base.Start();

        _textTitle.text = Global._instanse.GetString(EString.eLocalMode_title);
        _textMessage.text = Global._instanse.GetString(EString.eLocalMode_Message);
        _textSubMessage.text = Global._instanse.GetString(EString.eLocalMode_SubMessage);
        _textBtnOK.text = Global._instanse.GetString(EString.Btn_OK);
	}

    void BtnClose()
    {
        ManagerMenu.instance.DestroyWindow(this);
    }

    void BtnOk()
    {
        ManagerMenu.instance.DestroyWindow(this);
    }

    // 멤머리 초기화
	void OnDestroy() {
		instance = null;
	}

    void OnLevelWasLoaded ( int level )
    {
        // The second argument of DestroyWindow is true only on this scene-load path.
        ManagerMenu.instance.DestroyWindow( this, true );
    }
}

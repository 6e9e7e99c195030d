/*
 * Shows a coupon entry window. Every frame the typed code in the main label is copied into three
 * upper-case four-character groups. The OK button sends those groups, with a region tag, to the
 * server. The reply is turned into a success or error message window, and then this window closes
 * itself. A static reference to the live instance is held from Awake until OnDestroy.
 */
using UnityEngine;

public class WindowCoupon : WindowBase
{
	public static WindowCoupon _instance = null;
	Transform	_transform = null;

	public UILabel _mainLabel = null;
	public UILabel _subLabel01 = null;
	public UILabel _subLabel02 = null;
	public UILabel _subLabel03 = null;

	public UILabel _textTitle = null;
	public UILabel _textBtnOk = null;
	public UILabel _textMessage = null;
	public UILabel _testSubMessage = null;

	float btnOkClickTime = 0;

	void Awake()
	{
		base.Awake();


		_instance = this;
		_transform = this.transform;
	}
	
	// Use this for initialization
	void Start ()
	{
		base.Start();

        _textTitle.text = Global._instanse.GetString(EString.eCouponMessage_Title);
        _textBtnOk.text = Global._instanse.GetString(EString.Btn_OK);
        _textMessage.text = Global._instanse.GetString(EString.eCouponMessage_Message);
        _testSubMessage.text = Global._instanse.GetString(EString.eCouponMessage_SubMessage);
    }
	
	void OnDestroy()
	{
		_instance = null;
	}

	// Update is called once per frame
	void Update ()
	{
		// Splits the typed text into groups of up to four characters, and anything past the
		// twelfth character is neither shown nor sent. Example: "abcd12" gives "ABCD" and "12",
		// and the placeholder branch below gives "0000" for the third group.
		if (_mainLabel.text.Length > 0)
		{
			_subLabel01.text = _mainLabel.text.Substring(0, Mathf.Min(_mainLabel.text.Length, 4)).ToUpper();
		}

		if (_mainLabel.text.Length > 4)
		{
            _subLabel02.text = _mainLabel.text.Substring(4, Mathf.Min(_mainLabel.text.Length - 4, 4)).ToUpper();
		}

		if (_mainLabel.text.Length > 8)
		{
            _subLabel03.text = _mainLabel.text.Substring(8, Mathf.Min(_mainLabel.text.Length - 8, 4)).ToUpper();
		}

		// These checks run after the copies, so an empty group shows "0000" instead of keeping
		// text left over from a longer earlier entry.
		if (_mainLabel.text.Length == 0)
		{
            _subLabel01.text = "0000";
		}

		if (_mainLabel.text.Length <= 4)
		{
            _subLabel02.text = "0000";
		}

		if (_mainLabel.text.Length <= 8)
		{
            _subLabel03.text = "0000";
		}
	}

	void BtnOk()
	{
		// Drops clicks that come within half a second of the last accepted one, so a double tap
		// does not queue the coupon twice.
		if(Time.time - btnOkClickTime < 0.5f)
			return;
		btnOkClickTime = Time.time;

		string loginData = string.Empty;
		// Only these five languages add a region tag. With any other language the string starts
		// straight at the comma before the code.
		if (Global.systemLanguage == CurrLang.eUnitesStates)
		{
			loginData += " ,US";
		}
		else if (Global.systemLanguage == CurrLang.eJapan)
		{
			loginData += " ,JP";
		}
		else if (Global.systemLanguage == CurrLang.eTaiwan)
		{
			loginData += " ,TW";
		}
		else if (Global.systemLanguage == CurrLang.eThailand)
		{
			loginData += " ,TH";
		}
		else if (Global.systemLanguage == CurrLang.eKorean)
		{
			loginData += " ,KR";
		}
        // The code is rebuilt from the group labels, so placeholder groups are sent too. For
        // example, US with "abcd12" sends " ,US,ABCD120000".
        loginData += "," + (_subLabel01.text + _subLabel02.text + _subLabel03.text);

        ManagerCommand.instanse.AddCommend("useCoupon.php", loginData, CommandDelegate_Coupon, 0.5f);
	}

	void BtnClose()
	{
        ManagerMenu.instance.DestroyWindow(this, false);
	}

	/*	쿠폰 명령 콜벡	*/
	void CommandDelegate_Coupon(int in_result, string in_data, int in_caching)
	{
		Protocol_Coupon commandData = JsonFx.Json.JsonReader.Deserialize<Protocol_Coupon>(in_data);
		// Only a result of 1 shows a message. With any other result the window just closes below.
		if(in_result == 1)
		{
            string msg = string.Empty;

            // A non-negative type counts as success. The mailbox count goes up by one and the
            // world display is refreshed to match.
            if (commandData.type >= 0)
            {                
                WindowMessage wnd = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
                wnd._textureName = "OK";
                wnd._message = commandData.msg;

                /*	우편함 카운트 추가	*/
                ++(MonoSingleton<ManagerData>.Instance._protoUser.msgcnt);
                ManagerWorld.instanse.SetMsgCount();
            }
            else
            {
                // Known codes -1 to -5 map to localized texts. Any other negative code falls back
                // to the server's own message.
                if (commandData.type == -1)                
                    msg = Global._instanse.GetString(EString.eCouponMessage_AlreadyUse);
                else if (commandData.type == -2)                
                    msg = Global._instanse.GetString(EString.eCouponMessage_Disable);
                else if (commandData.type == -3)                
                    msg = Global._instanse.GetString(EString.eCouponMessage_None);
                else if (commandData.type == -4)                
                    msg = Global._instanse.GetString(EString.eCouponMessage_OtherCountry);
                else if (commandData.type == -5)                
                    msg = Global._instanse.GetString(EString.eCouponMessage_UseOther);
                else
                    msg = commandData.msg;

                WindowMessage wnd = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
                wnd._textureName = "Error";
                wnd._message = msg;
            }
		}
        // Closes in every case, after any message window has been opened.
        ManagerMenu.instance.DestroyWindow(this, false);
	}

    void OnDeselectEvent()
    {
    }

    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true);
    }
}

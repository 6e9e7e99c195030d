/*
 * Offers a gift to one friend whose _lts time lies at least cft days back, and sends the player's
 * answer to sendGiftOldFriend.php. Start keeps the eligible friends, shuffles their order into
 * _friendsIndexList and shows the first; BtnChangeFriend steps through that order. BtnOk sends the
 * gift with flag 1, while closing asks for confirmation and sends flag 0. On success both paths
 * set abucnt to cfv, destroy the window and reopen WindowReady when its flag is set.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using System.Collections.Generic;

public class WindowSendGift : WindowBase
{
	public static WindowSendGift _instance = null;
	[System.NonSerialized]
    public Transform _transform;
	
	public UITexture _mainTexture;
	public UITexture _imgTitle;
	public UITexture _imgSubTitle;
	public UITexture _imgGifeIcon;

	public UILabel _textBtnOk;
	
	public UITexture _imgPhoto;
	private Texture _photoTexture;
	
	public UILabel _textName;
	
	/// <summary>
	/// A position in _friendsIndexList, not in _friends. It starts at 0 and wraps in
	/// BtnChangeFriend.
	/// </summary>
	int _friendsIndex;
	[System.NonSerialized]
	public UserProfile _data;

    float _clickTime = 0.0f;
    /// <summary>
    /// Set by the first BtnOk and not cleared afterwards, so only one send request goes out per
    /// window.
    /// </summary>
    bool sending;


	public List<UserProfile> _friends = new List<UserProfile>();
    public List<int> _friendsIndexList = new List<int>();


	void Awake()
	{
		base.Awake();
		_instance = this;
		_transform = transform;
	}
	
	void Start()
	{
		base.Start();

		for (int i = 0; i < MonoSingleton<ManagerData>.Instance._friendsProfile.Count; ++i)
		{
			UserProfile data = MonoSingleton<ManagerData>.Instance._friendsProfile[i];
			// Whole days since _lts, by integer division: 200000 seconds ago gives 200000 / 86400
			// = 2, which passes when cft is 2 or less.
			int deltaDay = (Global.GetTime() - data._lts) / (24*60*60);
			if (ManagerCdn.instanse._cdnData.cft <= deltaDay)
			{
				_friends.Add(data);
			}
		}

		for (int i = 0; i < _friends.Count; ++i)
        {
			// Builds a random permutation by inserting each index at a random spot. Range's upper
			// bound is exclusive, so Count+1 also allows appending; with three friends the list
			// could end as 2, 0, 1.
			_friendsIndexList.Insert( Random.Range(0, _friendsIndexList.Count+1), i);
        }
		
		// Requires at least one eligible friend; with none, these list lookups throw and Start
		// stops here.
		_data = _friends[_friendsIndexList[_friendsIndex]];
		
		_mainTexture.mainTexture = Resources.Load("UI/friendchancemain") as Texture;
		_mainTexture.MakePixelPerfect();
		
		_imgGifeIcon.mainTexture = Resources.Load("UI/friendchancegift") as Texture;
		_imgGifeIcon.MakePixelPerfect();
        // Japanese and Korean get their own title images; every other language uses the English
        // ones.
        if (Global.systemLanguage == CurrLang.eJapan)
        {
			_imgTitle.mainTexture = Resources.Load("Text/Jp/friendchancetitle") as Texture;
			_imgTitle.MakePixelPerfect();
			_imgSubTitle.mainTexture = Resources.Load("Text/Jp/friendchancetext") as Texture;
			_imgSubTitle.MakePixelPerfect();
            _textBtnOk.text = Global._instanse.GetString(EString.Btn_Send);
        }
        else if(Global.systemLanguage == CurrLang.eKorean)
        {
			_imgTitle.mainTexture = Resources.Load("Text/Kr/friendchancetitle") as Texture;
			_imgTitle.MakePixelPerfect();
			_imgSubTitle.mainTexture = Resources.Load("Text/Kr/friendchancetext") as Texture;
			_imgSubTitle.MakePixelPerfect();
			_textBtnOk.text = Global._instanse.GetString(EString.Btn_Send);

		}
		else
		{
			_imgTitle.mainTexture = Resources.Load("Text/En/friendchancetitle") as Texture;
			_imgTitle.MakePixelPerfect();
			_imgSubTitle.mainTexture = Resources.Load("Text/En/friendchancetext") as Texture;
			_imgSubTitle.MakePixelPerfect();
			_textBtnOk.text = Global._instanse.GetString(EString.Btn_Send);

		}

		RefleshFriend();
	}
	
	void RefleshFriend()
	{
		_textName.text = _data._displayName;
		// The blank thumbnail stays until CoRefleshFriend replaces it with the downloaded photo.
		_imgPhoto.mainTexture = Resources.Load("UI/thumbnail_blankBig") as Texture;
		StartCoroutine("CoRefleshFriend");
	}
	
	IEnumerator CoRefleshFriend()
	{
		IEnumerator www = PhotoHelp.WWW_LoadImage(_data._photoURL, true);
		// Steps the PhotoHelp enumerator by hand and yields each step, so this coroutine waits for
		// it. Its last Current is the loaded image, and a null leaves the blank thumbnail in
		// place.
		while (www.MoveNext()) {  yield return www.Current; }

		if (www.Current == null)
			yield break; // no valid data.
		
		_photoTexture = www.Current as Texture;
		
		// Drops any custom material and resets the tint to white before showing the photo.
		_imgPhoto.material = null;
		_imgPhoto.mainTexture = _photoTexture as Texture2D;
		_imgPhoto.color = Color.white;
	}
	
	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true);
	}
	
	void OnDestroy()
	{
		_instance = null;
    }

	void BtnClose()
    {
        if (Time.time - _clickTime < 0.5f)
        {
            return;
        }
        _clickTime = Time.time;

        // Closing first asks whether to give up the gift; only the yes button, BtnCloseYes, sends
        // the decline to the server.
        WindowMessage msg = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
        msg._message = Global._instanse.GetString(EString.eMessage_GiveUpSendGift);
        msg.receiveObj = this.gameObject;
        msg.functionYes = "BtnCloseYes";
    }

    void BtnCloseYes()
    {
        if (Time.time - _clickTime < 0.5f)
        {
            return;
        }
        _clickTime = Time.time;

        // The parameter string begins with a comma, so for a friend mid of abc it reads ",abc,0".
        string param = string.Empty;
        param += "," + _data._mid;
        param += "," + "0";//보내기는 1, 삭제는 0

        ManagerCommand.instanse.AddCommend("sendGiftOldFriend.php", param, CommandDelegate_DontNeed, 0f);
    }

	void CommandDelegate_DontNeed(int in_result, string in_data, int in_caching)
	{
		if (in_result == (int)CommandResult.eSuccess)
		{
			// Only a successful reply closes the window; on failure it stays open.
			MonoSingleton<ManagerData>.Instance._protoUser.abucnt = ManagerCdn.instanse._cdnData.cfv;
            ManagerMenu.instance.DestroyWindow(this);
			if (WindowBase._liveWindowReady)
			{
				if (WindowReady.instance == null)
				{
					ManagerMenu.instance.OpenWindow("WindowReady", true, false, null);
				}
			}
		}
	}
	

    void BtnOk()
    {
        if (sending == true)
        {
            return;
        }
        if (Time.time - _clickTime < 0.5f)
        {
            return;
        }
        _clickTime = Time.time;

        sending = true;
        string param = string.Empty;
        param += "," + _data._mid;
        param += "," + "1";//보내기는 1, 삭제는 0

        ManagerCommand.instanse.AddCommend("sendGiftOldFriend.php", param, CommandDelegate_Send, 0.5f);
    }

	void CommandDelegate_Send(int in_result, string in_data, int in_caching)
	{
		if (in_result == (int)CommandResult.eSuccess)
		{
			Protocol_SendGiftOldFriend protocol = JsonReader.Deserialize<Protocol_SendGiftOldFriend>(in_data);

            Global._clover = protocol.aClover;

            // A positive line value also sends a message template to this friend through
            // SendLIneMessage, with the player's display name as the name replacement.
            if (protocol.line > 0)
            {
                List<string> test = new List<string>();
                test.Add(_data._mid);
                Dictionary<string, object> replaceText = new Dictionary<string, object>();
                replaceText.Add("name", MonoSingleton<ManagerData>.Instance._myProfile._displayName);

                MonoSingleton<ManagerData>.Instance.SendLIneMessage("fhelp_lgpkpk", test, replaceText);
            }            

            MonoSingleton<ManagerData>.Instance._protoUser.abucnt = ManagerCdn.instanse._cdnData.cfv;
            WindowMessage msg = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();

			msg._message = Global._instanse.GetString(EString.eMessage_SuccessSendGift);
			msg.receiveObj = this.gameObject;
			// The close button is hidden, which leaves the yes button, running BtnReceiveYes, as
			// the exit.
			msg._hideCloseBtn = true;
			msg._textureName = "Happy1";
			msg.functionYes = "BtnReceiveYes";

			Global.AudioPlay(Global._instanse._audioCallClearStage);

			// The money and user info logs are sent only when IsDifferenceClover reports a change.
			if (protocol.IsDifferenceClover())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, protocol.GetCloverDifference(), 0, protocol.aClover, 0, "G024");
                MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(protocol, true);
            }

            MonoSingleton<ManagerData>.Instance.SendSocialLogGrowthyData("10", _data._mid);
        }
	}

    void BtnReceiveYes()
    {
        ManagerMenu.instance.DestroyWindow(this);
        if (WindowBase._liveWindowReady)
        {
            if (WindowReady.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowReady", true, false, null);
            }
        }
    }

	void BtnChangeFriend()
	{
		// No throttle here. The index wraps, so with three friends position 2 goes back to 0.
		_friendsIndex++;
		if (_friendsIndex >= _friendsIndexList.Count)
			_friendsIndex = 0;

		_data = _friends[_friendsIndexList[_friendsIndex]];
		RefleshFriend();
	}

}

/*
 * Plays a rank-up popup that lists a group of friends, chosen either by flower rank or from the
 * player's stage entry, depending on the static _type set before opening. Awake fills _dataList
 * and binds its first entry and the player to the two prepared cards. Start then loads the
 * localized title, plays sounds and slides in one extra card per remaining friend before it
 * enables the buttons. The boast button sends a server request at most once per window, and the
 * reply updates cherries, shows the reward, messages flagged friends and writes log data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;


public class WindowRankUp : WindowBase {
	[System.NonSerialized]
	public static WindowRankUpType _type;
	
	[System.NonSerialized]
	public bool autoOpenRank = false;
	
    [System.NonSerialized]
    public static WindowRankUp instance = null;

    public UIGrid _grid;

    [System.NonSerialized]
    public Transform _transform;
    public AudioClip _audioBg;
    public AudioClip _audioUser;
    public ItemRankUp _friend;
    public ItemRankUp _myProfile;

    public UITexture _title;
    public UILabel _message;
    public Texture2D[] _textureDistanceRank;
    public Texture2D[] _textureFlowerRank;
    public UITexture[] _titleIcon;

    public GameObject _btnClose;
    public GameObject _btnBoast;

    public UISprite _btnBoastBg;
    public UILabel _rewardCount;
    public UILabel _btnTextBoast;
    public UILabel _btnTextClose;

    GameObject _particle;

    /// <summary>
    /// Friends shown in the popup. It must hold at least one entry by the end of Awake, since the
    /// first card and the opening message both read index 0.
    /// </summary>
    List<UserProfile> _dataList = new List<UserProfile>();

    /// <summary>
    /// Time of the last accepted click, first set in Awake; both buttons ignore presses within one
    /// second of it.
    /// </summary>
    float _clickTime;

    void Awake()
    {
        base.Awake();
        instance = this;
        _transform = transform;
        _makeAudioPlay = false;
        _myProfile._data = MonoSingleton<ManagerData>.Instance._myProfile;

        // The reward shown on the boast button comes from the CDN bo1 value, the same number used
        // in the result message.
        _rewardCount.text = ManagerCdn.instanse._cdnData.bo1.ToString();
        _clickTime = Time.time;


		if(_type == WindowRankUpType.eFlower)
		{
        _titleIcon[0].mainTexture = _textureFlowerRank[1];
        _titleIcon[0].MakePixelPerfect();
        _titleIcon[1].mainTexture = _textureFlowerRank[0];
        _titleIcon[1].MakePixelPerfect();

        // Grades are recomputed first. Friends whose grade is exactly one past the player's are
        // collected: a player at grade 2 collects every friend at grade 3.
        WindowRank.RefleshTempStarGrade();
        int starGrade = _myProfile._data._tempStarGrade + 1;
        List<UserProfile> list = MonoSingleton<ManagerData>.Instance._friendsProfile;
        for (int i = 0; i < list.Count; i++)
        {
            if (starGrade == list[i]._tempStarGrade)
            {
                _dataList.Add(list[i]);
            }
        }
		}
		else if(_type == WindowRankUpType.eDistance)
		{
		  _titleIcon[0].mainTexture = _textureDistanceRank[1];
        _titleIcon[0].MakePixelPerfect();
        _titleIcon[1].mainTexture = _textureDistanceRank[0];
        _titleIcon[1].MakePixelPerfect();
        // Assigned by reference, so this is the stage's own list, not a copy; _stagePos 1 reads
        // stage entry 0.
        _dataList = ManagerWorld.instanse._listStage[_myProfile._data._stagePos - 1]._userFriend._dataList;
		}
        _friend._data = _dataList[0];
    }

    /// <summary>
    /// Without a name, uses the first listed friend whose _tempMessage flag is set, and leaves the
    /// text unchanged if none is set; with a name, uses that name directly.
    /// </summary>
    public void RefleshMessage(string in_name = null)
    {
        if (in_name == null)
        {
            for (int i = 0; i < _dataList.Count; i++)
            {
                if (_dataList[i]._tempMessage)
                {
                    string str = Global._instanse.GetString(EString.Rankup_Message);
                    _message.text = str.Replace("[0]", _dataList[i]._displayName);

                    break;
                }
            }
        }
        else
        {
            string str = Global._instanse.GetString(EString.Rankup_Message);
            _message.text = str.Replace("[0]", in_name);
        }
    }

    IEnumerator Start()
    {
        base.Start();

        _btnClose.SetActive(false);
        _btnBoast.SetActive(false);

        // Japanese and Korean have their own title texture; every other language falls back to the
        // English one.
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            _title.mainTexture = Resources.Load("Text/Jp/rankuptext") as Texture;
        }
        else if (Global.systemLanguage == CurrLang.eKorean)
        {
            _title.mainTexture = Resources.Load("Text/Kr/rankuptext") as Texture;
        }
        else
        {
            _title.mainTexture = Resources.Load("Text/En/rankuptext") as Texture;
        }
        _title.MakePixelPerfect();

        _btnTextBoast.text = Global._instanse.GetString(EString.Btn_Boast);
        _btnTextClose.text = Global._instanse.GetString(EString.Btn_Close);

        _particle = (GameObject)Instantiate(ManagerMenu.instance._objParticle);

        Global.AudioPlay(Global._instanse._audioCallClearStage, AudioPriority.eSystem);

        string message = Global._instanse.GetString(EString.Rankup_Message);
        _message.text = message.Replace("[0]", _dataList[0]._displayName);
		
		// In distance mode the flower widget is removed from the player's card.
		if(_type == WindowRankUpType.eDistance)
		{
			DestroyObject(_myProfile._flower.gameObject);
		}
		else if(_type == WindowRankUpType.eFlower)
		{
		}
        yield return new WaitForSeconds(0.5f);

        float offsetY = -67;

        Global.AudioPlay(_audioBg, AudioPriority.eSystem);
        yield return new WaitForSeconds(1.0f);

        List<ItemRankUp> listFriend = new List<ItemRankUp>();
        listFriend.Add(_friend);

        // For each further friend: after 0.3 s the shown cards slide down together, then a copy of
        // the first card appears in the top slot with the next friend's data and name.
        for (int index = 1; index < _dataList.Count; index++)
        {
            float timer = 0;
            yield return new WaitForSeconds(0.3f);

            while (true)
            {
                // The timer reaches 1 once Global._deltaTime has summed to 0.2, and is clamped so
                // the last frame lands exactly on the target positions.
                timer += Global._deltaTime * 5f;
                if (timer >= 1f)
                    timer = 1f;

                for (int i = listFriend.Count - 1; i >= 0; i--)
                {
                    // Card i is placed at y = -67 - 180 * i - 180 * timer; with timer 1, card 0
                    // ends at -247.
                    listFriend[i]._transform.localPosition = new Vector3(-83f, -67f - i * 180f - 180f * timer, 0f);
                }

                if (timer >= 1f)
                    break;

                yield return null;
            }

            // The clone starts at -67, the slot the slide has just cleared, and is appended so the
            // next slide moves it too.
            ItemRankUp item = NGUITools.AddChild(_grid.gameObject, _friend.gameObject).GetComponent<ItemRankUp>();
            item._transform.localPosition = new Vector3(-83f, -67f, 0f);
            item._data = _dataList[index];
            _message.text = message.Replace("[0]", _dataList[index]._displayName);
            Global.AudioPlay(_audioUser, AudioPriority.eSystem);


            listFriend.Add(item);
        }

        // The buttons appear only after every card has been shown.
        _btnClose.SetActive(true);
        _btnBoast.SetActive(true);
    }

    void OnDestroy()
    {
        instance = null;

        Destroy(_particle);
    }

    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true);
    }

    void BtnClose()
    {
        // Presses within a second of Awake or of the last accepted boast are ignored.
        if (Time.time - _clickTime < 1.0f)
        {
            return;
        }
        ManagerMenu.instance.DestroyWindow(this);
		
		// The ranking window reopens only for flower rank-ups opened with autoOpenRank, and only
		// when it is not already open.
		if(_type == WindowRankUpType.eFlower && autoOpenRank && WindowRank.instance==null)
		{
			ManagerMenu.instance.OpenWindow("WindowRank", true);
		}
    }

    /// <summary>
    /// Set by the first boast that gets past the empty check; later presses return early, so the
    /// request goes out at most once per window.
    /// </summary>
    bool sendBoast = false;
    void BtnBoast()
    {
        if (Time.time - _clickTime < 1.0f)
        {
            return;
        }

        _clickTime = Time.time;

        // Only friends flagged with _tempMessage can receive a boast. With none flagged, an error
        // message opens and sendBoast stays false, so the button can be pressed again.
        int count = 0;
        for (int i = 0; i < _dataList.Count; i++)
        {
            if (_dataList[i]._tempMessage)
            {
                count++;
            }
        }

        if (count == 0)
        {
            WindowMessage wm = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
            wm._textureName = "Error";
            wm._message = Global._instanse.GetString(EString.Rankup_Empty);
            return;
        }

        if (sendBoast)
            return;

        sendBoast = true;

        if (WindowMessage.instance == null)
        {
            // The button is disabled and greyed before getBoastCoin.php is queued with the
            // parameter string ",0", CommandDelegate_Boast as the callback and 0.5 as the last
            // argument.
            _btnBoast.GetComponent<Collider>().enabled = false;
            _btnBoastBg.spriteName = "BT_middle4_gray";
            // send
            string dataParameter = string.Empty;
            dataParameter += ",0";
            ManagerCommand.instanse.AddCommend("getBoastCoin.php", dataParameter, CommandDelegate_Boast, 0.5f);
        }
    }

    /// <summary>
    /// Acts only when in_result is 1: the reply's coin value replaces Global._cherry, and a result
    /// message shows the bo1 reward.
    /// </summary>
    void CommandDelegate_Boast(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
			Protocol_RankUpReward _parserRankUpReward = JsonReader.Deserialize<Protocol_RankUpReward>(in_data);
            Global._cherry = _parserRankUpReward.coin;

            WindowMessage wm = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
            wm._textureName = "Cherrygift";
            wm._hideCloseBtn = true;
            wm._message =
                Global._instanse.GetString(EString.Rankup_Result).Replace("[0]", ManagerCdn.instanse._cdnData.bo1.ToString());
            // send line message
            List<string> list = new List<string>();
            // Messages go only to flagged friends with _msgOn above 0 and carry the player's
            // display name as the name parameter; nothing is sent if no friend qualifies.
            for (int i = 0; i < _dataList.Count; i++)
            {
                if (_dataList[i]._tempMessage && _dataList[i]._msgOn > 0)
                {
                    list.Add(_dataList[i]._mid);
                }
            }
            if (list.Count > 0)
            {
                Dictionary<string, object> _param = new Dictionary<string, object>();
                _param.Add("name", MonoSingleton<ManagerData>.Instance._myProfile._displayName);

                MonoSingleton<ManagerData>.Instance.SendLIneMessage("stagerank_lgpkpk", list, _param);
            }

			// Money and user-info logs are sent only when the reply reports a coin change, using
			// the reply's pcoin and frcoin differences and totals.
			if(_parserRankUpReward.IsDifferenceCoin() == true)
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(
					BuyMoneyType.Cherry,
					_parserRankUpReward.GetPCoinDifference(), _parserRankUpReward.GetFrCoinDifference(),
                    _parserRankUpReward.pcoin, _parserRankUpReward.frcoin,
					"G021", string.Empty,
					string.Empty, null);

				MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(_parserRankUpReward, true);
			}

            //Log
            for (int i = 0; i < _dataList.Count; i++)
            {
                // A social log entry is written for every listed friend, flagged or not.
                MonoSingleton<ManagerData>.Instance.SendSocialLogGrowthyData("3", _dataList[i]._mid);
            }
        }
    }

	

}

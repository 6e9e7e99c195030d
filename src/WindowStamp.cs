/*
 * Builds and runs the event stamp card window, which shows one event's stamp as a ring of stage
 * stars, its reward art and a live countdown. Before the window starts, the static _stampIndex
 * (and _stageClear when a stage was just cleared) must be set. The Start coroutine reads them,
 * filters the profile's event stages and event data, lays out the stars and downloads the stamp
 * and title images. If the stamp was just completed, it then plays the clear animation and the
 * reward message. Update refreshes the timer every frame, and BtnClose refuses to close until
 * Start has finished. OnDestroy resets the static state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WindowStamp : WindowBase
{
    [NonSerialized]
    public static WindowStamp _instance = null;

    public UITexture _textureStamp = null;
    public PokoButton _btnList = null;
    [NonSerialized]
    public Transform _transform = null;

    public GameObject _objRewardAnimal = null;
    public UITexture _imgRewardAnimal = null;
    public UISprite _imgRewardFlower = null;
    public UILabel _textFlowerCount = null;
    public UISprite _imgRewardGem = null;
    public UILabel _textGemCount = null;

    public StampStarItem _objItem = null;
    public UITexture _imgTitle = null;
    public UILabel _textMessage01 = null;
    public UILabel _textMessageCenter = null;
    public UITexture _imgClearCheck = null;

    /// <summary>
    /// Profile event stages that belong to this stamp, filled in Start; its Count is compared with
    /// the event's _stageCount to decide whether the stamp is complete.
    /// </summary>
    public List<StageInfo> _stage = new List<StageInfo>();
    /// <summary>
    /// Every star item in ring order: the played stages first, then the unplayed ones.
    /// </summary>
    private List<StampStarItem> _stamps = new List<StampStarItem>();

    //開封したスタンプのインデックス
    [NonSerialized]
    public static int _stampIndex = 0;
    
    //スタンプ取得済みの色
    public static Color _playStampColor = new Color(70f / 255, 80f / 255, 110f / 255);
    /// <summary>
    /// Read by Start to play the just-cleared animation on the last played star; OnDestroy resets
    /// it to false so it does not carry over to the next window.
    /// </summary>
    public static bool _stageClear = false;

    /// <summary>
    /// Event data picked from _eventStageData by _stampIndex in Start; Update reads its _type,
    /// which works because Start assigns it before its first yield.
    /// </summary>
    public EventStage _info = null;
    public GameObject _objReward = null;

    public UITexture _imgSignLimitDate = null;
    /// <summary>
    /// False while the Start coroutine is running; BtnClose ignores clicks until it turns true
    /// again at the end of Start.
    /// </summary>
    private bool endStartEvent = true;
    /// <summary>
    /// Target passed to the progress UI; Start copies it from the event's _collectionMaxCount.
    /// </summary>
    public int targetRewardCount;

    //TREASURE BOX
    public GameObject _objTreasureLabel;

    //COLLECT BASE
    public UITexture _collectBase;

    //COLLECT_SCORE
    public GameObject collectScoreEventUIobj;
    public UITexture _collectScoreTexture;
    public List<UITexture> listNonClear = new List<UITexture>();

    void Awake()
    {
        base.Awake();

        _instance = this;

        _transform = transform;
    }

    /// <summary>
    /// Clamps a negative remaining time to zero and writes the countdown label. For example, t =
    /// 93784 gives 1 day, (93784/3600)%24 = 2 h, (93784/60)%60 = 3 m and 93784%60 = 4 s. Japanese
    /// shows the zero-padded "1日02時間03分04秒", and other languages show "1d 2h 3m 4s". The day part
    /// is omitted when it is zero.
    /// </summary>
    private void RefleshLeftTime()
    {
        int t = Global.LeftTime(ManagerCdn.instanse._cdnData.stt);
        if (t < 0)
        {
            t = 0;
        }

        string s = string.Empty;

		if (Global.systemLanguage == CurrLang.eJapan) {
			int day = t / (24 * 60 * 60);
			if (day > 0) {
				s += day + "日";
			}
			s += string.Format ("{0:D2}", (t / 3600) % 24) + "時間";
			s += string.Format ("{0:D2}", (t / 60) % 60) + "分";
			s += string.Format ("{0:D2}", t % 60) + "秒";
		}
		else
        {
            int day = t / (24 * 60 * 60);
            if (day > 0)
            {
                s += day + "d ";
            }
            s +=((t / 3600) % 24) + "h ";
            s += ((t / 60) % 60) + "m ";
            s += ((t) % 60) + "s";
        }

        _textMessageCenter.text = Global._instanse.GetString(EString.eLeftTime) + "   " + s;
    }

    /// <summary>
    /// Runs as a coroutine. All setup before the first yield happens in the same frame, so _info
    /// and the star layout exist before the first Update.
    /// </summary>
    IEnumerator Start()
    {
        base.Start();

        // Blocks BtnClose until the image downloads and any clear sequence below have completed.
        endStartEvent = false;
        gameObject.GetComponent<UIPanel>().depth = 2;
        _transform.localPosition = Vector3.zero;

        if (Global.systemLanguage == CurrLang.eJapan)
        {
            _imgTitle.mainTexture = Resources.Load("Text/Jp/eventstage") as Texture;
            _imgTitle.MakePixelPerfect();
        }
        else
        {
            _imgTitle.mainTexture = Resources.Load("Text/En/eventstage") as Texture;
            _imgTitle.MakePixelPerfect();
        }

        //開封したスタンプ情報を取得
        for (int index = 0; index < MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent.Count; ++index)
        {   
            // Keeps stages whose _index minus 5001 equals _stampIndex; for example, stamp index 0
            // keeps stage 5001. Each match is appended, so _stage keeps profile order.
            if(MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[index]._index-5001 == _stampIndex)
            {
                _stage.Add(MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[index]);
            }
        }
        // Indexes the event table directly, so _stampIndex has to be a valid position in
        // _eventStageData.
        _info = MonoSingleton<ManagerData>.Instance._eventStageData[_stampIndex];
        targetRewardCount = _info._collectionMaxCount;
        _textMessage01.text = Global._instanse.GetString(EString.eLabel_EventNotice);
        _textFlowerCount.text = _info._rewardCount.ToString();
        _textGemCount.text = _info._rewardCount2.ToString();
        // Each event type branch swaps the notice text and the reward art and shows the
        // limited-time sign. Branches that start CoRewardAnimalJump keep that bounce running for
        // the window's whole life.
        if (_info._type == EventStageType.eBrown)
        {
            //開封した際に表示されるメッセージを変更
            _textMessage01.text = Global._instanse.GetString(EString.eLabel_EventBrownNotice);
            _imgRewardGem.spriteName = "bonusdeco2_1";
            _imgRewardGem.MakePixelPerfect();
            // This is added to the current position rather than set, so the offset builds on the
            // prefab's layout.
            _imgRewardGem.transform.localPosition += Vector3.up * 2f;
            _textGemCount.text = string.Empty;

            _imgSignLimitDate.enabled = true;
            if (Global.systemLanguage == CurrLang.eJapan)
            {
                _imgSignLimitDate.mainTexture = Resources.Load("Text/Jp/eventlimited") as Texture;
                _imgSignLimitDate.MakePixelPerfect();
            }
            else if(Global.systemLanguage == CurrLang.eKorean)
            {
                _imgSignLimitDate.mainTexture = Resources.Load("Text/Kr/eventlimited") as Texture;
                _imgSignLimitDate.MakePixelPerfect();
            }
            else
            {
                _imgSignLimitDate.mainTexture = Resources.Load("Text/En/eventlimited") as Texture;
                _imgSignLimitDate.MakePixelPerfect();
            }
        }
        else if (_info._type == EventStageType.eHimura)
        {
            _textMessage01.text = Global._instanse.GetString(EString.eLabel_EventBrownNotice);
            _imgSignLimitDate.enabled = true;
            _imgRewardAnimal.mainTexture = Resources.Load("Event/bonusreward_himura") as Texture;
            _imgRewardAnimal.MakePixelPerfect();
            _objRewardAnimal.gameObject.SetActive(true);
            StartCoroutine(CoRewardAnimalJump());

			if (Global.systemLanguage == CurrLang.eJapan) {
				_imgSignLimitDate.mainTexture = Resources.Load ("Text/Jp/eventlimited")as Texture;
				_imgSignLimitDate.MakePixelPerfect ();
			} else {
				_imgSignLimitDate.mainTexture = Resources.Load ("Text/En/eventlimited")as Texture;
				_imgSignLimitDate.MakePixelPerfect ();
				_textMessage01.width = 560;
            }
        }
        else if (_info._type == EventStageType.eEventCat)
        {
            _objRewardAnimal.gameObject.SetActive(true);
            _imgRewardAnimal.mainTexture = Resources.Load("Event/bonusreward_fish") as Texture;
            _imgRewardAnimal.MakePixelPerfect();
            StartCoroutine(CoRewardAnimalJump());

            if (Global.systemLanguage == CurrLang.eJapan) {
                _imgSignLimitDate.mainTexture = Resources.Load("Text/Jp/eventlimited")as Texture;
                _imgSignLimitDate.MakePixelPerfect ();
            } else {
				_imgSignLimitDate.mainTexture = Resources.Load("Text/En/eventlimited")as Texture;
				_imgSignLimitDate.MakePixelPerfect ();
				_textMessage01.width = 560;
            }
            _textMessage01.text = Global._instanse.GetString(EString.eLabel_EventCatNotice);
        }
        else if (_info._type == EventStageType.eShinChan)
        {
            _textMessage01.text = Global._instanse.GetString(EString.eLabel_EventBrownNotice);
			_imgRewardGem.spriteName = "bonusdeco5_1_reward";
			_imgRewardGem.MakePixelPerfect ();
			_imgRewardGem.transform.localPosition = new Vector3 (28.6f, -27.59f, 0f);
            _textGemCount.text = string.Empty;
            _imgSignLimitDate.enabled = true;
            _objRewardAnimal.gameObject.SetActive(true);
            _imgRewardAnimal.mainTexture = Resources.Load("Event/bonusreward_jjang") as Texture;
            _imgRewardAnimal.MakePixelPerfect();
            StartCoroutine(CoRewardAnimalJump());

            if (Global.systemLanguage == CurrLang.eJapan) {
                _imgSignLimitDate.mainTexture = Resources.Load("Text/Jp/eventlimited")as Texture;
                _imgSignLimitDate.MakePixelPerfect ();
            } else {
				_imgSignLimitDate.mainTexture = Resources.Load("Text/En/eventlimited")as Texture;
				_imgSignLimitDate.MakePixelPerfect ();
				_textMessage01.width = 560;
            }
            _textMessage01.text = Global._instanse.GetString(EString.eLabel_EventCatNotice);
        }
		else if (_info._type == EventStageType.eMaruko)
		{
			_textMessage01.text = Global._instanse.GetString(EString.eLabel_EventBrownNotice);
			_textMessage01.width = 560;
			_imgRewardGem.spriteName = "bonusdeco9_1_reward";
			_imgRewardGem.MakePixelPerfect ();
			_imgRewardGem.transform.localPosition = new Vector3 (27.8f, -30.6f, 0f);
			_textGemCount.text = string.Empty;
			_imgSignLimitDate.enabled = true;
			_objRewardAnimal.gameObject.SetActive(true);
			_imgRewardAnimal.mainTexture = Resources.Load("Event/bonusreward_maruko") as Texture;
			_imgRewardAnimal.MakePixelPerfect();
			StartCoroutine(CoRewardAnimalJump());
			_imgSignLimitDate.mainTexture = Resources.Load("Text/Jp/eventlimited")as Texture;
			_imgSignLimitDate.MakePixelPerfect ();
		}
		//ZEPPELINTYPE
		if (_info._stampType == StampEventType.ZEPPELIN && MonoSingleton<ManagerData>.Instance.IsMainEvent() 
			&& MonoSingleton<ManagerData>.Instance._protoUser.err ==0 
			&& MonoSingleton<ManagerData>.Instance._eventStageData[_stampIndex]._ex1 > 0) {
			_textMessage01.gameObject.transform.localPosition = new Vector3(-81,-357f,0);
			_textMessage01.width = 476;
			_objRewardAnimal.gameObject.SetActive(true);
			if (Global.systemLanguage == CurrLang.eJapan) {
				_imgRewardAnimal.mainTexture = Resources.Load ("Event/Event"+(_stampIndex+1)+"/"+(_stampIndex+1)+"_plusevent_ja")as Texture;
			}
			else if(Global.systemLanguage == CurrLang.eEnglish)
			{
			_imgRewardAnimal.mainTexture = Resources.Load("Event/Event"+(_stampIndex+1)+"/"+(_stampIndex+1)+"_plusevent_en")as Texture;
			}
			else if(Global.systemLanguage == CurrLang.eTaiwan)
			{
				_imgRewardAnimal.mainTexture = Resources.Load("Event/Event"+(_stampIndex+1)+"/"+(_stampIndex+1)+"_plusevent_ta")as Texture;
			}
			else if(Global.systemLanguage == CurrLang.eThailand)
			{
				_imgRewardAnimal.mainTexture = Resources.Load("Event/Event"+(_stampIndex+1)+"/"+(_stampIndex+1)+"_plusevent_th")as Texture;
			}

			_objRewardAnimal.transform.localPosition = new Vector3(255f,-390f,0f);
			_imgRewardAnimal.MakePixelPerfect();

		}

		// Copies the user's collections for this stamp (ind equal to _stampIndex + 1) into the
		// current list only while that list is empty, so reopening the window does not add
		// duplicates.
		if(_info._stampType == StampEventType.TREASUREBOX && MonoSingleton<ManagerData>.Instance.IsMainEvent() && MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList.Count == 0)
		{
			foreach(var userColletion in MonoSingleton<ManagerData>.Instance.userEventStageCollctionsList)
			{
				if(userColletion.ind == _stampIndex +1)
				{
					MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList.Add(userColletion);
				}
			}
		}
		if(_info._stampType == StampEventType.COLLECTION && MonoSingleton<ManagerData>.Instance.IsMainEvent()){
			if (MonoSingleton<ManagerData>.Instance._protoUser.err == 0) {
				_textMessage01.gameObject.transform.localPosition = new Vector3 (-81, -357f, 0);
				_textMessage01.width = 476;
				ShowCollectUI ();
			}
			// An rty2 above 1000 replaces the gem with a decoration sprite. For example, rty2 1005
			// gives decoCount 5 and sprite "bonusdeco5_1_reward", and the gem count label is
			// hidden.
			if (MonoSingleton<ManagerData>.Instance._eventStageData[_stampIndex].rty2 > 1000) {
				int decoCount = MonoSingleton<ManagerData>.Instance._eventStageData [_stampIndex].rty2 - 1000;
				_imgRewardGem.spriteName = "bonusdeco" + decoCount + "_1_reward";
				_imgRewardGem.MakePixelPerfect ();
				_imgRewardGem.transform.localPosition = new Vector3 (28.6f, -27.59f, 0f);
				_textGemCount.enabled = false;
			}
		}
		if(_info._stampType == StampEventType.TREASUREBOX)
		{
			if(MonoSingleton<ManagerData>.Instance.IsMainEvent())
			{	
				// Places one treasure label for every pair of experience info and collected item
				// with the same stamp ind and itemIndex, where the info has itemType 4. The sprite
				// name and position come from the info. The main event reads the current list, and
				// other events read the full user list.
				for(int i =0;i<MonoSingleton<ManagerData>.Instance.eventStageExpInfos.Count;i++)
				{
					for(int j =0;j<MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList.Count;j++)
					{
						if(MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList[j].ind == _stampIndex +1 && MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].ind == _stampIndex + 1 &&
							MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemIndex == MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList[j].itemIndex && MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemType == 4)
						{
							var GetItem = NGUITools.AddChild(_window.gameObject,_objTreasureLabel).GetComponent<UISprite>();
							GetItem.spriteName = "treasure"+ (_stampIndex+1)+"_"+MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemIndex;
							GetItem.transform.localPosition = new Vector3((float)MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].positionX,(float)MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].positionY,0);
							GetItem.depth = 3;
							GetItem.MakePixelPerfect();
							GetItem.transform.localScale = Vector3.one * 1.2f;
						}
					}
				}
			}
			else{
				for(int i =0;i<MonoSingleton<ManagerData>.Instance.eventStageExpInfos.Count;i++)
				{
					for(int j =0;j<MonoSingleton<ManagerData>.Instance.userEventStageCollctionsList.Count;j++)
					{
						if(MonoSingleton<ManagerData>.Instance.userEventStageCollctionsList[j].ind == _stampIndex +1 && MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].ind == _stampIndex + 1 &&
							MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemIndex == MonoSingleton<ManagerData>.Instance.userEventStageCollctionsList[j].itemIndex && MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemType == 4)
						{
							var GetItem = NGUITools.AddChild(_window.gameObject,_objTreasureLabel).GetComponent<UISprite>();
							GetItem.spriteName = "treasure"+ (_stampIndex+1)+"_"+MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemIndex;
							GetItem.transform.localPosition = new Vector3((float)MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].positionX,(float)MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].positionY,0);
							GetItem.depth = 3;
							GetItem.MakePixelPerfect();
							GetItem.transform.localScale = Vector3.one * 1.2f;
						}
					}
				}
			}
			// The progress UI is added only for the main event with no user error; the label
			// placement above is still done in either case.
			if (MonoSingleton<ManagerData>.Instance.IsMainEvent() && MonoSingleton<ManagerData>.Instance._protoUser.err == 0) {
				_textMessage01.gameObject.transform.localPosition = new Vector3 (-81, -357f, 0);
				_textMessage01.width = 476;
				ShowTreasureUI ();
			}

			if (MonoSingleton<ManagerData>.Instance._eventStageData[_stampIndex].rty2 > 1000) {
				int decoCount = MonoSingleton<ManagerData>.Instance._eventStageData [_stampIndex].rty2 - 1000;
				_imgRewardGem.spriteName = "bonusdeco" + decoCount + "_1_reward";
				_imgRewardGem.MakePixelPerfect ();
				_imgRewardGem.transform.localPosition = new Vector3 (28.6f, -27.59f, 0f);
				_textGemCount.enabled = false;
			}

			int _stampNuber = _stampIndex + 1;
			// The collect base texture is optional: if "Event/Event{n}/{n}_collectbase" is
			// missing, the widget is disabled instead of showing empty.
			Texture _texture = Resources.Load ("Event/Event" + _stampNuber + "/" + _stampNuber + "_collectbase") as Texture;
			if(_texture != null)
			{
				_collectBase.mainTexture = _texture;
				_collectBase.MakePixelPerfect();
				_collectBase.transform.localScale = Vector3.one * 1.6f;
			}
			else
			{
				_collectBase.enabled = false;
			}
		}
		else
		{
			_collectBase.enabled = false;
		}
		if(_info._stampType == StampEventType.COLLECT_SCORE)
		{
			if(MonoSingleton<ManagerData>.Instance.IsMainEvent() && MonoSingleton<ManagerData>.Instance._protoUser.err ==0)
			{
				_textMessage01.gameObject.transform.localPosition = new Vector3(-81,-357f,0);
				_textMessage01.width = 476;
				ShowCollectScoreUI();
				if (MonoSingleton<ManagerData>.Instance._eventStageData [_stampIndex].rty2 > 1000) {
					int decoCount = MonoSingleton<ManagerData>.Instance._eventStageData [_stampIndex].rty2 - 1000;
					_imgRewardGem.spriteName = "bonusdeco" + decoCount + "_1_reward";
					_imgRewardGem.MakePixelPerfect ();
					_imgRewardGem.transform.localPosition = new Vector3 (28.6f, -27.59f, 0f);
					_textGemCount.enabled = false;
				}
			}
		}

        //現在の残り時間を設定
        RefleshLeftTime();

        // A fully played stamp removes the reward object for good and hides the reward animal,
        // including the one a type branch above may have activated.
        if (_stage.Count == MonoSingleton<ManagerData>.Instance._eventStageData[_stampIndex]._stageCount)
        {
            _imgClearCheck.gameObject.SetActive(true);
            Destroy(_objReward.gameObject);
            _objRewardAnimal.gameObject.SetActive(false);
        }

        StampStarItem clearStage = null;
        StampStarItem selectStage = null;

        //各ステージの情報を設定
        int count = 0;
        // Stars sit on a circle of radius 210. They start at 180° (the bottom, at (0, -210)) and
        // step 30°, so star 3 sits at (-210, 0) and star 6 at the top. Positions repeat after 12
        // stars.
        float radius = 210f;
        float dot = 30f * Mathf.Deg2Rad;
        float sdot = 180f * Mathf.Deg2Rad;
        foreach (StageInfo item in _stage)
        {
            GameObject obj = null;
            // The first star reuses the template object from the scene, and later stars are clones
            // placed under the same parent.
            if (count == 0)
            {
                obj = _objItem.gameObject;
            }
            else
            {
                obj = GameObject.Instantiate(_objItem.gameObject) as GameObject;
            }
            obj.transform.parent = _objItem.transform.parent;
            obj.transform.localScale = Vector3.one;

            var stamp = obj.GetComponent<StampStarItem>();
            stamp.transform.localPosition = new Vector3(Mathf.Sin(sdot + (dot * count)) * radius, Mathf.Cos(sdot + (dot * count)) * radius, 0f);
            stamp._index = count;
            stamp._textCount.text = string.Empty;
            stamp._textureStar.mainTexture = Resources.Load("UI/st_star1") as Texture;
            _stamps.Add(stamp);

			// For COLLECT_SCORE events each played star shows a mini collect texture:
			// "_collectMini0", or "_collectMini1" when the stage's _missionProg1 is 1. On other
			// events the texture is disabled.
			if (_info._stampType == StampEventType.COLLECT_SCORE) {
				string stagenumber = (_stampIndex + 1).ToString ();
				stamp._collectScoreTexture.mainTexture = Resources.Load<Texture>("Event/Event" + stagenumber + "/" + stagenumber + "_collectMini0");
				if(item._missionProg1 == 1)
				{
					stamp._collectScoreTexture.mainTexture = Resources.Load<Texture>("Event/Event" + stagenumber + "/" + stagenumber + "_collectMini1");
				}
				stamp._collectScoreTexture.MakePixelPerfect ();
				stamp._collectScoreTexture.depth = 4;
				stamp._collectScoreTexture.gameObject.transform.localScale = Vector3.one;
				stamp._collectScoreTexture.gameObject.transform.localPosition = new Vector3(2,-3,0);
			}
			else
			{
				stamp._collectScoreTexture.enabled = false;
			}
			// count keeps running into the unplayed loop below, so ring positions and numbers
			// continue after the played stars.
			count++;
        }
        //このスタンプで最後のステージをクリアした場合
        if (_stageClear)
        {
            // The newest played star is shown as an unplayed star with its number for now, and the
            // clear animation below turns it back.
            clearStage = _stamps[_stamps.Count - 1];
            clearStage._textureStar.mainTexture = Resources.Load("UI/st_star0") as Texture;
            clearStage._textCount.text = _stamps.Count.ToString();
        }

        //未クリアのステージ設定
        int addCount = _info._stageCount - count;
        for (int index = 0; index < addCount; ++index)
        {
            GameObject obj = null;
            // Reuses the template only when no played stars were created, so the template is never
            // placed twice.
            if (count == 0)
            {
                obj = _objItem.gameObject;
            }
            else
            {
                obj = GameObject.Instantiate(_objItem.gameObject) as GameObject;
            }
            obj.transform.parent = _objItem.transform.parent;
            obj.transform.localScale = Vector3.one;

            var stamp = obj.GetComponent<StampStarItem>();
			stamp._collectScoreTexture.enabled = false;
			// The first unplayed star becomes the next stage. After a clear it stays inactive,
			// with its collider off, until the star animation ends and ActiveStage is called on
			// it.
			if (index == 0) {
				selectStage = stamp;
			}
            if (index == 0 && !_stageClear)  
            {
                stamp._activeStage = true;
            }
            else
            {
                stamp._activeStage = false;
                stamp.GetComponent<Collider>().enabled = false;
            }
            stamp.transform.localPosition = new Vector3(Mathf.Sin(sdot + (dot * count)) * radius, Mathf.Cos(sdot + (dot * count)) * radius, 0f);
            stamp._index = count;
            // Unplayed stars show their 1-based position in the ring.
            stamp._textCount.text = (count + 1).ToString();
            stamp._textureStar.mainTexture = Resources.Load("UI/st_star0") as Texture;
            _stamps.Add(stamp);

            count++;
        }

        // The stamp image name is the 3-digit, 1-based stamp number; for example, _stampIndex 4
        // requests ".../eventstage/005_stamp".
        string path = Global.cdnAddress + "/eventstage/" + string.Format("{0:D3}", _stampIndex + 1) + "_stamp";
        IEnumerator e = PhotoHelp.WWW_LoadImage(path, false);
        // Steps the loader enumerator by hand and forwards each yielded value, so the download
        // runs inside this coroutine. After the loop, e.Current holds the last value it yielded,
        // which is used as the texture.
        while (e.MoveNext())
        {
            yield return e.Current;
        }
        if (e.Current != null)
        {
            _textureStamp.mainTexture = e.Current as Texture;
            _textureStamp.MakePixelPerfect();
            _textureStamp.transform.localScale = Vector3.one * 2f;
            // A complete stamp shows in full color, and an incomplete one is tinted with
            // _playStampColor.
            if(_stage.Count == _info._stageCount)
            {
                _textureStamp.color = Color.white;
            }
            else
            {
                _textureStamp.color = _playStampColor;
            }        
        }
        {
            // The title image uses the same number plus a language suffix, and a language without
            // a suffix requests the bare name. The local title texture loaded earlier stays if
            // nothing comes back.
            path = Global.cdnAddress + "/eventstage/" + string.Format("{0:D3}", _stampIndex + 1);
            if (Global.systemLanguage == CurrLang.eEnglish)
            {
                path += "_en";
            }
            else if (Global.systemLanguage == CurrLang.eJapan)
            {
                path += "_ja";
            }
            else if (Global.systemLanguage == CurrLang.eTaiwan)
            {
                path += "_ta";
            }
            else if (Global.systemLanguage == CurrLang.eThailand)
            {
                path += "_th";
            }
            else if (Global.systemLanguage == CurrLang.eKorean)
            {
                path += "_kr";
            }
            IEnumerator eTitle = PhotoHelp.WWW_LoadImage(path, false);
            while (eTitle.MoveNext())
            {
                yield return eTitle.Current;
            }
            if (eTitle.Current != null)
            {
                _imgTitle.mainTexture = eTitle.Current as Texture;
                _imgTitle.MakePixelPerfect();
            }
        }
        yield return null;

        //全部のステージをクリアしたらトイボックスを取得できるようにする
        if (_info._stageCount == _stage.Count && _stageClear)
        {
            // On completing the stamp, an rty2 between 1000 and 2000 adds a level-1 toy with that
            // ind to the local toy data.
            if(_info.rty2 > 1000 && _info.rty2 < 2000)
            {
                ToyInfo toy = new ToyInfo();
                toy.ind = _info.rty2;
                toy.level = 1;
                toy.va1 = 1;
                toy.va2 = 1;
                MonoSingleton<ManagerData>.Instance._toyData.Add(toy);

            }

        }

        if (_stageClear)
        {
            yield return new WaitForSeconds(0.5f);
            clearStage._textCount.text = "";
            clearStage._textureStar.mainTexture = Resources.Load("UI/st_star1") as Texture;

            Vector3 scale = clearStage._textureStar.cachedTransform.localScale;
            Global.AudioPlay(Global._instanse._audioCreateLineBomb, AudioPriority.eOther);

            float scaleTime = 2.5f;

            // The star shrinks from 2.5x to its normal scale at 4 units per second, which takes
            // about (2.5 - 1) / 4 = 0.375 s. The last step snaps it to exactly 1x.
            while (true)
            {
                scaleTime -= Time.deltaTime * 4f;
                if (scaleTime < 1f)
                {
                    scaleTime = 1f;
                    clearStage._textureStar.cachedTransform.localScale = scale * scaleTime;
                    break;
                }
                clearStage._textureStar.cachedTransform.localScale = scale * scaleTime;
                yield return null;
            }
            if (selectStage != null)
            {
                selectStage.ActiveStage();
            }
        }

        // After the stamp is completed, the clear message opens. An _ex1 between 1 and 999 makes
        // both the yes and the no answers call RewardSummonAnimal by name on this object.
        if (_info._stageCount == _stage.Count && _stageClear)
        {
            yield return new WaitForSeconds(1.0f);
            {
                Global.AudioPlay(Global._instanse._audioCallClearStage, AudioPriority.eOther);
            }
            WindowMessage message = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();

            message._message = Global._instanse.GetString(EString.eLabel_EventClear);
            message._textureName = "flowergift";

            if (_info._ex1 > 0 && _info._ex1 < 1000)
            {
                message.receiveObj = gameObject;
                message.functionYes = "RewardSummonAnimal";
                message.functionNo = "RewardSummonAnimal";
            }

            // Waits until the message window is gone, so endStartEvent stays false while it is
            // open.
            while (WindowMessage.instance != null)
            {
                yield return null;
            }
        }
		endStartEvent = true;
        yield break;
    }

	/// <summary>
	/// Adds the shared progress widget under the window in treasure mode, using the collected
	/// treasure count and targetRewardCount.
	/// </summary>
	private void ShowTreasureUI(){
		var CollectScoreUI = NGUITools.AddChild (_window.gameObject, collectScoreEventUIobj);
		var collectScoreEventUI = CollectScoreUI.GetComponent<CollectScoreEventUI> ();
		collectScoreEventUI.Init (GetTreasureCurrentCount (),targetRewardCount,_stampIndex+1,CollectScoreEventUI.type.TREASURE);
	}

	/// <summary>
	/// Counts the same pairs that get treasure labels in Start, but only from the current list. A
	/// duplicate entry in either list is counted once per matching pair.
	/// </summary>
	private int GetTreasureCurrentCount(){
		int currentCount = 0;
		for(int i =0;i<MonoSingleton<ManagerData>.Instance.eventStageExpInfos.Count;i++)
		{
			for(int j =0;j<MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList.Count;j++)
			{
				if(MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList[j].ind == _stampIndex +1 && MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].ind == _stampIndex + 1 &&
					MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemIndex == MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList[j].itemIndex && MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemType == 4)
				{
					currentCount++;
				}
			}
		}
		return currentCount;
	}

	private void ShowCollectUI(){
		var CollectScoreUI = NGUITools.AddChild (_window.gameObject, collectScoreEventUIobj);
		var collectScoreEventUI = CollectScoreUI.GetComponent<CollectScoreEventUI> ();
		collectScoreEventUI.Init (GetCollectionCurrentCount (),targetRewardCount,_stampIndex+1,CollectScoreEventUI.type.COLLECT);
	}

	/// <summary>
	/// Adds up _missionProg1 over profile stages whose _index equals _info.ind + 5000. It matches
	/// by the event's ind, not by _stampIndex as Start does.
	/// </summary>
	private int GetCollectionCurrentCount(){
		int currentCollectCount = 0;
		for(int i =0;i < MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent.Count;i++)
		{
			if(MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._index == _info.ind + 5000)
			{
				currentCollectCount += MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._missionProg1;
			}
		}
		return currentCollectCount;
	}

	private void ShowCollectScoreUI(){
		var CollectScoreUI = NGUITools.AddChild (_window.gameObject, collectScoreEventUIobj);
		var collectScoreEventUI = CollectScoreUI.GetComponent<CollectScoreEventUI> ();
		collectScoreEventUI.Init (GetCollectScoreCurrentCount (),targetRewardCount,_stampIndex+1,CollectScoreEventUI.type.COLLECTSCORE);
	}

	/// <summary>
	/// Counts the played stages of this stamp whose _missionProg1 is exactly 1, the same test that
	/// picks the "_collectMini1" texture.
	/// </summary>
	private int GetCollectScoreCurrentCount(){
		int count = 0;
		foreach (StageInfo item in _stage){
		if (item._missionProg1 == 1) {
				count++;
			}
		}
		return count;
	}
    /// <summary>
    /// Summon callback: it opens the summon window only when the summon is done and none is open
    /// yet. The static fields are set first so the new window can read them.
    /// </summary>
    private void OnDoneSummonAnimal(GachaManager.GachaState state, int ano)
    {
        if (state == GachaManager.GachaState.eDone && WindowSummon.instance == null)
        {
            WindowSummon._indexAnimal = ano;
            WindowSummon._event = true;
            ManagerMenu.instance.OpenWindow("WindowSummon");
        }
    }

    /// <summary>
    /// Called by name from the clear message. It summons the animal given by this event's _ex1.
    /// </summary>
    private void RewardSummonAnimal()
    {
        MonoSingleton<GachaManager>.Instance.LocalAnimalSummon(MonoSingleton<ManagerData>.Instance._eventStageData[_stampIndex]._ex1, new OnDoneAnimalSummon(OnDoneSummonAnimal), GachaCodeType.StampEvent);
    }

    /// <summary>
    /// Does nothing until Start has finished. Otherwise it resets the world's selected event stage
    /// to -1 and destroys the window.
    /// </summary>
    private void BtnClose()
    {
		if (!endStartEvent) {
			return;
		}
        ManagerWorld._selectStageEventStage = -1;
        ManagerMenu.instance.DestroyWindow(this);
    }

    /// <summary>
    /// Unity calls this after a scene load, and the window is then destroyed through the menu
    /// manager with the extra flag.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true);
    }

    private float _btnClickTime = 0f;
    private void BtnEventStageList()
    {
        // Ignores clicks within 0.5 s of the last accepted one, so a double tap cannot open the
        // list twice.
        if (Time.time - _btnClickTime < 0.5f)
        {
            return;
        }
        _btnClickTime = Time.time;

        {
            if(WindowStampList._instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowStampList");
            }
        }
        BtnClose();

    }

    /// <summary>
    /// Bounces the reward image forever: y = 7 * |cos(0.8 * π * time)| - 30, which stays between
    /// -30 and -23. time advances by twice Global._deltaTime per frame, so each bounce takes about
    /// 0.625 s. X is forced to 0.
    /// </summary>
    IEnumerator CoRewardAnimalJump()
    {
        float time = 0;
        float freq = 0.8f;
        float amplitude = 7f;
        while (true)
        {
            float posCos = Mathf.Abs(Mathf.Cos(freq * time * Mathf.PI));
            float y = amplitude * posCos -30f;
            _imgRewardAnimal.transform.localPosition = new Vector3(0f, y, 0f);
            time += Global._deltaTime * 2f;
            yield return null;
        }
    }

    /// <summary>
    /// Pulse settings for the limited-date sign: the angular speed and the size of the swing.
    /// </summary>
    float _scaleSpeed = 5f;
    float _scale = (1f / 50f);
    void Update()
    {
        RefleshLeftTime();

        // On eBrown events the sign pulses: x scale goes from 0.98 to 1.02 while y = 2 - x moves
        // the other way, with a period of about 2π / 5 ≈ 1.26 s.
        if (_info._type == EventStageType.eBrown)
        {
            float scale = 1f + Mathf.Sin(Time.time * _scaleSpeed) * _scale;
            _imgSignLimitDate.transform.localScale = new Vector3(scale, 2f - scale, 1f);
        }
    }

    /// <summary>
    /// Resets _stageClear and _instance when the window is destroyed; _stampIndex is left as it
    /// was.
    /// </summary>
    private void OnDestroy()
    {
        _stageClear = false;
        _instance = null;
    }
}

/*
 * Fills and maintains one row of a ranking or friend list from the UserProfile in _data, which
 * must be assigned before Start runs. Start takes one of two paths. Normal rows show the stage,
 * flower count, medal, class decoration and a downloaded photo. Event rows (_event) instead show a
 * flower progress slider with deco tiers. Each frame, Update keeps the clover-send timer current,
 * pulses the class icon on the player's own row, and deactivates rows that stay off-screen by
 * registering them in the open window's _itemHideSet. Clover sending and friend-info lookups go
 * out as server commands whose callbacks update Global state and open message windows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class ItemRank : MonoBehaviour
{
	/// <summary>
	/// Cached in Awake; Update reads its world y every frame to decide whether the row is
	/// off-screen.
	/// </summary>
	[System.NonSerialized]
	public Transform	_transform;

	// UI
	public UILabel						_textTitle;
	public UILabel						_textGrade;
	public UILabel						_textName;
	public UILabel						_textComment;
	public UILabel						_textStar;
	public UILabel						_textStage;
	public UITexture					_class;
	public UISprite						_medal;
	public UISprite						_clover;
	public UILabel						_cloverTimer;
	public UITexture					_photo;
	public UITexture					_animal;
	public GameObject					_objInfo;

	/// <summary>
	/// Read by both Start paths and by every button handler, so it must be non-null before Start.
	/// </summary>
	public UserProfile					_data; 
	/// <summary>
	/// Set only when the photo download succeeds; OnDestroy frees it on non-event rows.
	/// </summary>
	private Texture						_photoTexture;
	/// <summary>
	/// Marks the player's own row, which changes the stage-number rule in Start and turns on the
	/// class pulse in Update.
	/// </summary>
	[System.NonSerialized]
	public bool							_myRank;
	/// <summary>
	/// Selects the event layout in Start and the countdown in Update, and skips photo cleanup in
	/// OnDestroy.
	/// </summary>
	[System.NonSerialized]
	public bool							_event;
	public UITexture[]					_spriteDeco;
	public UILabel						_textMsg;
	public UILabel						_textTimer;
	public UISlider						_slider;

	public UITexture					_textEventTitle;

	// Event
	[System.NonSerialized]
	public int							_maxFlowerCount;
	[System.NonSerialized]
	public int							_minFlowerCount;
	[System.NonSerialized]
	public int							_myFlowerCount;

	/// <summary>
	/// Seconds the row has spent continuously outside the visible band; reset to zero as soon as it
	/// is back inside.
	/// </summary>
	private float hideTimer = 0.0f;
	/// <summary>
	/// Time.time before which BtnSendMessage ignores taps.
	/// </summary>
	float btnDelay = 0.0f;

	float	_clickTime = 0;

	/// <summary>
	/// Re-applies only the class decoration, animal icon and title, the same way Start does; the
	/// other labels are left unchanged.
	/// </summary>
	public void RefleshUI()
	{
		_class.mainTexture = Resources.Load(_data.GetDeco()) as Texture;
		_class.MakePixelPerfect();

		// D3 zero-pads the animal number, so a _bestAnimal of 7 loads "Animal/animalicon007".
		_animal.mainTexture = Resources.Load("Animal/animalicon"+string.Format("{0:D3}",_data._bestAnimal)) as Texture;
		_animal.MakePixelPerfect();

		_textTitle.text = _data.GetTitle();
	}
	
	void Awake()
	{
		_transform = transform;
	}

	IEnumerator Start()
	{
		if(!_event)
		{
			_textStar.text = _data._flower.ToString();

			if(_myRank == true)
			{
				// On the player's own row, the label depends on the mission state of the chapter
				// holding the current stage (_cIndex is 1-based, hence -1). State 0 shows
				// _stagePos as is, and any other state shows _stagePos+1, so _stagePos 4 shows "4"
				// or "5".
				if(MonoSingleton<ManagerData>.Instance._chapterMissionData[MonoSingleton<ManagerData>.Instance._myProfile._stageList[MonoSingleton<ManagerData>.Instance._myProfile._stagePos]._cIndex-1]._state == 0)
				{
					_textStage.text = _data._stagePos.ToString();
				}
				else
				{
					_textStage.text = (_data._stagePos+1).ToString();
				}
			}
			else
			{
				_textStage.text = (_data._stagePos+1).ToString();
			}

			_textName.text = _data._displayName;
			
			// Inside the friend profile window, the grade label and medal are removed. Elsewhere,
			// grades 1 to 3 choose gold, silver or bronze, and any other grade keeps the prefab's
			// sprite.
			if(WindowFriendProfile.instance != null)
			{
				Destroy(_textGrade.gameObject);
				Destroy(_medal.gameObject);
			}
			else
			{
				_textGrade.text = _data._tempStarGrade.ToString();
				
				if(_data._tempStarGrade == 1)
				{
					_medal.spriteName = "ranking_gold";
				}
				else if(_data._tempStarGrade == 2)
				{
					_medal.spriteName = "ranking_silver";
				}
				else if(_data._tempStarGrade == 3)
				{
					_medal.spriteName = "ranking_bronze";
				}
			}


			// Called here so the clover button already shows the right state before the first
			// Update.
			RefleshCloverButton();


			_class.mainTexture = Resources.Load(_data.GetDeco()) as Texture;
			_class.MakePixelPerfect();
			
			_animal.mainTexture = Resources.Load("Animal/animalicon"+string.Format("{0:D3}",_data._bestAnimal)) as Texture;
			_animal.MakePixelPerfect();

			_textTitle.text = _data.GetTitle();


			// A random 0.1–0.3 s delay spreads out the photo downloads of rows created in the same
			// frame.
			yield return new WaitForSeconds(Random.Range(0.1f,0.3f));
			
			// The loader is stepped by hand so this coroutine yields each of its steps. Its final
			// Current is the texture, or null on failure, which leaves the photo widget untouched.
			IEnumerator e = PhotoHelp.WWW_LoadImage(_data._photoURL, true); 
			
			while(e.MoveNext())
			{
				yield return e.Current;
			}
			
			if( e.Current != null)	// 로딩 성공
			{
				_photoTexture = e.Current as Texture;

				_photo.material = null;
				_photo.mainTexture = (Texture2D)_photoTexture;
				_photo.color = Color.white;
			}

			if( Global.systemLanguage == CurrLang.eThailand )
			{				
				_textName.transform.localPosition = new Vector3(-80.7f,32.0f,0);
				_textTitle.transform.localPosition = new Vector3(-80.7f,-0.8f,0);
			}


		}
		else
		{
			// Event rows measure flowers over a fixed 0–300 range. For example, 150 flowers gives
			// a slider value of 0.5 and decoCount 1, which starts the rotation tween on
			// _spriteDeco[0]. A count of 300 or more uses _spriteDeco[2], so the array needs three
			// entries.
			_minFlowerCount = 0;
			_maxFlowerCount = 300;
			_myFlowerCount = _data._flower;

			if(_myFlowerCount < _minFlowerCount)
			{
				_slider.value = 0.0f;
			}
			else
			{
				int decoCount = 0;

				_slider.value = (float)(_myFlowerCount - _minFlowerCount) / (_maxFlowerCount - _minFlowerCount);

				if(_myFlowerCount >= _maxFlowerCount)
				{
					decoCount = 3;
				}
				else if(_myFlowerCount >= 200)
				{
					decoCount = 2;
				}
				else if(_myFlowerCount >= 100)
				{
					decoCount = 1;
				}

				if(decoCount > 0)
				{
					_spriteDeco[decoCount-1].GetComponent<TweenRotation>().enabled = true;
				}
			}

			// Any language other than Japanese or Korean falls back to the English title texture.
			if( Global.systemLanguage == CurrLang.eJapan)
			{
				_textEventTitle.mainTexture = Resources.Load("Text/Jp/bonusdecotext") as Texture;
			}
			else if(Global.systemLanguage == CurrLang.eKorean)
			{
				_textEventTitle.mainTexture = Resources.Load("Text/Kr/bonusdecotext") as Texture;
			}
			else
			{
				_textEventTitle.mainTexture = Resources.Load("Text/En/bonusdecotext") as Texture;
			}
			
			_textEventTitle.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Frees the downloaded photo with DestroyImmediate(…, true); event rows never download one, so
	/// they skip this.
	/// </summary>
	void OnDestroy()
	{
		if(_event == false)
		{
			if(_photoTexture != null)
			{
				DestroyImmediate(_photoTexture,true);
			}
		}
	}

	void Update()
	{
		if(_myRank == true)
		{
			if(_class != null)
			{
				// The x scale swings between 0.9 and 1.1 while y moves opposite (2-scale), all
				// times 1.1. At the peak this gives (1.21, 0.99).
				float scale = 1.0f + Mathf.Sin(Time.time * 6.0f)*0.1f;
	
				_class.cachedTransform.localScale = new Vector3(scale,2.0f-scale,1.0f) * 1.1f;
			}
		}
		
		// The visible band is y -1.0 to 0.75 in the rank window and -0.9 to 0.9 in the friend
		// profile window. After more than 0.5 s outside it, the row is deactivated, but only when
		// Add on the hide set reports true.
		if(WindowRank.instance != null)
		{
			if(_transform.position.y > 0.75f)
			{
				hideTimer += Time.deltaTime;
				
				if(hideTimer > 0.5f)
				{
					if(WindowRank.instance._itemHideSet.Add(gameObject) == true)
					{
						gameObject.SetActiveRecursively(false);
					}
				}
			}
			else if(_transform.position.y < -1.0f)
			{
				hideTimer += Time.deltaTime;
				
				if(hideTimer > 0.5f)
				{
					if(WindowRank.instance._itemHideSet.Add(gameObject) == true)
					{
						gameObject.SetActiveRecursively(false);
					}
				}
			}
			else
			{
				hideTimer = 0.0f;
			}
		}
		else if(WindowFriendProfile.instance != null)
		{
			if(_transform.position.y > 0.9f)
			{
				hideTimer += Time.deltaTime;
				
				if(hideTimer > 0.5f)
				{
					if(WindowFriendProfile.instance._itemHideSet.Add(gameObject) == true)
					{
						gameObject.SetActiveRecursively(false);
					}
				}
			}
			else if(_transform.position.y < -0.9f)
			{
				hideTimer += Time.deltaTime;
				
				if(hideTimer > 0.5f)
				{
					if(WindowFriendProfile.instance._itemHideSet.Add(gameObject) == true)
					{
						gameObject.SetActiveRecursively(false);
					}
				}
			}
			else
			{
				hideTimer = 0.0f;
			}
		}


		// The clover timer is refreshed on every row each frame; the event countdown only on event
		// rows.
		RefleshCloverButton();

		if(_event == true)
		{
			RefleshLeftTime();
		}
	}

	/// <summary>
	/// While the stored cooldown has time left, the button shows the waiting sprite and a running
	/// timer, and its grandparent's collider is disabled so it cannot be tapped. The switch happens
	/// only while the timer object is inactive, so it runs once per wait. When time runs out,
	/// sprite, position and collider are restored.
	/// </summary>
	private void RefleshCloverButton()
	{
		if(_cloverTimer != null)
		{
			int leftTime = Global.LeftTime(_data._tempCloverTimer);
			if(leftTime > 0)
			{
				if(_cloverTimer.cachedGameObject.activeSelf == false)
				{
					_clover.spriteName = "cloversendtime";
					_clover.MakePixelPerfect();
					_clover.transform.localPosition = new Vector3(22.0f,-25.0f,0);
					_cloverTimer.cachedGameObject.SetActive(true);
					
					_clover.cachedTransform.parent.parent.GetComponent<UnityEngine.Collider>().enabled = false;
				}
				
				// Formats as hours:minutes.seconds with hours wrapping at 24, so 3725 seconds
				// shows "01:02.05".
				string time = string.Format("{0:D2}",(leftTime / 3600) % 24);
				time += string.Format(":{0:D2}",(leftTime / 60) % 60);
				time += string.Format(".{0:D2}",(leftTime) % 60);
				
				_cloverTimer.text = time;
			}
			else if(_cloverTimer.cachedGameObject.activeSelf == true)
			{
				_cloverTimer.cachedGameObject.SetActive(false);
				_clover.spriteName = "cloversendmid";
				_clover.transform.localPosition = new Vector3(-8.0f,-24.0f,0);
				_clover.MakePixelPerfect();
				
				_clover.cachedTransform.parent.parent.GetComponent<UnityEngine.Collider>().enabled = true;
			}
		}
	}

	void BtnSendMessage()
	{
		// Taps within 0.5 s of the last accepted one are ignored.
		if(btnDelay > Time.time)
			return;
		
		btnDelay = Time.time + 0.5f;
		
		// The confirmation opens only if no message window is already open. Its Yes button calls
		// BtnSendMessageYes on this object by name.
		if(WindowMessage.instance == null)
		{
			string text = string.Empty;
			
			GameObject gameObjWnd = ManagerMenu.instance.OpenWindow("WindowMessage",false,false);
			WindowMessage windowMsg = gameObjWnd.GetComponent<WindowMessage>();
			
			windowMsg._textureName = "Clover";
			windowMsg.receiveObj = base.gameObject;
			windowMsg.functionYes = "BtnSendMessageYes";
			
			int chapter = MonoSingleton<ManagerData>.Instance.GetNowChapter();
			int need = MonoSingleton<ManagerData>.Instance._chapterMissionData[chapter]._needFP;
			
			// Compares the current chapter's _needFP with Global._fp to choose between two texts.
			// In both, "[0]" is replaced by the friend's display name.
			if(need > Global._fp)
			{
				text = Global._instanse.GetString(EString.eRank_CloverSend);
				text = text.Replace("[0]",_data._displayName);
			}
			else
			{
				text = Global._instanse.GetString(EString.eRank_ClvoerSendNoFP);
				text = text.Replace("[0]",_data._displayName);
			}
			
			windowMsg._message = text;
			
		}	
	}

	void BtnSendMessageYes()
	{
		
		string command = string.Empty;
		// The command payload is a comma followed by the friend's mid.
		command += "," + _data._mid;
		
		ManagerCommand.instanse.AddCommend("sendClover.php", command, CommandDelegate_SendClover, 0.5f);
	}
	
	void CommandDelegate_SendClover(int in_result, string in_data, int in_caching)
	{
		// Only a result of 1 is handled; any other result leaves the button and cooldown as they
		// were.
		if(in_result == 1)
		{
			Protocol_SendClover protocol = JsonReader.Deserialize<Protocol_SendClover>(in_data);
			Global._fp = protocol.fp;
			
			if(WindowRank.instance != null)
			{
				WindowRank.instance.SendMessageReflesh();
			}
			
			// Starts the cooldown at now plus Global._cloverWaitTimer and stores it in PlayerPrefs
			// under "sc" plus the hash of the mid. The refresh below then flips the button to its
			// waiting state at once.
			_data._tempCloverTimer = Global.GetTime() + Global._cloverWaitTimer;
			
			PlayerPrefs.SetInt("sc"+Global.GetHashfromText(_data._mid),_data._tempCloverTimer);
			
			RefleshCloverButton();
			
			string text = Global._instanse.GetString(EString.eRank_CloverSendResult);						
		
			GameObject gameObjWnd = ManagerMenu.instance.OpenWindow("WindowMessage",false,false);
			WindowMessage windowMsg = gameObjWnd.GetComponent<WindowMessage>();
		
			windowMsg._textureName = "Ok";
			windowMsg._message = text;
			
			// When _msgOn is above zero, a message goes to this single friend with the player's
			// own name filled in.
			if(_data._msgOn > 0)
			{
				List<string> liMid = new List<string>();
				liMid.Add(_data._mid);
				Dictionary<string, object> replacedMessage = new Dictionary<string, object>();
				replacedMessage.Add("name", MonoSingleton<ManagerData>.Instance._myProfile._displayName);
				MonoSingleton<ManagerData>.Instance.SendLIneMessage("cloverget_lgpkpk",liMid,replacedMessage);				
			}
			
			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(protocol,true);
			MonoSingleton<ManagerData>.Instance.SendSocialLogGrowthyData("11",_data._mid);
		}	
	}
	
	private void RefleshLeftTime()
	{
		if(_event)
		{
			// Counts down to the CDN value tot, clamped at 0. For example, 90061 seconds left
			// shows "1d 1h 1m 1s". The Japanese branch zero-pads the hours, minutes and seconds
			// and uses Japanese unit suffixes.
			int leftTime = Global.LeftTime(ManagerCdn.instanse._cdnData.tot);
			if(leftTime < 0)
			{
				leftTime = 0;
			}
			
			string time = string.Empty;

			if(Global.systemLanguage == CurrLang.eJapan)
			{
				int day = leftTime / (60*60*24);
				
				if(day > 0)
				{
					time += day + "日";
				}
				
				time += string.Format("{0:D2}",(leftTime / 3600) % 24) + "時間";
				time += string.Format("{0:D2}",(leftTime / 60) % 60) + "分";
				time += string.Format("{0:D2}",(leftTime) % 60) + "秒";
			}
			else
			{
				int day = leftTime / (60*60*24);
				
				if(day > 0)
				{
					time += day + "d ";
				}
				
				time += (leftTime / 3600) % 24 + "h ";
				time += (leftTime / 60) % 60 + "m ";
				time += (leftTime) % 60 + "s";
			}
		

			
			_textTimer.text = time;
			_textMsg.text = Global._instanse.GetString(EString.eLabel_EventDecoItemMsg);
		}
	}	
	
	
	void BtnShowFriendInfo()
	{
		// Debounces taps by 0.5 s; ShowFriendInfo itself can be called directly without this
		// check.
		if(Time.time - _clickTime < 0.5f)
		{
			return;
		}
		
		_clickTime = Time.time;
		
		ShowFriendInfo();
	}

	public void ShowFriendInfo()
	{
		string command = string.Empty;
		command += "," + _data._mid;
		
		ManagerCommand.instanse.AddCommend("getFriendsInfo.php", command, CommandDelegate_FriendInfo, 0.5f);		
	}
	
	void CommandDelegate_FriendInfo(int in_result, string in_data, int in_caching)
	{
		if(in_result == 1)
		{
			// Passes the row's profile and the reply to WindowFriendInfo through static fields.
			Protocol_FriendInfo info = JsonReader.Deserialize<Protocol_FriendInfo>(in_data);
			
			WindowFriendInfo._data = _data;
			WindowFriendInfo._data02 = info;
			
			// Pads aniList with ano -1 placeholders up to a multiple of 8, with at least 8. For
			// example, 13 animals become 16. The toy list is padded the same way to multiples of
			// 10, so an empty list gets 10 placeholders.
			while(WindowFriendInfo._data02.aniList.Count%8 != 0 || WindowFriendInfo._data02.aniList.Count == 0)
			{
				ProtocolProfileAnimalList ani = new ProtocolProfileAnimalList();
				ani.ano = -1;
				ani.step = -1;
				
				WindowFriendInfo._data02.aniList.Add(ani);
			}
			
			while(WindowFriendInfo._data02.toyList.Count%10 != 0 || WindowFriendInfo._data02.toyList.Count == 0)
			{
				Protocol_ToyList_ toy = new Protocol_ToyList_();
				toy.ind = -1;
				toy.lev = -1;
				toy.va1 = -1;
				toy.va2 = -1;
				
				WindowFriendInfo._data02.toyList.Add(toy);
			}
			
			// Opens the window only when none exists. OpenWindow must have set
			// WindowFriendInfo._instance by the time _itemRank is assigned.
			if(WindowFriendInfo._instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowFriendInfo",false,false);
				if(WindowRank.instance != null)
				{
					WindowRank.instance._medalObj.gameObject.SetActive(false);
				}
				WindowFriendInfo._instance._itemRank = this;
			}

		}
	}
}

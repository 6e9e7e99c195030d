/*
 * Shows the battle-failure window and the characters that were in the failed run. Start closes any
 * pause window and sets the localized title and button labels. After 0.3 s it spawns one Spine
 * character per selected slot and a devil character, then fades the characters in. It then sends
 * end-of-play and currency-change logs built from the static _failData. Callers must set _failData
 * and getCherryCount before Start runs, and _endEvent becomes true only after the logging
 * finishes. The restart, close and show buttons either leave the window or hide its characters
 * while another window covers it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowBattleFail : WindowBase
{
	[NonSerialized]
	public Transform _transform;
	public UITexture _textureTitle;
	public GameObject _objBtnExit;
	public GameObject _objBtnRestart;
	public GameObject _objReward;
	public UILabel _textRewardTitle;
	public UILabel _textRewardCount;
	public UILabel _textBtnStop;
	public UILabel _textBtnRestart;
	
	/// <summary>
	/// Read in Start by the IsDifference and Get checks, so it must be assigned before the window
	/// opens.
	/// </summary>
	public static Protocol_RaceGameFail _failData;
	public static int getCherryCount = 0;

	
	List<int> _listAnimalType = new List<int>();
	[NonSerialized]
	public List<SkeletonAnimation> _listAnimal = new List<SkeletonAnimation>();
	[NonSerialized]
	public SkeletonAnimation _animal;
	[NonSerialized]
	public SkeletonAnimation _devil;
	[NonSerialized]
	public bool _endEvent;

	public GameObject _objClipping;

	float _scale = 0.02f;
	float _scaleSpeed = 9f;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is non-null only while a window exists.
	/// </summary>
	public static WindowBattleFail _instance = null;

	/// <summary>
	/// Time of the last accepted press, shared by BtnShow and BtnRestart for their 0.5 s debounce.
	/// </summary>
	float _clickTime;

	void Awake()
	{
		base.Awake();

		_transform = transform;
 
		WindowBattleFail._instance = this;
	}

	IEnumerator Start()
	{
		base.Start();

		_liveWindowBattleFail = false;
		
		if(WindowPause.instance != null)
		{
			ManagerMenu.instance.DestroyWindow(WindowPause.instance);
		}
		_endEvent = false;
		
		_textRewardCount.text = getCherryCount.ToString();
	
		if(Global.systemLanguage == CurrLang.eJapan)
		{
			_textureTitle.mainTexture = Resources.Load("Text/Jp/battle_fail") as Texture;
			_textureTitle.MakePixelPerfect();
			_textRewardTitle.text = "チェリー";
		}
		else if(Global.systemLanguage == CurrLang.eKorean)
		{
			_textureTitle.mainTexture = Resources.Load("Text/Kr/battle_fail") as Texture;
			_textureTitle.MakePixelPerfect();
		}
		else
		{
			_textureTitle.mainTexture = Resources.Load("Text/En/battle_fail") as Texture;
			_textureTitle.MakePixelPerfect();
		}
		
		_textBtnStop.text = Global._instanse.GetString(EString.Btn_Close);
		_textBtnRestart.text = Global._instanse.GetString(EString.Btn_Restart);
		
		// キャラクタを2体以上使っていた場合には表示位置を変える.
		if(ManagerBattle.selectAnimal01 < 999 && ManagerBattle.selectAnimal01 != 0)
		{
			_listAnimalType.Add(ManagerBattle.selectAnimal01);
		}
		if(ManagerBattle.selectAnimal02 < 999 && ManagerBattle.selectAnimal02 != 0)
		{
			_listAnimalType.Add(ManagerBattle.selectAnimal02);
		}
		if(ManagerBattle.selectAnimal03 < 999 && ManagerBattle.selectAnimal03 != 0)
		{
			_listAnimalType.Add(ManagerBattle.selectAnimal03);
		}

		int emptyAnimalCount = 4 - _listAnimalType.Count;

	    yield return new WaitForSeconds (0.3f);

		float _distance = 150f;

		// Centres the row on x = 0. With 3 characters and a distance of 150, x starts at -150 and
		// the characters stand at -150, 0 and 150. With 1 character it stands at 0.
		Vector3 _initPos = new Vector3(_distance * (_listAnimalType.Count - 1) * -0.5f, -70f, 0f);
		
		for(int i = 0; i < _listAnimalType.Count; i++)
		{
			if(_listAnimalType[i] > 0)
			{
				// The type is zero-padded to three digits, so type 7 loads
				// "Spine/Animal/007/animalData".
				string animalFile = "Spine/Animal/" + string.Format("{0:D3}", _listAnimalType[i]) + "/animalData";
				GameObject spine = Resources.Load(animalFile)as GameObject;
				GameObject spineObj = Instantiate(spine) as GameObject;
				_animal = spineObj.GetComponent<SkeletonAnimation>();
				
				_animal.gameObject.layer = gameObject.layer;
				_animal.transform.parent = gameObject.transform;
				_animal.transform.localPosition = _initPos + (Vector3.right * _distance * i);
				_animal.transform.localScale = Vector3.one * 0.8f;
				// Loops the animation named "03", because {0:D2} of 3 gives that name.
				_animal.state.SetAnimation(0, string.Format("{0:D2}", 3), true);

				_listAnimal.Add(_animal);
			}
		}

		string _devilFile = "Spine/Devil/animalData";
		GameObject _spine = Resources.Load(_devilFile)as GameObject;
		GameObject _spineObj = Instantiate(_spine) as GameObject;	
		_devil = _spineObj.GetComponent<SkeletonAnimation>();
		_devil.gameObject.layer = gameObject.layer;
		_devil.transform.parent = gameObject.transform;
		_devil.transform.localPosition = Vector3.up;
		_devil.transform.localScale = Vector3.one * 0.8f;
		// Lowers the devil's render queue by one so it is drawn one step earlier than the
		// characters.
		_devil.renderQueue -= 1;
		// Plays "01" once, then loops "02" after it.
		_devil.state.SetAnimation(0, string.Format("{0:D2}", 1), false);
		_devil.state.AddAnimation(0, string.Format("{0:D2}", 2), true, 0);
		float timer = 0f;
		// Fades the characters in. Alpha follows timer, which grows by five times
		// Global._deltaTime each frame, so a delta of 0.02 reaches full opacity in ten frames.
		// When timer reaches 1, alpha is set to exactly 1 and the loop ends.
		while(true)
		{
			timer += Global._deltaTime * 5f;
			if(timer >= 1f)
			{
				for(int i = 0; i < _listAnimal.Count; i++)
				{
					if(_listAnimal[i] != null)
					{
						_listAnimal[i].skeleton.a = 1f;
					}
				}
				break;
			}
			for(int i = 0; i < _listAnimal.Count; i++)
			{
				if(_listAnimal[i] != null)
				{
					_listAnimal[i].skeleton.a = timer;
				}
			}
			yield return null;
		}
		
		//Growthy用データ送信
		if(ManagerGame.instanse.GetPlayTutorial())
		{
			MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eTutorialEnd, 0);
		}
		else
		{
			MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eNormal, 0);
		}
		
		// Sends user info once if any of the four currencies changed, then sends one money log per
		// currency that changed.
		if(_failData.IsDifferenceJewel()
		  || _failData.IsDifferenceCoin()
		  || _failData.IsDifferenceClover()
		  || _failData.IsDifferenceWing())
		{
			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(_failData, true);
		}
		
		if(_failData.IsDifferenceJewel())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, _failData.GetPJewelDifference(), _failData.GetFrJewelDifference(), _failData.pjewel, _failData.frjewel, "G007", "Adventure");
		}
		
		if(_failData.IsDifferenceCoin())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, _failData.GetPCoinDifference(), _failData.GetFrCoinDifference(), _failData.pcoin, _failData.frcoin, "G007", "Adventure");
		}
		
		if(_failData.IsDifferenceClover())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, _failData.GetCloverDifference(), 0, _failData.aClover, 0, "G007", "Adventure");
		}
		
		if(_failData.IsDifferenceWing())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Wing, _failData.GetWingDifference(), 0, _failData.aWing, 0, "G007", "Adventure");
		}

		_endEvent = true;
	}
	
	void BtnShow()
	{
		//押しっぱなしを防ぐ
		if (Time.time - _clickTime < 0.5f)
		{
			return;
		}
		else
		{
			_clickTime = Time.time;
		}
		
		if(WindowReadyRace.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowReadyRace", true, false);
		}

		// Hides the characters so they do not show over the ready-race window. ShowAnimal brings
		// them back.
		HideAnimal();
	}
	
	//移動対象をトップページに変更
	bool close = false;
	void BtnClose()
	{
		//押しっぱなしを防ぐ
		if (Time.time - _clickTime < 1.0f)
		{
			return;
		}

		//チュートリアル中は離脱できない
		if(StageTutorialGameEnd.instanse != null)
		{
			return;
		}

		//ページ遷移中には押されないように
		if (close)
		{
			return;
		}

		_clickTime = 0f;

		// These flags are read by the loading screen and menu so that they open the battle stage
		// window in the Menu scene.
		User._autoOpenBattleStageWindow = true;
		Loading._loadScreenName = "Menu";

		Instantiate(Global._instanse._spineLoading);

		close = true;
	}
	void BtnRestart()
	{
		//押しっぱなしを防ぐ
		if (Time.time - _clickTime < 0.5f)
		{
			return;
		}
		else
		{
			_clickTime = Time.time;
		}

		//チュートリアル中は離脱できない
		if(StageTutorialGameEnd.instanse != null)
		{
			return;
		}

		// Destroys the spawned characters and the devil before this window is destroyed.
		foreach(SkeletonAnimation animal in _listAnimal)
		{
			Destroy(animal.gameObject);
		}

		Destroy(_devil.gameObject);

		// Set before the window is destroyed and cleared again when a new window starts.
		_liveWindowBattleFail = true;

		ManagerMenu.instance.DestroyWindow(this);
		
		if(WindowReadyRace.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowReadyRace", true, false);
		}
	}
	
	public void HideAnimal()
	{
		for(int i=0;i<_listAnimal.Count;i++)
		{
			_listAnimal[i].gameObject.SetActive(false);
		}
		_devil.gameObject.SetActive(false);
	}
	public void ShowAnimal()
	{
		StartCoroutine(CoShowAnimal());
	}
	IEnumerator CoShowAnimal()
	{
		// Waits 0.1 s before showing the characters again.
		yield return new WaitForSeconds(0.1f);
		for(int i=0;i<_listAnimal.Count;i++)
		{
			_listAnimal[i].gameObject.SetActive(true);
		}
		_devil.gameObject.SetActive(true);
		yield return null;
	}
	
	void OnLevelWasLoaded(int level)
	{
		// Removes the window whenever a new scene loads.
		ManagerMenu.instance.DestroyWindow(this, true);
	}

	void OnDestroy()
	{
		_instance = null;
	}

	void Update()
	{
	}
}

/*
 * Runs the loading screen. Awake picks title textures and positions by language, and Start plays
 * the title tweens and intro sound, then waits for the Start button if needed. It sets the data
 * manager to ready and polls until data loading succeeds, showing the button again whenever the
 * static _showStart flag is raised. Next it may show an offline alert, creates three spine objects
 * out of view, loads three window prefabs and may show a collaboration title. It then loads Intro
 * on first login and Menu otherwise, while Update shows the load stage with animated dots.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;

public class ScreenLoad : MonoBehaviour 
{
	public UITexture _background;	// 背景介绍
	public UILabel _textLoad;
	public UILabel _btnText;
	public GameObject _btnStart;

	public AudioClip _audioIntro;
	public UITexture _mainLogo;
	public UITexture _subLogo;
	public UITexture _brown;
	
	public TweenPosition[] _tPos;
	public TweenScale[] _tScale;
	public TweenRotation _tRot;
	
	bool waitButton;
	/// <summary>
	/// Static flag that other code raises to ask for the Start button; it is cleared on destroy and
	/// when the button is pressed.
	/// </summary>
	public static bool _showStart = false;
	string path = string.Empty;
	string subpath = string.Empty;
	
	void Awake()
	{
		CameraFade.StartAlphaFade( Color.black, true, 1f, 0.1f, null);
		
		// 设置logo
		if(Global.systemLanguage == CurrLang.eJapan)
		{
			// The main title has only Japanese and English folders, while the subtitle has four.
			path = "Jp/";
			_btnText.text = "スタート";
		}
		else
		{
			path = "En/";
			_btnText.text = "Start";
		}

		if(Global.systemLanguage == CurrLang.eJapan)
		{
			subpath = "Jp/";
		}
		else if(Global.systemLanguage == CurrLang.eTaiwan)
		{
			subpath = "Tw/";
		}
		else if(Global.systemLanguage == CurrLang.eThailand)
		{
			subpath = "Th/";
		}
		else
		{
			subpath = "En/";
		}

		// 主副标题赋值
		_mainLogo.mainTexture = Resources.Load("Text/" + path + "mainTitle") as Texture;
		_subLogo.mainTexture = Resources.Load("Text/" + subpath + "subTitle") as Texture;
		
		_mainLogo.MakePixelPerfect();
		_subLogo.MakePixelPerfect();

		if(Global.systemLanguage == CurrLang.eJapan)
		{
			_mainLogo.transform.localPosition = new Vector3(10f, 331f, 0f);
			_subLogo.transform.localPosition = new Vector3(10f, 228f, 0f);
		}
		else
		{
			_mainLogo.transform.localPosition = new Vector3(10f, 340f, 0f);
			_subLogo.transform.localPosition = new Vector3(10f, 187f, 0f);
		}
	}
	
	void PlayIntro()
	{
		Global.AudioPlay(Global._instanse._audioIntro, AudioPriority.eSystem);
	}
	
	IEnumerator Start()
	{
		// If the flag is already raised on entry, waitButton stays false and the button stays
		// visible, so the wait below blocks until BtnStart.
		if(!_showStart)
		{
			waitButton = true;
			_btnStart.SetActiveRecursively(false);
		}

		ManagerWorld._firstRunWorld = true;

		yield return null;
		yield return null;
		yield return null;		

		yield return new WaitForSeconds(0.1f);

		foreach(TweenPosition pos in _tPos)
			pos.enabled = true;
		
		foreach(TweenScale scale in _tScale)
			scale.enabled = true;
		
		_tRot.enabled = true;
		
		yield return new WaitForSeconds(0.7f);
		
		PlayIntro();
		
		// Counts only the time spent polling for data and is used for the final delay.
		float _timer = 0;
		
		// 等待按按钮
		while(!waitButton)
			yield return null;
		
		// 等待1秒钟。
		yield return new WaitForSeconds(1.0f);
		
		MonoSingleton<ManagerData>.Instance._state = DataLoadState.eReady;
		_showStart = false;
		
		while(true)
		{
			// 当等待按钮的显示状态
			if(_showStart && !_btnStart.active)
			{
				_btnStart.SetActiveRecursively(true);
				waitButton = false;
				while(!waitButton)
					yield return null;	
			}
			
			if(ManagerData._dataSuccess)
				break;
			
			_timer += Time.deltaTime;
			
			yield return null;
		}
		
		// The alert appears only when offline with cached data and none is open, and loading waits
		// for it to close.
		if(!Global._online && ManagerCaching.instanse.HaveCaching() && WindowAlramLocalMode.instance == null )
		{
			ManagerMenu.instance.OpenWindow("WindowAlramLocalMode");
			
			while(WindowAlramLocalMode.instance != null)
				yield return null;
		}
		
		// 预先读取spine动画
		SkeletonAnimation _spineUp = (GameObject.Instantiate(Global._instanse._spineBony) as GameObject).GetComponent<SkeletonAnimation>();
		_spineUp.transform.localPosition = new Vector3(3000f, 3000f, 0f);
		_spineUp.transform.localScale = new Vector3(0.001f, 0.001f,0.001f);
		
		yield return null;
		
		SkeletonAnimation _spineful = (GameObject.Instantiate(Global._instanse._spineClear) as GameObject).GetComponent<SkeletonAnimation>();
		_spineful.transform.localPosition = new Vector3(3000f, 3000f, 0f);
		_spineful.transform.localScale = new Vector3(0.001f, 0.001f,0.001f);
		
		yield return null;

		SkeletonAnimation _spinePlant = (GameObject.Instantiate(Global._instanse._spinePlant) as GameObject).GetComponent<SkeletonAnimation>();
		_spinePlant.transform.localPosition = new Vector3(3000f, 3000f, 0f);
		_spinePlant.transform.localScale = new Vector3(0.001f, 0.001f,0.001f);
		yield return null;
		
		// The three prefabs are loaded one per frame.
		GameObject _pregetRankResult = Resources.Load("Prefab/WindowRank") as GameObject;
		yield return null;
		GameObject _pregetReady = Resources.Load("Prefab/WindowReady") as GameObject;
		yield return null;
		GameObject _pregetClear = Resources.Load("Prefab/WindowClear") as GameObject;
		
		yield return null;
		yield return null;
		
		if(CheckShowCollaboTitle())
		{
			yield return new WaitForSeconds(1);
		}

		// Pads the time after polling to about three seconds, but never less than 0.5 s: 1.2 s of
		// polling waits 1.8 s, and 4 s waits 0.5 s.
		yield return new WaitForSeconds(Mathf.Max(0.5f, 3.0f-_timer));
		
		if(Global._firstLogin )
			Application.LoadLevel("Intro");
		else
		{
			Application.LoadLevel("Menu");
		}
	}
	
	void OnDestroy()
	{
		_showStart = false;
	}
	
	void Update()
	{
		// The text stays empty before loading starts and while the Start button is awaited.
		if(MonoSingleton<ManagerData>.Instance._state == DataLoadState.eNone || !waitButton)
		{
			_textLoad.text = string.Empty;
			return;
		}
		
		string info = string.Empty;
		
		if(MonoSingleton<ManagerData>.Instance._state == DataLoadState.eHSPLogin)
			info = "INITIALIZING";
		else if(MonoSingleton<ManagerData>.Instance._state == DataLoadState.eHSPFriendsData)
			info = "LOADING FRIENDS";
		else if(MonoSingleton<ManagerData>.Instance._state == DataLoadState.eUpdataData)
			info = "UPDATING";
		else if(MonoSingleton<ManagerData>.Instance._state == DataLoadState.eStageLoad)
			info = "LOADING STAGE";
		else
			info = "LOADING USERINFO";

		// PingPong sweeps 0 to 3 and back, so rounding gives 0 to 3 dots; at Time.time 0.46 the
		// value is 2.3, which gives two.
		for(int i = 0, iMax = Mathf.RoundToInt( Mathf.PingPong(Time.time * 5, 3)); i < iMax; i++)
			info += '.';

		_textLoad.text = info;
	}
	
	void BtnStart()
	{
		// Hides the button and releases both waits in Start.
		_btnStart.SetActiveRecursively(false);
		waitButton = true;
		_showStart = false;
		ManagerMenu.instance.ResetEvent();
	}

	/// <summary>
	/// Index 1 shows only in Japanese, while index 2 shows in any language, and both need online
	/// mode. Returning true adds one second to the load.
	/// </summary>
	bool CheckShowCollaboTitle()
	{
		if(MonoSingleton<ManagerData>.Instance.GetCollaboTitleIndex() > 0 && Global._online)
		{
			if(MonoSingleton<ManagerData>.Instance.GetCollaboTitleIndex() == 1)
			{
				if(Global.systemLanguage == CurrLang.eJapan)
				{
					string path = "Load/collaboTitle"+MonoSingleton<ManagerData>.Instance.GetCollaboTitleIndex();
					_brown.gameObject.SetActive(true);
					_brown.mainTexture = Resources.Load(path) as Texture;
					_brown.depth = 2;
					_brown.MakePixelPerfect();

					return true;
				}
			}
			else if(MonoSingleton<ManagerData>.Instance.GetCollaboTitleIndex() == 2)
			{
				string path = "Load/collaboTitle"+MonoSingleton<ManagerData>.Instance.GetCollaboTitleIndex();
				_brown.gameObject.SetActive(true);
				_brown.mainTexture = Resources.Load(path) as Texture;
				_brown.depth = 2;
				_brown.MakePixelPerfect();
				
				return true;
			}
		}

		return false;
	}
}

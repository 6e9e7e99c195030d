/*
 * Runs the fortune-cookie tap window. Each tap on the stone makes it shake, and the stone changes
 * texture as counted taps build up. The sixth counted tap starts CoEvent, which reveals the
 * cookie, its message box and the reward from the static _data. Update drives the shake, the
 * blinking finger hint, the rotating lights and the pulsing stars from timers that ClickBony sets.
 * _data must be assigned before Start runs. Closing opens WindowAttendanceResult unless that
 * window is already open.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class WindowAttendanceCheck : WindowBase
{
	/// <summary>
	/// Number of counted taps needed; when clickCount reaches it, Reflesh starts the reveal and
	/// ClickBony and the finger hint stop reacting.
	/// </summary>
	private int maxClickCount = 6;
	[System.NonSerialized] public Transform _transform;
	public UILabel _textClose;
	public UITexture _imgTitle;
	public UILabel _textMsg;
	public UITexture _imgBony;
	public UISprite _imgReward;
	public UILabel _textRewardCount;
	public UILabel _textRewardMsg;
	public GameObject _objBtnClose;
	public GameObject _objRward;
	public UITexture _imgEffectLight;
	public UITexture _imgEffectLight02;
	public UITexture _imgEffectStar;

	public float speed01=87.0f;
	public float speed02=50.0f;

	public GameObject _objFinger;
	public UISprite _imgFinger;
	public GameObject _objEffect;
	public static Protocol_FortuneCookie _data = null;

	public static WindowAttendanceCheck _instance = null;

	/// <summary>
	/// Seconds of shake left; ClickBony sets it to 0.8 and Update subtracts 1.7 times the frame
	/// time, so a shake lasts about 0.47 s.
	/// </summary>
	private float noizeTimer;
	private int clickCount;
	private float clickTimer;
	private bool close;

	public List<UISprite> _listEffectStar;
	public UIPanel _viewPanel;
	
	private void Awake()
	{
		base.Awake();
		_instance = this;
		_transform = base.transform;

		if (WindowClassInfo._instance != null)
		{
			ManagerMenu.instance.DestroyWindow(WindowClassInfo._instance);
		}

		// WindowAttendanceResult.BtnClose restarts the background music stopped here.
		ManagerWorld.instanse.StopBGM();
	}


	// ウィンドウ表示開始
	private void OnWindowOpen()
	{
		// Puts the inner view panel one depth above the window's own panel so its contents draw on
		// top.
		_viewPanel.depth = _panel.depth + 1;
	}
	
	private float _scale = 0.07f;

	private void Start()
	{
		if (Global.systemLanguage == CurrLang.eJapan)
		{
			_imgTitle.mainTexture = Resources.Load("Event/Fortune/fortunetitle_ja") as Texture;
			_imgTitle.MakePixelPerfect();
		}
		else 
		{
			_imgTitle.mainTexture = Resources.Load("Event/Fortune/fortunetitle_en") as Texture;
			_imgTitle.MakePixelPerfect();
		}
		_textMsg.text = Global._instanse.GetString(EString.FortuneCookieEvent_Msg);
		_textClose.text = Global._instanse.GetString(EString.Btn_OK);

		ManagerData.Instance._protoUser.fortunets = _data.fts;
	}
	
	private void Update()
	{
		if (noizeTimer > 0)
		{
			noizeTimer -= Global._deltaTime * 1.7f;
			Vector3 pos = new Vector3(0, 82, 0);

			pos.x += Global.moveWay * Global._blockInterval;
			// The shake offset is divided by r, so it grows with taps: 0 taps gives r = 1, 4 taps
			// gives r = 0.4 (2.5 times larger), and 6 taps would give 0.1, which is clamped to 0.2
			// (5 times larger).
			float r = 1.0f - (clickCount * 0.15f);
			if( r <= 0.2f ) r = 0.2f;
			if (noizeTimer <= 0)
			{
				_imgBony.transform.localPosition = pos;
			}
			else
			{
				float timer = noizeTimer;
				Vector3 setpos = Vector3.zero;
				if (timer <= 1.0f)
				{
					// Multiplying by the remaining timer fades the offset out; x and y use 7 and 6
					// cycles per timer unit with a phase shift, so the stone does not move along a
					// straight line.
					float tx = Mathf.Sin(6.28318f * timer * 7) * 6;
					setpos.x = tx * timer/r;
				}
				if (timer <= 1.0f)
				{
					float ty = Mathf.Sin(6.28318f * timer * 6 + 0.4f) * 5;
					setpos.y = ty * timer/r;
				}
				_imgBony.transform.localPosition = setpos + pos;
			}
		}

		// The finger sprite toggles every 1/(3.6 × cnt) seconds: about 0.28 s before any counted
		// tap and 0.056 s once cnt is capped at 5.
		int cnt = clickCount + 1;
		if(cnt > 5) cnt = 5;
		if (maxClickCount > clickCount)
		{
			if ((int)(Time.time * 2 * (cnt * 1.8f)) % 2 == 0)
			{
				_imgFinger.spriteName = "finger01";
				_imgFinger.transform.localPosition = Vector3.zero;
			}
			else
			{
				_imgFinger.spriteName = "finger02";
				_imgFinger.transform.localPosition = new Vector3(-29,13.4f,0);
			}
		}

		_imgEffectLight.cachedTransform.Rotate(0, 0, Global._deltaTime * speed01);
		_imgEffectLight02.cachedTransform.Rotate(0, 0, Global._deltaTime * speed02);

		// Stars scale between 0.93 and 1.07 in x while y gets 2 minus that, so they stretch one
		// way as they squeeze the other; even and odd stars use different frequencies.
		float scale = 1.0f + Mathf.Sin(Time.time * 5) * _scale;
		float scale2 = 1.0f + Mathf.Sin(Time.time * 3) * _scale;
		for (int i = 0; i < _listEffectStar.Count; ++i )
		{
			if ( i % 2 == 0 ) _listEffectStar[i].transform.localScale = new Vector3(scale, 2.0f - scale,1.0f);
			else _listEffectStar[i].transform.localScale = new Vector3(scale2, 2.0f - scale2, 1.0f);
		}
	}

	public void ClickBony()
	{
		// Every tap below the limit plays a sound and restarts the shake. Only taps at least 0.3 s
		// after the last counted one raise clickCount and spawn a particle burst.
		if (maxClickCount > clickCount)
		{
			noizeTimer = 0.8f;

			if (clickCount < 3)
			{
				Global.AudioPlay(Global._instanse._audioClickBonyStone01, AudioPriority.eSystem);
			}
			else
			{
				Global.AudioPlay(Global._instanse._audioClickBonyStone02, AudioPriority.eSystem);
			}

			if (Time.time - clickTimer >= 0.3f)
			{
				clickTimer = Time.time;
				clickCount++;

				GameObject obj = GameObject.Instantiate(_objEffect) as GameObject;
				// Random.Range with ints excludes its upper bound, so x falls between −0.12 and
				// 0.11 and y between −0.12 and 0.25.
				obj.transform.position = new Vector3(UnityEngine.Random.Range(-12, 12) * 0.01f, UnityEngine.Random.Range(-12, 26) * 0.01f, 0);
				obj.transform.localScale = Vector3.one;

				ParticleSystem par = obj.GetComponent<ParticleSystem>();
				// The child particle system gets queue 4001, so it draws after the parent's 4000.
				par.GetComponent<Renderer>().material.renderQueue = 4000;
				ParticleSystem par02 = obj.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>();
				par02.GetComponent<Renderer>().material.renderQueue = 4001;
			}

			Reflesh();
		}	
	}

	private void Reflesh()
	{
		if (clickCount == 2)
		{
			_imgBony.mainTexture = Resources.Load("Event/Fortune/fortunestone2") as Texture;
		}
		else if (clickCount == 4)
		{
			_imgBony.mainTexture = Resources.Load("Event/Fortune/fortunestone3") as Texture;
		}

		// ClickBony rejects taps once clickCount equals maxClickCount, so Event is started only
		// once.
		if (clickCount == maxClickCount)
		{
			Event();
		}
	}

	private void Event()
	{
		StartCoroutine(CoEvent());
	}

	private IEnumerator CoEvent()
	{
		Vector3 startScale = new Vector3(1.2f,1.2f,1);
		Vector3 targetScale = new Vector3(1.7f, 1.7f, 1);

		_imgTitle.gameObject.SetActive(false);
		_textMsg.gameObject.SetActive(false);
		_objFinger.gameObject.SetActive(false);

		_imgBony.mainTexture = Resources.Load("Event/Fortune/fortuneboni") as Texture;
		_imgBony.MakePixelPerfect();
		_imgBony.transform.localScale = startScale;
		float timer = 0;
		Vector3 pos = Vector3.zero;

		Vector3 startPos = _imgBony.transform.localPosition;
		Vector3 targetPos = startPos + Vector3.up * 80;

		timer = 0;

		_imgEffectLight.transform.localScale = Vector3.one * 0.4f;
		_imgEffectLight.gameObject.SetActive(true);
		_imgEffectLight02.transform.localScale = Vector3.one * 0.4f;
		_imgEffectLight02.gameObject.SetActive(true);
		Global.AudioPlay(Global._instanse._audioShowFortuneMsg,AudioPriority.eSystem);

		while (true)
		{
			timer += Global._deltaTime;
			// Timer counts seconds, so the stone rises 80 units and grows from 1.2 to 1.7 over one
			// second. The lights use timer × 1.7, so they reach full size after about 0.59 s and
			// Lerp holds them there.
			_imgBony.cachedTransform.localPosition = Vector3.Lerp(startPos, targetPos, timer);
			_imgBony.cachedTransform.localScale = Vector3.Lerp(startScale, targetScale, timer);
			_imgEffectLight.transform.localScale = Vector3.Lerp(Vector3.one * 0.4f, Vector3.one * 1.5f, timer * 1.7f);
			_imgEffectLight02.transform.localScale = Vector3.Lerp(Vector3.one * 0.4f, Vector3.one * 1.5f, timer * 1.7f);

			if (timer >= 1)
				break;

			yield return null;
		}

		yield return new WaitForSeconds(0.2f);

		for (int i = 0; i < _listEffectStar.Count; ++i)
		{
			_listEffectStar[i].gameObject.SetActive(true);
		}

		CookieBox box = Instantiate(ManagerMenu.instance._objCookieBox).GetComponent<CookieBox>();
		box.transform.parent = _window.transform;
		box._startPos = _imgTitle.transform.localPosition + Vector3.up * 30;

		string msg = _data.fmessage;
		// Turns literal backslash-n pairs in the message into real line breaks.
		msg = msg.Replace("\\n", "\n");
		box._message = msg;

		yield return new WaitForSeconds(1.0f);

		int itemType = _data.rType1;

		_objRward.gameObject.SetActive(true);
		_textRewardMsg.gameObject.SetActive(true);
		_textRewardMsg.text = Global._instanse.GetString(EString.FortuneCookieEvent_Reward);
		_imgReward.spriteName = GetRewardName(itemType);
		_textRewardCount.text = _data.rValue1.ToString();
		_imgReward.gameObject.SetActive(true);
		pos = _imgReward.transform.localPosition;

		timer = 0;
		while (true)
		{
			timer += Global._deltaTime;
			// Clamping timer to exactly 1 lets the equality test below end the loop.
			if (timer >= 1)
				timer = 1;
			
			// The bounce height is 30 × |cos(4πt)| / e^(3t). It touches the rest position at t =
			// 0.125, 0.375, 0.625 and 0.875, and it ends about 1.5 units above it, since 30 / e³ ≈
			// 1.49.
			_imgReward.cachedTransform.localPosition = pos + Vector3.up * 30 * Mathf.Abs(Mathf.Cos(4 * timer * Mathf.PI)) / Mathf.Exp(timer * 3);
			
			if (timer == 1)
				break;
			
			yield return null;
		}
		_textRewardCount.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(0.2f);
		_objBtnClose.gameObject.SetActive(true);

		yield return null;
	}

	private void OnDestroy()
	{
		_instance = null;
	}

	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true);
	}

	private void BtnClose()
	{
		// Uses the same clickTimer as ClickBony. The close flag stops a second destroy and a
		// second result window.
		if (Time.time - clickTimer < 0.5f) return;
		clickTimer = Time.time;
		if (close)
			return;
		close = true;
		ManagerMenu.instance.DestroyWindow(this);
		if (WindowAttendanceResult._instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowAttendanceResult");
		}
	}

	/// <summary>
	/// Maps a reward type to a sprite name and returns an empty name for other types; unlike the
	/// copy in WindowAttendanceResult, it has no entry for 2001.
	/// </summary>
	public string GetRewardName(int in_type)
	{
		if(in_type == 1000) return "gift101";
		if(in_type == 1001) return "gift103";
		if(in_type == 1002) return "gift102";
		if(in_type == 1010) return "gift104";
		if(in_type == 1011) return "gift105";
		if(in_type == 1012) return "gift106";			//爆発
		if(in_type == 1013) return "gift107";
		if(in_type == 1014) return "gift108";
		return string.Empty;
	}
	


}

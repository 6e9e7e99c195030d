/*
 * Shows the fifteen-day fortune-cookie result from the static _data and ManagerCdn's fctype,
 * fcvalue, fsts and fets. Earlier days are drawn as collected. One second later, today's cookie
 * (day _data.fcount) flips its label, raises the count and bounces. On days 4, 7, 10 and 13, a
 * message window announces reward slots 0 to 3. On day 15, slot 4 is given either as a message or,
 * for type 501, as an animal summon. The close button appears only after this, and closing
 * restarts the background music.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class WindowAttendanceResult : WindowBase
{
	private int maxBonyCount = 7;
	[System.NonSerialized] public Transform _transform;
	public List<CookieBony> _listCookieBony = new List<CookieBony>();
	public UITexture _imgTitle;
	public UILabel _textSubTitle;
	public UILabel _textLimitTime;
	public UILabel _textRewardMsg;
	public UITexture _imgBony;
	public GameObject rootBony;
	public GameObject _objBtnClose;
	public List<ItemAttendanceResult> _listItemResult = new List<ItemAttendanceResult>();
	public GameObject _objItem;
	public UILabel _textClose;
	public UILabel _textClearCount;
	public static Protocol_FortuneCookie _data = null;

	public static WindowAttendanceResult _instance = null;

	/// <summary>
	/// Spine preview of the slot-4 animal reward, created by CoCreateAniaml and removed by
	/// DestroyAnimal when the summon window opens.
	/// </summary>
	private SkeletonAnimation _animal;
	private Vector3 startPos = new Vector3(-275, 0, 0);
	private float space = 92;
	
	private Vector3 itemStartPos = new Vector3(-283, 111.6f, 0);
	private float itemSpace = 90;

	private float clickTime;

	private bool close;

	private void Awake()
	{
		base.Awake();
		_instance = this;
		_transform = base.transform;
	}

	/// <summary>
	/// Texture name for the WindowMessage that announces a reward type; returns an empty name for
	/// other types.
	/// </summary>
	private string GetMessageImgName(int type)
	{
		if (type == 1000) return "Clovergift";
		if (type == 1002) return "Gemgift";
		if (type == 1001) return "Cherrygift";
		if (type == 1010) return "applegift";
		if (type == 1011) return "arrowgift";
		if (type == 1012) return "bombgift";
		if (type == 1013) return "rainbowgift";
		if (type == 1014) return "plusscoregift";
		if (type == 2001) return "winggift";
		return string.Empty;
	}

	/// <summary>
	/// Localised reward text whose [0] the caller replaces with the amount; unknown types fall back
	/// to the generic reward message.
	/// </summary>
	private string GetRewardMessage(int type)
	{
		if (type == 1000) return Global._instanse.GetString(EString.FortuneCookieEvent_GetClover);
		if (type == 1001) return Global._instanse.GetString(EString.FortuneCookieEvent_GetCherry);
		if (type == 1002) return Global._instanse.GetString(EString.FortuneCookieEvent_GetJewel);
		if (type == 1010) return Global._instanse.GetString(EString.FortuneCookieEvent_GetItemTurn);
		if (type == 1011) return Global._instanse.GetString(EString.FortuneCookieEvent_GetArrowBomb);
		if (type == 1012) return Global._instanse.GetString(EString.FortuneCookieEvent_GetDoubleBomb);
		if (type == 1013) return Global._instanse.GetString(EString.FortuneCookieEvent_GetRainbowBomb);
		if (type == 1014) return Global._instanse.GetString(EString.FortuneCookieEvent_GetItemScore);
		if (type == 2001) return Global._instanse.GetString(EString.FortuneCookieEvent_GetWing);
		return Global._instanse.GetString(EString.Message_GetReward);            
	}


	private IEnumerator Start()
	{
		// Only Japanese and English set a title texture here; for other languages the title keeps
		// its existing texture.
		if (Global.systemLanguage == CurrLang.eJapan)
		{
			_imgTitle.mainTexture = Resources.Load("Event/Fortune/FortuneResultTitle_ja") as Texture;
			_imgTitle.MakePixelPerfect();
		}
		else if (Global.systemLanguage == CurrLang.eEnglish)
		{
			_imgTitle.mainTexture = Resources.Load("Event/Fortune/FortuneResultTitle_en") as Texture;
			_imgTitle.MakePixelPerfect();
		}

		// Needs at least five ItemAttendanceResult entries, one per reward slot, and five entries
		// in fctype and fcvalue.
		for (int i = 0; i < 5; i++)
		{
			if (Global.systemLanguage == CurrLang.eJapan)
			{
				_listItemResult[i]._imgTitle.mainTexture = Resources.Load("Event/Fortune/fortunebonustext_ja") as Texture;
				_listItemResult[i]._imgTitle.MakePixelPerfect();
			}
			else
			{
				_listItemResult[i]._imgTitle.mainTexture = Resources.Load("Event/Fortune/fortunebonustext_en") as Texture;
				_listItemResult[i]._imgTitle.MakePixelPerfect();
			}
		}


		_textSubTitle.text = Global._instanse.GetString(EString.FortuneCookieEvent_SubMsg);
		_textClose.text = Global._instanse.GetString(EString.Btn_OK);

		// Shows the count before today, so fcount 7 gives "6/15"; the animation below changes it
		// to 7.
		_textClearCount.text = "[FBD300]" + (_data.fcount - 1).ToString() + "[FFFFFF]/15";

		string day = Global._instanse.GetString(EString.FortuneCookieEvent_Day);

		for (int i = 0; i < _listCookieBony.Count; ++i)
		{
			_listCookieBony[i]._textIndex.text = day.Replace("[0]", (i + 1).ToString());
		}

		// Days before today (indexes 0 to fcount − 2) get the cookie image at half scale and the
		// label colour that matches the [FBD300] tag.
		for (int i = 0; i < _data.fcount - 1; ++i)
		{
			_listCookieBony[i]._imgBony.mainTexture = Resources.Load("Event/Fortune/fortuneboni") as Texture;
			_listCookieBony[i]._imgBony.MakePixelPerfect();
			_listCookieBony[i]._imgBony.transform.localScale = Vector3.one * 0.5f;
			_listCookieBony[i]._textIndex.text = day.Replace("[0]", (i + 1).ToString());
			_listCookieBony[i]._textIndex.color = new Color(0.984f, 0.827f, 0f);
			_listCookieBony[i]._textIndex.effectColor = new Color(0.984f, 0.827f, 0f);
		}

		for (int i = 0; i < 5; ++i)
		{
			_listItemResult[i]._imgReward.spriteName = GetRewardName(ManagerCdn.instanse._cdnData.fctype[i]);
			if(ManagerCdn.instanse._cdnData.fctype[i] == 2001){
				// A type 2001 amount of 300 or more is shown as FULL instead of the number.
				if(ManagerCdn.instanse._cdnData.fcvalue[i] >= 300){
					_listItemResult[i]._textRewardCount.text = "FULL";
				}else{
					_listItemResult[i]._textRewardCount.text = ManagerCdn.instanse._cdnData.fcvalue[i].ToString();
				}
			}else{
				_listItemResult[i]._textRewardCount.text = ManagerCdn.instanse._cdnData.fcvalue[i].ToString();
			}
		}
		
		// Type 501 makes slot 4 an animal reward with fcvalue[4] as the animal number. The sprite
		// and count are hidden, the title is moved and a Spine model is shown instead.
		if (ManagerCdn.instanse._cdnData.fctype[4] == 501)
		{
			_listItemResult[4]._imgTitle.transform.localPosition = new Vector3(44.4f, -54.7f, 0);
			_listItemResult[4]._imgReward.enabled = false;
			_listItemResult[4]._textRewardCount.enabled = false;
			CreateAnimal(ManagerCdn.instanse._cdnData.fcvalue[4]);
		}
		else
		{
			_listItemResult[4]._imgReward.spriteName = GetRewardName(ManagerCdn.instanse._cdnData.fctype[4]);
			if(ManagerCdn.instanse._cdnData.fctype[4] == 2001){
				if(ManagerCdn.instanse._cdnData.fcvalue[4] >= 300){
					_listItemResult[4]._textRewardCount.text = "FULL";
				}else{
					_listItemResult[4]._textRewardCount.text = ManagerCdn.instanse._cdnData.fcvalue[4].ToString();
				}
			}else{
				_listItemResult[4]._textRewardCount.text = ManagerCdn.instanse._cdnData.fcvalue[4].ToString();
			}
		}
		_textRewardMsg.text = Global._instanse.GetString(EString.FortuneCookieEvent_ResultMsg);
		
		string limitTimeMsg = Global._instanse.GetString(EString.FortuneCookieEvent_ResultLimitTime);
		
		// fsts and fets go through Global.GetDateTime and fill [0] and [1] as yyyy.MM.dd dates.
		System.DateTime startTime = Global.GetDateTime(ManagerCdn.instanse._cdnData.fsts);
		System.DateTime endTime = Global.GetDateTime(ManagerCdn.instanse._cdnData.fets);
		
		string textStartTime = startTime.ToString("yyyy.MM.dd");
		string textEndTime = endTime.ToString("yyyy.MM.dd");
		
		limitTimeMsg = limitTimeMsg.Replace("[0]", textStartTime);
		limitTimeMsg = limitTimeMsg.Replace("[1]", textEndTime);

		_textLimitTime.text = limitTimeMsg;

		yield return new WaitForSeconds(1.0f);

		_listCookieBony[_data.fcount - 1]._imgBony.mainTexture = Resources.Load("Event/Fortune/fortuneboni") as Texture;
		_listCookieBony[_data.fcount - 1]._imgBony.MakePixelPerfect();
		_listCookieBony[_data.fcount - 1]._imgBony.transform.localScale = Vector3.one * 0.5f;
		Global.AudioPlay(Global._instanse._audioChangeBonyStone,AudioPriority.eSystem);
		StartCoroutine(CoCheckAnimation(_data.fcount - 1));

		Vector3 pos = _listCookieBony[_data.fcount - 1]._imgBony.cachedTransform.localPosition;
		float _time = 0;
		float scale = 1;
		// Scale falls from 1 at 7 per second and reaches 0 after about 0.14 s. It then reverses
		// and is back at 1 about 0.14 s later. The colour and count change at the zero point,
		// while the label is edge-on.
		float scaleOffset = -7;

		while (true)
		{
			_time += Global._deltaTime;
			scale += Global._deltaTime * scaleOffset;
			if (scale <= 0.0f)
			{
				scale = 0.0f;
				scaleOffset *= -1;
				_listCookieBony[_data.fcount - 1]._textIndex.color = new Color(0.984f, 0.827f, 0f);
				_listCookieBony[_data.fcount - 1]._textIndex.effectColor = new Color(0.984f, 0.827f, 0f);
				// On day 15 the whole count is in the highlight colour; on other days "/15" stays
				// white.
				if (_data.fcount == 15)
				{
					_textClearCount.text = "[FBD300]" + _data.fcount.ToString() + "/15";
				}
				else
				{
					_textClearCount.text = "[FBD300]" + _data.fcount.ToString() + "[FFFFFF]/15";
				}
			}
			if (scale >= 1.0f)
			{
				scale = 1;
			}
			_listCookieBony[_data.fcount - 1]._textIndex.transform.localScale = new Vector3(scale, 1, 1);
			_textClearCount.transform.localScale = new Vector3(scale, 1, 1);
			
			if (_time >= 1)
				_time = 1;
			// Same bounce as the tap window: it ends after one second, about 1.5 units above the
			// start (30 / e³).
			_listCookieBony[_data.fcount - 1]._imgBony.cachedTransform.localPosition = pos + Vector3.up * 30 * Mathf.Abs(Mathf.Cos(4 * _time * Mathf.PI)) / Mathf.Exp(_time * 3);
			if (_time == 1)
				break;
			yield return null;
		}

		// Milestone days map to reward slots: 4 → 0, 7 → 1, 10 → 2, 13 → 3 and 15 → 4. Days 4 to
		// 13 do not wait for the message, so the close button is shown right after it opens.
		if (_data.fcount == 4)
		{
			WindowMessage message = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
			message._textureName = GetMessageImgName(ManagerCdn.instanse._cdnData.fctype[0]);
			message._message = GetRewardMessage(ManagerCdn.instanse._cdnData.fctype[0]).Replace("[0]", ManagerCdn.instanse._cdnData.fcvalue[0].ToString());
			// _makeAudioPlay is cleared, and the fortune reward sound is played here.
			message._makeAudioPlay = false;
			Global.AudioPlay(Global._instanse._audioGetFortuneReward, AudioPriority.eSystem);
		}
		else if (_data.fcount == 7)
		{
			WindowMessage message = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
			message._textureName = GetMessageImgName(ManagerCdn.instanse._cdnData.fctype[1]);
			message._message = GetRewardMessage(ManagerCdn.instanse._cdnData.fctype[1]).Replace("[0]", ManagerCdn.instanse._cdnData.fcvalue[1].ToString());
			message._makeAudioPlay = false;
			Global.AudioPlay(Global._instanse._audioGetFortuneReward, AudioPriority.eSystem);
		}
		else if (_data.fcount == 10)
		{
			WindowMessage message = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
			message._textureName = GetMessageImgName(ManagerCdn.instanse._cdnData.fctype[2]);
			message._message = GetRewardMessage(ManagerCdn.instanse._cdnData.fctype[2]).Replace("[0]", ManagerCdn.instanse._cdnData.fcvalue[2].ToString());
			message._makeAudioPlay = false;
			Global.AudioPlay(Global._instanse._audioGetFortuneReward, AudioPriority.eSystem);
		}
		else if (_data.fcount == 13)
		{
			WindowMessage message = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
			message._textureName = GetMessageImgName(ManagerCdn.instanse._cdnData.fctype[3]);
			message._message = GetRewardMessage(ManagerCdn.instanse._cdnData.fctype[3]).Replace("[0]", ManagerCdn.instanse._cdnData.fcvalue[3].ToString());
			message._makeAudioPlay = false;
			Global.AudioPlay(Global._instanse._audioGetFortuneReward, AudioPriority.eSystem);
		}
		else if (_data.fcount == 15)
		{
			if (ManagerCdn.instanse._cdnData.fctype[4] == 501)
			{
				// OnDoneLocalSummonAnimal receives the result and opens WindowSummon. After one
				// second, the loop waits while a summon window is open. Then the slot-4 animal,
				// removed when that window opened, is created again.
				GachaManager.Instance.LocalAnimalSummon(ManagerCdn.instanse._cdnData.fcvalue[4], OnDoneLocalSummonAnimal, GachaCodeType.AttendanceEvent);
				
				yield return new WaitForSeconds(1);
				
				while (WindowSummon.instance != null)
				{
					yield return null;
				}
				
				CreateAnimal(ManagerCdn.instanse._cdnData.fcvalue[4]);
			}
			else
			{
				WindowMessage message = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
				message._textureName = GetMessageImgName(ManagerCdn.instanse._cdnData.fctype[4]);
				message._message = GetRewardMessage(ManagerCdn.instanse._cdnData.fctype[4]).Replace("[0]", ManagerCdn.instanse._cdnData.fcvalue[4].ToString());
				message._makeAudioPlay = false;
				Global.AudioPlay(Global._instanse._audioGetFortuneReward, AudioPriority.eSystem);
				
				// Day 15 holds back the close button until this message window is closed.
				while (WindowMessage.instance != null)
				{
					yield return null;
				}
			}

		}


		_objBtnClose.gameObject.SetActive(true);
		yield return null;
	}

	/// <summary>
	/// Acts only on success and only when no summon window is open. It passes the animal number and
	/// event flag through WindowSummon's static fields, opens the window, hides its detail window
	/// and removes the slot-4 preview.
	/// </summary>
	private void OnDoneLocalSummonAnimal(GachaManager.GachaState state, int ano)
	{
		if (state == GachaManager.GachaState.eSuccess)
		{
			if (WindowSummon.instance == null)
			{
				WindowSummon._indexAnimal = ano;
				WindowSummon._event = true;

				ManagerMenu.instance.OpenWindow("WindowSummon");
				WindowSummon.instance.showDetailWindow = false;
				DestroyAnimal();
			}
		}
	}
	private void CreateAnimal(int in_animal)
	{
		StartCoroutine(CoCreateAniaml(in_animal));
	}
	
	private IEnumerator CoCreateAniaml(int in_animal)
	{
		// The animal number is zero-padded to three digits, so 7 loads
		// Spine/Animal/007/animalData; the looping animation is named "02".
		string animalFile = "Spine/Animal/" + string.Format("{0:D3}", in_animal) + "/animalData";
		GameObject spine = Resources.Load(animalFile) as GameObject;
		_animal = Instantiate(spine).GetComponent<SkeletonAnimation>();
		// Takes the window's layer, so cameras that cull by layer treat it like the window.
		_animal.gameObject.layer = gameObject.layer;
		_animal.transform.parent = _listItemResult[4].transform;
		_animal.transform.localPosition = Vector3.down * 34;
		_animal.transform.localScale = Vector3.one * 0.7f;
		_animal.state.SetAnimation(0, string.Format("{0:D2}", 2), true);
		_animal.skeleton.a = 0;
		
		float timer = 0;
		while (true)
		{
			// Fades in over 1/7 s (about 0.14 s); the null checks cover DestroyAnimal clearing
			// _animal during the fade.
			timer += Global._deltaTime * 7f;
			if (timer >= 1)
			{
				if (_animal != null)
				{
					_animal.skeleton.a = 1;
				}
				break;
			}
			if (_animal != null)
			{
				_animal.skeleton.a = timer;
			}
			yield return null;
		}
	}

	
	private void DestroyAnimal()
	{
		if (_animal != null)
		{
			Destroy(_animal.gameObject);
			_animal = null;
		}
	}

	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true);
	}

	private void BtnClose()
	{
		// The 0.5 s debounce and the close flag keep one close from running twice.
		if (Time.time - clickTime < 0.5f) return;
		clickTime = Time.time;
		if (close)
			return;
		close = true;
		// Restores the music that WindowAttendanceCheck.Awake stopped.
		ManagerWorld.instanse.SetMsgCount();
		ManagerWorld.instanse.PlayBGM_setting();
		ManagerMenu.instance.DestroyWindow(this);
	}

	private void OnDestroy()
	{
		// Clearing the static reference lets WindowAttendanceCheck.BtnClose open a new result
		// window later.
		_instance = null;
	}

	private IEnumerator CoCheckAnimation(int in_index)
	{
		yield return null;
	}



	
	/// <summary>
	/// Same mapping as in WindowAttendanceCheck plus type 2001, which gets gift109; other types
	/// give an empty name.
	/// </summary>
	public string GetRewardName(int in_type)
	{
		if(in_type == 1000) return "gift101";
		if(in_type == 1001) return "gift103";
		if(in_type == 1002) return "gift102";
		if(in_type == 1010) return "gift104";
		if(in_type == 1011) return "gift105";
		if(in_type == 1012) return "gift106";
		if(in_type == 1013) return "gift107";
		if(in_type == 1014) return "gift108";
		if(in_type == 2001) return "gift109";
		return string.Empty;
	}
}

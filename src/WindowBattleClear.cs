/*
 * Shows the battle-clear result screen and applies the server's clear result to local data. Start
 * runs as one coroutine. It compares the stored counters in ManagerData._protoUser with the static
 * _clearData, builds one slot per selected animal, and picks the reward to show from the stage's
 * previous clear count and the CDN rate bbe. It then plays title, chest and reward animations in
 * sequence. After that it copies _clearData into ManagerData, sends the Growthy logs, refreshes
 * the labels and slots, waits for any class-up popup, and finally shows the OK button. CoReward
 * and CoWingFull run beside Start without being awaited.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowBattleClear : WindowBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code can reach the open window through this
	/// field.
	/// </summary>
	static public WindowBattleClear _instance = null;

	public	UITexture		_textureTitle;
	[System.NonSerialized]
	public 	Transform		_transform;
	
	public GameObject				_objBtnOk;
	public UILabel					_textBtnOk;
	public UISprite 				_imgBtnOK;

	public GameObject				_objView;
	public GameObject				objEffectPaper;
	public GameObject				_objRoot;
	
	Vector3							_initPos;
	/// <summary>
	/// Horizontal spacing in local units between animal slots; it is set to 200 in Awake and used
	/// when the slots are placed.
	/// </summary>
	float							_distance;
	
	public GameObject 				_objClipping;
	
	[System.NonSerialized]
	public SkeletonAnimation		_animal;
	
	public GameObject 				_objItem;

	/// <summary>
	/// Must be assigned before this window's Start runs; Start reads it without a null check. Its
	/// counters are compared with ManagerData._protoUser before they are copied over.
	/// </summary>
	public static Protocol_BattleClear _clearData;
	
	public UserVegetInfo _objVegetInfo;

	public UILabel 	_textCherryTitle;
	public UILabel 	_textCherryCount;

	public UILabel _textRewardTitle;
	public Transform _posRewardTarget;
	public Transform _rootReward;
	public UISprite _spriteRewardType;
	public UILabel _textRewardCount;
	public UISprite _treadsure;
	public UITexture _lightBG1;
	public UITexture _lightBG2;
	public UITexture _lightBefore;
	public Transform _wingFull;
	
	public UILabel			_textReward2;
	public UISprite			_imgReward2;
	public Transform		_tReward2;

	public UITexture _imgEventReward;
	public UILabel _textEventReward;
	
	[System.NonSerialized]
	public List<int> _listItemType = new List<int>();
	[System.NonSerialized]
	public List<int> _listItemCount = new List<int>();
	[System.NonSerialized]
	public List<UISprite> _listTreasure = new List<UISprite>();
	/// <summary>
	/// False while Start's sequence runs, and true once it has finished and the OK button may be
	/// shown.
	/// </summary>
	[System.NonSerialized]
	public bool _endEvent = false;
	
	/// <summary>
	/// Animal ids taken from ManagerBattle's three selections; ids of 999 or more are never added.
	/// </summary>
	private List<int> _listAnimalType = new List<int>();

	[System.NonSerialized]
	public List<ItemBattleClear> _listSlot = new List<ItemBattleClear>();

	public AnimationCurve _curveScale = new AnimationCurve( new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
	public AnimationCurve _curveAnimalPos = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
	
	/// <summary>
	/// Holds the indexes 1 to 4 of the counters that differ between _protoUser and _clearData.
	/// Start sends one play-end log for each entry.
	/// </summary>
	private List<int> _listResult = new List<int>();

	/// <summary>
	/// Asks the rank manager to show the ranking for the game-clear state.
	/// </summary>
	void OnWindowOpen()
	{
		LoadRanking();
	}
	void Awake()
	{
		base.Awake();
		
		_instance = this;
		
		_transform = this.transform;
		
		_instance = this;
		
		_initPos = new Vector3(-235.0f, -190.0f, 0.0f);
		_distance = 200.0f;
	}
	
	/// <summary>
	/// Asks every animal slot to redraw its item info, as Start does once the clear data has been
	/// committed.
	/// </summary>
	public void RefleshSlotItem()
	{
		for(int i = 0 ; i < _listSlot.Count ; ++i)
			_listSlot[i].RefleshSlotItemInfo();
	}

	/// <summary>
	/// BtnClose ignores a click if less than 0.5 s of Time.time has passed since this value. It
	/// starts at 0 and is reset to 0 after each accepted click.
	/// </summary>
	private float _clickTime;
	
	/// <summary>
	/// Each section below finishes before the next one starts. The counters, _flower and the stage
	/// record are only overwritten after the reward values have been worked out from the old ones.
	/// </summary>
	IEnumerator Start ()
	{
		base.Start();
	
		string data = string.Empty;
		data += ("," + Global._accessToken);
		
		// For Japanese, the cherry and reward titles are replaced with Japanese text.
		if(Global.systemLanguage == CurrLang.eJapan)
		{
			_textCherryTitle.text	= "チェリー";
			_textRewardTitle.text	= "リワード";
		}

		// Closes any open pause window so it cannot stay on top of the result screen.
		if(WindowPause.instance != null)
		{
			ManagerMenu.instance.DestroyWindow(WindowPause.instance);
		}
		
		_endEvent = false;
		// Records which of the four counters this clear changed; each one feeds a separate
		// play-end log later.
		if(MonoSingleton<ManagerData>.Instance._protoUser.i1 != _clearData.i1)
			_listResult.Add(1);
		if(MonoSingleton<ManagerData>.Instance._protoUser.i2 != _clearData.i2)
			_listResult.Add(2);
		if(MonoSingleton<ManagerData>.Instance._protoUser.i3 != _clearData.i3)
			_listResult.Add(3);
		if(MonoSingleton<ManagerData>.Instance._protoUser.i4 != _clearData.i4)
			_listResult.Add(4);

		// These elements stay hidden until their step in the sequence shows them.
		_wingFull.gameObject.SetActive(false);
		_tReward2.gameObject.SetActive(false);
		_objBtnOk.SetActive(false);
		_textureTitle.gameObject.SetActive(false);

		_objVegetInfo._imgBG.enabled = false;
		
		// The labels show the values from before the clear; RefleshData replaces them after the
		// commit below.
		_objVegetInfo._textVeget01.text = MonoSingleton<ManagerData>.Instance._protoUser.i1.ToString();
		_objVegetInfo._textVeget02.text = MonoSingleton<ManagerData>.Instance._protoUser.i2.ToString();
		_objVegetInfo._textVeget03.text = MonoSingleton<ManagerData>.Instance._protoUser.i3.ToString();
		_objVegetInfo._textVeget04.text = MonoSingleton<ManagerData>.Instance._protoUser.i4.ToString();
		
		_textCherryCount.text = Global._battleGameCherry.Value.ToString();
		
		
		Global.AudioPlay(Global._instanse._audioStageClear, AudioPriority.eOther);
		
		if(ManagerBattle.selectAnimal01 < 999)
			_listAnimalType.Add(ManagerBattle.selectAnimal01);
		if(ManagerBattle.selectAnimal02 < 999)
			_listAnimalType.Add(ManagerBattle.selectAnimal02);
		if(ManagerBattle.selectAnimal03 < 999)
			_listAnimalType.Add(ManagerBattle.selectAnimal03);
		
	
		
		// Ids of zero or less get no slot. The position set here uses the index in _listAnimalType
		// and is replaced by the centering loop further down.
		for(int i = 0; i < _listAnimalType.Count; i++)
		{
			int animalType = _listAnimalType[i];
			if(animalType > 0)
			{
				ItemBattleClear item =  GameObject.Instantiate(_objItem).GetComponent<ItemBattleClear>();
				
				// The slot is parented next to _objView, not under it.
				item.transform.parent = _objView.transform.parent;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(_distance * (i - 1),130, 0.0f);
				item._index = i;
				item._animalIndex = animalType;
				_listSlot.Add(item);
			}
		}
		
		bool createClover = false;

		// Loads the title texture for the current language, with English as the fallback. The OK
		// label is set the same way in every branch.
		if(Global.systemLanguage == CurrLang.eJapan)
		{
			_textureTitle.mainTexture = Resources.Load("Text/Jp/battle_clear") as Texture;
			_textureTitle.MakePixelPerfect();
			
			_textBtnOk.text = Global._instanse.GetString(EString.Btn_OK);
		}
		else if(Global.systemLanguage == CurrLang.eKorean)
		{
			_textureTitle.mainTexture = Resources.Load("Text/Kr/battle_clear") as Texture;
			_textureTitle.MakePixelPerfect();
			
			_textBtnOk.text = Global._instanse.GetString(EString.Btn_OK);
		}
		else 
		{
			_textureTitle.mainTexture = Resources.Load("Text/En/battle_clear") as Texture;
			_textureTitle.MakePixelPerfect();
			
			_textBtnOk.text = Global._instanse.GetString(EString.Btn_OK);
		}
		
		for(int i = 0; i < _listSlot.Count; i++ )
		{
			// Centers the slots around x = 0. With three slots and a distance of 200, x is -200, 0
			// and 200. With two slots it is -100 and 100, and a single slot sits at 0.
			_listSlot[i].transform.localPosition = new Vector3( -_distance * ((float)_listSlot.Count - 1.0f)/2.0f + ((float)i) * _distance,130, 0.0f);
		}

		// Both classes are computed before _flower is raised further down. Reordering that would
		// always leave afterClass equal to nowClass.
		bool classUp = false;
		int afterClass = Global.GetClassByStar(_clearData.flow);
		int nowClass = Global.GetClassByStar(MonoSingleton<ManagerData>.Instance._myProfile._flower);

		if(afterClass > nowClass)
		{
			classUp = true;
		}

		int rewardCount = 0;
		int rewardType = 0;
		int rewardCount2 = 0;

		bool present = false;
		int bonusCount = 0;

		// ccnt is the stage's clear count from before this clear. Zero means a first clear: the
		// reward type is ret1 and the count is the rise of the first counter that went up, checked
		// from i1 to i4.
		if(WindowBattleStage._selectStageClearData.ccnt == 0)
		{
			rewardType = WindowBattleStage._selectStageData.ret1;			

			// With a rate of 1 or less, the raw rise is shown and bonusCount stays 0.
			if(ManagerCdn.instanse._cdnData.bbe <= 1)
			{
				if(_clearData.i1 > MonoSingleton<ManagerData>.Instance._protoUser.i1)
				{
					rewardCount = _clearData.i1 - MonoSingleton<ManagerData>.Instance._protoUser.i1;
				}
				else if(_clearData.i2 > MonoSingleton<ManagerData>.Instance._protoUser.i2)
				{
					rewardCount = _clearData.i2 - MonoSingleton<ManagerData>.Instance._protoUser.i2;
				}
				else if(_clearData.i3 > MonoSingleton<ManagerData>.Instance._protoUser.i3)
				{
					rewardCount = _clearData.i3 - MonoSingleton<ManagerData>.Instance._protoUser.i3;
				}
				else if(_clearData.i4 > MonoSingleton<ManagerData>.Instance._protoUser.i4)
				{
					rewardCount = _clearData.i4 - MonoSingleton<ManagerData>.Instance._protoUser.i4;
				}
			}
			else
			{
				// With a rate above 1, the rise divided by the rate is shown first, and bonusCount
				// keeps the full rise for the count-up. For example, with bbe 2 and i2 going from
				// 10 to 16, rewardCount is 3 and bonusCount is 6. Integer division truncates, so a
				// rise of 7 would show 3.
				int rate = ManagerCdn.instanse._cdnData.bbe;
				bonusCount = 0;
				
				if(_clearData.i1 > MonoSingleton<ManagerData>.Instance._protoUser.i1)
				{
					rewardCount = (_clearData.i1 - MonoSingleton<ManagerData>.Instance._protoUser.i1) / rate;
					bonusCount = (_clearData.i1 - MonoSingleton<ManagerData>.Instance._protoUser.i1);
				}
				else if(_clearData.i2 > MonoSingleton<ManagerData>.Instance._protoUser.i2)
				{
					rewardCount = (_clearData.i2 - MonoSingleton<ManagerData>.Instance._protoUser.i2) / rate;
					bonusCount = (_clearData.i2 - MonoSingleton<ManagerData>.Instance._protoUser.i2);
				}
				else if(_clearData.i3 > MonoSingleton<ManagerData>.Instance._protoUser.i3)
				{
					rewardCount = (_clearData.i3 - MonoSingleton<ManagerData>.Instance._protoUser.i3) / rate;
					bonusCount = (_clearData.i3 - MonoSingleton<ManagerData>.Instance._protoUser.i3);
				}
				else if(_clearData.i4 > MonoSingleton<ManagerData>.Instance._protoUser.i4)
				{
					rewardCount = (_clearData.i4 - MonoSingleton<ManagerData>.Instance._protoUser.i4) / rate;
					bonusCount = (_clearData.i4 - MonoSingleton<ManagerData>.Instance._protoUser.i4);
				}


			}
		}
		else if(WindowBattleStage._selectStageClearData.ccnt == 1 && WindowBattleStage._selectStageData.rec2 > 0)
		{
			present = true;
			rewardType = WindowBattleStage._selectStageData.ret2;
			rewardCount = WindowBattleStage._selectStageData.rec2;
			
			// In this branch, a counter whose index equals rec1 is passed over; the rate branch
			// below has no such check.
			if(ManagerCdn.instanse._cdnData.bbe <= 1)
			{
				if(_clearData.i1 > MonoSingleton<ManagerData>.Instance._protoUser.i1 && WindowBattleStage._selectStageData.rec1 != 1)
				{
					rewardCount2 = _clearData.i1 - MonoSingleton<ManagerData>.Instance._protoUser.i1;
				}
				else if(_clearData.i2 > MonoSingleton<ManagerData>.Instance._protoUser.i2 && WindowBattleStage._selectStageData.rec1 != 2)
				{
					rewardCount2 = _clearData.i2 - MonoSingleton<ManagerData>.Instance._protoUser.i2;
				}
				else if(_clearData.i3 > MonoSingleton<ManagerData>.Instance._protoUser.i3 && WindowBattleStage._selectStageData.rec1 != 3)
				{
					rewardCount2 = _clearData.i3 - MonoSingleton<ManagerData>.Instance._protoUser.i3;
				}
				else if(_clearData.i4 > MonoSingleton<ManagerData>.Instance._protoUser.i4 && WindowBattleStage._selectStageData.rec1 != 4)
				{
					rewardCount2 = _clearData.i4 - MonoSingleton<ManagerData>.Instance._protoUser.i4;
				}
			}
			else
			{
				int rate = ManagerCdn.instanse._cdnData.bbe;
				bonusCount = 0;
				
				if(_clearData.i1 > MonoSingleton<ManagerData>.Instance._protoUser.i1)
				{
					rewardCount2 = (_clearData.i1 - MonoSingleton<ManagerData>.Instance._protoUser.i1) / rate;
					bonusCount = (_clearData.i1 - MonoSingleton<ManagerData>.Instance._protoUser.i1);
				}
				else if(_clearData.i2 > MonoSingleton<ManagerData>.Instance._protoUser.i2)
				{
					rewardCount2 = (_clearData.i2 - MonoSingleton<ManagerData>.Instance._protoUser.i2) / rate;
					bonusCount = (_clearData.i2 - MonoSingleton<ManagerData>.Instance._protoUser.i2);
				}
				else if(_clearData.i3 > MonoSingleton<ManagerData>.Instance._protoUser.i3)
				{
					rewardCount2 = (_clearData.i3 - MonoSingleton<ManagerData>.Instance._protoUser.i3) / rate;
					bonusCount = (_clearData.i3 - MonoSingleton<ManagerData>.Instance._protoUser.i3);
				}
				else if(_clearData.i4 > MonoSingleton<ManagerData>.Instance._protoUser.i4)
				{
					rewardCount2 = (_clearData.i4 - MonoSingleton<ManagerData>.Instance._protoUser.i4) / rate;
					bonusCount = (_clearData.i4 - MonoSingleton<ManagerData>.Instance._protoUser.i4);
				}
			}
		}
		else
		{
			rewardType = WindowBattleStage._selectStageData.ret1;
			
			if(ManagerCdn.instanse._cdnData.bbe <= 1)
			{
				if(_clearData.i1 > MonoSingleton<ManagerData>.Instance._protoUser.i1)
				{
					rewardCount = _clearData.i1 - MonoSingleton<ManagerData>.Instance._protoUser.i1;
				}
				else if(_clearData.i2 > MonoSingleton<ManagerData>.Instance._protoUser.i2)
				{
					rewardCount = _clearData.i2 - MonoSingleton<ManagerData>.Instance._protoUser.i2;
				}
				else if(_clearData.i3 > MonoSingleton<ManagerData>.Instance._protoUser.i3)
				{
					rewardCount = _clearData.i3 - MonoSingleton<ManagerData>.Instance._protoUser.i3;
				}
				else if(_clearData.i4 > MonoSingleton<ManagerData>.Instance._protoUser.i4)
				{
					rewardCount = _clearData.i4 - MonoSingleton<ManagerData>.Instance._protoUser.i4;
				}
			}
			else
			{
				int rate = ManagerCdn.instanse._cdnData.bbe;
				bonusCount = 0;
				
				if(_clearData.i1 > MonoSingleton<ManagerData>.Instance._protoUser.i1)
				{
					rewardCount = (_clearData.i1 - MonoSingleton<ManagerData>.Instance._protoUser.i1) / rate;
					bonusCount = (_clearData.i1 - MonoSingleton<ManagerData>.Instance._protoUser.i1);
				}
				else if(_clearData.i2 > MonoSingleton<ManagerData>.Instance._protoUser.i2)
				{
					rewardCount = (_clearData.i2 - MonoSingleton<ManagerData>.Instance._protoUser.i2) / rate;
					bonusCount = (_clearData.i2 - MonoSingleton<ManagerData>.Instance._protoUser.i2);
				}
				else if(_clearData.i3 > MonoSingleton<ManagerData>.Instance._protoUser.i3)
				{
					rewardCount = (_clearData.i3 - MonoSingleton<ManagerData>.Instance._protoUser.i3) / rate;
					bonusCount = (_clearData.i3 - MonoSingleton<ManagerData>.Instance._protoUser.i3);
				}
				else if(_clearData.i4 > MonoSingleton<ManagerData>.Instance._protoUser.i4)
				{
					rewardCount = (_clearData.i4 - MonoSingleton<ManagerData>.Instance._protoUser.i4) / rate;
					bonusCount = (_clearData.i4 - MonoSingleton<ManagerData>.Instance._protoUser.i4);
				}
			}
		}
		
		// The profile's flower value only ever moves up to the cleared value.
		if(_clearData.flow > MonoSingleton<ManagerData>.Instance._myProfile._flower)
		{
			MonoSingleton<ManagerData>.Instance._myProfile._flower = _clearData.flow;
		}
		
		float timer = 0.0f;

		GameObject paperO = (GameObject)GameObject.Instantiate(objEffectPaper);
		paperO.transform.position = new Vector3(0,1,0);

		_textureTitle.gameObject.SetActive(true);
		// The title starts 360 units up with its width squeezed to 30 percent. The first loop
		// widens it back over about a third of a second.
		_textureTitle.cachedTransform.localPosition = (Vector3.up * 360);
		Vector3 scale = _textureTitle.cachedTransform.localScale;
		Vector3 scaleS = scale;
		scaleS.x *= 0.3f;
		timer = 0.0f;

		while(true)
		{
			timer += Global._deltaTime * 3.0f;
			// Clamping to exactly 1.0 lets the equality test below end the loop.
			if(timer > 1.0f)
			{
				timer = 1.0f;
			}
			
			_textureTitle.cachedTransform.localScale = Vector3.Lerp(scaleS, scale, timer);
			
			if(timer == 1.0f)
			{
				break;
			}
			yield return null;
		}
		
		// The target rests 60 units below the start. At timer 0 the offset is 60, so the motion
		// begins where the title already is.
		Vector3 pos = _textureTitle.cachedTransform.localPosition + Vector3.down * 60;
		timer = 0.0f;
		
		while(true)
		{
			timer += Global._deltaTime * 1.0f;
			if(timer > 1.0f)
			{
				timer = 1.0f;
			}
			
			// The cosine's absolute value reaches zero at timer 1/6, 1/2 and 5/6, giving three
			// bounces. The exponential shrinks each one. At timer 1 the offset is 60 / e^2.5,
			// about 4.9 units, and the title stays there.
			_textureTitle.cachedTransform.localPosition = pos + Vector3.up * 60 * Mathf.Abs(Mathf.Cos(3.0f * timer * 3.1415927f)) / Mathf.Exp(timer * 2.5f);
			
			if(timer == 1.0f)
			{
				break;
			}
			yield return null;
		}

		yield return new WaitForSeconds(0.6f);

		// Opens the chest and shows the first reward count before any bonus count-up.
		_rootReward.gameObject.SetActiveRecursively(true);
		_treadsure.spriteName = "treasureopen";
		_treadsure.MakePixelPerfect();
		_treadsure.cachedTransform.localScale = Vector3.one * 1.2f;
		
		_textRewardCount.text = rewardCount.ToString();
		
		// Gift rewards use a "gift" sprite scaled to 1.2; otherwise a "Vegetable" sprite at
		// pixel-perfect size is used.
		if(present)
		{
			_spriteRewardType.spriteName = "gift" + rewardType;
			_spriteRewardType.MakePixelPerfect();
			_spriteRewardType.cachedTransform.localScale = Vector3.one * 1.2f;
		}
		else
		{
			_spriteRewardType.spriteName = "Vegetable" + rewardType;
			_spriteRewardType.MakePixelPerfect();
		}

		// Plays battle clip 42 only when that clip exists.
		AudioClip audioRewardItem = Global.GetAudioBattle(42);
		if(audioRewardItem != null)
		{
			Global.AudioPlay(audioRewardItem, AudioPriority.eSystem);
		}

		timer = 0.0f;
		
		// Over one second, the lights grow to full size by timer 0.25. Meanwhile the reward rises
		// from y 10 to 100 and scales from 0.5 to 1.
		while(true)
		{
			timer += Global._deltaTime * 1.0f;
			if(timer >= 1.0f)
			{
				timer = 1.0f;
			}
			
			_lightBG1.cachedTransform.localScale = Vector3.one * 2.0f * Mathf.Clamp01(timer * 4.0f);
			_lightBG2.cachedTransform.localScale = Vector3.one * 2.5f * Mathf.Clamp01(timer * 4.0f);
			_lightBefore.cachedTransform.localScale = new Vector3(Mathf.Clamp01(timer * 4.0f) * 0.6f, Mathf.Clamp01(timer * 4.0f) * 0.8f, 1);
			
			_rootReward.localPosition = Vector3.up * Mathf.Lerp(10, 100, timer);
			_rootReward.localScale = Vector3.one * Mathf.Lerp(0.5f, 1.0f, timer);
			
			if(timer == 1.0f)
			{
				break;
			}		
			yield return null;
		}
		
		yield return new WaitForSeconds(0.2f);
		
		// The coroutine started here is not awaited, so its animation overlaps the fly-out below.
		// A clear count of 1 in _clearData takes priority over a secondary reward.
		if(_clearData.ccnt == 1)
		{
			StartCoroutine(CoWingFull());
		}
		else if(rewardCount2 > 0)
		{
			StartCoroutine(CoReward(rewardCount2, bonusCount));
		}
		
		timer = 0.0f;
		// In about 0.25 s, the reward flies in world space to _posRewardTarget and shrinks to 0.7
		// while the lights fade out.
		Vector3 sPos = _rootReward.position;
		
		while(true)
		{
			timer += Global._deltaTime * 4.0f;
			if(timer >= 1.0f)
			{
				timer= 1.0f;
			}
			
			Color color = new Color(1, 1, 1, 1 - timer);
			_lightBG1.color = color;
			_lightBG2.color = color;
			_lightBefore.color = color;
			
			_rootReward.position = Vector3.Lerp(sPos,_posRewardTarget.position, timer);
			_rootReward.localScale = Vector3.one * Mathf.Lerp(1, 0.7f, timer);

			if(timer == 1.0f)
			{
				break;
			}		
			yield return null;
		}

		// The bonus count-up only runs for rate-scaled, non-gift rewards. A bbe of 2 is shown as
		// "200%", and the label counts from rewardCount to bonusCount over half a second.
		if(ManagerCdn.instanse._cdnData.bbe > 1 && !present)
		{
			_imgEventReward.gameObject.SetActive(true);
			_textEventReward.gameObject.SetActive(true);
			_textEventReward.text = (ManagerCdn.instanse._cdnData.bbe*100).ToString() + "%";
			_textRewardCount.text = rewardCount.ToString();
			
			int tempRewardCount = bonusCount;
			int tempRewardCountOld = rewardCount;
			
			float countTimer = 0;
			Global.AudioPlay(Global._instanse._audioCallClearStage, AudioPriority.eSystem);
			yield return new WaitForSeconds(0.3f);
			
			while( true )
			{
				countTimer += Global._deltaTime * 2;
				if(countTimer >= 1.0f)
				{
					countTimer = 1.0f;
				}
				
				int count = (int)Mathf.Lerp(tempRewardCountOld, tempRewardCount, countTimer);
				_textRewardCount.text = count.ToString();
				
				if(countTimer >= 1.0f)
				{
					// The last frame writes bonusCount itself, so the label ends on the exact full
					// value.
					_textRewardCount.text = bonusCount.ToString();
					break;
				}
				yield return null;
			}	
		}

		{
			int chapter = WindowBattleStage._selectTower;
			int stage = WindowBattleStage._selectStageIndex;
			
			// Builds the stage key as (tower + 1) * 1000 + stage index; for example, tower 0 and
			// stage 5 give 1005. If no stage record has this key, none of the values below are
			// copied.
			int clearStage = (chapter + 1) * 1000 + stage;
			
			for(int i = 0 ; i < MonoSingleton<ManagerData>.Instance._battleStageData.Count ; ++i )
			{
				if(MonoSingleton<ManagerData>.Instance._battleStageData[i].sta == clearStage)
				{
					Global._jewel					  = _clearData.jewel;
					Global._cherry 					  = _clearData.coin;

					MonoSingleton<ManagerData>.Instance._protoUser.i1 = _clearData.i1;
					MonoSingleton<ManagerData>.Instance._protoUser.i2 = _clearData.i2;
					MonoSingleton<ManagerData>.Instance._protoUser.i3 = _clearData.i3;
					MonoSingleton<ManagerData>.Instance._protoUser.i4 = _clearData.i4;

					// The play count and rer go up by one, while both clear counts are taken from
					// the server result.
					MonoSingleton<ManagerData>.Instance._battleStageData[i].pcnt++;
					MonoSingleton<ManagerData>.Instance._battleStageData[i].ccnt = _clearData.ccnt;
					MonoSingleton<ManagerData>.Instance._battleStageData[i].ccnt2 = _clearData.ccnt2;
					MonoSingleton<ManagerData>.Instance._battleStageData[i].rer++;

					// This replaces the wing value, including any 200 added by CoWingFull if it
					// ran before this point.
					MonoSingleton<ManagerData>.Instance._protoUser.wing = _clearData.wing;
					MonoSingleton<ManagerData>.Instance._protoUser.wingm = _clearData.wingm;
					MonoSingleton<ManagerData>.Instance._protoUser.wingts = _clearData.wingts;
					Global._clover = _clearData.clover;

					break;
				}
			}
		}

		// Sends user info when any currency changed, or on a first clear even if nothing changed.
		if( _clearData.IsDifferenceJewel()
			|| _clearData.IsDifferenceCoin()
			|| _clearData.IsDifferenceClover()
			|| _clearData.IsDifferenceWing()
			|| WindowBattleStage._selectStageClearData.ccnt == 0)
		{
			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData( _clearData, true );
		}

		// Sends one play-end log per changed counter, typed as a tutorial end while the tutorial
		// is playing.
		for(int i = 0 ; i < _listResult.Count ; ++i)
		{
			if(ManagerGame.instanse.GetPlayTutorial() == true)
				MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata( GameEndType.eTutorialEnd, _listResult[i] );
			else
				MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata( GameEndType.eNormal, _listResult[i] );
		}

		// Sends a money log for each currency that changed. A wing log is also sent on a clear
		// count of 1, even with no wing difference.
		if(_clearData.IsDifferenceJewel())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData( BuyMoneyType.Diamond, _clearData.GetPJewelDifference(), _clearData.GetFrJewelDifference(), _clearData.pjewel, _clearData.frjewel, "G007", "Adventure");
		}

		if(_clearData.IsDifferenceCoin())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData( BuyMoneyType.Cherry, _clearData.GetPCoinDifference(), _clearData.GetFrCoinDifference(), _clearData.pcoin, _clearData.frcoin, "G007", "Adventure"  );
		}

		if(_clearData.IsDifferenceClover())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData( BuyMoneyType.Clover, _clearData.GetCloverDifference(), 0, _clearData.aClover, 0, "G007", "Adventure" );
		}

		if(_clearData.IsDifferenceWing() || _clearData.ccnt == 1)
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData( BuyMoneyType.Wing, _clearData.GetWingDifference() ,0, _clearData.aWing, 0, "G007", "Adventure"  );
		}

		// The labels and slots now show the committed values.
		RefleshData();
		
		for(int i = 0; i < _listSlot.Count ; ++i)
		{
			_listSlot[i].RefleshSlotItemInfo();
		}
		
 		// Adds the class-up popup under the parent of this window. The loop waits until
 		// ClassUp.instance is null, so the OK button stays hidden while the popup exists.
 		if(classUp)
		{
			GameObject resource = Resources.Load("Prefab/ClassUp") as GameObject;
			
			ClassUp obj = NGUITools.AddChild(gameObject.transform.parent.gameObject, resource).GetComponent<ClassUp>();
			obj.GetComponent<UIPanel>().sortingOrder = 1;
			obj.transform.localPosition = Vector3.back * 10;
			
			while(ClassUp.instance != null)
			{
				yield return null;
			}
		}

		// During a stage tutorial the OK button stays hidden.
		if(StageTutorial.instanse == null)
			_objBtnOk.SetActive(true);

		SetEnablePowerUpBtn(true);

		_endEvent = true;

		yield return null;
	}

	/// <summary>
	/// Shows the secondary ret1 vegetable reward with in_count and bounces it for 1.5 s at
	/// amplitude 50. It then counts up to in_bonusCount when bbe is above 1.
	/// </summary>
	IEnumerator CoReward(int in_count, int in_bonusCount)
	{
		_tReward2.gameObject.SetActive(true);
		_tReward2.localScale = Vector3.one * 0.7f;
		_textReward2.text = in_count.ToString();
		_imgReward2.spriteName = "Vegetable" + WindowBattleStage._selectStageData.ret1;
		_imgReward2.MakePixelPerfect();

		AudioClip audioRewardWing = Global.GetAudioBattle(41);
		if(audioRewardWing != null)
		{
			Global.AudioPlay(audioRewardWing, AudioPriority.eSystem);
		}

		Vector3 pos = _tReward2.localPosition;
		float timer = 0.0f;
		
		while(true)
		{
			timer += Global._deltaTime;
			if(timer >1.5f)
			{
				break;
			}
			
			// The same decaying bounce as the title. It runs to timer 1.5, so the last offset is
			// about 50 / e^3.75, roughly 1.2.
			_tReward2.localPosition = pos + Vector3.up * 50 * Mathf.Abs(Mathf.Cos(3.0f * timer * 3.1415927f)) / Mathf.Exp(timer * 2.5f);
			yield return null;
		}
		
		if(ManagerCdn.instanse._cdnData.bbe > 1)
		{
			_imgEventReward.gameObject.SetActive(true);
			_textEventReward.gameObject.SetActive(true);
			_textEventReward.text = (ManagerCdn.instanse._cdnData.bbe*100).ToString() + "%";

			Global.AudioPlay(Global._instanse._audioCallClearStage, AudioPriority.eSystem);
			
			int tempRewardCount = in_bonusCount;
			int tempRewardCountOld = in_count;
			float countTimer = 0;
			
			yield return new WaitForSeconds(0.3f);
			
			while( true )
			{
				countTimer += Global._deltaTime * 2;
				if(countTimer >= 1.0f)
				{
					countTimer = 1.0f;
				}
				
				int count = (int)Mathf.Lerp(tempRewardCountOld, tempRewardCount, countTimer);
				_textReward2.text = count.ToString();
				
				if(countTimer >= 1.0f)
				{
					_textReward2.text = in_bonusCount.ToString();
					break;
				}
				yield return null;
			}	
		}
	}
	
	/// <summary>
	/// Adds 200 wing, capped at wingm, before the first yield, so the change happens at once inside
	/// StartCoroutine. It then bounces the wing-full icon for 1.5 s.
	/// </summary>
	IEnumerator CoWingFull()
	{
		MonoSingleton<ManagerData>.Instance._protoUser.wing += 200;

		if(MonoSingleton<ManagerData>.Instance._protoUser.wing > MonoSingleton<ManagerData>.Instance._protoUser.wingm)
		{
			MonoSingleton<ManagerData>.Instance._protoUser.wing = MonoSingleton<ManagerData>.Instance._protoUser.wingm;
		}
		
		_wingFull.gameObject.SetActive(true);

		AudioClip audioRewardWing = Global.GetAudioBattle(41);
		if(audioRewardWing != null)
		{
			Global.AudioPlay(audioRewardWing, AudioPriority.eSystem);
		}

		Vector3 pos = _wingFull.localPosition;
		float timer = 0.0f;
		
		while(true)
		{
			timer += Global._deltaTime;
			if(timer >1.5f)
			{
				break;
			}
			
			_wingFull.localPosition = pos + Vector3.up * 50 * Mathf.Abs(Mathf.Cos(3.0f * timer * 3.1415927f)) / Mathf.Exp(timer * 2.5f);
			yield return null;
		}
	}

	/// <summary>
	/// Spins the two light layers at 200 and 110 degrees per second. It also bobs _lightBefore
	/// between y -9 and -17 using Time.time.
	/// </summary>
	void Update()
	{
		_lightBG1.cachedTransform.Rotate(0, 0,  Global._deltaTime * 200.0f);
		_lightBG2.cachedTransform.Rotate(0, 0, Global._deltaTime * 110.0f);
		_lightBefore.cachedTransform.localPosition = Vector3.down * (13.0f + Mathf.Sin(Time.time * 6) * 4.0f);
	}

	/// <summary>
	/// Redraws the four counter labels from _protoUser; it does nothing if the info widget is
	/// missing.
	/// </summary>
	public void RefleshData()
	{
		if(_objVegetInfo != null)
		{
			_objVegetInfo._textVeget01.text = MonoSingleton<ManagerData>.Instance._protoUser.i1.ToString();
			_objVegetInfo._textVeget02.text = MonoSingleton<ManagerData>.Instance._protoUser.i2.ToString();
			_objVegetInfo._textVeget03.text = MonoSingleton<ManagerData>.Instance._protoUser.i3.ToString();
			_objVegetInfo._textVeget04.text = MonoSingleton<ManagerData>.Instance._protoUser.i4.ToString();
		}
	}
	/// <summary>
	/// Set once a close has been accepted, so later clicks are ignored.
	/// </summary>
	private bool close;

	/// <summary>
	/// The two flags are set before the guards, so they are set even by clicks that are then
	/// ignored. An accepted click names "Menu" as the next screen and creates the loading object.
	/// </summary>
	void BtnClose()
	{
		User._autoOpenBattleStageWindow = true;
		WindowBattleStage._isStageClear = true;

		if(close == true)
			return;
		
		if(StageTutorialGameEnd.instanse != null)
			return;
		
		if( Time.time - _clickTime < 0.5f ) 
			return;
		
		_clickTime = 0.0f;

		Loading._loadScreenName = "Menu";
		GameObject.Instantiate(Global._instanse._spineLoading);
		
		close = true;
	}
	
	/// <summary>
	/// Passes the call on to every animal slot.
	/// </summary>
	public void DestroyAnimal()
	{
		for(int i = 0; i < _listSlot.Count; i++)
			_listSlot[i].DestroyAnimal();
	}
	
	/// <summary>
	/// Passes the call on to every animal slot.
	/// </summary>
	public void CreateAnimal()
	{
		for(int i = 0; i < _listSlot.Count; i++)
			_listSlot[i].CreateAnimal();
	}
	
	/// <summary>
	/// Unity calls this after a new level loads, and this window then destroys itself through
	/// ManagerMenu.
	/// </summary>
	void OnLevelWasLoaded( int level )
	{
		ManagerMenu.instance.DestroyWindow(this, true);
	}

	/// <summary>
	/// Clears the static reference so it never points at a destroyed window.
	/// </summary>
	void OnDestroy()
	{
		_instance = null;
	}

	/// <summary>
	/// Turns the upgrade button colliders on or off; slots without animal info are skipped. Start
	/// calls it with true once the sequence is done.
	/// </summary>
	public void SetEnablePowerUpBtn(bool in_state)
	{
		for(int i = 0; i < _listSlot.Count; i++)
		{
			if(_listSlot[i]._animalInfo != null)
			{
				BoxCollider collider = _listSlot[i]._animalInfo._objBtnUpgrade.GetComponent<BoxCollider>();
				collider.enabled = in_state;
			}
		}
	}

	/// <summary>
	/// Shows the ranking for the game-clear state.
	/// </summary>
	void LoadRanking()
	{
		ManagerBattleRank.instance.ShowRank(GameState.eGameClear);
	}
}

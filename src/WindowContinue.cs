/*
 * Runs the continue prompt shown when a stage is lost. Start picks the icon, title and message
 * textures from the fail cause and language, shows the price from GetContinuePrice, reads a stored
 * per-stage bonus, and may queue bonus items that SetItemUI and CoSetItemUI animate in. Pressing
 * use either sends a paid continue whose reply, CommandDelegate_Continue, resumes play with extra
 * moves or seconds and items, or, when ManagerTool.instanse exists, resumes at once without a
 * jewel check. Pressing fail closes this window and opens the fail screen for the current mode;
 * the battle path first waits for a server reply. The static _useContinueCount outlives each
 * window and sets both the price tier and the bonus items.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using JsonFx.Json;

public class WindowContinue : WindowBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code reaches the open window through it; a
	/// second window would overwrite it.
	/// </summary>
	public static WindowContinue instance = null;

	/// <summary>
	/// PlayerPrefs key prefixes. Each is joined with a stage or chapter number, an underscore and a
	/// sub-stage number; for example CONTINUE_COUNT_CACHE_NAME with stage 12 and event stage 3
	/// gives the key continue_bonus12_3.
	/// </summary>
	public const string FAIL_COUNT_CACHE_NAME = "playFailCount";
	public const string BINGO_FAIL_COUNT_CACHE_NAME = "bingoFailCount";
	public const string PLAY_COUNT_CACHE_NAME = "playCount";
	public const string BINGO_PLAY_COUNT_CACHE_NAME = "bingoPlayCount";
	public const string EVENT_PLAY_COUNT_CACHE_NAME = "eventPlayCount";
	public const string CONTINUE_COUNT_CACHE_NAME = "continue_bonus";
	public const string BINGO_CONTINUE_COUNT_CACHE_NAME = "bingo_continue_bonus";
	
	public UILabel _textInfo; 
	public UITexture _spriteBg;
	public UITexture _textureTitle;
	public UITexture _textureMessage;
	public UITexture _textureIcon;
	public UILabel _textContinueCount;
	public UITexture _textureSaleSign;
	/// <summary>
	/// Static, so it survives closing and reopening this window. It rises only after a successful
	/// continue reply and selects both the price tier and the bonus items; nothing in this class
	/// resets it.
	/// </summary>
	public static int _useContinueCount = 0;

	public GameObject _eventRoot;
	public UILabel _eventCount;
	public UILabel _eventTurn;

	public UITexture _imgPlus;
	public GameObject _objBonusItem;
	/// <summary>
	/// Filled by SetItemUI, drawn by CoSetItemUI and placed on the board by CreateContinueItem; it
	/// never holds more than three entries.
	/// </summary>
	private List<BlockItem> _listItem = new List<BlockItem>();
	/// <summary>
	/// Indexed in step with _listItem, so it needs at least as many entries as items queued, up to
	/// three.
	/// </summary>
	public List<UISprite> _listItemImg;
	public UITexture _imgEffect01;
	public UITexture _imgEffect02;

	/// <summary>
	/// Hold the results of CoDataLoadSpotDiamond; they are typed object because the loader's
	/// Current is an object and is only checked as a Texture later.
	/// </summary>
	public object itemSpotDiamondImg;
	public object itemSpotDiamondText;

	/// <summary>
	/// Selects the first price tier, sends 1 as the continue number and changes the logged label.
	/// </summary>
	public bool luckyContinue = false;

	#region VARIABLE
	private const string COMMAND_GAME_CONTINUE = "gameContinue.php";
	private const string COMMAND_BATTLE_CONTINUE = "battleContinue.php";
	
	/// <summary>
	/// Cleared before the battle fail command is queued and set only by a success reply in
	/// CommandDelegate_RaceGameFail; CoGameFail waits on it.
	/// </summary>
	private bool send_result = false;
	private bool dataLoad = false;
	/// <summary>
	/// Set in Start on the fifth counted opening; while true, the fail and use buttons do nothing
	/// until CoOpenWindowSpotDiamondShop clears it.
	/// </summary>
	private bool _showSpotDia = false;
	/// <summary>
	/// Time of the last accepted button press, shared by all buttons for a 0.5 second guard.
	/// </summary>
	private float _time = 0.0f;
	/// <summary>
	/// Stored per-stage bonus count read in Start; it becomes the extra moves, doubled for timer
	/// fails.
	/// </summary>
	private int _bonus = 0;
	/// <summary>
	/// Makes the fail button one-shot for this window.
	/// </summary>
	private bool pushFail = false;
	/// <summary>
	/// Set as soon as a paid continue is requested, so a second press cannot queue another request.
	/// </summary>
	private bool _used = false;
	#endregion
	
	#region UNITY_FUNCTION
	void Awake()
	{
		base.Awake();
		instance = this;
		_showSpotDia = false;
	}

	void Start()
	{
		if (ManagerUseItem.instance != null)
		{
			ManagerUseItem.instance.Close();
		}
			
		if (Global._online)
		{
			// Only chapters after the first, event stages and bingo chapters count towards the
			// spot diamond sign.
			if (1 < ManagerWorld._selectChapter || 0 < ManagerWorld._selectStageEventStage || 0 < ManagerWorld._selectBingoChapter)
			{
				// show sale spot dia sign
				if (0 < ManagerCdn.instanse._cdnData.sps)
				{
					// The key includes the sps value, so each value has its own counter. The count
					// is stored after adding one: a stored 4 becomes 5 here and sets _showSpotDia,
					// while later openings reach 6, 7 and so on and never trigger it again.
					string key = "spotFailCount_" + ManagerCdn.instanse._cdnData.sps;
					int failSpotCount = PlayerPrefs.GetInt(key, 0) + 1;
					
					if (failSpotCount == 5)
					{
						_showSpotDia = true;
					}
					
					PlayerPrefs.SetInt(key, failSpotCount);
				}
			}
		}

		// The sale sign is hidden when the configured price is not below the base price; Update
		// pulses it only in the opposite case, so the two checks must stay in step.
		if (ManagerTool.instanse == null)
		{			
			// 50% 강조
			if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
			{
				if (ManagerCdn.instanse._cdnData.bcon >= Global._instanse.battleContinueDiamondPrice)
				{
					_textureSaleSign.gameObject.SetActive(false);
				}
			}
			else
			{
				if (ManagerCdn.instanse._cdnData.con >= Global._instanse.normalContinuePrice[0])
				{
					_textureSaleSign.gameObject.SetActive(false);
				}
			}
		}

		// File names only; the language folder is prefixed below.
		string imgPath = string.Empty;
		string textPath = string.Empty;
		// 이전에 시간제한에 실패했으면 시간제한, 라인제한이면 라인제한이다.
		if (ManagerBlock._failType == GameFailType.eTimer)
		{
			// Timer fails are checked first, so a timer fail uses the timer graphics even in
			// battle mode.
			_textureIcon.mainTexture = Resources.Load("UI/timeover_time") as Texture;
			_textureIcon.MakePixelPerfect();

			imgPath = "timeover_timetext1";
			textPath = "timeover_timetext2";

			if (Global.systemLanguage == CurrLang.eJapan)
			{
				_eventTurn.text = "秒";
			}
			else
			{
				_eventTurn.text = "SECONDS";
			}
		}
		else if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
		{
			_textureIcon.mainTexture = Resources.Load("Battle/battle_continueHP") as Texture;
			_textureIcon.MakePixelPerfect();

			imgPath = "battle_continuetext";
			textPath = "timeover_HPtext2";
		}
		else if (ManagerGame.instanse.stageFailTimeBomb)
		{
			_textureIcon.mainTexture = Resources.Load("UI/timeover_timer") as Texture;
			_textureIcon.MakePixelPerfect();

			imgPath = "timeover_dynamite1";
			textPath = "timeover_turntext2";

			if (Global.systemLanguage == CurrLang.eJapan)
			{
				_eventTurn.text = "ターン";
			}
			else
			{
				_eventTurn.text = "TURNS";
			}
        }
        else if (ManagerGame.instanse.stageFailSlime)
        {
            Global.AudioPlay(Global._instanse._audioSlimeGameFail, AudioPriority.eSystem);
            _textureIcon.mainTexture = Resources.Load("UI/continue_slime") as Texture;
            _textureIcon.MakePixelPerfect();

            _textureIcon.transform.localPosition += Vector3.up * 13.0f;

            imgPath = "timeover_dynamite1";
            textPath = "timeover_turntext2";

            if (Global.systemLanguage == CurrLang.eJapan)
            {
                _eventTurn.text = "ターン";
            }
            else
            {
                _eventTurn.text = "TURNS";
            }
        }
        else // 턴카운트 제한이면 턴이니까 5가 아닌 나머지로 걸리면 다 턴인데. 그냥 둔다.
		{
			_textureIcon.mainTexture = Resources.Load("UI/timeover_turn") as Texture;
			_textureIcon.MakePixelPerfect();

			imgPath = "timeover_turntext1";
			textPath = "timeover_turntext2";

			if (Global.systemLanguage == CurrLang.eJapan)
			{
				_eventTurn.text = "ターン";
			}
			else
			{
				_eventTurn.text = "TURNS";
			}
			
		}

		// Japanese and Korean have their own folders; every other language uses the English
		// textures.
		if (Global.systemLanguage == CurrLang.eJapan)
		{
			_textureTitle.mainTexture = Resources.Load("Text/Jp/" + imgPath) as Texture;
			_textureMessage.mainTexture = Resources.Load("Text/Jp/" + textPath) as Texture;
			_textureTitle.MakePixelPerfect();
			_textureMessage.MakePixelPerfect();
		}
		else if (Global.systemLanguage == CurrLang.eKorean)
		{
			_textureTitle.mainTexture = Resources.Load("Text/Kr/" + imgPath) as Texture;
			_textureMessage.mainTexture = Resources.Load("Text/Kr/" + textPath) as Texture;
			_textureTitle.MakePixelPerfect();
			_textureMessage.MakePixelPerfect();
		}
		else
		{
			_textureTitle.mainTexture = Resources.Load("Text/En/" + imgPath) as Texture;
			_textureMessage.mainTexture = Resources.Load("Text/En/" + textPath) as Texture;
			_textureTitle.MakePixelPerfect();
			_textureMessage.MakePixelPerfect();
		}

		if (ManagerTool.instanse == null)
		{			
			// In tool mode the label keeps its prefab text, because no price is charged there.
			_textContinueCount.text = GetContinuePrice().ToString();
		}

		_spriteBg.MakePixelPerfect();

		// 보너스 이벤트 체크.
		if (0 < ManagerWorld._selectStageEventStage)
		{
			// The key depends on the mode: event stages use the event stage number, bingo uses
			// chapter and stage, and other stages use stage and _selectStageEx. A missing key
			// gives 0, which means no bonus.
			_bonus = PlayerPrefs.GetInt(CONTINUE_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, 0);
		}
		else if (0 < ManagerWorld._selectBingoChapter)
		{
			_bonus = PlayerPrefs.GetInt(BINGO_CONTINUE_COUNT_CACHE_NAME + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, 0);
		}
		else
		{
			_bonus = PlayerPrefs.GetInt(CONTINUE_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0);
		}

		// 럭키컨티뉴는 텍스트가 달라진다.
		if (ManagerGame.instanse.luckyContinue)
		{
			_textureTitle.mainTexture = Resources.Load("UI/luckycontinue") as Texture;
			// The lucky continue title uses its own texture and sits 60 units higher.
			_textureTitle.transform.localPosition += Vector3.up * 60.0f;
			_textureTitle.MakePixelPerfect();
		}

		// 럭키컨티뉴 or 이벤트가 아니면 숫자를 지워준다.
		if (_bonus <= 0 || ManagerGame.instanse.luckyContinue || ManagerBlock._clearType == GameClearType.BATTLE_MODE)
		{
			// The bonus counter is removed when there is no bonus, on lucky continue and in battle
			// mode. Otherwise it shows the amount later passed to BuyContinue, doubled for timer
			// fails: a bonus of 3 shows +6 on a timer stage and +3 on a turn stage.
			Destroy(_eventRoot);
		}
		else
		{
			if (ManagerBlock._failType == GameFailType.eTimer)
			{
				_eventCount.text = "+" + (_bonus * 2);
			}
			else
			{
				_eventCount.text = "+" + _bonus;
			}
		}

		if (!ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE))
		{
			// 럭키컨티뉴, 이벤트가 있어도 아이템 정보는 남는다.
			SetItemUI();
		}
	}

	/// <summary>
	/// True on about half of the calls, and only when the stage has been played more than 3 times,
	/// no continue has been used yet, and the goal is close. For score stages, the remaining
	/// collect count must be at most a tenth of collectScoreCount (200 allows at most 20); other
	/// stages allow at most 3 left. In battle mode _playCount stays 0, so the result is false.
	/// </summary>
	private bool IsSpecialContinue()
	{
		int _playCount = 0;

		if (!ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE))
		{
			if (0 < ManagerWorld._selectStageEventStage)
			{
				_playCount = PlayerPrefs.GetInt(EVENT_PLAY_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, 0);
			}
			else if (0 < ManagerWorld._selectBingoChapter)
			{
				_playCount = PlayerPrefs.GetInt(BINGO_PLAY_COUNT_CACHE_NAME + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, 0);
			}
			else
			{
				_playCount = PlayerPrefs.GetInt(PLAY_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0);
			}
		}

		// Range(0, 2) on integers returns 0 or 1, which gives the coin flip.
		if (_playCount > 3 && UnityEngine.Random.Range(0, 2) == 0)
		{
			if (ManagerBlock.IsSetClearType(GameClearType.SCORE))
			{
				if (ManagerBlock.instanse._data.collectScoreCount * 0.1 >= Global._leftCollectCount.Value)
				{
					if (_useContinueCount == 0)
					{
						return true;
					}
				}
			}
			else if (Global._leftCollectCount.Value <= 3)
			{
				if (_useContinueCount == 0)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Queues bonus items by the number of continues already used. At 0, items are added only if
	/// the special roll passes, and then one random item; at 1, a line bomb; at 2, a rainbow; at 3,
	/// a line bomb and a rainbow; from 4 on, all three.
	/// </summary>
	private void SetItemUI()
	{
		if (_useContinueCount == 0)
		{
			if (IsSpecialContinue())
			{
				BlockItem type = BlockItem.eBomb;
				// Range(0, 3) returns 0, 1 or 2 with equal chance; a 0 then flips again between
				// horizontal and vertical lines.
				int r = UnityEngine.Random.Range(0, 3);

				if (r == 0)
				{
					type = GetLineBombType();
				}
				else if (r == 1)
				{
					type = BlockItem.eBomb;
				}
				else if (r == 2)
				{
					type = BlockItem.eRainbow;
				}

				_listItem.Add(type);
			}
		}
		else if (_useContinueCount == 1)
		{
			_listItem.Add(GetLineBombType());
		}
		else if (_useContinueCount == 2)
		{
			_listItem.Add(BlockItem.eRainbow);
		}
		else if (_useContinueCount == 3)
		{
			_listItem.Add(GetLineBombType());
			_listItem.Add(BlockItem.eRainbow);
		}
		// 5번이상 하면 3개다준다.
		else if (_useContinueCount >= 4)
		{
			_listItem.Add(GetLineBombType());
			_listItem.Add(BlockItem.eBomb);
			_listItem.Add(BlockItem.eRainbow);
		}

		// Started even when nothing was queued; the coroutine then ends at once.
		StartCoroutine(CoSetItemUI());
	}

	/// <summary>
	/// Horizontal and vertical are equally likely.
	/// </summary>
	private BlockItem GetLineBombType()
	{
		int r = UnityEngine.Random.Range(0, 2);

		if (r == 0)
		{
			return BlockItem.eLineH;
		}
		else
		{
			return BlockItem.eLineV;    
		}
	}

	/// <summary>
	/// After a 1.2 second wait, reveals one item image per frame. Groups of more than one item use
	/// scale 0.7 with a flatter squash tween, and a single item uses 0.8. The group is then placed
	/// for its size and bounced for one second while the two effect images grow.
	/// </summary>
	IEnumerator CoSetItemUI()
	{
		if (_listItem.Count > 0)
		{
			yield return new WaitForSeconds(1.2f);

			for (int i = 0; i < _listItem.Count; i++)
			{
				_listItemImg[i].gameObject.SetActive(true);

				if (_listItem[i] == BlockItem.eLineV || _listItem[i] == BlockItem.eLineH)
				{
					_listItemImg[i].spriteName = "itemLine";
					_listItemImg[i].MakePixelPerfect();
					if (_listItem.Count > 1)
					{
						_listItemImg[i].transform.localScale = Vector3.one * 0.7f;
						_listItemImg[i].GetComponent<TweenScale>().to = new Vector3(0.6f, 0.7f, 1.0f);
						_listItemImg[i].GetComponent<TweenScale>().from = new Vector3(0.7f, 0.6f, 1.0f);
					}
					else
					{
						_listItemImg[i].transform.localScale = Vector3.one * 0.8f;
						_listItemImg[i].GetComponent<TweenScale>().to = new Vector3(0.8f, 0.7f, 1.0f);
						_listItemImg[i].GetComponent<TweenScale>().from = new Vector3(0.7f, 0.8f, 1.0f);
					}
				}
				else if (_listItem[i] == BlockItem.eBomb)
				{
					_listItemImg[i].spriteName = "itemBomb";
					_listItemImg[i].MakePixelPerfect();
					if (_listItem.Count > 1)
					{
						_listItemImg[i].transform.localScale = Vector3.one * 0.7f;
						_listItemImg[i].GetComponent<TweenScale>().to = new Vector3(0.6f, 0.7f, 1.0f);
						_listItemImg[i].GetComponent<TweenScale>().from = new Vector3(0.7f, 0.6f, 1.0f);
					}
					else
					{
						_listItemImg[i].transform.localScale = Vector3.one * 0.8f;
						_listItemImg[i].GetComponent<TweenScale>().to = new Vector3(0.8f, 0.7f, 1.0f);
						_listItemImg[i].GetComponent<TweenScale>().from = new Vector3(0.7f, 0.8f, 1.0f);
					}
				}
				else if (_listItem[i] == BlockItem.eRainbow)
				{
					_listItemImg[i].spriteName = "itemRainbow";
					_listItemImg[i].MakePixelPerfect();
					if (_listItem.Count > 1)
					{
						_listItemImg[i].transform.localScale = Vector3.one * 0.7f;
						_listItemImg[i].GetComponent<TweenScale>().to = new Vector3(0.6f, 0.7f, 1.0f);
						_listItemImg[i].GetComponent<TweenScale>().from = new Vector3(0.7f, 0.6f, 1.0f);
					}
					else
					{
						_listItemImg[i].transform.localScale = Vector3.one * 0.8f;
						_listItemImg[i].GetComponent<TweenScale>().to = new Vector3(0.8f, 0.7f, 1.0f);
						_listItemImg[i].GetComponent<TweenScale>().from = new Vector3(0.7f, 0.8f, 1.0f);
					}
				}

				yield return null;
			}

			if (_listItem.Count > 0)
			{
				Global.AudioPlay(Global._instanse._audioCreateLineBomb, AudioPriority.eSystem);
			}

			// Fixed layout offsets for one, two or three items, which covers every count SetItemUI
			// can produce.
			if (_listItem.Count == 1)
			{
				_objBonusItem.transform.localPosition = new Vector3(8.44f, 12.34f, 0.0f);
				_imgEffect01.transform.localPosition = new Vector3(113.0f, 43.0f, 0.0f);
				_imgEffect02.transform.localPosition = new Vector3(113.0f, 43.0f, 0.0f);
			}
			else if (_listItem.Count == 2)
			{
				_objBonusItem.transform.localPosition = new Vector3(-5.22f, 7.8f, 0.0f);
				_imgEffect01.transform.localPosition = new Vector3(135.0f, 44.5f, 0.0f);
				_imgEffect02.transform.localPosition = new Vector3(135.0f, 44.5f, 0.0f);
			}
			else if (_listItem.Count == 3)
			{
				_objBonusItem.transform.localPosition = new Vector3(-5.22f, 1.5f, 0.0f);
				_imgEffect01.transform.localPosition = new Vector3(130.7f, 60f, 0.0f);
				_imgEffect02.transform.localPosition = new Vector3(130.7f, 60f, 0.0f);
			}

			yield return new WaitForSeconds(0.1f);

			_objBonusItem.gameObject.SetActive(true);

			Vector3 startScale = Vector3.one * 0.6f;
			Vector3 targetScale = Vector3.one * 1.4f;
			
			// Zero scale keeps the effects invisible until the first loop frame sets them to 0.6.
			_imgEffect01.transform.localScale = Vector3.zero;
			_imgEffect02.transform.localScale = Vector3.zero;
			_imgEffect01.gameObject.SetActive(true);
			_imgEffect02.gameObject.SetActive(true);
			
			_imgPlus.gameObject.SetActive(true);

			Vector3 pos = _objBonusItem.transform.localPosition;
			float timer = 0.0f;

			while (true)
			{
				// The timer is clamped to 1, so the last frame lands exactly on the final position
				// and scale.
				timer += Global._deltaTime;

				if (timer >= 1.0f)
				{
					timer = 1.0f;
				}

				// Height is 30·|cos(4πt)|/e^(3t): 30 at t=0, 0 at t=0.125, about 14.2 at t=0.25,
				// 6.7 at t=0.5 and 1.5 at t=1. That gives four shrinking bounces, and the group
				// ends about 1.5 units above pos.
				_objBonusItem.transform.localPosition = pos + Vector3.up * 30f * Mathf.Abs(Mathf.Cos(4.0f * timer * Mathf.PI)) / Mathf.Exp(timer * 3f);

				// The effects grow linearly from 0.6 to 1.4 over the same second.
				_imgEffect01.transform.localScale = Vector3.Lerp(startScale, targetScale, timer);
				_imgEffect02.transform.localScale = Vector3.Lerp(startScale, targetScale, timer);

				if (timer >= 1.0f)
				{
					break;
				}

				yield return null;
			}

			yield return null;
		}

		yield return null;
	}
	
	/// <summary>
	/// When the spot sign is due, schedules the shop opening 1.5 seconds later. Invoke finds the
	/// method by its name string, so a rename must also change this string.
	/// </summary>
	void OnWindowOpen()
	{
		if (_showSpotDia)
		{
			_time = 2.0f;
			
			Invoke("OpenWindowSpotDiamondShop", 1.5f);
		}
	}
	
	void OpenWindowSpotDiamondShop()
	{
		StartCoroutine(CoOpenWindowSpotDiamondShop());
	}
	
	/// <summary>
	/// Waits until CoDataLoadSpotDiamond sets dataLoad, opens the shop unless one is already open,
	/// then clears _showSpotDia, which unblocks the buttons.
	/// </summary>
	IEnumerator CoOpenWindowSpotDiamondShop()
	{
		StartCoroutine(CoDataLoadSpotDiamond());
		
		while (!dataLoad)
		{
			yield return null;
		}
		
		if (WindowSpotDiamondShop._instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowSpotDiamondShop");
		}
		
		_showSpotDia = false;
		
		yield return null;
	}
	
	/// <summary>
	/// Any scene load destroys this window.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this);
	}
	
	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// The timestamp is updated before the later checks, so even a press ignored because the shop
	/// is pending restarts the 0.5 second guard.
	/// </summary>
	void BtnFail()
	{
		if (Time.time - _time < 0.5f)
			return;
			
		_time = Time.time;

		if (_showSpotDia)
		{
			return;
		}
		
		if (WindowSpotDiamondShop._instance != null)
		{
			return;
		}

		if (pushFail)
		{
			return;
		}

		pushFail = true;
		
		StartCoroutine(CoGameFail());
	}
	
	/// <summary>
	/// Picks the follow-up by mode. Crack stages with live cracks reveal them and only close.
	/// Battle sends the fail command and waits for the reply. Event stages open the stamp fail
	/// window, bingo opens the bingo fail window, and everything else opens the plain fail window.
	/// </summary>
	IEnumerator CoGameFail()
	{
        if (ManagerGame.instanse.spineBony != null)
        {
            ManagerGame.instanse.spineBony.state.SetAnimation(0, "fail_noitem", false);
            Global.AudioPlay(Global._instanse._audioStageFail, AudioPriority.eSystem);
        }

		int crackCount = ManagerBlock.instanse.CheckLiveCrackCount();

		if (ManagerBlock._clearType == GameClearType.CRACK && crackCount > 0)
		{			
			ManagerBlock.instanse.ShowAllCrack();
			
			yield return null;
			
			ManagerMenu.instance.DestroyWindow(this, false);
		}
		else if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
		{
			send_result = false;
            // 패배 서버.
            string Data = string.Empty;

			// 현재 서버는 월드_스테이지 번호 이렇게 보내서 변환용식.
            Data += "," + (((WindowBattleStage._selectTower + 1) * 1000) + WindowBattleStage._selectStageIndex);

			// 버터체리.
			Data += "," + Global.BattleFailCherry();
            // Data starts with a comma and carries the combined id (tower + 1) × 1000 + stage
            // index, so tower 2 and stage index 5 give 3005, followed by the cherry value. The
            // reply goes to CommandDelegate_RaceGameFail.
            ManagerCommand.instanse.AddCommend("battleGameFail.php", Data, CommandDelegate_RaceGameFail, 0.5f);
            // Only a success reply sets send_result, so the battle fail window opens only after
            // the reward data is stored.
            while (!send_result)
            {
                yield return null;
            }


            // 패배창 보임.
            yield return null;

            ManagerMenu.instance.DestroyWindow(this, false);

            if (WindowBattleFail._instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowBattleFail");
            }
		}
		else if (0 < ManagerWorld._selectStageEventStage && ManagerWorld._selectBingoChapter < 0)
		{
			yield return null;

			ManagerMenu.instance.DestroyWindow(this, false);
			
			Global.AudioPlay(Global._instanse._audioStageFail02, AudioPriority.eSystem);
			
			if (WindowStampFail.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowStampFail");
			}
		}
		else if (0 < ManagerWorld._selectBingoChapter)
		{
			yield return null;

			ManagerMenu.instance.DestroyWindow(this, false);

			if (WindowBingoFail.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowBingoFail", true);
			}
		}
		else
		{
			yield return null;

			ManagerMenu.instance.DestroyWindow(this, false);

			if (WindowFail.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowFail", true);
			}
		}
    }
	
	/// <summary>
	/// The 0.5 second guard and _used block repeat presses. With ManagerTool.instanse null, jewels
	/// are charged through a server command, or through the local cache when offline. Otherwise
	/// play resumes at once and the stored bonus counter is updated.
	/// </summary>
	void BtnUseItem()
	{
		if (Time.time - _time < 0.5f)
		{
			return;
		}
		
		if (_used)
		{
			return;
		}
			
		_time = Time.time;

		if (_showSpotDia)
		{
			return;
		}
		
		if (WindowSpotDiamondShop._instance != null)
		{
			return;
		}

		if (ManagerTool.instanse == null)
		{
			// Fail flags are cleared before the continue, so the next fail is judged afresh.
			ManagerGame.instanse.stageFailTimeBomb = false;
            ManagerGame.instanse.stageFailSlime = false;
            ManagerGame.instanse.isStageClear = false;

			// Battle mode takes bcon directly, which is the same value GetContinuePrice returns
			// there.
			int price = GetContinuePrice();
			
			if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
			{
				price = ManagerCdn.instanse._cdnData.bcon;
			}

			// Online players without enough jewels get a message whose yes button calls
			// BtnOpenDiamondshop on this object; offline, nothing happens.
			if (Global._jewel >= price)
			{
				_used = true;

				if (Global._online)
				{
					// x,y,z,
					// x 월드
					// y 스테이지
					// z 이벤트
					// k 컨티뉴 몇번째인지
					// m 빙고컨티뉴라면 1

					string Data = string.Empty;

					//bingo
					if (ManagerWorld._selectBingoChapter > 0)
					{
						// Bingo payload is ,chapter,stage,number,1, where number is 1 for lucky
						// continue and otherwise the next continue number. Chapter 2, stage 4 on
						// the second continue gives ,2,4,2,1.
						Data += "," + ManagerWorld._selectBingoChapter;
						Data += "," + ManagerWorld._selectBingoStage;
						if (luckyContinue)
						{
							Data += ",1";
						}
						else
						{
							Data += "," + (_useContinueCount + 1);
						}
						Data += ",1";

						ManagerCommand.instanse.AddCommend(COMMAND_GAME_CONTINUE, Data, CommandDelegate_Continue, 0.5f);
					}
					else
					{
						// Other modes send ,stage,sub,number. Sub is the event stage, else
						// _selectStageEx, else 0. Normal stages append ,0 and use the game
						// command; battle uses the battle command without it. Stage 7 with no sub
						// on the first continue sends ,7,0,1,0.
						Data += "," + ManagerWorld._selectStage;

						if (0 < ManagerWorld._selectStageEventStage)
						{
							Data += "," + ManagerWorld._selectStageEventStage;
						}
						else if (0 < ManagerWorld._selectStageEx)
						{
							Data += "," + ManagerWorld._selectStageEx;
						}
						else
						{
							Data += ",0";
						}

						if (luckyContinue)
						{
							Data += ",1";
						}
						else
						{
							Data += "," + (_useContinueCount + 1);
						}

						if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
						{
							ManagerCommand.instanse.AddCommend(COMMAND_BATTLE_CONTINUE, Data, CommandDelegate_Continue, 0.5f);
						}
						else
						{
							Data += ",0";

							ManagerCommand.instanse.AddCommend(COMMAND_GAME_CONTINUE, Data, CommandDelegate_Continue, 0.5f);
						}
					}	
				}
				else
				{
					// The offline path reports back through the same callback as the online one.
					ManagerCaching.instanse.Commend_gameContinue(CommandDelegate_Continue);
				}
			}
			else
			{
				if (Global._online == false)
				{
					return;
				}

				WindowMessage window = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
				window._textureName = "Gem";
				window._message = Global._instanse.GetString(EString.eMessageBox__EmptyJewel);
				window.receiveObj = gameObject;
				window.functionYes = "BtnOpenDiamondshop";
			}
		}
		else
		{
			// Tool path: raises the stored bonus counter by one while it is below 5, using the
			// same keys Start reads.
			if (_bonus < 5)
			{
				ManagerGame.instanse.useLuckyContinue = true;
				
				if (0 < ManagerWorld._selectStageEventStage)
				{
					PlayerPrefs.SetInt(CONTINUE_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, _bonus + 1);
				}
				else if (0 < ManagerWorld._selectBingoChapter)
				{
					PlayerPrefs.SetInt(BINGO_CONTINUE_COUNT_CACHE_NAME + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, _bonus + 1);
				}
				else
				{
					PlayerPrefs.SetInt(CONTINUE_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, _bonus + 1);
				}
			}

			Global.AudioPlay(Global._instanse._audioGameContinue, AudioPriority.eSystem);

			int cnt = 0;

			// No extra moves once lucky continue is in use and the bonus has reached 5 outside
			// event stages. Battle adds one and creates a unit. Timer fails get double the bonus,
			// and other fails get the bonus itself.
			if (ManagerGame.instanse.useLuckyContinue && _bonus >= 5 && ManagerWorld._selectStageEventStage <= 0)
			{
				cnt = 0;
			}
			else if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
			{
				cnt = 1;

				int value = 100;

				if (value < 10)
				{
					value = 10;
				}
				else if (value > 100)
				{
					value = 100;
				}

				ManagerBattle.instance.CreateUnit(value);
			}
			else if (ManagerBlock._failType == GameFailType.eTimer)
			{
				cnt = _bonus * 2;
			}
			else
			{
				cnt = _bonus;
			}

			ManagerBlock.instanse.AllSlimeRemove();
			ManagerGame.instanse.BuyContinue(cnt);
			// Deleting this key resets the play count that IsSpecialContinue reads for normal
			// stages.
			PlayerPrefs.DeleteKey(PLAY_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx);
			
			if (ManagerGame.instanse.spineBony != null)
			{
			    ManagerGame.instanse.spineBony.state.SetAnimation(0, "fail_item", false);
			}
			
			// Bombs are reset to the granted amount plus 5; a bonus of 3 on a timer stage gives
			// cnt 6 and bombs at 11.
			ManagerBlock.instanse.SetAllTimeBombCount(cnt + 5);
			ManagerBlock.instanse._selectBlock = null;
			
			// The state must be play before the window closes and the item event starts.
			ManagerGame.State = GameState.ePlay;
			ManagerMenu.instance.DestroyWindow(this, false);
			ManagerBlock.instanse.StartItemEvent();
			
			ManagerGame.instanse.isStageClear = false;
		}
	}

	/// <summary>
	/// Places each queued bonus item on the board, in the order SetItemUI added them.
	/// </summary>
	void CreateContinueItem()
	{
		if (_listItem != null)
		{
			for (int i = 0; i < _listItem.Count; ++i)
			{
				CreateSpecialItem(_listItem[i]);
			}
		}
	}

	/// <summary>
	/// Tries up to 100 random blocks and uses the first one that is a normal block, has no item and
	/// has no net plant behind it. If all tries miss, that item is not placed. A rainbow changes
	/// the block type, while other items are set as the block's item, and an effect is spawned at
	/// the block.
	/// </summary>
	void CreateSpecialItem(BlockItem in_item)
	{
		for (int i = 0; i < 100; ++i)
		{
			int r = UnityEngine.Random.Range(0, Block._listBlock.Count);
			Block block = Block._listBlock[r];

			if (!ManagerBlock.instanse.CheckNormalBlock(block.Type))
			{
				continue;
			}

			if (block.Item != BlockItem.eNONE)
			{
				continue;
			}

			if (ManagerBlock.GetBlockBack(block._indexX, block._indexY)._netPlants != null)
			{
				continue;
			}
			
			if (in_item == BlockItem.eRainbow)
			{
				block.Type = BlockType.blockRainbow;
			}
			else
			{
				block.Item = in_item;
			}
            
            EffectMakeItem makeItemEffect = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectMakeItem).GetComponent<EffectMakeItem>();
            makeItemEffect.transform.localPosition = block._transform.localPosition;
			break;
		}
	}

    
    /// <summary>
    /// Yes-callback of the empty-jewel message: opens the gem shop if it is not already open and
    /// hides the clover and cherry shop buttons.
    /// </summary>
    void BtnOpenDiamondshop()
    {
		if (WindowGemShop.instance == null)
		{
        	ManagerMenu.instance.OpenWindow("WindowGemShop", true);
		}
		
        ManagerMenu.instance._btnCloverShop.gameObject.SetActiveRecursively(false);
        ManagerMenu.instance._btnCherryShop.gameObject.SetActiveRecursively(false);
    }

	/// <summary>
	/// Handles the reply for both online and offline continues, acting only on result 1. It sets
	/// jewels from the reply, raises the stored bonus below 5, works out the extra amount, grants
	/// items, buys the continue, clears the fail counter, resumes play, raises _useContinueCount
	/// and sends logs. The window closes in the completion callback.
	/// </summary>
	void CommandDelegate_Continue(int in_result, string in_data, int in_caching)
	{
		if (in_result == 1)
		{
			Protocol_UseContinueItem data = JsonReader.Deserialize<Protocol_UseContinueItem>(in_data);
			Global._jewel = data.jewel;
			
			if (_bonus < 5)
			{
				// 럭키컨티뉴 최초 사용.
				if (0 >= ManagerWorld._selectStageEventStage)
				{
					// Only non-event stages mark lucky continue as used.
					ManagerGame.instanse.useLuckyContinue = true;
				}
				
				if (0 < ManagerWorld._selectStageEventStage)
				{
					PlayerPrefs.SetInt(CONTINUE_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, _bonus + 1);
				}
				else if (0 < ManagerWorld._selectBingoChapter)
				{
					PlayerPrefs.SetInt(BINGO_CONTINUE_COUNT_CACHE_NAME + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, _bonus + 1);
				}
				else
				{
					PlayerPrefs.SetInt(CONTINUE_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, _bonus + 1);
				}
			}

			Global.AudioPlay(Global._instanse._audioGameContinue, AudioPriority.eSystem);
			int cnt = 0;

			// Once lucky continue is in use and the bonus has reached 5, no extra amount is given,
			// and items are placed only for a lucky continue.
			if (ManagerGame.instanse.useLuckyContinue && _bonus >= 5)
			{
				cnt = 0;

				if (luckyContinue)
				{
					CreateContinueItem();
				}
			}
			// 배틀모드이면 1 밖에 못씀.
			else if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
			{
				cnt = 1;

				// The unit value is clamped to the range 10 to 100: 150 becomes 100 and 4 becomes
				// 10.
				int value = ManagerCdn.instanse._cdnData.arv;

				if (value < 10)
				{
					value = 10;
				}
				else if (value > 100)
				{
					value = 100;
				}

				ManagerBattle.instance.CreateUnit(value);
			}
			else
			{
				if (ManagerBlock._failType == GameFailType.eTimer)
				{
					cnt = _bonus * 2;
				}
				else
				{
					cnt = _bonus;
				}

				CreateContinueItem();
			}

			ManagerGame.instanse.BuyContinue(cnt);

			// Clears the fail counter for the mode that was just continued.
			if (ManagerWorld._selectBingoChapter > 0)
			{
				PlayerPrefs.DeleteKey(BINGO_FAIL_COUNT_CACHE_NAME + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage);
			}
			else
			{
				PlayerPrefs.DeleteKey(FAIL_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx);
			}
			
			if (ManagerGame.instanse.spineBony != null)
			{
				ManagerGame.instanse.spineBony.state.SetAnimation(0, "fail_item", false);
			}
			
			ManagerBlock.instanse.AllSlimeRemove();
			// Same bomb rule as the tool path: granted amount plus 5.
			ManagerBlock.instanse.SetAllTimeBombCount(cnt + 5);

			ManagerGame.State = GameState.ePlay;
			ManagerBlock.instanse.subState = SubState.eNone;
			ManagerGame.instanse.stageFailTimeBomb = false;
            ManagerGame.instanse.isStageClear = false;
            ManagerBlock.instanse._selectBlock = null;

			// Raised only after success, so the next price tier and item tier advance. After five
			// continues it is 5, which GetContinuePrice clamps to tier 4.
			_useContinueCount++;

			#region GROWTHY
			// User info and an item log labelled by mode are sent first; the money log below
			// depends on the reply.
			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(data, true);

			//growthy log
			
			if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "AdventureContinue", -1, 1, 0, 0);
			}
			else if (luckyContinue)
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "LuckyContinue", -1, 1, 0, 0);
			}
			else
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "Continue", -1, 1, 0, 0);
			}

			//is it need to send money use log?
			if (data.IsDifferenceJewel())
			{
				if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
				{
					MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, data.GetPJewelDifference(), data.GetFrJewelDifference(), data.pjewel, data.frjewel,
						"U101", "Continue", String.Empty, OnCompleteMoneyGrowthyDataComplete);
				}
				else
				{
					MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, data.GetPJewelDifference(), data.GetFrJewelDifference(), data.pjewel, data.frjewel,
						"U004", "Continue", String.Empty, OnCompleteMoneyGrowthyDataComplete);
				}
			}
			else
			{
				OnCompleteMoneyGrowthyDataComplete();
			}
			#endregion
		}
	}

	/// <summary>
	/// Closes this window and starts the item event, in the same order as the tool path.
	/// </summary>
	void OnCompleteMoneyGrowthyDataComplete()
	{
		ManagerMenu.instance.DestroyWindow(this, false);
		ManagerBlock.instanse.StartItemEvent();
	}

	/// <summary>
	/// Sets the scene the loading prefab will load and spawns it; the window itself is not
	/// destroyed here but by OnLevelWasLoaded.
	/// </summary>
	void BtnClose()
	{
		if (Time.time - _time < 0.5f)
			return;

		_time = Time.time;
        
        Loading._loadScreenName = "Menu";
		Instantiate(Global._instanse._spineLoading);
	}

	void Update()
	{
		if (ManagerTool.instanse == null)
		{			
			// 50% 강조
			if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
			{
				if (_textureSaleSign != null && ManagerCdn.instanse._cdnData.bcon < Global._instanse.battleContinueDiamondPrice)
				{
					// scale runs from 0 to 0.12; x grows by up to 0.072 while y shrinks by up to
					// 0.12, so the peak is (1.072, 0.88). The pulse repeats about every 1.05
					// seconds.
					float scale = Mathf.Abs(Mathf.Sin(Time.time * 3.0f)) * 0.12f;
					_textureSaleSign.cachedTransform.localScale = new Vector3(1.0f + scale * 0.6f, 1.0f - scale, 1.0f);
				}
			}
			else
			{
				if (_textureSaleSign != null && ManagerCdn.instanse._cdnData.con < Global._instanse.normalContinuePrice[0])
				{
					float scale = Mathf.Abs(Mathf.Sin(Time.time * 3.0f)) * 0.12f;
					_textureSaleSign.cachedTransform.localScale = new Vector3(1.0f + scale * 0.6f, 1.0f - scale, 1.0f);
				}
			}
		}
	}
	#endregion
	
	#region PRIVATE_FUNCTION
	/// <summary>
	/// Stores the reply for the battle fail window and records the cherries gained as the new coin
	/// minus the current cherries (130 with 100 held gives 30). It then updates the cherries and
	/// releases CoGameFail.
	/// </summary>
	void CommandDelegate_RaceGameFail(int in_result, string in_data, int in_caching)
	{
		// 성공.
        if (in_result == 1)
        {
            Protocol_RaceGameFail pActionData = JsonReader.Deserialize<Protocol_RaceGameFail>(in_data);
			WindowBattleFail._failData = pActionData;
			WindowBattleFail.getCherryCount = WindowBattleFail._failData.coin - Global._cherry;
			Global._cherry = WindowBattleFail._failData.coin;
            send_result = true;
        }
	}
	
	/// <summary>
	/// The tier is _useContinueCount clamped to 4, and 0 on lucky continue. A normal price is
	/// normalContinuePrice[tier] minus the discount normalContinuePrice[0] − con, with a floor of
	/// 0. With a base price of 10, con 5 and a tier-2 price of 30, the result is 25.
	/// normalContinuePrice needs at least five entries. Battle always uses bcon.
	/// </summary>
	private int GetContinuePrice()
	{
		int sale200Per = 0;
		int price = 0;
		int count = _useContinueCount;

		if (4 < count)
		{
			count = 4;
		}

		if (ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE))
		{
			sale200Per = 0;
		}
		else
		{
			sale200Per = Global._instanse.normalContinuePrice[0] - ManagerCdn.instanse._cdnData.con;
		}

		// 럭키컨티뉴 사용시 첫 번째 가격이다.
		if (luckyContinue || ManagerGame.instanse.luckyContinue)
		{
			count = 0;
		}


		if (sale200Per == 0)
		{
			if (ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE))
			{
				price = ManagerCdn.instanse._cdnData.bcon;
			}
			else
			{
				price = Global._instanse.normalContinuePrice[count];
			}
		}
		else
		{
			if (ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE))
			{
				price = ManagerCdn.instanse._cdnData.bcon;
			}
			else
			{
				price = Global._instanse.normalContinuePrice[count] - sale200Per;
			}
		}
		
		if (price < 0)
		{
			price = 0;
		}

		return price;
	}
	
	IEnumerator CoDataLoadSpotDiamond()
	{
		dataLoad = false;
		
		string path = Global.cdnAddress + "etcImage/";
		
		// The title image name takes a language suffix: _jp for Japanese and _En otherwise.
		string imgPath = path + "gem156";
        string titlePath = Global.cdnAddress + "etcImage/gem100text";
		
		if (Global.systemLanguage == CurrLang.eJapan)
        {
            titlePath += "_jp";
        }
        else
        {
            titlePath += "_En";
        }
		
		while (true)
		{
			// Forwarding each Current makes this coroutine wait on the loader. The final Current
			// is taken as the loaded result.
			IEnumerator imgLoader = PhotoHelp.WWW_LoadImage(imgPath, false);
			while (imgLoader.MoveNext())
			{
				yield return imgLoader.Current;
			}
				
			if (imgLoader.Current != null)
			{
				itemSpotDiamondImg = imgLoader.Current;
			}
			
			IEnumerator titleLoader = PhotoHelp.WWW_LoadImage(titlePath, false);
			while (titleLoader.MoveNext())
			{
				yield return titleLoader.Current;
			}
				
			if (titleLoader.Current != null)
			{
				itemSpotDiamondText = titleLoader.Current;
			}
			
			// Non-texture results fail this check, so both images are loaded again on the next
			// frame until both succeed.
			if (itemSpotDiamondImg as Texture != null && itemSpotDiamondText as Texture != null)
			{
				break;
			}
			
			yield return null;
		}
		
		// The flag is cleared before the request, so an earlier true cannot end the wait at once.
		MonoSingleton<ManagerData>.Instance.getPurchaseInfoData = false;
		
		MonoSingleton<ManagerData>.Instance.GetPurchaseInfoData();
		
		while (MonoSingleton<ManagerData>.Instance.getPurchaseInfoData == false)
		{
			yield return null;
		}
		
		// Releases CoOpenWindowSpotDiamondShop.
		dataLoad = true;
		
		yield return null;
	}
	#endregion
}

/*
 * Sets up one entry in the battle stage list from the stage definition, clear record and state
 * fields that the caller assigns before Start runs. Start picks sprites, alpha and visibility for
 * the two reward icons, the clear check, the panel, the start button and the title label. Flags
 * can start coroutines that play a bounce-in for the check marks. Update makes the start button
 * bob during play. BtnReady records the selection in WindowBattleStage statics, closes that window
 * and opens WindowReadyRace.
 */
using UnityEngine;
using System.Collections;

public class ItemBattleStage : MonoBehaviour
{
	public GameObject _objReady;
	public UISprite _imgClearCheck;
	public GameObject _objItem01;
	public GameObject _objItem02;
	public UISprite _imgItem01;
	public UISprite _imgItem02;
	public UISprite _imgItem01Check;
	public UISprite _imgItem02State;
	public UILabel _textStage;
	public UILabel _textGameStart;
	public UISprite _imgGameStartRock;
	public UISprite _imgGameStart;
	public UISprite _imgPanel;
	public PokoButton _btnGameStart;
	[System.NonSerialized]
	public Protocol_BattleCdn_ _stageData;
	[System.NonSerialized]
	public Protocol_BattleStage_ _clearData;
	[System.NonSerialized]
	public int _towerIndex;
	[System.NonSerialized]
	public int _stageIndex;
	[System.NonSerialized]
	public int _totalStageIndex;
	public BattleStageState _towerState = BattleStageState.eFail;
	public BattleStageState _state = BattleStageState.eFail;
	public bool _clear;
	public int _maxStageIndex;
	public bool _isBossStage;
	public int _openCount;
	[System.NonSerialized]
	public bool _playCheckClear;
	[System.NonSerialized]
	public bool _playCheckClearStar;
	[System.NonSerialized]
	public bool _playCheckItem1;
	[System.NonSerialized]
	public bool _playCheckItem2;
	float	clickTimer;
	
	void Awake()
	{
	}
	
	void Start(){
		// Sprite names come from the reward values, so ret1 of 3 gives "Vegetable3".
		_imgItem01.spriteName = "Vegetable" + _stageData.ret1.ToString();
		_imgItem01.MakePixelPerfect();
		
		_imgItem02.spriteName = "gift" + _stageData.ret2.ToString();
		_imgItem02.MakePixelPerfect();
		
		// Item 1 is hidden if either value is zero, faded if the stage was never cleared (ccnt 0),
		// and otherwise animated when flagged on a non-boss stage.
		if(_stageData.ret1 == 0 || _stageData.rec1 == 0)
		{
			_objItem01.SetActive(false);
		}
		else if(_clearData.ccnt == 0)
		{
			_imgItem01.alpha = 0.4f;
		}
		else if(!_isBossStage && _playCheckItem1)
		{
			// This coroutine always animates _imgItem02State, even when it is started for item 1.
			StartCoroutine(CoClearEvent_playCheckItem());
		}

		// Item 2 needs at least two clears; with ccnt of 0 or 1 it is only faded.
		if (_stageData.ret2 == 0 || _stageData.rec2 == 0)
		{
			_objItem02.SetActive(false);
		}
		else if(_clearData.ccnt <= 1)
		{
			_imgItem02.alpha = 0.4f;
		}
		else if (_playCheckItem2) 
		{
			// The label is hidden first so that the coroutine can reveal it with its bounce.
			_imgItem02State.gameObject.SetActive(false);
			StartCoroutine(CoClearEvent_playCheckItem());
		}
		else
		{
			_imgItem02State.gameObject.SetActive(true);
		}
		
		// First-round clear: "stagecheck 1" is shown right away or animated in, and the panel
		// switches to the cleared frame.
		if(_state == BattleStageState.eFirstRound)
		{
			// 星クリア
			if (_playCheckClear) 
			{
				StartCoroutine(CoClearEvent_playCheckClear());
			}
			else
			{
				_imgClearCheck.gameObject.SetActive(true);
				_imgClearCheck.spriteName = "stagecheck 1";
				_imgClearCheck.MakePixelPerfect();
			}
			_imgPanel.spriteName = "frame_stagelist_clear";
			_imgPanel.MakePixelPerfect();
			_textStage.color = Color.white;
			// With more than one clear the label reads "get" at y -24; otherwise it reads "bonus"
			// at y 28.
			if (_clearData.ccnt > 1) {
				if (Global.systemLanguage == CurrLang.eJapan) {
					_imgItem02State.spriteName = "battletext_get_ja";
				} else {
					_imgItem02State.spriteName = "battletext_get_en";
				}
				_imgItem02State.MakePixelPerfect();
				_imgItem02State.cachedTransform.localPosition = new Vector3(0, -24 , 0);
			} else {
				if (Global.systemLanguage == CurrLang.eJapan) {
					_imgItem02State.spriteName = "battletext_bonus_ja";
				} else {
					_imgItem02State.spriteName = "battletext_bonus_en";
				}
				_imgItem02State.MakePixelPerfect();
				_imgItem02State.cachedTransform.localPosition = new Vector3(0, 28 , 0);
			}
			
			// && binds tighter than ||, so the button unlocks on any normal stage, or on a boss
			// stage with _openCount above zero.
			if(!_isBossStage || _isBossStage && _openCount > 0)
			{
				_textGameStart.enabled = true;
				_imgGameStartRock.enabled = false;
	
				// With any other tower state the start image keeps its default sprite.
				if(_towerState == BattleStageState.ePlay)
				{
					_imgGameStart.spriteName = "BT_middle5";
					_imgGameStart.MakePixelPerfect();
				}
				else if(_towerState == BattleStageState.eFirstRound || _towerState == BattleStageState.eSecondRound)
				{
					_imgGameStart.spriteName = "BT_redglow";
					_imgGameStart.MakePixelPerfect();
					_imgGameStart.width = 134;
					_imgGameStart.height = 93;
				}
			}
		}
		else if(_state == BattleStageState.eSecondRound)
		{
			// Second round: the first-round check is shown, then the coroutine swaps it to
			// "stagecheck" with a bounce.
			if (_playCheckClearStar) {
				_imgClearCheck.gameObject.SetActive(true);
				_imgClearCheck.spriteName = "stagecheck 1";
				_imgClearCheck.MakePixelPerfect();
				StartCoroutine(CoClearEvent_playCheckClear(true));
			} else {
				_imgClearCheck.gameObject.SetActive(true);
				_imgClearCheck.spriteName = "stagecheck";
				_imgClearCheck.MakePixelPerfect();
			}
			_imgPanel.spriteName = "frame_stagelist_clear";
			_imgPanel.MakePixelPerfect();
			_textStage.color = Color.white;
			if (_clearData.ccnt > 1) {
				if (Global.systemLanguage == CurrLang.eJapan) {
					_imgItem02State.spriteName = "battletext_get_ja";
				} else {
					_imgItem02State.spriteName = "battletext_get_en";
				}
				_imgItem02State.MakePixelPerfect();
				_imgItem02State.cachedTransform.localPosition = new Vector3(0, -24 , 0);
			} else {
				if (Global.systemLanguage == CurrLang.eJapan) {
					_imgItem02State.spriteName = "battletext_bonus_ja";
				} else {
					_imgItem02State.spriteName = "battletext_bonus_en";
				}
				_imgItem02State.MakePixelPerfect();
				_imgItem02State.cachedTransform.localPosition = new Vector3(0, 28 , 0);
			}
			if(!_isBossStage || _isBossStage && _openCount > 0)
			{
				_textGameStart.enabled = true;
				_imgGameStartRock.enabled = false;
	
				_imgGameStart.spriteName = "BT_redglow";
				_imgGameStart.MakePixelPerfect();
				_imgGameStart.width = 134;
				_imgGameStart.height = 93;
			}

		}
		else if(_state == BattleStageState.ePlay)
		{
			_textGameStart.enabled = true;
			_imgGameStartRock.enabled = false;
	
			_imgGameStart.spriteName = "BT_middle5";
			_imgGameStart.MakePixelPerfect();
			_textStage.color = Color.white;
			_imgPanel.spriteName = "frame_stagelist_clear";
			_imgPanel.MakePixelPerfect();
		}

		// A failed stage, or a boss stage not yet opened, loses its collider, so the start button
		// cannot be pressed.
		if(_state == BattleStageState.eFail || _isBossStage && _openCount == 0)
		{
			_btnGameStart.GetComponent<BoxCollider>().enabled = false;
		}

		// Boss stages never show item 2. Item 1 shows either the boss-clear image or a flower
		// placeholder.
		if(_isBossStage)
		{
			_objItem02.gameObject.SetActive(false);

			if (_clearData.ccnt2 > 0) {
				_objItem01.gameObject.SetActive(true);

				if (Global.systemLanguage == CurrLang.eJapan) {
					_imgItem01.spriteName = "bossstageclear_ja";
				} else {
					_imgItem01.spriteName = "bossstageclear_en";
				}
				_imgItem01.MakePixelPerfect();
				_imgItem01.cachedTransform.localPosition = new Vector3(56,0,0);

			} else{
				// 花の位置補正
				_objItem01.transform.localPosition += Vector3.right*38;
				if (_state == BattleStageState.eFirstRound) {
					_imgItem01.spriteName = "battlemap_flower";
					_imgItem01.MakePixelPerfect();
					_imgItem01.alpha = 0.3f;
				} else {
					_imgItem01.spriteName = "battlemap_flower1";
					_imgItem01.MakePixelPerfect();
				}
			}

			// ぼうけん ボス
			if (Global.systemLanguage == CurrLang.eJapan) {
				_textStage.text = "ぼうけん ボス";
			} else {
				_textStage.text = "FINAL BOSS";
			}
		} else {
			// ぼうけん 1-1
			if (Global.systemLanguage == CurrLang.eJapan) {
				// The tower index is shown one-based and the stage index as stored, so tower 0,
				// stage 3 reads "1-3".
				_textStage.text = "ぼうけん " + (_towerIndex+1) + "-" + (_stageIndex);
			} else {
				_textStage.text = "Area " + (_towerIndex+1) + "-" + (_stageIndex);
			}
		}
	}

	void Update()
	{
		if(_state == BattleStageState.ePlay)
		{
			// The offset is -2 + |sin(10t)|·4, so it bobs between -2 and 2 with a period of about
			// 0.31 s.
			_btnGameStart._rootTransform.localPosition = Vector3.up*(-2.0f + Mathf.Abs(Mathf.Sin(Time.time*10.0f))*4.0f);
		}
	}

	IEnumerator CoClearEvent_playCheckItem()
	{
		// The clear-check animation waits 0.3 s, so this slightly longer delay lets the item label
		// follow it.
		yield return new WaitForSeconds(0.4f);
		// アイテムチェック
		float timer = 0;
		UISprite check = _imgItem02State;
		check.gameObject.SetActive(true);

		AudioClip audioItemCheck = Global.GetAudioBattle(36);
		if(audioItemCheck != null)
		{
			Global.AudioPlay(audioItemCheck, AudioPriority.eSystem);
		}
		Vector3 pos = check.cachedTransform.localPosition;
		while(true)
		{
			timer +=  Global._deltaTime;
			if(timer >= 1)
			{
				timer = 1;
			}
			// Width grows from 0 to full in the first 0.2 s (timer*5 clamped).
			check.cachedTransform.localScale = new Vector3(Mathf.Clamp01(timer*5),1,1);
			// The bounce is 20·|cos(4πt)|/e^(3t): offset 20 at t 0, 0 at t 0.125, about 9.4 at t
			// 0.25 and about 1.0 at t 1, where it stays.
			check.cachedTransform.localPosition = pos + Vector3.up*20*Mathf.Abs(Mathf.Cos(4*timer*Mathf.PI)) / Mathf.Exp(timer*3);
			if(timer == 1)
			{
				break;
			}
			yield return null;
		}
		
		yield return null;
	}

	IEnumerator CoClearEvent_playCheckClear(bool in_star = false)
	{
		yield return new WaitForSeconds(0.3f);
		//チェックアニメーション
		float timer = 0;
		_imgClearCheck.gameObject.SetActive(true);
		// in_star picks the second-round sprite, and the default picks the first-round one.
		if (in_star) {
			_imgClearCheck.spriteName = "stagecheck";
		} else {
			_imgClearCheck.spriteName = "stagecheck 1";
		}
		_imgClearCheck.MakePixelPerfect();

		AudioClip audioItemCheck = Global.GetAudioBattle(37);
		if(audioItemCheck != null)
		{
			Global.AudioPlay(audioItemCheck, AudioPriority.eSystem);
		}
		Vector3 pos = _imgClearCheck.cachedTransform.localPosition;
		while(true)
		{
			timer +=  Global._deltaTime;
			if(timer >= 1)
			{
				timer = 1;
			}
			_imgClearCheck.cachedTransform.localScale = new Vector3(Mathf.Clamp01(timer*5),1,1);
			// This uses the same bounce and width grow as the item label, with audio index 37
			// instead of 36.
			_imgClearCheck.cachedTransform.localPosition = pos + Vector3.up*20*Mathf.Abs(Mathf.Cos(4*timer*Mathf.PI)) / Mathf.Exp(timer*3);
			
			if(timer == 1)
			{
				break;
			}
			yield return null;
		}
	}
	
	void BtnReady()
	{
		// Clicks within 0.5 s of the previous one are ignored.
		if(Time.time - clickTimer < 0.5f)
		{
			return;
		}
		clickTimer = Time.time;
		
		// Nothing happens while a WindowReadyRace instance already exists.
		if(WindowReadyRace.instance == null)
		{
			WindowBattleStage._selectTower = _towerIndex;
			// The stage data index is stored as _totalStageIndex plus one.
			WindowBattleStage._selectStageCdnIndex = _totalStageIndex + 1;
			WindowBattleStage._selectStageIndex = _stageIndex;
			// Both bingo selections are reset to -1 when a battle stage is chosen.
			ManagerWorld._selectBingoChapter = -1;
			ManagerWorld._selectBingoStage = -1;
			WindowBattleStage._instance.Close();
			// The last-stage flag is true only when this entry's stage index equals
			// _maxStageIndex.
			if(_maxStageIndex == _stageIndex)
			{
				WindowBattleStage._isLastStage = true;
			}
			else
			{
				WindowBattleStage._isLastStage = false;
			}
			WindowBase._liveWindowBattleStage = true;
			// The clear record and stage definition are stored in statics before the ready window
			// is opened.
			WindowBattleStage._selectStageClearData = _clearData;
			WindowBattleStage._selectStageData = _stageData;
			ManagerMenu.instance.OpenWindow("WindowReadyRace", true, false, null);
		}
		else
		{
			return;
		}
	}
}

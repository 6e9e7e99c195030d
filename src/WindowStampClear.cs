/*
 * Shows the stage-clear window for event stamp stages and fills it from the static
 * Protocol_GameClear `_data` and static flower counts, which must be set before Start runs. Start
 * locks input, starts the clear animation on the game's Spine character, and copies the returned
 * currency totals into Global. It logs any currency changes, builds the collect-score or treasure
 * reward icons, and then unlocks input after 0.6 seconds. It finishes by showing a class-up popup
 * if the flower count crossed a class boundary. Update animates the light and star effects, and
 * `_time` also gates both exit buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

/// <summary>
/// ステージクリアウィンドウ
/// </summary>
public class WindowStampClear : WindowBase
{
	public static WindowStampClear instance = null;
	
	public UILabel _textTitle;
	public UILabel _textBtnExit;
	
	/// <summary>
	/// ボタン押下ウェイト用時間
	/// </summary>
	private float	_time;
	
	public UITexture	_textureClear;
	public UITexture	_textureClearEffect;
	public UILabel	_textGetCherryCount;
	public UILabel	_textScore;
	
	public List<GameObject>	_treasureGetList = new List<GameObject>();
	
	public UITexture _texutreClearStarEffect;
	private float _scaleSpeed = 5.0f;
	/// <summary>
	/// Amplitude of the star pulse in Update: a scale of 1 ± 0.02 on x, and the mirrored 2 − scale
	/// on y.
	/// </summary>
	private float _scale = 0.02f;
	
	public UILabel	_textTitleScore;
	public UILabel	_textTitleReward;
	
	public GameObject _treasureLabel;
	public GameObject _collectScoreObj;
	
	/// <summary>
	/// クリア時の蝶の数
	/// </summary>
	public static int beforeFlower;
	public static int afterFlower;
	
	public static Protocol_GameClear _data;

	void Awake()
	{
        base.Awake();
        instance = this;
    }

	IEnumerator Start()
	{
		UICamera.LockInput();
		base.Start();
		_textBtnExit.text = Global._instanse.GetString(EString.Btn_Next);
		ManagerGame.instanse.spineBony.state.SetAnimation(0, "Clear_1_star", false);
		// SpineEndEvent destroys the Spine object once this clear animation ends.
		ManagerGame.instanse.spineBony.state.End += SpineEndEvent;

		// The stage number is shown relative to 5000; for example, _selectStage 5003 with event
		// stage 2 gives "… 3-2".
		_textTitle.text = Global._instanse.GetString(EString.StageFail_Title) + " " + (ManagerWorld._selectStage - 5000) + "-" + ManagerWorld._selectStageEventStage;

		_textGetCherryCount.text = Global._cherryCount.Value.ToString();
		_textScore.text = Global._score.Value.ToString();
		
		_textTitleScore.text = Global._instanse.GetString(EString.StageClear_Score);
		_textTitleReward.text = Global._instanse.GetString(EString.StageClear_Reward);
		
		// Server totals overwrite the local values before the difference checks, which read only
		// `_data`.
		Global._jewel = _data.jewel;
		Global._cherry = _data.coin;
		Global._clover = _data.aClover;
		
		// The user-info growth data is sent once if any of the three currencies changed, and each
		// changed currency then gets its own money log below.
		if(_data.IsDifferenceJewel() || _data.IsDifferenceCoin()  || _data.IsDifferenceClover()){
			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(_data, true);
		}
		
		// 1: Consume Logmethod
		if (_data.IsDifferenceJewel()) {
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(
				BuyMoneyType.Diamond,
				_data.GetPJewelDifference(),
				_data.GetFrJewelDifference(),
				_data.pjewel,
				_data.frjewel,
				"G007", "Event", string.Empty, null
			);
		}
		if (_data.IsDifferenceCoin()) {
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(
				BuyMoneyType.Cherry,
				_data.GetPCoinDifference(),
				_data.GetFrCoinDifference(),
				_data.pcoin,
				_data.frcoin,
				"G007", "Event", string.Empty, null
			);
		}
		if (_data.IsDifferenceClover()) {
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(
				BuyMoneyType.Clover,
				_data.GetCloverDifference(),
				0,
				_data.aClover,
				0,
				"G007", "Event", string.Empty, null
			);
		}
		
		// Hidden by default; it is shown only for an event stage whose stamp event is
		// COLLECT_SCORE, is the main event, and has the collect score earned.
		_collectScoreObj.SetActiveRecursively(false);
		
		if(MonoSingleton<ManagerData>.Instance != null){
			if(ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.COLLECT_SCORE && MonoSingleton<ManagerData>.Instance.IsMainEvent() && ManagerGameUI.instanse.getCollectScore) {
				_collectScoreObj.SetActiveRecursively(true);
			
				UITexture _collectScoreTexture = _collectScoreObj.GetComponent<UITexture>();
				
				string stagenumber = (WindowStamp._stampIndex + 1).ToString();
				
				// The texture path is built from the 1-based stamp index; for example, _stampIndex
				// 0 loads "Event/Event1/1_CollectScore".
				_collectScoreTexture.mainTexture = Resources.Load<Texture>("Event/Event" + stagenumber + "/" + stagenumber + "_CollectScore");
				
				_collectScoreTexture.MakePixelPerfect();
				_collectScoreObj.transform.localScale = Vector3.one * 1.2f;

				NGUITools.AddChild(_collectScoreObj.gameObject, ManagerGameUI.instanse._effectCollectScore);
			}
		}
		
		if(MonoSingleton<ManagerData>.Instance != null){
			if(ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.TREASUREBOX && MonoSingleton<ManagerData>.Instance.IsMainEvent()) {
				
				// Pairs each expected-reward entry for the current stamp with each treasure item
				// index collected in the stage, and builds one icon per match.
				for(int i = 0; i < MonoSingleton<ManagerData>.Instance.eventStageExpInfos.Count; i++){
					for(int j = 0; j < ManagerBlock.instanse.treasureItemGetList.Count; j++){
						if(MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].ind == WindowStamp._stampIndex + 1
							&& MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemIndex == ManagerBlock.instanse.treasureItemGetList[j]){
						
							string _spriteName = string.Empty;
							
							if(MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemType == 1){
								_spriteName = "diamond";
							}else if(MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemType == 2){
								_spriteName = "clover";
							}else if(MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemType == 3){
								_spriteName = "cherry";
							}else if(MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemType == 4){
								// Types 1–3 use fixed currency sprites, type 4 uses a sprite named
								// by stamp and item index, and any other type leaves the sprite
								// name empty.
								_spriteName = "treasure" + (WindowStamp._stampIndex + 1) + "_" + ManagerBlock.instanse.treasureItemGetList[j];
							}
							
							GameObject _objLabel = new GameObject();
							_objLabel.gameObject.layer = LayerMask.NameToLayer("MENU");
							_objLabel.transform.parent = _treasureLabel.transform;
							// Icons are laid out leftward by position in the collected list; for
							// example, j = 2 gives x = −120.
							_objLabel.transform.localPosition = new Vector3(-j * 60.0f, 0.0f, 0.0f);
							_objLabel.transform.localScale = Vector3.one;
							_treasureGetList.Add(_objLabel);
							
							UISprite GetItem = NGUITools.AddChild(_objLabel, ManagerBlock.instanse._objTreasureLabel).GetComponent<UISprite>();
							GetItem.spriteName = _spriteName;
							GetItem.depth = 14;
							GetItem.MakePixelPerfect();
							GetItem.transform.localScale = Vector3.one * 0.9f;
							
							// Only currency rewards (types below 4) get a count label; treasure
							// items show the sprite alone.
							if(MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemType < 4){
							
								UILabel _BonusLabel = NGUITools.AddChild(_objLabel, ManagerBlock.instanse._objBackCollectText.gameObject).GetComponent<UILabel>();
								_BonusLabel.text = MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemCount.ToString();
								_BonusLabel.depth = 15;
								_BonusLabel.pivot = UIWidget.Pivot.Right;
								_BonusLabel.transform.localPosition = new Vector3(25.0f, -17.0f, 0.0f);
								_BonusLabel.MakePixelPerfect();
							
							}
						}
					}
				}
			}
		}

		// Input stays locked during this delay, so no button works until the window has settled.
		yield return new WaitForSeconds(0.6f);
		UICamera.UnlockInput();

		// クラスアップ
		int nowClass = Global.GetClassByStar(beforeFlower);
		int afterClass = Global.GetClassByStar(afterFlower);
		MonoSingleton<ManagerData>.Instance._myProfile._flower = afterFlower;
		if (afterClass > nowClass) {
			GameObject prefab = Resources.Load("Prefab/ClassUp") as GameObject;
			// The popup is parented beside this window, and the coroutine waits until ClassUp
			// clears its instance.
			ClassUp obj = NGUITools.AddChild(transform.parent.gameObject, prefab).GetComponent<ClassUp>();
			obj.transform.localPosition = Vector3.back * 10.0f;
			while (ClassUp.instance != null) {
				yield return null;
			}
		}
	}

	/// <summary>
	/// Matches all three clear animation names, even though Start only plays the one-star version.
	/// </summary>
	public void SpineEndEvent(Spine.AnimationState state, int trackIndex)
	{
		string animationName = state.GetCurrent(trackIndex).animation.name;
		if(animationName == "Clear_1_star" || animationName == "Clear_2_star" || animationName == "Clear_3_star"){
			Object.Destroy(ManagerGame.instanse.spineBony.gameObject);
			ManagerGame.instanse.spineBony = null;
		}
	}
	
	void Update()
	{
		_time += Global._deltaTime;
		// The sprite flips every 1/7 second; for example, _time 0.1 gives 0 (clearlight1) and
		// _time 0.2 gives 1 (clearlight2).
		if((int)(_time*7)%2 == 0) {
			_textureClearEffect.mainTexture = Resources.Load("UI/clearlight1") as Texture;
		} else {
			_textureClearEffect.mainTexture = Resources.Load("UI/clearlight2") as Texture;
		}
		
		// Uses Time.time, not `_time`, so the pulse is unaffected by button resets; x and y scale
		// in opposite directions with a period of about 1.26 seconds.
		float scale = 1.0f + Mathf.Sin(Time.time * _scaleSpeed) * _scale;
		_texutreClearStarEffect.transform.localScale = new Vector3(scale, 2.0f - scale, 1);
	}
	
	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true, null);
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void BtnExit()
	{
		// Ignores presses within 0.5 seconds of the last accepted one, so one tap cannot start the
		// loading screen twice.
		if(_time < 0.5f) {
			return;
		}
		_time = 0;
		
		Loading._loadScreenName = "Menu";
		Object.Instantiate(Global._instanse._spineLoading);
	}
	
	void BtnClose()
	{
		if(_time < 0.5f) {
			return;
		}
		_time = 0;
		
		Loading._loadScreenName = "Menu";
		Object.Instantiate(Global._instanse._spineLoading);
	}
}

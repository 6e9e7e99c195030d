/*
 * Shows the stage-clear result window and runs its whole sequence in the Start coroutine. It fills
 * in localized labels and sets the flower animation for the earned stars, then locks input. It
 * applies the clear result already held in _data through CommandDelegate_GameClear, then plays the
 * character clear animation and the star sounds. After input unlocks, it may count up a cherry
 * bonus, show a class-up effect, and open event messages, waiting for each to close before going
 * on. The static fields read by Start and CommandDelegate_GameClear must be set before the window
 * starts. BtnNext and BtnClose pass progress flags to User and load the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class WindowClear : WindowBase
{
	public UILabel _textTitle;
	public UILabel _textScore;
	public UILabel _textCherry;
	public GameObject _rewardClover;
	public PokoButton _btnRetry;
	public PokoButton _btnNext;
	public TweenNoise _tweenNoise;
	public UISprite _collect;
	public UITexture _textureClass;
	public UILabel _textStarCount;
	public UISlider _gaugeClass;

	public SkeletonAnimation spineFlower;
	public UILabel _textBtnRestart;
	public UILabel _textBtnNext;
	public UILabel _textReward;
	public UILabel _textScoreMessage;

	/// <summary>
	/// Mission progress copied into playStage by CommandDelegate_GameClear; being static, these can
	/// be set before this window exists.
	/// </summary>
	public static int _missionProg1 = 0;
	public static int _missionProg2 = 0;
	/// <summary>
	/// When above zero, CommandDelegate_GameClear sets chapter mission entry _openChapter - 1 to
	/// eLock, appends a new chapter entry and saves the chapter cache.
	/// </summary>
	public static int _openChapter = 0;
	public static int _haveExStage = 0;

	/// <summary>
	/// Stage record that receives the new star count and mission progress; its _star before the
	/// update is the baseline for starCountUp.
	/// </summary>
	public static StageInfo playStage;
	/// <summary>
	/// Server clear result: CommandDelegate_GameClear takes the clover, coin, jewel and flower
	/// totals from it, and its isClearThemeEvent decides the theme event message.
	/// </summary>
	public static Protocol_GameClear _data;

	/// <summary>
	/// Set only when the stored star count of playStage rose; BtnClose and BtnNext hand it to
	/// User._starCountUp when the stage is not beyond the profile's stage position.
	/// </summary>
	private bool starCountUp = false;
	public static WindowClear instance = null;
	
	public GameObject _objScoreBonus;
	public UISprite _imgScoreBonus;

    public GameObject _objSignCherryEvent;
    public UILabel _textCherryEvent;

    /// <summary>
    /// Set to 1 when the cherry bonus count-up starts, then lowered every frame in Update.
    /// </summary>
    float eventAniTimer = 0f;

	float clickScale = 0f;

	void Awake()
	{
		base.Awake();
		instance = this;
	}

	void OnWindowOpen()
	{
		// Places the flower Spine five render-queue slots after the panel's starting queue so it
		// draws above the panel widgets.
		spineFlower.renderQueue = _panel.startingRenderQueue + 5;
	}
	
	IEnumerator Start()
	{
		base.Start();

		// The bonus icon is kept only when a score plus item was used; if both flags are set, the
		// first test wins and "itemscoreplus" is shown.
		if(!ManagerBlock.instanse._useScorePlusItem &&
		   !ManagerBlock.instanse._useUpgradeScorePlusItem)
		{
			if(_objScoreBonus != null)
			{
				Destroy(_objScoreBonus.gameObject);
			}
		}
		else
		{
			if(ManagerBlock.instanse._useScorePlusItem) _imgScoreBonus.spriteName = "itemscoreplus";
			else if(ManagerBlock.instanse._useUpgradeScorePlusItem) _imgScoreBonus.spriteName = "itemscoreplus20";
			_imgScoreBonus.MakePixelPerfect();
		}
		
		_textTitle.text = Global._instanse.GetString( EString.StageClear_Title);
		_textBtnRestart.text = Global._instanse.GetString( EString.Btn_Restart);
		_textBtnNext.text = Global._instanse.GetString( EString.Btn_Next);
		_textReward.text = Global._instanse.GetString( EString.StageClear_Reward);
		_textScoreMessage.text = Global._instanse.GetString( EString.StageClear_Score);

		// Letter spacing depends on the language, with Japanese text packed tighter.
		if(Global.systemLanguage == CurrLang.eJapan)
		{
			_textTitle.spacingX = -3;
			_textTitle.spacingX = -3;
			_textReward.spacingX = -3;
			_textScoreMessage.spacingX = 0;
		}
		else
		{
			_textBtnRestart.spacingX = 2;
			_textTitle.spacingX = 3;
			_textReward.spacingX = 3;
			_textScoreMessage.spacingX = 3;
		}

		// The clover reward stays hidden until CommandDelegate_GameClear finds the server clover
		// total above the local one.
		_rewardClover.SetActiveRecursively( false);
		
		// Star counts 1 to 5 each pick an intro animation played once, followed by a looping one
		// queued after it; for example, 3 stars plays "005" and then loops "006". Any other count
		// leaves the flower animation unset.
		int startCount = Global._star.Value;

		// 스파인 소나무
		if(startCount == 1)
		{
			spineFlower.state.SetAnimation( 0, "001", false);
			spineFlower.state.AddAnimation( 0, "002", true, 0);
		}
		else if(startCount == 2)
		{
			spineFlower.state.SetAnimation( 0, "003", false);
			spineFlower.state.AddAnimation( 0, "004", true, 0);
		}
		else if(startCount == 3)
		{
			spineFlower.state.SetAnimation( 0, "005", false);
			spineFlower.state.AddAnimation( 0, "006", true, 0);
		}
		else if(startCount == 4)
		{
			spineFlower.state.SetAnimation( 0, "007", false);
			spineFlower.state.AddAnimation( 0, "008", true, 0);
		}
		else if(startCount == 5)
		{
			spineFlower.state.SetAnimation( 0, "009", false);
			spineFlower.state.AddAnimation( 0, "010", true, 0);
		}

		_collect.gameObject.SetActiveRecursively( false);
		
		// 스파인은 멈춰놓는다.
		spineFlower.state.TimeScale = 0;

		// Input stays locked through the result update, the star sounds and the collect icon,
		// until the UnlockInput call after the 0.6 second wait.
		UICamera.LockInput();
		
		// 클래스 셋팅
		int nowClass = 1;
		int afterClass = 1;
		
		if(MonoSingleton<ManagerData>.Instance != null)
		{
			nowClass = Global.GetClassByStar( MonoSingleton<ManagerData>.Instance._myProfile._flower);
			_textStarCount.text = MonoSingleton<ManagerData>.Instance._myProfile._flower.ToString() + "/" + Global.GetStarInClass( nowClass);
			_gaugeClass.value = Global.GetClassGauge();
			
			// The class number is padded to three digits, so class 7 loads "World/Class/class007".
			_textureClass.mainTexture = Resources.Load( "World/Class/class" + string.Format( "{0:D3}", nowClass)) as Texture;
			_textureClass.MakePixelPerfect();

			// 획득 소나무에 따른 클래스
			if(startCount > WindowReady._sStar)
			{
				if( startCount == 3 ||
				   (startCount == 4 && WindowReady._sStar == 3))
				{
					afterClass = Global.GetClassByStar( MonoSingleton<ManagerData>.Instance._myProfile._flower + 1);
				}
				else if(startCount == 4)
				{
					afterClass = Global.GetClassByStar( MonoSingleton<ManagerData>.Instance._myProfile._flower + 2);
				}
			}

			// 스테이지 0 : [준비] 버튼 없음
			if( WindowReady._sStar == 0 || !Global._online)
			{
				Destroy( _btnRetry.gameObject);
				// With Retry removed, Next is moved to x = 0 to center it.
				Vector3 pp = _btnNext.transform.localPosition;
				pp.x = 0;
				_btnNext.transform.localPosition = pp;

				MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData( _data, true);
			}
		}

		// point count refresh
		_textCherry.text = Global._cherryCount.Value.ToString();
		_textScore.text = Global._score.Value.ToString();
		
		// Waits one frame before the result is applied.
		yield return null;



		// 커밍순 스테이지는 서버입력 하지 않는다.
		ChapterMission mission = null;			
		// A null ManagerTool.instanse means normal play; otherwise no result is applied and
		// mission stays null, which is why the collect-icon block repeats this same check.
		if(ManagerTool.instanse == null)
		{
			mission = MonoSingleton<ManagerData>.Instance._chapterMissionData[ ManagerWorld._selectChapter];

			float timer = 0f;

			// 스테이지 진행 저장
			CommandDelegate_GameClear();
			
			// timer stays 0, so this waits max(1 - 0, 0.1) = 1 second.
			yield return new WaitForSeconds( Mathf.Max( 1.0f - timer, 0.1f));
		}

		// 스타 셋팅
		if(startCount == 1)
		{
			ManagerGame.instanse.spineBony.state.SetAnimation( 0, "Clear_1_star", false);
		}
		else if(startCount == 2)
		{
			ManagerGame.instanse.spineBony.state.SetAnimation( 0, "Clear_2_star", false);
		}
		else if(startCount >= 3)
		{
			ManagerGame.instanse.spineBony.state.SetAnimation( 0, "Clear_3_star", false);
		}

		// The flower resumes here, together with the character's clear animation.
		spineFlower.state.TimeScale = 1;

		// SpineEndEvent removes the character once its clear animation ends.
		ManagerGame.instanse.spineBony.state.End += new Spine.AnimationState.StartEndDelegate(SpineEndEvent);

		// star sound
		int sountS = Global._star.Value;
		if(sountS > 3) sountS = 3;

		for(int i = 0; i < sountS; ++i)
		{
			yield return new WaitForSeconds( 0.3f);
			Global.AudioPlay( Global._instanse._audioResultStar[i], AudioPriority.eSystem);

			if( i == 0)
			{
				yield return new WaitForSeconds( 0.2f);
			}
			else if( i == 1 && sountS == 3)
			{
				yield return new WaitForSeconds( 0.5f);
			}
			
			if(i == 2)
			{
				// 별 3개 획득 보상
				Global.AudioPlay( Global._instanse._audioResultStar[3], AudioPriority.eSystem);
			}
		}
		
		// 듀크/gem셋팅
		if(ManagerTool.instanse == null)
		{
			// The icon appears when the chapter mission collects the item type the ready window
			// recorded. The sprite without the "E" suffix is used when playStage._missionProg1,
			// just copied from _missionProg1, is above zero. Only the duck branch plays a sound,
			// and only when ducks were popped.
			if( mission._missionType == ChapterMissionType.eCollectionDuck && WindowReady._haveDuck == true)
			{
				_collect.gameObject.SetActiveRecursively( true);
				
				if( playStage._missionProg1 > 0) _collect.spriteName = "ready_missionduck";
				else _collect.spriteName = "ready_missionduckE";
				_collect.MakePixelPerfect();

				if( Global._duckPangCount.Value > 0)
				{
					// pang duck sound
					Global.AudioPlay( Global._instanse._audioDuck, AudioPriority.eSystem);
				}
			}
			else if( mission._missionType == ChapterMissionType.eCollectionCandy && WindowReady._haveCandy == true)
			{
				_collect.gameObject.SetActiveRecursively( true);

				if( playStage._missionProg1 > 0) _collect.spriteName = "ready_missioncandy";
				else _collect.spriteName = "ready_missioncandyE";
				_collect.MakePixelPerfect();
			}
			else if( mission._missionType == ChapterMissionType.eCollectionStoneStar && WindowReady._haveStoneStar == true)
			{
				_collect.gameObject.SetActiveRecursively( true);

				if( playStage._missionProg1 > 0) _collect.spriteName = "ready_missionrock";
				else _collect.spriteName = "ready_missionrockE";
				_collect.MakePixelPerfect();
			}
			else if( mission._missionType == ChapterMissionType.eCollecttionCrossLineBomb && WindowReady._haveCrossLineBomb == true)
			{
				_collect.gameObject.SetActiveRecursively( true);

				if( playStage._missionProg1 > 0) _collect.spriteName = "ready_missionlinecross";
				else _collect.spriteName = "ready_missionlinecrossE";
				_collect.MakePixelPerfect();
			}
			else if( mission._missionType == ChapterMissionType.eCollectionSwitchDoubleBomb && WindowReady._haveSwitchDoublebomb == true)
			{
				_collect.gameObject.SetActiveRecursively( true);

				if( playStage._missionProg1 > 0) _collect.spriteName = "ready_missiondouble";
				else _collect.spriteName = "ready_missiondoubleE";
				_collect.MakePixelPerfect();
			}
		}

		yield return new WaitForSeconds( 0.6f);
		UICamera.UnlockInput();

        // The bonus needs cbe above 1, cherries earned, a non-event stage and online play. The
        // label counts from the earned cherries up to cherries × cbe over half a second of
        // Global._deltaTime, since timer rises by twice the delta each frame. For example, 10
        // cherries with cbe 2 counts up to 20 and shows "200%".
        if (ManagerCdn.instanse._cdnData.cbe > 1 && Global._cherryCount.Value > 0 && ManagerWorld._selectStageEventStage <= 0 && Global._online)
        {
            int tempCherry = Global._cherryCount.Value * ManagerCdn.instanse._cdnData.cbe;
            int tempCherryOld = Global._cherryCount.Value;

			_objSignCherryEvent.gameObject.SetActive(true);
			_textCherryEvent.text = (ManagerCdn.instanse._cdnData.cbe * 100).ToString() + "%";

            Global.AudioPlay(Global._instanse._audioCallClearStage, AudioPriority.eSystem);
            yield return new WaitForSeconds(0.3f);

			eventAniTimer = 1f;            

			float timer = 0f;
            while(true)
            {
                timer += Global._deltaTime * 2;

                if (timer >= 1f)
                {
                    timer = 1f;

                }

				// Lerp is truncated to int; timer is clamped at 1, so the last frame writes the
				// exact product and leaves the loop.
				int count = (int)(Mathf.Lerp((float)tempCherryOld, (float)tempCherry, timer));
				_textCherry.text = count.ToString();

                if (timer >= 1f)
                {
                    _textCherry.text = tempCherry.ToString();
                    break;
                }

                yield return null;
		    }

		}

		//클래스
		if(MonoSingleton<ManagerData>.Instance != null)
		{
			// afterClass now comes from the server flower total; when it is higher, the ClassUp
			// prefab is added under the parent and the coroutine waits until ClassUp.instance is
			// null.
			afterClass = Global.GetClassByStar( MonoSingleton<ManagerData>.Instance._myProfile._flower);
			
			if(afterClass > nowClass)
			{
				GameObject resource = Resources.Load( "Prefab/ClassUp") as GameObject;
				ClassUp obj = NGUITools.AddChild( this.gameObject.transform.parent.gameObject, resource).GetComponent<ClassUp>();
				// Moves the effect 10 units along negative z.
				obj.transform.localPosition = Vector3.back * 10;
				
				while(ClassUp.instance != null)
				{
					yield return null;
				}
			}
			
			// Star count, gauge and class texture now reflect the class after the clear.
			_textStarCount.text = MonoSingleton<ManagerData>.Instance._myProfile._flower.ToString() + "/" + Global.GetStarInClass( afterClass);
			_gaugeClass.value = Global.GetClassGauge();
			
			_textureClass.mainTexture = Resources.Load( "World/Class/class" + string.Format( "{0:D3}", afterClass)) as Texture;
			_textureClass.MakePixelPerfect();
		}
		
		// 5 star up flower event
		if( Global._starUpFlowerMode == true && Global._star.Value == 5)
		{
			if( MonoSingleton<ManagerData>.Instance.IsUpFlowerEventOn() == true)
			{
				if(ManagerGame.instanse.beforeStageData != null)
				{
					if(ManagerGame.instanse.beforeStageData._star < 5)
					{
						WindowMessage message = ManagerMenu.instance.OpenWindow( typeof( WindowMessage).Name) .GetComponent<WindowMessage>();
						message._message = Global._instanse.GetString( EString.UpFlowerEvent_Clear);
						message._textureName = "message_pokoflower";
					}
				}
				else
				{
					WindowMessage message = ManagerMenu.instance.OpenWindow( typeof( WindowMessage).Name) .GetComponent<WindowMessage>();
					message._message = Global._instanse.GetString( EString.UpFlowerEvent_Clear);
					message._textureName = "message_pokoflower";
				}

				while(WindowMessage.instance != null)
				{
					yield return null;
				}
			}
		}
		
		// The theme event message needs online play, Android, the server flag in _data and the
		// event on; the coroutine waits for it to close.
		if( Global._online == true && _data.isClearThemeEvent >= 1 && Application.platform == RuntimePlatform.Android &&
			MonoSingleton<ManagerData>.Instance.IsThemeEventOn() == true)
		{
			WindowMessage message = ManagerMenu.instance.OpenWindow( typeof( WindowMessage).Name) .GetComponent<WindowMessage>();			
			message._message = Global._instanse.GetString( EString.eMessageBox_ClearThemeEventStage);
			
			while(WindowMessage.instance != null)
			{
				yield return null;
			}
		}

		// The flag result is checked only while the maximum flag count is not complete; the pocket
		// reward is requested for the selected stage.
		if( MonoSingleton<ManagerData>.Instance.IsFlagEvent() && !MonoSingleton<FlagEventManager>.Instance.IsCompleteMaxFlagCount())
		{
			FlagEventResult();
		}

		if(MonoSingleton<ManagerData>.Instance.IsPocketEvent() && MonoSingleton<PocketEventManager>.Instance.IsPocketEventStage(ManagerWorld._selectStage))
		{
			MonoSingleton<PocketEventManager>.Instance.RewardResultRequest(ManagerWorld._selectStage);
		}
	}

	/// <summary>
	/// Shows the flag clear message and requests flag data only when GetFlagCondition returns 1 for
	/// this star count and stage.
	/// </summary>
	void FlagEventResult()
	{
		if( MonoSingleton<ManagerData>.Instance.IsFlagEvent() && MonoSingleton<FlagEventManager>.Instance.GetFlagCondition( Global._star.Value, ManagerWorld._selectStage) == 1)
		{
			MonoSingleton<FlagEventManager>.Instance.ShowMessageBox( EString.FLAG_EVENT_STAGE_CLEAR_MESSAGE, true);
			MonoSingleton<FlagEventManager>.Instance.OnRequestFlagEventData( true);
		}
	}
	
	/// <summary>
	/// Runs for every animation end on the character but destroys it only after one of the three
	/// clear animations, then nulls the manager's reference.
	/// </summary>
	public void SpineEndEvent( Spine.AnimationState state, int trackIndex)
	{
		string animationName = state.GetCurrent(trackIndex).animation.name;
		if( animationName == "Clear_1_star" ||
		   animationName == "Clear_2_star" ||
		   animationName == "Clear_3_star")
		{
			GameObject.Destroy(ManagerGame.instanse.spineBony.gameObject);
			ManagerGame.instanse.spineBony = null;
		}
	}

	/// <summary>
	/// Applies the clear result from _data and is called directly from Start. It updates
	/// currencies, flowers and the stage's stars, and records before and after values in User. It
	/// then opens any new chapter, refreshes rank and cache flags, sends logs and saves caches.
	/// </summary>
	void CommandDelegate_GameClear()
	{
		Protocol_GameClear pe = _data;

		// Compared before Global._clover is overwritten on the next line.
		if( pe.clover > Global._clover)
		{
			_rewardClover.SetActiveRecursively( true);
		}
		
		Global._clover = pe.clover;
		Global._cherry = pe.coin;
		// Jewels are taken from the result only when online.
		if(Global._online) Global._jewel = pe.jewel;
		
		MonoSingleton<ManagerData>.Instance._myProfile._flower = pe.flow;
		
		// 별 카운트
		int beforeStarCount = playStage._star;
		User._starCountUpStarBefore = playStage._star;
		
		// 기존 별이 저장한 별보다 크면 갱신
		if(ManagerWorld._selectStageEx == -1)
		{
			// For normal stages (ex index -1) the stored count rises only when already above zero,
			// so a stored 0 stays 0; the ex branch raises it from 0 too. Stored 2 with 3 earned
			// becomes 3 and sets starCountUp.
			if( playStage._star < Global._star.Value && playStage._star > 0) playStage._star = Global._star.Value;
		}
		else
		{
			if( playStage._star < Global._star.Value) playStage._star = Global._star.Value;

		}

		if(beforeStarCount < playStage._star)
		{
			starCountUp = true;
		}
		
		playStage._missionProg1 = _missionProg1;
		playStage._missionProg2 = _missionProg2;
		
		User._starCountUpStarAfter = playStage._star;
		User._starCountUpStarStageIndex = ManagerWorld._selectStage;
		User._starCountUpStarStageIndexEx = ManagerWorld._selectStageEx;
		
		// 챕터 개방
		if(_openChapter > 0)
		{
			// The chapter's mission entry sits at index _openChapter - 1; the appended entry
			// starts with zero state and progress.
			MonoSingleton<ManagerData>.Instance._chapterMissionData[ _openChapter - 1]._state = ChapterState.eLock;
			Protocol_ChapterList_ chapter = new Protocol_ChapterList_();
			chapter.state = 0;
			chapter.chapterno = _openChapter;
			chapter.mstate = 0;
			chapter.mprog = 0;
			
			MonoSingleton<ManagerData>.Instance._protoUser.chapter.Add( chapter);
		}
		
		ChapterMission.RefleshStageProg();
		
		// 랭킹 등급 갱신		
		if(Global._online)
		{
			// 친구 보다 높아지면 새로 받아온다.
			int grade = MonoSingleton<ManagerData>.Instance._myProfile._tempStarGrade;
			List<UserProfile> profileFriends = MonoSingleton<ManagerData>.Instance._friendsProfile;
			
			// 갱신 대상이 있는지 판단
			int count = 0;
			// Counts friends sharing my current _tempStarGrade; when any exist, grades are
			// refreshed and User._starRankUp is set if a friend's grade is now greater than mine.
			for(int i = 0; i < profileFriends.Count; ++i)
			{
				if( profileFriends[i]._tempStarGrade == MonoSingleton<ManagerData>.Instance._myProfile._tempStarGrade) count++;
			}
			
			if(count > 0)
			{
				// ranking refresh
				WindowRank.RefleshTempStarGrade();
				
				if(count > 0)
				{
					for(int i = 0; i < profileFriends.Count; ++i)
					{
						if( profileFriends[i]._tempStarGrade > MonoSingleton<ManagerData>.Instance._myProfile._tempStarGrade)
						{
							User._starRankUp = true;
							break;
						}
					}
				}
			}
		}
		
		// caching refresh
		if(Global._online)
		{
			// A stage beyond the profile's stage position is new progress and is marked as both
			// having info and first cleared. Otherwise, a hidden stage is marked first-cleared
			// when its stored server entry has zero stars.
			if(ManagerWorld._selectStage > MonoSingleton<ManagerData>.Instance._myProfile._stagePos)
			{
				// have stage info
				ManagerCaching.instanse.SetStateInfoHave();

				// first clear
				ManagerCaching.instanse.SetStateInfoFirst();
			}
			else
			{
				// 히든 스테이지인 경우	
				if(ManagerWorld._selectStageEx >= 0)
				{
					foreach(Protocol_Stage_ stage in MonoSingleton<ManagerData>.Instance._protoStage.data)
					{
						if(stage.stageno == playStage._index && stage.stageex == playStage._indexEx)
						{
							if(stage.star == 0)
							{
								// first clear
								ManagerCaching.instanse.SetStateInfoFirstEx();
								break;
							}
						}
					}
				}

				// have stage info
				ManagerCaching.instanse.SetStateInfoHave();
			}
		}
		
		// growthy
		if( pe.IsDifferenceClover() || pe.IsDifferenceCoin() || pe.IsDifferenceJewel())
		{
			if( pe.IsDifferenceCoin())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData( BuyMoneyType.Cherry, pe.GetPCoinDifference(), pe.GetFrCoinDifference(), pe.pcoin, pe.frcoin, "G007", "Normal");
			}
			if( pe.IsDifferenceClover())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData( BuyMoneyType.Clover, pe.GetCloverDifference(), 0, pe.aClover, 0, "G007", "Normal");
			}
			if( pe.IsDifferenceJewel())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData( BuyMoneyType.Diamond, pe.GetPJewelDifference(), pe.GetFrJewelDifference(), pe.pjewel, pe.frjewel, "G007", "Normal");
			}
			
			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData( pe, true);
		}

		// The end log type depends on whether a tutorial was played.
		if(ManagerGame.instanse.GetPlayTutorial())
			MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eTutorialEnd);
		else
            MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eNormal);
		
		// User and stage caches are saved on every call.
		ManagerCaching.instanse.Save( TypeCaching.eUser);
		ManagerCaching.instanse.Save( TypeCaching.eStage);
		if(_openChapter > 0) ManagerCaching.instanse.Save( TypeCaching.eChapter);
	}
	
	void OnDestroy()
	{	
		instance = null;
	}

    void Update()
    {

        // While cbe is above 1 and online, the sign wobbles: the x scale is 1 plus a sine at 5
        // rad/s times 0.02, and the y scale is 2 minus that, so x 1.02 gives y 0.98.
        if (ManagerCdn.instanse._cdnData.cbe > 1 && Global._online)
        {
        	float val = 1f + Mathf.Sin(Time.time * 5f) * 0.02f;

            eventAniTimer -= Global._deltaTimeNoScale * 1.4f;
			_objSignCherryEvent.transform.localScale = new Vector3(val, 2f - val, 1f);
         }
    }

	/// <summary>
	/// Any scene load removes this window through the menu manager.
	/// </summary>
	void OnLevelWasLoaded( int level)
	{
		ManagerMenu.instance.DestroyWindow( this);
	}
	
	/// <summary>
	/// Opens the class info window only if none is open.
	/// </summary>
	void BtnClass()
	{
		if(WindowClassInfo._instance == null)
		{
			ManagerMenu.instance.OpenWindow( typeof( WindowClassInfo).Name);
		}
	}
	
	void BtnRetry()
	{
		// reopen ready window
		if(WindowReady.instance == null) ManagerMenu.instance.OpenWindow( typeof( WindowReady).Name, true);
	}
	
	/// <summary>
	/// On non-event stages, new progress sets User._clearStage with the ready window auto-open off;
	/// a replayed stage passes starCountUp instead. Then the loading spine loads "Menu".
	/// </summary>
	void BtnClose()
	{
		// ex stage는 진행하지 않는다.
		if(ManagerWorld._selectStageEventStage <= 0)
		{
			if(ManagerWorld._selectStage > MonoSingleton<ManagerData>.Instance._myProfile._stagePos)
			{
				User._clearStage = true;
				User._autoOpenReadyWindow = false;
			}
			else
			{
				User._starCountUp = starCountUp;
			}
		}
		
		Loading._loadScreenName = "Menu";
		Instantiate( Global._instanse._spineLoading);
	}
	
	/// <summary>
	/// Same as BtnClose but turns the ready window auto-open on, and does nothing while a Loading
	/// instance exists, so no second loading screen is made.
	/// </summary>
	void BtnNext()
	{
		// wait for loading
		if(Loading.instance == null)
		{
			// ex stage는 진행하지 않는다.
			if(ManagerWorld._selectStageEventStage <= 0)
			{
			    if( ManagerWorld._selectStage > MonoSingleton<ManagerData>.Instance._myProfile._stagePos)
			    {
			        User._clearStage = true;
			        User._autoOpenReadyWindow = true;
			    }
			    else
			    {
			        User._starCountUp = starCountUp;
			    }
			}
			
			Loading._loadScreenName = "Menu";
			Instantiate( Global._instanse._spineLoading);
		}
	}
}

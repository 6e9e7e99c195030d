/*
 * Moves the player's marker across the world map and plays the reactions to what just happened.
 * Start waits for ManagerData to finish loading, places the marker and loads the profile photo. It
 * then reports any finished chapter missions to the server and plays one follow-up chosen from
 * static flags: stage or chapter clear, star gain, event stage, battle stage or bingo. Those
 * static flags are set before Start runs, and OnDestroy resets most of them. UICamera input is
 * locked during animations and unlocked whenever a window needs the player. The review prompt is
 * driven by message-window callbacks that name methods of this object.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Awake stores the newest instance in the static field, and OnDestroy clears it, so it is null
/// between scenes.
/// </summary>
public class User : MonoBehaviour
{
	public static User instance;

	/// <summary>
	/// When true as Start runs, the marker advances: _stagePos goes up by one, Global._star is
	/// stored for the cleared stage, and the marker animates to the next stage or chapter. Awake
	/// also uses it to derive _clearChapter.
	/// </summary>
	[System.NonSerialized]
	public static bool _clearStage;

	/// <summary>
	/// Derived in Awake from _clearStage. When true, Start runs the chapter-clear path, which ends
	/// Start early.
	/// </summary>
	[System.NonSerialized]
	public static bool _clearChapter;

	[System.NonSerialized]
	public static bool _starRankUp;

	[System.NonSerialized]
	public static bool clearBingo;

	[System.NonSerialized]
	public static bool openBingo;

	/// <summary>
	/// With _starCountUpStarStageIndex and _starCountUpStarStageIndexEx, this selects the
	/// plant-growth animation branch in Start. It is only reached when _clearStage is false.
	/// </summary>
	[System.NonSerialized]
	public static bool _starCountUp;

	[System.NonSerialized]
	public static int _starCountUpStarBefore;

	public static int _starCountUpStarAfter;

	/// <summary>
	/// Set in the chapter-clear path and read in the ordinary stage-clear path. There, a true value
	/// makes Start open the stage's ready window and reset the flag.
	/// </summary>
	[System.NonSerialized]
	public static bool _autoOpenReadyWindow;

	[System.NonSerialized]
	public static bool _autoOpenBattleStageWindow;

	/// <summary>
	/// The ex, bonus and diamond flags each show one notice window in Start, in that order. Each
	/// waits for its window to close.
	/// </summary>
	[System.NonSerialized]
	public static bool _exStageOpen;

	[System.NonSerialized]
	public static bool _bonusStageOpen;

	[System.NonSerialized]
	public static bool _diamondStageOpen;

	[System.NonSerialized]
	public static bool _diamondStageRoadOpen;

	/// <summary>
	/// Null until Start has seen ManagerData._dataSuccess. CoOpenChapter and the stage-clear steps
	/// read it, so they need Start to have passed that point.
	/// </summary>
	[System.NonSerialized]
	public UserProfile _data;

	[System.NonSerialized]
	public bool _myPoint;

	[System.NonSerialized]
	public Transform _transform;

	public UISprite _spriteFrame;

	/// <summary>
	/// Receives the texture named by the profile's GetDeco in RefleshToy.
	/// </summary>
	public UITexture _spriteClass;

	/// <summary>
	/// Shows the downloaded profile photo once CoPhotoLoad succeeds.
	/// </summary>
	public UITexture _texturePhoto;

	/// <summary>
	/// Owned by this object and destroyed with DestroyImmediate in OnDestroy.
	/// </summary>
	private Texture _photoTexture;

	[System.NonSerialized]
	public Vector3 _targetPosS;

	[System.NonSerialized]
	public Vector3 _targetPosE;

	private Texture _photoData;

	public Transform _root;

	[System.NonSerialized]
	public float _delayPhoto = 2.1f;

	/// <summary>
	/// Default -1. In the star branch, an Ex value of -1 means a regular stage. Any other value
	/// means an ex stage matched on both indices.
	/// </summary>
	public static int _starCountUpStarStageIndex = -1;

	public static int _starCountUpStarStageIndexEx = -1;

	/// <summary>
	/// Static and only ever set to false, so the guest-login notice is opened at most once while
	/// the app keeps running.
	/// </summary>
	private static bool showMessageBox_GuestLogin = true;

	[System.NonSerialized]
	public int _index;

	/// <summary>
	/// Taken from this GameObject in Awake. Every marker move reuses this one tween, and Update
	/// reads its tweenFactor for the hopping motion.
	/// </summary>
	private TweenPosition _tPos;

	/// <summary>
	/// _missionCommand and _missionCommandFailed are cleared before each mission request and set by
	/// CommandDelegate_MissionClear. Start waits until one of them turns true.
	/// </summary>
	private bool _missionCommand;

	private bool _missionCommandFailed;

	public static bool _playStart;

	/// <summary>
	/// reviewEventEnd ends Start's wait on the review prompt. reviewStart makes CoReview run at
	/// most once per instance. reviewEnd is set when the app resumes after the store page opened.
	/// </summary>
	private bool reviewEventEnd;

	private bool reviewStart;

	private bool reviewEnd;

	private void Awake()
	{
		_transform = base.transform;
		instance = this;
		// The _stagePos read here is still the value from before the clear, because Start
		// increments it later. The chapter counts as cleared if the next chapter is an end chapter
		// and _stagePos equals its _chapterBeforeStageIndex - 1. It also counts if the stage after
		// _stagePos has a higher _chapterIndex. Example: stage 9 in chapter 0 followed by stage 10
		// in chapter 1 sets the flag. Both lookups index one past the current chapter or stage.
		if (_clearStage && ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter + 1]._endChapter && MonoSingleton<ManagerData>.Instance._myProfile._stagePos == ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter + 1]._chapterBeforeStageIndex - 1)
		{
			_clearChapter = true;
		}
		else if (_clearStage && ManagerWorld.instanse._listStage[MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 1]._chapterIndex > ManagerWorld.instanse._listStage[MonoSingleton<ManagerData>.Instance._myProfile._stagePos]._chapterIndex)
		{
			_clearChapter = true;
		}
		_tPos = base.gameObject.GetComponent<TweenPosition>();
	}

	private IEnumerator CoPhotoLoad()
	{
		// The random 0.1 to 0.3 second delay comes before the download starts.
		yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
		// The helper enumerator is stepped by hand, and each yielded value is passed on so Unity
		// waits on it. The last Current is taken as the loaded image.
		IEnumerator e = PhotoHelp.WWW_LoadImage(_data._photoURL, true);
		while (e.MoveNext())
		{
			yield return e.Current;
		}
		// A null final value leaves the photo widget as it was.
		if (e.Current != null)
		{
			_photoTexture = e.Current as Texture;
			// The material is cleared before mainTexture is set.
			_texturePhoto.material = null;
			_texturePhoto.mainTexture = (Texture2D)_photoTexture;
		}
	}

	private IEnumerator Start()
	{
		// Stays true for the whole sequence. Every path that finishes sets it back to false, and
		// OnDestroy clears it if the object dies mid-way.
		_playStart = true;
		// These flows animate or open windows straight after loading, so input is locked before
		// waiting for data. Each branch below unlocks it again.
		if (_clearStage || clearBingo || openBingo || _autoOpenBattleStageWindow)
		{
			UICamera.LockInput();
		}
		while (!ManagerData._dataSuccess)
		{
			yield return null;
		}
		// Three more frames pass after data is ready, before the profile is read.
		yield return null;
		yield return null;
		yield return null;
		_data = MonoSingleton<ManagerData>.Instance._myProfile;
		RefleshToy();
		// On the very first login the marker sits on chapter 0 and no photo is loaded.
		if (Global._firstLogin && ManagerWorld._firstRunWorld)
		{
			_transform.position = ManagerWorld.instanse._listChapter[0].transform.position;
		}
		else
		{
			// _cIndex is 1-based, hence the - 1. For example, _cIndex 3 reads
			// _chapterMissionData[2]. If that chapter is locked, the marker goes below its door.
			// If the locked chapter is an end chapter, it goes under the last temp stage of the
			// previous stage's chapter, which needs _stagePos to be at least 1.
			if (MonoSingleton<ManagerData>.Instance._chapterMissionData[MonoSingleton<ManagerData>.Instance._myProfile._stageList[MonoSingleton<ManagerData>.Instance._myProfile._stagePos]._cIndex - 1]._state == ChapterState.eLock)
			{
				if (ManagerWorld.instanse._listChapter[MonoSingleton<ManagerData>.Instance._myProfile._stageList[MonoSingleton<ManagerData>.Instance._myProfile._stagePos]._cIndex - 1]._endChapter)
				{
					int count = ManagerWorld.instanse._listChapter[MonoSingleton<ManagerData>.Instance._myProfile._stageList[_data._stagePos - 1]._cIndex - 1]._tempStages.Length;
					_transform.position = ManagerWorld.instanse._listChapter[MonoSingleton<ManagerData>.Instance._myProfile._stageList[_data._stagePos - 1]._cIndex - 1]._tempStages[count - 1].transform.position + Vector3.down * 0.08f;
				}
				else
				{
					_transform.position = ManagerWorld.instanse._listChapter[MonoSingleton<ManagerData>.Instance._myProfile._stageList[MonoSingleton<ManagerData>.Instance._myProfile._stagePos]._cIndex - 1]._door.position + Vector3.down * 0.2f;
				}
			}
			else
			{
				_transform.position = ManagerWorld.instanse._listStage[_data._stagePos]._transform.position;
			}
			StartCoroutine(CoPhotoLoad());
		}
		// During a pocket event, PocketEventManager adjusts the position already chosen.
		if (MonoSingleton<ManagerData>.Instance.IsPocketEvent())
		{
			Vector2 currentPosition = _transform.position;
			_transform.position = MonoSingleton<PocketEventManager>.Instance.GetPositionByPocketEvent(_data._stagePos, currentPosition, true);
		}
		yield return null;
		// Every later step waits for the world to report _endStart.
		while (!ManagerWorld._endStart)
		{
			yield return null;
		}
		if (_clearStage)
		{
			UICamera.UnlockInput();
		}
		// The guest notice has two trigger cases: a first login outside the first world run, or
		// the first world run without a first login. In the first case the one-time flag is only
		// cleared if the window could actually be opened.
		if (Global._guestLogin)
		{
			if (!ManagerWorld._firstRunWorld && Global._firstLogin && showMessageBox_GuestLogin)
			{
				if (WindowMessage.instance == null)
				{
					showMessageBox_GuestLogin = false;
					WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
					messageWindow._message = Global._instanse.GetString(EString.eMessageBox_GuestLogin);
					while (WindowMessage.instance != null)
					{
						yield return null;
					}
				}
			}
			else if (ManagerWorld._firstRunWorld && !Global._firstLogin && showMessageBox_GuestLogin && WindowMessage.instance == null)
			{
				showMessageBox_GuestLogin = false;
				WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
				messageWindow._message = Global._instanse.GetString(EString.eMessageBox_GuestLogin);
				while (WindowMessage.instance != null)
				{
					yield return null;
				}
			}
		}
		// Each open chapter with an incomplete mission is checked. Class missions compare the
		// class from Global.GetClassByStar(_data._flower) with the target. Other missions compare
		// _allStageMissionPog1. A request is only sent while online.
		ChapterMission[] missionData = MonoSingleton<ManagerData>.Instance._chapterMissionData;
		for (int j = 0; j < missionData.Length; j++)
		{
			if (missionData[j]._missionState != ChapterMissionState.eIncomplete || missionData[j]._state != ChapterState.eOpen)
			{
				continue;
			}
			bool missionClear = false;
			if (missionData[j]._missionType == ChapterMissionType.eCollectionClass)
			{
				if (Global.GetClassByStar(_data._flower) >= missionData[j]._missionTargetCount)
				{
					missionClear = true;
				}
			}
			else if (missionData[j]._allStageMissionPog1 >= missionData[j]._missionTargetCount)
			{
				missionClear = true;
			}
			if (!missionClear || !Global._online)
			{
				continue;
			}
			string data = string.Empty;
			// The payload is a comma followed by the 1-based chapter number. For example, j = 2
			// sends ",3".
			data = data + "," + (j + 1);
			_missionCommand = false;
			_missionCommandFailed = false;
			ManagerCommand.instanse.AddCommend("chapterMClear.php", data, CommandDelegate_MissionClear, 0.5f);
			// This loops until the reply handler reports success or failure. A failed reply
			// leaves the mission incomplete and moves on to the next chapter.
			while (!_missionCommand && !_missionCommandFailed)
			{
				yield return null;
			}
			if (_missionCommandFailed)
			{
				continue;
			}
			// The local state only becomes complete after the server reply succeeds.
			missionData[j]._missionState = ChapterMissionState.eComplete;
			if (missionData[j]._rewardType == ChapterMissionReward.eAnimal)
			{
				// The one-second wait comes before polling, because the loop below exits at once
				// if OnDoneLocalAnimalSummon has not opened the summon window yet.
				MonoSingleton<GachaManager>.Instance.LocalSummonChapterMissionreward(1, OnDoneLocalAnimalSummon);
				yield return new WaitForSeconds(1f);
				while (WindowSummon.instance != null)
				{
					yield return null;
				}
			}
			if (WindowChapter.instance == null)
			{
				// The chapter window opens in its clear mode for chapter j, unless one is already
				// open.
				WindowChapter._selectChapter = j;
				WindowChapter._clear = true;
				ManagerMenu.instance.OpenWindow("WindowChapter");
			}
			while (WindowChapter.instance != null)
			{
				yield return null;
			}
			// Only animal rewards go on to the animal detail windows and ClearMissionChapter1.
			if (missionData[j]._rewardType != ChapterMissionReward.eAnimal)
			{
				continue;
			}
			if (WindowAnimalDetailInfo.instance == null)
			{
				// _rewardCount is passed as the index of the animal to show.
				WindowAnimalDetailInfo._index = missionData[j]._rewardCount;
				ManagerMenu.instance.OpenWindow("WindowAnimalDetailInfo");
			}
			while (WindowAnimalDetailInfo.instance != null)
			{
				yield return null;
			}
			yield return null;
			while (WindowAnimalInfo.instance != null)
			{
				yield return null;
			}
			ManagerWorld.instanse._listChapter[j].ClearMissionChapter1();
		}
		if (_clearStage)
		{
			UICamera.LockInput();
		}
		if (_clearStage)
		{
			UICamera.UnlockInput();
		}
		// The road-open notices come after the mission loop, so they never overlap its windows.
		if (_exStageOpen)
		{
			WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
			messageWindow._message = Global._instanse.GetString(EString.eInfo_ExStage);
			messageWindow._textureName = "Roadopen_2";
			while (WindowMessage.instance != null)
			{
				yield return null;
			}
		}
		if (_bonusStageOpen)
		{
			WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
			messageWindow._message = Global._instanse.GetString(EString.eInfo_BonusStage);
			messageWindow._textureName = "Roadopen_1";
			while (WindowMessage.instance != null)
			{
				yield return null;
			}
		}
		if (_diamondStageOpen)
		{
			WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
			messageWindow._message = Global._instanse.GetString(EString.eDiamondStage_Open);
			messageWindow._textureName = "Roadopen_3";
			while (WindowMessage.instance != null)
			{
				yield return null;
			}
		}
		if (_clearStage)
		{
			UICamera.LockInput();
		}
		bool showCompleteFlower = false;
		yield return null;
		// The all-flower notice needs star-flower mode off, a regular stage (_selectStageEx of
		// -1), a gain or clear on this visit, and every flower in the selected chapter. Input is
		// unlocked while it shows.
		if (!Global._starFlowerMode && ManagerWorld._selectChapter >= 0 && (_starCountUp || _clearStage) && ManagerWorld._selectStageEx == -1 && ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter]._allFlower)
		{
			if (_clearStage)
			{
				UICamera.UnlockInput();
			}
			showCompleteFlower = true;
			WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
			messageWindow._message = Global._instanse.GetString(EString.eInfo_AllStageWhiteFlower);
			messageWindow._textureName = "starflower";
			while (WindowMessage.instance != null)
			{
				yield return null;
			}
			if (_clearStage)
			{
				UICamera.LockInput();
			}
			yield return new WaitForSeconds(0.1f);
		}
		if (_clearStage)
		{
			// _stagePos still points at the cleared stage here. A first clear with three stars
			// during a chapter clear adds one flower to the chapter count.
			if (_clearChapter && _data._stageList[_data._stagePos]._star == 0 && Global._star.Value == 3)
			{
				ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter]._numFlower++;
			}
			_data._stageList[_data._stagePos]._star = Global._star.Value;
			// From here on, _stagePos is the new current stage and _stagePos - 1 is the one just
			// cleared.
			_data._stagePos++;
			if (ThirdPartyManager.instance != null && Global._online)
			{
				ThirdPartyManager.instance.OnStageAndAdventureClear(_data._stagePos, false);
			}
			// The new current entry is given a 1-based _index and a zero score. For example,
			// clearing at position 4 makes _stagePos 5, and _stageList[5]._index becomes 6.
			int stageIndex = _data._stagePos + 1;
			_data._stageList[stageIndex - 1]._index = stageIndex;
			_data._stageList[stageIndex - 1]._indexEx = 0;
			_data._stageList[stageIndex - 1]._score = 0;
			if (_clearChapter)
			{
				yield return new WaitForSeconds(0.5f);
				ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter].ClearChapter();
			}
			yield return new WaitForSeconds(0.5f);
			if (_clearChapter)
			{
				_autoOpenReadyWindow = true;
				// The cloud reference is removed from the chapter before animating. The cloud
				// slides horizontally away from its side, with an offset of sin(timer) ×
				// exp(timer2) × 3. timer stops at Global.PI90 × 3, while timer2 keeps growing by 5
				// per second. The loop ends, and the cloud is destroyed, once its local x passes
				// ±1000.
				if ((bool)ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter + 1]._cloud)
				{
					Transform cloud = ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter + 1]._cloud;
					ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter + 1]._cloud = null;
					float timer = 0f;
					float timer2 = 0f;
					Vector3 sPos2 = cloud.localPosition;
					while (true)
					{
						timer2 += Global._deltaTime * 5f;
						timer += Global._deltaTime * 5f;
						if (timer > Global.PI90 * 3f)
						{
							timer = Global.PI90 * 3f;
						}
						if (cloud.localPosition.x > 1000f || cloud.localPosition.x < -1000f)
						{
							Object.Destroy(cloud.gameObject);
							break;
						}
						if (cloud.position.x > 0f)
						{
							cloud.localPosition = sPos2 + Vector3.left * Mathf.Sin(timer) * Mathf.Exp(timer2) * 3f;
						}
						else
						{
							cloud.localPosition = sPos2 + Vector3.right * Mathf.Sin(timer) * Mathf.Exp(timer2) * 3f;
						}
						yield return null;
					}
				}
				Global.AudioPlay(Global._instanse._audioMove, AudioPriority.eSystem);
				_tPos.worldSpace = true;
				_tPos.from = _transform.position;
				// The target is the next chapter's door if it still exists. Otherwise it is the
				// last temp stage of the current chapter.
				if (ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter + 1]._door != null)
				{
					_tPos.to = ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter + 1]._door.position + Vector3.down * 0.2f;
				}
				else
				{
					_tPos.to = ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter]._tempStages[ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter]._tempStages.Length - 1].transform.position + Vector3.down * 0.05f;
				}
				_tPos.ResetToBeginning();
				_tPos.Play(true);
				// Unity's bool test on the stage object decides this. If a stage exists at the new
				// position, its label slides to (0, -16, 0) over one second. Otherwise the same
				// second is simply waited out.
				if ((bool)ManagerWorld.instanse._listStage[_data._stagePos])
				{
					Vector3 sPos2 = ManagerWorld.instanse._listStage[_data._stagePos]._textStage.cachedTransform.localPosition;
					float timer = 0f;
					while (timer < 1f)
					{
						timer += Global._deltaTime;
						if (timer > 1f)
						{
							timer = 1f;
						}
						ManagerWorld.instanse._listStage[_data._stagePos]._textStage.cachedTransform.localPosition = Vector3.Lerp(sPos2, Vector3.down * 16f, timer);
						yield return null;
					}
				}
				else
				{
					yield return new WaitForSeconds(1f);
				}
				yield return new WaitForSeconds(1f);
				TweenScale tScale = base.gameObject.GetComponent<TweenScale>();
				tScale.ResetToBeginning();
				tScale.Play(true);
				Global.AudioPlay(Global._instanse._audioArrival, AudioPriority.eOther);
				ManagerWorld.instanse._listStage[_data._stagePos - 1].MakePlant();
				// With no stage object at the new position, the selection stays on the stage just
				// cleared.
				if (!ManagerWorld.instanse._listStage[_data._stagePos])
				{
					ManagerWorld._selectStage = ManagerWorld.instanse._listStage[_data._stagePos - 1]._stageIndex;
					ManagerWorld._selectChapter = ManagerWorld.instanse._listStage[_data._stagePos - 1]._chapterIndex;
				}
				else
				{
					ManagerWorld._selectStage = ManagerWorld.instanse._listStage[_data._stagePos]._stageIndex;
					ManagerWorld._selectChapter = ManagerWorld.instanse._listStage[_data._stagePos]._chapterIndex;
				}
				ManagerWorld._selectStageEx = -1;
				ManagerWorld._selectStageExLocal = -1;
				yield return new WaitForSeconds(1f);
				UICamera.UnlockInput();
				if (ManagerWorld._selectChapter == 1 && !showCompleteFlower)
				{
					WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
					messageWindow._message = Global._instanse.GetString(EString.eInfo_StarFlow);
					messageWindow._textureName = "starflowermessage";
					while (WindowMessage.instance != null)
					{
						yield return null;
					}
					yield return new WaitForSeconds(0.3f);
				}
				// A missing stage or an unplayable chapter shows the chapter-lock notice. Both
				// checks need that no offline notice was shown, and they only run if no other
				// message is open. A playable chapter scrolls to 30% of the way from this
				// chapter's y to the next one's, plus the parent's y, then opens WindowDoor.
				// Example: 100, 600 and a parent at 50 gives 300.
				if (!ManagerWorld.instanse._listStage[_data._stagePos])
				{
					if (WindowMessage.instance == null)
					{
						WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
						messageWindow._textureName = "message_lock";
						messageWindow._message = Global._instanse.GetString(EString.eMessageBox_ChapterLock);
					}
				}
				else if (!ManagerMenu.CheckOffineMessage())
				{
					if (!ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter]._enablePlay)
					{
						if (WindowMessage.instance == null)
						{
							WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
							messageWindow._textureName = "message_lock";
							messageWindow._message = Global._instanse.GetString(EString.eMessageBox_ChapterLock);
						}
					}
					else
					{
						Transform t = ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter]._transform;
						Transform t2 = ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter + 1]._transform;
						float height = t.localPosition.y + (t2.localPosition.y - t.localPosition.y) * 0.3f + t.parent.transform.localPosition.y;
						ManagerWorld.instanse.ScrollWorld(height);
						if (WindowDoor.instance == null)
						{
							ManagerMenu.instance.OpenWindow("WindowDoor");
						}
					}
				}
				// The chapter path stops here, so the rank-up, review and ready-window steps are
				// skipped.
				_playStart = false;
				yield break;
			}
			// An ordinary clear tweens the marker to the next stage, using the pocket-event
			// position when one applies. It slides that stage's label, enters the stage, plants on
			// the cleared one, and selects the new stage by its 1-based number.
			Global.AudioPlay(Global._instanse._audioMove, AudioPriority.eSystem);
			Vector2 nextPosition = ManagerWorld.instanse._listStage[_data._stagePos]._transform.position;
			_tPos.worldSpace = true;
			_tPos.from = _transform.position;
			_tPos.to = MonoSingleton<ManagerData>.Instance.IsPocketEvent() ? MonoSingleton<PocketEventManager>.Instance.GetPositionByPocketEvent(_data._stagePos, nextPosition, true) : nextPosition;
			_tPos.ResetToBeginning();
			_tPos.Play(true);
			Vector3 sPos = ManagerWorld.instanse._listStage[_data._stagePos]._textStage.cachedTransform.localPosition;
			float timer3 = 0f;
			while (timer3 < 1f)
			{
				timer3 += Global._deltaTime;
				if (timer3 > 1f)
				{
					timer3 = 1f;
				}
				ManagerWorld.instanse._listStage[_data._stagePos]._textStage.cachedTransform.localPosition = Vector3.Lerp(sPos, Vector3.down * 16f, timer3);
				yield return null;
			}
			ManagerWorld.instanse._listStage[_data._stagePos].EnterUser();
			yield return new WaitForSeconds(1f);
			Global.AudioPlay(Global._instanse._audioArrival, AudioPriority.eOther);
			TweenScale tScale2 = base.gameObject.GetComponent<TweenScale>();
			tScale2.ResetToBeginning();
			tScale2.Play(true);
			yield return new WaitForSeconds(0.2f);
			ManagerWorld.instanse._listStage[_data._stagePos - 1].MakePlant();
			ManagerWorld.instanse._listStage[_data._stagePos].SetStartStage();
			ManagerWorld._selectStage = _data._stagePos + 1;
			// If the cleared stage has a friend marker and the game is online, the distance
			// rank-up window opens. Input is unlocked while it shows and locked again afterwards.
			if (WindowRankUp.instance == null && ManagerWorld.instanse._listStage[_data._stagePos - 1]._userFriend != null && Global._online)
			{
				yield return new WaitForSeconds(0.8f);
				UICamera.UnlockInput();
				WindowRankUp._type = WindowRankUpType.eDistance;
				ManagerMenu.instance.OpenWindow("WindowRankUp");
				while (WindowRankUp.instance != null)
				{
					yield return null;
				}
				UICamera.LockInput();
			}
			// The review prompt needs all of these: the server's reviewchk at 0, online mode, a
			// positive review reward from ManagerCdn, no stored "reviewEvent" key, and one of the
			// listed stage positions. The key is written before the window opens, so the prompt
			// appears once per device.
			if (MonoSingleton<ManagerData>.Instance._protoUser.reviewchk == 0 && Global._online && ManagerCdn.instanse._cdnData.review > 0 && !PlayerPrefs.HasKey("reviewEvent") && (_data._stagePos == 14 || _data._stagePos == 22 || _data._stagePos == 34 || _data._stagePos == 47 || _data._stagePos == 54 || _data._stagePos == 63 || _data._stagePos == 72 || _data._stagePos == 86))
			{
				yield return new WaitForSeconds(0.3f);
				UICamera.UnlockInput();
				reviewEventEnd = false;
				PlayerPrefs.SetInt("reviewEvent", 1);
				WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					string message = Global._instanse.GetString(EString.Review_MessageIOS);
					messageWindow._message = message;
					messageWindow._textureName = "Ok";
				}
				else
				{
					string message = Global._instanse.GetString(EString.Reveiew_Message);
					messageWindow._message = message;
					messageWindow._textureName = "Gemgift";
				}
				// The message window calls this object's methods by name. Yes starts CoReview,
				// while No and Close end the wait.
				messageWindow.receiveObj = base.gameObject;
				messageWindow.functionYes = "BtnReviewYes";
				messageWindow.functionNo = "BtnReviewNo";
				messageWindow.functionClose = "BtnReviewNo";
				while (!reviewEventEnd)
				{
					yield return null;
				}
				UICamera.LockInput();
			}
			if (_autoOpenReadyWindow && !ManagerWorld.playBattleTutorial)
			{
				yield return new WaitForSeconds(0.4f);
				UICamera.UnlockInput();
				// While a bonus stage is open and _stagePos is 12, the ex stage (12, 1) is
				// selected instead of the current stage.
				if (_bonusStageOpen && MonoSingleton<ManagerData>.Instance._myProfile._stagePos == 12)
				{
					ManagerWorld.instanse.SelectStageEx(12, 1);
				}
				else
				{
					ManagerWorld.instanse.SelectStage(_data._stagePos);
				}
				_autoOpenReadyWindow = false;
			}
			else
			{
				UICamera.UnlockInput();
			}
		}
		else if (_starCountUp)
		{
			UICamera.LockInput();
			yield return new WaitForSeconds(0.5f);
			if (_starCountUpStarStageIndexEx == -1)
			{
				// In this branch _starCountUpStarStageIndex is read as 1-based, hence the - 1.
				if ((bool)ManagerWorld.instanse._listStage[_starCountUpStarStageIndex - 1])
				{
					Global.AudioPlay(Global._instanse._audioArrival, AudioPriority.eOther);
					ManagerWorld.instanse._listStage[_starCountUpStarStageIndex - 1].MakePlantUp();
				}
			}
			else
			{
				System.Collections.Generic.List<StageItem> listStageEx = ManagerWorld.instanse._listStageEx;
				// Only the first ex stage that matches both indices plays the animation.
				foreach (StageItem stageItem in listStageEx)
				{
					if (stageItem._stageIndex == _starCountUpStarStageIndex && stageItem._stageExIndex == _starCountUpStarStageIndexEx)
					{
						Global.AudioPlay(Global._instanse._audioArrival, AudioPriority.eOther);
						stageItem.MakePlantUp();
						break;
					}
				}
			}
			UICamera.UnlockInput();
		}
		else if (ManagerWorld._selectStageEventStage > 0)
		{
			// The event-stage marker is reset before the stamp window opens, so it fires once.
			ManagerWorld._selectStageEventStage = -1;
			if (WindowStamp._instance == null && Global._online)
			{
				ManagerMenu.instance.OpenWindow("WindowStamp");
			}
		}
		else if (_autoOpenBattleStageWindow)
		{
			OpenBattleStage();
			UICamera.UnlockInput();
		}
		else if (clearBingo)
		{
			// The bingo flags are cleared here once they are handled. If several flags are set,
			// only the first branch in this chain runs.
			yield return new WaitForSeconds(1f);
			if (WindowBingo.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowBingo");
			}
			clearBingo = false;
			UICamera.UnlockInput();
		}
		else if (openBingo)
		{
			if (WindowBingo.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowBingo");
			}
			openBingo = false;
			UICamera.UnlockInput();
		}
		_playStart = false;
	}

	private void OnApplicationPause(bool pause)
	{
		// Opening the store page pauses the app. Resuming after BtnReviewYes lets CoReview
		// continue.
		if (!pause && reviewStart)
		{
			reviewEnd = true;
		}
	}

	private void BtnReviewNo()
	{
		reviewEventEnd = true;
	}

	private void BtnReviewYes()
	{
		// reviewStart is never reset, so further presses on this instance do nothing.
		if (!reviewStart)
		{
			reviewStart = true;
			StartCoroutine(CoReview());
		}
	}

	private IEnumerator CoReview()
	{
		reviewEnd = false;
		reviewEventEnd = false;
		// After opening the store page, the coroutine waits for the resume from
		// OnApplicationPause. It then waits for the command queue to be free before asking the
		// server for the review reward.
		Application.OpenURL(Global.marketUrl);
		while (!reviewEnd)
		{
			yield return null;
		}
		while (!ManagerCommand.instanse.CanCommand())
		{
			yield return null;
		}
		string data = string.Empty;
		ManagerCommand.instanse.AddCommend("getReview.php", data, CommandDelegate_Review, -1f);
	}

	private void CommandDelegate_Review(int in_result, string in_data, int in_caching)
	{
		// A failed reply only ends the prompt wait. reviewchk stays unchanged, so the prompt
		// conditions can pass again.
		if (in_result != 1)
		{
			reviewEventEnd = true;
			return;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			// On Android the reply updates the jewel count and shows a confirmation, where "[0]"
			// is replaced by the review reward amount. Every button routes to BtnReviewEnd, so
			// Start keeps waiting until it is closed.
			Protocol_Review protocol_Review = JsonFx.Json.JsonReader.Deserialize<Protocol_Review>(in_data);
			Global._jewel = protocol_Review.jewel;
			WindowMessage messageWindow = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
			string message = Global._instanse.GetString(EString.Reveiew_OkMessage).Replace("[0]", ManagerCdn.instanse._cdnData.review.ToString());
			messageWindow._message = message;
			messageWindow._textureName = "Ok";
			messageWindow.receiveObj = base.gameObject;
			messageWindow.functionYes = "BtnReviewEnd";
			messageWindow.functionNo = "BtnReviewEnd";
			messageWindow.functionClose = "BtnReviewEnd";
			if (protocol_Review.IsDifferenceJewel())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, protocol_Review.GetPJewelDifference(), protocol_Review.GetFrJewelDifference(), protocol_Review.pjewel, protocol_Review.frjewel, "G011", "Review Event");
				MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(protocol_Review, true);
			}
		}
		else
		{
			reviewEventEnd = true;
		}
		// Any successful reply sets reviewchk to 1, which stops the review condition in Start from
		// passing again.
		MonoSingleton<ManagerData>.Instance._protoUser.reviewchk = 1;
	}

	private void BtnReviewEnd()
	{
		reviewEventEnd = true;
	}

	public void OpenChapter()
	{
		StartCoroutine(CoOpenChapter());
	}

	/// <summary>
	/// Needs _data, so it only works after Start has loaded the profile.
	/// </summary>
	private IEnumerator CoOpenChapter()
	{
		UICamera.LockInput();
		UISprite door = ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter]._door.GetChild(0).GetComponent<UISprite>();
		float timer = 0f;
		while (timer < 1f)
		{
			// Time is scaled by 3, so the door fades from full alpha to zero in about a third of a
			// second.
			timer += Global._deltaTime * 3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			door.color = new Color(1f, 1f, 1f, 1f - timer);
			yield return null;
		}
		Object.Destroy(ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter]._door.gameObject);
		// The door reference is nulled after destroying it. Later door checks, such as the one at
		// the chapter-clear tween, then fall back to the last temp stage.
		ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter]._door = null;
		yield return new WaitForSeconds(0.4f);
		ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter].OpenChapter();
		yield return new WaitForSeconds(2f);
		UICamera.UnlockInput();
		if (WindowChapter.instance == null)
		{
			WindowChapter._selectChapter = ManagerWorld._selectChapter;
			ManagerMenu.instance.OpenWindow("WindowChapter");
		}
		while (true)
		{
			if (WindowChapter.instance == null)
			{
				break;
			}
			yield return null;
		}
		UICamera.LockInput();
		// After the chapter window closes, the marker tweens to the current stage, using the
		// pocket-event position when one applies. It enters the stage, and the stage is selected
		// two seconds later.
		ManagerWorld.instanse._listChapter[ManagerWorld._selectChapter].NewChapterOpen();
		Global.AudioPlay(Global._instanse._audioMove, AudioPriority.eSystem);
		_tPos.worldSpace = true;
		_tPos.from = _transform.position;
		Vector2 nextPosition = ManagerWorld.instanse._listStage[_data._stagePos]._transform.position;
		_tPos.to = MonoSingleton<ManagerData>.Instance.IsPocketEvent() ? MonoSingleton<PocketEventManager>.Instance.GetPositionByPocketEvent(_data._stagePos, nextPosition, true) : nextPosition;
		_tPos.ResetToBeginning();
		_tPos.Play(true);
		ManagerWorld.instanse._listStage[_data._stagePos].EnterUser();
		yield return new WaitForSeconds(2f);
		UICamera.UnlockInput();
		ManagerWorld.instanse.SelectStage(_data._stagePos);
		yield return null;
	}

	public void EnterWorld()
	{
		StartCoroutine(CoEnterWorld());
	}

	/// <summary>
	/// The entry for a new player: the marker drops in at chapter 0 and chapter 0 opens. The marker
	/// moves to _tempStages[1], and stage 0 becomes the start stage. Then the chapter window shows,
	/// chapter 0's mission is activated, and stage 0 is selected once the world reports _endStart.
	/// </summary>
	private IEnumerator CoEnterWorld()
	{
		UICamera.LockInput();
		_transform.position = ManagerWorld.instanse._listChapter[0].transform.position;
		Vector3 pos = _transform.localPosition;
		ManagerWorld.instanse.PlayBGM();
		float timer = 0f;
		while (true)
		{
			timer += Global._deltaTime;
			if (timer > 1f)
			{
				_transform.localPosition = pos + Vector3.down * 60f;
				break;
			}
			// The drop offset is 60 - curve × 60 world units below the start, using
			// ManagerWorld._curvePlant. After one second it is fixed at 60 below.
			_transform.localPosition = pos + Vector3.down * (60f - ManagerWorld.instanse._curvePlant.Evaluate(timer) * 60f);
			yield return null;
		}
		yield return new WaitForSeconds(0.3f);
		ManagerWorld.instanse._listChapter[0].OpenChapter();
		yield return new WaitForSeconds(2f);
		Global.AudioPlay(Global._instanse._audioMove, AudioPriority.eSystem);
		_tPos.worldSpace = true;
		_tPos.from = _transform.position;
		_tPos.to = ManagerWorld.instanse._listChapter[0]._tempStages[1].transform.position;
		_tPos.ResetToBeginning();
		_tPos.Play(true);
		yield return new WaitForSeconds(1f);
		ManagerWorld.instanse._listStage[0].SetStartStage();
		yield return new WaitForSeconds(1f);
		UICamera.UnlockInput();
		if (WindowChapter.instance == null)
		{
			WindowChapter._selectChapter = ManagerWorld._selectChapter;
			ManagerMenu.instance.OpenWindow("WindowChapter");
		}
		while (WindowChapter.instance != null)
		{
			yield return null;
		}
		UICamera.LockInput();
		yield return new WaitForSeconds(0.4f);
		ManagerWorld.instanse._listChapter[0]._activeChapter = true;
		ManagerWorld.instanse._listChapter[0].OnMissionChapter1();
		while (!ManagerWorld._endStart)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.6f);
		UICamera.UnlockInput();
		ManagerWorld.instanse.SelectStage(0);
		yield return null;
	}

	private void OnDestroy()
	{
		// The per-visit flags are reset so the next instance does not replay them. clearBingo,
		// openBingo and the star indices are not reset here.
		_autoOpenBattleStageWindow = false;
		_playStart = false;
		instance = null;
		_clearStage = false;
		_clearChapter = false;
		_starCountUp = false;
		_autoOpenReadyWindow = false;
		_starRankUp = false;
		_bonusStageOpen = false;
		_diamondStageOpen = false;
		_diamondStageRoadOpen = false;
		_exStageOpen = false;
		if (_photoTexture != null)
		{
			Object.DestroyImmediate(_photoTexture, true);
		}
	}

	private void Update()
	{
		// The marker hops four times during each tween. For example, a tweenFactor of 0.125 gives
		// |sin(π/2)| × 15, which is 15 units up, while 0, 0.25 and 0.5 put it back at zero.
		_root.localPosition = Vector3.up * Mathf.Abs(Mathf.Sin(_tPos.tweenFactor * Mathf.PI * 4f)) * 15f;
	}

	private void CommandDelegate_MissionClear(int in_result, string in_data, int in_caching)
	{
		// The reply is deserialized before the result code is checked. On success the four
		// currencies are copied into Global. Each changed currency is logged through
		// ManagerGrowthy, and the user info is sent once if any of them changed.
		Protocol_ChapterMission protocol_ChapterMission = JsonFx.Json.JsonReader.Deserialize<Protocol_ChapterMission>(in_data);
		if (in_result == 1)
		{
			Global._fp = protocol_ChapterMission.fp;
			Global._clover = protocol_ChapterMission.clover;
			Global._cherry = protocol_ChapterMission.coin;
			Global._jewel = protocol_ChapterMission.jewel;
			if (protocol_ChapterMission.IsDifferenceFP())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.FriendPoint, 0, protocol_ChapterMission.GetFpDifference(), 0, protocol_ChapterMission.afp, "G101", string.Empty);
			}
			if (protocol_ChapterMission.IsDifferenceClover())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, protocol_ChapterMission.GetCloverDifference(), 0, protocol_ChapterMission.aClover, 0, "G101", string.Empty);
			}
			if (protocol_ChapterMission.IsDifferenceCoin())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, protocol_ChapterMission.GetPCoinDifference(), protocol_ChapterMission.GetFrCoinDifference(), protocol_ChapterMission.pcoin, protocol_ChapterMission.frcoin, "G101", string.Empty);
			}
			if (protocol_ChapterMission.IsDifferenceJewel())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, protocol_ChapterMission.GetPJewelDifference(), protocol_ChapterMission.GetFrJewelDifference(), protocol_ChapterMission.pjewel, protocol_ChapterMission.frjewel, "G101", string.Empty);
			}
			if (protocol_ChapterMission.IsDifferenceJewel() || protocol_ChapterMission.IsDifferenceCoin() || protocol_ChapterMission.IsDifferenceClover() || protocol_ChapterMission.IsDifferenceFP())
			{
				MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(protocol_ChapterMission, true);
			}
			_missionCommand = true;
		}
		else
		{
			_missionCommandFailed = true;
		}
	}

	private void OpenBattleStage()
	{
		// Acts only while the flag is set. It closes each listed window that is open, opens
		// WindowBattleStage if it is absent, and then clears the flag.
		if (_autoOpenBattleStageWindow)
		{
			if (WindowAnimalDetailInfo.instance != null)
			{
				ManagerMenu.instance.DestroyWindow(WindowAnimalDetailInfo.instance);
			}
			if (WindowMessage.instance != null)
			{
				ManagerMenu.instance.DestroyWindow(WindowMessage.instance);
			}
			if (WindowGemShop.instance != null)
			{
				ManagerMenu.instance.DestroyWindow(WindowGemShop.instance);
			}
			if (WindowCherryShop.instance != null)
			{
				ManagerMenu.instance.DestroyWindow(WindowCherryShop.instance);
			}
			if (WindowCloverShop.instance != null)
			{
				ManagerMenu.instance.DestroyWindow(WindowCloverShop.instance);
			}
			if (WindowReady.instance != null)
			{
				ManagerMenu.instance.DestroyWindow(WindowReady.instance);
			}
			if (WindowOption.instance != null)
			{
				ManagerMenu.instance.DestroyWindow(WindowOption.instance);
			}
			if (WindowFriendInvite.instance != null)
			{
				ManagerMenu.instance.DestroyWindow(WindowFriendInvite.instance);
			}
			if (WindowMessageBox.instance != null)
			{
				ManagerMenu.instance.DestroyWindow(WindowMessageBox.instance);
			}
			if (WindowClassInfo._instance != null)
			{
				ManagerMenu.instance.DestroyWindow(WindowClassInfo._instance);
			}
			if (WindowBattleStage._instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowBattleStage", true);
			}
			_autoOpenBattleStageWindow = false;
		}
	}

	public void RefleshToy()
	{
		// The deco texture is loaded through Resources, using the path returned by the profile's
		// GetDeco, and the widget is then resized to that texture's pixel size.
		_spriteClass.mainTexture = Resources.Load(MonoSingleton<ManagerData>.Instance._myProfile.GetDeco()) as Texture;
		_spriteClass.MakePixelPerfect();
	}

	/// <summary>
	/// Clearing the stage, chapter and rank flags makes Start skip the stage-clear branch.
	/// _starCountUp, the event stage and _autoOpenBattleStageWindow are left unchanged, and all
	/// three come before bingo in Start's chain.
	/// </summary>
	public static void SetClearBingo()
	{
		clearBingo = true;
		_clearStage = false;
		_clearChapter = false;
		_starRankUp = false;
	}

	private void OnDoneLocalAnimalSummon(GachaManager.GachaState state, int ano)
	{
		// Opens the summon window for the rewarded animal, with its detail window turned off.
		// Start's mission loop waits for this window to close.
		if (WindowSummon.instance == null)
		{
			WindowSummon._indexAnimal = ano;
			WindowSummon._event = true;
			ManagerMenu.instance.OpenWindow("WindowSummon");
			WindowSummon.instance.showDetailWindow = false;
		}
	}
}

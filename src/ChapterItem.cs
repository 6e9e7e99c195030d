/*
 * Builds and animates one chapter of the world map. Start registers the chapter with ManagerWorld
 * and waits for ManagerData. It then works out from the chapter mission states whether the chapter
 * is active, cleared or locked, and fills the three UIPath lanes with marker positions and draw
 * types. It also spawns StageItem objects for the main and extra stages and sets up the cloud,
 * door, animal and mission gauge. Update animates the bobbing and loads the map texture late for
 * distant chapters. The transition calls NewChapterOpen, ClearChapter and OpenChapter rewrite
 * lists that Start filled, so Start must have finished first; startWorkEnd reports that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChapterItem : MonoBehaviour
{
	private static Color _disableColor = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// Zero-based index into ManagerWorld._listChapter and _chapterMissionData. The texture name
	/// uses index + 1 as two digits, so index 4 loads "Chapter/map05".
	/// </summary>
	public int _chapterIndex;

	/// <summary>
	/// Offset from a main marker number to a global stage number: marker k becomes stage k + offset
	/// and is stored in list slot k + offset - 1.
	/// </summary>
	public int _chapterBeforeStageIndex;

	[NonSerialized]
	public List<StageItem> _exStage = new List<StageItem>();

	[NonSerialized]
	public float rStageSkip = 0.2f;

	public bool _onAutoTempReposition;

	public ChapterItem _afterChapter;

	public UIPath _path;

	public UITexture _textureBody;

	[NonSerialized]
	public Transform _transform;

	public Transform _cloud;

	public Transform _door;

	public GameObject _missionRoot;

	public UISlider _missionGauge;

	public GameObject _missionSuccess;

	public GameObject[] _tempStages;

	public GameObject[] _tempStagesEx1;

	public GameObject[] _tempStagesEx2;

	public bool _endChapter;

	public bool _allFlower;

	public int _numFlower;

	public int _numFlowerStar;

	[NonSerialized]
	public bool _activeChapter;

	public bool _clearChapter;

	[NonSerialized]
	public bool _haveAnimal;

	public bool _enablePlay;

	public UISprite _rainbow;

	private Vector3 _chapterScale = Vector3.one;

	[NonSerialized]
	public List<WorldDecoItem> _decoList = new List<WorldDecoItem>();

	public List<FindFriendEvent> _eventFindFriendList = new List<FindFriendEvent>();

	[NonSerialized]
	public bool startWorkEnd;

	private AnimalState _animalStage;

	private float _timerPos;

	private CRSpline _spline = new CRSpline();

	private bool loadBodyTexture;

	private void Awake()
	{
		// Cached here because Awake runs before any Start, so neighbours can read _transform
		// (CoClearChapter and BtnDoor do).
		_transform = base.transform;
	}

	private IEnumerator Start()
	{
		// Registration and the _cIndex writes run before the first yield, so they do not wait for
		// data. The loop covers the same stage-list slots (offset to offset + Length - 3) that the
		// stage loop below fills.
		ManagerWorld.instanse._listChapter[_chapterIndex] = this;
		for (int i = 0; i < _tempStages.Length - 2; i++)
		{
			MonoSingleton<ManagerData>.Instance._myProfile._stageList[i + _chapterBeforeStageIndex]._cIndex = _chapterIndex + 1;
		}
		while (!ManagerData._dataSuccess)
		{
			yield return null;
		}
		// Only chapters within one of the player's chapter load the texture now. For example,
		// nowChapter 3 loads indexes 2, 3 and 4 here, and the rest wait for Update.
		int nowChapter = ManagerData.GetChapterByStage(MonoSingleton<ManagerData>.Instance._myProfile._stagePos);
		if (nowChapter - 1 <= _chapterIndex && nowChapter + 1 >= _chapterIndex)
		{
			loadBodyTexture = true;
			if (!_endChapter)
			{
				_textureBody.mainTexture = Resources.Load("Chapter/map" + $"{_chapterIndex + 1:D2}") as Texture;
			}
		}
		ChapterMission mission = MonoSingleton<ManagerData>.Instance._chapterMissionData[_chapterIndex];
		// The end chapter tags one stage and returns, so its path lists, stages, cloud, door and
		// mission UI are never set up.
		if (_endChapter)
		{
			MonoSingleton<ManagerData>.Instance._myProfile._stageList[_chapterBeforeStageIndex]._cIndex = _chapterIndex + 1;
			startWorkEnd = true;
			yield break;
		}
		_enablePlay = true;
		if (ManagerCdn.instanse._cdnData.cho <= _chapterIndex)
		{
			_enablePlay = false;
		}
		_activeChapter = false;
		// Together with the checks below: if the next chapter is eNone, the chapter is active
		// only; if the next is eOpen, it is cleared only; if the next is eLock, it is both, unless
		// User._clearChapter is set, which drops the cleared flag. The next chapter's entry must
		// exist.
		if (mission._state == ChapterState.eOpen && (MonoSingleton<ManagerData>.Instance._chapterMissionData[_chapterIndex + 1]._state == ChapterState.eLock || MonoSingleton<ManagerData>.Instance._chapterMissionData[_chapterIndex + 1]._state == ChapterState.eNone))
		{
			_activeChapter = true;
		}
		_clearChapter = false;
		if (mission._state == ChapterState.eOpen && (MonoSingleton<ManagerData>.Instance._chapterMissionData[_chapterIndex + 1]._state == ChapterState.eLock || MonoSingleton<ManagerData>.Instance._chapterMissionData[_chapterIndex + 1]._state == ChapterState.eOpen))
		{
			_clearChapter = true;
		}
		if (mission._state == ChapterState.eOpen && User._clearChapter && MonoSingleton<ManagerData>.Instance._chapterMissionData[_chapterIndex + 1]._state == ChapterState.eLock)
		{
			_clearChapter = false;
		}
		WorldDecoType decoState = WorldDecoType.eClose;
		if (_clearChapter)
		{
			decoState = WorldDecoType.eOpen;
		}
		foreach (WorldDecoItem deco in _decoList)
		{
			deco.Reflesh(decoState);
		}
		if (!_clearChapter)
		{
			_rainbow.gameObject.SetActive(value: false);
		}
		// One type per marker, so entry i of each lane matches marker i. Type 1 is used on the
		// first login's first world run or when the chapter is not open. Type 0 is used for an
		// active chapter that is not cleared, and type 2 for any other open chapter. The same
		// rules repeat for lanes 1 and 2.
		for (int i = 0; i < _tempStages.Length; i++)
		{
			_path._listPos[0].Add(_tempStages[i].transform.localPosition);
			if (Global._firstLogin && ManagerWorld._firstRunWorld)
			{
				_path._listType[0].Add(1);
			}
			else if (mission._state == ChapterState.eOpen)
			{
				if (_clearChapter)
				{
					_path._listType[0].Add(2);
				}
				else if (_activeChapter)
				{
					_path._listType[0].Add(0);
				}
				else
				{
					_path._listType[0].Add(2);
				}
			}
			else
			{
				_path._listType[0].Add(1);
			}
		}
		for (int i = 0; i < _tempStagesEx1.Length; i++)
		{
			_path._listPos[1].Add(_tempStagesEx1[i].transform.localPosition);
			if (Global._firstLogin && ManagerWorld._firstRunWorld)
			{
				_path._listType[1].Add(1);
			}
			else if (mission._state == ChapterState.eOpen)
			{
				if (_clearChapter)
				{
					_path._listType[1].Add(2);
				}
				else if (_activeChapter)
				{
					_path._listType[1].Add(0);
				}
				else
				{
					_path._listType[1].Add(2);
				}
			}
			else
			{
				_path._listType[1].Add(1);
			}
		}
		for (int j = 0; j < _tempStagesEx2.Length; j++)
		{
			_path._listPos[2].Add(_tempStagesEx2[j].transform.localPosition);
			if (Global._firstLogin && ManagerWorld._firstRunWorld)
			{
				_path._listType[2].Add(1);
			}
			else if (mission._state == ChapterState.eOpen)
			{
				if (_clearChapter)
				{
					_path._listType[2].Add(2);
				}
				else if (_activeChapter)
				{
					_path._listType[2].Add(0);
				}
				else
				{
					_path._listType[2].Add(2);
				}
			}
			else
			{
				_path._listType[2].Add(1);
			}
		}
		// Called once after all three lanes are filled, rather than once per marker.
		_path.Invalidate(alsoMoveObjects: false);
		if (_activeChapter)
		{
			_chapterScale = Vector3.one * 1.2f;
			_textureBody.cachedTransform.localScale = _chapterScale;
		}
		// Starts true; any interior stage that fails the star test below turns it off.
		_allFlower = true;
		UserProfile myProfile = MonoSingleton<ManagerData>.Instance._myProfile;
		for (int k = 1; k < _tempStages.Length - 1; k++)
		{
			StageItem sItem = NGUITools.AddChild(base.gameObject, ManagerWorld.instanse._objStageItem).GetComponent<StageItem>();
			sItem._chapterIndex = _chapterIndex;
			sItem._localIndex = k - 1;
			// For example, offset 20 and k = 1 give stage 21, stored in world slot 20.
			sItem._stageIndex = k + _chapterBeforeStageIndex;
			sItem._stageExIndex = -1;
			sItem._transform.position = _tempStages[k].transform.position;
			sItem._open = mission._state == ChapterState.eOpen;
			if (Global._firstLogin && ManagerWorld._firstRunWorld)
			{
				sItem._open = false;
			}
			// Stages up to one past the saved position (_stageIndex - 1 <= _stagePos) get their
			// label moved down 16 units.
			if (sItem._stageIndex - 1 <= myProfile._stagePos)
			{
				sItem._textStage.cachedTransform.localPosition = Vector3.up * -16f;
			}
			if (MonoSingleton<ManagerData>.Instance._myProfile._stageList[sItem._stageIndex - 1] != null)
			{
				sItem.info = MonoSingleton<ManagerData>.Instance._myProfile._stageList[sItem._stageIndex - 1];
			}
			if (sItem.info == null)
			{
				_allFlower = false;
			}
			else if ((sItem.info._star != 0 || !User._clearStage || Global._star.Value != 3 || !User._clearChapter) && sItem.info._star < 3)
			{
				_allFlower = false;
			}
			if (sItem.info != null && sItem.info._star >= 3)
			{
				_numFlower += sItem.info._star - 2;
			}
			ShowFlagIcon(sItem);
			ManagerWorld.instanse._listStage[sItem._stageIndex - 1] = sItem;
		}
		// A 3-star clear while an extra stage is selected also spoils the flag.
		if (User._clearStage && Global._star.Value == 3 && ManagerWorld._selectStageEx >= 0)
		{
			_allFlower = false;
		}
		// Waits one frame per chapter index before building extra stages: chapter 0 waits none and
		// chapter 5 waits five frames.
		for (int l = 0; l < _chapterIndex; l++)
		{
			yield return null;
		}
		if (_tempStagesEx1.Length > 0)
		{
			// Finds the global stage number of the main marker this branch leaves from. If no
			// marker matches, selectIndex stays 0.
			int selectIndex = 0;
			for (int m = 1; m < _tempStages.Length - 1; m++)
			{
				if (_tempStagesEx1[0] == _tempStages[m])
				{
					selectIndex = m + _chapterBeforeStageIndex;
					break;
				}
			}
			for (int n = 1; n < _tempStagesEx1.Length; n++)
			{
				// The StagePosHelp type on the marker picks the prefab: bonus and diamond stages
				// use the bonus prefab.
				StageItemType type = _tempStagesEx1[n].GetComponent<StagePosHelp>()._type;
				StageItem sItem;
				if (type == StageItemType.eBonus || type == StageItemType.eDiamond)
				{
					sItem = NGUITools.AddChild(base.gameObject, ManagerWorld.instanse._objStageItemBonus).GetComponent<StageItem>();
				}
				else
				{
					sItem = NGUITools.AddChild(base.gameObject, ManagerWorld.instanse._objStageItem).GetComponent<StageItem>();
				}
				sItem._type = type;
				sItem._chapterIndex = _chapterIndex;
				// Read before the Add below, so it equals this item's position in the world-wide
				// extra list.
				sItem._localIndex = ManagerWorld.instanse._listStageEx.Count;
				sItem._stageIndex = selectIndex;
				sItem._stageExIndex = n;
				sItem._transform.position = _tempStagesEx1[n].transform.position;
				sItem._open = mission._state == ChapterState.eOpen;
				if (Global._firstLogin && ManagerWorld._firstRunWorld)
				{
					sItem._open = false;
				}
				// Matches saved data on the pair (main index, branch index); the first match wins.
				foreach (StageInfo item in MonoSingleton<ManagerData>.Instance._myProfile._stageListEx)
				{
					if (sItem._stageIndex == item._index && sItem._stageExIndex == item._indexEx)
					{
						sItem.info = item;
						break;
					}
				}
				if (sItem.info != null && sItem.info._star >= 3)
				{
					_numFlower += sItem.info._star - 2;
				}
				if (sItem._stageIndex - 1 <= myProfile._stagePos)
				{
					sItem._textStage.cachedTransform.localPosition = Vector3.up * -16f;
					// Only the Ex1 lane calls SetStartStage, for an unplayed eExStage.
					if (type == StageItemType.eExStage && sItem.info != null && sItem.info._star == 0)
					{
						sItem.SetStartStage();
					}
				}
				ManagerWorld.instanse._listStageEx.Add(sItem);
				_exStage.Add(sItem);
				// When the world's extra data is empty, an entry with only the two indices is
				// recorded for every extra stage created.
				if (ManagerWorld._emptyExStageData)
				{
					StageInfo exInfo = new StageInfo();
					exInfo._index = sItem._stageIndex;
					exInfo._indexEx = sItem._stageExIndex;
					ManagerWorld._exStageData.Add(exInfo);
				}
			}
		}
		if (_tempStagesEx2.Length > 0)
		{
			int selectIndex = 0;
			for (int m = 1; m < _tempStages.Length - 1; m++)
			{
				if (_tempStagesEx2[0] == _tempStages[m])
				{
					selectIndex = m + _chapterBeforeStageIndex;
					break;
				}
			}
			for (int n = 1; n < _tempStagesEx2.Length; n++)
			{
				StageItemType type = _tempStagesEx2[n].GetComponent<StagePosHelp>()._type;
				StageItem sItem;
				if (type == StageItemType.eBonus || type == StageItemType.eDiamond)
				{
					sItem = NGUITools.AddChild(base.gameObject, ManagerWorld.instanse._objStageItemBonus).GetComponent<StageItem>();
				}
				else
				{
					sItem = NGUITools.AddChild(base.gameObject, ManagerWorld.instanse._objStageItem).GetComponent<StageItem>();
				}
				sItem._type = type;
				sItem._chapterIndex = _chapterIndex;
				sItem._localIndex = ManagerWorld.instanse._listStageEx.Count;
				sItem._stageIndex = selectIndex;
				sItem._stageExIndex = n;
				sItem._transform.position = _tempStagesEx2[n].transform.position;
				sItem._open = mission._state == ChapterState.eOpen;
				if (Global._firstLogin && ManagerWorld._firstRunWorld)
				{
					sItem._open = false;
				}
				foreach (StageInfo item in MonoSingleton<ManagerData>.Instance._myProfile._stageListEx)
				{
					if (sItem._stageIndex == item._index && sItem._stageExIndex == item._indexEx)
					{
						sItem.info = item;
						break;
					}
				}
				if (sItem.info != null && sItem.info._star >= 3)
				{
					_numFlower += sItem.info._star - 2;
				}
				if (sItem._stageIndex - 1 <= myProfile._stagePos)
				{
					sItem._textStage.cachedTransform.localPosition = Vector3.up * -16f;
				}
				ManagerWorld.instanse._listStageEx.Add(sItem);
				_exStage.Add(sItem);
				if (ManagerWorld._emptyExStageData)
				{
					StageInfo exInfo = new StageInfo();
					exInfo._index = sItem._stageIndex;
					exInfo._indexEx = sItem._stageExIndex;
					ManagerWorld._exStageData.Add(exInfo);
				}
			}
		}
		// Cleared after the path types are chosen, so on the first run the chapter neither bobs in
		// Update nor gets an animal.
		if (Global._firstLogin && ManagerWorld._firstRunWorld)
		{
			_activeChapter = false;
		}
		else if (_activeChapter)
		{
			_haveAnimal = true;
			_animalStage = UnityEngine.Object.Instantiate(ManagerMenu.instance._objAnimalState).GetComponent<AnimalState>();
			_animalStage.transform.parent = _textureBody.cachedTransform;
			_animalStage.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			_animalStage.transform.localPosition = new Vector3(10f, 40f, 0f);
		}
		// A locked chapter loses its cloud unless User._clearChapter is set. An open chapter loses
		// both cloud and door. eNone keeps both.
		if (mission._state != ChapterState.eNone)
		{
			if (mission._state == ChapterState.eLock)
			{
				if (_cloud != null && !User._clearChapter)
				{
					UnityEngine.Object.Destroy(_cloud.gameObject);
					_cloud = null;
				}
			}
			else if (mission._state == ChapterState.eOpen)
			{
				if (_cloud != null)
				{
					UnityEngine.Object.Destroy(_cloud.gameObject);
					_cloud = null;
				}
				if (_door != null)
				{
					UnityEngine.Object.Destroy(_door.gameObject);
					_door = null;
				}
			}
		}
		// A door that is still present on an unplayable chapter is lowered by 10 units and
		// switched to the "mapdoor1" sprite.
		if (!_enablePlay && _door != null)
		{
			_door.transform.localPosition = Vector3.up * -10f;
			UISprite component = _door.GetChild(0).GetComponent<UISprite>();
			component.spriteName = "mapdoor1";
			component.MakePixelPerfect();
		}
		if (mission._missionState == ChapterMissionState.eProgress && mission._state == ChapterState.eOpen)
		{
			MissionGauseReflesh();
		}
		else
		{
			_missionRoot.SetActiveRecursively(state: false);
		}
		// The success marker stays visible only when the mission is complete and the chapter is
		// not active.
		if (mission._missionState != ChapterMissionState.eComplete || _activeChapter)
		{
			_missionSuccess.SetActiveRecursively(state: false);
		}
		startWorkEnd = true;
	}

	private void ShowFlagIcon(StageItem item)
	{
		// Shows the flag while the flag event is on, the flag count is below its maximum and
		// FlagEventManager reports the stage as not cleared.
		if (MonoSingleton<ManagerData>.Instance.IsFlagEvent() && !MonoSingleton<FlagEventManager>.Instance.IsCompleteMaxFlagCount() && MonoSingleton<FlagEventManager>.Instance.IsNotClearStage(item._stageIndex))
		{
			item.ShowFlag();
		}
	}

	private void MissionGauseReflesh()
	{
		ChapterMission chapterMission = MonoSingleton<ManagerData>.Instance._chapterMissionData[_chapterIndex];
		// Collection missions divide the profile's flowers by the star count of class target - 1,
		// so 30 flowers against 60 gives 0.5. Other missions divide progress by the target count.
		if (chapterMission._missionType == ChapterMissionType.eCollectionClass)
		{
			_missionGauge.value = (float)MonoSingleton<ManagerData>.Instance._myProfile._flower / (float)Global.GetStarInClass(chapterMission._missionTargetCount - 1);
		}
		else
		{
			_missionGauge.value = (float)chapterMission._allStageMissionPog1 / (float)chapterMission._missionTargetCount;
		}
	}

	public void ClearMissionChapter1()
	{
		ChapterMission chapterMission = MonoSingleton<ManagerData>.Instance._chapterMissionData[_chapterIndex];
		// Only animal rewards set _haveAnimal. When the profile _slot is 1, _growTs becomes the
		// first CDN animal's seed time plus the current time. The mission root is hidden for every
		// reward type.
		if (chapterMission._rewardType == ChapterMissionReward.eAnimal)
		{
			if (MonoSingleton<ManagerData>.Instance._myProfile._slot == 1)
			{
				MonoSingleton<ManagerData>.Instance._myProfile._growTs = ManagerCdn.instanse._animals.data[0].GetSeedTime() + Global.GetTime();
			}
			_haveAnimal = true;
			if (_animalStage != null)
			{
				_animalStage.ClearMissionChapter1();
			}
		}
		_missionRoot.SetActiveRecursively(state: false);
	}

	public void OnMissionChapter1()
	{
		// Creates a new AnimalState on every call, placed like the one in Start. The gauge reads
		// chapter 0's mission data, not this chapter's.
		_animalStage = UnityEngine.Object.Instantiate(ManagerMenu.instance._objAnimalState).GetComponent<AnimalState>();
		_animalStage.transform.parent = _textureBody.cachedTransform;
		_animalStage.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
		_animalStage.transform.localPosition = new Vector3(10f, 40f, 0f);
		if (_activeChapter)
		{
			ChapterMission chapterMission = MonoSingleton<ManagerData>.Instance._chapterMissionData[0];
			_missionRoot.SetActiveRecursively(state: true);
			_missionGauge.value = (float)chapterMission._allStageMissionPog1 / (float)chapterMission._missionTargetCount;
		}
	}

	private void OnDrawGizmos()
	{
		// Only _tempStages is null-checked. Each lane draws lines between consecutive markers and
		// spheres on the interior markers: red for main, yellow for Ex1, green for Ex2.
		if (_tempStages == null || _tempStages.Length <= 0)
		{
			return;
		}
		Gizmos.color = Color.red;
		for (int i = 0; i < _tempStages.Length - 1; i++)
		{
			Gizmos.DrawLine(_tempStages[i].transform.position, _tempStages[i + 1].transform.position);
			if (i > 0)
			{
				Gizmos.DrawWireSphere(_tempStages[i].transform.position, rStageSkip / 2f);
			}
		}
		Gizmos.color = Color.yellow;
		for (int j = 0; j < _tempStagesEx1.Length - 1; j++)
		{
			Gizmos.DrawLine(_tempStagesEx1[j].transform.position, _tempStagesEx1[j + 1].transform.position);
			if (j > 0)
			{
				Gizmos.DrawWireSphere(_tempStagesEx1[j].transform.position, rStageSkip / 2f);
			}
		}
		Gizmos.color = Color.green;
		for (int k = 0; k < _tempStagesEx2.Length - 1; k++)
		{
			Gizmos.DrawLine(_tempStagesEx2[k].transform.position, _tempStagesEx2[k + 1].transform.position);
			if (k > 0)
			{
				Gizmos.DrawWireSphere(_tempStagesEx2[k].transform.position, rStageSkip / 2f);
			}
		}
	}

	private void Update()
	{
		_timerPos += Global._deltaTime;
		if (_activeChapter)
		{
			// Keeps the body texture bobbing between y = -132 and -124.
			_textureBody.cachedTransform.localPosition = Vector3.up * (-128f + Mathf.Sin(_timerPos * 2f) * 4f);
		}
		if (_clearChapter)
		{
			// Odd chapters put the rainbow at x = 10 and even chapters at x = -10. It bobs 4 units
			// and tilts up to 4 degrees.
			if (_chapterIndex % 2 == 1)
			{
				_rainbow.cachedTransform.localPosition = new Vector3(10f, 80f + Mathf.Sin(_timerPos * 2f) * 4f, 0f);
			}
			else
			{
				_rainbow.cachedTransform.localPosition = new Vector3(-10f, 80f + Mathf.Sin(_timerPos * 2f) * 4f, 0f);
			}
			_rainbow.cachedTransform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(_timerPos) * 4f);
		}
		if (_cloud != null && _door != null)
		{
			// Keeps the cloud 6 units up or down from the door. It uses Time.time, not _timerPos.
			_cloud.localPosition = _door.localPosition + Vector3.up * Mathf.Sin(Time.time * 1.5f) * 6f;
		}
		// Distant chapters skipped in Start load their texture here, once both data loading and
		// world start have finished.
		if (!loadBodyTexture && ManagerData._dataSuccess && ManagerWorld._endWorldStart)
		{
			loadBodyTexture = true;
			if (!_endChapter)
			{
				_textureBody.mainTexture = Resources.Load("Chapter/map" + $"{_chapterIndex + 1:D2}") as Texture;
			}
		}
	}

	public void SelectMission()
	{
		// Global.CanClickButton and InitClickTime debounce repeated taps. The window opens only if
		// no WindowChapter exists yet.
		if (Global.CanClickButton())
		{
			Global.InitClickTime();
			if (!ManagerMenu.CheckOffineMessage() && ManagerWorld._endStart)
			{
				ManagerWorld._selectChapter = _chapterIndex;
				if (WindowChapter.instance == null)
				{
					WindowChapter._selectChapter = ManagerWorld._selectChapter;
					ManagerMenu.instance.OpenWindow("WindowChapter");
				}
			}
		}
	}

	public void NewChapterOpen()
	{
		_activeChapter = true;
		_chapterScale = Vector3.one * 1.2f;
		_textureBody.cachedTransform.localScale = _chapterScale;
		_missionRoot.SetActiveRecursively(state: true);
		MissionGauseReflesh();
		// The previous chapter must exist and hold an animal. The animal moves here with its local
		// position kept, and the previous chapter drops back to scale 1.
		Vector3 localPosition = ManagerWorld.instanse._listChapter[_chapterIndex - 1]._animalStage.transform.localPosition;
		_animalStage = ManagerWorld.instanse._listChapter[_chapterIndex - 1]._animalStage;
		ManagerWorld.instanse._listChapter[_chapterIndex - 1]._animalStage = null;
		_animalStage.transform.parent = _textureBody.cachedTransform;
		_animalStage.transform.localPosition = localPosition;
		ManagerWorld.instanse._listChapter[_chapterIndex - 1]._chapterScale = Vector3.one;
		ManagerWorld.instanse._listChapter[_chapterIndex - 1]._textureBody.cachedTransform.localScale = Vector3.one;
	}

	public void ClearChapter()
	{
		// Set before the coroutine starts, so Update begins animating the rainbow right away.
		_clearChapter = true;
		StartCoroutine(CoClearChapter());
	}

	private IEnumerator CoClearChapter()
	{
		Global.AudioPlay(Global._instanse._audioApple, AudioPriority.eOther);
		UnityEngine.Object.Instantiate(ManagerWorld.instanse._objEffectChapterClear);
		float startHeight = ManagerWorld.instanse.clearChapterHeight;
		Transform t = ManagerWorld.instanse._listChapter[_chapterIndex + 1]._transform;
		// The target is the next chapter's height: its local y, plus its parent's y, plus its body
		// texture's y. The next chapter must exist.
		float targetHeight = t.localPosition.y + t.parent.localPosition.y + ManagerWorld.instanse._listChapter[_chapterIndex + 1]._textureBody.cachedTransform.localPosition.y;
		// Splits 1.5 seconds across the markers; for example, 10 markers give 0.15 s each.
		float deltaTime = 1.5f / (float)_tempStages.Length;
		float pos = 0f;
		bool changePlant = false;
		_rainbow.GetComponent<WorldRainbowItem>().SetClear();
		for (int i = 0; i < _tempStages.Length; i++)
		{
			_path._listType[0][i] = 2;
			_path.Invalidate(alsoMoveObjects: false);
			// Decorations switch once, when the sixth marker turns.
			if (i > 4 && !changePlant)
			{
				changePlant = true;
				foreach (WorldDecoItem deco in _decoList)
				{
					deco.SetClear();
				}
			}
			float timer = 0f;
			while (true)
			{
				timer += Global._deltaTime;
				if (!(timer <= deltaTime))
				{
					break;
				}
				pos += Global._deltaTime;
				// pos runs across all markers and is clamped to 1, so the eased scroll reaches its
				// end after one second of accumulated time.
				ManagerWorld.instanse.clearChapterHeight = Mathf.Lerp(startHeight, targetHeight, Mathf.Sin(Global.PI90 * Mathf.Clamp01(pos)));
				yield return null;
			}
		}
		for (int j = 0; j < _tempStagesEx1.Length; j++)
		{
			_path._listType[1][j] = 2;
		}
		for (int k = 0; k < _tempStagesEx2.Length; k++)
		{
			_path._listType[2][k] = 2;
		}
		_path.Invalidate(alsoMoveObjects: false);
		// Snaps to the exact target, because the eased value may stop just short of it.
		ManagerWorld.instanse.clearChapterHeight = targetHeight;
		yield return null;
	}

	public void OpenChapter()
	{
		StartCoroutine(CoOpenChapter());
	}

	private IEnumerator CoOpenChapter()
	{
		Global.AudioPlay(Global._instanse._audioCreateRoad, AudioPriority.eSystem);
		// Main markers turn to type 0 one by one, 0.1 s apart. Interior markers restyle the
		// StageItem in the world slot that Start stored for them.
		for (int i = 0; i < _tempStages.Length; i++)
		{
			_path._listType[0][i] = 0;
			_path.Invalidate(alsoMoveObjects: false);
			if (i > 0 && i < _tempStages.Length - 1)
			{
				StageItem stage = ManagerWorld.instanse._listStage[i + _chapterBeforeStageIndex - 1];
				stage._textStage.cachedGameObject.SetActive(value: true);
				stage._spriteGround.spriteName = "map_noClear";
				stage._spriteGround.MakePixelPerfect();
			}
			yield return new WaitForSeconds(0.1f);
		}
		int exStateCount = 0;
		// The extra lanes change within a single frame. exStateCount walks _exStage in
		// Ex1-then-Ex2 order, with one step per non-first marker.
		for (int j = 0; j < _tempStagesEx1.Length; j++)
		{
			_path._listType[1][j] = 0;
			_path.Invalidate(alsoMoveObjects: false);
			if (j > 0 && j < _tempStagesEx1.Length)
			{
				StageItem stage = _exStage[exStateCount];
				if (stage._textStage != null)
				{
					stage._textStage.cachedGameObject.SetActive(value: true);
				}
				stage._spriteGround.spriteName = "map_noClear";
				stage._spriteGround.MakePixelPerfect();
				exStateCount++;
			}
		}
		for (int k = 0; k < _tempStagesEx2.Length; k++)
		{
			_path._listType[2][k] = 0;
			_path.Invalidate(alsoMoveObjects: false);
			if (k > 0 && k < _tempStagesEx2.Length)
			{
				StageItem stage = _exStage[exStateCount];
				if (stage._textStage != null)
				{
					stage._textStage.cachedGameObject.SetActive(value: true);
				}
				stage._spriteGround.spriteName = "map_noClear";
				stage._spriteGround.MakePixelPerfect();
				exStateCount++;
			}
		}
		yield return null;
	}

	private void BtnRace()
	{
		// Both message buttons open their window only when no WindowMessage is already shown.
		if (WindowMessage.instance == null)
		{
			WindowMessage component = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
			component._textureName = "Race";
			component._message = Global._instanse.GetString(EString.eInfo_Racing);
		}
	}

	private void BtnDoorEnd()
	{
		if (WindowMessage.instance == null)
		{
			WindowMessage component = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
			component._textureName = "message_lock";
			component._message = Global._instanse.GetString(EString.eMessageBox_ChapterLock);
		}
	}

	private void BtnDoor()
	{
		if (!_enablePlay)
		{
			if (WindowMessage.instance == null)
			{
				WindowMessage component = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
				component._textureName = "message_lock";
				component._message = Global._instanse.GetString(EString.eMessageBox_ChapterLock);
			}
		}
		else if (MonoSingleton<ManagerData>.Instance._chapterMissionData[_chapterIndex]._state == ChapterState.eLock && !ManagerMenu.CheckOffineMessage())
		{
			Transform chapterTransform = ManagerWorld.instanse._listChapter[_chapterIndex]._transform;
			Transform nextChapterTransform = ManagerWorld.instanse._listChapter[_chapterIndex + 1]._transform;
			// Scrolls to 30% of the way from this chapter to the next, plus the parent offset. For
			// example, y = 100 and next y = 500 with parent 0 give 220.
			float screenPos = chapterTransform.localPosition.y + ((nextChapterTransform.localPosition.y - chapterTransform.localPosition.y) * 0.3f) + chapterTransform.parent.transform.localPosition.y;
			ManagerWorld.instanse.ScrollWorld(screenPos);
			ManagerWorld._selectChapter = _chapterIndex;
			if (WindowDoor.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowDoor");
			}
		}
	}
}

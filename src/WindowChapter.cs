/*
 * Shows the mission popup for the chapter in the static _selectChapter. Awake loads localized
 * chapter text from a JSON resource before Start reads it. Start then shows either the running
 * mission with a progress bar and count, or the cleared state with an optional particle effect,
 * and in both cases the reward icon. CoPhotoLoad fetches a chapter image from Global.cdnAddress
 * while Update animates a loading label, which the coroutine removes when done. Both buttons
 * re-show WindowReady's animal if that window is open, then close this one.
 */
using System;
using System.Collections;
using JsonFx.Json;
using UnityEngine;

public class WindowChapter : WindowBase
{
	[NonSerialized]
	public StringChapterMisson _stringChapterMissionData;

	[NonSerialized]
	public Transform _transform;

	/// <summary>
	/// Zero-based chapter index; the shown text adds 1, so index 0 reads as chapter 1.
	/// </summary>
	public static int _selectChapter;

	private ChapterMission _mission;

	public UITexture _textureClear;

	public UITexture _textureInfo;

	public UILabel _textInfo;

	public UISlider _sliderProg;

	public UILabel _textProg;

	public UILabel _textTitle;

	public UILabel _textArea;

	/// <summary>
	/// When true in the cleared state, Start spawns a particle effect and plays the clear sound;
	/// OnDestroy resets it.
	/// </summary>
	public static bool _clear;

	private GameObject _particle;

	public UILabel _rewardCount;

	public UISprite _rewardType;

	public GameObject _reward;

	public UILabel _textReward;

	public UILabel _textOK;

	public UILabel _textObject;

	public UILabel _textLoading;

	private Texture imgChapter;

	public static WindowChapter instance;

	public WindowChapter()
	{
	}

	private void Awake()
	{
		base.Awake();
		instance = this;
		_transform = base.transform;
		SetChapterMissionStringData();
	}

	private void Start()
	{
		base.Start();
		string text = string.Empty;
		// _selectChapter must be a valid index for both _chapterMissionData and the loaded text
		// list.
		_mission = MonoSingleton<ManagerData>.Instance._chapterMissionData[_selectChapter];
		if (Global.systemLanguage == CurrLang.eJapan)
		{
			_textArea.spacingX = -2;
		}
		else
		{
			_textArea.spacingX = 0;
		}
		_textArea.text = Global._instanse.GetString(EString.ChapterAreaTitle).Replace("[0]", (_selectChapter + 1).ToString());
		_textTitle.text = Global._instanse.GetString(EString.ChapterTargetTitle).Replace("[0]", (_selectChapter + 1).ToString());
		if (_mission._missionState == ChapterMissionState.eStart)
		{
			_textObject.text = _stringChapterMissionData._data[_selectChapter].title;
			_textInfo.text = _stringChapterMissionData._data[_selectChapter].subTitle;
			// Image names use a three-digit chapter number, so index 4 gives chapterInfo005.
			text = "chapterInfo" + string.Format("{0:D3}", _selectChapter + 1);
			// Class missions compare the profile's flowers with Global.GetStarInClass for the
			// target minus one. Other types use progress over target, so 12 of 30 gives 0.4 and
			// the text 12/30.
			if (_mission._missionType == ChapterMissionType.eCollectionClass)
			{
				_sliderProg.value = (float)MonoSingleton<ManagerData>.Instance._myProfile._flower / (float)Global.GetStarInClass(_mission._missionTargetCount - 1);
			}
			else
			{
				_sliderProg.value = (float)_mission._allStageMissionPog1 / (float)_mission._missionTargetCount;
			}
			if (_mission._missionType == ChapterMissionType.eAllStageClear)
			{
				_textProg.text = _mission._allStageMissionPog1 + "/" + _mission._missionTargetCount;
			}
			else if (_mission._missionType == ChapterMissionType.eCollectionDuck)
			{
				_textProg.text = _mission._allStageMissionPog1 + "/" + _mission._missionTargetCount;
			}
			else if (_mission._missionType == ChapterMissionType.eCollectionCandy)
			{
				_textProg.text = _mission._allStageMissionPog1 + "/" + _mission._missionTargetCount;
			}
			else if (_mission._missionType == ChapterMissionType.eCollectionClass)
			{
				_textProg.text = MonoSingleton<ManagerData>.Instance._myProfile._flower + "/" + Global.GetStarInClass(_mission._missionTargetCount - 1);
			}
			else if (_mission._missionType == ChapterMissionType.eCollectionFlower)
			{
				_textProg.text = _mission._allStageMissionPog1 + "/" + _mission._missionTargetCount;
			}
			else if (_mission._missionType == ChapterMissionType.eCollectionFlowerStar)
			{
				_textProg.text = _mission._allStageMissionPog1 + "/" + _mission._missionTargetCount;
			}
			else
			{
				_textProg.text = _mission._allStageMissionPog1 + "/" + _mission._missionTargetCount;
			}
			// A running mission shows no clear stamp, so that texture is destroyed.
			UnityEngine.Object.Destroy(_textureClear.gameObject);
			_textureClear = null;
		}
		else
		{
			_textObject.text = Global._instanse.GetString(EString.Chapter_Title_MissionClear);
			if (_clear)
			{
				_particle = UnityEngine.Object.Instantiate(ManagerMenu.instance._objParticle);
				// A render queue of 4000, Unity's Overlay value, draws the particle after ordinary
				// geometry.
				_particle.transform.GetChild(0).gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 4000;
				Global.AudioPlay(Global._instanse._audioCallClearStage, AudioPriority.eSystem);
			}
			// Removes the whole progress row and moves the reward to x = 50 to fill the gap.
			UnityEngine.Object.Destroy(_sliderProg.transform.parent.gameObject);
			Vector3 localPosition = _reward.transform.localPosition;
			localPosition.x = 50f;
			_reward.transform.localPosition = localPosition;
			_textInfo.text = _stringChapterMissionData._data[_selectChapter].clearMessage;
			text = "chapterClear" + string.Format("{0:D3}", _selectChapter + 1);
		}
		_textOK.text = Global._instanse.GetString(EString.Btn_OK);
		_textReward.text = Global._instanse.GetString(EString.item_Reward) + ":";
		_rewardCount.text = _mission._rewardCount.ToString();
		if (_mission._rewardType == ChapterMissionReward.eFlower)
		{
			_rewardType.spriteName = "reward_flower";
		}
		else if (_mission._rewardType == ChapterMissionReward.eAnimal)
		{
			_rewardType.spriteName = "reward_ticket";
		}
		else if (_mission._rewardType == ChapterMissionReward.eCherry)
		{
			_rewardType.spriteName = "reward_cherry";
		}
		else if (_mission._rewardType == ChapterMissionReward.eJewel)
		{
			_rewardType.spriteName = "reward_diamond";
		}
		else if (_mission._rewardType == ChapterMissionReward.eClover)
		{
			_rewardType.spriteName = "reward_clover";
		}
		_rewardType.MakePixelPerfect();
		_rewardType.cachedTransform.localScale = Vector3.one * 1.2f;
		// Hides the reward row when the mission gives no reward or a count of zero.
		if (_mission._rewardType == ChapterMissionReward.eReward_None || _mission._rewardCount == 0)
		{
			_rewardType.gameObject.SetActive(false);
			_rewardCount.gameObject.SetActive(false);
			_textReward.gameObject.SetActive(false);
		}
		StartCoroutine(CoPhotoLoad(text));
	}

	/// <summary>
	/// Pumps PhotoHelp's loader by hand and forwards each yielded value, so its waits still happen;
	/// a non-null final Current is taken as the loaded texture.
	/// </summary>
	private IEnumerator CoPhotoLoad(string in_name)
	{
		string path = Global.cdnAddress + "/chapter/" + in_name;
		IEnumerator e = PhotoHelp.WWW_LoadImage(path, false);
		while (e.MoveNext())
		{
			yield return e.Current;
		}
		if (e.Current != null)
		{
			imgChapter = e.Current as Texture;
			_textureInfo.material = null;
			_textureInfo.mainTexture = (Texture2D)imgChapter;
			_textureInfo.MakePixelPerfect();
		}
		// Runs whether or not the image arrived, and nulling _textLoading also stops Update's dot
		// animation.
		UnityEngine.Object.Destroy(_textLoading.gameObject);
		_textLoading = null;
	}

	private new void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true, null);
	}

	private void Update()
	{
		if (_textLoading != null)
		{
			string text = "LOADING";
			// PingPong over 3 cycles between 0 and 3 dots: at time 0.4 the value is 2, and at 0.8
			// it bounces back to 2.
			int num = Mathf.RoundToInt(Mathf.PingPong(Time.time * 5f, 3f));
			for (int i = 0; i < num; i++)
			{
				text += '.';
			}
			_textLoading.text = text;
		}
	}

	private void OnDestroy()
	{
		// Resets the clear flag so a later opening shows no effect unless it is set again, and
		// removes the particle, which is not parented to the window.
		_clear = false;
		UnityEngine.Object.Destroy(_particle);
		instance = null;
	}

	private void BtnOk()
	{
		// Both buttons do the same thing: refresh the animal on an open ready window, then close
		// this one.
		if (WindowReady.instance != null)
		{
			WindowReady.instance.ShowAnimal();
		}
		ManagerMenu.instance.DestroyWindow(this, false, null);
	}

	private void BtnClose()
	{
		if (WindowReady.instance != null)
		{
			WindowReady.instance.ShowAnimal();
		}
		ManagerMenu.instance.DestroyWindow(this, false, null);
	}

	private void SetChapterMissionStringData()
	{
		// English is the default, while Japanese, Taiwan and Thailand each load their own JSON
		// resource.
		string path = "chapterMissionE";
		if (Global.systemLanguage == CurrLang.eJapan)
		{
			path = "chapterMissionJ";
		}
		else if (Global.systemLanguage == CurrLang.eTaiwan)
		{
			path = "chapterMissionTa";
		}
		else if (Global.systemLanguage == CurrLang.eThailand)
		{
			path = "chapterMissionTh";
		}
		TextAsset textAsset = Resources.Load(path) as TextAsset;
		StringChapterMisson stringChapterMissionData = JsonReader.Deserialize<StringChapterMisson>(textAsset.text);
		_stringChapterMissionData = stringChapterMissionData;
	}
}

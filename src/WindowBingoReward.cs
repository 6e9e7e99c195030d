/*
 * Shows the reward popup after a bingo event. Init stores the reward list and clear type, and
 * RefreshUI removes old reward items and plays the matching Spine intro. When the intro's track
 * ends, the End handler lays out one ItemBingoReward per reward in a centred row. For a plain
 * bingo it also pops the window in and reveals the OK button, while the other types switch to a
 * looping animation. With no clear type the rewards show at once under the bonus title, and BtnOK
 * clears the bingo event flag and closes.
 */
using Spine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowBingoReward : WindowBase
{
	public enum BingoClearType
	{
		NONE = 0,
		BINGO = 1,
		BINGO_COMPLETE = 2,
		LUCKY = 3
	}

	private const string START_ANIMATION_NAME = "start";

	private const string LOOP_ANIMATION_NAME = "loop";

	private const string TITLE_IMG_PATH = "Event/Bingo/";

	private const string TITLE_IMG_REWARD_BONUS_NAME = "reward_bonus";

	private const string TITLE_IMG_REWARD_NAME = "reward";

	private readonly Vector3 TITLE_INIT_POS = new Vector3(0f, -73.22f, 0f);

	private readonly Vector3 LUCKY_REWARD_TITLE_POS = new Vector3(0f, 43.62f, 0f);

	private readonly Vector3 COMPELET_REWARD_TITLE_POS = new Vector3(0f, -35f, 0f);

	[SerializeField]
	private GameObject rewardPanel;

	[SerializeField]
	private GameObject itemReward;

	[SerializeField]
	private GameObject bingoCompleteSpineObj;

	[SerializeField]
	private GameObject luckySpineObj;

	[SerializeField]
	private GameObject bingoSpineObj;

	[SerializeField]
	private GameObject okButtonObj;

	[SerializeField]
	private UITexture clippingTexture;

	[SerializeField]
	private UITexture titleTexture;

	[SerializeField]
	private UILabel textOK;

	private bool isGetMatchReward;

	private bool canClose;

	private SkeletonAnimation bingoAnimation;

	private BingoClearType bingoClearType = BingoClearType.NONE;

	public static WindowBingoReward instance;

	private List<ItemBingoReward> bingoRewardItems = new List<ItemBingoReward>();

	private List<BingoClearReward> bingoRewardData = new List<BingoClearReward>();

	public WindowBingoReward()
	{
	}

	private void Awake()
	{
		base.Awake();
		instance = this;
	}

	private void Start()
	{
		textOK.text = Global._instanse.GetString(EString.Btn_OK);
	}

	private void SetRewardTitleBonusTexture()
	{
		titleTexture.gameObject.SetActive(true);
		titleTexture.mainTexture = (Resources.Load("Event/Bingo/reward_bonus") as Texture);
		titleTexture.MakePixelPerfect();
	}

	private void SetRewardTitleTexture()
	{
		titleTexture.gameObject.SetActive(true);
		titleTexture.mainTexture = (Resources.Load("Event/Bingo/reward") as Texture);
		titleTexture.MakePixelPerfect();
	}

	/// <summary>
	/// Must run before RefreshUI, which reads bingoClearType; without it the NONE path is taken.
	/// </summary>
	public void Init(List<BingoClearReward> rewardDatas, BingoClearType type)
	{
		_panel.depth = 6;
		bingoRewardData = rewardDatas;
		bingoClearType = type;
	}

	private new void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true, null);
	}

	/// <summary>
	/// Destroys items from any earlier call first, because RefreshRewardGift only appends.
	/// </summary>
	public void RefreshUI()
	{
		foreach (ItemBingoReward bingoRewardItem in bingoRewardItems)
		{
			UnityEngine.Object.Destroy(bingoRewardItem.gameObject);
		}
		bingoRewardItems.Clear();
		ShowAnimation(bingoClearType);
	}

	private void ShowAnimation(BingoClearType type)
	{
		GameObject gameObject = null;
		// NONE adds no Spine object, so gameObject stays null and the method returns right after
		// showing the gifts directly.
		switch (type)
		{
		case BingoClearType.LUCKY:
			gameObject = NGUITools.AddChild(base._window.gameObject, luckySpineObj);
			break;
		case BingoClearType.BINGO:
			// A plain bingo hides the clipping texture and the OK button until its intro finishes.
			UpdateClippingTextureEnable(false);
			UpdateOkButtonEnable(false);
			gameObject = NGUITools.AddChild(base._window.gameObject, bingoSpineObj);
			break;
		case BingoClearType.BINGO_COMPLETE:
			gameObject = NGUITools.AddChild(base._window.gameObject, bingoCompleteSpineObj);
			WindowBingo.instance.ShowBingoCompleteEffect();
			break;
		default:
			SetRewardTitleBonusTexture();
			RefreshRewardGift();
			break;
		}
		if (!(gameObject != null))
		{
			return;
		}
		bingoAnimation = gameObject.GetComponent<SkeletonAnimation>();
		bingoAnimation.GetComponent<Renderer>().sortingOrder = 1;
		if (type == BingoClearType.LUCKY)
		{
			bingoAnimation.transform.localPosition = LUCKY_REWARD_TITLE_POS;
		}
		else if (type == BingoClearType.BINGO_COMPLETE)
		{
			bingoAnimation.transform.localPosition = COMPELET_REWARD_TITLE_POS;
		}
		else
		{
			bingoAnimation.transform.localPosition = TITLE_INIT_POS;
		}
		// A plain bingo reveals everything when the intro ends: gifts, window pop-in, reward
		// title, clipping texture, OK button and sound.
		if (type == BingoClearType.BINGO)
		{
			bingoAnimation.state.End += (state, trackIndex) =>
			{
				if (type != BingoClearType.BINGO_COMPLETE)
				{
					RefreshRewardGift();
				}
				ShowPopupBase();
				SetRewardTitleTexture();
				UpdateClippingTextureEnable(true);
				UpdateOkButtonEnable(true);
				playRewardSound();
			};
		}
		else
		{
			// For lucky and complete, the handler restarts on the looping clip; a completed bingo
			// builds no gifts here.
			bingoAnimation.state.End += (state, trackIndex) =>
			{
				if (type != BingoClearType.BINGO_COMPLETE)
				{
					RefreshRewardGift();
				}
				bingoAnimation.Reset();
				bingoAnimation.state.SetAnimation(0, "loop", true);
			};
		}
		// Played once without looping, so the track ends and the End handler above runs.
		bingoAnimation.state.SetAnimation(0, "start", false);
	}

	private void RefreshRewardGift()
	{
		// Null or empty data adds nothing, but any existing items are still laid out again below.
		if (bingoRewardData != null && bingoRewardData.Count > 0)
		{
			foreach (BingoClearReward bingoRewardDatum in bingoRewardData)
			{
				ItemBingoReward component = NGUITools.AddChild(rewardPanel, itemReward).GetComponent<ItemBingoReward>();
				component.SetRewardData(bingoRewardDatum);
				bingoRewardItems.Add(component);
			}
		}
		for (int i = 0; i < bingoRewardItems.Count; i++)
		{
			// Items are spaced 130 units apart and centred on x = 0, so three items sit at -130, 0
			// and 130.
			bingoRewardItems[i].transform.localPosition = new Vector3((0f - 130f) * ((float)bingoRewardItems.Count - 1f) / 2f + (float)i * 130f, 0f, 0f);
		}
	}

	private void UpdateClippingTextureEnable(bool isEnabled)
	{
		clippingTexture.gameObject.SetActive(isEnabled);
	}

	private void UpdateOkButtonEnable(bool isEnabled)
	{
		okButtonObj.gameObject.SetActive(isEnabled);
	}

	private void BtnOK()
	{
		// Clears the event flag on ManagerBingo before the window is destroyed.
		MonoSingleton<ManagerBingo>.Instance.IsOnEvent = false;
		ManagerMenu.instance.DestroyWindow(this, false, null);
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void playRewardSound()
	{
		Global.AudioPlay(Global._instanse._audioApple, AudioPriority.eSystem);
	}

	/// <summary>
	/// Shrinks the window to 0.7 and tweens it back to full size over 0.4 s with an overshooting
	/// ease, while the panel fades in alongside.
	/// </summary>
	private void ShowPopupBase()
	{
		base._window.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.4f);
		hashtable.Add("scale", new Vector3(1f, 1f, 1f));
		hashtable.Add("delay", 0.01f);
		hashtable.Add("islocal", true);
		hashtable.Add("easetype", iTween.EaseType.easeOutBack);
		iTween.ScaleTo(base._window, hashtable);
		StartCoroutine(StartAlphaRoutine());
	}

	private IEnumerator StartAlphaRoutine()
	{
		float timer = 0.01f;
		while (timer < 1f)
		{
			// The timer grows by unscaled delta times alphaSpeed, so the fade ignores
			// Time.timeScale; with alphaSpeed 2 it would take about half a second.
			timer += Global._deltaTimeNoScale * alphaSpeed;
			if (_panel != null)
			{
				_panel.alpha = timer;
			}
			yield return null;
		}
		// The last step can overshoot 1, so alpha is pinned to exactly 1.
		if (_panel != null)
		{
			_panel.alpha = 1f;
		}
		yield return null;
	}
}

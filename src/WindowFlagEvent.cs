/*
 * Builds the flag-event popup when it starts, filling it from FlagEventManager. It sets the
 * description labels, background, progress bar and step marker, a countdown, two alerts, two
 * reward buttons, and a mission panel while the max flag count is incomplete. Start's order
 * matters because SetProgressData moves progressStepLabel, whose x the alerts and step button then
 * copy. Reward clicks come back here to refresh the matching FlagAlert. Closing hides the max
 * alert's animal when an animal reward is pending.
 */
using UnityEngine;
using System.Collections;

public class WindowFlagEvent : WindowBase {

	public static WindowFlagEvent Instance;
	
	private const string YELLOW_COLOR = "[ffd800]";
	
	private const float PROGRESS_LABEL_POSITION_Y = -26f;
	private const float POSITION_PADDING = 9f;
	
	/// <summary>
	/// There is one step reward and one max-step reward: in ShowRewardButton and ShowRewardAlert,
	/// index 0 builds the step item and index 1 builds the max item.
	/// </summary>
	private const int REWARD_COUNT = 2;
	
	[SerializeField]
	private GameObject rewardButtonObj;
	[SerializeField]
	private GameObject alertObj;
	
	[SerializeField]
	private GameObject eventMissionObj;
	
	[SerializeField]
	private UILabel timeLimitedLabel;
	
	[SerializeField]
	private UILabel progressLabel;
	[SerializeField]
	private UILabel progressStepLabel;
	[SerializeField]
	private UILabel progressMaxLabel;
	
	[SerializeField]
	private UISprite shadowSprite;
	
	[SerializeField]
	private UITexture backgroundTexture;
	
	[SerializeField]
	private UIProgressBar flagProgress;
	
	private FlagRewardButton stepRewardButton;
	private FlagRewardButton maxRewardButton;
	
	[System.NonSerialized]
	public FlagAlert stepRewardAlert;
	[System.NonSerialized]
	public FlagAlert maxRewardAlert;
	
	private UIPanel panel;
	
	private void Awake () {
		
		base.Awake ();
		
		Instance = this;
		
		panel = GetComponent<UIPanel>();
	}
	
	private void Start () {
		
		base.Start ();
		
		SetDesc ();
		SetBackgroundTexture ();
		SetProgressData ();
		ShowLimitedTime ();
		
		ShowRewardAlert ();
		ShowRewardButton ();
		
		ShowMission ();		
	}
	
	private void ShowMission () {
		
		if (MonoSingleton<FlagEventManager>.Instance.IsCompleteMaxFlagCount () == false) {
			
			GameObject missionObj = NGUITools.AddChild (_window.gameObject, eventMissionObj);
			
			FlagEventMission mission = missionObj.GetComponent<FlagEventMission>();
			
			mission.Init ();
		}
		
		// The shadow sprite is active exactly when the mission panel above was added.
		shadowSprite.cachedGameObject.SetActive (MonoSingleton<FlagEventManager>.Instance.IsCompleteMaxFlagCount () == false);
	}
	
	public UIPanel GetPanel () {
		
		return panel;
	}
	
	private void ShowRewardButton () {
		
		for (int i = 0; i < REWARD_COUNT; i++) {
			
			// Each button is created under the progress bar at its label's x, and the max button
			// gets the same POSITION_PADDING as its alert so the two line up.
			GameObject currentButtonObj = NGUITools.AddChild (flagProgress.gameObject, rewardButtonObj);
			
			if (i == 0) {
				
				stepRewardButton = currentButtonObj.GetComponent<FlagRewardButton>();
				stepRewardButton.Init (progressStepLabel.cachedTransform.localPosition.x, OnStepRewardClicked);
			}
			else {
				
				maxRewardButton = currentButtonObj.GetComponent<FlagRewardButton>();
				maxRewardButton.Init (
					progressMaxLabel.cachedTransform.localPosition.x + POSITION_PADDING, 
					OnMaxRewardClicked, false);
			}
		}
	}
		
	private void OnMaxRewardClicked () {
		
		maxRewardAlert.UpdateData ();
		maxRewardAlert.UpdateCheckSprite ();
		
		// After the max alert refreshes, an animal reward is also fetched if the manager reports
		// one.
		if (MonoSingleton<FlagEventManager>.Instance.IsAnimalReward ()) {
			
			MonoSingleton<FlagEventManager>.Instance.GetAnimalReward ();
		}
	}
	
	private void SendGrowthyGachaLog () {
		
		MonoSingleton<ManagerData>.Instance.SendGachaLogGrowthyData (GachaCodeType.FlagEvent, MonoSingleton<FlagEventManager>.Instance.GetAnimalNumber ());
	}
		
	private void OnStepRewardClicked () {
		
		stepRewardAlert.UpdateData ();
		stepRewardAlert.UpdateCheckSprite ();
	}
	
	private void ShowRewardAlert () {
		
		for (int i = 0; i < REWARD_COUNT; i++) {
			
			GameObject alertInstance = NGUITools.AddChild (flagProgress.gameObject, alertObj);
			
			if (i == 0) {
				
				float xPosition = progressStepLabel.cachedTransform.localPosition.x;
				
				stepRewardAlert = alertInstance.GetComponent<FlagAlert>();
				stepRewardAlert.Init (xPosition, true);
			}
			else {
				
				float xPosition = progressMaxLabel.cachedTransform.localPosition.x + POSITION_PADDING;
				
				maxRewardAlert = alertInstance.GetComponent<FlagAlert>();
				maxRewardAlert.Init (xPosition, false);
			}
		}
	}
	
	private void SetDesc () {
		
		// Produces text such as "[ffd800]3[-]/10", NGUI colour markup that shows the current count
		// in yellow, then the max count.
		this.progressLabel.text = YELLOW_COLOR
			+ MonoSingleton<FlagEventManager>.Instance.GetCurrentStepCount ()
			+ "[-]/"
			+ MonoSingleton<FlagEventManager>.Instance.GetMaxStepCount ();
		
		this.progressStepLabel.text = MonoSingleton<FlagEventManager>.Instance.GetStepCount ().ToString ();
		this.progressMaxLabel.text = MonoSingleton<FlagEventManager>.Instance.GetMaxStepCount ().ToString ();
	}
	
	private void ShowLimitedTime () {
		
		StartCoroutine (DoShowLimitedTime ());
	}
		
	/// <summary>
	/// Writes the remaining time and waits one second. Unless TimeHelper.IsLimitedTime returns true
	/// for the manager's time, it restarts itself and waits on the new run, so each refresh nests
	/// one more coroutine.
	/// </summary>
	private IEnumerator DoShowLimitedTime () {
		
		this.timeLimitedLabel.text = Global._instanse.GetString (EString.eLeftTime) 
			+ " : " 
			+ MonoSingleton<FlagEventManager>.Instance.GetLimitedTime ();
		
		yield return (new WaitForSeconds (1f));
		
		if (TimeHelper.IsLimitedTime (MonoSingleton<FlagEventManager>.Instance.GetTime ())) {
			
			yield break;
		}
		
		yield return StartCoroutine (DoShowLimitedTime ());
	}
		
	private void SetBackgroundTexture () {
		
		this.backgroundTexture.mainTexture = MonoSingleton<FlagEventManager>.Instance.GetPopupTexture ();
		this.backgroundTexture.MakePixelPerfect ();
	}
	
	private void SetProgressData () {
		
		flagProgress.value = MonoSingleton<FlagEventManager>.Instance.GetCurrentStepCount () / MonoSingleton<FlagEventManager>.Instance.GetMaxStepCount ();
		
		progressStepLabel.cachedTransform.localPosition = GetStepPosition (MonoSingleton<FlagEventManager>.Instance.GetStepCount ());
	}
		
	public void OnCloseClick () {
		
		// The max alert's animal is hidden only when an animal reward is pending, and always
		// before the window is destroyed.
		if (MonoSingleton<FlagEventManager>.Instance.IsAnimalReward ()) {
			
			maxRewardAlert.HideAnimal ();
		}
		
		ManagerMenu.instance.DestroyWindow (this);
	}
	
	/// <summary>
	/// Distance per step is the bar width divided by max step count, multiplied by stepCount.
	/// Counts up to half the max get POSITION_PADDING. Example: width 600, max 10, stepCount 3
	/// gives 60 * 3 = 180; since 3 &lt;= 5, x = 189 and y = -26.
	/// </summary>
	private Vector2 GetStepPosition (float stepCount) {
		
		float progressLabelWidth = this.flagProgress.foregroundWidget.width;
		float stepPosition = progressLabelWidth / MonoSingleton<FlagEventManager>.Instance.GetMaxStepCount ();
		
		float resultPosition = stepPosition * stepCount;
				
		if (stepCount <= MonoSingleton<FlagEventManager>.Instance.GetMaxStepCount () / 2f) {
			
			resultPosition += POSITION_PADDING;
		}
		
		return new Vector2 (resultPosition, PROGRESS_LABEL_POSITION_Y);		
	}
}

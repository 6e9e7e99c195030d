/*
 * Shows one of two flag-event reward buttons on a progress bar: the step reward or the max-step
 * reward. Init positions the button and asks FlagEventManager about that reward. If it is already
 * claimed, the button destroys itself; otherwise its collider and sprite follow whether the reward
 * is available. OnRewardClick sends getFlagEventReward.php through ManagerCommand. A successful
 * reply updates the manager's claimed flags, shows a message, runs the owner's callback and
 * removes the button.
 */
using UnityEngine;
using JsonFx.Json;

public class FlagRewardButton : MonoBehaviour {
	
	private const string COMMAND_FLAG_EVENT_REWARD = "getFlagEventReward.php";
	
	private const string BUTTON_OFF_SPRITE_NAME = "flowerevent_rewardBT0";
	private const string BUTTON_ON_SPRITE_NAME = "flowerevent_rewardBT1";
	
	private const float BUTTON_POSITION_Y = -65f;
	
	private System.Action OnDone { get; set; }
	private System.Action OnClick;
	
	private Transform cachedTransform;
	
	[SerializeField]
	private UISprite buttonSprite;
	private BoxCollider boxCollider;
	
	private	bool isStepReward;

	private void Awake () {
	
		cachedTransform = gameObject.transform;
		boxCollider = gameObject.GetComponent<BoxCollider>();
	}
	
	public void Init (float posX, System.Action onClick, bool isStepReward = true) {
		
		this.isStepReward = isStepReward;
		
		// The collider stays off until UpdateButtonEnable decides, and Init relies on Awake having
		// already cached boxCollider and cachedTransform.
		this.boxCollider.enabled = false;
		this.OnDone = null;
		OnClick = null;
		
		if (onClick != null) {
			
			this.OnClick = onClick;
		}

		UpdateButtonPosition (posX);
		UpdateButtonEnable ();
	}

	private void UpdateButtonPosition (float posX) {
		
		this.cachedTransform.localPosition = new Vector2 (posX, BUTTON_POSITION_Y);
	}
	
	private void ButtonEnable (bool isEnabled) {
		
		boxCollider.enabled				= isEnabled;
		this.buttonSprite.spriteName = isEnabled ? 
			BUTTON_ON_SPRITE_NAME : BUTTON_OFF_SPRITE_NAME;
	}
	
	private void UpdateButtonEnable () {
		
		if (this.isStepReward) {
			
			if (MonoSingleton<FlagEventManager>.Instance.IsGetStepReward()) {
				
				this.DestorySelf();
			}
			else {
				
				this.ButtonEnable(MonoSingleton<FlagEventManager>.Instance.IsStepReward());
			}
		}
		else {
			
			if (MonoSingleton<FlagEventManager>.Instance.IsGetMaxStepReward()) {
				
				this.DestorySelf();
			}
			else {
				
				this.ButtonEnable(MonoSingleton<FlagEventManager>.Instance.IsMaxStepReward());
			}
		}
	}
	
	private void OnRequestFlagEventRewardData (System.Action onDone) {
		
		if (onDone != null) {
			
			OnDone = onDone;
		}
				
		NetworkBony.AddNetworkBony (0f);
		
		// The parameter is a leading comma followed by "0" for the step reward or "1" for the
		// max-step reward, so the step button sends ",0".
		string parameter = ",";
		parameter += this.isStepReward ? 
			"0" : 
			"1";
				
        ManagerCommand.instanse.AddCommend (COMMAND_FLAG_EVENT_REWARD, parameter, OnResultFlagEventRewardData, 0.5f);
    }
	
	private void OnResultFlagEventRewardData (int inResult, string inData, int inCaching) {

        // Only a result of 1 is handled, and the reply's two claimed flags reach FlagEventManager
        // before OnDone runs, so the callback sees the updated state.
        if (inResult == 1) {
			
            ProtocolFlagEventReward protocol = JsonReader.Deserialize<ProtocolFlagEventReward>(inData);
			
			MonoSingleton<FlagEventManager>.Instance.UpdateRewardData (
				protocol.isGetStepReward,
				protocol.isGetMaxStepReward);
			
			if (OnDone != null) {
											
				OnDone();
			}
			
			NetworkBony.RemoveNetworkBony ();
        }
	}
	
	private void OnRewardClick () {
		
		if (Global.CanClickButton() == false) {
            
			return;
		}
        
		Global.InitClickTime();

		this.OnRequestFlagEventRewardData (this.OnRewardDataComplete);
	}
	
	private void OnRewardDataComplete () {
			
		// The owner's OnClick refreshes the matching alert in WindowFlagEvent, and destroying the
		// button afterwards leaves no button behind once the reward is claimed.
		MonoSingleton<FlagEventManager>.Instance.ShowMessageBox (EString.FLAG_EVENT_STEP_CLEAR_MESSAGE, false);
		
		ManagerWorld.instanse.RefleshMsgCount();
		
		if (OnClick != null) {
			
			OnClick();
		}
		
		DestorySelf();
	}
	
	private void DestorySelf () {
		
		Destroy (gameObject);
	}
}

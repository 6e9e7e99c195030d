using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The reward balloon above a reward point of the flag event's progress bar; one instance shows
/// the step reward, the other the final (max step) reward, chosen by Init.
/// </summary>
public class FlagAlert : MonoBehaviour {

	private const float ALERT_POSITION_Y = 60f;
	private const int ANIMAL_REWARD_TYPE = 9;

	[SerializeField]
	private UISprite rewardSprite;
	[SerializeField]
	private UILabel rewardCountLabel;
	[SerializeField]
	private UISprite checkSprite;
	[SerializeField]
	private GameObject animalObj;

	private bool isStepReward;

	public void Init (float posX, bool isStepReward) {

		this.isStepReward = isStepReward;
		this.transform.localPosition = new Vector2 (posX, ALERT_POSITION_Y);

		UpdateData ();
		UpdateCheckSprite ();
	}

	public void UpdateData () {

		FlagEventManager manager = MonoSingleton<FlagEventManager>.Instance;

		if (isStepReward) {

			rewardSprite.spriteName = manager.GetRewardSpriteName (manager.GetStepRewardType ());
			rewardCountLabel.text = "x" + manager.GetStepRewardCount ();
			animalObj.SetActive (false);
		}
		else {

			// The final reward shows its first entry; an animal shows the animal instead of a gift.
			List<ProtocolMaxReward> rewards = manager.GetMaxRewards ();
			bool animal = manager.IsAnimalReward ();

			if (rewards.Count > 0 && animal == false) {

				rewardSprite.spriteName = manager.GetRewardSpriteName ((FlagEventManager.FlagEventRewardType)rewards[0].type);
				rewardCountLabel.text = "x" + rewards[0].value;
			}
			rewardSprite.cachedGameObject.SetActive (animal == false);
			rewardCountLabel.cachedGameObject.SetActive (animal == false);
			animalObj.SetActive (animal);
		}
	}

	/// <summary>
	/// The check mark shows once the reward has been taken.
	/// </summary>
	public void UpdateCheckSprite () {

		FlagEventManager manager = MonoSingleton<FlagEventManager>.Instance;
		checkSprite.enabled = isStepReward ? manager.IsGetStepReward () : manager.IsGetMaxStepReward ();
	}

	/// <summary>
	/// Called as the window closes, so the animal shown here does not stay on screen.
	/// </summary>
	public void HideAnimal () {

		animalObj.SetActive (false);
	}
}

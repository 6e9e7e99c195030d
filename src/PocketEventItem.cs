/*
 * Marks a stage on the map with a pocket-event icon. Init must be called after creation. It stores
 * the stage and reward, loads the pocket texture, places the icon at the front or default offset
 * that PocketEventManager reports for that stage, and shows the background.
 */
using UnityEngine;

public class PocketEventItem : MonoBehaviour
{
	private const string ANIMAL_POCKET_TEXTURE_NAME = "pocketAnimal";
	private const string POCKET_TEXTURE_PATH = "PocketEvent/";
	private const string POCKET_TEXTURE_NAME = "pocket";

	[SerializeField] private UITexture pocketTexture;
	[SerializeField] private UITexture backgroundTexture;

	private int stageNumber;
	private int rewardValue;
	private bool isRewardTypeAnimal;

	private static readonly Vector2 FRONT_POSITION = new Vector2(-4, 40);
	private static readonly Vector2 DEFAULT_POSITION = new Vector2(17, 28);

	public void Init(int stageNumber, int rewardValue, bool isRewardTypeAnimal)
	{
		this.stageNumber = stageNumber;
		this.rewardValue = rewardValue;
		this.isRewardTypeAnimal = isRewardTypeAnimal;

		SetTexture();
		UpdatePosition();
		BackgroundAnimationEnable(true);
	}

	private void BackgroundAnimationEnable(bool isEnabled)
	{
		backgroundTexture.cachedGameObject.SetActive(isEnabled);
	}

	private void SetTexture()
	{
		pocketTexture.mainTexture = GetPocketTexture();
		pocketTexture.MakePixelPerfect();
	}

	private Texture2D GetPocketTexture()
	{
		// Animal rewards use a texture named by the reward value, so rewardValue 7 loads
		// EVENT/PocketEvent/pocketAnimal7. Other rewards share one pocket texture.
		return isRewardTypeAnimal
			? Resources.Load<Texture2D>("EVENT/" + POCKET_TEXTURE_PATH + ANIMAL_POCKET_TEXTURE_NAME + rewardValue)
			: Resources.Load<Texture2D>("EVENT/" + POCKET_TEXTURE_PATH + POCKET_TEXTURE_NAME);
	}

	private void UpdatePosition()
	{
		gameObject.transform.localPosition = MonoSingleton<PocketEventManager>.Instance.IsFrontStage(stageNumber)
			? FRONT_POSITION
			: DEFAULT_POSITION;
	}
}

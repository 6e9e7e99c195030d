/*
 * Fills one bingo reward cell with an image and a count taken from a BingoClearReward. Bridge-tile
 * rewards load a texture from Resources, while every other type uses a sprite name from
 * ChapterBingo. Four reward types hide the count label.
 */
using UnityEngine;

public class ItemBingoReward : MonoBehaviour
{
    private const string BONUS_DECO_PATH = "World/BonusDeco/";
    private const string BONUS_DECO_FIRST_NAME = "bonusdeco";

	[SerializeField] private UISprite rewardImgSprite;
    [SerializeField] private UITexture rewardImgTexture;
	[SerializeField] private UILabel rewardCount;
    private BingoClearReward rewardData;

	public void SetRewardData (BingoClearReward data)
	{
        rewardData = data;

        SetSprite(data);
		SetDesc( data.value.ToString() );

        // The text is set before this check, so these four types still hold the value in a hidden
        // label.
        if (rewardData.type == (int)BingoRewardType.BIG_ITEM_X3 ||
            rewardData.type == (int)BingoRewardType.BIG_ITEM_STAR_X3 ||
            rewardData.type == (int)BingoRewardType.EVENT_ITEM ||
            rewardData.type == (int)BingoRewardType.BRIDGE_TILE_CLEAR)
        {
            UpdateRewardCountEnable(false);
        }
	}

    private void SetSprite(BingoClearReward data)
    {
        if (data.type == (int)BingoRewardType.BRIDGE_TILE_CLEAR)
        {
            rewardImgSprite.gameObject.SetActive(false);
            rewardImgTexture.gameObject.SetActive(true);

            // The path comes from the reward value minus 1000. A value of 1003 loads
            // World/BonusDeco/bonusdeco3_1. If no asset is found, the cast leaves the texture
            // null.
            rewardImgTexture.mainTexture = Resources.Load(BONUS_DECO_PATH + BONUS_DECO_FIRST_NAME + (data.value - 1000).ToString() + "_1") as Texture;

            rewardImgTexture.MakePixelPerfect();

            // The scale is set after MakePixelPerfect so the 1.2 enlargement applies on top of the
            // native size.
            rewardImgTexture.transform.localScale = Vector3.one * 1.2f;
        }
        else
        {
            rewardImgTexture.gameObject.SetActive(false);
            rewardImgSprite.gameObject.SetActive(true);
            
            rewardImgSprite.spriteName = ChapterBingo.GetRewardSpriteName( (BingoRewardType)data.type );
            rewardImgSprite.MakePixelPerfect();

            rewardImgSprite.transform.localScale = Vector3.one * 1.2f;
        }
    }
		
	void SetDesc(string desc)
	{
		rewardCount.text = desc;
	}

    void UpdateRewardCountEnable(bool isEnabled)
    {
        rewardCount.cachedGameObject.SetActive(isEnabled);
    }
}

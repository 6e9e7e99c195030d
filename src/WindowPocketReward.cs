using UnityEngine;

/// <summary>
/// Opened once the server has granted a pocket stage's rewards: each reward of that stage, its picture
/// and its count, side by side.
/// </summary>
public class WindowPocketReward : WindowBase
{
    private const float REWARD_SPACE = 120f;

    /// <summary>
    /// One reward (a UISprite and a UILabel), copied once for each reward of the stage.
    /// </summary>
    public GameObject _objReward;

    void Start()
    {
        base.Start();

        PocketEventManager pocket = MonoSingleton<PocketEventManager>.Instance;
        int count = pocket.GetRewardCount();
        for (int i = 0; i < count; i++)
        {
            PocketEventRewardData reward = pocket.GetCurrentStageRewardData(i);
            GameObject item = NGUITools.AddChild(_window, _objReward);
            item.transform.localPosition = new Vector3((i - (count - 1) * 0.5f) * REWARD_SPACE, 0f, 0f);

            UISprite sprite = item.GetComponentInChildren<UISprite>();
            sprite.spriteName = GetRewardName(reward.rewardType);
            sprite.MakePixelPerfect();
            item.GetComponentInChildren<UILabel>().text = reward.rewardValue.ToString();
        }
    }

    string GetRewardName(int in_type)
    {
        switch ((PocketEventManager.RewardType)in_type)
        {
        case PocketEventManager.RewardType.CLOVER: return "gift101";
        case PocketEventManager.RewardType.GEM: return "gift102";
        case PocketEventManager.RewardType.CHERRY: return "gift103";
        case PocketEventManager.RewardType.APPLE_ITEM: return "gift104";
        case PocketEventManager.RewardType.ARROW_BOMB_ITEM: return "gift105";
        case PocketEventManager.RewardType.DOUBLE_BOMB_ITEM: return "gift106";
        case PocketEventManager.RewardType.RAINBOW_BOMB_ITEM: return "gift107";
        case PocketEventManager.RewardType.SCORE_UP_ITEM: return "gift108";
        }
        return string.Empty;
    }

    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this);
    }

    void BtnClose()
    {
        ManagerMenu.instance.DestroyWindow(this);
    }
}

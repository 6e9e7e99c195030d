/*
 * Holds one bingo reward's widgets and the `rewardValue` that ShowAniamDetailInfo uses as the
 * animal index for the detail window. That method closes any open bingo window, sets
 * `_liveWindowBingo`, and opens the detail window only if none exists.
 */
using UnityEngine;

public class BingoReward : MonoBehaviour
{
    public UISprite rewardImg;
    public UITexture rewardTexture;
    public UILabel rewardCount;
    public GameObject rewardButton;
    public UISprite rewardButtonBG;
    public PokoButton rewardInfo;
    public int rewardValue;

    public void EnableButton(bool enable)
    {
        // Cards without a `rewardInfo` button ignore this call.
        if (rewardInfo != null)
        {
            rewardInfo.enabled = enable;
        }
    }

    void ShowAniamDetailInfo()
    {
        if (WindowBingo.instance != null)
        {
            ManagerMenu.instance.DestroyWindow(WindowBingo.instance);
            WindowBase._liveWindowBingo = true;
        }

        WindowAnimalDetailInfo._index = rewardValue;

        if (WindowAnimalDetailInfo.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowAnimalDetailInfo");
        }
    }

    public void SetRewardValue(int value)
    {
        rewardValue = value;
    }
}

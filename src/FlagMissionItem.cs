/*
 * Shows one flag mission entry. The stage number is drawn in NGUI yellow when the stage is
 * cleared, and the flag sprite switches between the cleared and uncleared versions.
 */
using UnityEngine;

public class FlagMissionItem : MonoBehaviour
{
    private const string YELLOW_COLOR = "[ffd800]";

    [SerializeField]
    private UILabel stageNumberLabel;
    [SerializeField]
    private UISprite flagSprite;

    private int stageNumber;
    private bool isClear;

    public void Init( int stageNo, bool isClear )
    {
        this.stageNumber = stageNo;
        this.isClear = isClear;

        SetDesc();
        SetFlagSprite();
    }

    private void SetDesc()
    {
        // NGUI color tags wrap cleared numbers, so stage 12 becomes "[ffd800]12[-]", and "[-]"
        // restores the previous color.
        stageNumberLabel.text = isClear == true ? YELLOW_COLOR + stageNumber.ToString() + "[-]" : stageNumber.ToString();
    }

    private void SetFlagSprite()
    {
        flagSprite.spriteName = GetSpriteName();
    }

    private string GetSpriteName()
    {
        return isClear == true ? "flag_stageclear" : "flag_stage";
    }
}

/*
 * Drives the vegetable basket's Spine animation and forwards collected vegetables to the matching
 * on-screen target. AddVegetableCount increments the first target of the given type, then plays
 * the one-shot event animation with the looping idle queued after it.
 */
using UnityEngine;

public class VegetableBasket : MonoBehaviour
{
    private const string NORMAL_ANIMATION_NAME = "b-01";
    private const string EVENT_ANIMATION_NAME = "b-02";

    [SerializeField]
    private SkeletonAnimation vegetableBasket;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        SetNormalAnimation();
    }

    private void SetNormalAnimation()
    {
        vegetableBasket.state.SetAnimation(0, NORMAL_ANIMATION_NAME, true);
    }

    private void AddNormalAnimation()
    {
        vegetableBasket.state.AddAnimation(0, NORMAL_ANIMATION_NAME, true, 0f);
    }
    
    private void SetEventAnimation()
    {
        vegetableBasket.state.SetAnimation(0, EVENT_ANIMATION_NAME, false);
        // Queues the looping idle behind the one-shot so the basket returns to idle on its own.
        AddNormalAnimation();
    }

    public void AddVegetableCount(VegetableTarget.VegetableTargetType inType)
    {
        // Only the first target matching the type is counted; with no match nothing is counted but
        // the animation still plays.
        for(int i=0; i < ManagerGameUI.instanse.vegetableTargetList.Count; ++i)
        {
            if(ManagerGameUI.instanse.vegetableTargetList[i].targetType == inType)
            {
                ManagerGameUI.instanse.vegetableTargetList[i].AddVegetableCount();
                break;
            }
        }
        SetEventAnimation();
    }
}

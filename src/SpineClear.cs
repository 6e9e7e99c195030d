/*
 * Looks up the SkeletonAnimation on the same GameObject in Awake and keeps it; Start does nothing.
 */
using UnityEngine;

//=============================================================
public class SpineClear : MonoBehaviour
{
    //-------------------------------------------------------------
    SkeletonAnimation skeletonAnimation;
    //-------------------------------------------------------------
    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    //-------------------------------------------------------------
    void Start()
    {
       
    }
}

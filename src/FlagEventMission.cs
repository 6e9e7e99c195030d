/*
 * Fills a grid with three mission items, one per slot of today's stage numbers from
 * FlagEventManager. Each item is marked cleared when that stage is not listed as uncleared, and
 * then the grid is laid out again.
 */
using UnityEngine;

public class FlagEventMission : MonoBehaviour
{
    private const int MAX_ITEM_COUNT = 3;

    [SerializeField]
    private GameObject missionObj;
    [SerializeField]
    private UIGrid grid;

    public void Init()
    {
        MakeMissionItem();
    }

    public void MakeMissionItem()
    {
        for( int index = 0; index < MAX_ITEM_COUNT; index++ )
        {
            FlagMissionItem flowerMissionItem = NGUITools.AddChild( grid.gameObject, missionObj ).GetComponent<FlagMissionItem>();
            flowerMissionItem.Init( FlagEventManager.Instance.GetToadyStageNumber()[index], !FlagEventManager.Instance.IsNotClearStage( FlagEventManager.Instance.GetToadyStageNumber()[index] ) );
        }

        // Repositions after all children are added, so the three items are laid out together.
        grid.Reposition();
    }
}

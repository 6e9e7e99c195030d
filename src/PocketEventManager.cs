/*
 * Keeps pocket-event data for map stages and handles claiming their rewards. Init loads the item
 * prefab, creates every list and asks the server for stage and reward data; the lists stay empty
 * until a successful reply fills them, so earlier queries find nothing. The map uses
 * MakePocketItem and the position helpers to show unclaimed stages. RewardResultRequest stores the
 * stage's rewards and number, and a successful reply marks the stage claimed and opens either an
 * animal summon or the reward popup. Init must run before the other public calls, since the lists
 * are created there.
 */
using System.Collections.Generic;
using UnityEngine;

public class PocketEventManager : MonoSingleton<PocketEventManager>
{
    /// <summary>
    /// Numeric codes compared with rewardType in the reward data; only ANIMAL is tested here.
    /// </summary>
    public enum RewardType
    {
        CHERRY = 1,
        GEM = 2,
        CLOVER = 3,
        APPLE_ITEM = 4,
        ARROW_BOMB_ITEM = 5,
        DOUBLE_BOMB_ITEM = 6,
        RAINBOW_BOMB_ITEM = 7,
        SCORE_UP_ITEM = 8,
        ANIMAL_TICKET = 9,
        ANIMAL = 10
    }

    private const string ITEM_PATH = "Prefab/PocketEvent/";
    private const string ITEM_NAME = "PocketEventItem";
    private const string DATA_REQUEST_NAME = "getPocketInfo.php";
    private const string RESULT_REQUEST_NAME = "pocketReward.php";

    private GameObject pocketEventItem;
    private List<PocketEventItem> items;
    private List<PocketEventStageData> stageData;
    private List<PocketEventRewardData> rewardData;
    private List<PocketEventRewardData> currentRewardData;
    private int currentStageNumber;

    protected override void Awake()
    {
        // The singleton survives scene loads, so data fetched once stays available.
        DontDestroyOnLoad(this);
    }

    public void Init()
    {
        pocketEventItem = Resources.Load<GameObject>(ITEM_PATH + ITEM_NAME);
        items = new List<PocketEventItem>();
        stageData = new List<PocketEventStageData>();
        rewardData = new List<PocketEventRewardData>();
        currentRewardData = new List<PocketEventRewardData>();

        currentStageNumber = 0;

        SetData();
    }

    private void SetData()
    {
        DataRequest();
    }

    private void DataRequest()
    {
        var data = string.Empty;
        ManagerCommand.instanse.AddCommend(DATA_REQUEST_NAME, data, DataResponse, -1f);
    }

    private void DataResponse(int inResult, string inData, int inCaching)
    {
        // Only a result of 1 replaces the lists; any other result leaves them unchanged.
        if (inResult == 1)
        {
            var pocketEvent = JsonFx.Json.JsonReader.Deserialize<PocketEvent>(inData);
            stageData = pocketEvent.stageData;
            rewardData = pocketEvent.rewardData;
        }
    }

    /// <summary>
    /// Adds at most one icon, for the first matching entry whose reward is unclaimed. Claimed or
    /// unknown stages get none.
    /// </summary>
    public void MakePocketItem(int stageNumber, GameObject stageItemObj)
    {
        for (int i = 0; i < stageData.Count; i++)
        {
            if (stageNumber == stageData[i].stageNumber && stageData[i].isGetReward == 0)
            {
                var obj = NGUITools.AddChild(stageItemObj.gameObject, pocketEventItem);
                var item = obj.GetComponent<PocketEventItem>();

                item.Init(stageNumber, GetAnimalNumber(stageNumber), IsRewardTypeAnimal(stageNumber));
                items.Add(item);
                break;
            }
        }
    }

    private void SetCurrentRewardData(int stageNumber)
    {
        currentRewardData.Clear();

        for (int i = 0; i < rewardData.Count; i++)
        {
            if (stageNumber == rewardData[i].stageNumber)
            {
                currentRewardData.Add(rewardData[i]);
            }
        }
    }

    /// <summary>
    /// The reward data and stage number are saved before the request because the response handler
    /// reads currentStageNumber. A second request before the first reply overwrites it. The payload
    /// is a comma followed by the stage number, such as ",12".
    /// </summary>
    public void RewardResultRequest(int stageNumber)
    {
        SetCurrentRewardData(stageNumber);

        currentStageNumber = stageNumber;
        var data = "," + stageNumber;
        ManagerCommand.instanse.AddCommend(RESULT_REQUEST_NAME, data, RewardResultResponse, 0.5f);
    }

    private void RewardResultResponse(int inResult, string inData, int inCaching)
    {
        if (inResult == 1)
        {
            UpdateStageData();

            if (IsRewardTypeAnimal(currentStageNumber))
            {
                ShowAnimalStage(currentStageNumber);
            }
            else
            {
                ShowRewardPopup();
            }
        }
    }

    /// <summary>
    /// Marks only the first entry for the stage as claimed. From then on that entry is hidden from
    /// MakePocketItem and IsPocketEventStage.
    /// </summary>
    private void UpdateStageData()
    {
        foreach (var stage in stageData)
        {
            if (stage.stageNumber == currentStageNumber)
            {
                stage.isGetReward = 1;
                break;
            }
        }
    }

    private void ShowRewardPopup()
    {
        ManagerMenu.instance.OpenWindow("WindowPocketReward");
    }

    /// <summary>
    /// Summon state and the local summon are set up before the window opens. showDetailWindow is
    /// turned off only if a WindowSummon instance exists afterwards.
    /// </summary>
    private void ShowAnimalStage(int stageNumber)
    {
        var animalNumber = GetAnimalNumber(stageNumber);

        WindowSummon._event = true;
        WindowSummon._indexAnimal = animalNumber;
        MonoSingleton<GachaManager>.Instance.LocalAnimalSummon(animalNumber, null, GachaCodeType.PocketEvent);
        ManagerMenu.instance.OpenWindow("WindowSummon");

        if (WindowSummon.instance != null)
        {
            WindowSummon.instance.showDetailWindow = false;
        }
    }

    public bool IsRewardTypeAnimal(int stageNumber)
    {
        for (int i = 0; i < rewardData.Count; i++)
        {
            if (stageNumber == rewardData[i].stageNumber && rewardData[i].rewardType == (int)RewardType.ANIMAL)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the value of the last ANIMAL entry for the stage, or 0 when there is none.
    /// </summary>
    public int GetAnimalNumber(int stageNumber)
    {
        var resultValue = 0;

        for (int i = 0; i < rewardData.Count; i++)
        {
            if (stageNumber == rewardData[i].stageNumber && rewardData[i].rewardType == (int)RewardType.ANIMAL)
            {
                resultValue = rewardData[i].rewardValue;
            }
        }

        return resultValue;
    }

    public bool IsPocketEventStage(int stageNumber)
    {
        for (int i = 0; i < stageData.Count; i++)
        {
            var value = stageData[i].stageNumber == stageNumber && stageData[i].isGetReward == 0;
            if (value)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True if any entry for the stage has isFrontStage set to 1.
    /// </summary>
    public bool IsFrontStage(int stageNumber)
    {
        var result = false;

        for (int i = 0; i < stageData.Count; i++)
        {
            if (stageData[i].stageNumber == stageNumber && stageData[i].isFrontStage == 1)
            {
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// For the user marker the check is on the next stage, so stage 4 looks at stage 5, and y is
    /// nudged up by 0.1. Otherwise a pocket stage gets its y fixed at 55.5 and keeps its x.
    /// </summary>
    public Vector2 GetPositionByPocketEvent(int stageNumber, Vector2 position, bool isUser = false)
    {
        if (isUser)
        {
            var stageNumberForUser = stageNumber + 1;
            return IsPocketEventStage(stageNumberForUser)
                ? new Vector2(position.x, position.y + 0.1f)
                : position;
        }

        return IsPocketEventStage(stageNumber)
            ? new Vector2(position.x, 55.5f)
            : position;
    }

    /// <summary>
    /// Counts the reward entries for currentStageNumber, the same ones SetCurrentRewardData copied.
    /// After RewardResultRequest it equals the size of currentRewardData.
    /// </summary>
    public int GetRewardCount()
    {
        var count = 0;
        for (int i = 0; i < rewardData.Count; i++)
        {
            if (currentStageNumber == rewardData[i].stageNumber)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// index must run from 0 to GetRewardCount() - 1; the list is filled by RewardResultRequest.
    /// </summary>
    public PocketEventRewardData GetCurrentStageRewardData(int index)
    {
        return currentRewardData[index];
    }
}

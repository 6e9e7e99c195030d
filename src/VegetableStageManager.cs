/*
 * Single manager for the vegetable stage: it loads the entry-button prefab, creates or removes the
 * world-map button, opens the stage window, and keeps per-type counts collected in a stage. Start
 * must run before CreateButton, since the prefab is loaded in Init. Counts go into
 * GetVegetableData through SetGetvegetableData after ResetGetVegetableData has created a fresh
 * record.
 */
using UnityEngine;


public class VegetableStageManager : MonoSingleton<VegetableStageManager> 
{
    # region Constants
    private const string VEGETABLE_PREFAB_PATH     = "Prefab/VegetableStage/";
	private const string VEGETABLE_BUTTON_NAME     = "VegetableButton";
    private const int    ENABLE_PLAYTIME = 86400;
    # endregion

    #region Variables
    private VegetableButton vegetableButton;
    private GameObject vegetableButtonPrefab;

    public GetVegetableData getVegetableData;
    #endregion
 
    #region MonoBehaviour Callbacks
    protected override void Awake()
    {
		base.Awake();
    }

	// Use this for initialization
	void Start () {
        Init();
	}
	#endregion
	
    #region Public Methods
    public void Init()
    {
        // Loads the prefab at "Prefab/VegetableStage/VegetableButton".
        vegetableButtonPrefab = Resources.Load<GameObject>(VEGETABLE_PREFAB_PATH + VEGETABLE_BUTTON_NAME);
    }

    public void CreateButton()
    {
        // Removing any old button first keeps at most one button tracked.
        DestroyButton();

        vegetableButton = NGUITools.AddChild(ManagerWorld.instanse.anchorDownObj, vegetableButtonPrefab).GetComponent<VegetableButton>();
    }

    public void DestroyButton()
    {
        if (vegetableButton != null)
        {
            GameObject.Destroy(vegetableButton.gameObject);
            vegetableButton = null;
        }
    }

    public void OpenWindowVegetable()
    {
        // 팝업이 표시된 상태가 아닐 경우
        if(WindowVegetableStage.main == null) {
            ManagerMenu.instance.OpenWindow("WindowVegetableStage", true, false);
        }
    }

    public void ResetGetVegetableData()
    {
        getVegetableData = null;
        // The field has no initializer, so this must run before SetGetvegetableData writes into
        // it.
        getVegetableData = new GetVegetableData();
    }

    public void SetGetvegetableData(VegetableTarget.VegetableTargetType inType, int inCount)
    {
        // Maps types to fields: ACORN to i1, CARROT to i2, RADISH to i3, MUSHROOM to i4, CHERRY to
        // cherry; NONE is ignored.
        if (inType == VegetableTarget.VegetableTargetType.ACORN)
        {
            getVegetableData.i1 = inCount;
        }
        else if (inType == VegetableTarget.VegetableTargetType.CARROT)
        {
            getVegetableData.i2 = inCount;
        }
        else if (inType == VegetableTarget.VegetableTargetType.RADISH)
        {
            getVegetableData.i3 = inCount;
        }
        else if (inType == VegetableTarget.VegetableTargetType.MUSHROOM)
        {
            getVegetableData.i4 = inCount;
        }
        else if (inType == VegetableTarget.VegetableTargetType.CHERRY)
        {
            getVegetableData.cherry = inCount;
        }
    }

    // 이벤트 시간 지났는 지 체크
    public bool IsTimeOverOnVegetableStage()
    {
        // A negative time left on the event end value means the event has ended.
        return Global.LeftTime(ManagerCdn.instanse._cdnData.vegetable_ets) < 0;
    }
    #endregion

    #region Struct
    public class GetVegetableData
    {
        public int i1;
        public int i2;
        public int i3;
        public int i4;
        public int cherry;
    }
    #endregion
}

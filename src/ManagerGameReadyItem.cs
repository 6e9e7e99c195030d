/*
 * Builds the pre-game item grid on the ready window, locks slots the selected stage does not
 * allow, and tracks chosen items in two static flag arrays. Each change is priced against the
 * jewel and cherry amounts captured in Start, and the Global balances are rewritten as those
 * amounts minus the cost. useItem holds the live selection and tempUseItem carries it to the next
 * instance. OnDestroy copies live into temp, so the next CreateReadyItem can restore the choice if
 * it is still affordable. SetReadyItem relies on initJewel and initCherry having been set first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ManagerGameReadyItem : MonoBehaviour {
	
	public GameObject		_objReadyItem;
	[HideInInspector] public int				initJewel;
	[HideInInspector] public int				initCherry;

	public static ManagerGameReadyItem instance = null;

	private int width = 3;
	private int height = 2;
	public List<GameReadyitem>	listGameReadyItem = new List<GameReadyitem>();
	/// <summary>
	/// Flags 0 to 5 mark the first use of each grid slot. Flags 6 and 7 mark the second use of
	/// slots 0 and 1, the only slots with maxCount 2, because GetItemIndex adds 6 per extra count.
	/// </summary>
	public static bool[] useItem = new bool[8];
	public static bool[] tempUseItem = new bool[8];

	private int upItemOpenStage = 6;
	private int downItemOpenStage = 15;

	void Awake(){
		instance = this;
	}
	
	IEnumerator Start(){
		// These amounts are kept fixed while the window is open. Prices are always subtracted from
		// them, never from Global, so toggling an item on and off cannot charge twice.
		initJewel 	= Global._jewel;
		initCherry 	= Global._cherry;
		yield return null;
	}
	public void CreateReadyItem(){
		for(int y=0;y<height;y++){
			for(int x=0;x<width;x++){
				GameObject readyItem = NGUITools.AddChild(WindowReady.instance._window.gameObject, _objReadyItem);
				GameReadyitem item = readyItem.GetComponent<GameReadyitem>();
				// Columns sit at x = -235, -105 and 25, and rows at y = -120 and -235.
				item.transform.localPosition = new Vector3(-235f + 130f*x, -120-115*y, 0f);
				// The slot index runs 0 to 5 and is cast straight to TypeItem, so the enum order
				// decides which item sits in which cell.
				item.index = y * 3 + x;
				item.itemType = (TypeItem)item.index;

				if(y == 0 && (x == 0 || x == 1)){
					item.maxCount = 2;
				}else{
					item.maxCount = 1;
				}
				listGameReadyItem.Add(item);

                // Every slot is locked for a bonus extra stage that is not an event stage.
                if (ManagerWorld._selectStageExLocal >= 0 && ManagerWorld._selectStageEventStage < 0)
                {
                    if (ManagerWorld.instanse._listStageEx[ManagerWorld._selectStageExLocal]._type == StageItemType.eBonus)
                    {
                        item.itemType = TypeItem.eLock;
                    }
                }
                else if (ManagerWorld._selectBingoChapter > 0)	// Bingo
				{
					if( ((item.GetItemType()==TypeItem.eScoreItem) && (ManagerBlock.IsSetClearType(WindowReady._clearType, GameClearType.LAVA))) ||
						((item.GetItemType()==TypeItem.eUpgradeCount) && (ManagerBlock.IsSetClearType(WindowReady._clearType, GameClearType.LAVA))) )
					{
						item.itemType = TypeItem.eLock;
					}
				}
				else
				{
					// Stage 17 is not yet reached and its tutorial has not been shown. Raising the
					// threshold to 999 keeps every downItemOpenStage-gated item locked here.
					if(ManagerWorld._selectStage == 17 && ManagerWorld._selectStage > ManagerData.Instance._myProfile._stagePos && !PlayerPrefs.HasKey("TutorialShow" + ManagerWorld._selectStage)){
						downItemOpenStage = 999;
					}

					// Below stage 6 both flag arrays are also cleared, so no carried-over
					// selection survives.
					if(ManagerWorld._selectStage < upItemOpenStage){ //스테이지 6 미만이면 모든 아이템 잠금
						item.itemType = TypeItem.eLock;
						for(int i=0;i<useItem.Length;i++){
							useItem[i] = false;
							tempUseItem[i] = false;
						}
					}else{
						if( ((item.GetItemType()==TypeItem.eScoreItem) && (ManagerBlock.IsSetClearType(WindowReady._clearType, GameClearType.LAVA))) ||
							((item.GetItemType()==TypeItem.eUpgradeCount) && (ManagerBlock.IsSetClearType(WindowReady._clearType, GameClearType.LAVA))) )
						{
							item.itemType = TypeItem.eLock;
						}else if(item.GetItemType()==TypeItem.eLineBomb && ManagerWorld._selectStage < downItemOpenStage){
							item.itemType = TypeItem.eLock;
						}else if(item.GetItemType()==TypeItem.eBomb && ManagerWorld._selectStage < downItemOpenStage){
							item.itemType = TypeItem.eLock;
						}else if( ((item.GetItemType()==TypeItem.eScoreBonus) && ManagerWorld._selectStage < downItemOpenStage) ||
							((item.GetItemType()==TypeItem.eUpgradeScoreBonus) && ManagerWorld._selectStage < downItemOpenStage)){
							item.itemType = TypeItem.eLock;
						}else if(item.GetItemType()==TypeItem.eRandItem && ManagerWorld._selectStage < 26){
							item.itemType = TypeItem.eLock;
						}else if(item.GetItemType()==TypeItem.eRainbow && ManagerWorld._selectStage < downItemOpenStage){
							item.itemType = TypeItem.eLock;
						}
					}
				}
			}
		}

		// The previous selection is restored only if its cost still fits the current Global
		// balances. Otherwise both arrays are cleared.
		if(CanBeforeItemSet()){
			CopyTempUseItemDataToUseItemData();
			SetReadyItem();
		}else{
			InitTempUseItemData();
			InitUseItemData();
		}
	
		WindowReady.instance.RefreshUseItemUI();
	}

	void OnDestroy(){
		CopyUseItemDataToUseTempItemData();
		instance = null;
	}

	/// <summary>
	/// The index is the slot and count is its count before this click; the new count is returned.
	/// The work is done on a copy of useItem. When IsDoubleItem is true for slot 0, counts step
	/// like this: count 0 turns flag 0 on and returns 1. Count 1 turns flag 0 off and flag 6 on,
	/// and returns 2. Count 2 turns flag 6 off and returns 0.
	/// </summary>
	public int SelectReadyItem(int index, int count){

		int targetItemIndex = GetItemIndex(index, count);
		int maxCount = 0;

		bool[] willBeUseItemData = new bool[useItem.Length];
		for(int i=0; i<useItem.Length; i++)
		{
			willBeUseItemData[i] = useItem[i];
		}

		foreach(GameReadyitem item in listGameReadyItem){
			if(item.index == index){
				willBeUseItemData[targetItemIndex] = !willBeUseItemData[targetItemIndex];
				maxCount = item.maxCount;

				if(item.IsDoubleItem() && count == 1){
					int doubleItemIndex = GetItemIndex(index, count+1);
					willBeUseItemData[doubleItemIndex] = !willBeUseItemData[doubleItemIndex];
				}
				if(item.selectType == SelectType.eRadio){
					SwitchRadioBtn(index, willBeUseItemData);
				}
				break;
			}
		}
		int newCount = IncCount(count,maxCount);
		// If the currency runs short, the flag at the next-count position is toggled again and the
		// count is reset to 0. For count 0 on slot 2, that is flag 2, the one just turned on. A
		// shop prompt then opens.
		if(initJewel - GetTotalUseJewel(willBeUseItemData) < 0){
			willBeUseItemData[GetItemIndex(index, count+1)] = !willBeUseItemData[GetItemIndex(index, count+1)];
			newCount = 0;
			WindowMessageDiaShop();
		}
		else if(initCherry - GetTotalUseCherry(willBeUseItemData) < 0){
			willBeUseItemData[GetItemIndex(index, count+1)] = !willBeUseItemData[GetItemIndex(index, count+1)];
			newCount = 0;
			WindowMessageCherryShop();
		}

		// The result is committed to both arrays, so tempUseItem always mirrors the live
		// selection.
		for(int i=0; i<useItem.Length; i++)
		{
			useItem[i] = willBeUseItemData[i];
			tempUseItem[i] = useItem[i];
		}

		Global._jewel = initJewel - GetTotalUseJewel(willBeUseItemData);
		Global._cherry = initCherry - GetTotalUseCherry(willBeUseItemData);

		return newCount;
	}

	void WindowMessageCherryShop(){
		if(WindowMessage.instance == null){
			WindowMessage window = ManagerMenu.instance.OpenWindow("WindowMessage", true).GetComponent<WindowMessage>();
			window._textureName = "Cherry";
			window._message = Global._instanse.GetString(EString.eMessageBox__EmptyCherry);
			window.receiveObj = this.gameObject;
			// OnCherryShop is only reached through this name, which the message window calls on
			// receiveObj.
			window.functionYes = "OnCherryShop";
		}
	}
	
	void WindowMessageDiaShop(){
		if(WindowMessage.instance == null){
			WindowMessage window = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
			window._textureName = "Gem";
			window._message = Global._instanse.GetString(EString.eMessageBox__EmptyJewel);
			window.receiveObj = this.gameObject;
			// OnDiamondShop is only reached through this name.
			window.functionYes = "OnDiamondShop";
		}
	}
	
	void OnCherryShop(){
		if(WindowBase._liveWindowBingo)
		{
			WindowBase._liveWindowBingo = false;
		}
		
		if(WindowCherryShop.instance == null){
			if(Global._online){
				// Nothing happens offline or when a cherry shop is already open.
				WindowReady.instance.Close();
				WindowBase._liveWindowReady = true;
				ManagerMenu.instance.OpenWindow("WindowCherryShop", true);
			}
		}
	}
	
	void OnDiamondShop(){
		if(WindowBase._liveWindowBingo)
		{
			WindowBase._liveWindowBingo = false;
		}
		
		if(WindowGemShop.instance == null){
			if(Global._online){
				WindowReady.instance.Close();
				WindowBase._liveWindowReady = true;
				ManagerMenu.instance.OpenWindow("WindowGemShop", true);
			}
		}
	}

	/// <summary>
	/// Clears the first-use flag and count of every other radio slot. Only flag item.index is
	/// cleared, not a second-use flag.
	/// </summary>
	void SwitchRadioBtn(int in_index, bool[] useItemList){
		
		foreach(GameReadyitem item in listGameReadyItem){
			if(item.index != in_index && item.selectType == SelectType.eRadio){
				useItemList[item.index] = false;
				item.count = 0;
				item.Refresh();
			}
		}
	}

	/// <summary>
	/// Counts cycle 0, 1, …, max and then back to 0. With max 1 the sequence is 0, 1, 0.
	/// </summary>
	int IncCount(int in_count, int in_maxCount){
		if(in_count >= in_maxCount)
			return 0;
		return in_count + 1;
	}

	int GetTotalUseJewel(bool[] useItemList)
	{
		int	total = 0;
		for(int i=0;i<useItemList.Length;i++){
			// An item adds to the total only if it is selected, priced in DIA, and
			// Global.GetItemReady reports 0 for it.
			if(useItemList[i] && ManagerData.Instance.GetItemPriceType((TypeItem)i) == (int)PRICE_TYPE.DIA && Global.GetItemReady(i) == 0)	// 보유 아이템 비교 추가
				total += ManagerData.Instance.GetItemPrice((TypeItem)i);
		}
		return total;
	}
	
	int GetTotalUseCherry(bool[] useItemList)
	{
		int total = 0;
		for(int i=0;i<useItemList.Length;i++){
			if(useItemList[i] && ManagerData.Instance.GetItemPriceType((TypeItem)i) == (int)PRICE_TYPE.COIN && Global.GetItemReady(i) == 0)	// 보유 아이템 비교 추가
				total += ManagerData.Instance.GetItemPrice((TypeItem)i);
		}
		return total;
	}

	/// <summary>
	/// eLockObstacle always maps to itself whatever the count. Other slots map count 0 or 1 to the
	/// slot itself and each extra count to +6, so slot 1 at count 2 gives 7.
	/// </summary>
	int GetItemIndex(int index, int count){

		if(index == (int)TypeItem.eLockObstacle){	// Lock은 2번 사용하면 오류 발생  
			return (int)TypeItem.eLockObstacle;
		}
		
		if(count <= 1){
			return index;
		}
		
		return index + (count-1) * 6;
	}
	
	/// <summary>
	/// Restores both balances from the snapshot but leaves the selection flags untouched.
	/// </summary>
	public void Init(){

		Global._cherry = initCherry;
		Global._jewel  = initJewel;
	}

	void InitUseItemData(){
		for(int i=0; i<useItem.Length; i++)
		{
			useItem[i] = false;
		}
	}
	
	void InitTempUseItemData(){
		for(int i=0; i<tempUseItem.Length; i++)
		{
			tempUseItem[i] = false;
		}
	}

	bool CanBeforeItemSet(){

		// Checked against the current Global balances, not the Start snapshot.
		int totalJewel = GetTotalUseJewel(tempUseItem);
		int totalCherry = GetTotalUseCherry(tempUseItem);

		if(totalJewel > Global._jewel || totalCherry > Global._cherry)
		{
			return false;
		}

		return true;
	}

	void CopyTempUseItemDataToUseItemData(){
		for(int i=0; i<tempUseItem.Length; i++)
		{
			useItem[i] = tempUseItem[i];
		}
	}

	void CopyUseItemDataToUseTempItemData(){
		for(int i=0; i<tempUseItem.Length; i++)
		{
			tempUseItem[i] = useItem[i];
		}
	}

	/// <summary>
	/// Flags below 6 set a slot to count 1 and higher flags set slot i % 6 to count 2. If flags 0
	/// and 6 are both set, slot 0 ends at 2 because the loop reaches 6 later. This relies on
	/// listGameReadyItem being in index order.
	/// </summary>
	public void SetReadyItem(){

		for(int i=0; i<useItem.Length; i++){
			if(useItem[i]){
				if(i < 6){
					listGameReadyItem[i].count = 1;
					listGameReadyItem[i].Refresh();
				}else{
					listGameReadyItem[i%6].count = 2;
					listGameReadyItem[i%6].Refresh();
				}
			}
		}

		Global._jewel = initJewel - GetTotalUseJewel(useItem);
		Global._cherry = initCherry - GetTotalUseCherry(useItem);
	}

	public void Refresh()
	{
		foreach(GameReadyitem item in listGameReadyItem){
			item.Refresh();
		}
	}
}

/*
 * Runs the in-game item-use overlay. It dims the board with a centre clipping texture and lifts
 * plain blocks above it. It then takes the player's target: a block, or an animal index for
 * resurrection. The use is charged through the server command queue when online, or through
 * ManagerCaching otherwise. On success, the stock count is lowered and FlyGameItem applies the
 * effect. _useItemType and _useItemButton are read but never set here, so they must be assigned
 * before CreateItem and UseItem run. The used and count fields stop repeat picks and let the swap
 * item take two picks.
 */
using System;
using System.Collections;
using JsonFx.Json;
using UnityEngine;

public class ManagerUseItem : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake and used as the origin for placing the fly item.
    /// </summary>
    [NonSerialized]
	public Transform _transform;

	[NonSerialized]
	public TypeGameItem _useItemType;
	
	public UISprite _uiClipping;

	public UILabel _textMessage;
	
	public UISprite _useItem;
	
	public UITexture _CenterClipping;

	[NonSerialized]
	public FlyGameItem _flyItem;
	
	[NonSerialized]
	public GameItem _useItemButton; 	// 효과가 나타나는 위치.

	[NonSerialized]
	public Block _selectBlock;
	
	[NonSerialized]
	public int _selectAno;
	
	[NonSerialized]
	public UnitAnimal _useItemTargetAnimal;
	
	[NonSerialized]
	public int _selectIndex;

	public PokoButton _btnCancel;
	
	/// <summary>
	/// Set once a pick is accepted; further picks are ignored until it is cleared, which happens
	/// after the first swap pick or when a swap pick is rejected.
	/// </summary>
	[NonSerialized]
	public bool used = false;
	
	[NonSerialized]
	public bool usedItem = false;
	
	/// <summary>
	/// Number of accepted picks; the swap item's second pick is the one seen with count 2.
	/// </summary>
	[NonSerialized]
	public int count;
	
	[NonSerialized]
	public static ManagerUseItem instance = null;
	
	void Awake()
	{
		_transform = transform;
		instance = this;
		_selectBlock = null;
		count = 0;
		used = false;
	}
    // Use this for initialization
    void Start()
    {
		// Moves the dimming texture onto the block anchor and resets its scale. It is offset 78
		// units along Global.moveWay so it sits over the board.
		_CenterClipping.gameObject.transform.parent = ManagerBlock.instanse._anchorBlock.transform;
		_CenterClipping.gameObject.transform.localScale = Vector3.one;
		_CenterClipping.gameObject.transform.localPosition = Vector3.zero + Vector3.right * 78 * Global.moveWay;
		StartCoroutine(FadeOut());
		// After the reparent, the layer is changed and NGUI is told the parent changed, so the
		// widget is re-linked to its new panel.
		NGUITools.SetLayer(_CenterClipping.gameObject,LayerMask.NameToLayer("Default"));
		NGUITools.MarkParentAsChanged(_CenterClipping.gameObject);
		
		// Star-flower mode shows four flowers and other modes three. The same set is hidden here
		// and re-shown in OnDestroy.
		if(Global._starFlowerMode){
			ManagerGameUI.instanse._flowers[0].gameObject.SetActive(false);
			ManagerGameUI.instanse._flowers[1].gameObject.SetActive(false);
			ManagerGameUI.instanse._flowers[2].gameObject.SetActive(false);
			ManagerGameUI.instanse._flowers[3].gameObject.SetActive(false);
		}else{
			ManagerGameUI.instanse._flowers[0].gameObject.SetActive(false);
			ManagerGameUI.instanse._flowers[1].gameObject.SetActive(false);
			ManagerGameUI.instanse._flowers[2].gameObject.SetActive(false);
		}
		
		// Puts every pickable block in front of the dimming texture.
		ShowBlock();
    }

	void OnDestroy()
	{
		if(Global._starFlowerMode){
			ManagerGameUI.instanse._flowers[0].gameObject.SetActive(true);
			ManagerGameUI.instanse._flowers[1].gameObject.SetActive(true);
			ManagerGameUI.instanse._flowers[2].gameObject.SetActive(true);
			ManagerGameUI.instanse._flowers[3].gameObject.SetActive(true);
		}else{
			ManagerGameUI.instanse._flowers[0].gameObject.SetActive(true);
			ManagerGameUI.instanse._flowers[1].gameObject.SetActive(true);
			ManagerGameUI.instanse._flowers[2].gameObject.SetActive(true);
		}
		
		// Returns those blocks to their normal depth; instance is cleared so other code no longer
		// reaches this overlay.
		HideAllBlock();
		instance = null;
	}
	
	/// <summary>
	/// Unlike Close, also undoes the resurrection picking state on dead battle blocks: their photo
	/// is hidden and their resurrection count is shown again.
	/// </summary>
	void BtnCancel()
	{
		if (_flyItem != null)
			Destroy(_flyItem.gameObject);
			
		if (_CenterClipping != null)
			Destroy(_CenterClipping.gameObject);
		
		if (ManagerBattle.instance != null)
		{
			for (int i = 0; i < ManagerBattle.instance._blockList.Count; ++i)
			{
				if (ManagerBattle.instance._blockList[i].dead)
				{
					ManagerBattle.instance._blockList[i]._imgPhoto.gameObject.SetActive(false);
					ManagerBattle.instance._blockList[i]._textResurrectionCount.gameObject.SetActive(true);
				}
			}
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Used when the effect has run, so battle block UI is left as it is.
	/// </summary>
	public void Close()
	{
		if (_flyItem != null)
			Destroy(_flyItem.gameObject);
			
		if (_CenterClipping != null)
			Destroy(_CenterClipping.gameObject);

		Destroy(gameObject);
	}
	
	/// <summary>
	/// Sets the prompt text for each known item type; any other type keeps the label's current
	/// text. The fly item is then created and the static item sprite removed.
	/// </summary>
	public void CreateItem()
	{
		if (_useItemType == TypeGameItem.CHANGE)
		{
			_textMessage.text = Global._instanse.GetString(EString.itemMessage_Change);
		}
		else if (_useItemType == TypeGameItem.HAMMER)
		{
			_textMessage.text = Global._instanse.GetString(EString.itemMessage_Hammer);
		}
		else if (_useItemType == TypeGameItem.RAINBOW)
		{
			_textMessage.text = Global._instanse.GetString(EString.itemMessage_Rainbow);
		}
		else if (_useItemType == TypeGameItem.RELOCATION)
		{
			_textMessage.text = Global._instanse.GetString(EString.itemMessage_Relocation);
		}
		else if (_useItemType == TypeGameItem.BATTLE_RESURRECTION)
		{
			_textMessage.text = Global._instanse.GetString(EString.itemMessage_eResurrection);
			
			if (ManagerBattle.instance != null)
			{
				for (int i = 0; i < ManagerBattle.instance._blockList.Count; ++i)
				{
					ManagerBattle.instance._blockList[i].SetReserUI();
				}
			}
		}
		else if (_useItemType == TypeGameItem.BATTLE_RAINBOW)
		{
			_textMessage.text = Global._instanse.GetString (EString.ITEM_BATTLE_RAINBOW_MESSAGE);
		}
		
		CreateFlyItem();
		
		if (_useItem != null)
			Destroy(_useItem.gameObject);
	}
	
	/// <summary>
	/// Only one fly item exists at a time. If one is already present, _flyItem is left unchanged
	/// and later code still reaches the existing one through FlyGameItem.instance.
	/// </summary>
	void CreateFlyItem()
	{
		if (FlyGameItem.instance == null)
		{
			_flyItem = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objGameItem).GetComponent<FlyGameItem>();
			_flyItem.transform.position = _transform.position + Vector3.up * 0.08f;
			// The default offset is 0.08 world units above this object; relocation uses 0.15 and
			// resurrection 0.13.
			if (_useItemType == TypeGameItem.RELOCATION)
			{
				_flyItem.transform.position = _transform.position + Vector3.up * 0.15f;
			}
			else if (_useItemType == TypeGameItem.BATTLE_RESURRECTION)
			{
				_flyItem.transform.position = _transform.position + Vector3.up * 0.13f;
			}
			// The start point for the fly item's position tween is read after placement, in local
			// space.
			_flyItem._tPos.from = _flyItem.transform.localPosition;
			_flyItem._type = _useItemType;
		}
	}
	
	public void UseItem(Block in_block)
	{
		if (in_block == null)
			return;

		if (used)
			return;

		// A cell with no block background cannot be picked. For every item except relocation, a
		// cell with a net plant is refused as well.
		BlockBackData data = ManagerBlock.GetBlockBack(in_block._indexX,in_block._indexY, 0,0);
		if(data == null){return;}
			
		// 해당 지점에 아이템이 있으면 사용되지 않도록 개선함.
		if(_useItemType != TypeGameItem.RELOCATION){	// 재배치 아이템은 넷플 블록이 있어도 적용이 되어야함!
			if (data._netPlants != null)
				return;
		}
		
		// These flags are set before the swap checks, so each swap rejection below must undo both
		// of them.
		used = true;
		count++;
		
		_selectBlock = in_block;
		
		// Second pick of a swap: rejected while the first pick is not confirmed, when the same
		// block is picked twice, or when the target is not a normal block or has a net plant. Each
		// rejection undoes count.
		if (_useItemType == TypeGameItem.CHANGE && count == 2)
		{
			if (FlyGameItem.instance.selectChange1 == false)
			{
				count--;
				used = false;
				return;
			}
			
			if (FlyGameItem.instance._listBlock.Count > 0 && FlyGameItem.instance._listBlock[0] == in_block)
			{
				count--;
				used = false;
				return;
			}
			
			if(ManagerBlock.instanse.CheckNormalBlock(in_block.Type) == false
				|| ManagerBlock.GetBlockBack(in_block._indexX, in_block._indexY, 0, 0)._netPlants != null)
			{
				count--;
				used = false;
				return;
			}
			
			// The second swap pick goes straight to the fly item with no charge here; the charge
			// happened on the first pick, which took the else branch.
			FlyGameItem.instance.UseItem(_selectBlock);
			used = true;
			StartCoroutine(FadeIn());
		}
		else
		{
			// Reached by every non-swap item and by the first swap pick.
			usedItem = true;
			
			if (Global._online)
			{
				
				
				// The command value starts with a comma. For a bingo stage it is
				// ",type,chapter,stage,1". Otherwise it is ",type,stage,X,0", where X is the event
				// stage if set or the extra stage. For example, type 2 on stage 15 with no event
				// stage and extra stage 0 gives ",2,15,0,0".
				string value = string.Empty;
				value += ",";
				value += ((int)_useItemType).ToString();
				
				// world / stage중 bingo stage인지 나누어서 사용을 해야한다. 
				if(ManagerWorld._selectBingoChapter > 0){
					// bingo stage
					value += "," + ManagerWorld._selectBingoChapter;
					value += "," + ManagerWorld._selectBingoStage;
					value += ",1";
				}else{
					// stage
					value += "," + ManagerWorld._selectStage;
					if(ManagerWorld._selectStageEventStage > 0){
						value += "," + ManagerWorld._selectStageEventStage;
					}else{
						value += "," + ManagerWorld._selectStageEx;
					}
					value += ",0";
				}
				
				// When a ManagerTool instance exists, the server is skipped and TestUseItem
				// applies the use locally.
				if (ManagerTool.instanse == null){
					ManagerCommand.instanse.AddCommend("useItem.php", value, CommandDelegate_UseItem,0.5f);									
				}else{
					TestUseItem();
				}
				
			}
			else
			{
				// Offline, free items are charged with price -1 and others with the button's
				// price; the result comes back through the same callback.
				if (_useItemButton.IsFreeItem())
				{
					ManagerCaching.instanse.Commend_useItem((int)_useItemType, -1, CommandDelegate_UseItem);
				}
				else
				{
					ManagerCaching.instanse.Commend_useItem((int)_useItemType, _useItemButton._price, CommandDelegate_UseItem);
				}
			}

		}
	}
	
	/// <summary>
	/// Animal-target version. It has no null or net-plant checks, and it starts clearing the
	/// dimming at once rather than waiting for the result.
	/// </summary>
	public void UseItem(int in_ano, UnitAnimal in_obj)
	{
		if (used)
			return;
		
		_selectAno = in_ano;
		_useItemTargetAnimal = in_obj;
		
		used = true;
		count++;
		
		StartCoroutine(FadeIn());
		
		if (Global._online)
		{
			string value = string.Empty;
			value += ",";
			value += ((int)_useItemType).ToString();
			
			if(ManagerWorld._selectBingoChapter > 0){
				// bingo stage
				value += "," + ManagerWorld._selectBingoChapter;
				value += "," + ManagerWorld._selectBingoStage;
				value += ",1";
			}else{
				// stage
				value += "," + ManagerWorld._selectStage;
				if(ManagerWorld._selectStageEventStage > 0){
					value += "," + ManagerWorld._selectStageEventStage;
				}else{
					value += "," + ManagerWorld._selectStageEx;
				}
				value += ",0";
			}
			
			if (ManagerTool.instanse == null){
				ManagerCommand.instanse.AddCommend("useItem.php", value, CommandDelegate_UseItem,0.5f);									
			}else{
				TestUseItem();
			}
		}
		else
		{
			if (_useItemButton.IsFreeItem())
			{
				ManagerCaching.instanse.Commend_useItem((int)_useItemType, -1, CommandDelegate_UseItem);
			}
			else
			{
				ManagerCaching.instanse.Commend_useItem((int)_useItemType, _useItemButton._price, CommandDelegate_UseItem);
			}
		}
	}
	
	/// <summary>
	/// Applies the same effects as a successful server reply, without the network call or logging.
	/// The stock kept at slot (int)type - 1 is lowered by one only while it is above zero.
	/// </summary>
	void TestUseItem()
	{	// 보유 아이템을 차감 지킬 경우는 업데이트함
		if (_useItemType == TypeGameItem.CHANGE) {
			if (Global.GetItemGame((int)_useItemType - 1) > 0) {
				int count = Global.GetItemGame((int)_useItemType - 1) - 1;
				Global.SetItemGame((int)_useItemType - 1, count);
			}
		} else if (_useItemType == TypeGameItem.HAMMER) {
			if (Global.GetItemGame((int)_useItemType - 1) > 0) {
				int count = Global.GetItemGame((int)_useItemType - 1) - 1;
				Global.SetItemGame((int)_useItemType - 1, count);
			}
		} else if (_useItemType == TypeGameItem.RAINBOW) {
			if (Global.GetItemGame((int)_useItemType - 1) > 0) {
				int count = Global.GetItemGame((int)_useItemType - 1) - 1;
				Global.SetItemGame((int)_useItemType - 1, count);
			}
		} else if (_useItemType == TypeGameItem.RELOCATION) {
			if (Global.GetItemGame((int)_useItemType - 1) > 0) {
				int count = Global.GetItemGame((int)_useItemType - 1) - 1;
				Global.SetItemGame((int)_useItemType - 1, count);
			}
		} else if (_useItemType == TypeGameItem.BATTLE_RESURRECTION) {
			if (Global.GetItemGame((int)_useItemType - 1) > 0) {
				int count = Global.GetItemGame((int)_useItemType - 1) - 1;
				Global.SetItemGame((int)_useItemType - 1, count);
			}
		}
		
		// Every item but swap clears the dimming here; relocation also starts its reshuffle.
		if (_useItemType != TypeGameItem.CHANGE)
		{
			StartCoroutine(FadeIn());
			if (_useItemType == TypeGameItem.RELOCATION)
			{
				Relocation();
			}
		}
		
		// Resurrection passes the stored animal index; every other item passes the picked block.
		if (_useItemType == TypeGameItem.BATTLE_RESURRECTION)
		{
			FlyGameItem.instance.UseItem(_selectAno);
		}
		else
		{
			FlyGameItem.instance.UseItem(_selectBlock);
		}
		
		// After the first swap pick, used is cleared so the second pick is accepted. count stays
		// at 1, so that next pick arrives as count 2.
		if (_useItemType == TypeGameItem.CHANGE && count == 1)
		{
			used = false;
		}
		
		_useItemButton.InactivationButton();
	}
	
	public void Relocation()
	{
		StartCoroutine(CoRelocation());
	}
	
	/// <summary>
	/// Only a result of 1 is acted on; any other result changes nothing here, and used stays true.
	/// </summary>
	private void CommandDelegate_UseItem(int in_result, string in_data, int in_caching)
	{
		if (in_result == 1)
		{
			Protocol_UseGameItem data = JsonReader.Deserialize<Protocol_UseGameItem>(in_data);
			// The local jewel count is replaced with the server's value.
			Global._jewel = data.jewel;
			// Used only as the item label in the money log below.
			string itemName = string.Empty;
			
			if (_useItemType == TypeGameItem.CHANGE)
			{
				itemName = "Change";
				
				if (Global.GetItemGame((int)_useItemType - 1) > 0)
				{
					int count = Global.GetItemGame((int)_useItemType - 1) - 1;
					Global.SetItemGame((int)_useItemType - 1, count);
				}
			}
			else if (_useItemType == TypeGameItem.HAMMER)
			{
				itemName = "Hammer";
				
				if (Global.GetItemGame((int)_useItemType - 1) > 0)
				{
					int count = Global.GetItemGame((int)_useItemType - 1) - 1;
					Global.SetItemGame((int)_useItemType - 1, count);
				}
			}
			else if (_useItemType == TypeGameItem.RAINBOW)
			{
				itemName = "Rainbow";
				
				if (Global.GetItemGame((int)_useItemType - 1) > 0)
				{
					int count = Global.GetItemGame((int)_useItemType - 1) - 1;
					Global.SetItemGame((int)_useItemType - 1, count);
				}
			}
			else if (_useItemType == TypeGameItem.RELOCATION)
			{
				itemName = "Relocation";
				
				if (Global.GetItemGame((int)_useItemType - 1) > 0)
				{
					int count = Global.GetItemGame((int)_useItemType - 1) - 1;
					Global.SetItemGame((int)_useItemType - 1, count);
				}
			}
			else if (_useItemType == TypeGameItem.BATTLE_RESURRECTION)
			{
				itemName = "Resurrection";
				
				if (Global.GetItemGame((int)_useItemType - 1) > 0)
				{
					int count = Global.GetItemGame((int)_useItemType - 1) - 1;
					Global.SetItemGame((int)_useItemType - 1, count);
				}
			}
			else if (_useItemType == TypeGameItem.BATTLE_RAINBOW)
			{
				itemName = "BattleRainbow";
				
				if (Global.GetItemGame (_useItemType) > 0) {
					int count = Global.GetItemGame (_useItemType) - 1;
					Global.SetItemGame ((int)_useItemType - 1, count);
				}
			}
			
			if (_useItemType != TypeGameItem.CHANGE)
			{
				StartCoroutine(FadeIn());
				
				if (_useItemType == TypeGameItem.RELOCATION)
				{
					Relocation();
				}
			}
			
			if (_useItemType == TypeGameItem.BATTLE_RESURRECTION)
			{
				FlyGameItem.instance.UseItem(_selectAno);
			}
			else
			{
				FlyGameItem.instance.UseItem(_selectBlock);
			}
			
			if (_useItemType == TypeGameItem.CHANGE && count == 1)
			{
				used = false;
			}
			
			_useItemButton.InactivationButton();

			//--------그로씨 로그 작업-------------------------------------------------------------------------------------//
			//불일치 유라가 있을경우 보정용 코드 작성
			if (data.IsDifferenceJewel() == true)
			{
				// Sent only when the reply reports a jewel difference. The money log carries both
				// the pjewel and frjewel differences and totals.
				MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(data, true);

				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond,
				                                                               data.GetPJewelDifference(), data.GetFrJewelDifference(), data.pjewel, data.frjewel,
				                                                               "U006", itemName, string.Empty, null);
			}

			// 아이템 사용 //다이아몬드로 구매 했을때는 개별로그만 남김
			if (_useItemType == TypeGameItem.CHANGE)
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false,
				                                                               "ChangeItem",
				                                                               -1, 1, 0, 0);
			}
			else if (_useItemType == TypeGameItem.HAMMER)
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false,
				                                                               "HammerItem",
				                                                               -1, 1, 0, 0);
				
			}
			else if (_useItemType == TypeGameItem.RAINBOW)
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false,
				                                                               "RainbowStick",
				                                                               -1, 1, 0, 0);
			}
			else if (_useItemType == TypeGameItem.RELOCATION)
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false,
				                                                               "Relocation",
				                                                               -1, 1, 0, 0);
				
			}
			else if (_useItemType == TypeGameItem.BATTLE_RESURRECTION)
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false,
				                                                               "Heart",
				                                                               -1, 1, 0, 0);
				
			}
			else if (_useItemType == TypeGameItem.BATTLE_RAINBOW)
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false,
				                                                               "AdventureRainbow",
				                                                               -1, 1, 0, 0);
				
			}
			//------------------------------------------------------------------------------------------------------------//

			ManagerGame.instanse.SetIsUseGameItem(true);
		}
	}
	
	/// <summary>
	/// Waits 0.2 s, hides the blocks, plays the relocation sound and snapshots the block types. It
	/// then reshuffles the normal candies.
	/// </summary>
	IEnumerator CoRelocation()
	{
		bool match = false;
		
		yield return new WaitForSeconds(.2f);
		
		StartCoroutine(ManagerBlock.instanse.HideAllBlock());

		Global.AudioPlay(Global._instanse._audioItemRelocation, AudioPriority.eSystem);

		yield return new WaitForSeconds(0.01f);

		ManagerBlock.instanse.CreateListNoMoreMoveBlockType();
		ManagerBlock.instanse.CopyBlockTypeToBLockTempType();
		
		match = ManagerBlock.instanse.ResetAllNormalCandy(1, true);

		// eastern egg : refleshcount가 일정 수이상 되면 그냥 샤프하게 재배열을 해버림.
		int refleshCount = 0;
		// Reshuffles until SearchMatchBlock(1) returns true while the latest ResetAllNormalCandy
		// returned false. If that has not happened after 300 reshuffles and the latest reset
		// returned false, the board is shown and the loop stops.
		while(true){
			if(refleshCount >= 300 && match == false){
				ManagerBlock.instanse.ShowBlock(1);
				yield return new WaitForSeconds(1.5f);
				break;
			}
			
			ManagerBlock.instanse.CreateListNoMoreMoveBlockType();
			if(ManagerBlock.instanse.SearchMatchBlock(1) == true && match == false){
				break;
			}
			
			match = ManagerBlock.instanse.ResetAllNormalCandy(1, true);
			refleshCount++;
		}
		
		yield return new WaitForSeconds(0.05f);
		
		ManagerBlock.instanse.ShowBlock(1);
		
		yield return new WaitForSeconds(1f);
		
		// Closing destroys this object, so OnDestroy restores the flowers and block depths.
		Close();

		yield return null;
	}
	
	/// <summary>
	/// Affects only cells with a block, no net plant, a normal block type and no block item;
	/// HideAllBlock uses the same test. The cherry sprite is kept one depth above the body: 60/61
	/// here, against 3/4 when hidden.
	/// </summary>
	void ShowBlock()
	{
		for (int index_y = 0; index_y < Global.maxHCount; ++index_y)
		{
			for (int index_x = 0; index_x < Global.maxWCount; ++index_x)
			{
				BlockBackData data = ManagerBlock.GetBlockBack(index_x, index_y, 0,0);
				if (data != null
					&& data._objBlock != null
					&& data._netPlants == null
					&& ManagerBlock.instanse.CheckNormalBlock(data._objBlock.Type) 
					&& data._objBlock.Item == BlockItem.NONE)
				{
					data._objBlock._spriteBody.depth = 60;
					if (data._objBlock._spriteCherry != null)
					{
						data._objBlock._spriteCherry.depth = 61;
					}
				}
			}
		}
	}
	
	void HideAllBlock()
	{
		for (int index_y = 0; index_y < Global.maxHCount; ++index_y)
		{
			for (int index_x = 0; index_x < Global.maxWCount; ++index_x)
			{
				BlockBackData data = ManagerBlock.GetBlockBack(index_x, index_y, 0,0);
				
				if (data != null
					&& data._objBlock != null
					&& data._netPlants == null
					&& ManagerBlock.instanse.CheckNormalBlock(data._objBlock.Type)
					&& data._objBlock.Item == BlockItem.NONE)
				{
					data._objBlock._spriteBody.depth = 3;
					if (data._objBlock._spriteCherry != null)
					{
						data._objBlock._spriteCherry.depth = 4;
					}
				}
			}
		}
	}

	/// <summary>
	/// Raises the dimming alpha from 0 to 0.4. Because Lerp clamps at t = 1, the visible fade ends
	/// after 0.25 s (for example, time 0.1 gives alpha 0.16), although the loop keeps running until
	/// time passes 1.
	/// </summary>
	IEnumerator FadeOut(float speed = 1.2f)
	{
		_CenterClipping.color = new Color(_CenterClipping.color.r,_CenterClipping.color.g,_CenterClipping.color.b,0.01f);
		float time = 0;
		while(true){
			if(time > 1f)break;
			time += Global._deltaTime;
			_CenterClipping.color = new Color(1f,1f,1f,Mathf.Lerp(0f,0.4f,time*4));
			yield return null;
		}
		
		_CenterClipping.color = new Color(1f,1f,1f,0.4f);
		
		yield return null;
	}
	
	/// <summary>
	/// Lowers alpha from its current value to 0 over 0.25 s, then sets exactly 0 once the loop ends
	/// after about 1 s.
	/// </summary>
	IEnumerator FadeIn(float speed = 1.5f)
	{
		float from = _CenterClipping.color.a;
		float time = 0;
		while(true){
			if(time > 1f)break;
			time += Global._deltaTime;
			_CenterClipping.color = new Color(1f,1f,1f,Mathf.Lerp(from,0f,time*4));
			yield return null;
		}
		
		_CenterClipping.color = new Color(1f,1f,1f,0f);
		
		yield return null;
	}
}

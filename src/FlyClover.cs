/*
 * Flies a clover icon, or a wing icon for races, from the menu toward the ready window and starts
 * a stage. Start picks the sprite and tween endpoints, locks input, builds a comma-separated
 * payload from the selected stage and ready items, and queues one of three server start commands,
 * or a cached start when offline. It then waits until a reply handler sets _sendCommand, pads the
 * flight to about a second, opens the Game loading screen and destroys itself. The handlers copy
 * the server's clover, currency and wing values into Global and the user data, and send money and
 * item logs for what was spent.
 */
using UnityEngine;
using System.Collections;
using System;

public class FlyClover : MonoBehaviour
{
	/// <summary>
	/// Points at the live object between Awake and OnDestroy, and is null otherwise.
	/// </summary>
	public static FlyClover instanse = null;

	public UISprite _sprite;
	public TweenPosition _tPos;
	/// <summary>
	/// True when the chosen event stage is within the _fc value stored for the current stamp. A
	/// free stage spends no clover, keeps the cost unchanged and shows the flyCloverE sprite.
	/// </summary>
	bool freeStage = false;
	public static bool useBattleMode = false;
	/// <summary>
	/// Clover count captured at Start. The reply handlers compare it with the updated count to log
	/// the net change.
	/// </summary>
	int beforeClover = 0;

  	void Awake()
	{
		instanse = this;
	}

	void OnDestroy()
	{
		instanse = null;
	}

	private IEnumerator Start()
	{
		beforeClover = Global._clover;

		// Only a positive event-stage selection can make the stage free, so 0 or below skips the
		// lookup.
		if (ManagerWorld._selectStageEventStage > 0) 
		{
			int stageIndex = MonoSingleton<ManagerData>.Instance._eventStageData[WindowStamp._stampIndex]._fc;
			if (stageIndex >= ManagerWorld._selectStageEventStage) 
			{
				freeStage = true;
			}
		}

		// && binds tighter than ||, so a free stage shows the free sprite even when offline or
		// with no free time left.
		if (Global.LeftTime (Global._cloverFreeTime) > 0 && Global._online || freeStage) 
		{	
			_sprite.spriteName = "flyCloverE";
			_sprite.MakePixelPerfect();
		}

		// The tween starts at the menu clover icon and, for the normal ready window, ends at its
		// start button. The race window instead starts from the wing icon nudged 0.08 to the right
		// and ends at the race wing icon.
		_tPos.from = ManagerMenu.instance._iconClover.cachedTransform.position;

		if (WindowReady.instance != null) 
		{
			_tPos.to = WindowReady.instance._btnTextStart.transform.position;
		}
		else if(WindowReadyRace.instance != null)
		{
			_tPos.from = ManagerMenu.instance._iconWing.cachedTransform.position +  Vector3.right * 0.08f;
			_tPos.to = WindowReadyRace.instance._tWingICON.position ;

			_sprite.spriteName = "wing";
			_sprite.MakePixelPerfect();
		}

		// Endpoints are world positions, so the object is snapped to the start point before it
		// moves.
		_tPos.worldSpace = true;
		this.transform.position = _tPos.from;

		UICamera.LockInput();

		if (Global._online)
		{
			if(WindowReadyRace.instance != null)
			{
				string data = string.Empty;

				data += "," + "0";
				// Stage code packs tower and index as (tower+1)*1000 + index, e.g. tower 2, index
				// 7 gives 3007, so the whole payload reads ",0,3007,,,0".
				data += "," + ((WindowBattleStage._selectTower+1)*1000 + WindowBattleStage._selectStageIndex).ToString();

				data += ",";

				data += ",";

				data += "," + "0";

				ManagerCommand.instanse.AddCommend("battleGameStart.php", data, CommandDelegate_GameStartBattle, 0.5f);
			}
			else if (ManagerWorld._selectBingoChapter > 0) 
			{
				// cost is the clover count after this start: one less than now, or unchanged on a
				// free stage. When it is 4, the flag field is 1 and, unless the stage is free, the
				// clover timer restarts at now plus cloverReloadDelta; e.g. 5 clovers give cost 4.
				int cost = (Global._clover-1);
				if (freeStage)
				{
					cost = Global._clover;
				}
				
				string data = string.Empty;
				if(cost == 4)
				{
					data += "," + "1";
					if(!freeStage)
					{
						Global._cloverTimer = Global.GetTime() + ManagerData.cloverReloadDelta;
					}
				}
				else
				{
					data += "," + "0";
				}
				
				data += "," + ManagerWorld._selectBingoChapter;
				data += "," + ManagerWorld._selectBingoStage;
				
				
				// Works on a copy so the passes below can mark items as covered without changing
				// ManagerGameReadyItem.useItem, which the reply handlers read later.
				bool[] useItem = new bool[ManagerGameReadyItem.useItem.Length];
				for (int i = 0; i < useItem.Length; i++)
				{
					useItem[i] = ManagerGameReadyItem.useItem[i];
				}
				
				{
					// First field lists the selected items taken from stock (GetItemReady above
					// 0), 1-based and joined by |, and takes one from each stock. For example,
					// items 0 and 2 in stock give ",1|3". An empty list still adds a comma so
					// later fields keep their positions.
					var first = true;
					for (int i = 0; i < ManagerGameReadyItem.useItem.Length; i++)
					{
						if(useItem[i] && Global.GetItemReady(i) > 0) 
						{
							Global.SetItemReady(i, Global.GetItemReady(i) - 1);
							useItem[i] = false;
							
							if(first) {
								first = false;
								data += "," + (i+1).ToString();
							} else {
								data += "|" + (i+1).ToString();
							}
						}
					}
					if(first) {
						data += ",";
					}
				}
				
				{
					// Second field lists the selected items that stock did not cover, in the same
					// 1-based, |-joined form, with a bare comma when there are none.
					var first = true;
					for (int i = 0; i < ManagerGameReadyItem.useItem.Length; i++)
					{
						if(useItem[i]) 
						{
							if(first) {
								first = false;
								data += "," + (i+1).ToString();
							} else {
								data += "|" + (i+1).ToString();
							}
							
						}
					}
					if(first) {
						data += ",";
					}
				}
				
				ManagerCommand.instanse.AddCommend("bingoGameStart.php", data, CommandDelegate_BingoGameStart, 0.5f);
			}
			else 
			{
				int cost = (Global._clover-1);
				if (freeStage)
				{
					cost = Global._clover;
				}
				
				string data = string.Empty;
				if(cost == 4)
				{
					data += "," + "1";
					if(!freeStage)
					{
						Global._cloverTimer = Global.GetTime() + ManagerData.cloverReloadDelta;
					}
				}
				else
				{
					data += "," + "0";
				}
				
				// With the race window open, the stage field uses the packed tower code instead of
				// the world stage.
				if(WindowReadyRace.instance != null)
				{
					data += "," + ((WindowBattleStage._selectTower+1)*1000 + WindowBattleStage._selectStageIndex).ToString();
				}
				else
				{
					data += "," + ManagerWorld._selectStage;
				}
				
				// Only this path lowers the local clover before the reply. The bingo path leaves
				// Global._clover for its handler to overwrite from aClover.
				if(!freeStage)
				{
					Global._clover--;
				}
				
				bool[] useItem = new bool[ManagerGameReadyItem.useItem.Length];
				for (int i = 0; i < useItem.Length; i++)
				{
					useItem[i] = ManagerGameReadyItem.useItem[i];
				}
				
				{
					var first = true;
					for (int i = 0; i < ManagerGameReadyItem.useItem.Length; i++)
					{
						if(useItem[i] && Global.GetItemReady(i) > 0) 
						{
							Global.SetItemReady(i, Global.GetItemReady(i) - 1);
							useItem[i] = false;
							
							if(first) {
								first = false;
								data += "," + (i+1).ToString();
							} else {
								data += "|" + (i+1).ToString();
							}
						}
					}
					if(first) {
						data += ",";
					}
				}
				
				{
					var first = true;
					for (int i = 0; i < ManagerGameReadyItem.useItem.Length; i++)
					{
						if(useItem[i]) 
						{
							if(first) {
								first = false;
								data += "," + (i+1).ToString();
							} else {
								data += "|" + (i+1).ToString();
							}
							
						}
					}
					if(first) {
						data += ",";
					}
				}
				
				// Trailing field prefers the event stage, then the extra stage, each used when 0
				// or above, and falls back to 0.
				if(ManagerWorld._selectStageEventStage >= 0)
				{
					data += "," + ManagerWorld._selectStageEventStage;
				}
				else if(ManagerWorld._selectStageEx >= 0) 
				{
					data += "," + ManagerWorld._selectStageEx;
				}
				else
				{
					data += "," + "0";
				}
				
				ManagerCommand.instanse.AddCommend("gameStart.php", data, CommandDelegate_GameStart, 0.5f);
			}
			
		}
		else
		{
			// Offline, the clover is spent locally and CommandDelegate_GameStart is passed to the
			// cached start as its handler.
			Global._clover--;
			ManagerCaching.instanse.Commend_gameStart(CommandDelegate_GameStart);
		}
		
		// Each reply handler checks _liveWindowPause, so clearing it here means their play-end log
		// is sent only if the flag turns true while the request is pending.
		WindowBase._liveWindowPause = false;

		float timer = 0;
		
		// Waits one frame at a time until a reply handler raises _sendCommand, adding up the
		// elapsed time with Global._deltaTime.
		while (true) 
		{
			if(_sendCommand)
			{
				break;
			}
			
			timer += Global._deltaTime;
			yield return null;
		}
		
		// Pads the wait so the whole flight lasts about one second, with at least 0.1 s more. A
		// reply after 0.3 s waits 0.7 s more, and one after 2 s waits only 0.1 s.
		yield return new WaitForSeconds(Mathf.Max(1 - timer, 0.1f));
		
		Loading._loadScreenName = "Game";
		Instantiate(Global._instanse._spineLoading);
		
		yield return null;
		
		// Destroyed one frame after the loading object is created.
		Destroy(this.gameObject);
	}

	void Update()
	{

		if(WindowReadyRace.instance != null)
		{
			// Re-reads the race wing icon each frame so the tween target follows it if it moves.
			_tPos.to = WindowReadyRace.instance._tWingICON.position;
		}
	}

	/// <summary>
	/// This is set by the reply handlers, whatever the reply's result, so Start stops waiting.
	/// </summary>
	bool _sendCommand = false;
	
	/// <summary>
	/// On result 1, syncs the free clover time and the clover count from the reply, then sends
	/// user-info, money and item logs before replacing the Global currencies.
	/// </summary>
	void CommandDelegate_GameStart(int in_result, string in_data, int in_caching)
	{
		Protocol_GameStart _revision = JsonFx.Json.JsonReader.Deserialize<Protocol_GameStart>(in_data);
		if(in_result == 1)
		{
			Global._cloverFreeTime = _revision.cts;
			
			if(Global._clover != _revision.clover)
			{
				Global._clover= _revision.clover;
			}

			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(_revision, true);
			
			if(WindowBase._liveWindowPause)
			{
				MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eGiveUp, 0);
			}
			
			// The reply's b-prefixed values are starting balances split into a p part and a fr
			// part. Each paid item draws from the p part first and takes any shortfall from the fr
			// part. For example, bpcoin 3, bfrcoin 10 and price 5 log -3 and -2, leaving 0 and 8.
			int bpcoin = _revision.bpcoin;
			int bfrcoin = _revision.bfrcoin;
			int bpjewel = _revision.bpjewel;
			int bfrjewel = _revision.bfrjewel;
			
			// Items 0 to 2 are charged in Cherry, with prices from readyItemData.info at the same
			// index. Items flagged freeItem are skipped.
			for (int i = 0; i < 3; i ++) 
			{
				string shopItemName = string.Empty;
				int shopItemPrice = 0;
				if(i == 0)
				{
					shopItemName = "Turn";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[0].price;
				}
				else if(i == 1)
				{
					shopItemName = "Score";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[1].price;
				}
				else if(i == 2)
				{
					shopItemName = "Random";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[2].price;
				} 
				
				if(ManagerGameReadyItem.useItem[i])
				{
					if(ManagerGameReadyItem.instance.listGameReadyItem[i].freeItem == false)
					{
						int bpcoin_ = 0;
						int bfrcoin_ = 0;
						if(bpcoin > 0)
						{
							bpcoin_ = bpcoin - shopItemPrice;
							
							if(bpcoin_ < 0)
							{
								bfrcoin_ = bfrcoin + bpcoin_;
								MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, -bpcoin, bpcoin_, 0, bfrcoin_, "U006", shopItemName, string.Empty, null);
								bpcoin_ = 0;
								
								bpcoin = bpcoin_;
								bfrcoin = bfrcoin_;
							}
							else
							{
								MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, -shopItemPrice, 0, bpcoin_, bfrcoin, "U006", shopItemName, string.Empty, null);
								bpcoin = bpcoin_;
							}
						}
						else
						{
							bfrcoin_ = bfrcoin - shopItemPrice;
							MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, 0, -shopItemPrice, 0, bfrcoin_, "U006", shopItemName, string.Empty, null);
							bfrcoin = bfrcoin_;
						}
					}
				}
			}
			
			
			// Items 3 to 5 draw on the jewel balances the same way and log as Diamond.
			for (int i = 3; i < 6; i ++) 
			{
				string shopItemName = string.Empty;
				int shopItemPrice = 0;
				if(i == 3)
				{
					shopItemName = "LineBomb";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[3].price;
				}
				else if(i == 4)
				{
					shopItemName = "DoubleBomb";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[4].price;
				}
				else if(i == 5)
				{
					shopItemName = "RainbowBomb";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[5].price;
				} 
				
				if(ManagerGameReadyItem.useItem[i])
				{
					if(ManagerGameReadyItem.instance.listGameReadyItem[i].freeItem == false)
					{
						int bpjewel_ = 0;
						int bfrjewel_ = 0;
						if(bpjewel > 0)
						{
							bpjewel_ = bpjewel - shopItemPrice;
							
							if(bpjewel_ < 0)
							{
								bfrjewel_ = bfrjewel + bpjewel_;
								MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, -bpjewel, bpjewel_, 0, bfrjewel_, "U006", shopItemName, string.Empty, null);
								bpjewel_ = 0;
								
								bpjewel = bpjewel_;
								bfrjewel = bfrjewel_;
							}
							else if(bfrjewel > 0)
							{
								MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, -shopItemPrice, 0, bpjewel_, bfrjewel, "U006", shopItemName, string.Empty, null);
								bpjewel = bpjewel_;
							}
						}
						else if(bfrjewel > 0)
						{
							bfrjewel_ = bfrjewel - shopItemPrice;
							MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, 0, -shopItemPrice, 0, bfrjewel_, "U006", shopItemName, string.Empty, null);
							bfrjewel = bfrjewel_;
						}
					}
				}
			}
			
			
			// Items 6 and 7 are charged in Cherry with no freeItem check.
			for (int i = 6; i < 8; i ++) 
			{
				string shopItemName = string.Empty;
				int shopItemPrice = 0;
				if(i == 6)
				{
					shopItemName = "DoubleTurn";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[6].price;
				}
				else if(i == 7)
				{
					shopItemName = "DoubleBomb";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[7].price;
				}
				
				if(ManagerGameReadyItem.useItem[i])
				{
					int bpcoin_ = 0;
					int bfrcoin_ = 0;
					if(bpcoin > 0)
					{
						bpcoin_ = bpcoin - shopItemPrice;
						
						if(bpcoin_ < 0)
						{
							bfrcoin_ = bfrcoin + bpcoin_;
							MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, -bpcoin, bpcoin_, 0, bfrcoin_, "U006", shopItemName, string.Empty, null);
							bpcoin_ = 0;
							
							bpcoin = bpcoin_;
							bfrcoin = bfrcoin_;
						}
						else
						{
							MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, -shopItemPrice, 0, bpcoin_, bfrcoin, "U006", shopItemName, string.Empty, null);
							bpcoin = bpcoin_;
						}
					}
					else
					{
						bfrcoin_ = bfrcoin - shopItemPrice;
						MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, 0, -shopItemPrice, 0, bfrcoin_, "U006", shopItemName, string.Empty, null);
						bfrcoin = bfrcoin_;
					}
				}
			}
			
			
			// Logs the net clover change once, e.g. 5 before and 4 after sends -1 with balance 4.
			if(beforeClover != Global._clover)
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, Global._clover - beforeClover, 0, 
				                                                Global._clover, 0, "U004", "GameStart", string.Empty, null);
			}
			
			// Global currencies are replaced only after the per-item logs, which work from the
			// reply's b-prefixed values rather than from Global.
			Global._cherry = _revision.coin;
			Global._jewel = _revision.jewel;
			Global._pJewel = _revision.pjewel;
			Global._fJewel = _revision.frjewel;
			Global._pCherry = _revision.pcoin;
			Global._fCherry = _revision.frcoin;
			
			// One consumption log for each selected item in index order, whether or not the item
			// was free or taken from stock.
			if(ManagerGameReadyItem.useItem[0])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "Apple", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[1])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "Score", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[2])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "RandomItem", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[3])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "LineBomb", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[4])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "DoubleBomb", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[5])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "RainbowBomb", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[6])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "DoubleApple", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[7])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "DoubleScore", -1, 1, 0, 0);
			}
			
			// Clover use is logged only when no free-clover time is left, the player is online and
			// the stage is not free.
			if(Global.LeftTime (Global._cloverFreeTime) <= 0 && Global._online && !freeStage)
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "Clover", -1, 1, 0, 0);
			}
		}
		
		_sendCommand = true;
	}

	/// <summary>
	/// On result 1, copies the coin and jewel balances and the wing fields from the reply, then
	/// sends play, user-info, wing and energy logs.
	/// </summary>
	void CommandDelegate_GameStartBattle(int in_result, string in_data, int in_caching)
	{
		Protocol_GameStart _revision = JsonFx.Json.JsonReader.Deserialize<Protocol_GameStart>(in_data);
		if(in_result == 1)
		{
			Global._cherry = _revision.coin;
			Global._jewel = _revision.jewel;
			
			MonoSingleton<ManagerData>.Instance._protoUser.wing = _revision.wing;
			MonoSingleton<ManagerData>.Instance._protoUser.wingm = _revision.wingm;
			MonoSingleton<ManagerData>.Instance._protoUser.wingts = _revision.wingts;
			
			if(Global._growthy && Global._online)
			{
				// The sequential event is tracked only on Android or iPhone, and only when
				// Global._growthy and Global._online are both set.
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				{
					Growthy.Growthy.trackSequentialEvent("_gs_", "_gl_");
				}
			}
			
			
			// If the pause flag turned true while waiting, a play-end log is sent, typed as a
			// tutorial end when a tutorial is playing.
			if(WindowBase._liveWindowPause)
			{
				if(ManagerGame.instanse.GetPlayTutorial())
				{
					MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eTutorialEnd, 0);
				}
				else
				{
					MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eNormal, 0);
				}
			}
			
			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(_revision, true);
			
			// The wing change is logged only when the reply reports a difference, with aWing as
			// the new balance.
			if(_revision.IsDifferenceWing())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Wing, _revision.GetWingDifference() , 0, _revision.aWing, 0, "U004", "GameStart", string.Empty, null);
			}
			
			MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "AdventureEnergy", -1, 1, 0, 0);
		}
		
		_sendCommand = true;
	}
	
	/// <summary>
	/// Parses the reply only on result 1. The clover count comes from aClover, and the coin and
	/// jewel globals are not updated here.
	/// </summary>
	void CommandDelegate_BingoGameStart(int in_result, string in_data, int in_caching)
	{
		if(in_result == 1)
		{
			ProtocolBingoGameStart _revision = JsonFx.Json.JsonReader.Deserialize<ProtocolBingoGameStart>(in_data);
			
			if(WindowBase._liveWindowPause)
			{
				MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eGiveUp, 0);
			}
			
			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(_revision, true);
			
			// Taking Global._clover from aClover before the beforeClover comparison makes the
			// logged clover change follow the server's count, because this path never lowered it
			// locally.
			Global._clover = _revision.aClover;
			Global._cloverFreeTime = _revision.cts;
			
			MonoSingleton<ManagerData>.Instance._protoUser.wingts = _revision.wingts;
			
			Global._cloverFreeTime = _revision.cts;
			
			if(Global._clover != _revision.aClover)
			{
				Global._clover= _revision.aClover;
			}
			
			// These balances feed the same p-first, fr-overflow charging per item as in
			// CommandDelegate_GameStart.
			int bpcoin = _revision.bpcoin;
			int bfrcoin = _revision.bfrcoin;
			int bpjewel = _revision.bpjewel;
			int bfrjewel = _revision.bfrjewel;
			
			for (int i = 0; i < 3; i ++) 
			{
				string shopItemName = string.Empty;
				int shopItemPrice = 0;
				if(i == 0)
				{
					shopItemName = "Turn";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[0].price;
				}
				else if(i == 1)
				{
					shopItemName = "Score";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[1].price;
				}
				else if(i == 2)
				{
					shopItemName = "Random";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[2].price;
				} 
				
				if(ManagerGameReadyItem.useItem[i])
				{
					if(ManagerGameReadyItem.instance.listGameReadyItem[i].freeItem == false)
					{
						int bpcoin_ = 0;
						int bfrcoin_ = 0;
						if(bpcoin > 0)
						{
							bpcoin_ = bpcoin - shopItemPrice;
							
							if(bpcoin_ < 0)
							{
								bfrcoin_ = bfrcoin + bpcoin_;
								MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, -bpcoin, bpcoin_, 0, bfrcoin_, "U006", shopItemName, string.Empty, null);
								bpcoin_ = 0;
								
								bpcoin = bpcoin_;
								bfrcoin = bfrcoin_;
							}
							else
							{
								MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, -shopItemPrice, 0, bpcoin_, bfrcoin, "U006", shopItemName, string.Empty, null);
								bpcoin = bpcoin_;
							}
						}
						else
						{
							bfrcoin_ = bfrcoin - shopItemPrice;
							MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, 0, -shopItemPrice, 0, bfrcoin_, "U006", shopItemName, string.Empty, null);
							bfrcoin = bfrcoin_;
						}
					}
				}
			}
			
			
			for (int i = 3; i < 6; i ++) 
			{
				string shopItemName = string.Empty;
				int shopItemPrice = 0;
				if(i == 3)
				{
					shopItemName = "LineBomb";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[3].price;
				}
				else if(i == 4)
				{
					shopItemName = "DoubleBomb";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[4].price;
				}
				else if(i == 5)
				{
					shopItemName = "RainbowBomb";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[5].price;
				} 
				
				if(ManagerGameReadyItem.useItem[i])
				{
					if(ManagerGameReadyItem.instance.listGameReadyItem[i].freeItem == false)
					{
						int bpjewel_ = 0;
						int bfrjewel_ = 0;
						if(bpjewel > 0)
						{
							bpjewel_ = bpjewel - shopItemPrice;
							
							if(bpjewel_ < 0)
							{
								bfrjewel_ = bfrjewel + bpjewel_;
								MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, -bpjewel, bpjewel_, 0, bfrjewel_, "U006", shopItemName, string.Empty, null);
								bpjewel_ = 0;
								
								bpjewel = bpjewel_;
								bfrjewel = bfrjewel_;
							}
							else if(bfrjewel > 0)
							{
								MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, -shopItemPrice, 0, bpjewel_, bfrjewel, "U006", shopItemName, string.Empty, null);
								bpjewel = bpjewel_;
							}
						}
						else if(bfrjewel > 0)
						{
							bfrjewel_ = bfrjewel - shopItemPrice;
							MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, 0, -shopItemPrice, 0, bfrjewel_, "U006", shopItemName, string.Empty, null);
							bfrjewel = bfrjewel_;
						}
					}
				}
			}
			
			
			for (int i = 6; i < 8; i ++) 
			{
				string shopItemName = string.Empty;
				int shopItemPrice = 0;
				if(i == 6)
				{
					shopItemName = "DoubleTurn";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[6].price;
				}
				else if(i == 7)
				{
					shopItemName = "DoubleBomb";
					shopItemPrice = ManagerCdn.instanse._cdnData.readyItemData.info[7].price;
				}
				
				if(ManagerGameReadyItem.useItem[i])
				{
					int bpcoin_ = 0;
					int bfrcoin_ = 0;
					if(bpcoin > 0)
					{
						bpcoin_ = bpcoin - shopItemPrice;
						
						if(bpcoin_ < 0)
						{
							bfrcoin_ = bfrcoin + bpcoin_;
							MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, -bpcoin, bpcoin_, 0, bfrcoin_, "U006", shopItemName, string.Empty, null);
							bpcoin_ = 0;
							
							bpcoin = bpcoin_;
							bfrcoin = bfrcoin_;
						}
						else
						{
							MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, -shopItemPrice, 0, bpcoin_, bfrcoin, "U006", shopItemName, string.Empty, null);
							bpcoin = bpcoin_;
						}
					}
					else
					{
						bfrcoin_ = bfrcoin - shopItemPrice;
						MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, 0, -shopItemPrice, 0, bfrcoin_, "U006", shopItemName, string.Empty, null);
						bfrcoin = bfrcoin_;
					}
				}
			}
			
			
			// Logs the clover change between Start and the server's count, e.g. 5 before and 4
			// after sends -1.
			if(beforeClover != Global._clover)
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, Global._clover - beforeClover, 0, 
				                                                Global._clover, 0, "U004", "GameStart", string.Empty, null);
			}
			
			if(ManagerGameReadyItem.useItem[0])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "Apple", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[1])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "Score", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[2])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "RandomItem", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[3])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "LineBomb", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[4])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "DoubleBomb", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[5])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "RainbowBomb", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[6])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "DoubleApple", -1, 1, 0, 0);
			}
			if(ManagerGameReadyItem.useItem[7])
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "DoubleScore", -1, 1, 0, 0);
			}
			
			// Clover use is logged under the same three conditions as in
			// CommandDelegate_GameStart.
			if(Global.LeftTime (Global._cloverFreeTime) <= 0 && Global._online && !freeStage)
			{
				MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(false, "Clover", -1, 1, 0, 0);
			}
		}
		
		_sendCommand = true;
	}
}

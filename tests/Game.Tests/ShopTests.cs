using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Shops and purchases: a gem purchase through PurchaseManager and the billing stand-in, the ready items'
	// and the continue's prices.
	[Collection("engine")]
	public class ShopTests : IDisposable
	{
		public ShopTests()
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "18458");
		}

		public void Dispose()
		{
			ZaldaTraBehavior.testBillingPaid = false;
			GameServer.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
		}

		static void RunUntil(Func<bool> done)
		{
			for (int f = 0; f < 600 && !done(); f++)
			{
				Engine.Frame();
				if (Engine.PendingWWW > 0)
					Thread.Sleep(1);
			}
			Assert.True(done());
		}

		// A signed-in player with 30 gems whom the game server stand-in knows, as the boot leaves them (the sign-in's server
		// address and mid, the billing listener of ManagerData.cs:430), in the gem shop (WindowGemShop asks for its
		// products).
		static void OpenGemShop()
		{
			string dir = GameScene.Boot();
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "game-server.json"), "{\"" + ZaldaTraBehavior.LocalMid + "\":{\"name\":\"Player\"}}");
			GameServer.Start();
			ManagerData data = MonoSingleton<ManagerData>.Instance;
			data._myProfile._mid = ZaldaTraBehavior.LocalMid;
			data._protoUser.jewel = 30;
			Global.gameServerAddress = ZaldaTraBehavior.ServerAddress() + "/";
			ManagerCommand.instanse.enabled = true;	// requests go to the server
			ManagerData.random = new System.Random(1);
			ManagerData.mBehavior = new GameObject(ZaldaTraBehavior.gGameObjectName).AddComponent<ZaldaTraBehavior>();
			ManagerData.mBehavior.onInAppBillingResult = (string result) => MonoSingleton<PurchaseManager>.Instance.PurchaseResponse(result);

			ManagerMenu.instance.OpenWindow("WindowGemShop");
			Engine.Frame();
			RunUntil(() => ManagerCommand.instanse.CanCommand());
		}

		[Fact]
		public void GemPurchase_BillingUnpaid_GrantsNothing()
		{
			OpenGemShop();
			int sent = GameServer.Requests;

			MonoSingleton<PurchaseManager>.Instance.OnPurchase("gem_100", "USD", "0.99");	// GemShopItem.OnClick
			Engine.Run(2);	// the billing answers
			Assert.True(ManagerCommand.instanse.CanCommand());
			Engine.Run(30);
			Assert.Equal(sent, GameServer.Requests);
			Assert.Equal(30, Global._jewel);
		}

		[Fact]
		public void GemPurchase_BillingPaid_SendsTheGrantRequest()
		{
			OpenGemShop();
			int sent = GameServer.Requests;
			ZaldaTraBehavior.testBillingPaid = true;

			MonoSingleton<PurchaseManager>.Instance.OnPurchase("gem_100", "USD", "0.99");
			Engine.Run(2);
			Assert.False(ManagerCommand.instanse.CanCommand());	// getJewel.php
			RunUntil(() => GameServer.Requests > sent);
			Assert.Equal("0.99", MonoSingleton<ManagerData>.Instance.buyJewelPrice);
		}

		// A coupon refused (WindowCoupon): the game's own text for the reply's type, else the server's message; no gift is
		// counted.
		[Theory]
		[InlineData(-3, EString.eCouponMessage_None)]
		[InlineData(-1, EString.eCouponMessage_AlreadyUse)]
		[InlineData(-7, null)]
		public void CouponRefused_ShowsTheGamesOwnTextForItsType(int type, EString? text)
		{
			GameScene.Boot();
			Engine.Frame();	// the string table
			ManagerMenu.instance.OpenWindow("WindowCoupon");
			typeof(WindowCoupon).GetMethod("CommandDelegate_Coupon", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(WindowCoupon._instance,
				BindingFlags.DoNotWrapExceptions, null, new object[] { 1, "{\"ret\":1,\"type\":" + type + ",\"msg\":\"refused\"}", 0 }, null);
			Engine.Frame();

			Assert.Equal(text == null ? "refused" : Global._instanse.GetString(text.Value), WindowMessage.instance._message);
			Assert.Equal(0, MonoSingleton<ManagerData>.Instance._protoUser.msgcnt);
		}

		// The ready window's cells (ManagerGameReadyItem.CreateReadyItem) for the move item (0, two steps), the score bonus
		// (1, two steps), the line bomb (3) and the rainbow (5); kept inactive, as their art and WindowReady are not here.
		[Fact]
		public void ReadyItems_CostTheirCdnPriceInTheirCurrency_OwnedOnesNothing_AndAreRefusedWhenShort()
		{
			GameScene.Boot();
			int[,] prices = { { 0, 200 }, { 0, 300 }, { 1, 2 }, { 1, 3 }, { 1, 4 }, { 1, 5 }, { 0, 600 }, { 0, 700 } };	// priceType (0 cherries, 1 gems), price
			ManagerCdn.instanse._cdnData.readyItemData = new ProtocolReadyItemData { info = new List<ProtocolReadyItemInfo>() };
			for (int i = 0; i < 8; i++)
				ManagerCdn.instanse._cdnData.readyItemData.info.Add(new ProtocolReadyItemInfo { priceType = prices[i, 0], price = prices[i, 1] });
			Global._cherry = 1000;
			Global._jewel = 4;
			MonoSingleton<ManagerData>.Instance._protoUser.f2 = 1;	// one score bonus owned
			Array.Clear(ManagerGameReadyItem.useItem, 0, 8);
			Array.Clear(ManagerGameReadyItem.tempUseItem, 0, 8);
			ManagerGameReadyItem ready = new GameObject("ManagerGameReadyItem").AddComponent<ManagerGameReadyItem>();
			GameObject grid = new GameObject("grid");
			grid.SetActive(false);
			foreach (int[] cell in new[] { new[] { 0, 2 }, new[] { 1, 2 }, new[] { 3, 1 }, new[] { 5, 1 } })
			{
				GameReadyitem item = new GameObject("item").AddComponent<GameReadyitem>();
				item.transform.parent = grid.transform;
				item.index = cell[0];
				item.itemType = (TypeItem)cell[0];
				item.maxCount = cell[1];
				ready.listGameReadyItem.Add(item);
			}
			Engine.Frame();	// the balances to charge against

			Assert.Equal(1, ready.SelectReadyItem(0, 0));
			Assert.Equal(800, Global._cherry);
			Assert.Equal(2, ready.SelectReadyItem(0, 1));	// the doubled item's price replaces the single's
			Assert.Equal(400, Global._cherry);
			Assert.Equal(1, ready.SelectReadyItem(1, 0));
			Assert.Equal(400, Global._cherry);
			Assert.Equal(0, ready.SelectReadyItem(5, 0));
			Assert.Equal(4, Global._jewel);
			Assert.NotNull(WindowMessage.instance);	// the gem shop is offered
			Assert.Equal(1, ready.SelectReadyItem(3, 0));
			Assert.Equal(1, Global._jewel);
			Assert.Equal(new[] { false, true, false, true, false, false, true, false }, ManagerGameReadyItem.useItem);
		}

		// WindowContinue shows the price of the next continue (ManagerGame opens it on a fail): Global's steps by the
		// continues used, the fifth on, less what the CDN takes off the first.
		[Fact]
		public void ContinuePrice_RisesWithEachContinue_ToTheFifth_LessTheCdnDiscount()
		{
			GameScene.Boot();
			ManagerWorld._selectStage = 1;	// stage 1 chosen on the map, in its ready window
			ManagerWorld._selectStageEx = ManagerWorld._selectStageExLocal = ManagerWorld._selectStageEventStage = ManagerWorld._selectBingoChapter = -1;
			WindowBattleStage._selectStageIndex = 0;
			PlayerPrefs.SetInt("TutorialShow1", 1);
			GameScene.WriteStage("nlt1.xml", GameScene.Stage("nlt1.xml", 20, 1000, BattleTests.Board));
			ManagerCdn.instanse._cdnData.con = 7;
			Application.LoadLevel("Game");
			Engine.Run(2);	// loaded at the end of a frame, started in the next
			RunUntil(() => ManagerGame.State == GameState.ePlay);

			Func<int, string> price = used =>
			{
				WindowContinue._useContinueCount = used;
				ManagerMenu.instance.OpenWindow("WindowContinue");
				Engine.Frame();
				string shown = WindowContinue.instance._textContinueCount.text;
				ManagerMenu.instance.DestroyWindow(WindowContinue.instance, true);
				Engine.Frame();
				return shown;
			};
			Assert.Equal(new[] { "7", "9", "13", "17", "21", "21" }, new[] { 0, 1, 2, 3, 4, 6 }.Select(price).ToArray());
		}
	}
}

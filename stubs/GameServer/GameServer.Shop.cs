// Stand-in for the game's PHP game server, not rebuilt: the shops, purchases, attendance, options, coupons and notices.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	partial class Player
	{
		// A new player's wings refill from its join (RefillWings counts from wingts).
		public int wing = 100, wingm = 300, wingts = Now() + WingRefillSeconds, paidJewel, cpJewel, fortunets, fortunecnt, reviewchk, msgon = 1;
		public bool wingUpgraded, itemBoxBought, valuePackBought, itemPackBought, weeklyPackBought;
		public List<string> coupons = new List<string>();
	}

	// What is on sale: product id, PurchaseManager.PurchasePlaceType (1 spot gems, 2 weekly pack, 3 item pack, 4 gem shop,
	// 5 value pack, 6 item box), paid gems, free gems, cherries, clovers, and each of the bombs (f4-f6). The store's prices
	// are the platform's (ZaldaTraBehavior).
	static readonly object[][] products =
	{
		new object[] { "gem_10", 4, 10, 0, 0, 0, 0 }, new object[] { "gem_55", 4, 50, 5, 0, 0, 0 },
		new object[] { "gem_120", 4, 100, 20, 0, 0, 0 }, new object[] { "gem_250", 4, 200, 50, 0, 0, 0 },
		new object[] { "gem_650", 4, 500, 150, 0, 0, 0 }, new object[] { "spot_gem_30", 1, 30, 0, 0, 0, 0 },
		new object[] { "weekly_pack", 2, 20, 0, 0, 0, 0 }, new object[] { "item_pack", 3, 30, 0, 3000, 5, 2 },
		new object[] { "value_pack", 5, 100, 20, 10000, 10, 0 }, new object[] { "item_box", 6, 10, 0, 1000, 0, 3 },
	};

	// The cherry packs for gems (ItemShopCherry's prices; the cherries are the CDN's c1-c5 and bonuses cb1-cb5).
	static readonly int[] cherryPackGems = { 10, 50, 120, 250, 450 };

	// The attendance's daily rewards (WindowAttendanceCheck: 1000 clovers, 1001 cherries, 1002 gems, 1010-1014 items), one a
	// day in turn, and the bonuses on days 4, 7, 10, 13 and 15 (the CDN's fctype/fcvalue, shown by WindowAttendanceResult).
	static readonly int[][] dailyRewards = { new[] { 1000, 1 }, new[] { 1001, 300 }, new[] { 1010, 1 }, new[] { 1002, 1 }, new[] { 1011, 1 } };
	static readonly int[] bonusTypes = { 1001, 1000, 1013, 1002, 1002 }, bonusValues = { 1000, 3, 1, 5, 10 };
	static readonly string[] fortunes = { "A friend's clover\\nbrings good luck.", "Today three in a row\\nbecome four.", "Patience opens\\nevery door." };

	const string GoodCoupon = "WELCOMEGIFT1";
	const int ReviewGems = 5, WingUpgradeGems = 30;
	static readonly int[] specialItemGems = { 0, 3, 4, 5 };	// the CDN's sia, sid, sir by WindowSpecialItem.SpecialItemType

	// The game's calendar (Global.GetDateTime): nine hours ahead of UTC.
	static DateTime GameDate(int ts)
	{
		return DateTimeOffset.FromUnixTimeSeconds(ts).UtcDateTime.AddHours(9);
	}

	// The attendance event runs through the current month of the game's calendar.
	static int MonthStart(int months)
	{
		DateTime d = GameDate(Now());
		return (int)new DateTimeOffset(d.Year, d.Month, 1, 0, 0, 0, TimeSpan.FromHours(9)).AddMonths(months).ToUnixTimeSeconds();
	}

	// What the login reply (Protocol_user and its cdn, CdnLogin) holds for these jobs.
	static void LoginShop(Player p, JObject user, JObject cdn)
	{
		// The attendance counts from the day after joining: the join's day is the first day seen.
		if (p.fortunets == 0)
			p.fortunets = Now();
		if (p.fortunets < MonthStart(0))
			p.fortunecnt = 0;
		JObject shop = JObject.FromObject(new
		{
			p.wing, p.wingm, p.wingts, p.msgon, p.reviewchk, p.fortunets, p.fortunecnt,
			wingSales = new { wing_event_switch = p.wingUpgraded ? 0 : 1, wing_max_value = 500, wing_cost_value = WingUpgradeGems, isSaleWing = 0 },
			isItemBoxEvent = p.itemBoxBought ? 0 : 1,
			isValuePack = p.valuePackBought ? 0 : 1,
			packtype = p.itemPackBought ? 0 : 1,
			packets = p.itemPackBought ? 0 : MonthStart(1),
			tsWeeklyPack = p.weeklyPackBought ? 0 : MonthStart(1),
			notice = new[] { new { ind = 1, csh = 0, os = 0, na = "notice_welcome", url = string.Empty, ubx = 0, uby = 0, ubw = 0, ubh = 0 } },
		});
		user.Merge(shop);
		cdn.Merge(JObject.FromObject(new
		{
			notice = 1, review = ReviewGems, cpus = 1, cpjp = 1, cptw = 1, cpth = 1,
			fsts = MonthStart(0), fets = MonthStart(1), fctype = bonusTypes, fcvalue = bonusValues,
			sppc = 10, spRt = 3, sia = specialItemGems[1], sid = specialItemGems[2], sir = specialItemGems[3], mid_event_ets = MonthStart(1),
		}));
	}

	// The replies; null for a request of another job.
	static object Shop(string command, string[] q, Player p, ref int ret)
	{
		CdnLogin prices = new CdnLogin();
		switch (command)
		{
		case "getProductIds":	// ,place (0: every product, for the store's prices)
			int place = int.Parse(q[7]);
			return new { data = products.Where(x => place == 0 || (int)x[1] == place).Select(x => new { productId = (string)x[0], gemCount = (int)x[2], freeGemCount = (int)x[3] }) };
		case "getJewel":	// ,product,order: the grants of a paid purchase (PurchaseManager.PurchaseResponse)
		case "buyItemBox":
		case "buyLimitTimeItemPack":
		case "buyItemPack":
			object[] product = products.First(x => (string)x[0] == q[7]);
			p.jewel += (int)product[2] + (int)product[3];
			p.paidJewel += (int)product[2];
			p.coin += (int)product[4];
			p.clover += (int)product[5];
			for (int i = 3; i < 6; i++)
				p.f[i] += (int)product[6];
			p.itemBoxBought |= command == "buyItemBox";
			p.itemPackBought |= command == "buyItemPack";
			p.weeklyPackBought |= command == "buyLimitTimeItemPack";
			Save();
			return new
			{
				totalJewel = p.jewel, paidJewel = p.paidJewel, freeJewel = p.jewel - p.paidJewel, paidCoin = 0, freeCoin = p.coin,
				p.jewel, p.coin, p.clover, f4 = p.f[3], f5 = p.f[4], f6 = p.f[5],
				packtype = 0, packets = 0, tsWeeklyPack = 0, cntWeeklyDays = 0,
			};
		case "getValuePack":	// sent by WindowValuePack once the store answers paid
			if (!p.valuePackBought)
			{
				p.valuePackBought = true;
				p.jewel += 120;
				p.paidJewel += 100;
				p.coin += 10000;
				p.clover += 10;
				Save();
			}
			return new { p.jewel, p.coin, p.clover };
		case "getItemBoxInfo":
			return new { boxIndex = 1, product_id = "item_box", itemBoxEventEts = MonthStart(1) };
		case "getJewelInfo":	// the purchase history: the paid, coupon and free gems held, and the cherries
			int paid = Math.Min(p.paidJewel, p.jewel), coupon = Math.Min(p.cpJewel, p.jewel - paid);
			return new { paidJewel = paid, cpJewel = coupon, freeJewel = p.jewel - paid - coupon, paidCoin = 0, freeCoin = p.coin, pjewel = paid, frjewel = p.jewel - paid };

		case "getCoin":	// ,pack 1-5: cherries for gems
			int pack = int.Parse(q[7]) - 1;
			int[] cherries = { prices.c1 + prices.cb1, prices.c2 + prices.cb2, prices.c3 + prices.cb3, prices.c4 + prices.cb4, prices.c5 + prices.cb5 };
			if (p.jewel >= cherryPackGems[pack])
			{
				p.jewel -= cherryPackGems[pack];
				p.coin += cherries[pack];
				Save();
			}
			return new { p.coin, p.jewel };
		case "buywing":	// ,1 for cherries, 2 for gems (up to the most wings held, isSaleWing 0), 3 the upgrade of the most
			int how = int.Parse(q[7]);
			if (how == 1 && p.coin >= prices.bwc)
				p.coin -= prices.bwc;
			else if (how == 2 && p.jewel >= prices.bwj)
				p.jewel -= prices.bwj;
			else if (how == 3 && !p.wingUpgraded && p.jewel >= WingUpgradeGems)
			{
				p.jewel -= WingUpgradeGems;
				p.wingm = 500;
				p.wingUpgraded = true;
			}
			else
				how = 0;
			if (how != 0)
				p.wing = p.wingm;
			Save();
			return new { p.coin, p.jewel, p.wing, p.wingm, p.wingts };
		case "useSpecialItem":	// ,stage,extra stage,item (1 line bomb, 2 bomb, 3 rainbow)
			int cost = specialItemGems[int.Parse(q[9])];
			if (p.jewel < cost)
			{
				ret = -1;
				return new { p.jewel };
			}
			p.jewel -= cost;
			Save();
			return new { p.jewel };
		case "diamondStage":	// ,stage,extra stage: a map gem box, open again two days later
			Protocol_Stage_ box = p.stages.Find(s => s.stageno == int.Parse(q[7]) && s.stageex == int.Parse(q[8]));
			if (box == null)
				p.stages.Add(box = new Protocol_Stage_ { stageno = int.Parse(q[7]), stageex = int.Parse(q[8]) });
			if (box.mts <= Now())
			{
				box.mts = Now() + 2 * 86400;
				p.jewel += 1;
				Save();
			}
			return new { p.jewel };

		case "fortuneCookie":	// ,language: today's cookie of the attendance, once a day of the game's calendar
			if (GameDate(p.fortunets).Date < GameDate(Now()).Date && p.fortunecnt < 15)
			{
				int[] reward = dailyRewards[p.fortunecnt % dailyRewards.Length];
				p.fortunecnt++;
				p.fortunets = Now();
				Grant(p, reward[0], reward[1]);
				int bonus = Array.IndexOf(new[] { 4, 7, 10, 13, 15 }, p.fortunecnt);
				if (bonus >= 0)
					Grant(p, bonusTypes[bonus], bonusValues[bonus]);
				Save();
			}
			int[] today = dailyRewards[(p.fortunecnt + dailyRewards.Length - 1) % dailyRewards.Length];
			return new
			{
				fmessage = fortunes[GameDate(Now()).DayOfYear % fortunes.Length], rType1 = today[0], rValue1 = today[1],
				fcount = p.fortunecnt, fts = p.fortunets, p.clover, p.coin, p.jewel, p.fp,
				f1 = p.f[0], f2 = p.f[1], f4 = p.f[3], f5 = p.f[4], f6 = p.f[5],
			};
		case "setMsgOn":	// ,0|1: friends' clover messages
			p.msgon = int.Parse(q[7]);
			Save();
			return new { p.msgon };
		case "useCoupon":	// [,region],code: a good code puts its gift in the mailbox (type -1 used, -3 no such code)
			string code = q[q.Length - 1];
			if (code != GoodCoupon)
				return new { type = -3 };
			if (p.coupons.Contains(code))
				return new { type = -1 };
			p.coupons.Add(code);
			Give(p, "coupon", 1002, 10, "A welcome gift of [0] gems.");
			Save();
			return new { type = 1002, qty = 10, msg = "The coupon's gift is in your mailbox.", p.coin, p.jewel };
		case "verifyToken":	// the sign-in's token checked again on coming back to the game (the review's visit to the store)
			return new { retToken = 0 };
		case "getReview":	// the gems for reviewing the game (the CDN's review), once
			if (p.reviewchk == 0)
			{
				p.reviewchk = 1;
				p.jewel += ReviewGems;
				Save();
			}
			return new { p.jewel };
		}
		return null;
	}
}

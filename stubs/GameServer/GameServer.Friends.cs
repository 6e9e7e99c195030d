// Stand-in for the game's PHP game server, not rebuilt: friends, gifts, ranking and invites.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	partial class Player
	{
		public int cts, lts, banimal, race, raceWeek, invcnt, abucnt, nextGift, idxSelectToy, classChkBtn, isProfilePopupView;
		public string message = string.Empty;
		public List<Protocol_GetMsg_> mailbox = new List<Protocol_GetMsg_>();	// gifts and requests to this player
		public Dictionary<int, List<Protocol_SendList_>> sent = new Dictionary<int, List<Protocol_SendList_>>();	// by type: 0 clovers, 100/103 requests, 79 invites
	}

	// The platform friends who play (ZaldaTraBehavior.Friends, in order) as the players they are here: stage reached, days since
	// their last start, this week's race score, and what they send the player who signs in first (mailbox types: 0 a clover,
	// 100 asks for a clover). The third has been away long enough for WindowSendGift (the CDN's cft, 30 days).
	static readonly int[][] friendSeeds = { new[] { 14, 1, 3200, 0 }, new[] { 8, 0, 1500, 0, 100 }, new[] { 5, 45, 0 } };
	const int OldFriendGifts = 3;	// the CDN's cfv: how many gifts to old friends are offered

	// The chapters' stage counts (the map, ManagerData.FillStageName).
	static readonly int[] chapterStages = { 9, 16, 15, 15 };

	static int Week(int ts)
	{
		return (ts + 9 * 3600) / (7 * 86400);
	}

	// The platform friends of a player who play here, made players on the first sign-in after which they are kept.
	static List<Player> FriendsOf(Player p)
	{
		List<Player> list = new List<Player>();
		for (int i = 0; i < ZaldaTraBehavior.Friends.Length; i++)
		{
			string[] f = ZaldaTraBehavior.Friends[i];
			Player friend;
			if (f[2] != "plays" || players.TryGetValue(f[0], out friend) && friend == p)
				continue;
			if (friend == null)
			{
				int[] seed = friendSeeds[i];
				players[f[0]] = friend = new Player { name = f[1], lts = Now() - seed[1] * 86400, race = seed[2], raceWeek = Week(Now()), message = "Hi from " + f[1] };
				for (int s = 1; s <= seed[0]; s++)
					Clear(friend, s, 0, 1 + s % 3, 1000 * s + 500 * (s % 3), 0, 0, 0);
				FirstAnimalOf(friend);
				for (int m = 3; m < seed.Length; m++)
					Send(friend, p, seed[m], Now() - 600 * (3 * i + m));	// sent minutes ago, the first friend's the latest
			}
			list.Add(friend);
		}
		return list;
	}

	static string Mid(Player p)
	{
		return players.First(x => x.Value == p).Key;
	}

	// One player sends another a clover or a request (a mailbox entry), kept in the sender's sent list.
	static void Send(Player from, Player to, int type, int ts)
	{
		Give(to, Mid(from), type, 1, null);
		to.mailbox[to.mailbox.Count - 1].ts = ts;
		List<Protocol_SendList_> list;
		if (!from.sent.TryGetValue(type, out list))
			from.sent[type] = list = new List<Protocol_SendList_>();
		list.RemoveAll(x => x.fsno == Mid(to));
		list.Add(new Protocol_SendList_ { fsno = Mid(to), ts = ts });
	}

	// A mailbox entry: from a player (fsno their mid) or the game (rewards, types 1000 on).
	static void Give(Player to, string from, int type, int value, string msg)
	{
		to.mailbox.Add(new Protocol_GetMsg_ { id = ++to.nextGift, fsno = from, ts = Now(), type = type, value = value, msg = msg });
	}

	// What a gift or reward of a type (ItemMessageBox, WindowAttendanceCheck) adds to the player.
	static void Grant(Player p, int type, int value)
	{
		if (type <= 1 || type == 1000)
			p.clover += value;
		else if (type == 2 || type == 1001)
			p.coin += value;
		else if (type == 3 || type == 1002)
			p.jewel += value;
		else if (type == 4 || type == 1003)
			p.fp += value;
		else if (type >= 1010 && type <= 1015)
			p.f[new[] { 0, 3, 4, 5, 1, 2 }[type - 1010]] += value;	// turns, line bomb, bomb, rainbow, score, random
		else if (type == 2000)
			p.cts = Now() + value * 60;	// minutes of free play
		else if (type == 2001)
			p.wing = Math.Min(p.wingm, p.wing + value);
	}

	// Takes a mailbox entry and grants it.
	static void Take(Player p, Protocol_GetMsg_ gift)
	{
		p.mailbox.Remove(gift);
		Grant(p, gift.type, gift.value);
		if (gift.fsno == "coupon" && gift.type == 1002)
			p.cpJewel += gift.value;
	}

	// The reply of a gift taken (Protocol_GetMsgItem): the player's totals.
	static object Wallet(Player p)
	{
		return new
		{
			p.clover, p.coin, p.jewel, p.fp, p.wing, p.cts, reChap = 0,
			f1 = p.f[0], f2 = p.f[1], f3 = p.f[2], f4 = p.f[3], f5 = p.f[4], f6 = p.f[5],
		};
	}

	// What the login reply (Protocol_user and its cdn, CdnLogin) holds for these jobs.
	static void LoginFriends(Player p, JObject user, JObject cdn)
	{
		FriendsOf(p);
		p.lts = Now();
		user.Merge(JObject.FromObject(new
		{
			p.fp, p.cts, p.banimal, p.message, p.invcnt, p.abucnt, p.idxSelectToy, p.classChkBtn, p.isProfilePopupView,
			msgcnt = p.mailbox.Count,
			weeknow = Week(Now()), weeklast = Week(Now()) - 1, weekNext = (Week(Now()) + 1) * 7 * 86400 - 9 * 3600,
		}));
		cdn["cfv"] = OldFriendGifts;
		Save();
	}

	// The replies; null for a request of another job.
	static object Friends(string command, string[] q, Player p, ref int ret)
	{
		Player friend = null;
		if (q.Length > 7)
			players.TryGetValue(q[7], out friend);
		Protocol_GetMsg_ gift = q.Length > 7 ? p.mailbox.Find(m => m.id.ToString() == q[7]) : null;
		switch (command)
		{
		case "getListUserInfo":	// ,access token: the platform friends who play
			return new
			{
				data = FriendsOf(p).Select(f => new
				{
					mid = Mid(f), f.flow, star = f.stages.Sum(s => s.star), f.stage, f.message, f.banimal, f.msgon, f.lts,
					area = 1 + Enumerable.Range(1, chapterStages.Length).Count(c => chapterStages.Take(c).Sum() < f.stage),
					f.idxSelectToy, levSelectToy = 1, f.classChkBtn,
				})
			};
		case "getFriendsInfo":	// ,mid: a friend's (or the player's own) profile, from that player's state; avs wins * 1000 + losses
			if (friend == null)
			{
				ret = -5;
				return new object();
			}
			return new
			{
				aniList = (friend.ani ?? new List<Protocol_AnimalList_>()).Select(a => new { a.ano, a.step }), toyList = friend.toys,
				avs = friend.battle.Sum(b => b.ccnt) * 1000 + friend.lost, friend.slot1, friend.slot2, friend.slot3, friend.slot4, friend.slot5,
			};
		case "updateProfile":	// ,best animal,decoration,profile seen,decoration shown
			p.banimal = int.Parse(q[7]);
			p.idxSelectToy = int.Parse(q[8]);
			p.isProfilePopupView = 1;
			p.classChkBtn = int.Parse(q[10]);
			Save();
			return new object();
		case "getListWeekScore":	// ,week,mid|mid|…: the race scores of that week in the order asked
			int week = int.Parse(q[7]);
			return new { data = q[8].Split('|').Select(mid => players.ContainsKey(mid) && players[mid].raceWeek == week ? players[mid].race : 0).Select(score => new { score }) };
		case "getBoastCoin":	// ,0 a rank-up boast, ,1 a battle-rank boast: the CDN's bo1/bo2 cherries
			CdnLogin boast = new CdnLogin();
			p.coin += q[7] == "1" ? boast.bo2 : boast.bo1;
			Save();
			return new { p.coin };

		case "sendClover":	// ,mid: a clover to a friend, a friend point for the player
		case "getAndSendClover":	// ,gift,mid: a friend's clover taken and one sent back
			if (command == "getAndSendClover")
			{
				players.TryGetValue(q[8], out friend);
				if (gift != null)
					Take(p, gift);
			}
			if (friend == null)
			{
				ret = -5;
				return new object();
			}
			Send(p, friend, 0, Now());
			p.fp++;
			Save();
			return command == "sendClover" ? new { p.fp } : Wallet(p);
		case "getListGifts":
			return new { data = p.mailbox };
		case "getListSend":	// ,type: the player's sends (sendClover 0, requestItem 100/103, setInvite 79)
			List<Protocol_SendList_> sends;
			p.sent.TryGetValue(int.Parse(q[7]), out sends);
			return new { data = sends ?? new List<Protocol_SendList_>() };
		case "getSendClover":	// ,gift
		case "getGift":
			if (gift != null)
				Take(p, gift);
			Save();
			return Wallet(p);
		case "getAllClover":	// every clover and friend point in the mailbox
			foreach (Protocol_GetMsg_ g in p.mailbox.Where(m => m.type == 0 || m.type == 1 || m.type == 4).ToList())
				Take(p, g);
			Save();
			return Wallet(p);
		case "requestItem":	// ,mid,1 a clover or ,mid,4,chapter a friend point asked of a friend
			if (friend != null)
				Send(p, friend, q[8] == "1" ? 100 : 103, Now());
			Save();
			return new object();
		case "requestItemBack":	// ,mid,gift,1<value>: what a friend asked for is sent to them (a clover or a friend point)
			gift = p.mailbox.Find(m => m.id.ToString() == q[8]);
			if (gift != null)
			{
				p.mailbox.Remove(gift);
				if (friend != null)
					Give(friend, Mid(p), gift.type == 103 ? 4 : 1, 1, null);
			}
			Save();
			return Wallet(p);
		case "setInvite":	// ,mid: an invite to a platform friend who does not play, paid in the CDN's inCe cherries and inCl clovers
			CdnLogin invite = new CdnLogin();
			p.invcnt++;
			p.coin += invite.inCe;
			p.clover += invite.inCl;
			if (p.invcnt == 5)	// WindowFriendInvite's first and second goals
				p.clover += 15;
			else if (p.invcnt == 12)
				p.cts = Now() + 30 * 60;
			List<Protocol_SendList_> invites;
			if (!p.sent.TryGetValue(79, out invites))
				p.sent[79] = invites = new List<Protocol_SendList_>();
			invites.Add(new Protocol_SendList_ { fsno = q[7], ts = Now() });
			Save();
			return new { p.clover, p.coin, p.cts, count = p.invcnt };
		case "sendGiftOldFriend":	// ,mid,1 a clover to a friend long away, which brings the player one too; ,mid,0 declined
			p.abucnt = OldFriendGifts;
			if (q[8] == "1" && friend != null)
			{
				Give(friend, Mid(p), 1, 1, null);
				p.clover++;
			}
			Save();
			return new { aClover = p.clover, line = friend == null ? 0 : friend.msgon };
		}
		return null;
	}
}

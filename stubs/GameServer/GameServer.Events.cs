// Stand-in for the game's PHP game server, not rebuilt: the events (flower, flag, pocket, find-friend, vegetable, bonus, race, web, toys).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

// Every event is open, from now to a week ahead. Its state is the player's (saved with it). The rewards of the flower,
// flower-up, flag and pocket events are gifts in the player's mailbox; the others' are counted at once, as their replies
// tell.
public static partial class GameServer
{
	partial class Player
	{
		public int ex1 = 0x01;	// the flower event: 0x01 on, 0x02/0x04/0x08 its clover, cherry and gem rewards taken
		public int flowerUp;	// the flower-up event's stage (0: not chosen yet)
		public bool flowerUpTaken;
		public List<ProtocolFlagInfo> flags;	// the flag event's stages
		public int flagStep, flagMax;	// its step and final rewards taken
		public List<PocketEventStageData> pockets;
		public int friends;	// the find-friend event's friends found
		public int vegetableClear, vegetableNext;
		public int webEpisode;
		public List<Protocol_ToyList_> toys = new List<Protocol_ToyList_>();
	}

	const int EventDays = 7, Day = 86400;
	// The events' settings: the flag event's step and final rewards (FlagEventRewardType), the flower-up reward
	// (Protocol_FlowerUpEvent.rType), the pocket event for a player who has cleared stage 40 (as the flag event; a new
	// player's first map can't hold pockets), the bonus stage on chapter 2's first branch (ManagerGame.cs: stage 12, ex 1),
	// the race on the map's last stage.
	const int FlagStepType = 2, FlagStepCount = 1000, FlagMaxType = 3, FlagMaxCount = 10, FlagSteps = 1, Flags = 3;
	const int FlowerUpType = 1, FlowerUpCount = 3, PocketsFrom = 40, BonusStage = 12, BonusEx = 1, RaceStage = 55;

	// What the login reply (Protocol_user and its cdn, CdnLogin) holds for these jobs.
	static void LoginEvents(Player p, JObject user, JObject cdn)
	{
		string web = listener.Prefixes.First() + "web";
		int end = Now() + EventDays * Day;
		user["ex1"] = p.ex1;
		cdn["fle"] = 1;
		user["flowerUpEventOn"] = 1;
		user["isFlagEvent"] = 1;
		cdn["tsFlagEvent"] = end;
		cdn["typStepReward"] = FlagStepType;
		cdn["cntStepReward"] = FlagStepCount;
		cdn["cntFlagStep"] = FlagSteps;
		cdn["cntFlagStepMax"] = Flags;
		cdn["maxRewardDatas"] = JArray.FromObject(new[] { new { type = FlagMaxType, value = FlagMaxCount } });
		user["isPocketEvent"] = p.stage >= PocketsFrom ? 1 : 0;
		cdn["findFriendsIndex"] = 1;
		cdn["isVegetableStage"] = 1;
		cdn["vegetable_ver"] = 1;
		cdn["vegetable_ets"] = end;
		user["vegetableStage"] = JObject.FromObject(new { clearTime = p.vegetableClear, nextPlayTime = p.vegetableNext });
		user["isWebEvent"] = 1;
		cdn["web_url"] = web;
		cdn["web_file"] = "episode";
		cdn["web_v"] = 1;
		cdn["web_episode"] = web + "/episode1";
		cdn["tot"] = end;

		// The bonus stage's record (its cooldown and best score) once the stage before it is cleared.
		if (p.stage >= BonusStage && Bonus(p) == null)
		{
			p.stages.Add(new Protocol_Stage_ { stageno = BonusStage, stageex = BonusEx });
			Save();
		}
	}

	// The replies; null for a request of another job.
	static object Events(string command, string[] q, Player p, ref int ret)
	{
		switch (command)
		{
		case "flowerEvent":	// ,1 clover / 2 cherry / 3 gem (the amounts WindowFlowerEvent tells)
			int mission = int.Parse(q[7]);
			if ((p.ex1 & 1 << mission) == 0)
			{
				p.ex1 |= 1 << mission;
				Reward(p, mission, new[] { 0, 3, 1000, 10 }[mission], "The flower event's reward: [0].");
			}
			Save();
			return new { p.ex1, p.clover, p.coin, p.jewel };

		case "getFlowerUpEvent":	// the last stage cleared without 5 stars (or the next one); its reward once it has them
			if (p.flowerUp == 0)
				p.flowerUp = Enumerable.Range(1, p.stage).LastOrDefault(n => Star(p, n) < 5);
			if (p.flowerUp == 0)
				p.flowerUp = p.stage + 1;
			bool bloomed = Star(p, p.flowerUp) >= 5;
			if (bloomed && !p.flowerUpTaken)
			{
				p.flowerUpTaken = true;
				Reward(p, FlowerUpType, FlowerUpCount, "The flower-up event's reward: [0].");
			}
			Save();
			return new { stageNo = p.flowerUp, rType = FlowerUpType, rCount = FlowerUpCount, isClear = bloomed ? 1 : 0 };

		case "getFlagEvent":	// flags on the three stages after the player's; ,1 after a clear that earned one: those with 3 stars
			if (p.flags == null)
				p.flags = Enumerable.Range(p.stage + 1, Flags).Select(n => new ProtocolFlagInfo { stageNo = n, isToday = 1 }).ToList();
			if (q[7] == "1")
				foreach (ProtocolFlagInfo flag in p.flags)
					if (Star(p, flag.stageNo) >= 3)
						flag.isClear = 1;
			Save();
			return new { flagInfoDatas = p.flags, isGetStepReward = p.flagStep, isGetMaxStepReward = p.flagMax };

		case "getFlagEventReward":	// ,0 the step reward / 1 the final one
			int flags = p.flags == null ? 0 : p.flags.Count(f => f.isClear == 1);
			if (q[7] == "0" && p.flagStep == 0 && flags >= FlagSteps)
			{
				p.flagStep = 1;
				Reward(p, FlagStepType, FlagStepCount, "The flag event's step reward: [0].");
			}
			else if (q[7] == "1" && p.flagMax == 0 && flags >= Flags)
			{
				p.flagMax = 1;
				Reward(p, FlagMaxType, FlagMaxCount, "The flag event's final reward: [0].");
			}
			Save();
			return new { isGetStepReward = p.flagStep, isGetMaxStepReward = p.flagMax };

		case "getPocketInfo":	// pockets on the three stages after the player's
			if (p.pockets == null)
				p.pockets = Enumerable.Range(p.stage + 1, 3).Select(n => new PocketEventStageData { stageNumber = n }).ToList();
			foreach (PocketEventStageData pocket in p.pockets)
				pocket.isFrontStage = pocket.stageNumber == p.stage + 1 ? 1 : 0;
			Save();
			return new { stageData = p.pockets, rewardData = p.pockets.SelectMany(s => PocketRewards(s.stageNumber)) };

		case "pocketReward":	// ,stage
			PocketEventStageData claimed = p.pockets == null ? null : p.pockets.Find(s => s.stageNumber == int.Parse(q[7]) && s.isGetReward == 0);
			if (claimed != null)
			{
				claimed.isGetReward = 1;
				foreach (PocketEventRewardData reward in PocketRewards(claimed.stageNumber))
					Reward(p, new[] { 0, 2, 3, 1 }[reward.rewardType], reward.rewardValue, "A pocket's reward: [0].");
			}
			Save();
			return new object();

		case "getFindFriendsCount":
			return new { friendCnt = p.friends };
		case "setFindFriendsReward":	// a found friend: a clover each, three at most
			if (p.friends < 3)
			{
				p.friends++;
				p.clover++;
			}
			Save();
			return new { friendCnt = p.friends, type = 1, value = 1, p.clover, p.coin };

		case "vegetableStageStart":	// the next play a day later
			p.vegetableNext = Now() + Day;
			Save();
			return new { nextPlayTime = p.vegetableNext };
		case "vegetableStageClear":	// ,acorns,carrots,radishes,mushrooms,cherries gathered
			p.i1 += int.Parse(q[7]);
			p.i2 += int.Parse(q[8]);
			p.i3 += int.Parse(q[9]);
			p.i4 += int.Parse(q[10]);
			p.coin += int.Parse(q[11]);
			p.vegetableClear = Now();
			Save();
			return new { p.coin, clearTime = p.vegetableClear, nextPlayTime = p.vegetableNext, p.i1, p.i2, p.i3, p.i4 };

		case "bonusGameStart":	// ,stage,ex: the next play a day later
			Bonus(p).mts = Now() + Day;
			Save();
			return new { p.coin, p.jewel, p.clover };
		case "bonusGameReult":	// ,stage,ex,cherries: the best score is the most cherries
			p.coin += int.Parse(q[9]);
			Bonus(p).score = Math.Max(Bonus(p).score, int.Parse(q[9]));
			Save();
			return new { p.coin, Bonus(p).score };

		case "raceGameEnd":	// ,score,cherries
			p.coin += int.Parse(q[8]);
			Save();
			return new { p.coin };

		case "episodeView":	// ,web_v
			p.webEpisode = int.Parse(q[7]);
			Save();
			return new object();

		case "getToy":
			return new { data = p.toys, deco = new object[0] };
		case "setToy":	// ,1: toy 1 at the level the flowers reach (Global._toyCollectCount)
			Protocol_ToyList_ toy = p.toys.Find(t => t.ind == int.Parse(q[7]));
			if (toy == null)
				p.toys.Add(toy = new Protocol_ToyList_ { ind = int.Parse(q[7]) });
			toy.lev = Global._toyCollectCount.Count(n => p.flow >= n);
			Save();
			return new { data = p.toys, deco = new object[0] };
		}
		return null;
	}

	static int Star(Player p, int stage)
	{
		Protocol_Stage_ s = p.stages.Find(r => r.stageno == stage && r.stageex <= 0);
		return s == null ? 0 : s.star;
	}

	static Protocol_Stage_ Bonus(Player p)
	{
		return p.stages.Find(s => s.stageno == BonusStage && s.stageex == BonusEx);
	}

	// An event's reward, a gift in the player's mailbox (GameServer.Friends.cs): 1 clovers, 2 cherries (coins), 3 jewels, the
	// order of FlagEventRewardType (the game's reward gifts 1000-1002).
	static void Reward(Player p, int type, int count, string msg)
	{
		Give(p, "event", 999 + type, count, msg);
	}

	// A pocket's rewards (PocketEventManager.RewardType 1 cherries, 2 gems, 3 clovers), by its stage.
	static IEnumerable<PocketEventRewardData> PocketRewards(int stage)
	{
		yield return new PocketEventRewardData { stageNumber = stage, rewardType = 1, rewardValue = 300 * (1 + stage % 3) };
		if (stage % 2 == 0)
			yield return new PocketEventRewardData { stageNumber = stage, rewardType = 2, rewardValue = 2 };
	}

	// The events' stage files on the CDN, timed plain stages (GameServer.PlainStage): the vegetable stage, the bonus stage
	// (a map sub-stage) and the race. The race has a goal it can't reach in its time (with none the goal's door would open
	// at once and clear it) and, as the editor saves a race stage, a race-crack entry a cell (none set).
	static void AddEventStages()
	{
		XMLStage vegetable = PlainStage("veg-1.xml"), bonus = PlainStage("nlt12-1.xml"), race = PlainStage("nlt" + RaceStage + ".xml");
		vegetable.limitTime = bonus.limitTime = race.limitTime = 30;
		race.raceMode = true;
		race.raceCrack = race.item.Select(cell => new XMLBlockRCItem()).ToList();
		race.collectType[0] = (int)BlockType.blockRabbit;
		race.collectCount[0] = 500;
		cdn["vegetableStage/veg-1.xml"] = StageFile(vegetable._name, vegetable);
		foreach (XMLStage stage in new[] { bonus, race })
			cdn["stage/" + Global.GetHashfromText(stage._name) + ".xml"] = StageFile(stage._name, stage);
	}

	// The web event's plain page (ManagerWebEvent.GetURL: <web_url>/<web_file>.php?mid=…&cv=…&lang=…): its links to
	// uniwebview:// are the messages the web view raises.
	static byte[] WebPage(string name)
	{
		Console.Out.WriteLine("[server] web/" + name + " sent");
		return Encoding.UTF8.GetBytes("<!DOCTYPE html>\n<html><body><p>A new episode.</p>\n<p><a href=\"uniwebview://episode\">Read it</a></p>\n"
			+ "<p><a href=\"uniwebview://close\">Close</a></p></body></html>\n");
	}
}

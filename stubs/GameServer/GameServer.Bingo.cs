// Stand-in for the game's PHP game server, not rebuilt: bingo, mission stamps and event stages.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	partial class Player
	{
		// Bingo: each chapter's board (cells 1-25, row by row) and the chapter played last.
		public Dictionary<int, BingoBoard> bingo = new Dictionary<int, BingoBoard>();
		public int bingoChapter;
		// The event stages' treasures found (item indexes) and whether the collection reward was taken; the stickers taken
		// (0: the mission stamp, 1: the event stamp).
		public List<int> treasures = new List<int>();
		public int collectionTaken;
		public List<int> stickers = new List<int>();
	}

	class BingoBoard
	{
		public List<int> clear = new List<int>(), current = new List<int>();
		public int isStepReward, isMaxReward;
	}

	// Three chapters of bingo, each paying cherries at 6 lines and gems at 12 (ChapterBingo's two rewards); one event of
	// three stages, a treasure-box event (StampEventType 3) whose stages hide a treasure each and that pays gems once all
	// are found, and the two stamp missions.
	const int BingoChapters = 3, EventStages = 3, MissionTarget = 3, EventMissionTarget = 1;
	static readonly object[] stepRewards = { new { type = (int)BingoRewardType.CHERRY, value = 300 }, new { type = (int)BingoRewardType.DIAMOND, value = 10 } };

	// What the login reply (Protocol_user and its cdn, CdnLogin) holds for these jobs: each event open for a week from now.
	static void LoginBingo(Player p, JObject user, JObject cdn)
	{
		int end = Now() + 7 * 24 * 3600;
		user["isBingoEvent"] = 1;
		cdn["bingoEventEndTime"] = end;
		cdn["bingoType"] = 1;	// the normal bingo (above 1 a collaboration, Japanese only)
		cdn["invt"] = 1;
		cdn["stt"] = end;
		cdn["stickerEventOn"] = 1;
		cdn["stickerEventTs"] = end;
		cdn["eventStampVer"] = 1;
		cdn["eventStampEndDate"] = end;
		user["err"] = p.collectionTaken;
		Stamps(p, user);
	}

	// The stamp missions' state as Protocol_user and the clear's reply carry it: complete and the sticker not yet taken.
	static JObject Stamps(Player p, JObject reply)
	{
		reply["isCompleteMissionStamp"] = Stamp(p, 0)[1] >= MissionTarget && !p.stickers.Contains(0) ? 1 : 0;
		reply["isCompleteEventStamp"] = Stamp(p, 1)[1] >= EventMissionTarget && !p.stickers.Contains(1) ? 1 : 0;
		return reply;
	}

	// A mission's target and the player's count: the mission stamp counts map stages cleared, the event stamp event stages.
	static int[] Stamp(Player p, int eventStamp)
	{
		int target = eventStamp == 1 ? EventMissionTarget : MissionTarget;
		return new[] { target, Math.Min(target, p.stages.Count(s => (s.stageno > 5000) == (eventStamp == 1))) };
	}

	// The bingo cells' files (bingoStage/bingo<chapter*100+cell:D5>-<version>.xml), plain stages each made when first asked
	// for, and the event stages' (eventstage/<event:D3><stage:D2>-<version>.xml), named as is rather than hashed: plain
	// stages whose treasure box at (2,5), next to the clearing row, holds the treasure of the stage's number (treasureList).
	static void AddBingoStages()
	{
		for (int c = 1; c <= BingoChapters; c++)
			for (int i = 1; i <= 25; i++)
				stageNames["bingoStage/bingo" + (c * 100 + i).ToString("D5") + "-1.xml"] = "bingo" + (c * 100 + i).ToString("D5") + "-1.xml";
		for (int i = 1; i <= EventStages; i++)
		{
			XMLStage stage = PlainStage("001" + i.ToString("D2") + "-1.xml");
			SetCells(stage, "2 5 " + (int)BlockType.blockTreasure);
			stage.treasureList.Add(new XMLtreasureData { tType = 4, tIndex = i, tcount = 1 });
			cdn["eventstage/" + stage._name] = StageFile(stage._name, stage);
		}
	}

	// The replies; null for a request of another job.
	static object Bingo(string command, string[] q, Player p, ref int ret)
	{
		switch (command)
		{
		case "getBingoData":
			return new
			{
				currentIndex = Math.Max(1, p.bingoChapter),
				isTutorial = p.bingo.Count == 0 ? 1 : 0,
				infos = Enumerable.Range(1, BingoChapters).Select(i => new { index = i, type = 1, mapVersion = 1, stepRewardInfos = stepRewards, luckyInfos = new object[0] }),
			};
		case "getBingoUserData":
			return new
			{
				lastestPlayChapter = p.bingoChapter,
				BingoChapterUserInfo = p.bingo.Select(b => new
				{
					index = b.Key, b.Value.isStepReward, b.Value.isMaxReward,
					CurrentStage = b.Value.current.Select(i => new { index = i }),
					ClearStage = b.Value.clear.Select(i => new { index = i }),
				}),
			};
		case "bingoGameStart":	// ,clovers were full,chapter,cell,ready items from stock,ready items used: as a stage's start
		{
			int before = p.clover;
			int[] stock = Numbers(q[10]);
			StartStage(p, Now(), stock, Numbers(q[11]).Except(stock));
			Save();
			return new { aClover = p.clover, bClover = before, cts = p.cloverts, p.wingts };
		}
		case "bingoGameClear":	// ,chapter,cell: the start cell; with ,lines: a lucky cell; with ,lines,moves left,score,cherries: a played cell
			return BingoClear(p, int.Parse(q[7]), int.Parse(q[8]), q.Length > 12 ? int.Parse(q[12]) : 0, ref ret);
		case "bingoGameFail":	// ,chapter,cell,score
			return new object();
		case "bingoClear":	// ,chapter,cell,lines: the board as the server holds it
		{
			BingoBoard b = Board(p, int.Parse(q[7]));
			return new { CurrentStage = b.current.Select(i => new { index = i }), ClearStage = b.clear.Select(i => new { index = i }) };
		}
		case "getBingoReward":	// ,chapter,0 (6 lines) or 1 (12 lines)
		{
			BingoBoard b = Board(p, int.Parse(q[7]));
			int second = int.Parse(q[8]);
			if (Lines(b.clear).Count < (second == 1 ? 12 : 6) || (second == 1 ? b.isMaxReward : b.isStepReward) > 0)
			{
				ret = -22;
				return new object();
			}
			int bc = p.coin, bj = p.jewel;
			if (second == 1)
				b.isMaxReward = 1;
			else
				b.isStepReward = 1;
			JObject reward = JObject.FromObject(stepRewards[second]);
			Grant(p, (int)reward["type"], (int)reward["value"]);
			Save();
			return new { b.isStepReward, b.isMaxReward, ClearReward = new[] { reward }, p.coin, p.jewel, bfrcoin = bc, frcoin = p.coin, bfrjewel = bj, frjewel = p.jewel };
		}

		case "getEventStageList":
			return new
			{
				eventlistV = 1,
				eventstage_list = new[] { new
				{
					ty = (int)EventStageType.eNormal, ind = 1, ex1 = 0, ex2 = (int)StampEventType.TREASUREBOX,
					rty = (int)ChapterMissionReward.eFlower, rc = 1, rty2 = (int)ChapterMissionReward.eJewel, rc2 = 5,
					sc = EventStages, fc = 0, sver = 1, collectionMaxCount = EventStages, ex3 = 0,
					us = "Event stages", jp = "イベントステージ",
				} },
			};
		case "getEventStageCollection":	// ,event number: the treasures found, and the event's (type 4: the collection's)
			return new
			{
				userEventcollection = p.treasures.Select(t => new { ind = int.Parse(q[7]), itemIndex = t }),
				eventStageExpansionInfo = Enumerable.Range(1, EventStages).Select(i => new { ind = int.Parse(q[7]), itemIndex = i, itemType = 4, itemCount = 1, positionX = 100 * i - 200, positionY = -250 }),
			};
		case "getCollectionReward":	// ,event number: the treasure box's gems, once, when all its treasures are found
			if (p.collectionTaken > 0 || p.treasures.Count < EventStages)
			{
				ret = -22;
				return new object();
			}
			p.collectionTaken = 1;
			p.jewel += 5;
			Save();
			return new { err = p.collectionTaken, rewardType = (int)ChapterMissionReward.eJewel, rewardValue = 5 };

		case "getMissionStampInfo":	// ,0: the mission stamp; ,1: the event stamp
		{
			int[] stamp = Stamp(p, int.Parse(q[7]));
			return new { stickerEventTargetValue = stamp[0], stickerEventUserValue = stamp[1], stickerId = "1" };
		}
		case "getMissionStampSticker":	// ,access token,0 or 1: 200 when the mission is complete, else 412 (no right)
		{
			int which = int.Parse(q[8]);
			int[] stamp = Stamp(p, which);
			bool complete = stamp[1] >= stamp[0] && !p.stickers.Contains(which);
			if (complete)
				p.stickers.Add(which);
			Save();
			return new { stampStatus = complete ? 200 : 412 };
		}
		}
		return null;
	}

	// An event stage's clear (gameClaer for a stage above 5000, ,stage,moves left,stars,score,cherries,…,event stage at 15,
	// treasures at 17): kept as that event's record (stageno, stageex the event stage), not as the map's progress. The
	// event's last stage pays its flower and gems (rc, rc2).
	static object EventClear(Player p, string[] q)
	{
		int stage = int.Parse(q[7]), index = int.Parse(q[15]), bc = p.coin, bj = p.jewel;
		if (index == EventStages && !p.stages.Any(s => s.stageno == stage && s.stageex == index))
		{
			p.flow += 1;
			p.jewel += 5;
		}
		Clear(p, stage, index, int.Parse(q[9]), int.Parse(q[10]), int.Parse(q[13]), int.Parse(q[14]), 0);
		p.coin += int.Parse(q[11]);
		if (q.Length > 17 && q[17] != "0")
			p.treasures = p.treasures.Union(q[17].Split('|').Select(int.Parse)).ToList();
		Save();
		return Stamps(p, JObject.FromObject(new { p.flow, p.coin, p.jewel, p.clover, aClover = p.clover, bClover = p.clover, bfrcoin = bc, frcoin = p.coin, bfrjewel = bj, frjewel = p.jewel }));
	}

	static BingoBoard Board(Player p, int chapter)
	{
		BingoBoard b;
		if (!p.bingo.TryGetValue(chapter, out b))
			p.bingo[chapter] = b = new BingoBoard();
		return b;
	}

	// A cell cleared: the cells next to a cleared one (up, down, left, right) are the ones to play next, and each new line
	// pays cherries.
	static object BingoClear(Player p, int chapter, int cell, int cherries, ref int ret)
	{
		BingoBoard b = Board(p, chapter);
		if (cell < 1 || cell > 25 || b.clear.Contains(cell) || (b.clear.Count > 0 ? !b.current.Contains(cell) : cell != 13))
		{
			ret = -22;
			return new object();
		}
		int bc = p.coin, linesBefore = Lines(b.clear).Count;
		b.clear.Add(cell);
		b.current = Enumerable.Range(1, 25).Where(i => !b.clear.Contains(i) && b.clear.Any(c => Math.Abs(c - i) == 5 || Math.Abs(c - i) == 1 && (c - 1) / 5 == (i - 1) / 5)).ToList();
		p.bingoChapter = chapter;
		p.coin += cherries;
		var rewards = Enumerable.Range(0, Lines(b.clear).Count - linesBefore).Select(i => new { type = (int)BingoRewardType.CHERRY, value = 50 }).ToList();
		p.coin += rewards.Sum(r => r.value);
		Save();
		return new
		{
			p.clover, p.coin, p.jewel, p.flow, aClover = p.clover, bClover = p.clover, bfrcoin = bc, frcoin = p.coin,
			ClearReward = rewards, LuckyReward = new object[0],
			CurrentStage = b.current.Select(i => new { index = i }), ClearStage = b.clear.Select(i => new { index = i }),
		};
	}

	// The bingo lines of a board: rows, columns and the two diagonals whose five cells are cleared.
	static List<int[]> Lines(List<int> clear)
	{
		List<int[]> lines = new List<int[]>();
		for (int i = 0; i < 5; i++)
		{
			lines.Add(Enumerable.Range(0, 5).Select(j => i * 5 + j + 1).ToArray());
			lines.Add(Enumerable.Range(0, 5).Select(j => j * 5 + i + 1).ToArray());
		}
		lines.Add(Enumerable.Range(0, 5).Select(j => j * 6 + 1).ToArray());
		lines.Add(Enumerable.Range(1, 5).Select(j => j * 4 + 1).ToArray());
		return lines.Where(l => l.All(clear.Contains)).ToList();
	}
}

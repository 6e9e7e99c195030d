// Stand-in for the game's PHP game server, not rebuilt: battle mode and the animals, answered from the player's state and
// the tables below (animals, enemies, the towers' stages, the vegetables an upgrade eats); each battle stage file is the
// plain stage (PlainStage) with battle on and its rounds of enemies.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	partial class Player
	{
		public int dlv = 1;	// the dragon's level (wing, wingm, wingts and banimal are the shop's and the friends')
		public int lost;	// battles lost (the won are the stages' ccnt)
		public int slot, slot1 = -1, slot2 = -1, slot3 = -1, slot4 = -1, slot5 = -1, growts;	// slot: the animal planted in the field
		public int i1, i2, i3, i4;	// vegetables
		public List<Protocol_AnimalList_> ani;	// null until the first animal is given
		public List<Protocol_BattleStage_> battle = new List<Protocol_BattleStage_>();	// the battle stages opened, in order
	}

	const int WingRefill = 10, WingRefillSeconds = 300, BattleWing = 100;	// BattleWing: Global.GetNeedWingValue
	const int ContinueJewels = 12;	// Global.battleContinueDiamondPrice
	const int FirstAnimal = 1, FirstChapterStages = 9;	// chapter 1's mission plants animal 1 (User.cs:267)
	static string os;	// the platform the request names (q[4]: AOS or IOS)
	static readonly Random random = new Random();

	static Protocol_AnimalCdn_ Animal(int ano, string name, int cl, int seed, int minutes, int hp, int power, int crack, int skill, int vegetables, int chance)
	{
		return new Protocol_AnimalCdn_ { ano = ano, op = 1, or = ano, cl = cl, sType = seed, sCount = 1, sTime = minutes, hp = hp, sc = power,
			cr = crack, pr = skill, naE = name, naJ = name, vegetableType = vegetables, he = chance };
	}

	// getListAni: ano n at index n - 1 (WindowReadyRace and AnimalState index the list so), then the helper that fills an empty slot.
	// sType: 1 apple, 2 line bomb, 3 bomb, 4 rainbow, 7 clover; pr: skill (AnimalSkill) + count * 100 + value * 10000.
	static readonly Protocol_AnimalCdn_[] animals =
	{
		Animal(1, "Rabbit", 1, 1, 30, 100, 20, 2, 0, 1, 100),
		Animal(2, "Bear", 1, 2, 60, 120, 20, 2, 0, 2, 100),
		Animal(3, "Kangaroo", 2, 3, 90, 110, 25, 3, 50501, 3, 60),
		Animal(4, "Tiger", 2, 4, 120, 100, 30, 3, 20502, 1, 40),
		Animal(5, "Wolf", 3, 7, 180, 130, 35, 4, 30601, 2, 20),
		Animal(6, "Wild pig", 3, 1, 240, 150, 30, 4, 10403, 3, 20),
		new Protocol_AnimalCdn_ { ano = 999, cl = 1, hp = 10, sc = 10, cr = 1, naE = "Helper", naJ = "Helper" },
	};

	// getListEnemy: enemy n at index n - 1; li life, po power, at turns between its attacks.
	static readonly Protocol_EnemyCdn_[] enemies =
	{
		new Protocol_EnemyCdn_ { inx = 1, li = 20, po = 5, at = 3 },
		new Protocol_EnemyCdn_ { inx = 2, li = 40, po = 8, at = 2 },
		new Protocol_EnemyCdn_ { inx = 3, li = 80, po = 12, at = 2 },
		new Protocol_EnemyCdn_ { inx = 4, li = 400, po = 150, at = 1 },
		new Protocol_EnemyCdn_ { inx = 5, li = 150, po = 20, at = 2 },
		new Protocol_EnemyCdn_ { inx = 6, li = 250, po = 30, at = 2 },
	};

	// getListBattle: tower t's stages are t * 1000 + 1.. in order; ret1/rec1 the vegetable of every clear, ret2/rec2 the
	// second clear's gift and bot/boc the tower's bonus (both on its last stage): 1 clover, 2 jewels, 3 cherries.
	static readonly Protocol_BattleCdn_[] towers =
	{
		new Protocol_BattleCdn_ { stage = 1001, ret1 = 1, rec1 = 3, ret2 = 3, rec2 = 100 },
		new Protocol_BattleCdn_ { stage = 1002, ret1 = 2, rec1 = 3, ret2 = 3, rec2 = 100 },
		new Protocol_BattleCdn_ { stage = 1003, ret1 = 3, rec1 = 3, ret2 = 1, rec2 = 1 },
		new Protocol_BattleCdn_ { stage = 1004, ret1 = 4, rec1 = 5, bot1 = 3, boc1 = 500, bot2 = 2, boc2 = 3 },
		new Protocol_BattleCdn_ { stage = 2001, ret1 = 1, rec1 = 5, ret2 = 3, rec2 = 200 },
		new Protocol_BattleCdn_ { stage = 2002, ret1 = 2, rec1 = 5, ret2 = 3, rec2 = 200 },
		new Protocol_BattleCdn_ { stage = 2003, ret1 = 3, rec1 = 5, ret2 = 2, rec2 = 1 },
		new Protocol_BattleCdn_ { stage = 2004, ret1 = 4, rec1 = 8, bot1 = 3, boc1 = 1000, bot2 = 2, boc2 = 5 },
	};

	// Each battle stage's rounds, the enemies of each (the stage file's <bas in="…">); the last round is the boss.
	static readonly Dictionary<int, int[][]> rounds = new Dictionary<int, int[][]>
	{
		{ 1001, new[] { new[] { 1 }, new[] { 2 } } },
		{ 1002, new[] { new[] { 4, 4, 4 } } },
		{ 1003, new[] { new[] { 1, 2 }, new[] { 3 } } },
		{ 1004, new[] { new[] { 2, 2 }, new[] { 3 }, new[] { 5 } } },
		{ 2001, new[] { new[] { 2, 2 }, new[] { 3 } } },
		{ 2002, new[] { new[] { 3 }, new[] { 3, 3 } } },
		{ 2003, new[] { new[] { 3, 3 }, new[] { 5 } } },
		{ 2004, new[] { new[] { 3, 3 }, new[] { 5 }, new[] { 6 } } },
	};

	// getVegetableData: what each level-up of an animal eats, by its vegetableType; count[step] for steps 0 .. cl * 2 - 1.
	static readonly ProtocolAnimalUpgradeTable[] vegetables =
	{
		Vegetables(1, 1, new List<int> { 2, 4, 6, 8, 10, 12 }),
		Vegetables(2, 2, new List<int> { 2, 4, 6, 8, 10, 12 }, 1, new List<int> { 1, 2, 3, 4, 5, 6 }),
		Vegetables(3, 3, new List<int> { 2, 4, 6, 8, 10, 12 }, 4, new List<int> { 1, 2, 3, 4, 5, 6 }),
	};

	static ProtocolAnimalUpgradeTable Vegetables(int table, int type, List<int> count, int type2 = 0, List<int> count2 = null)
	{
		ProtocolAnimalUpgradeTable t = new ProtocolAnimalUpgradeTable { tableType = table, vegetData = new List<ProtocolAnimalUpgradeData>() };
		t.vegetData.Add(new ProtocolAnimalUpgradeData { vegetType = type, count = count });
		if (type2 > 0)
			t.vegetData.Add(new ProtocolAnimalUpgradeData { vegetType = type2, count = count2 });
		return t;
	}

	// The battle board, rows 3-9 of columns 1-9 (BlockType 1-5): no match, and the two moves that the first battle's
	// tutorial shows (StageTutorial.Battle001): (6,5) left and (2,8) right each complete three rabbits, the colour of the
	// first slot's fighter.
	static readonly string[] battleBoard = { "123451234", "345113451", "512341123", "234512345", "451234512", "113451234", "341123451" };

	// The battle stage files, as the CDN holds them (WindowReadyRace.CoStartStage): battlestage/<hash of "bltNNNN.xml">.xml,
	// each the plain stage on the battle board, with battle on, its version and its rounds.
	static void AddBattleStages()
	{
		foreach (Protocol_BattleCdn_ t in towers)
		{
			XMLStage stage = PlainStage("blt" + t.stage + ".xml");
			stage.battleModeOn = true;
			stage.move[0] = 50;	// a press needs a move left (Pick.OnPress); a battle ends by the lives, not the moves
			stage.version = t.v;
			stage.battleStage = rounds[t.stage].Select(r => new XMLBattleStage { enemyIndex = r.Concat(new int[5 - r.Length]).ToArray() }).ToList();
			stage.battleStageCrackIndex = stage.battleStage.Select(r => new XmlBattleStageCrack()).ToList();	// none of a round's special blocks
			stage.battleEnemySkillGrow = stage.battleStage.Select(r => new XmlBattleEnemySkillGrow()).ToList();	// nor its enemies' items
			for (int i = 0; i < stage.item.Count; i++)
			{
				int x = i % ManagerBlock._maxWidth, y = i / ManagerBlock._maxWidth;
				bool ground = x > 0 && x < 10 && y > 2 && y < 10;
				stage.item[i] = new XMLBlockItem { ground = ground ? 1 : 0, start = ground && y == 3 ? 1 : 0, blockType = ground ? battleBoard[y - 3][x - 1] - '0' : 0 };
			}
			cdn["battlestage/" + Global.GetHashfromText(stage._name) + ".xml"] = StageFile(stage._name, stage);
		}
	}

	// What the login reply (Protocol_user and its cdn, CdnLogin) holds for these jobs.
	static void LoginBattle(Player p, JObject user, JObject cdn)
	{
		if (FirstAnimalOf(p))
			Save();
		// Battle on for the platform the request names (CdnLogin.IsBattleMod: 1 Android, 2 iOS); the gate's stages, the
		// ready window's slots (osc) and the continue's jewels (bcon) as the client's own defaults and price.
		cdn["bon"] = os == "IOS" ? 2 : 1;
		cdn["bop1"] = 30;
		cdn["bop2"] = 35;
		cdn["osc"] = 4;
		cdn["bcon"] = ContinueJewels;
		RefillWings(p);
		user.Merge(JObject.FromObject(new { p.dlv, p.slot, p.slot1, p.slot2, p.slot3, p.slot4, p.slot5,
			p.growts, p.i1, p.i2, p.i3, p.i4 }));
		user["ani"] = JArray.FromObject(p.ani ?? new List<Protocol_AnimalList_>());
	}

	// A player past chapter 1 has its first animal, planted in the field.
	static bool FirstAnimalOf(Player p)
	{
		if (p.ani != null || p.stage < FirstChapterStages)
			return false;
		p.ani = new List<Protocol_AnimalList_> { new Protocol_AnimalList_ { ano = FirstAnimal, upg = 1 } };
		p.slot = p.banimal = FirstAnimal;
		p.growts = Now() + animals[FirstAnimal - 1].GetSeedTime();
		return true;
	}

	// One refill of WingRefill wings each WingRefillSeconds after wingts while below the maximum.
	static void RefillWings(Player p)
	{
		int now = Now();
		while (p.wing < p.wingm && p.wingts <= now)
		{
			p.wing = Math.Min(p.wingm, p.wing + WingRefill);
			p.wingts += WingRefillSeconds;
		}
		if (p.wing >= p.wingm)
			p.wingts = 0;
	}

	static Protocol_AnimalCdn_ FindAnimal(int ano)
	{
		return animals.FirstOrDefault(a => a.ano == ano);
	}

	// An animal joins the player (or, owned, counts one more: upg).
	static void GiveAnimal(Player p, int ano)
	{
		if (p.ani == null)
			p.ani = new List<Protocol_AnimalList_>();
		Protocol_AnimalList_ owned = p.ani.Find(a => a.ano == ano);
		if (owned == null)
			p.ani.Add(owned = new Protocol_AnimalList_ { ano = ano });
		owned.upg++;
		// The best animal: the highest class owned.
		p.banimal = p.ani.Select(a => FindAnimal(a.ano)).OrderByDescending(a => a.cl).ThenByDescending(a => a.ano).First().ano;
	}

	// A summon: an animal drawn by its chance (he).
	static object Summon(Player p, int coin, int jewel, ref int ret)
	{
		if (p.coin < coin || p.jewel < jewel)
		{
			ret = -21;
			return new object();
		}
		p.coin -= coin;
		p.jewel -= jewel;
		Protocol_AnimalCdn_[] drawn = animals.Where(a => a.op > 0).ToArray();
		int roll = random.Next(drawn.Sum(a => a.he));
		Protocol_AnimalCdn_ animal = drawn.First(a => (roll -= a.he) < 0);
		GiveAnimal(p, animal.ano);
		Save();
		return new { p.coin, p.jewel, animal.ano, p.banimal, gachaState = (int)GachaManager.GachaState.SUCCESS };
	}

	static void Reward(Player p, int type, int count)
	{
		if (type == 1)
			p.clover += count;
		else if (type == 2)
			p.jewel += count;
		else if (type == 3)
			p.coin += count;
	}

	static void Vegetable(Player p, int type, int count)
	{
		if (type == 1) p.i1 += count;
		else if (type == 2) p.i2 += count;
		else if (type == 3) p.i3 += count;
		else if (type == 4) p.i4 += count;
	}

	static int Vegetables(Player p, int type)
	{
		return type == 1 ? p.i1 : type == 2 ? p.i2 : type == 3 ? p.i3 : type == 4 ? p.i4 : 0;
	}

	// The replies; null for a request of another job.
	static object Battle(string command, string[] q, Player p, ref int ret)
	{
		int now = Now();
		switch (command)
		{
		case "getListAni":
			return new { aniV = new CdnLogin().aniV, data = animals };
		case "getListEnemy":	// its version is named aniV too (ManagerData.CommandDelegate_EnemyCdn)
			return new { aniV = new CdnLogin().enemyV, data = enemies };
		case "getListBattle":
			return new { battleListV = new CdnLogin().blv, data = towers };
		case "getBattle":
			return new { data = p.battle };
		case "getVegetableData":
			return new { version = new CdnLogin().aniVegetableVer, data = vegetables };
		case "getStageRankInfo":	// ,access token: the player's furthest cleared stage (ItemBattleRank shows it as tower-stage)
			return new { data = new[] { new { mid = q[2], score = p.battle.Where(b => b.ccnt > 0).Select(b => b.sta).DefaultIfEmpty().Max() } } };

		case "wing_refill":
			RefillWings(p);
			Save();
			return new { p.wing, p.wingts };
		case "battleGameStart":	// ,0,stage,,,0
			RefillWings(p);
			if (p.wing < BattleWing)
			{
				ret = -21;
				return new object();
			}
			if (p.wing >= p.wingm)
				p.wingts = now + WingRefillSeconds;
			p.wing -= BattleWing;
			Save();
			return new { p.coin, p.jewel, p.clover, p.wing, p.wingm, p.wingts };
		case "battleGameClear":	// ,stage,cherries won
			{
				int sta = int.Parse(q[7]);
				Protocol_BattleCdn_ stage = towers.First(t => t.stage == sta);
				Protocol_BattleStage_ record = p.battle.Find(b => b.sta == sta);
				if (record == null)
					p.battle.Add(record = new Protocol_BattleStage_ { sta = sta });
				// Once the tower's last stage is cleared its stages are played again for stars (ManagerBattle._starTryMode).
				Protocol_BattleStage_ last = p.battle.Find(b => b.sta == towers.Last(t => t.stage / 1000 == sta / 1000).stage);
				if (last != null && last.ccnt > 0)
					record.ccnt2++;
				if (record.ccnt == 1 && stage.rec2 > 0)
					Reward(p, stage.ret2, stage.rec2);
				if (record.ccnt == 0)
					p.wing = Math.Max(p.wing, p.wingm);	// the first clear fills the wings (WindowBattleClear.CoWingFull)
				record.ccnt++;
				record.pcnt++;
				Vegetable(p, stage.ret1, stage.rec1);
				p.coin += int.Parse(q[8]);
				// The next stage opens (the tower's first after its last); the client adds it too (ManagerGame.BattleStageClear).
				int next = Array.FindIndex(towers, t => t.stage == sta) + 1;
				if (record == p.battle.Last() && next < towers.Length)
					p.battle.Add(new Protocol_BattleStage_ { sta = towers[next].stage });
				Save();
				return new { p.flow, p.coin, p.jewel, p.clover, p.i1, p.i2, p.i3, p.i4, record.ccnt, record.ccnt2, p.wing, p.wingm, p.wingts };
			}
		case "battleGameFail":	// ,stage,cherries kept
			p.coin += int.Parse(q[8]);
			p.lost++;
			Save();
			return new { p.coin };
		case "battleContinue":	// ,stage,0,continue count: the continue's jewels (cdn bcon)
			if (p.jewel < ContinueJewels)
			{
				ret = -21;
				return new object();
			}
			p.jewel -= ContinueJewels;
			Save();
			return new { p.jewel };
		case "chapterSectionReward":	// ,tower (from 1): its bonus, once its last stage is cleared
			{
				Protocol_BattleCdn_ bonus = towers.Last(t => t.stage / 1000 == int.Parse(q[7]));
				Protocol_BattleStage_ record = p.battle.Find(b => b.sta == bonus.stage);
				if (record == null || record.ccnt == 0 || record.ex1 == 1)
				{
					ret = -21;
					return new object();
				}
				record.ex1 = 1;
				Reward(p, bonus.bot1, bonus.boc1);
				Reward(p, bonus.bot2, bonus.boc2);
				Save();
				return new { p.coin, p.jewel, p.clover };
			}
		case "dragonUpgrade":	// the cherries of the next level (Global.GetDragonUpgradeCherryCount)
			{
				int[] price = { 2000, 0, 50, 150, 300, 500, 900, 900, 1400, 1400 };
				int cost = p.dlv < price.Length ? price[p.dlv] : 2000;
				if (p.coin < cost)
				{
					ret = -21;
					return new object();
				}
				p.coin -= cost;
				p.dlv++;
				Save();
				return new { p.coin, p.dlv };
			}

		case "getAnin":	// ,tutorial,type (GachaManager.Type: 1 cherries, 2 jewels; the tutorial's is free)
			{
				CdnLogin prices = new CdnLogin();
				bool free = q[7] == "1";
				return Summon(p, free || q[8] != "1" ? 0 : prices.sun, free || q[8] != "2" ? 0 : prices.sup, ref ret);
			}
		case "getAnimalTicket":	// ,ticket
			return Summon(p, 0, 0, ref ret);
		case "aniLevelUp":	// ,ano,0: the vegetables of the animal's next step and, past the first, cherries (Global.GetNeedCherry_forAnimalUpgrade)
			{
				Protocol_AnimalList_ owned = p.ani == null ? null : p.ani.Find(a => a.ano == int.Parse(q[7]));
				Protocol_AnimalCdn_ animal = owned == null ? null : FindAnimal(owned.ano);
				if (animal == null || owned.step >= animal.cl * 2)
				{
					ret = -22;
					return new object();
				}
				List<ProtocolAnimalUpgradeData> eats = vegetables.Last(v => v.tableType == animal.vegetableType).vegetData;
				if (eats.Any(v => Vegetables(p, v.vegetType) < v.count[owned.step]))
				{
					ret = -23;
					return new object();
				}
				CdnLogin c = new CdnLogin();
				int cost = new[] { 0, c.bu2, c.bu3, c.bu4, c.bu5, c.bu6, c.bu7 }[Math.Min(owned.step, 6)];
				if (p.coin < cost)
				{
					ret = -24;
					return new object();
				}
				foreach (ProtocolAnimalUpgradeData v in eats)
					Vegetable(p, v.vegetType, -v.count[owned.step]);
				p.coin -= cost;
				owned.step++;
				Save();
				return new { p.i1, p.i2, p.i3, p.i4, p.coin, p.jewel };
			}
		case "openSlot":	// ,slot (1-5)
			SetSlot(p, int.Parse(q[7]), 0);
			Save();
			return new object();
		case "setSlot":	// ,ano,slot (0: the field, 1-5: battle),grown time
			{
				int ano = int.Parse(q[7]), slot = int.Parse(q[8]);
				if (ano > 0 && (p.ani == null || !p.ani.Exists(a => a.ano == ano)))
				{
					ret = -21;
					return new object();
				}
				if (slot == 0)
				{
					p.slot = ano;
					p.growts = int.Parse(q[9]);
				}
				else
				{
					// An animal stands in one battle slot at a time (WindowAnimalInfo.CoChangePlantAnimal).
					for (int i = 1; i <= 5; i++)
						if (i != slot && ano > 0 && Slot(p, i) == ano)
							SetSlot(p, i, 0);
					SetSlot(p, slot, ano);
				}
				Save();
				return new object();
			}
		case "growStart":	// the field animal, withered, is grown again
			p.growts = now + FindAnimal(p.slot).GetSeedTime();
			Save();
			return new { p.growts };
		case "growEnd":	// the field animal's crop, while ripe (AnimalState.GetState: up to a third of its seed time past growts)
			{
				Protocol_AnimalCdn_ animal = FindAnimal(p.slot);
				if (animal == null || now < p.growts || now - p.growts >= animal.GetSeedTime() / 3)
				{
					ret = -21;
					return new object();
				}
				// Ready items by TypeItem: the apple's moves (eCount), line bomb, bomb, rainbow.
				if (animal.sType == (int)PlantType.eApple) p.f[(int)TypeItem.eCount] += animal.sCount;
				else if (animal.sType == (int)PlantType.eLineBomb) p.f[(int)TypeItem.eLineBomb] += animal.sCount;
				else if (animal.sType == (int)PlantType.eBomb) p.f[(int)TypeItem.eBomb] += animal.sCount;
				else if (animal.sType == (int)PlantType.eRainbow) p.f[(int)TypeItem.eRainbow] += animal.sCount;
				else if (animal.sType == (int)PlantType.eClover) p.clover += animal.sCount;
				p.growts = now + animal.GetSeedTime();
				Save();
				return new { p.coin, p.jewel, p.growts, p.clover, f1 = p.f[0], f2 = p.f[1], f3 = p.f[2], f4 = p.f[3], f5 = p.f[4], f6 = p.f[5] };
			}
		}
		return null;
	}

	// A battle slot's animal as the client reads it (Global.GetSlot): the first slot unset holds animal 1, unless the
	// second or third does; those two unset are empty.
	static int Slot(Player p, int slot)
	{
		if (slot == 1)
			return p.slot1 != -1 ? p.slot1 : p.slot2 == 1 || p.slot3 == 1 ? 0 : 1;
		if (slot == 2 || slot == 3)
			return Math.Max(0, slot == 2 ? p.slot2 : p.slot3);
		return slot == 4 ? p.slot4 : p.slot5;
	}

	static void SetSlot(Player p, int slot, int ano)
	{
		if (slot == 1) p.slot1 = ano;
		else if (slot == 2) p.slot2 = ano;
		else if (slot == 3) p.slot3 = ano;
		else if (slot == 4) p.slot4 = ano;
		else if (slot == 5) p.slot5 = ano;
	}
}

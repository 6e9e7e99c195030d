// Stand-in for the game's PHP game server and its CDN, not rebuilt: plain HTTP on 127.0.0.1 that answers the boot's, the map's
// and a stage's requests from a small player state, and serves the stage files of the map's chapters (those in data/, copied
// beside the program, and plain ones made for the rest) and a blank image for any image path.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// Setting: GAME_SERVER_PORT (default 18080). Requests: POST <gameServerAddress><name>.php with the form field q (and n for
// join); stage files: GET <cdnAddress>/stage/<hash>.xml. The players are kept in <GAME_DATA_PATH>/game-server.json, so a
// second run knows the player (and a player can be given progress there: README).
public static partial class GameServer
{
	partial class Player
	{
		public string name;
		// A new player's purse, as a live server's new account holds one: coins (cherries) for the ready items, jewels for one
		// continue, five clovers.
		public int stage, flow, coin = 1000, jewel = continuePrice[0], clover = 5, cloverts, fp;
		public int[] f = new int[11];	// items in stock (Protocol_user f1-f11): ready items f1-f6, in-game items f7-f11
		public List<Protocol_Stage_> stages = new List<Protocol_Stage_>();
		public List<Protocol_ChapterList_> chapter;	// the chapters reached, in order (null: made from stage at the next login)
	}

	// The prices the login hands the client (CdnLogin) and the server charges. They are the client's own base prices
	// (Global.readyItemPrice, gameItemPrice, normalContinuePrice), so no sale shows: the eight ready items (readyItemData;
	// priceType 0 coins, 1 jewels), the in-game items by TypeGameItem (gt1-gt5; userGameItemList for BATTLE_RAINBOW), a
	// continue by its number (con is the first), a chapter door in jewels (chp).
	static readonly int[] readyPrice = { 200, 500, 1000, 3, 5, 7, 600, 1200 }, readyPriceType = { 0, 0, 0, 1, 1, 1, 0, 0 };
	static readonly int[] itemPrice = { 0, 5, 8, 20, 15, 5, 0, 7 };
	static readonly int[] continuePrice = { 10, 12, 16, 20, 24 };
	const int doorPrice = 10;
	// The chapter table (getChapterList): every chapter's door takes one friend point, its mission gives five clovers.
	const int doorFp = 1, missionReward = (int)ChapterMissionReward.eClover, missionRewardCount = 5;
	static readonly int chapters = new CdnLogin().cho;
	// The lucky continue's chance in percent (lcRt; 0 would also turn off gameFail.php, ManagerGame.cs:2454).
	const int luckyContinueRate = 10;

	static HttpListener listener;
	static Dictionary<string, Player> players;
	static string saveFile;
	static readonly Dictionary<string, byte[]> cdn = new Dictionary<string, byte[]>();
	static readonly Dictionary<string, string> stageNames = new Dictionary<string, string>();	// "stage/<hash>.xml" -> file name
	static readonly List<Protocol_StageCdn_> stageList = new List<Protocol_StageCdn_>();
	static readonly string stageFolder = Path.Combine(AppContext.BaseDirectory, "stubs", "GameServer", "data", "stage");
	// A blank (transparent) 1x1 PNG, the CDN's answer to any image path (not 8x8, which PhotoHelp takes for a failed load).
	static readonly byte[] blankImage = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
	static int requests;

	// The game's own cipher (src/ManagerCommand.cs): its DecryptString reads q; the reply is encrypted with the same
	// placeholder key, which the server holds as its own copy.
	static readonly MethodInfo decryptString = typeof(ManagerCommand).GetMethod("DecryptString", BindingFlags.Instance | BindingFlags.NonPublic);
	static readonly byte[] replyKey = Encoding.ASCII.GetBytes("YOUR_AES_KEY_16B");

	// Requests answered so far (the start runs frames until this stops moving).
	public static int Requests { get { return Volatile.Read(ref requests); } }

	public static void Start()
	{
		Stop();
		saveFile = Path.Combine(UnityEngine.Application.persistentDataPath, "game-server.json");
		players = File.Exists(saveFile) ? JsonConvert.DeserializeObject<Dictionary<string, Player>>(File.ReadAllText(saveFile)) : new Dictionary<string, Player>();
		cdn.Clear();
		stageNames.Clear();
		stageList.Clear();
		// The map's stage files: those the game's own ManagerData.FillStageName names for chapters 1..cho (sub-stages
		// "nltN-k" first), and any other file in data/stage. Each file is made when it is first asked for.
		ManagerData map = new ManagerData();
		List<string> names = new List<string>();
		for (int c = 1; c <= chapters; c++)
		{
			map.FillStageName(c);
			names.AddRange(map.stageName.Select(n => n + ".xml"));
		}
		names.AddRange(Directory.GetFiles(stageFolder, "nlt*.xml").Select(Path.GetFileName));
		foreach (string name in names.Distinct())
		{
			stageNames["stage/" + Global.GetHashfromText(name) + ".xml"] = name;
			string[] number = name.Substring(3, name.Length - 7).Split('-');
			stageList.Add(new Protocol_StageCdn_ { stage = int.Parse(number[0]), ex = number.Length > 1 ? int.Parse(number[1]) : 0, v = 1 });
		}
		stageList.Sort((a, b) => a.ex != b.ex ? a.ex - b.ex : a.stage - b.stage);
		AddBattleStages();
		AddBingoStages();
		AddEventStages();

		string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		HttpListener l = listener = new HttpListener();
		l.Prefixes.Add("http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "18080" : port) + "/");
		l.Start();
		new Thread(() => Serve(l)) { IsBackground = true }.Start();
	}

	public static void Stop()
	{
		if (listener != null)
			listener.Close();
		listener = null;
	}

	// A map stage's file: the one in data/stage as written (nlt1.xml, the tutorial's board), else a plain stage.
	static byte[] MapStage(string name)
	{
		string file = Path.Combine(stageFolder, name);
		if (!File.Exists(file))
			return StageFile(name, TutorialStage(name));
		string text = File.ReadAllText(file);
		return StageFile(name, (XMLStage)new XmlSerializer(typeof(XMLStage)).Deserialize(new StringReader(text)), text);
	}

	// A plain stage named `name` (its nm, e.g. "nlt12.xml", "nlt12-1.xml", "blt1001.xml"): 9 x 10 cells of ground (columns
	// 1-9, rows 2-11 of the 11 x 15 grid, as nlt1's; blocks drop in at row 2), every block's colour fixed in a lattice that holds no
	// match, with the cells of designed moves set (plainCells), and one move to play. `drag 5 6 up` (the wild pig at (5,6) up)
	// makes a row of four pigs at (3,5)-(6,5): a four-match's score reaches the goal (and the three stars, and in a chapter of
	// all flowers the fourth, the fifth on the flower-up event's stage) and clears the stage;
	// `drag 3 7 down` makes a row of three at (1,8)-(3,8): a three-match's score falls short and the stage is failed. Five more
	// rows of three lie below it, for the continue's five moves, each untouched by the ones before and by the blocks that drop
	// in: `drag 3 9 right`, `8 9 right`, `3 10 right`, `8 10 right`, `3 11 right`. Other kinds of stage start from it and set
	// their own fields; StageFile(name, stage) makes the CDN's file of it.
	const string plainCells = "3 5 6, 4 5 6, 6 5 6, 5 6 6, 2 8 3, 2 9 5, 4 9 5, 6 9 1, 9 9 1, 1 10 3, 4 10 3, 6 10 3, 9 10 3, 2 11 4, 4 11 4";

	static XMLStage PlainStage(string name)
	{
		XMLStage stage = new XMLStage { _name = name, version = 1, item = new List<XMLBlockItem>() };
		stage.move[0] = 1;
		stage.fourMatch = 50 * stage.threeMatch;
		stage.collectScoreCount = stage.scoreStar1 = stage.scoreStar2 = stage.scoreStar3 = stage.scoreStar4 = 25 * stage.threeMatch;
		for (int y = 0; y < ManagerBlock._maxHeight; y++)
			for (int x = 0; x < ManagerBlock._maxWidth; x++)
			{
				XMLBlockItem cell = new XMLBlockItem();
				bool ground = x > 0 && x < 10 && y > 1 && y < 12;
				cell.ground = ground ? 1 : 0;
				cell.start = ground && y == 2 ? 1 : 0;
				if (ground)	// 1-5 the colours (BlockType.blockRabbit..), 6 the wild pig
					cell.blockType = 1 + (x - 1 + 2 * (y - 2)) % 5;
				stage.item.Add(cell);
			}
		SetCells(stage, plainCells);
		return stage;
	}

	// Cells of a stage set, "x y colour" or "x y crack", ", " between them.
	static void SetCells(XMLStage stage, string cells)
	{
		foreach (string cell in cells.Split(", ", StringSplitOptions.RemoveEmptyEntries))
		{
			string[] c = cell.Split(' ');
			XMLBlockItem item = stage.item[int.Parse(c[1]) * ManagerBlock._maxWidth + int.Parse(c[0])];
			if (c[2] == "crack")
				item.crack[0] = 1;
			else
				item.blockType = int.Parse(c[2]);
		}
	}

	// The map's stages with a first-play tutorial (StageTutorial.TutorialNN, shown while the stage is ahead of the player)
	// script swaps on given cells, then set the board back (ManagerBlock.Reflesh) for the player's own move. Their boards
	// are the plain one with those cells set, "x y colour" or "x y crack" (so that each scripted swap is a match), and a
	// move more for each scripted swap. Stage 2's (Tutorial02) first waits for three matches of the player's, which score
	// nothing (`drag 5 6 up`, `3 7 down`, `3 9 right`), then deals a new board around its apples (ResetAllNormalCandy) for
	// its swap: its goal is one match of that board.
	static readonly Dictionary<string, KeyValuePair<int, string>> tutorialCells = new Dictionary<string, KeyValuePair<int, string>>
	{
		{ "nlt2.xml", new KeyValuePair<int, string>(4, "") },
		{ "nlt4.xml", new KeyValuePair<int, string>(1, "4 7 6, 6 7 6, 4 7 crack, 5 7 crack, 6 7 crack, 5 6 crack") },
		{ "nlt5.xml", new KeyValuePair<int, string>(2, "6 4 6, 7 6 6, 5 7 1, 7 8 1") },
		{ "nlt7.xml", new KeyValuePair<int, string>(2, "5 4 6, 5 7 6, 4 8 6, 6 8 6") },
		{ "nlt8.xml", new KeyValuePair<int, string>(2, "5 4 5, 5 5 5, 5 7 5, 5 8 5, 4 6 5") },
		{ "nlt10.xml", new KeyValuePair<int, string>(1, "1 9 4, 3 9 4, 2 10 4") },
	};

	static XMLStage TutorialStage(string name)
	{
		XMLStage stage = PlainStage(name);
		KeyValuePair<int, string> tutorial;
		if (!tutorialCells.TryGetValue(name, out tutorial))
			return stage;
		stage.move[0] += tutorial.Key;
		if (name == "nlt2.xml")
			stage.collectScoreCount = stage.scoreStar1 = stage.scoreStar2 = stage.scoreStar3 = stage.threeMatch;
		SetCells(stage, tutorial.Value);
		return stage;
	}

	// The stage file of any kind of stage (normal, battle, bingo, event...) for the CDN, keyed by its file name (nm);
	// text is the plain XMLStage as written (null: the stage serialized).
	static byte[] StageFile(string name, XMLStage stage, string text = null)
	{
		if (text == null)
		{
			StringWriter plain = new StringWriter();
			new XmlSerializer(typeof(XMLStage)).Serialize(plain, stage);
			text = plain.ToString();
		}
		XMLStageSave save = new XMLStageSave();
		save.version = stage.version;
		save.collectKeyCount = stage.collectKeyCount;
		save.lavaLimitCount = stage.lavaLimitCount;
		save.railCount = stage.railCount;
		save.collectScoreCount = stage.collectScoreCount;
		save._clearType = (int)ManagerBlock.OldGetGameClearType(stage);
		save._newClearType = (int)ManagerBlock.GetGameClearType(stage);
		save.move = stage.move;
		save.limitTime = stage.limitTime;
		Array.Copy(stage.collectCount, save.collectCount, save.collectCount.Length);
		Array.Copy(stage.collectType, save.collectType, save.collectType.Length);
		string key = ManagerCdn.filekey.Insert(4, name).Substring(0, ManagerCdn.filekey.Length);
		save.data = Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(text), Encoding.ASCII.GetBytes(key)));

		MemoryStream xml = new MemoryStream();
		using (XmlWriter w = XmlWriter.Create(xml, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
			new XmlSerializer(typeof(XMLStageSave)).Serialize(w, save);
		return xml.ToArray();
	}

	// AES (CBC, zero padding, IV = the key's first 16 bytes): ManagerCommand's cipher with its 16-byte key, ManagerCdn's with 32.
	static byte[] Encrypt(byte[] data, byte[] key)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.Zeros;
			aes.Key = key;
			aes.IV = key.Take(16).ToArray();
			return aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
		}
	}

	static void Serve(HttpListener l)
	{
		while (true)
		{
			HttpListenerContext c;
			try { c = l.GetContext(); }
			catch (Exception) { return; }
			byte[] body;
			try { body = Answer(c.Request); }
			catch (Exception e) { Console.Out.WriteLine("[server] " + c.Request.Url.AbsolutePath + " failed: " + e.Message); body = null; }
			if (body == null)
				c.Response.StatusCode = 404;
			else
				c.Response.OutputStream.Write(body, 0, body.Length);
			c.Response.Close();
			Interlocked.Increment(ref requests);
		}
	}

	static byte[] Answer(HttpListenerRequest request)
	{
		// The game doubles some slashes (cdnAddress + "/stage/…"), so the path is read by its parts.
		string[] path = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		string last = path.Length > 0 ? path[path.Length - 1] : string.Empty;
		if (path.Length == 2 && path[0] == "web")
			return WebPage(last);	// the web event's page (GameServer.Events.cs)
		if (!last.EndsWith(".php"))
		{
			int at = Array.IndexOf(path, "cdn");
			byte[] file = null;
			string name = at < 0 ? last : string.Join("/", path, at + 1, path.Length - at - 1);
			string stage;
			if (at >= 0 && !cdn.TryGetValue(name, out file) && stageNames.TryGetValue(name, out stage))
				cdn[name] = file = MapStage(stage);
			bool image = at >= 0 && file == null && (name.EndsWith(".png") || name.EndsWith(".jpg") || name.EndsWith("/small"));
			Console.Out.WriteLine("[server] cdn/" + name + (image ? " blank image" : file == null ? " not found" : " sent"));
			return image ? blankImage : file;
		}

		string command = last.Substring(0, last.Length - 4);
		NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
		if (command == "tool_upload")	// the editor's upload: plain fields, no q
			return ToolUpload(form["name"], form["data"]);
		string[] q;
		try { q = ((string)decryptString.Invoke(ManagerCommand.instanse, new object[] { form["q"].Replace('_', '+') })).TrimEnd('\0').Split(','); }
		catch (Exception)
		{
			// Global.CheckNetwork posts q=aa and reads nothing but the HTTP status.
			Console.Out.WriteLine("[server] " + command + " ping");
			return new byte[0];
		}

		// q: time, ticket, mid, cdn version, OS, country, DB, then the request's own fields (from index 7).
		int ret;
		JObject reply = JObject.FromObject(Reply(command, q, form["n"], out ret));
		reply["ret"] = ret;
		reply["ats"] = int.Parse(q[0]);
		string json = reply.ToString(Newtonsoft.Json.Formatting.None);
		Console.Out.WriteLine("[server] " + command + " ret " + ret + (UnityEngine.Engine.Quiet ? string.Empty : " for " + string.Join(",", q, 7, q.Length - 7)
			+ " -> " + (json.Length > 300 ? json.Substring(0, 300) + "..." : json)));	// -v: the request's own fields and the reply
		return Encoding.ASCII.GetBytes(Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(json), replyKey)));
	}

	// The replies, in the shapes of the Protocol classes their callers read. Any other request, or one from a player who has
	// not joined (but the editor's tool_*), gets ret -1, which the game shows as a network error.
	static object Reply(string command, string[] q, string displayName, out int ret)
	{
		ret = 1;
		Player p;
		players.TryGetValue(q[2], out p);
		os = q[4];
		if (p == null && command != "gettime" && command != "login" && command != "join" && !command.StartsWith("tool_"))	// the editor sends no player id
			command = string.Empty;
		Chapters(p);

		switch (command)
		{
		case "gettime":
			return new { ts = Now() };
		case "login":
			if (p == null)
				ret = -10;
			return p == null ? new object() : User(p);
		case "join":
			if (p == null)
				Chapters(players[q[2]] = p = new Player { name = displayName });
			object joined = User(p);
			Save();
			return joined;
		case "getListUserStage":	// with the next stage open, unplayed, as the client keeps it (its first clear adds the one after)
			Protocol_Stage_ next = new Protocol_Stage_ { stageno = p.stage + 1, stageex = 0 };
			return new { data = p.stages.Any(s => s.stageno == next.stageno && s.stageex <= 0) ? p.stages : p.stages.Append(next) };
		case "getChapterList":
			return new { chapterV = 1, chapterList = Enumerable.Range(1, chapters).Select(i => new { ind = i, fp = doorFp, rty = missionReward, rc = missionRewardCount }) };
		case "getListStage":
			return new { stageV = 1, stageList };

		case "gameStart":	// ,clovers were full,stage,ready items from stock,ready items used (numbers from 1, "|" between),event or extra stage
			int[] stock = Numbers(q[9]);
			StartStage(p, Now(), stock, Numbers(q[10]).Except(stock));
			Save();
			return new { p.coin, p.jewel, p.clover };
		case "clover_refill":	// ,clovers added,next refill time (ManagerData.RefleshClover, sent as soon as clovers are short)
			p.clover = Math.Min(5, p.clover + int.Parse(q[7]));
			p.cloverts = int.Parse(q[8]);
			Save();
			return new { p.clover };
		case "gameClaer":	// ,stage,moves left,stars,score,cherries,chapter opened,mission 1,mission 2,event or extra stage,…
			if (int.Parse(q[7]) > 5000)
				return EventClear(p, q);
			Clear(p, int.Parse(q[7]), int.Parse(q[15]), int.Parse(q[9]), int.Parse(q[10]), int.Parse(q[13]), int.Parse(q[14]), int.Parse(q[12]));
			p.coin += int.Parse(q[11]);
			Save();
			return Stamps(p, JObject.FromObject(new { p.flow, p.coin, p.jewel, p.clover }));
		case "setCache":	// ,the offline queue (ManagerCaching.CoSynchronization: ProtocolCaching with its commas as "|"), replayed
			ProtocolCaching queue = JsonConvert.DeserializeObject<ProtocolCaching>(string.Join(",", q, 7, q.Length - 7).Replace('|', ','));
			foreach (ProtocolCaching_gameStart s in queue.gameStart.OrderBy(s => s.ts))	// item: bought, itemf: from stock
				StartStage(p, s.ts, Enumerable.Range(1, 8).Where(i => s.itemf[i - 1] > 0), Enumerable.Range(1, 8).Where(i => s.item[i - 1] > 0));
			foreach (ProtocolCaching_useItem u in queue.gameItem)
				UseItem(p, u.index - (int)TypeItem.jelly);
			p.jewel -= continuePrice[0] * queue.gameContinue.Count;	// the queue keeps no count: the first price, as offline play charged
			foreach (ProtocolCaching_gameClaer c in queue.gameClear)	// offline clears carry no cherries
				Clear(p, c.stageno, c.stageex, c.star, c.score, c.prog1, c.prog2, c.openchapter);
			Save();
			return new object();
		case "gameFail":	// ,stage,event or extra stage,stars,score,cherries
			return new { p.coin };
		case "useItem":	// ,in-game item (TypeGameItem),stage,event or extra stage,bingo
			UseItem(p, int.Parse(q[7]));
			Save();
			return new { p.jewel };
		case "gameContinue":	// ,stage,event or extra stage,continue number (1 for the lucky continue),0 (bingo: ,chapter,stage,number,1)
			p.jewel -= continuePrice[Math.Min(int.Parse(q[9]), continuePrice.Length) - 1];
			Save();
			return new { p.jewel };
		case "chapterMClear":	// ,chapter: its mission's reward, once (User.Start, when the chapter's mission is done)
			Protocol_ChapterList_ done = p.chapter.Find(c => c.chapterno == int.Parse(q[7]));
			if (done.mstate == (int)ChapterMissionState.eIncomplete)
				p.clover += missionRewardCount;
			done.mstate = (int)ChapterMissionState.eComplete;
			Save();
			return new { p.coin, p.jewel, p.fp, p.clover };
		case "chapterOpen":	// ,chapter,paid with: 1 jewels, 2 a friend point, 3 flowers (WindowDoor)
			int pay = int.Parse(q[8]);
			p.jewel -= pay == 1 ? doorPrice : 0;
			p.fp -= pay == 2 ? doorFp : 0;
			p.chapter.Find(c => c.chapterno == int.Parse(q[7])).state = (int)ChapterState.eOpen;
			Save();
			return new { p.fp, p.coin, p.jewel };
		}
		// The requests of the other jobs, each answered in its own file.
		object answer = Tool(command, q, p, ref ret) ?? Battle(command, q, p, ref ret) ?? Shop(command, q, p, ref ret)
			?? Friends(command, q, p, ref ret) ?? Bingo(command, q, p, ref ret) ?? Events(command, q, p, ref ret);
		if (answer != null)
			return answer;
		ret = -1;
		return new object();
	}

	// The chapters of a player who has none (a new one, or one given progress by hand): open up to the chapter of the
	// player's next stage. The client keeps the login's list and adds a chapter as it is reached, so it holds only those.
	static void Chapters(Player p)
	{
		if (p != null && p.chapter == null)
			p.chapter = Enumerable.Range(1, Math.Min(chapters, ManagerData.GetChapterByStage(p.stage)))
				.Select(c => new Protocol_ChapterList_ { chapterno = c, state = (int)ChapterState.eOpen }).ToList();
	}

	static int Now()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	// "1|3" -> {1, 3}; "" -> {}.
	static int[] Numbers(string list)
	{
		return list.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
	}

	// A start at time ts spends a clover (the refill clock starts when they were full) and the ready items it uses
	// (numbers from 1): from stock, or paid at their price.
	static void StartStage(Player p, int ts, IEnumerable<int> fromStock, IEnumerable<int> bought)
	{
		if (p.clover == 5)
			p.cloverts = ts + ManagerData.cloverReloadDelta;
		p.clover = Math.Max(0, p.clover - 1);
		foreach (int i in fromStock)
			p.f[i - 1] = Math.Max(0, p.f[i - 1] - 1);
		foreach (int i in bought)
			if (readyPriceType[i - 1] == (int)PRICE_TYPE.COIN)
				p.coin -= readyPrice[i - 1];
			else
				p.jewel -= readyPrice[i - 1];
	}

	// An in-game item (TypeGameItem) comes from stock (f7-f11 for types 1-5), else is paid in jewels.
	static void UseItem(Player p, int type)
	{
		if (type >= 1 && type <= 5 && p.f[5 + type] > 0)
			p.f[5 + type]--;
		else
			p.jewel -= itemPrice[type];
	}

	// A clear of a normal stage (ex 0) or an extra one (ex > 0): the best stars and score, the stage missions' progress, and
	// the chapter whose door the clear reached (the client sends it while that chapter is not listed), added shut.
	static void Clear(Player p, int number, int ex, int star, int score, int prog1, int prog2, int openChapter)
	{
		ex = Math.Max(ex, 0);
		Protocol_Stage_ best = p.stages.Find(s => s.stageno == number && Math.Max(s.stageex, 0) == ex);
		if (best == null)
			p.stages.Add(best = new Protocol_Stage_ { stageno = number, stageex = ex });
		// A flower the first time a stage reaches 3 stars (the rule of ManagerCaching.Commend_gameClaer).
		if (best.star < 3 && star >= 3)
			p.flow++;
		best.star = Math.Max(best.star, star);
		best.score = Math.Max(best.score, score);
		best.mprog1 = Math.Max(best.mprog1, prog1);
		best.mprog2 = Math.Max(best.mprog2, prog2);
		best.ccnt++;
		if (ex == 0 && number < 5000)	// event stages are numbered from 5001
			p.stage = Math.Max(p.stage, number);
		if (openChapter > 0 && !p.chapter.Exists(c => c.chapterno == openChapter))
			p.chapter.Add(new Protocol_ChapterList_ { chapterno = openChapter, state = (int)ChapterState.eLock });
	}

	// The login reply (Protocol_user) and its cdn (CdnLogin): the chapters, the prices and lcRt; every other CdnLogin value keeps its
	// default (battle off, every event off, text version 1).
	static object User(Player p)
	{
		JObject user = JObject.FromObject(new
		{
			p.coin, p.jewel, p.clover, p.cloverts, p.stage, p.flow, p.fp,
			star = p.stages.Sum(s => s.star),
			msgon = 1,
			ani = new object[0],
			notice = new object[0],
			p.chapter,
			cdn = new[] { new
			{
				cdnversion = 1, lcRt = luckyContinueRate, chp = doorPrice, con = continuePrice[0],
				gt1 = itemPrice[1], gt2 = itemPrice[2], gt3 = itemPrice[3], gt4 = itemPrice[4], gt5 = itemPrice[5],
				userGameItemList = new[] { new { gemPrice = itemPrice[7] } },
				readyItemData = new { info = readyPrice.Select((price, i) => new { priceType = readyPriceType[i], price }) },
			} },
		});
		for (int i = 0; i < p.f.Length; i++)
			user["f" + (i + 1)] = p.f[i];
		// What the other jobs' files add to it.
		JObject cdn = (JObject)user["cdn"][0];
		LoginTool(p, user, cdn);
		LoginBattle(p, user, cdn);
		LoginShop(p, user, cdn);
		LoginFriends(p, user, cdn);
		LoginBingo(p, user, cdn);
		LoginEvents(p, user, cdn);
		return user;
	}

	static void Save()
	{
		File.WriteAllText(saveFile, JsonConvert.SerializeObject(players));
	}
}

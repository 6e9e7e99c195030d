// Stand-in for the game's PHP game server and its CDN, not rebuilt: plain HTTP on 127.0.0.1 that answers the boot's and a stage's requests from a small player state, and serves the first chapter's stage files from data/ (copied beside the program).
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
// second run knows the player.
public static partial class GameServer
{
	partial class Player
	{
		public string name;
		public int stage, flow, coin, jewel, clover = 5, cloverts;
		public List<Protocol_Stage_> stages = new List<Protocol_Stage_>();
	}

	static HttpListener listener;
	static Dictionary<string, Player> players;
	static string saveFile;
	static readonly Dictionary<string, byte[]> cdn = new Dictionary<string, byte[]>();
	static readonly List<Protocol_StageCdn_> stageList = new List<Protocol_StageCdn_>();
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
		stageList.Clear();
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "stubs", "GameServer", "data", "stage"), "nlt*.xml").OrderBy(f => f.Length).ThenBy(f => f))
			AddStage(file);
		AddBattleStages();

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

	// A stage file as the CDN holds it (ManagerData.CoLoadStageData, ManagerGame.CoGameStart): an XMLStageSave with the
	// stage's goals for the ready window, whose <data> is the plain XMLStage encrypted with ManagerCdn's key for its file name.
	static void AddStage(string file)
	{
		string text = File.ReadAllText(file);
		string name = Path.GetFileName(file);
		XMLStage stage = (XMLStage)new XmlSerializer(typeof(XMLStage)).Deserialize(new StringReader(text));
		cdn["stage/" + Global.GetHashfromText(name) + ".xml"] = StageFile(name, stage, text);
		stageList.Add(new Protocol_StageCdn_ { stage = int.Parse(name.Substring(3, name.Length - 7)), v = stage.version });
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
		if (!last.EndsWith(".php"))
		{
			int at = Array.IndexOf(path, "cdn");
			byte[] file = null;
			string name = at < 0 ? last : string.Join("/", path, at + 1, path.Length - at - 1);
			if (at >= 0)
				cdn.TryGetValue(name, out file);
			Console.Out.WriteLine("[server] cdn/" + name + (file == null ? " not found" : " sent"));
			return file;
		}

		string command = last.Substring(0, last.Length - 4);
		NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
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
		Console.Out.WriteLine("[server] " + command + " ret " + ret);
		return Encoding.ASCII.GetBytes(Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(reply.ToString(Newtonsoft.Json.Formatting.None)), replyKey)));
	}

	// The replies, in the shapes of the Protocol classes their callers read. Any other request, or one from a player who has
	// not joined, gets ret -1, which the game shows as a network error.
	static object Reply(string command, string[] q, string displayName, out int ret)
	{
		ret = 1;
		Player p;
		players.TryGetValue(q[2], out p);
		os = q[4];
		if (p == null && command != "gettime" && command != "login" && command != "join")
			command = string.Empty;

		switch (command)
		{
		case "gettime":
			return new { ts = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
		case "login":
			if (p == null)
				ret = -10;
			return p == null ? new object() : User(p);
		case "join":
			if (p == null)
				players[q[2]] = p = new Player { name = displayName };
			Save();
			return User(p);
		case "getListUserStage":
			return new { data = p.stages };
		case "getListUserInfo":
		case "getListSend":
		case "getProductIds":	// PurchaseManager.ProductIdsRequest: nothing is on sale here
			return new { data = new object[0] };
		case "getChapterList":
			return new { chapterV = 1, chapterList = Enumerable.Range(1, new CdnLogin().cho).Select(i => new { ind = i }) };
		case "getListStage":
			return new { stageV = 1, stageList };
		case "getToy":
			return new { data = new object[0], deco = new object[0] };
		case "fortuneCookie":
			return new { p.coin, p.jewel, p.clover };

		case "gameStart":	// ,clovers were full,stage,items owned,items paid,event or extra stage
			p.clover = Math.Max(0, p.clover - 1);
			if (q[7] == "1")
				p.cloverts = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ManagerData.cloverReloadDelta;
			Save();
			return new { p.coin, p.jewel, p.clover };
		case "clover_refill":	// ,clovers added,next refill time (ManagerData.RefleshClover, sent as soon as clovers are short)
			p.clover = Math.Min(5, p.clover + int.Parse(q[7]));
			p.cloverts = int.Parse(q[8]);
			Save();
			return new { p.clover };
		case "gameClaer":	// ,stage,moves left,stars,score,cherries,chapter opened,mission 1,mission 2,event or extra stage,…
			Clear(p, int.Parse(q[7]), int.Parse(q[9]), int.Parse(q[10]));
			p.coin += int.Parse(q[11]);
			Save();
			return new { p.flow, p.coin, p.jewel, p.clover };
		case "setCache":	// ,the offline queue (ManagerCaching.CoSynchronization: ProtocolCaching with its commas as "|")
			foreach (ProtocolCaching_gameClaer c in JsonConvert.DeserializeObject<ProtocolCaching>(string.Join(",", q, 7, q.Length - 7).Replace('|', ',')).gameClear)
				Clear(p, c.stageno, c.star, c.score);
			Save();
			return new object();
		case "gameFail":
			return new { p.coin };
		case "gameContinue":
		case "useItem":	// the prices are the client's (CDN data); it sends only what the player's jewels pay for
			return new { p.jewel };
		}
		// The requests of the other jobs, each answered in its own file.
		object answer = Tool(command, q, p, ref ret) ?? Battle(command, q, p, ref ret) ?? Shop(command, q, p, ref ret)
			?? Friends(command, q, p, ref ret) ?? Bingo(command, q, p, ref ret) ?? Events(command, q, p, ref ret);
		if (answer != null)
			return answer;
		ret = -1;
		return new object();
	}

	static void Clear(Player p, int number, int star, int score)
	{
		Protocol_Stage_ best = p.stages.Find(s => s.stageno == number);
		if (best == null)
			p.stages.Add(best = new Protocol_Stage_ { stageno = number });
		// A flower the first time a stage reaches 3 stars (the rule of ManagerCaching.Commend_gameClaer).
		if (best.star < 3 && star >= 3)
			p.flow++;
		best.star = Math.Max(best.star, star);
		best.score = Math.Max(best.score, score);
		best.ccnt++;
		p.stage = Math.Max(p.stage, number);
	}

	// The login reply (Protocol_user). Every CdnLogin value keeps its default: battle off, every event off, text version 1.
	static object User(Player p)
	{
		JObject user = JObject.FromObject(new
		{
			p.coin, p.jewel, p.clover, p.cloverts, p.stage, p.flow,
			star = p.stages.Sum(s => s.star),
			msgon = 1,
			ani = new object[0],
			notice = new object[0],
			chapter = new[] { new { chapterno = 1, state = (int)ChapterState.eOpen, mstate = 0, mprog = 0 } },
			// The eight ready items' prices (cherries) that FlyClover and the ready window read.
			cdn = new[] { new { cdnversion = 1, readyItemData = new { info = Enumerable.Repeat(new { priceType = 0, price = 100 }, 8) } } },
		});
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

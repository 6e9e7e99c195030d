// Stand-in for the platform SDK (ZaldaTra: sign-in, billing, friends, messages, notices), not rebuilt: a local platform account on this machine,
// its friends and the store's prices.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZaldaTra;

namespace ZaldaTra
{
	public class ZaldaTraRequestDataModel
	{
		public string serviceId { get; set; }
		public string transactionId { get; set; }
		public string request { get; set; }
	}

	public class ZaldaTraResponseModel
	{
		public int status { get; set; }
		public short command { get; set; }
		public string serviceId;
		public string transactionId;
		public UnityJson.JSONNode RstMsg;
	}
}

// The SDK's listener object: every answer reaches the game on the next frame, as the native side's messages do.
public class ZaldaTraBehavior : MonoBehaviour
{
	public static string gGameObjectName = "ZaldaTraBehavior";

	// For tests only (nothing in the game or the start sets it): when true, a "purchase" answers paid.
	public static bool testBillingPaid = false;

	public const string LocalMid = "u00000000000000000000000000000001";
	public const string LocalName = "Player";

	// The account's friends on the platform: mid, display name, and whether they play this game (the game-server stand-in
	// holds those as its players, GameServer.Friends.cs); getMyFriends lists them all, getMyGameFriends the players.
	public static readonly string[][] Friends =
	{
		new[] { "u00000000000000000000000000000002", "Anna", "plays" },
		new[] { "u00000000000000000000000000000003", "Ben", "plays" },
		new[] { "u00000000000000000000000000000004", "Chloe", "plays" },
		new[] { "u00000000000000000000000000000005", "Dan", "" },
		new[] { "u00000000000000000000000000000006", "Erin", "" },
	};

	// The store's prices (USD) of the products the game server sells (GameServer.Shop.cs).
	static readonly Dictionary<string, string> prices = new Dictionary<string, string>
	{
		{ "gem_10", "0.99" }, { "gem_55", "4.99" }, { "gem_120", "9.99" }, { "gem_250", "19.99" }, { "gem_650", "49.99" },
		{ "spot_gem_30", "2.99" }, { "weekly_pack", "2.99" }, { "item_pack", "4.99" }, { "value_pack", "9.99" }, { "item_box", "3.99" },
	};

	public Action<string> onGameStart { get; set; }
	public Action<string> onGamePause { get; set; }
	public Action<string> onGameResume { get; set; }
	public Action<string> onGameRestart { get; set; }
	public Action<string> onGameExit { get; set; }
	public Action<string> onNoticeResult { get; set; }
	public Action<string> onInAppBillingResult { get; set; }
	public Action<string> reverseCallbackFromCore { get; set; }

	List<Action> pending = new List<Action>();

	// GAME_SERVER_PORT (default 18080): the game server and CDN on this machine.
	public static string ServerAddress()
	{
		string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		return "http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "18080" : port);
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (pending.Count == 0)
			return;
		List<Action> answers = pending;
		pending = new List<Action>();
		foreach (Action answer in answers)
			answer();
	}

	public void callNative(Action<string> callback, ZaldaTraRequestDataModel request)
	{
		string id = request.serviceId;
		Newtonsoft.Json.Linq.JObject asked = string.IsNullOrEmpty(request.request) ? new Newtonsoft.Json.Linq.JObject() : Newtonsoft.Json.Linq.JObject.Parse(request.request);
		if (id == "getProductsInfo")
			Answer(() => callback, 0, request, "{\"products\":" + Newtonsoft.Json.JsonConvert.SerializeObject(asked["productIds"].Select(p => (string)p)
				.Where(prices.ContainsKey).Select(p => new { productId = p, currency = "USD", price = prices[p], displayPrice = "$" + prices[p] })) + "}");
		else
			Answer(() => callback, 0, request, id == "init" ? "{\"countryCode\":\"US\",\"languageCode\":\"US\"}" : "{}");

		if (id == "login" || id == "leadLineLogin")
		{
			string server = ServerAddress();
			Console.WriteLine("[sign-in] platform account mid=" + LocalMid + " name=" + LocalName + " server=" + server + " cdn=" + server + "/cdn/");
			Answer(() => onGameStart, 0, request, "{\"verifyToken\":\"local-verify-token\",\"accessToken\":\"local-access-token\",\"authType\":\"true\""
				+ ",\"serverAddress\":{\"GAMESERVER_ADDRESS\":\"" + server + "\",\"CDNSERVER_ADDRESS\":\"" + server + "/cdn/\"}"
				+ ",\"appInfo\":{\"marketBrowserLink\":\"\"}"
				+ ",\"profile\":{\"mid\":\"" + LocalMid + "\",\"displayName\":\"" + LocalName + "\",\"pictureUrl\":\"\"}}");
		}
		else if (id == "showBoard" || id == "showBoardWithTermId")
			Console.WriteLine("[platform] " + id + " " + (string)asked["category"]);
		else if (id == "showNotice")
		{
			Answer(() => onNoticeResult, (int)ZaldaTraStatus.ZALDATRA_LISTENER_STAT_FINISH_SHOW_NOTIFICATIONS, request, "{}");
		}
		else if (id == "getMyFriends" || id == "getMyGameFriends")
		{
			// A page of `display` friends from the 1-based `start`.
			var all = Friends.Where(f => id == "getMyFriends" || f[2] == "plays").Select(f => new { mid = f[0], displayName = f[1], pictureUrl = string.Empty }).ToList();
			var page = all.Skip((int)asked["start"] - 1).Take((int)asked["display"]).ToList();
			string list = Newtonsoft.Json.JsonConvert.SerializeObject(page);
			Answer(() => reverseCallbackFromCore, 0, request, "{\"count\":" + page.Count + ",\"total\":" + all.Count + ",\"userList\":" + list + ",\"contacts\":" + list + "}");
		}
		else if (id == "purchase")
		{
			string productId = (string)asked["productId"];
			string product = Newtonsoft.Json.JsonConvert.ToString(productId ?? string.Empty);
			Console.WriteLine("[billing] " + productId + (testBillingPaid ? " paid" : " unpaid: cancelled"));
			if (testBillingPaid)
				Answer(() => onInAppBillingResult, 0, request, "{\"productId\":" + product + ",\"orderId\":\"local-" + request.transactionId + "\"}");
			else
				Answer(() => onInAppBillingResult, (int)ZaldaTraError.ZALDATRA_ERROR_PURCHASE_APP_STORE_CANCEL, request,
					"{\"productId\":" + product + ",\"errorCode\":" + (int)ZaldaTraError.ZALDATRA_ERROR_PURCHASE_APP_STORE_CANCEL + "}");
		}
	}

	// The listener is read when the answer is delivered: the game may set it after the call.
	void Answer(Func<Action<string>> listener, int status, ZaldaTraRequestDataModel request, string rstMsg)
	{
		string message = "{\"status\":" + status + ",\"command\":" + Command(request.serviceId)
			+ ",\"transactionId\":" + Newtonsoft.Json.JsonConvert.ToString(request.transactionId ?? string.Empty)
			+ ",\"serviceId\":" + Newtonsoft.Json.JsonConvert.ToString(request.serviceId ?? string.Empty)
			+ ",\"RstMsg\":" + rstMsg + "}";
		pending.Add(() =>
		{
			Action<string> target = listener();
			if (target != null)
				target(message);
		});
	}

	static int Command(string serviceId)
	{
		switch (serviceId)
		{
		case "init": return (int)ZaldaTraCommand.ZALDATRA_LISTENER_COMMAND_INIT;
		case "login": return (int)ZaldaTraCommand.ZALDATRA_LISTENER_COMMAND_LOGIN;
		case "leadLineLogin": return (int)ZaldaTraCommand.ZALDATRA_LISTENER_COMMAND_LEAD_LINE_LOGIN;
		case "deleteAuthInfo": return (int)ZaldaTraCommand.ZALDATRA_LISTENER_COMMAND_DEL_AUTH_INFO;
		case "purchase": return (int)ZaldaTraCommand.ZALDATRA_LISTENER_COMMAND_BILLING;
		default: return 0;
		}
	}
}

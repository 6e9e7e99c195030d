// Stand-in for the platform SDK (ZaldaTra: sign-in, billing, friends, messages, notices), not rebuilt: a local platform account on this machine.
using System;
using System.Collections.Generic;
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
		else if (id == "showNotice")
		{
			Answer(() => onNoticeResult, (int)ZaldaTraStatus.ZALDATRA_LISTENER_STAT_FINISH_SHOW_NOTIFICATIONS, request, "{}");
		}
		else if (id == "getMyFriends" || id == "getMyGameFriends")
		{
			Answer(() => reverseCallbackFromCore, 0, request, "{\"count\":0,\"total\":0,\"userList\":[],\"contacts\":[]}");
		}
		else if (id == "purchase")
		{
			string productId = string.IsNullOrEmpty(request.request) ? null : UnityJson.JSON.Parse(request.request)["productId"];
			string product = Newtonsoft.Json.JsonConvert.ToString(productId ?? string.Empty);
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

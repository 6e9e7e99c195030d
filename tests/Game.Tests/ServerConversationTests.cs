/*
 * ConversationRig starts the persistent scene objects in an emptied data folder and steps frames
 * until a condition holds. TinyServer listens on a local port, decrypts each request's q field
 * with ManagerCommand's own DecryptString, records the plaintext and answers with AES-encrypted
 * JSON built from the request's comma-separated fields. Each test queues requests through
 * AddCommend, runs frames until a callback fires or a SystemBox appears, then checks the results,
 * the message shown and that CanCommand is true again. TinyServer swaps Global.gameServerAddress
 * and puts it back on Dispose, so a test must leave its using block before it reads the outcome.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using JsonFx.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The program's persistent object as the first scene holds it (Global, ManagerCommand, ManagerCaching, ManagerCdn),
	// in a fresh data folder, and frames run until the game has done something.
	static class ConversationRig
	{
		public static void Boot()
		{
			// The folder is deleted first so that data saved by an earlier test, such as the
			// Protocol_user key checked below, cannot carry over.
			string folder = Path.Combine(Path.GetTempPath(), "game-tests-conversation");
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
			Engine.Reset();
			Scenes.Persistent();
			Engine.Frame();
		}

		public static void RunUntil(Func<bool> done)
		{
			// Stops after 3000 frames without failing; the caller's asserts then report what did
			// not happen. The 1 ms sleep gives the listener thread and pending web requests time
			// to progress.
			for (int i = 0; i < 3000 && !done(); i++)
			{
				Engine.Frame();
				Thread.Sleep(1);
			}
		}
	}

	// A tiny game server of the test's own: reads q with the game's DecryptString, keeps the plaintext, and answers the
	// JSON that reply makes of its fields, encrypted with the game's key as the game's server does.
	sealed class TinyServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		/// <summary>
		/// Field initializers run before the constructor body, so this holds the address from
		/// before the constructor overwrites it, and Dispose restores it.
		/// </summary>
		readonly string address = Global.gameServerAddress;
		public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();

		public TinyServer(int port, Func<string[], string> reply)
		{
			MethodInfo decrypt = typeof(ManagerCommand).GetMethod("DecryptString", BindingFlags.Instance | BindingFlags.NonPublic);
			// The same bytes serve as both key and IV below, with zero padding, so the game can
			// decrypt the replies.
			byte[] key = Encoding.ASCII.GetBytes("YOUR_AES_KEY_16B");	// the game's placeholder key, as the server holds it
			Global.gameServerAddress = "http://127.0.0.1:" + port + "/app/";
			listener.Prefixes.Add(Global.gameServerAddress);
			listener.Start();
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext c;
					// Once Dispose closes the listener, GetContext throws and the thread ends.
					try { c = listener.GetContext(); }
					catch (Exception) { return; }
					// The game sends '+' as '_' inside q, so '+' is put back before the base64
					// decrypt, and the zero padding is trimmed off.
					string q = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd())["q"];
					string plain = ((string)decrypt.Invoke(ManagerCommand.instanse, new object[] { q.Replace('_', '+') })).TrimEnd('\0');
					Received.Enqueue(plain);
					using (Aes aes = Aes.Create())
					{
						aes.Padding = PaddingMode.Zeros;
						aes.Key = aes.IV = key;
						// The reply function gets the plaintext fields: q[0] is the request time
						// that a reply's ats must echo, and the ranking test reads q[7] and q[8]
						// from the same split.
						byte[] json = Encoding.UTF8.GetBytes(reply(plain.Split(',')));
						byte[] body = Encoding.ASCII.GetBytes(Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(json, 0, json.Length)));
						c.Response.OutputStream.Write(body, 0, body.Length);
					}
					c.Response.Close();
				}
			}) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			listener.Close();
			Global.gameServerAddress = address;
		}
	}

	// ManagerCommand's queue: one request at a time to Global.gameServerAddress, the reply checked and handed to its callback.
	[Collection("engine")]
	public class ServerConversationTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so these start empty, and the constructor's
		/// Boot gives every test a fresh rig.
		/// </summary>
		readonly List<int> results = new List<int>();
		readonly List<string> replies = new List<string>();

		public ServerConversationTests() { ConversationRig.Boot(); }

		void Callback(int result, string json, int caching)
		{
			results.Add(result);
			replies.Add(json);
		}

		[Fact]
		public void JoinThenLogin_ReachTheGameServer_AndTheRepliesComeBackToTheCallbacks()
		{
			string address = Global.gameServerAddress;
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "18617");
			GameServer.Start();
			try
			{
				Global.gameServerAddress = "http://127.0.0.1:18617/app/";
				MonoSingleton<ManagerData>.Instance._myProfile._mid = "u1";
				ManagerCommand.instanse.AddCommend("join.php", string.Empty, Callback);
				ManagerCommand.instanse.AddCommend("login.php", string.Empty, Callback);
				ConversationRig.RunUntil(() => results.Count == 2);

				// The login (ret 1, not -10) finds the player the join made.
				Assert.Equal(new[] { 1, 1 }, results);
				// Zero padding from the decryption is trimmed before the JSON is parsed.
				Assert.Equal(5, JsonReader.Deserialize<Protocol_user>(replies[1].TrimEnd('\0')).clover);
				Assert.True(ManagerCommand.instanse.CanCommand());
				Assert.True(SaveManager.HasKey("Protocol_user"));
			}
			finally
			{
				GameServer.Stop();
				Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
				Global.gameServerAddress = address;
			}
		}

		[Fact]
		public void AReplyThatDoesNotEchoTheRequestTime_IsRefused()
		{
			// The ats is one more than the request time, so the reply must be refused and the
			// callback never runs.
			using (new TinyServer(18618, q => "{\"ret\":1,\"ats\":" + (int.Parse(q[0]) + 1) + "}"))
			{
				ManagerCommand.instanse.AddCommend("getCoin.php", ",1", Callback);
				ConversationRig.RunUntil(() => SystemBox.instance != null);
			}
			Assert.Empty(results);
			Assert.Equal(Global._instanse.GetString(EString.eMessageBox_ErrorNetwork), SystemBox.instance._message);
			Assert.True(ManagerCommand.instanse.CanCommand());
		}

		[Fact]
		public void RetMinus99_ResetsTheClockToTheServerTime_AndSendsAgain()
		{
			bool first = true;
			using (TinyServer server = new TinyServer(18619, q =>
			{
				// The first answer asks for a clock reset to nowts 1000000, and only the retry is
				// accepted, so the callback sees a single result.
				string reply = first ? "{\"ret\":-99,\"ats\":" + q[0] + ",\"nowts\":1000000}" : "{\"ret\":1,\"ats\":" + q[0] + "}";
				first = false;
				return reply;
			}))
			{
				ManagerCommand.instanse.AddCommend("getCoin.php", ",1", Callback);
				ConversationRig.RunUntil(() => results.Count == 1);
				string[] sent = server.Received.ToArray();
				Assert.Equal(2, sent.Length);
				// The retry's time field must start from the server's nowts; the range allows up
				// to 60 seconds of test frames.
				int retryTime = int.Parse(sent[1].Split(',')[0]);
				Assert.InRange(retryTime, 1000000, 1000060);
			}
			Assert.Equal(new[] { 1 }, results);
		}

		[Fact]
		public void AnErrorTheGameDoesNotHandle_ShowsItsCode_AndDropsTheQueue()
		{
			using (new TinyServer(18620, q => "{\"ret\":-14,\"ats\":" + q[0] + "}"))
			{
				ManagerCommand.instanse.AddCommend("gameStart.php", ",0,1", Callback);
				ManagerCommand.instanse.AddCommend("getCoin.php", ",1", Callback);
				ConversationRig.RunUntil(() => SystemBox.instance != null);
			}
			Assert.Empty(results);
			// The unhandled ret is shown with its code in the box, and the queued getCoin request
			// is dropped without a callback.
			Assert.Equal(Global._instanse.GetString(EString.eMessageBox_ErrorNetwork) + "\r\n[CODE : 25]", SystemBox.instance._message);
			Assert.True(ManagerCommand.instanse.CanCommand());
		}

		[Fact]
		public void AReplyThatIsNotJson_ShowsTheNetworkError_AndDropsTheQueue()
		{
			using (new TinyServer(18240, q => "<html>busy</html>"))
			{
				ManagerCommand.instanse.AddCommend("getCoin.php", ",1", Callback);
				ConversationRig.RunUntil(() => SystemBox.instance != null);
			}
			Assert.Empty(results);
			Assert.Equal(Global._instanse.GetString(EString.eMessageBox_ErrorNetwork), SystemBox.instance._message);
			Assert.True(ManagerCommand.instanse.CanCommand());
		}

		// A stage clear that fails once is sent again a second later; the retry that gets through is handed on, with no
		// retry box.
		[Fact]
		public void AGameClearThatFailsOnce_IsHandedOnWhenTheRetryGetsThrough()
		{
			string address = Global.gameServerAddress;
			// The first send fails because nothing listens on this port yet. Waiting until no WWW
			// is pending ensures the failure is recorded before the server starts and the
			// one-second retry gets through.
			Global.gameServerAddress = "http://127.0.0.1:18241/app/";	// nothing listens yet
			ManagerCommand.instanse.AddCommend("gameClaer.php", ",1", Callback);
			Engine.Frame();
			ConversationRig.RunUntil(() => Engine.PendingWWW == 0);
			Global.gameServerAddress = address;
			using (new TinyServer(18241, q => "{\"ret\":1,\"ats\":" + q[0] + "}"))
				ConversationRig.RunUntil(() => results.Count == 1 || SystemBox.instance != null);
			Assert.Equal(new[] { 1 }, results);
			Assert.Null(SystemBox.instance);
		}
	}
}

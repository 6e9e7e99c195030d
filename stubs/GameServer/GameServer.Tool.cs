// Stand-in for the game's PHP game server, not rebuilt: the stage editor's requests (tool_*), sent with an empty player
// id, and its upload page, whose files the CDN then serves under their names.
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	// What the login reply (Protocol_user and its cdn, CdnLogin) holds for these jobs.
	static void LoginTool(Player p, JObject user, JObject cdn)
	{
	}

	// The replies; null for a request of another job. The editor's playtest reads the animal, enemy and battle tables
	// (ManagerBattle.Start: at least five animals; battle stages are tower × 1000 + n).
	static object Tool(string command, string[] q, Player p, ref int ret)
	{
		switch (command)
		{
		case "tool_getListAni":
			return new { aniV = 1, data = Enumerable.Range(1, 5).Select(i => new Protocol_AnimalCdn_
			{
				ano = i, op = 1, or = i, cl = 1, sType = i, sCount = 1, sTime = 5, hp = 100, pr = 10, prP = 10,
				naE = "Animal" + i, naJ = "Animal" + i, i1 = 1, ic1 = 1
			}) };
		case "tool_getListEnemy":
			return new { aniV = 1, data = Enumerable.Range(1, 3).Select(i => new Protocol_EnemyCdn_ { inx = i, li = 100 * i, po = 10 * i, at = 50 }) };
		case "tool_getListBattle":
			return new { battleListV = 1, data = Enumerable.Range(1, 3).Select(i => new Protocol_BattleCdn_ { stage = 1000 + i, ret1 = 1, rec1 = 100 }) };
		}
		return null;
	}

	// tool_upload.php (ManagerCdn.WWW_Upload): the plain form fields name and data, kept as the CDN's file of that name.
	static byte[] ToolUpload(string name, string data)
	{
		cdn[name] = Encoding.UTF8.GetBytes(data);
		System.Console.Out.WriteLine("[server] tool_upload " + name + " stored, " + data.Length + " characters");
		return new byte[0];
	}
}

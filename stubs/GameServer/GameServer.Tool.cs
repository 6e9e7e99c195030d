// Stand-in for the game's PHP game server, not rebuilt: the stage editor's requests (tool_*), sent with an empty player
// id, and its upload page, whose files the CDN then serves under their names.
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
		case "tool_getListAni":	// the game's own tables (GameServer.Battle.cs)
		case "tool_getListEnemy":
		case "tool_getListBattle":
			return Battle(command.Substring(5), q, p, ref ret);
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

// Stand-in for the game's PHP game server, not rebuilt: friends, gifts, ranking and invites.
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	// What the login reply (Protocol_user and its cdn, CdnLogin) holds for these jobs.
	static void LoginFriends(Player p, JObject user, JObject cdn)
	{
	}

	// The replies; null for a request of another job.
	static object Friends(string command, string[] q, Player p, ref int ret)
	{
		return null;
	}
}

using System;
using System.Linq;
using System.Threading;
using UnityEngine;

// The start: plays Unity's part for the game (the scene list, the frame loop) and the player's (taps read from standard
// input, one a line: "<component type or object name>[#n] <handler> [argument, a number, true/false or a word]"), with the game server stand-in on this machine.
// "-v" prints the game's Debug.Log lines too.
static partial class Program
{
	static int Main(string[] args)
	{
		Engine.Quiet = Array.IndexOf(args, "-v") < 0;

		Scenes.Register();
		GameServer.Start();
		// A scene named on the command line starts instead of the logo (the stage editor: GameTool).
		Engine.LoadFirstScene(args.FirstOrDefault(a => a != "-v") ?? "Logo");
		RunUntilIdle();

		// A tap goes to the active object carrying that component (or of that name), as NGUI sends a button's handler to its window or manager.
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			string[] tap = line.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
			// The player's finger and keyboard (Touches.cs) and the editor's GUI (Gui.cs).
			if (tap.Length > 0 && (Touch(tap) || Gui(tap)))
			{
				RunUntilIdle();
				continue;
			}
			if (tap.Length < 2)
				continue;
			Component target = Find(tap[0]);
			Console.Out.WriteLine("[tap] " + string.Join(" ", tap) + (target ? string.Empty : ": nothing active carries " + tap[0]));
			int number;
			bool flag;
			object argument = tap.Length < 3 ? null : int.TryParse(tap[2], out number) ? (object)number : bool.TryParse(tap[2], out flag) ? flag : tap[2];
			if (target)
				target.gameObject.SendMessage(tap[1], argument, SendMessageOptions.DontRequireReceiver);
			RunUntilIdle();
		}
		GameServer.Stop();
		return 0;
	}

	// "<name>" or "<name>#<n>": the n-th active one, from 1, in the order they were made (rows and cells share names).
	static Component Find(string typeName)
	{
		int n = 1, hash = typeName.LastIndexOf('#'), nth;
		if (hash > 0 && int.TryParse(typeName.Substring(hash + 1), out nth))
		{
			n = nth;
			typeName = typeName.Substring(0, hash);
		}
		Type type = typeof(Global).Assembly.GetType(typeName);
		if (type == null || !typeof(Component).IsAssignableFrom(type))
			return Engine.Find(typeName, n)?.transform;	// an object's name
		return Engine.Find(type, n);
	}

	// Frames until the game is idle: nothing in flight and 20 s of game time without a new request (the first walk onto the map takes about 10), at most 20000 frames.
	// While a request is in flight each frame also waits a millisecond, so game time does not run far ahead of the server.
	static void RunUntilIdle()
	{
		int seen = GameServer.Requests, quiet = 0;
		for (int frame = 0; frame < 20000 && quiet < 600; frame++)
		{
			Engine.Frame();
			if (Engine.PendingWWW > 0 || GameServer.Requests != seen)
			{
				seen = GameServer.Requests;
				quiet = 0;
				Thread.Sleep(1);
			}
			else
				quiet++;
		}
		Console.Out.WriteLine("[idle] scene " + Application.loadedLevelName + ", windows [" + string.Join(", ", WindowBase._windowList.Select(w => w.GetType().Name))
			+ "], data loaded " + ManagerData._dataSuccess);
	}
}

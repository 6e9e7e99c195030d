using System;
using System.Reflection;
using UnityEngine;

// The start's part of the player's finger and keyboard: drag, type, pause and resume lines.
static partial class Program
{
	static bool Touch(string[] tap)
	{
		switch (tap[0])
		{
			case "drag": Drag(string.Join(" ", tap, 1, tap.Length - 1).Split(' ', StringSplitOptions.RemoveEmptyEntries)); return true;
			case "type": TypeText(tap.Length < 3 ? new string[0] : tap[2].Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries), tap.Length < 2 ? "" : tap[1]); return true;
			// Unity tells every script when the player leaves the app and comes back.
			case "pause":
			case "resume":
				Console.Out.WriteLine("[" + tap[0] + "]");
				Engine.SendAll("OnApplicationPause", tap[0] == "pause");
				return true;
		}
		return false;
	}

	// "drag <x> <y> <up|down|left|right>": a finger on board cell (x, y) (ManagerBlock._blockBack[y, x]), moved one cell
	// that way over a frame and lifted. The cell is where ManagerBlock lays it out for Pick (RefleshForPick: cell (0, 0)
	// at Pick._startPos, Pick._startSize apart, rows downwards), seen through the board's camera; NGUI hands the finger
	// to the board's Pick.
	static void Drag(string[] a)
	{
		int x = 0, y = 0, way = a.Length < 3 ? -1 : Array.IndexOf(new[] { "up", "down", "left", "right" }, a[2]);
		Pick board = UnityEngine.Object.FindObjectOfType<Pick>();
		bool ok = way >= 0 && int.TryParse(a[0], out x) && int.TryParse(a[1], out y) && board;
		Console.Out.WriteLine("[drag] " + string.Join(" ", a) + (ok ? string.Empty : board ? ": drag <x> <y> <up|down|left|right>" : ": no board"));
		if (!ok)
			return;
		Camera camera = ManagerBlock.instanse._groundMoveTransform.GetComponent<Camera>();
		float size = Pick._startSize;
		Vector2 at = camera.WorldToScreenPoint(Pick._startPos + new Vector3(x * size, -y * size));
		Vector2 to = camera.WorldToScreenPoint(Pick._startPos + new Vector3((x + (way == 3 ? 1 : way == 2 ? -1 : 0)) * size, -(y + (way == 0 ? -1 : way == 1 ? 1 : 0)) * size));
		UICamera.Touch(board.gameObject, at, TouchPhase.Began);
		Engine.Frame();
		UICamera.Touch(board.gameObject, to, TouchPhase.Moved);
		Engine.Frame();
		UICamera.Touch(board.gameObject, to, TouchPhase.Ended);
		// The player watches the board until the score and the moves have stood still for 5 s (a clear bursts the moves
		// left one by one before it is sent).
		for (int frame = 0, still = 0; frame < 20000 && still < 150 && board; frame++)
		{
			string seen = Global._score.Value + " " + Global._moveCount.Value;
			Engine.Frame();
			still = seen == Global._score.Value + " " + Global._moveCount.Value ? still + 1 : 0;
		}
	}

	// "type <component or object> <label field> <text>": what the player typed, written by NGUI's input into the label the
	// window reads, as it is (digits stay text).
	static void TypeText(string[] a, string name)
	{
		Component target = name.Length > 0 ? Find(name) : null;
		UILabel label = null;
		if (target && a.Length == 2)
			foreach (Component c in target.gameObject.GetComponentsInChildren<MonoBehaviour>())
			{
				FieldInfo f = null;
				for (Type t = c.GetType(); f == null && t != null; t = t.BaseType)
					f = t.GetField(a[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if ((label = f?.GetValue(c) as UILabel) != null)
					break;
			}
		Console.Out.WriteLine("[type] " + name + " " + string.Join(" ", a) + (label ? string.Empty : ": no label " + (a.Length > 0 ? a[0] : "") + " on " + name));
		if (label)
			label.text = a[1];
	}
}

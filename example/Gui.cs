using System;
using System.Linq;
using UnityEngine;

// The start's part of the stage editor's GUI (IMGUI) lines, each taken by the next frame's OnGUI pass:
// "button <text>" presses the button (or Toolbar, SelectionGrid entry) of that text; "field <n> <text>" types text into
// the n-th text field drawn (from 1); "toggle <text> on|off" sets the toggle of that text. "cell <x> <y>": the finger
// held on the editor's board cell (x, y) (ManagerBlock._blockBack[y, x]) and lifted. "board": the board's rows as
// ManagerBlock holds them.
static partial class Program
{
	static bool Gui(string[] tap)
	{
		string rest = tap.Length > 2 ? tap[1] + " " + tap[2] : tap.Length > 1 ? tap[1] : null;
		int n, x, y;
		if (tap[0] == "board")
		{
			Board();
			return true;
		}
		if (tap[0] == "cell" && tap.Length > 2 && int.TryParse(tap[1], out x) && int.TryParse(tap[2], out y))
		{
			Cell(x, y);
			return true;
		}
		if (tap[0] == "button" && rest != null)
			GUIInput.press = rest;
		else if (tap[0] == "field" && tap.Length > 2 && int.TryParse(tap[1], out n))
		{
			GUIInput.field = n;
			GUIInput.text = tap[2];
		}
		else if (tap[0] == "toggle" && tap.Length > 2 && (tap[2] == "on" || tap[2] == "off"))
		{
			GUIInput.toggle = tap[1];
			GUIInput.toggleOn = tap[2] == "on";
		}
		else
			return false;
		GUIInput.taken = null;
		Engine.Frame();
		Console.Out.WriteLine("[gui] " + (GUIInput.taken ?? string.Join(" ", tap) + ": no such control drawn"));
		GUIInput.press = GUIInput.toggle = GUIInput.text = null;
		return true;
	}

	// The finger on the cell's guide as the tool's camera shows it, held past ManagerTool's 0.1 s, then lifted.
	static void Cell(int x, int y)
	{
		GameObject guide = ManagerTool.instanse ? ManagerTool.instanse._listGuide.FirstOrDefault(g => g && g.GetComponent<BlockGuide>()._index == y * Global.blockMaxWCount + x) : null;
		Console.Out.WriteLine("[cell] " + x + " " + y + (guide ? string.Empty : ": no guide"));
		if (!guide)
			return;
		Vector2 at = ManagerTool.instanse._currentCamera.WorldToScreenPoint(guide.transform.position);
		UICamera.Touch(guide, at, TouchPhase.Began);
		Engine.Run(6);
		UICamera.Touch(guide, at, TouchPhase.Ended);
	}

	// One line a row with ground: a normal block's colour (1-6), + another block, - no block, . no ground.
	static void Board()
	{
		for (int y = 0; y < ManagerBlock._maxHeight; y++)
		{
			string row = string.Empty;
			for (int x = 0; x < ManagerBlock._maxWidth; x++)
			{
				BlockBackData back = ManagerBlock.GetBlockBack(x, y);
				Block block = back == null ? null : back._objBlock;
				row += back == null || !back._ground ? "." : !block ? "-" : block.Type <= BlockType.blockWildpig ? ((int)block.Type).ToString() : "+";
			}
			if (row.Trim('.').Length > 0)
				Console.Out.WriteLine("[board] " + y.ToString("D2") + " " + row);
		}
	}
}

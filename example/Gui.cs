using System;
using UnityEngine;

// The start's part of the stage editor's GUI (IMGUI) lines, each taken by the next frame's OnGUI pass:
// "button <text>" presses the button (or Toolbar, SelectionGrid entry) of that text; "field <n> <text>" types text into
// the n-th text field drawn (from 1); "toggle <text> on|off" sets the toggle of that text.
static partial class Program
{
	static bool Gui(string[] tap)
	{
		if (tap.Length < 2)
			return false;
		string rest = tap.Length > 2 ? tap[1] + " " + tap[2] : tap[1];
		int n;
		if (tap[0] == "button")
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
}

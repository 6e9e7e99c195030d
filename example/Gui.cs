// The start's part of the stage editor's GUI (IMGUI) lines.
static partial class Program
{
	static bool Gui(string[] tap)
	{
		return false;
	}
}

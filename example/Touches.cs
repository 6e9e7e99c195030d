// The start's part of the player's finger and keyboard: drag, type, pause and resume lines.
static partial class Program
{
	static bool Touch(string[] tap)
	{
		return false;
	}
}

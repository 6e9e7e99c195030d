/// <summary>
/// A toy (decoration) the player owns: its index, its level and two values from the server.
/// </summary>
public class ToyInfo
{
	public int ind;
	public int level;
	public int va1;
	public int va2;
}

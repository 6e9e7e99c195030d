/// <summary>
/// One row of the toy table: a toy index (a class rank for the class toys, 1000 and up for bonus
/// decorations), its level and the name shown as the player's title.
/// </summary>
public class ToyRef
{
	public int idx;
	public int lev;
	public string decoName;
}

/// <summary>
/// An integer pair: a block index on the board (x, y), or a toy index and level.
/// </summary>
public class Pos
{
	public int x;
	public int y;

	public Pos()
	{
	}

	public Pos(int in_x, int in_y)
	{
		x = in_x;
		y = in_y;
	}
}

using UnityEngine;

/// <summary>
/// The board's scarp (cliff) layer: a tile sprite on every cell the stage marks as scarp and
/// that has no ground.
/// </summary>
public class ManagerScarp : ManagerTileLayer
{
	/***************************************************/
	public static ManagerScarp instance = null;
	/***************************************************/

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The caller has already chosen the cell (no ground, scarp in the stage); it marks
	/// back._scarp after this call.
	/// </summary>
	public void SetTile(int x, int y, BlockBackData back)
	{
		AddTile(x, y);
	}
}

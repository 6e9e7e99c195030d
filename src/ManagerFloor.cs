using UnityEngine;

/// <summary>
/// The board's floor layer: a tile sprite under every ground cell, built outside the editor (the
/// editor shows _objBack instead).
/// </summary>
public class ManagerFloor : ManagerTileLayer
{
	/***************************************************/
	public static ManagerFloor instance = null;
	/***************************************************/

	void Awake()
	{
		instance = this;
	}

	public void SetTile(int x, int y, BlockBackData back)
	{
		if (!back._ground)
			return;

		AddTile(x, y);
	}
}

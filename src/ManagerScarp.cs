using UnityEngine;

/// <summary>
/// The board's scarp (cliff) layer: a tile sprite on every cell the stage marks as scarp and
/// that has no ground, built by ManagerBlock.Reflesh. The grid is [y, x], as _blockBack.
/// </summary>
public class ManagerScarp : MonoBehaviour
{
	/***************************************************/
	public static ManagerScarp instance = null;
	/***************************************************/

	public GameObject _objTile = null;

	UISprite[,] _tiles;
	float _ofsY = 0f;

	void Awake()
	{
		instance = this;
	}

	public void ClearMap()
	{
		if (_tiles == null)
			return;

		foreach (UISprite tile in _tiles)
		{
			if (tile != null)
				Destroy(tile.gameObject);
		}
		_tiles = null;
	}

	/// <summary>
	/// Sized by the board as it is now, since extended stages widen it.
	/// </summary>
	public void CreateMap()
	{
		_tiles = new UISprite[Global.blockMaxHCount, Global.blockMaxWCount];
	}

	/// <summary>
	/// Called before each tile; ofsY is -35 for a ground-centred stage, else 0.
	/// </summary>
	public void CreateFloor(float ofsY)
	{
		_ofsY = ofsY;
	}

	/// <summary>
	/// The caller has already chosen the cell (no ground, scarp in the stage); it marks
	/// back._scarp after this call.
	/// </summary>
	public void SetTile(int x, int y, BlockBackData back)
	{
		UISprite tile = NGUITools.AddChild(gameObject, _objTile).GetComponent<UISprite>();
		tile.transform.localPosition = ManagerBlock.GetPosByIndex(x, y) + new Vector3(0f, _ofsY, 0f);
		_tiles[y, x] = tile;
	}
}

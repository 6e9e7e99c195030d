using UnityEngine;

/// <summary>
/// A layer of tile sprites under the board (ManagerFloor, ManagerScarp), built by
/// ManagerBlock.Reflesh. The grid is [y, x], as _blockBack.
/// </summary>
public abstract class ManagerTileLayer : MonoBehaviour
{
	public GameObject _objTile = null;

	UISprite[,] _tiles;
	float _ofsY = 0f;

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

	protected void AddTile(int x, int y)
	{
		UISprite tile = NGUITools.AddChild(gameObject, _objTile).GetComponent<UISprite>();
		tile.transform.localPosition = ManagerBlock.GetPosByIndex(x, y) + new Vector3(0f, _ofsY, 0f);
		_tiles[y, x] = tile;
	}
}

using UnityEngine;

/// <summary>
/// The board's floor layer: a tile sprite under every ground cell, built by ManagerBlock.Reflesh
/// outside the editor (the editor shows _objBack instead). The grid is [y, x], as _blockBack.
/// </summary>
public class ManagerFloor : MonoBehaviour
{
	/***************************************************/
	public static ManagerFloor instance = null;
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

	public void SetTile(int x, int y, BlockBackData back)
	{
		if (!back._ground)
			return;

		UISprite tile = NGUITools.AddChild(gameObject, _objTile).GetComponent<UISprite>();
		tile.transform.localPosition = ManagerBlock.GetPosByIndex(x, y) + new Vector3(0f, _ofsY, 0f);
		_tiles[y, x] = tile;
	}
}

/*
 * Shows a locked exit on grid cell (_indexX, _indexY), using a guide image in race mode and
 * leaving ManagerBlock's list when destroyed if auto-removal is on.
 */
using UnityEngine;

public class LockExit: MonoBehaviour
{
	[System.NonSerialized]
	public new Transform _transform;	
	public UISprite _sprite;

	[System.NonSerialized]
	public int 	_indexY;
	[System.NonSerialized]
	public int 	_indexX;

	void Awake()
	{
		_transform = transform;
	}

	void Start()
	{
		// レースモードなら、扉画像を変更
		if(ManagerBlock.instanse._data.raceMode)
		{
			_sprite.spriteName = "exitBlockGuide";
			_sprite.MakePixelPerfect();
		}
		// Depth grows with the row: row 2 draws at depth 10.
		_sprite.depth = _indexY + 8;
	}

	public void OnDestroy()
	{
		if (ManagerBlock._itemAutoRemoveList == true)
		{
			ManagerBlock.instanse._listLockExit.Remove(this);
		}
	}

	public void RemoveObject()
	{
		BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
		// Clears the cell's link before destroying, so the grid keeps no dead reference.
		back._lockExit = null;
		Destroy(gameObject);		
	}
}

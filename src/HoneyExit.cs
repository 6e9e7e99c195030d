/*
 * Marks a honey exit on a board cell. It swaps to the HoneyBox sprite in race mode and layers the
 * sprite by row. RemoveObject clears the cell's reference before destroying itself, and OnDestroy
 * drops it from the manager's list when auto-removal is on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HoneyExit : MonoBehaviour
{
	[NonSerialized]
	public Transform _transform;

	public UISprite _sprite;

	[NonSerialized]
	public int _indexY;

	[NonSerialized]
	public int _indexX;

	private void Awake()
	{
		this._transform = base.transform;
	}

	private void Start()
	{
		if (ManagerBlock.instanse._data.raceMode)
		{
			this._sprite.spriteName = "HoneyBox";
			this._sprite.MakePixelPerfect();
		}
		this._sprite.depth = this._indexY + 8;
	}

	public void OnDestroy()
	{
		if (ManagerBlock._itemAutoRemoveList)
		{
			ManagerBlock.instanse._listHoenyExit.Remove(this);
		}
	}

	public void RemoveObject()
	{
		BlockBackData blockBack = ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0);
		blockBack._honeyExit = null;
		UnityEngine.Object.Destroy(base.gameObject);
	}
}

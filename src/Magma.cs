/*
 * Holds a magma tile on one grid cell whose count rises from 1 toward _max_count, 3. Reaching the
 * maximum removes any block on the cell, locks it against movement and shows the full image. Below
 * the maximum it can still be cleared; RemoveObject unlinks it and unlocks the cell.
 */
using UnityEngine;

public class Magma: MonoBehaviour
{
	[System.NonSerialized]
	public new Transform _transform;	
	public UISprite _sprite;

	[System.NonSerialized]
	public int 	_indexY;
	[System.NonSerialized]
	public int 	_indexX;
	
	[System.NonSerialized]
	private int 	_count = 1;
	[System.NonSerialized]
	public int 	_max_count = 3;

	public int count
	{
		get
		{
			return _count;
		}
		set
		{
			_count = value;
			// Any assignment shows the full image, whatever the new value.
			Reflesh();
		}
	}

	void Awake()
	{
		_transform = transform;
	}

	void Start()
	{
		_sprite.depth = 1;
	}

	public void OnDestroy()
	{
		if (ManagerBlock._itemAutoRemoveList == true)
		{
			ManagerBlock.instanse._listMagma.Remove(this);
		}
	}
	
	public int OnPang(int i = 1)
	{
		// Only magma below the maximum is destroyed; at 3 or more it stays, yet the score is still
		// returned.
		if(_count < _max_count)
		{
			BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
			back._magma = null;
			Destroy(gameObject);
		}

		return ManagerBlock.instanse._scoreMagma;
	}

	public void OnInc(int i = 1)
	{
		_count++;
		// From the start value 1, the second call reaches 3, so any block here is removed and its
		// _move flag cleared to keep blocks off.
		if (_count >= _max_count)
		{
			BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
			if (back._objBlock != null)
			{
				back._move = false;
				ManagerBlock.instanse.RemoveBlock(_indexX, _indexY);
			}

			_sprite.spriteName = "Magma01";
			_sprite.MakePixelPerfect();
		}
	}

	public void MaxCount()
	{
		BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
		// ブロックを上には置かせない
		if (back._objBlock != null)
		{
			back._move = false;
			ManagerBlock.instanse.RemoveBlock(_indexX, _indexY);
		}

		_sprite.spriteName = "Magma01";
		_sprite.MakePixelPerfect();
	}

	public void Reflesh()
	{
		_sprite.spriteName = "Magma01";
		_sprite.MakePixelPerfect();
	}

	public void RemoveObject()
	{
		BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
		back._magma = null;
		// Restores movement that OnInc or MaxCount turned off.
		back._move = true;
		Destroy(gameObject);
	}
}

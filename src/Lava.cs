/*
 * Handles a lava tile on the board. Start refreshes the cell through ManagerBlock.SetLava. A tile
 * with inc set then slides in from the left and widens to 78. Once it lands, it can end the game,
 * turns a vine flower back into a vine and clears the cell. The static _incIndex picks the one
 * column whose tiles keep bobbing until the index moves on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lava : MonoBehaviour
{
	[NonSerialized]
	public static int _incIndex = 0;

	[NonSerialized]
	public Transform _transform;

	public EnvironmentSprite _sprite;

	public int _type;

	public int _subType;

	public int _indexX;

	public int _indexY;

	public bool inc;

	private float offset02;

	/// <summary>
	/// offset is how far left the sprite starts when it slides in. offset02 is never assigned in
	/// this class, so the width grows from 0.
	/// </summary>
	private float offset = 48f;

	public int type
	{
		get
		{
			return this._type;
		}
		set
		{
			this._type = value;
		}
	}

	public int subType
	{
		get
		{
			return this._subType;
		}
		set
		{
			this._subType = value;
		}
	}

	private void Awake()
	{
		this._transform = base.transform;
		this._type = 0;
		this._subType = 0;
		this._sprite.depth = 51;
		this._sprite.spriteName = "lava_0-0";
	}

	private IEnumerator Start()
	{
		this.Reflesh();
		Vector3 endPos = this._sprite.cachedTransform.localPosition + Vector3.left * 0.5f;
		Vector3 startPos = this._sprite.cachedTransform.localPosition;
		startPos = this._sprite.cachedTransform.localPosition + Vector3.left * this.offset;
		if (this.inc)
		{
			float timer = 0f;
			for (;;)
			{
				timer += Global._deltaTime;
				// The slide is eased with Mathf.Sin and ends once the accumulated
				// Global._deltaTime reaches 1. The tile then snaps to its grid position at 78 by
				// 78.
				float ratio = Mathf.Sin(timer * Global.PI90);
				if (timer >= 1f)
				{
					base.transform.localPosition = ManagerBlock.GetPosByIndex(this._indexX, this._indexY);
					this._sprite.width = 78;
					this._sprite.height = 78;
					this._sprite.MakePixelPerfect();
					break;
				}
				this._sprite.cachedTransform.localPosition = Vector3.Lerp(startPos, endPos, ratio);
				this._sprite.width = (int)Mathf.Lerp(this.offset02, 78f, ratio);
			    yield return null;
			}
			// Lava on a crack, a key, a key plant pot, a honey block or a honey or key plant ends
			// the game. These checks don't return, so the cell is still cleared below.
			if (ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0)._crack != null)
			{
				ManagerGame.instanse.GameOver();
			}
			if (ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0)._objBlock != null && (ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0)._objBlock.Type == BlockType.blockKey || ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0)._objBlock.Type == BlockType.keyPlantPot || ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0)._objBlock.Type == BlockType.blockHoney))
			{
				ManagerGame.instanse.GameOver();
			}
			if (ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0)._honeyPlant != null || ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0)._keyPlant != null)
			{
				ManagerGame.instanse.GameOver();
			}
			Block block = ManagerBlock.GetBlock(this._indexX, this._indexY, 0, 0);
			// A vine flower reverts to a plain vine with no item, and its vine state is rechecked.
			if (block != null && block.Type == BlockType.blockVineFlower)
			{
				block.Item = BlockItem.eNormal;
				block.Type = BlockType.blockVine;
				ManagerBlock.instanse.CheckVineState(block, block.vineType);
			}
			// Everything on the cell is removed, and the cell can no longer move.
			ManagerBlock.instanse.RemoveAllObject(this._indexX, this._indexY);
			ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0)._move = false;
			Global.AudioPlay(Global._instanse._audioLavaDisaster, AudioPriority.eOther);
		}
		if (Lava._incIndex == this._indexX)
		{
			float timer = 0f;
			for (;;)
			{
				if (Lava._incIndex == this._indexX)
				{
					timer += Global._deltaTime * 4f;
					// The ratio swings between 0.92 and 1.0; at 0.92 the width is (int)71.76,
					// which is 71.
					float ratio = 0.96f + Mathf.Cos(timer) * 0.04f;
					this._sprite.cachedTransform.localPosition = Vector3.Lerp(startPos, endPos, ratio);
					this._sprite.width = (int)Mathf.Lerp(this.offset02, 78f, ratio);
				}
				else
				{
					// When _incIndex moves to another column, the tile snaps back to its grid
					// position and full size.
					base.transform.localPosition = ManagerBlock.GetPosByIndex(this._indexX, this._indexY);
					this._sprite.width = 78;
					this._sprite.height = 78;
					this._sprite.MakePixelPerfect();
					break;
				}
				yield return null;
			}
		}
		yield return null;
	}

	public void OnDestroy()
	{
		if (ManagerBlock._itemAutoRemoveList)
		{
			ManagerBlock.instanse._listLava.Remove(this);
		}
	}

	public void OnPang()
	{
	}

	public void RemoveObject()
	{
		BlockBackData blockBack = ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0);
		// Removes itself from the list directly, because OnDestroy does so only when
		// _itemAutoRemoveList is set.
		ManagerBlock.instanse._listLava.Remove(this);
		blockBack._lava = null;
		blockBack._move = false;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void Reflesh()
	{
		ManagerBlock.instanse.SetLava(this._indexX, this._indexY);
		this._sprite.MakePixelPerfect();
		this._sprite.depth = 51;
	}
}

/*
 * Handles a honey plant on the board. Each hit lowers _count, plays a shrink-and-grow stage change
 * and turns nearby plain blocks into bees through FlyBlockChange objects. A hit that leaves the
 * count at exactly 3 removes the plant at once. A hit that takes it to zero or below fades it out
 * and puts a honey block carrying _bonusCount on the cell. The cell's BlockBackData holds the
 * plant reference; each removal path clears it and re-enables movement on ground cells.
 * _uniqueIndex is copied to every block the plant converts or creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoneyPlant : MonoBehaviour
{
	[NonSerialized]
	public Transform _transform;

	public UISprite _sprite;

	public UISprite _spritePlantPlace;

	public GameObject _objCount;

	public UILabel _labelCount;

	/// <summary>
	/// At 4, Start and Reflesh keep the prefab's own sprite; other values select HoneyPlant plus
	/// the count, or HoneyPlantRed plus the count when IsWaspComp is set.
	/// </summary>
	[NonSerialized]
	public int _count;

	[NonSerialized]
	public int _indexX;

	[NonSerialized]
	public int _indexY;

	[NonSerialized]
	public int _bonusCount;

	[NonSerialized]
	public int _uniqueIndex = -1;

	[NonSerialized]
	public bool IsWaspComp;

	private BlockBackData back;

	private void Awake()
	{
		this._transform = base.transform;
	}

	private void Start()
	{
		if (this._count != 4)
		{
			if (this.IsWaspComp)
			{
				this._sprite.spriteName = "HoneyPlantRed" + this._count;
			}
			else
			{
				this._sprite.spriteName = "HoneyPlant" + this._count;
			}
			this._sprite.depth = this._indexY + 5;
			this._sprite.MakePixelPerfect();
		}
		// Random.Range with int bounds excludes the upper bound, so the ground sprite is
		// plantPlace1, plantPlace2 or plantPlace3.
		int num = UnityEngine.Random.Range(1, 4);
		this._spritePlantPlace.spriteName = "plantPlace" + num;
		this._spritePlantPlace.transform.localPosition = Vector3.up * 30f;
		this._spritePlantPlace.depth = 2;
		this._spritePlantPlace.MakePixelPerfect();
		BlockBackData blockBack = ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0);
		// A cell without ground gets no plant-place sprite.
		if (!blockBack._ground && this._spritePlantPlace != null)
		{
			UnityEngine.Object.Destroy(this._spritePlantPlace.gameObject);
		}
		this.Reflesh();
	}

	private void OnDestroy()
	{
		if (ManagerBlock._itemAutoRemoveList)
		{
			ManagerBlock.instanse._listHoneyPlants.Remove(this);
		}
	}

	public int OnPang()
	{
		// The count is lowered first, so every check below sees the new value: a plant at 2
		// becomes 1 and takes the CoPang path.
		this._count--;
		UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPlant, this._transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
		// Only a hit that leaves 3 or more uses the eCreateItem priority; both other branches play
		// the same clip as a side effect.
		if (this._count >= 3)
		{
			Global.AudioPlay(Global._instanse._audioHoneyPang, AudioPriority.eCreateItem);
		}
		else if (this._count < 0)
		{
			Global.AudioPlay(Global._instanse._audioHoneyPang, AudioPriority.eSideEffect);
		}
		else
		{
			Global.AudioPlay(Global._instanse._audioHoneyPang, AudioPriority.eSideEffect);
		}
		BlockBackData blockBack = ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0);
		if (blockBack._slime != null)
		{
			blockBack._slime.OnPang();
		}
		// Reaching exactly 3 removes the plant without the honey block that the zero path creates.
		if (this._count == 3)
		{
			blockBack._honeyPlant = null;
			if (blockBack._ground)
			{
				blockBack._move = true;
			}
			if (blockBack._crack != null)
			{
				blockBack._crack._sprite.gameObject.SetActive(true);
				blockBack._crack.StartAnimation();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else if (this._count <= 0)
		{
			base.StartCoroutine(this.CoPangFinal());
		}
		else
		{
			base.StartCoroutine(this.CoPang());
		}
		// StartCoroutine runs makeBee up to its first yield at once, so all twelve neighbour
		// checks finish inside this call. That still holds on the path that called Destroy above,
		// because Unity delays destruction to the end of the frame.
		base.StartCoroutine(this.makeBee());
		return ManagerBlock.instanse._scorePlant01;
	}

	private IEnumerator makeBee()
	{
		// Checks the eight surrounding cells, then the four cells two steps away along each axis.
		this.checkBlock(1, 0);
		this.checkBlock(-1, 0);
		this.checkBlock(0, 1);
		this.checkBlock(0, -1);
		this.checkBlock(1, 1);
		this.checkBlock(1, -1);
		this.checkBlock(-1, 1);
		this.checkBlock(-1, -1);
		this.checkBlock(2, 0);
		this.checkBlock(-2, 0);
		this.checkBlock(0, 2);
		this.checkBlock(0, -2);
		yield return null;
		yield break;
	}

	private void checkBlock(int _x, int _y)
	{
		BlockBackData blockBack = ManagerBlock.GetBlockBack(this._indexX, this._indexY, _x, _y);
		if (blockBack == null)
		{
			return;
		}
		Block objBlock = blockBack._objBlock;
		if (objBlock == null || objBlock.State == BlockState.PANG)
		{
			return;
		}
		// Only plain, normal blocks qualify: no item, no special type, no net plant on the cell,
		// not popping and not already a bee.
		if ((int)objBlock.Item == 0 && ManagerBlock.instanse.CheckNormalBlock(objBlock.Type) && !ManagerBlock.instanse.CheckSpecialBlockType(objBlock.Type, objBlock.Item, BlockCheckType.All) && blockBack._netPlants == null && objBlock.State != BlockState.PANG && objBlock.Type != BlockType.blockBee)
		{
			objBlock._changeBee = true;
			FlyBlockChange component = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objFlyBee).GetComponent<FlyBlockChange>();
			component._startEnd = objBlock._transform.localPosition;
			// The flight starts 30 units above the plant, the same height used for the plant-place
			// sprite.
			component._startStart = this._transform.localPosition + Vector3.up * 30f;
			component._targetBlock = objBlock;
			component._sprite.spriteName = "blockBee1";
			component._blockType = BlockType.blockBee;
			objBlock._pangUniqueIndex = this._uniqueIndex;
		}
	}

	private IEnumerator CoPangFinal()
	{
		if (this._spritePlantPlace != null)
		{
			UnityEngine.Object.Destroy(this._spritePlantPlace.gameObject);
		}
		// A crack under the plant is revealed as soon as the final fade starts.
		BlockBackData back = ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0);
		if (back._crack != null)
		{
			back._crack._sprite.gameObject.SetActive(true);
			back._crack.StartAnimation();
		}
		float timer = 0f;
		// Each frame scales along the scale-out curve and lowers alpha by the same timer. At five
		// times Global._deltaTime, the fade ends once the accumulated delta passes 0.2.
		while (timer < 1f)
		{
			this._transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
			timer += Global._deltaTime * 5f;
			this._sprite.color = new Color(1f, 1f, 1f, 1f - timer);
			yield return null;
		}
		// The cell reference is cleared only after the fade, and then the honey block is built on
		// the same cell.
		back._honeyPlant = null;
		Block block = ManagerBlock.instanse.MakeBlockHoney(this._indexX, this._indexY, this._bonusCount);
		block._squash = true;
		Global._honeyPlantCount--;
		// On a cell without ground the honey block is pinned. It cannot move or be dragged, and it
		// is drawn at depth 60 with its label at 61 above it.
		if (!back._ground)
		{
			block._move = false;
			block._drag = false;
			block._spriteBody.depth = 60;
		}
		if (back._ground)
		{
			back._move = true;
		}
		block._pangUniqueIndex = this._uniqueIndex;
		if (block._labelCount != null)
		{
			block._labelCount.depth = 61;
		}
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	private IEnumerator CoPang()
	{
		UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPlant, this._transform.position, Quaternion.identity);
		float timer = 0f;
		// Reflesh swaps the sprite between the shrink and the grow, so the stage change happens at
		// the smallest scale.
		while (timer < 1f)
		{
			this._transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
			timer += Global._deltaTime * 5f;
			yield return null;
		}
		this.Reflesh();
		timer = 0f;
		while (timer < 1f)
		{
			this._transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleIn.Evaluate(timer);
			timer += Global._deltaTime * 5f;
			yield return null;
		}
		yield break;
	}

	public void Reflesh()
	{
		// Counts 2 and 1 share the same offset; 4 and any other value keep the current sprite
		// position.
		if (this._count == 3)
		{
			this._sprite.cachedTransform.localPosition = Vector3.up * 52f;
		}
		else if (this._count == 2)
		{
			this._sprite.cachedTransform.localPosition = Vector3.up * 42f;
		}
		else if (this._count == 1)
		{
			this._sprite.cachedTransform.localPosition = Vector3.up * 42f;
		}
		if (this._count != 4)
		{
			if (this.IsWaspComp)
			{
				this._sprite.spriteName = "HoneyPlantRed" + this._count;
			}
			else
			{
				this._sprite.spriteName = "HoneyPlant" + this._count;
			}
			this._sprite.depth = this._indexY + 5;
			this._sprite.MakePixelPerfect();
		}
	}

	private IEnumerator CoWarring()
	{
		// Brightness pulses between 0.6 and 1.0. The loop never ends on its own and stops only
		// with the object or its coroutines.
		for (;;)
		{
			this._sprite.color = Color.white * (0.8f + Mathf.Sin(Time.time * 50f) * 0.2f);
			yield return null;
		}
	}

	public void OnLavaWarring()
	{
		// Each call starts another pulse loop alongside any that are already running.
		base.StartCoroutine(this.CoWarring());
	}

	public void RemoveObject()
	{
		// Unlike OnPang, this removal leaves no honey block, bees or crack animation behind.
		BlockBackData blockBack = ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0);
		blockBack._honeyPlant = null;
		if (blockBack._ground)
		{
			blockBack._move = true;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
}

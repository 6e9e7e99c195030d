/*
 * Creates the objects that fill board cells (rocks, plants, treasure plants, preset blocks),
 * chooses random block types and items, and looks up cells with bounds checks. Every creator
 * writes into the static `_blockBack` grid, indexed `[y, x]`, and most also set the cell's `_move`
 * to false, which `CanMovePos` later reads. `CreateItem` marks one block with `_createItem`, and
 * `CreateItemEffect` must run after it to show the effect on the marked blocks. `SetAllCandyType`
 * needs the blocks already placed in `_blockBack` and `_data` loaded. In play mode it assigns
 * types, then rerolls random cells until no starting line of three is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ManagerBlock : MonoBehaviour
{
	/// <summary>
	/// Creates a rock at cell (x, y), registers it in `_listRock` and on the cell, and locks the
	/// cell by setting `_move` to false. `CanMovePos` then rejects this cell.
	/// </summary>
	Rock makeRock(int x, int y, int rockCount, StoneSubType rockType)
	{
		Rock rockObj = NGUITools.AddChild(_anchorBlock, _objRock.gameObject).GetComponent<Rock>();
		rockObj._transform.localPosition = GetPosByIndex(x, y);

		rockObj._indexX = x;
		rockObj._indexY = y;
		rockObj._count = rockCount;

		_listRock.Add(rockObj);

		// The grid is indexed row first, so `y` comes before `x` here even though the parameters
		// are ordered (x, y).
		_blockBack[y, x]._rock = rockObj;
		_blockBack[y, x]._move = false;

		// `RockType` is set before `Reflesh`, so the refresh sees the final type.
		rockObj.RockType = rockType;
		rockObj.Reflesh();

		return rockObj;
	}

	/// <summary>
	/// Places a preset block from level data. Unlike the other creators in this file, its
	/// parameters are ordered (y, x). It copies the pang, limit and bonus counts from the item and
	/// starts the block in `WAIT` with move and drag off.
	/// </summary>
	public Block makeSpecialBlock(int y, int x, XMLBlockItem item)
	{
		Block tempBlock = NGUITools.AddChild(_anchorBlock, _objBlock.gameObject).GetComponent<Block>();
		tempBlock._indexY = y;
		tempBlock._indexX = x;
		tempBlock._transform.localPosition = GetPosByIndex(x, y);
		// The target position equals the spawn position, so the block starts with no pending
		// travel.
		tempBlock._targetPos = tempBlock._transform.localPosition;

		_blockBack[y, x]._objBlock = tempBlock;
		tempBlock._pangCount = item.blockCount;
		tempBlock._limitPangCount = item.maxBlockCount;
		tempBlock._bonusCount = item.bonusCount;
		tempBlock.eventBlockType = item.eventPlantType;

		tempBlock._move = false;
		tempBlock._drag = false;

		tempBlock.State = BlockState.WAIT;

		tempBlock._newCreate = false;

		return tempBlock;
	}

	/// <summary>
	/// Creates a plant at (x, y) and locks its cell. An `EventType` of 0 gives `plantNormal` and
	/// any other value gives `plantMax`; for example, 3 gives `plantMax`.
	/// </summary>
	private void makePlant(int x, int y, int _count, int EventType, int bonus, int _EventIndex = 0)
	{
		Plant plantObj = NGUITools.AddChild(_anchorBlock, _objPlant.gameObject).GetComponent<Plant>();
		plantObj._transform.localPosition = GetPosByIndex(x, y);

		plantObj._indexX = x;
		plantObj._indexY = y;
		plantObj._count = _count;
		plantObj._EventType = EventType;
		plantObj._bonusCount = bonus;
		plantObj._EventIndex = _EventIndex;

		plantObj.type = (EventType == 0) ? PlantsType.plantNormal : PlantsType.plantMax;
		_listPlant.Add(plantObj);

		_blockBack[y, x]._plant = plantObj;
		_blockBack[y, x]._move = false;

		plantObj.Reflesh();
	}

	/// <summary>
	/// A variant of `makePlant`: `treasureType` true gives `plantTreasure`, false gives
	/// `plantNormal`, and the index goes to `treasurePosIndex` instead of the event fields.
	/// </summary>
	private void makeTreasurePlant(int x, int y, int _count, bool treasureType, int bonus, int _treasureIndex = 0)
	{
		Plant treasureObj = NGUITools.AddChild(_anchorBlock, _objPlant.gameObject).GetComponent<Plant>();
		treasureObj._transform.localPosition = GetPosByIndex(x, y);

		treasureObj._indexX = x;
		treasureObj._indexY = y;
		treasureObj._count = _count;
		treasureObj._bonusCount = bonus;
		treasureObj.treasurePosIndex = _treasureIndex;
		treasureObj.type = (treasureType == false) ? PlantsType.plantNormal : PlantsType.plantTreasure;
		_listPlant.Add(treasureObj);

		_blockBack[y, x]._plant = treasureObj;
		_blockBack[y, x]._move = false;

		treasureObj.Reflesh();
	}

	/// <summary>
	/// Unity's integer `Random.Range` excludes its maximum, so this returns one of the item values
	/// 1 to 4.
	/// </summary>
	BlockItem GetRandItemType()
	{
		return (BlockItem)Random.Range(1, 5);
	}

	/// <summary>
	/// Returns true if at least one block has a normal type, has no item yet and has no net over
	/// its cell. The loop does not stop early, so the result is simply whether any block matches.
	/// </summary>
	public bool CheckCanCreateItem()
	{
		bool val = false;

		foreach (Block obj in _allBlock)
		{
			if (CheckNormalBlock(obj.Type) && obj.Item == BlockItem.eNormal && GetBlockBack(obj._indexX, obj._indexY)._netPlants == null)
			{
				val = true;
			}
		}

		return val;
	}

	/// <summary>
	/// Returns true when `in_type` is a collection goal still in use, meaning a `collectType` entry
	/// whose matching `collectCount` is above zero. For example, collectCount {0, 5} and
	/// collectType {2, 3} check only index 1, so type 3 returns true and type 2 returns false.
	/// `collectType` must be at least as long as `collectCount`.
	/// </summary>
	bool IsTargetBlock(BlockType in_type)
	{
		if (_data != null)
		{
			if (_data.collectType != null && _data.collectType.Length > 0)
			{
				List<int> targetList = new List<int>();
				for (int i = 0; i < _data.collectCount.Length; i++)
				{
					if (_data.collectCount[i] > 0)
						targetList.Add(i);
				}

				if (targetList.Count > 0)
				{
					foreach (int i in targetList)
					{
						if (_data.collectType[i] == (int)in_type)
							return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Gives `in_item` to one random eligible block, trying at most 100 times. Candidates with a
	/// net, a non-normal type, an existing item, or (for rainbow) a type that is a collection goal
	/// are removed from `_allBlock`, so later draws skip them.
	/// </summary>
	public void CreateItem(BlockItem in_item)
	{
		Block block = null;
		int i = 0;
		while (i < 100 && _allBlock.Count > 0)
		{
			i++;

			int index = Random.Range(0, _allBlock.Count);
			block = _allBlock[index];
			if (GetBlockBack(block._indexX, block._indexY)._netPlants != null)
			{
				_allBlock.Remove(block);
			}
			else if (!CheckNormalBlock(block.Type) || block.Item != BlockItem.eNormal)
			{
				_allBlock.Remove(block);
			}
			else if (in_item == BlockItem.eRainbow && IsTargetBlock(block.Type))
			{
				_allBlock.Remove(block);
			}
			else
			{
				// For attempts below 80, only blocks with at least three occupied orthogonal
				// neighbours are accepted. From attempt 80 on, any eligible block is taken.
				if (i < 80)
				{
					int nComp = 0;

					BlockBackData backData = GetBlockBack(block._indexX, block._indexY, 1, 0);
					if (backData != null && backData._objBlock != null)
						nComp++;

					backData = GetBlockBack(block._indexX, block._indexY, -1, 0);
					if (backData != null && backData._objBlock != null)
						nComp++;

					backData = GetBlockBack(block._indexX, block._indexY, 0, 1);
					if (backData != null && backData._objBlock != null)
						nComp++;

					backData = GetBlockBack(block._indexX, block._indexY, 0, -1);
					if (backData != null && backData._objBlock != null)
						nComp++;

					if (nComp < 3)
					{
						// This second increment means a neighbour rejection uses up two of the 100
						// attempts.
						i++;
						continue;
					}
					else
					{
						if (!CheckNormalBlock(block.Type) || CheckBombBlock(block.Item)
							|| CheckSpecialBlockType(block.Type, block.Item, BlockCheckType.All))
							continue;
					}
				}

				if (block != null && CheckNormalBlock(block.Type) && block.Item == BlockItem.eNormal && GetBlockBack(block._indexX, block._indexY)._netPlants == null)
				{
					// `_createItem` is the flag that `CoCreateItemEffect` looks for. After the
					// first success the loop breaks, so each call marks at most one block.
					block.Item = in_item;
					block._createItem = true;
					// A rainbow item also turns the block's type into `blockRainbow`.
					if (in_item == BlockItem.eRainbow)
						block.Type = BlockType.blockRainbow;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Call this after `CreateItem` so that the `_createItem` flags are already set.
	/// </summary>
	public void CreateItemEffect()
	{
		StartCoroutine(CoCreateItemEffect());
	}

	/// <summary>
	/// Spawns an `EffectMakeItem` at the position of each block flagged `_createItem`. All effects
	/// are spawned in the first frame, then the coroutine waits one frame and ends.
	/// </summary>
	IEnumerator CoCreateItemEffect()
	{
		foreach (Block obj in _allBlock)
		{
			if (obj._createItem)
			{
				EffectMakeItem effect = NGUITools.AddChild(_anchorBlock, _effectMakeItem).GetComponent<EffectMakeItem>();
				effect.transform.localPosition = obj._transform.localPosition;
			}
		}

		yield return null;
	}

	/// <summary>
	/// Adds the offset, then returns null for any coordinate outside 0..blockMaxWCount-1 or
	/// 0..blockMaxHCount-1. For example, x = 0 with offset -1 gives -1, which returns null.
	/// </summary>
	public static BlockBackData GetBlockBack(int in_x, int in_y, int in_offsetX = 0, int in_offsetY = 0)
	{
		in_x += in_offsetX;
		in_y += in_offsetY;

		if (-1 < in_x && in_x < Global.blockMaxWCount && -1 < in_y && in_y < Global.blockMaxHCount)
		{
			return _blockBack[in_y, in_x];
		}

		return null;
	}

	/// <summary>
	/// Limits lookup to the playable area given by Global min and max counts, and the first column
	/// index allowed is `minWCount + 1`. With `groundCentering` x may reach `maxWCount - 1`,
	/// otherwise only `maxWCount - 2`. Example: min 0 and max 9 allow x 1..8 when centered and 1..7
	/// otherwise.
	/// </summary>
	public static BlockBackData GetBlockBackCheckExtend(int in_x, int in_y, int in_offsetX = 0, int in_offsetY = 0)
	{
		in_x += in_offsetX;
		in_y += in_offsetY;

		// This reads the level data through the static instance, so that instance must exist and
		// have `_data` set.
		if (instanse._data.groundCentering)
		{
			if (Global.minWCount + 1 <= in_x && in_x < Global.maxWCount && Global.minHCount <= in_y && in_y < Global.maxHCount)
			{
				return _blockBack[in_y, in_x];
			}
		}
		else
		{
			if (Global.minWCount + 1 <= in_x && in_x < Global.maxWCount - 1 && Global.minHCount <= in_y && in_y < Global.maxHCount)
			{
				return _blockBack[in_y, in_x];
			}
		}

		return null;
	}

	/// <summary>
	/// Always uses the narrower, non-centered width bound. It returns the cell's block, which can
	/// be null even when the cell is in range.
	/// </summary>
	public static Block GetBlockCheckExtend(int in_x, int in_y, int in_offsetX, int in_offsetY)
	{
		in_x += in_offsetX;
		in_y += in_offsetY;

		if (Global.minWCount + 1 <= in_x && in_x < Global.maxWCount - 1 && Global.minHCount <= in_y && in_y < Global.maxHCount)
		{
			return _blockBack[in_y, in_x]._objBlock;
		}

		return null;
	}

	/// <summary>
	/// The x bound is `blockMaxWCount - 1` exclusive, so the last column returns null here, while
	/// `GetBlockBack` does return it.
	/// </summary>
	public static Block GetBlock(int in_x, int in_y, int in_offsetX, int in_offsetY)
	{
		in_x += in_offsetX;
		in_y += in_offsetY;

		if (-1 < in_x && in_x < Global.blockMaxWCount - 1 && -1 < in_y && in_y < Global.blockMaxHCount)
		{
			return _blockBack[in_y, in_x]._objBlock;
		}

		return null;
	}

	/// <summary>
	/// `opt` 0 gives `Type` and `opt` 1 gives `TempType`. Any other `opt`, an empty cell or an
	/// out-of-range cell gives `eNone`.
	/// </summary>
	public static BlockType GetBlockType(int in_x, int in_y, int in_offsetX, int in_offsetY, int opt = 0)
	{
		Block block = GetBlock(in_x, in_y, in_offsetX, in_offsetY);
		if (block != null)
		{
			if (opt == 0)
				return block.Type;
			if (opt == 1)
				return block.TempType;
		}

		return BlockType.eNone;
	}

	public static BlockType GetBlockTypeCheckExtend(int in_x, int in_y, int in_offsetX, int in_offsetY, int opt = 0)
	{
		Block block = GetBlockCheckExtend(in_x, in_y, in_offsetX, in_offsetY);
		// Besides the cell bounds, the block's own stored indices must also lie inside the
		// playable area.
		if (block != null && block._indexX < Global.maxWCount - 1 && block._indexX >= Global.minWCount + 1 && block._indexY < Global.maxHCount && block._indexY >= Global.minHCount)
		{
			if (opt == 0)
				return block.Type;
			if (opt == 1)
				return block.TempType;
		}

		return BlockType.eNone;
	}

	/// <summary>
	/// Draws weighted types until one is allowed by the level bitmask: rabbit 1, bear 2, kangaroo
	/// 4, tiger 8, wolf 16, wildpig 32. For example, a mask of 3 allows rabbit and bear. After 100
	/// rejected draws it returns the last draw anyway, so a mask of 0 still yields a type.
	/// </summary>
	public BlockType GetRandBlockTypeMapCreate()
	{
		BlockType type = BlockType.Black_Bear;
		for (int i = 0; i < 100; ++i)
		{
			type = GetRandBlockType();
			if (type == BlockType.blockBear && (instanse._data.setCreateMapBlockType & 2) > 0)
				return type;
			if (type == BlockType.blockKangaroo && (instanse._data.setCreateMapBlockType & 4) > 0)
				return type;
			if (type == BlockType.blockRabbit && (instanse._data.setCreateMapBlockType & 1) > 0)
				return type;
			if (type == BlockType.blockTiger && (instanse._data.setCreateMapBlockType & 8) > 0)
				return type;
			if (type == BlockType.blockWolf && (instanse._data.setCreateMapBlockType & 16) > 0)
				return type;
			if (type == BlockType.blockWildpig && (instanse._data.setCreateMapBlockType & 32) > 0)
				return type;
		}

		return type;
	}

	/// <summary>
	/// Picks a uniform index into `_listBlockProb`, so a type listed more often is drawn more
	/// often. The list must not be empty.
	/// </summary>
	public BlockType GetRandBlockType()
	{
		int val = UnityEngine.Random.Range(0, _listBlockProb.Count);
		return _listBlockProb[val];
	}

	/// <summary>
	/// Outside a tutorial, or once it has ended, this filters draws by the cell's start-position
	/// mask, using the same bits as `GetRandBlockTypeMapCreate`. A mask of 0 returns the first draw
	/// unfiltered. During a tutorial it returns types in a fixed sequence from `tutorialBlockType`.
	/// </summary>
	public BlockType GetRandBlockType(BlockBackData back)
	{
		BlockType type = GetRandBlockType();
		bool bChk = false;

		if (StageTutorial.instanse == null)
		{
			bChk = true;
		}
		else
		{
			if (StageTutorial.instanse._endTutorial == true)
			{
				bChk = true;
			}
			else
			{
				bChk = false;
			}
		}

		if (bChk == true)
		{
			if (back._backStartPositionBlockType == 0)
				return type;

			for (int k = 0; k < 100; ++k)
			{
				type = GetRandBlockType();
				if (type == BlockType.blockBear && (back._backStartPositionBlockType & 2) > 0)
					return type;
				if (type == BlockType.blockKangaroo && (back._backStartPositionBlockType & 4) > 0)
					return type;
				if (type == BlockType.blockRabbit && (back._backStartPositionBlockType & 1) > 0)
					return type;
				if (type == BlockType.blockTiger && (back._backStartPositionBlockType & 8) > 0)
					return type;
				if (type == BlockType.blockWolf && (back._backStartPositionBlockType & 16) > 0)
					return type;
				if (type == BlockType.blockWildpig && (back._backStartPositionBlockType & 32) > 0)
					return type;
			}
		}
		else
		{
			type = tutorialBlockType;
			tutorialBlockType++;

			// The sequence wraps to `blockRabbit` once the counter passes 5, or passes 6 when
			// `_selectStageCdnIndex` is 0 or below. So the highest value returned is 5 or 6
			// respectively.
			if (WindowBattleStage._selectStageCdnIndex > 0)
			{
				if ((int)tutorialBlockType > 5)
					tutorialBlockType = BlockType.blockRabbit;
			}
			else
			{
				if ((int)tutorialBlockType > 6)
					tutorialBlockType = BlockType.blockRabbit;
			}
		}
		return type;
	}

	/// <summary>
	/// Returns true for blocks that take part in the starting-match check: blocks that are not
	/// special, or blocks carrying one of the listed bomb, lock, seed or crack-maker items.
	/// </summary>
	private bool CheckResetMatchBlockType(BlockType type, BlockItem item)
	{
		if (!CheckSpecialBlockType(type, item, BlockCheckType.All)
			|| (item == BlockItem.eTimeBomb || item == BlockItem.eSmallTimeBomb || item == BlockItem.eLargeTimeBomb || item == BlockItem.eAppleBomb
				|| item == BlockItem.eSeed || item == BlockItem.eLockBlock || item == BlockItem.eLockChangeBlock || item == BlockItem.eLockBomb
				|| item == BlockItem.eLockLineH || item == BlockItem.eLockLineW ||
				item == BlockItem.eBlockCrackMaker))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Applies the level's per-cell type and item to each block on the board. Data is read row by
	/// row at `n + k * blockMaxWCount`, and blocks whose type is above `eNum` are skipped.
	/// </summary>
	public void SetAllCandyType()
	{
		// In the editor, a stored `eNone` leaves the block's current type unchanged.
		if (ManagerGame.State == GameState.eEdit)
		{
			for (int k = 0; k < Global.blockMaxHCount; ++k)
			{
				for (int n = 0; n < Global.blockMaxWCount; ++n)
				{
					if (_blockBack[k, n]._objBlock != null)
					{
						if (_blockBack[k, n]._objBlock.Type > BlockType.eNum)
							continue;

						BlockType blockType = (BlockType)_data.item[(n + k * Global.blockMaxWCount)].blockType;
						if (blockType != BlockType.eNone)
						{
							_blockBack[k, n]._objBlock.Type = blockType;
						}

						int item = _data.item[(n + k * Global.blockMaxWCount)].item;
						if (item != (int)BlockItem.eNormal)
						{
							_blockBack[k, n]._objBlock.Item = GetBlockItem(item);
						}
					}
				}
			}
		}
		else
		{
			for (int k = 0; k < Global.blockMaxHCount; ++k)
			{
				for (int n = 0; n < Global.blockMaxWCount; ++n)
				{
					if (_blockBack[k, n]._objBlock != null)
					{
						if (_blockBack[k, n]._objBlock.Type > BlockType.eNum)
							continue;

						BlockType blockType = (BlockType)_data.item[n + k * Global.blockMaxWCount].blockType;
						// In play, `eNone` and `eNum` both mean the cell gets a random type
						// allowed by the level mask.
						if (blockType == BlockType.eNone)
						{
							_blockBack[k, n]._objBlock.Type = GetRandBlockTypeMapCreate();
						}
						else if (blockType == BlockType.eNum)
						{
							_blockBack[k, n]._objBlock.Type = GetRandBlockTypeMapCreate();
						}
						else
						{
							_blockBack[k, n]._objBlock.Type = blockType;
						}

						int item = _data.item[n + k * Global.blockMaxWCount].item;
						if (item != (int)BlockItem.eNormal)
						{
							_blockBack[k, n]._objBlock.Item = GetBlockItem(item);
						}
					}
				}
			}

			// Second pass: a randomly typed cell gets a new type for as long as it would start as
			// part of a line of three.
			for (int k = 0; k < Global.blockMaxHCount; ++k)
			{
				for (int n = 0; n < Global.blockMaxWCount; ++n)
				{
					Block compareBlock = _blockBack[k, n]._objBlock;
					if (compareBlock != null && instanse.CheckNormalBlock(compareBlock.Type))
					{
						if (compareBlock.Item == BlockItem.eNormal
							|| compareBlock.Item == BlockItem.eSmallTimeBomb || compareBlock.Item == BlockItem.eLargeTimeBomb || compareBlock.Item == BlockItem.eAppleBomb
							|| compareBlock.Item == BlockItem.eSeed || compareBlock.Item == BlockItem.eLockBlock || compareBlock.Item == BlockItem.eLockChangeBlock || compareBlock.Item == BlockItem.eLockBomb
							|| compareBlock.Item == BlockItem.eLockLineH || compareBlock.Item == BlockItem.eLockLineW ||
							compareBlock.Item == BlockItem.eBlockCrackMaker)
						{
							if (_data.item[n + k * Global.blockMaxWCount].blockType == (int)BlockType.eNone
								|| _data.item[n + k * Global.blockMaxWCount].blockType == (int)BlockType.eNum)
							{
								// Counts matching neighbours up to two cells away, horizontally
								// into `landCount` and vertically into `waterCount`. A count of 2
								// means a line of three, such as same-typed blocks on both the
								// left and the right. In that case the type is redrawn, always
								// different from the current one, and the check repeats. Cells
								// whose type was fixed in the data are never changed.
								while (true)
								{
									int waterCount = 0;
									int landCount = 0;

									if (GetBlockType(n, k, 1, 0) == compareBlock.Type && CheckResetMatchBlockType(compareBlock.Type, compareBlock.Item) == true)
									{
										landCount++;
										if (GetBlockType(n, k, 2, 0) == compareBlock.Type && CheckResetMatchBlockType(compareBlock.Type, compareBlock.Item) == true)
										{
											landCount++;
										}
									}

									if (GetBlockType(n, k, -1, 0) == compareBlock.Type && CheckResetMatchBlockType(compareBlock.Type, compareBlock.Item) == true)
									{
										landCount++;
										if (GetBlockType(n, k, -2, 0) == compareBlock.Type && CheckResetMatchBlockType(compareBlock.Type, compareBlock.Item) == true)
										{
											landCount++;
										}
									}

									if (GetBlockType(n, k, 0, 1) == compareBlock.Type && CheckResetMatchBlockType(compareBlock.Type, compareBlock.Item) == true)
									{
										waterCount++;
										if (GetBlockType(n, k, 0, 2) == compareBlock.Type && CheckResetMatchBlockType(compareBlock.Type, compareBlock.Item) == true)
										{
											waterCount++;
										}
									}

									if (GetBlockType(n, k, 0, -1) == compareBlock.Type && CheckResetMatchBlockType(compareBlock.Type, compareBlock.Item) == true)
									{
										waterCount++;
										if (GetBlockType(n, k, 0, -2) == compareBlock.Type && CheckResetMatchBlockType(compareBlock.Type, compareBlock.Item) == true)
										{
											waterCount++;
										}
									}

									if (landCount >= 2 || waterCount >= 2)
									{
										BlockType type;
										while (true)
										{
											type = GetRandBlockTypeMapCreate();
											if (type != compareBlock.Type)
												break;
										}
										if (CheckResetMatchBlockType(compareBlock.Type, compareBlock.Item) == true)
											compareBlock.Type = type;
									}
									else
									{
										break;
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns false for an off-board cell, a cell with no block or no ground, a cell with `_move`
	/// off (as set by the rock and plant creators), or a cell covered by a net, rock, slime or
	/// honey plant.
	/// </summary>
	private bool CanMovePos(int x, int y, int offsetx = 0, int offsety = 0)
	{
		BlockBackData back = GetBlockBack(x, y, offsetx, offsety);
		if (back == null || back._objBlock == null || !back._ground || !back._move || back._netPlants != null
			|| back._rock != null || back._slime != null || back._honeyPlant != null)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns true only when both facing edges are flagged, for example this cell's `_sideBlockUp`
	/// together with the cell above's `_sideBlockDown`. `offsety` is tested first, and both cells
	/// must be on the board because the lookups are not null-checked.
	/// </summary>
	bool CheckSideBlock(int x, int y, int offsetx, int offsety)
	{
		if (offsety == 1)
		{
			if (GetBlockBack(x, y, 0, 0)._sideBlockUp && GetBlockBack(x, y, offsetx, offsety)._sideBlockDown)
				return true;
		}
		else if (offsety == -1)
		{
			if (GetBlockBack(x, y, 0, 0)._sideBlockDown && GetBlockBack(x, y, offsetx, offsety)._sideBlockUp)
				return true;
		}
		else if (offsetx == 1)
		{
			if (GetBlockBack(x, y, 0, 0)._sideBlockRight && GetBlockBack(x, y, offsetx, offsety)._sideBlockLeft)
				return true;
		}
		else if (offsetx == -1)
		{
			if (GetBlockBack(x, y, 0, 0)._sideBlockLeft && GetBlockBack(x, y, offsetx, offsety)._sideBlockRight)
				return true;
		}

		return false;
	}

	/// <summary>
	/// This three-argument overload uses the full-width bounds of `GetBlockBack`. It returns `Type`
	/// or `TempType` by `opt`, or `eNone` for an empty or out-of-range cell.
	/// </summary>
	private BlockType GetBlockType(int _indexX, int _indexY, int opt = 0)
	{
		BlockBackData back = GetBlockBack(_indexX, _indexY, 0, 0);
		if (back != null && back._objBlock != null)
		{
			if (opt == 0)
				return back._objBlock.Type;
			if (opt == 1)
				return back._objBlock.TempType;
		}

		return BlockType.eNone;
	}
}

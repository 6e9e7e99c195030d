/*
 * Places and removes the pieces of a match board laid out as a grid of cells. Each maker
 * instantiates a prefab under `_anchorBlock` with `NGUITools.AddChild`, moves it to
 * `GetPosByIndex(x, y)`, stores the grid indices on it and links it into that cell's
 * `BlockBackData`. Obstacle makers also add the piece to their own per-kind list and often set the
 * cell's `_move` flag or clear its block through `RemoveBlock`. The tile makers swap the cell's
 * `_objBlock` for a new block. `_blockBack` is indexed row first, as `[y, x]`, while every method
 * here takes `(x, y)`. `ShorkBlock`, `PlantFarm`, `CreateMagma` and `IsEnableEatBlock` use these
 * makers and a cell's eight or four neighbours to spread effects across the board.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ManagerBlock : MonoBehaviour
{
	/// <summary>
	/// Maps a black block back to its plain colour, using its item to choose among the black line
	/// and bomb variants. For example, `(Black_LineHTiger, eLineH)` returns `blockTiger`. A type
	/// that does not match its item, such as `(Black_LineVTiger, eLineH)`, falls out of the inner
	/// switch and returns `eNone`. Any `eRainbow` item or `Black_Rainbow` type is caught by the
	/// first test and returns `blockRainbow`.
	/// </summary>
	public BlockType GetBlackBlockNormalType(BlockType type, BlockItem item)
	{
		if (item == BlockItem.eRainbow || type == BlockType.Black_Rainbow)
		{
			return BlockType.blockRainbow;
		}
		if (item == BlockItem.eNone)
		{
			switch (type)
			{
			case BlockType.Black_Rabbit:
				return BlockType.blockRabbit;
			case BlockType.Black_Bear:
				return BlockType.blockBear;
			case BlockType.Black_Kangaroo:
				return BlockType.blockKangaroo;
			case BlockType.Black_Tiger:
				return BlockType.blockTiger;
			case BlockType.Black_Wolf:
				return BlockType.blockWolf;
			case BlockType.Black_Wildpig:
				return BlockType.blockWildpig;
			case BlockType.Black_Rainbow:
				return BlockType.blockRainbow;
			}
		}
		else
		{
			switch (item)
			{
			case BlockItem.eRainbow:
				return BlockType.Black_Rainbow;
			case BlockItem.eLineH:
				switch (type)
				{
				case BlockType.Black_LineHRabbit:
					return BlockType.blockRabbit;
				case BlockType.Black_LineHKangaroo:
					return BlockType.blockKangaroo;
				case BlockType.Black_LineHBear:
					return BlockType.blockBear;
				case BlockType.Black_LineHTiger:
					return BlockType.blockTiger;
				case BlockType.Black_LineHWolf:
					return BlockType.blockWolf;
				case BlockType.Black_LineHWildpig:
					return BlockType.blockWildpig;
				}
				break;
			case BlockItem.eLineV:
				switch (type)
				{
				case BlockType.Black_LineVRabbit:
					return BlockType.blockRabbit;
				case BlockType.Black_LineVKangaroo:
					return BlockType.blockKangaroo;
				case BlockType.Black_LineVBear:
					return BlockType.blockBear;
				case BlockType.Black_LineVTiger:
					return BlockType.blockTiger;
				case BlockType.Black_LineVWolf:
					return BlockType.blockWolf;
				case BlockType.Black_LineVWildpig:
					return BlockType.blockWildpig;
				}
				break;
			case BlockItem.eBomb:
				switch (type)
				{
				case BlockType.Black_BombRabbit:
					return BlockType.blockRabbit;
				case BlockType.Black_BombKangaroo:
					return BlockType.blockKangaroo;
				case BlockType.Black_BombBear:
					return BlockType.blockBear;
				case BlockType.Black_BombTiger:
					return BlockType.blockTiger;
				case BlockType.Black_BombWolf:
					return BlockType.blockWolf;
				case BlockType.Black_BombWildpig:
					return BlockType.blockWildpig;
				}
				break;
			}
		}
		return BlockType.eNone;
	}

	public bool CheckBlackBlock(Block block)
	{
		// Like `CheckNormalBlock`, this relies on enum declaration order and tests two ranges. A
		// black type declared outside `Black_Bear..Black_Wolf` and
		// `Black_LineHBear..Black_LineVWolf` returns false.
		if ((block.Type >= BlockType.Black_Bear && block.Type <= BlockType.Black_Wolf) || (block.Type >= BlockType.Black_LineHBear && block.Type <= BlockType.Black_LineVWolf))
		{
			return true;
		}
		return false;
	}

	public bool CheckNormalBlock(BlockType type)
	{
		// Uses enum order, so every plain colour must be declared between blockRabbit and
		// blockWildpig.
		if (type >= BlockType.blockRabbit && type <= BlockType.blockWildpig)
		{
			return true;
		}
		return false;
	}

	public bool CheckBombBlock(BlockItem item)
	{
		// True only for the special items named here. `eNone` and unlisted items such as
		// `eTimeBomb` return false.
		if (item == BlockItem.eBomb || item == BlockItem.eRainbow || item == BlockItem.eChangeRainbow || item == BlockItem.eCleanRainbow || item == BlockItem.eHalfBomb || item == BlockItem.eLineH || item == BlockItem.eLineV || item == BlockItem.eSwitchBomb || item == BlockItem.eSwitchDummy || item == BlockItem.eSwitchLargeLineH || item == BlockItem.eSwitchLargeLineV || item == BlockItem.eSwitchLineH || item == BlockItem.eSwitchLineV || item == BlockItem.eTwinRainbow)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unlike `MakeLava`, this clears the cell's tile through `RemoveBlock` and sets a starting
	/// `_time` of 0.2. `Reflesh` runs after the cell links are set and before the tile is removed.
	/// </summary>
	public Water MakeWater(int x, int y, bool inc = true)
	{
		Water component = NGUITools.AddChild(_anchorBlock, _objWater.gameObject).GetComponent<Water>();
		component.inc = inc;
		component.transform.localPosition = GetPosByIndex(x, y);
		component._indexX = x;
		component._indexY = y;
		_listWater.Add(component);
		_blockBack[component._indexY, component._indexX]._move = false;
		_blockBack[component._indexY, component._indexX]._water = component;
		component.Reflesh();
		RemoveBlock(x, y);
		component._time = 0.2f;
		return component;
	}

	/// <summary>
	/// Marks the cell immovable but leaves any tile already in it.
	/// </summary>
	public Lava MakeLava(int x, int y, bool inc = true)
	{
		Lava component = NGUITools.AddChild(_anchorBlock, _objLava.gameObject).GetComponent<Lava>();
		component.inc = inc;
		component.transform.localPosition = GetPosByIndex(x, y);
		component._indexX = x;
		component._indexY = y;
		_listLava.Add(component);
		_blockBack[y, x]._move = false;
		_blockBack[y, x]._lava = component;
		component.Reflesh();
		return component;
	}

	/// <summary>
	/// `count` is stored as given. Only a count of exactly 3 also calls `MaxCount`. The cell's
	/// `_move` flag and its tile are left untouched.
	/// </summary>
	public Magma MakeMagma(int x, int y, int count = 1)
	{
		Magma component = NGUITools.AddChild(_anchorBlock, _objMagma.gameObject).GetComponent<Magma>();
		component.transform.localPosition = GetPosByIndex(x, y);
		component._indexX = x;
		component._indexY = y;
		component.count = count;
		if (count == 3)
		{
			component.MaxCount();
		}
		_listMagma.Add(component);
		_blockBack[y, x]._magma = component;
		component.Reflesh();
		return component;
	}

	/// <summary>
	/// Blocks movement in the cell and clears its tile, in the same order as `MakeRock`.
	/// </summary>
	public WaterMaker MakeWaterMaker(int x, int y)
	{
		WaterMaker component = NGUITools.AddChild(_anchorBlock, _objWaterMaker.gameObject).GetComponent<WaterMaker>();
		component.transform.localPosition = GetPosByIndex(x, y);
		component._indexX = x;
		component._indexY = y;
		_listWaterMaker.Add(component);
		_blockBack[y, x]._move = false;
		_blockBack[y, x]._waterMaker = component;
		component.Reflesh();
		RemoveBlock(x, y);
		return component;
	}

	public Rock MakeRock(int x, int y)
	{
		Rock component = NGUITools.AddChild(_anchorBlock, _objRock.gameObject).GetComponent<Rock>();
		component.transform.localPosition = GetPosByIndex(x, y);
		component._indexX = x;
		component._indexY = y;
		_listRock.Add(component);
		_blockBack[y, x]._rock = component;
		_blockBack[y, x]._move = false;
		component.Reflesh();
		RemoveBlock(x, y);
		return component;
	}

	/// <summary>
	/// Unlike the other obstacles, the net leaves the cell movable (`_move = true`). It keeps the
	/// cell's tile and does not call `Reflesh`.
	/// </summary>
	private NetPlants MakeNetPlant(int x, int y)
	{
		NetPlants component = NGUITools.AddChild(_anchorBlock, _objNetPlants.gameObject).GetComponent<NetPlants>();
		component.transform.localPosition = GetPosByIndex(x, y);
		component._indexY = y;
		component._indexX = x;
		_listNetPlants.Add(component);
		_blockBack[y, x]._netPlants = component;
		_blockBack[y, x]._move = true;
		return component;
	}

	/// <summary>
	/// `count` defaults to 3. `PlantFarm` passes 1 or 2 for neighbour plants. The grow animation
	/// starts only after the tile is removed.
	/// </summary>
	private Plant MakePlant(int x, int y, int count = 3, bool growAnimation = false)
	{
		Plant component = NGUITools.AddChild(_anchorBlock, _objPlant.gameObject).GetComponent<Plant>();
		component.transform.localPosition = GetPosByIndex(x, y);
		component._indexX = x;
		component._indexY = y;
		component._count = count;
		_listPlant.Add(component);
		_blockBack[y, x]._plant = component;
		_blockBack[y, x]._move = false;
		component.Reflesh();
		RemoveBlock(x, y);
		if (growAnimation)
		{
			component.GrowAnimation();
		}
		return component;
	}

	/// <summary>
	/// The sprite sits 30 units below the cell centre. `_bonusCount` starts equal to `count`, and
	/// `Reflesh` runs before the plant is registered and linked to the cell.
	/// </summary>
	private ApplePlant MakeApplePlant(int x, int y, int count = 3, bool growAnimation = false)
	{
		ApplePlant component = NGUITools.AddChild(_anchorBlock, _objApplePlant.gameObject).GetComponent<ApplePlant>();
		component.transform.localPosition = GetPosByIndex(x, y) + Vector3.down * 30f;
		component._indexX = x;
		component._indexY = y;
		component._count = count;
		component._bonusCount = count;
		component.Reflesh();
		_listApplePlant.Add(component);
		_blockBack[y, x]._applePlant = component;
		_blockBack[y, x]._move = false;
		RemoveBlock(x, y);
		if (growAnimation)
		{
			component.GrowAnimation();
		}
		return component;
	}

	private KeyPlant MakeKeyPlant(int x, int y, int count = 3)
	{
		KeyPlant component = NGUITools.AddChild(_anchorBlock, _objKeyPlant.gameObject).GetComponent<KeyPlant>();
		component.transform.localPosition = GetPosByIndex(x, y);
		component._indexX = x;
		component._indexY = y;
		component._count = count;
		component.Reflesh();
		_listKeyPlant.Add(component);
		_blockBack[y, x]._keyPlant = component;
		_blockBack[y, x]._move = false;
		RemoveBlock(x, y);
		return component;
	}

	/// <summary>
	/// Builds a `LockExit` component from the tornado prefab. It does not change the cell's `_move`
	/// flag or its tile.
	/// </summary>
	private LockExit MakeTornado(int x, int y)
	{
		LockExit component = NGUITools.AddChild(_anchorBlock, _objTornado.gameObject).GetComponent<LockExit>();
		component.transform.localPosition = GetPosByIndex(x, y);
		component._indexY = y;
		component._indexX = x;
		_blockBack[y, x]._lockExit = component;
		_listLockExit.Add(component);
		return component;
	}

	/// <summary>
	/// Reads the prefab and anchor from the `instanse` singleton. `_targetPos` is set to the spawn
	/// position so the new tile starts at rest. Any tile already in the cell goes through
	/// `RemoveBlock` before the cell points at the new one. The cherry, candy, duck, event and
	/// treasure makers below follow the same steps.
	/// </summary>
	public Block MakeKey(int x, int y)
	{
		Block component = NGUITools.AddChild(instanse._anchorBlock, instanse._objBlock.gameObject).GetComponent<Block>();
		component.Type = BlockType.blockKey;
		component._indexY = y;
		component._indexX = x;
		component._transform.localPosition = GetPosByIndex(x, y);
		component._targetPos = component._transform.localPosition;
		if (GetBlockBack(x, y)._objBlock != null)
		{
			RemoveBlock(x, y);
		}
		GetBlockBack(x, y)._objBlock = component;
		return component;
	}

	/// <summary>
	/// Same as `MakeKey`, with the tile's `bonusCount` fixed at 5. `MakeCherry10` uses 10.
	/// </summary>
	public Block MakeCherry5(int x, int y)
	{
		Block component = NGUITools.AddChild(instanse._anchorBlock, instanse._objBlock.gameObject).GetComponent<Block>();
		component.Type = BlockType.blockCherry5;
		component._indexX = x;
		component._indexY = y;
		component.bonusCount = 5;
		component._transform.localPosition = GetPosByIndex(x, y);
		component._targetPos = component._transform.localPosition;
		if (GetBlockBack(x, y)._objBlock != null)
		{
			RemoveBlock(x, y);
		}
		GetBlockBack(x, y)._objBlock = component;
		return component;
	}

	public Block MakeCherry10(int x, int y)
	{
		Block component = NGUITools.AddChild(instanse._anchorBlock, instanse._objBlock.gameObject).GetComponent<Block>();
		component.Type = BlockType.blockCherry10;
		component._indexX = x;
		component._indexY = y;
		component.bonusCount = 10;
		component._transform.localPosition = GetPosByIndex(x, y);
		component._targetPos = component._transform.localPosition;
		if (GetBlockBack(x, y)._objBlock != null)
		{
			RemoveBlock(x, y);
		}
		GetBlockBack(x, y)._objBlock = component;
		return component;
	}

	public Block MakeCandy(int x, int y)
	{
		Block component = NGUITools.AddChild(instanse._anchorBlock, instanse._objBlock.gameObject).GetComponent<Block>();
		component.Type = BlockType.blockCandy;
		component._indexX = x;
		component._indexY = y;
		component._transform.localPosition = GetPosByIndex(x, y);
		component._targetPos = component._transform.localPosition;
		if (GetBlockBack(x, y)._objBlock != null)
		{
			RemoveBlock(x, y);
		}
		GetBlockBack(x, y)._objBlock = component;
		return component;
	}

	public Block MakeDuck(int x, int y)
	{
		Block component = NGUITools.AddChild(instanse._anchorBlock, instanse._objBlock.gameObject).GetComponent<Block>();
		component.Type = BlockType.blockDuck;
		component._indexX = x;
		component._indexY = y;
		component._transform.localPosition = GetPosByIndex(x, y);
		component._targetPos = component._transform.localPosition;
		if (GetBlockBack(x, y)._objBlock != null)
		{
			RemoveBlock(x, y);
		}
		GetBlockBack(x, y)._objBlock = component;
		return component;
	}

	/// <summary>
	/// `Type` is never assigned here, so the tile keeps whatever type the block prefab starts with.
	/// </summary>
	public Block MakeEventBlock(int x, int y)
	{
		Block component = NGUITools.AddChild(instanse._anchorBlock, instanse._objBlock.gameObject).GetComponent<Block>();
		component._indexX = x;
		component._indexY = y;
		component._transform.localPosition = GetPosByIndex(x, y);
		component._targetPos = component._transform.localPosition;
		if (GetBlockBack(x, y)._objBlock != null)
		{
			RemoveBlock(x, y);
		}
		GetBlockBack(x, y)._objBlock = component;
		return component;
	}

	/// <summary>
	/// `treasureIndex` is written before `Type`.
	/// </summary>
	public Block MakeTreasureBlock(int x, int y, int _type)
	{
		Block component = NGUITools.AddChild(instanse._anchorBlock, instanse._objBlock.gameObject).GetComponent<Block>();
		component.treasureIndex = _type;
		component.Type = BlockType.blockTreasure;
		component._indexX = x;
		component._indexY = y;
		component._transform.localPosition = GetPosByIndex(x, y);
		component._targetPos = component._transform.localPosition;
		if (GetBlockBack(x, y)._objBlock != null)
		{
			RemoveBlock(x, y);
		}
		GetBlockBack(x, y)._objBlock = component;
		return component;
	}

	/// <summary>
	/// Unlike `MakeBlockClock`, the previous tile is destroyed directly with `Destroy` rather than
	/// through `RemoveBlock`. Its `SkipPang` flag is not checked, and it is not taken out of
	/// `Block._listBlock`. The bonus count is written both to the cell and to the new tile. `Type`
	/// is set only after the clock plant has been hit.
	/// </summary>
	public Block MakeClockBlock(int x, int y, int bonusCount)
	{
		Block block = null;
		if (GetBlockBack(x, y)._objBlock != null)
		{
			block = GetBlockBack(x, y)._objBlock;
		}
		Block component = NGUITools.AddChild(instanse._anchorBlock, instanse._objBlock.gameObject).GetComponent<Block>();
		component._indexX = x;
		component._indexY = y;
		component.bonusCount = bonusCount;
		component._transform.localPosition = GetPosByIndex(x, y);
		component._targetPos = component._transform.localPosition;
		if (GetBlockBack(x, y)._objBlock != null)
		{
			UnityEngine.Object.Destroy(GetBlockBack(x, y)._objBlock.gameObject);
		}
		GetBlockBack(x, y)._objBlock = component;
		GetBlockBack(x, y)._bonusCount = bonusCount;
		GetBlockBack(x, y)._objBlock.bonusCount = bonusCount;
		// A clock plant in the same cell is hit when the clock tile is created.
		if (GetBlockBack(x, y)._clockPlant != null)
		{
			GetBlockBack(x, y)._clockPlant.OnPang();
		}
		component.Type = BlockType.blockClock;
		if (block != null)
		{
			UnityEngine.Object.Destroy(block.gameObject);
		}
		return component;
	}

	/// <summary>
	/// Writes the bonus count to both the cell and the tile. `MakePixelPerfect` runs after `Type`
	/// is assigned, so it sizes the body sprite as it stands after the type change.
	/// `MakeBlockHoney` does the same for honey.
	/// </summary>
	public Block MakeBlockApple(int x, int y, int bonusCount)
	{
		Block component = NGUITools.AddChild(instanse._anchorBlock, instanse._objBlock.gameObject).GetComponent<Block>();
		component._indexX = x;
		component._indexY = y;
		component.bonusCount = bonusCount;
		component._transform.localPosition = GetPosByIndex(x, y);
		component._targetPos = component._transform.localPosition;
		if (GetBlockBack(x, y)._objBlock != null)
		{
			RemoveBlock(x, y);
		}
		GetBlockBack(x, y)._objBlock = component;
		GetBlockBack(x, y)._bonusCount = bonusCount;
		GetBlockBack(x, y)._objBlock.bonusCount = bonusCount;
		component.Type = BlockType.blockApple;
		GetBlockBack(x, y)._objBlock._spriteBody.MakePixelPerfect();
		return component;
	}

	public Block MakeBlockHoney(int x, int y, int bonusCount)
	{
		Block component = NGUITools.AddChild(instanse._anchorBlock, instanse._objBlock.gameObject).GetComponent<Block>();
		component._indexX = x;
		component._indexY = y;
		component.bonusCount = bonusCount;
		component._transform.localPosition = GetPosByIndex(x, y);
		component._targetPos = component._transform.localPosition;
		if (GetBlockBack(x, y)._objBlock != null)
		{
			RemoveBlock(x, y);
		}
		GetBlockBack(x, y)._objBlock = component;
		GetBlockBack(x, y)._bonusCount = bonusCount;
		GetBlockBack(x, y)._objBlock.bonusCount = bonusCount;
		component.Type = BlockType.blockHoney;
		GetBlockBack(x, y)._objBlock._spriteBody.MakePixelPerfect();
		return component;
	}

	/// <summary>
	/// Same steps as `MakeBlockApple` without the sprite resize. Unlike `MakeClockBlock`, it clears
	/// the cell through `RemoveBlock` and does not touch a clock plant.
	/// </summary>
	public Block MakeBlockClock(int x, int y, int bonusCount)
	{
		Block component = NGUITools.AddChild(instanse._anchorBlock, instanse._objBlock.gameObject).GetComponent<Block>();
		component._indexX = x;
		component._indexY = y;
		component.bonusCount = bonusCount;
		component._transform.localPosition = GetPosByIndex(x, y);
		component._targetPos = component._transform.localPosition;
		if (GetBlockBack(x, y)._objBlock != null)
		{
			RemoveBlock(x, y);
		}
		GetBlockBack(x, y)._objBlock = component;
		GetBlockBack(x, y)._bonusCount = bonusCount;
		GetBlockBack(x, y)._objBlock.bonusCount = bonusCount;
		component.Type = BlockType.blockClock;
		return component;
	}

	/// <summary>
	/// Starts with a `_count` of 1 and a `type` of 1. It neither removes the cell's tile nor
	/// changes `_move`.
	/// </summary>
	public Slime MakeSlime(int x, int y)
	{
		Slime component = NGUITools.AddChild(_anchorBlock, _objSlime.gameObject).GetComponent<Slime>();
		component._indexX = x;
		component._indexY = y;
		component._count = 1;
		component.transform.localPosition = GetPosByIndex(x, y);
		_listSlime.Add(component);
		_blockBack[y, x]._slime = component;
		component.type = 1;
		return component;
	}

	/// <summary>
	/// Returns null when the crack quota is used up. For example, with `collectAddCrackCount` 5,
	/// `_addCrackCount` 3 and `_blockCrackMaker` 2, the check is 5 &lt;= 5 and no crack is made. It
	/// also returns null when the cell already has a crack or is not ground. Position comes from
	/// the cell's own indices.
	/// </summary>
	public Crack makeCrack(BlockBackData back, int _count, bool _creat = true)
	{
		if (instanse._data.collectAddCrackCount <= Global._addCrackCount + Global._blockCrackMaker)
		{
			return null;
		}
		if (back._crack != null)
		{
			return null;
		}
		if (!back._ground)
		{
			return null;
		}
		int indexX = back._indexX;
		int indexY = back._indexY;
		Crack component = NGUITools.AddChild(_anchorBlock, _objCrack.gameObject).GetComponent<Crack>();
		component._indexY = indexY;
		component._indexX = indexX;
		component.transform.localPosition = GetPosByIndex(indexX, indexY);
		component._count = _count;
		// `_creat` is stored on the crack as `_aniCrackMaker`.
		component._aniCrackMaker = _creat;
		component.Reflesh();
		_listCrack.Add(component);
		_blockBack[indexY, indexX]._crack = component;
		// Each crack made here counts toward the quota tested at the top.
		Global._addCrackCount++;
		// When a plant, rock or stone already covers the cell, the crack exists but its sprite is
		// hidden.
		if (_blockBack[indexY, indexX]._plant != null || _blockBack[indexY, indexX]._applePlant != null || _blockBack[indexY, indexX]._keyPlant != null || _blockBack[indexY, indexX]._clockPlant != null || _blockBack[indexY, indexX]._duckPlant != null || _blockBack[indexY, indexX]._rock != null || _blockBack[indexY, indexX]._rockBomb != null || _blockBack[indexY, indexX]._rockLineBombH != null || _blockBack[indexY, indexX]._rockLineBombV != null || _blockBack[indexY, indexX]._rockRainbowBomb != null || _blockBack[indexY, indexX]._stone != null)
		{
			component._sprite.gameObject.SetActive(value: false);
		}
		return component;
	}

	public CloudWhite MakeCloudWhite(int x, int y)
	{
		CloudWhite component = NGUITools.AddChild(_anchorBlock, _objCloudWhite.gameObject).GetComponent<CloudWhite>();
		component.transform.localPosition = GetPosByIndex(x, y);
		component._indexX = x;
		component._indexY = y;
		_listCloudWhite.Add(component);
		_blockBack[y, x]._cloudWhite = component;
		return component;
	}

	public CloudBlack MakeCloudBlack(int x, int y)
	{
		CloudBlack component = NGUITools.AddChild(_anchorBlock, _objCloudBlack.gameObject).GetComponent<CloudBlack>();
		component.transform.localPosition = GetPosByIndex(x, y);
		component._indexX = x;
		component._indexY = y;
		_listCloudBlack.Add(component);
		_blockBack[y, x]._cloudBlack = component;
		return component;
	}

	/// <summary>
	/// Returns false when the cell is null or its tile has `SkipPang` set, and in that case the
	/// tile is kept. An existing but empty cell returns true. The tile is taken out of the static
	/// `Block._listBlock` before it is destroyed. The cell link is nulled at once, because Unity
	/// only destroys the object at the end of the frame.
	/// </summary>
	public bool RemoveBlock(int x, int y)
	{
		if (GetBlockBack(x, y) != null)
		{
			if (GetBlockBack(x, y)._objBlock != null)
			{
				if (GetBlockBack(x, y)._objBlock.SkipPang)
				{
					return false;
				}
				Block._listBlock.Remove(GetBlockBack(x, y)._objBlock);
				UnityEngine.Object.Destroy(GetBlockBack(x, y)._objBlock.gameObject);
				GetBlockBack(x, y)._objBlock = null;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Turns the block in this cell and in each of its eight neighbours into its black form with
	/// `GetBlackType`. A type is skipped when its enum name already contains "Black", so calling
	/// this twice does not convert a block again.
	/// </summary>
	public void ShorkBlock(int indexX, int indexY)
	{
		BlockBackData blockBack = GetBlockBack(indexX, indexY);
		List<BlockBackData> list = new List<BlockBackData>();
		if (blockBack._objBlock != null && !blockBack._objBlock.Type.ToString().Contains("Black"))
		{
			blockBack._objBlock.Type = GetBlackType(blockBack._objBlock.Type, blockBack._objBlock.Item);
		}
		// Each neighbour is first tested with `GetBlockBackCheckExtend` and then fetched with
		// `GetBlockBack` at the same `(dx, dy)` offset. Only cells that pass the test join the
		// list.
		if (GetBlockBackCheckExtend(indexX, indexY, 1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, 1));
		}
		if (GetBlockBackCheckExtend(indexX, indexY, -1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, -1));
		}
		if (GetBlockBackCheckExtend(indexX, indexY, 0, 1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, 0, 1));
		}
		if (GetBlockBackCheckExtend(indexX, indexY, 0, -1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, 0, -1));
		}
		if (GetBlockBackCheckExtend(indexX, indexY, 1, 1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, 1, 1));
		}
		if (GetBlockBackCheckExtend(indexX, indexY, 1, -1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, 1, -1));
		}
		if (GetBlockBackCheckExtend(indexX, indexY, -1, 1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, -1, 1));
		}
		if (GetBlockBackCheckExtend(indexX, indexY, -1, -1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, -1, -1));
		}
		foreach (BlockBackData item in list)
		{
			if (item._objBlock != null && !item._objBlock.Type.ToString().Contains("Black"))
			{
				item._objBlock.Type = GetBlackType(item._objBlock.Type, item._objBlock.Item);
			}
		}
		list.Clear();
	}

	/// <summary>
	/// Replaces the centre tile with a full plant, then gives each of the eight neighbours that
	/// holds a tile a random chance of growing a smaller plant.
	/// </summary>
	public void PlantFarm(int indexX, int indexY)
	{
		BlockBackData blockBack = GetBlockBack(indexX, indexY);
		List<BlockBackData> list = new List<BlockBackData>();
		if (blockBack._objBlock != null)
		{
			// `MakePlant` already removes the centre tile, so the next `RemoveBlock` finds an
			// empty cell and only returns true.
			MakePlant(indexX, indexY);
			RemoveBlock(indexX, indexY);
		}
		// Neighbours are filtered with a plain null check from `GetBlockBack`, unlike the
		// `GetBlockBackCheckExtend` test in `ShorkBlock`.
		if (GetBlockBack(indexX, indexY, 1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, 1));
		}
		if (GetBlockBack(indexX, indexY, -1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, -1));
		}
		if (GetBlockBack(indexX, indexY, 0, 1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, 0, 1));
		}
		if (GetBlockBack(indexX, indexY, 0, -1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, 0, -1));
		}
		if (GetBlockBack(indexX, indexY, 1, 1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, 1, 1));
		}
		if (GetBlockBack(indexX, indexY, 1, -1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, 1, -1));
		}
		if (GetBlockBack(indexX, indexY, -1, 1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, -1, 1));
		}
		if (GetBlockBack(indexX, indexY, -1, -1) != null)
		{
			list.Add(GetBlockBack(indexX, indexY, -1, -1));
		}
		// Every pass removes the picked entry, so each neighbour is visited once, in random order,
		// and the loop ends when the list is empty.
		while (list.Count != 0)
		{
			int index = UnityEngine.Random.Range(0, list.Count);
			if (list[index]._objBlock == null)
			{
				list.RemoveAt(index);
				continue;
			}
			// `Range(0, 10)` returns 0 to 9, and five of those ten values are even, so each
			// neighbour with a tile gets a plant half the time. `Range(1, 3)` has an exclusive
			// upper bound, which gives a count of 1 or 2.
			int num = UnityEngine.Random.Range(0, 10);
			if (num % 2 == 0)
			{
				int count = UnityEngine.Random.Range(1, 3);
				MakePlant(list[index]._objBlock._indexX, list[index]._objBlock._indexY, count);
			}
			list.RemoveAt(index);
		}
	}

	/// <summary>
	/// Makes up to 100 random tries and places a magma on the first cell that can be eaten. If none
	/// pass, no magma is made. Both `Range` calls exclude the upper bound. For example, with
	/// `minWCount` 0 and `maxWCount` 9, x falls in 1..7, and y runs from `minHCount + 4` to
	/// `maxHCount - 1`.
	/// </summary>
	public void CreateMagma()
	{
		for (int i = 0; i < 100; i++)
		{
			int x = UnityEngine.Random.Range(Global.minWCount + 1, Global.maxWCount - 1);
			int y = UnityEngine.Random.Range(Global.minHCount + 4, Global.maxHCount);
			if (GetBlockBackCheckExtend(x, y) != null && IsEnableEatBlock(x, y))
			{
				MakeMagma(x, y);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the four side cells, in the order x+1, x-1, y+1, y-1, that pass `IsEnableEatBlock`.
	/// The list is empty when none do.
	/// </summary>
	private List<Vector2> CheckWaterMakerSide(int x, int y)
	{
		List<Vector2> list = new List<Vector2>();
		if (IsEnableEatBlock(x + 1, y))
		{
			list.Add(new Vector2(x + 1, y));
		}
		if (IsEnableEatBlock(x - 1, y))
		{
			list.Add(new Vector2(x - 1, y));
		}
		if (IsEnableEatBlock(x, y + 1))
		{
			list.Add(new Vector2(x, y + 1));
		}
		if (IsEnableEatBlock(x, y - 1))
		{
			list.Add(new Vector2(x, y - 1));
		}
		return list;
	}

	/// <summary>
	/// Checks the bounds first, so `GetBlockBack` is only reached for indices inside `[min, max)`.
	/// The cell must hold a movable tile with no water, magma, slime or net. Keys, dolls, the six
	/// plain black animals, time bombs and crack makers are refused. Black line and black bomb
	/// types are not in the refused list.
	/// </summary>
	private bool IsEnableEatBlock(int x, int y)
	{
		if (x < Global.maxWCount && x >= Global.minWCount && y < Global.maxHCount && y >= Global.minHCount && GetBlockBack(x, y) != null && GetBlockBack(x, y)._objBlock != null && GetBlockBack(x, y)._water == null && GetBlockBack(x, y)._magma == null && GetBlockBack(x, y)._slime == null && GetBlockBack(x, y)._objBlock.Item != BlockItem.eTimeBomb && GetBlockBack(x, y)._netPlants == null && GetBlockBack(x, y)._move && GetBlockBack(x, y)._objBlock.Type != BlockType.blockKey && GetBlockBack(x, y)._objBlock.Type != BlockType.blockDoll && GetBlockBack(x, y)._objBlock.Type != BlockType.Black_Bear && GetBlockBack(x, y)._objBlock.Type != BlockType.Black_Kangaroo && GetBlockBack(x, y)._objBlock.Type != BlockType.Black_Rabbit && GetBlockBack(x, y)._objBlock.Type != BlockType.Black_Tiger && GetBlockBack(x, y)._objBlock.Type != BlockType.Black_Wildpig && GetBlockBack(x, y)._objBlock.Type != BlockType.Black_Wolf && GetBlockBack(x, y)._objBlock.Item != BlockItem.eSmallTimeBomb && GetBlockBack(x, y)._objBlock.Item != BlockItem.eLargeTimeBomb && GetBlockBack(x, y)._objBlock.Item != BlockItem.eBlockCrackMaker)
		{
			return true;
		}
		return false;
	}
}

/*
 * Finds swaps on the board that would make a match, stores them as move hints, and flashes one of
 * them. It also holds lookup tables that turn numeric codes and type/item pairs into block types,
 * items, names and black variants. SearchMatchBlock walks the grid and appends each candidate
 * through AddMatchList into the shared _listMatchBlock. ShowMatchBlock picks a random entry from
 * that list, drops entries whose cells no longer hold blocks, and lights up the cells of the one
 * it keeps. SearchMatchBlock never empties the list itself, so old entries remain unless
 * ClearMatchList runs first. CheckSpecialBlockType decides which blocks the search leaves out.
 */
using UnityEngine;

public partial class ManagerBlock : MonoBehaviour
{
	/// <summary>
	/// Returns true when this call appended at least one hint. opt is passed to every GetBlockType
	/// and GetBlockTypeCheckExtend call here and is used nowhere else. Coordinates are (x = j, y =
	/// i); a move toward y - 1 is recorded as Way.UP and a move toward y + 1 as Way.DOWN.
	/// </summary>
	public bool SearchMatchBlock(int opt = 0)
	{
		bool result = false;
		// Rows skip two cells at each end and columns skip one, but the patterns below still look
		// up to three cells away from (j, i).
		for (int i = Global.minHCount + 2; i < Global.maxHCount - 2; i++)
		{
			for (int j = Global.minWCount + 1; j < Global.maxWCount - 1; j++)
			{
				// GetBlockBack with zero offsets gives the cell at (j, i); a missing cell or a
				// cell without a block is skipped.
				BlockBackData blockBack = GetBlockBack(j, i, 0, 0);
				if (blockBack != null && blockBack._objBlock != null)
				{
					// A cell is examined when neither its type nor its item is on the special
					// lists, or when its item is one of the eleven listed here. These are the same
					// eleven items as CheckSpecialBlockType's item list, so a block holding one of
					// them is examined even if its type is special.
					if (!this.CheckSpecialBlockType(blockBack._objBlock.Type, blockBack._objBlock.Item, BlockCheckType.All) || blockBack._objBlock.Item == BlockItem.eTimeBomb || blockBack._objBlock.Item == BlockItem.eLargeTimeBomb || blockBack._objBlock.Item == BlockItem.eSmallTimeBomb || blockBack._objBlock.Item == BlockItem.eBlockCrackMaker || blockBack._objBlock.Item == BlockItem.eSeed || blockBack._objBlock.Item == BlockItem.eLockBlock || blockBack._objBlock.Item == BlockItem.eLockChangeBlock || blockBack._objBlock.Item == BlockItem.eLockBomb || blockBack._objBlock.Item == BlockItem.eLockLineH || blockBack._objBlock.Item == BlockItem.eLockLineW || blockBack._objBlock.Item == BlockItem.eAppleBomb)
					{
						// A movable rainbow block pairs with any adjacent block that passes the
						// special check, giving one entry per open side. The rainbow is stored as
						// position 0 and the neighbour twice, as positions 1 and 2, because the
						// swap touches only two cells; index 0 marks the rainbow as the mover.
						if (this.GetBlockType(j, i, opt) == BlockType.blockRainbow && this.CanMovePos(j, i, 0, 0))
						{
							BlockBackData blockBackCheckExtend = GetBlockBackCheckExtend(j, i, 1, 0);
							// A side counts as open only when neither cell has a wall flag on the
							// shared edge. For a move right, that means the neighbour's left side
							// and this cell's right side.
							if (blockBackCheckExtend != null && blockBackCheckExtend._objBlock != null && !this.CheckSpecialBlockType(blockBackCheckExtend._objBlock.Type, blockBack._objBlock.Item, BlockCheckType.All) && this.CanMovePos(j, i, 1, 0) && !GetBlockBack(j, i, 1, 0)._sideBlockLeft && !GetBlockBack(j, i, 0, 0)._sideBlockRight)
							{
								this.AddMatchList(j, i, j + 1, i, j + 1, i, 0, Way.RIGHT);
								result = true;
							}
							blockBackCheckExtend = GetBlockBackCheckExtend(j, i, -1, 0);
							if (blockBackCheckExtend != null && blockBackCheckExtend._objBlock != null && !this.CheckSpecialBlockType(blockBackCheckExtend._objBlock.Type, blockBack._objBlock.Item, BlockCheckType.All) && this.CanMovePos(j, i, -1, 0) && !GetBlockBack(j, i, -1, 0)._sideBlockRight && !GetBlockBack(j, i, 0, 0)._sideBlockLeft)
							{
								this.AddMatchList(j, i, j - 1, i, j - 1, i, 0, Way.LEFT);
								result = true;
							}
							blockBackCheckExtend = GetBlockBackCheckExtend(j, i, 0, -1);
							if (blockBackCheckExtend != null && blockBackCheckExtend._objBlock != null && !this.CheckSpecialBlockType(blockBackCheckExtend._objBlock.Type, blockBack._objBlock.Item, BlockCheckType.All) && this.CanMovePos(j, i, 0, -1) && !GetBlockBack(j, i, 0, -1)._sideBlockDown && !GetBlockBack(j, i, 0, 0)._sideBlockUp)
							{
								this.AddMatchList(j, i, j, i - 1, j, i - 1, 0, Way.UP);
								result = true;
							}
							blockBackCheckExtend = GetBlockBackCheckExtend(j, i, 0, 1);
							if (blockBackCheckExtend != null && blockBackCheckExtend._objBlock != null && !this.CheckSpecialBlockType(blockBackCheckExtend._objBlock.Type, blockBack._objBlock.Item, BlockCheckType.All) && this.CanMovePos(j, i, 0, 1) && !GetBlockBack(j, i, 0, 1)._sideBlockUp && !GetBlockBack(j, i, 0, 0)._sideBlockDown)
							{
								this.AddMatchList(j, i, j, i + 1, j, i + 1, 0, Way.DOWN);
								result = true;
							}
						}
						else
						{
							// Two adjacent normal-type blocks whose items both pass CheckBombBlock
							// form a hint on their own. The current cell fills positions 0 and 1,
							// the neighbour fills position 2, and index 0 carries the direction
							// toward the neighbour.
							if (this.CheckNormalBlock(this.GetBlockType(blockBack._indexX, blockBack._indexY, opt)) && this.CheckBombBlock(blockBack._objBlock.Item) && this.CanMovePos(j, i, 0, 0))
							{
								BlockBackData blockBackCheckExtend2 = GetBlockBackCheckExtend(j, i, 1, 0);
								// Movability is checked on the neighbour's own cell, using its
								// block's _indexX and _indexY, as well as on (j, i) above.
								if (blockBackCheckExtend2 != null && blockBackCheckExtend2._objBlock != null && this.CheckNormalBlock(this.GetBlockType(blockBackCheckExtend2._indexX, blockBackCheckExtend2._indexY, opt)) && this.CheckBombBlock(blockBackCheckExtend2._objBlock.Item) && this.CanMovePos(blockBackCheckExtend2._objBlock._indexX, blockBackCheckExtend2._objBlock._indexY, 0, 0) && !blockBackCheckExtend2._sideBlockLeft && !blockBack._sideBlockRight)
								{
									this.AddMatchList(j, i, j, i, j + 1, i, 0, Way.RIGHT);
									result = true;
								}
								blockBackCheckExtend2 = GetBlockBackCheckExtend(j, i, -1, 0);
								if (blockBackCheckExtend2 != null && blockBackCheckExtend2._objBlock != null && this.CheckNormalBlock(this.GetBlockType(blockBackCheckExtend2._indexX, blockBackCheckExtend2._indexY, opt)) && this.CheckBombBlock(blockBackCheckExtend2._objBlock.Item) && this.CanMovePos(blockBackCheckExtend2._objBlock._indexX, blockBackCheckExtend2._objBlock._indexY, 0, 0) && !blockBackCheckExtend2._sideBlockRight && !blockBack._sideBlockLeft)
								{
									this.AddMatchList(j, i, j, i, j - 1, i, 0, Way.LEFT);
									result = true;
								}
								blockBackCheckExtend2 = GetBlockBackCheckExtend(j, i, 0, 1);
								if (blockBackCheckExtend2 != null && blockBackCheckExtend2._objBlock != null && this.CheckNormalBlock(this.GetBlockType(blockBackCheckExtend2._indexX, blockBackCheckExtend2._indexY, opt)) && this.CheckBombBlock(blockBackCheckExtend2._objBlock.Item) && this.CanMovePos(blockBackCheckExtend2._objBlock._indexX, blockBackCheckExtend2._objBlock._indexY, 0, 0) && !blockBackCheckExtend2._sideBlockUp && !blockBack._sideBlockDown)
								{
									this.AddMatchList(j, i, j, i, j, i + 1, 0, Way.DOWN);
									result = true;
								}
								blockBackCheckExtend2 = GetBlockBackCheckExtend(j, i, 0, -1);
								if (blockBackCheckExtend2 != null && blockBackCheckExtend2._objBlock != null && this.CheckNormalBlock(this.GetBlockType(blockBackCheckExtend2._indexX, blockBackCheckExtend2._indexY, opt)) && this.CheckBombBlock(blockBackCheckExtend2._objBlock.Item) && this.CanMovePos(blockBackCheckExtend2._objBlock._indexX, blockBackCheckExtend2._objBlock._indexY, 0, 0) && !blockBackCheckExtend2._sideBlockDown && !blockBack._sideBlockUp)
								{
									this.AddMatchList(j, i, j, i, j, i - 1, 0, Way.UP);
									result = true;
								}
							}
							// Three-in-a-row search for the normal type t at (j, i). Each group
							// finds a second t next to or diagonal from it, then looks for a third
							// t one step from the target cell that would complete the line. The
							// block that would move into that target is recorded as the mover:
							// index 2 for straight lines, index 1 or 0 for diagonal groups.
							if (this.CheckNormalBlock(this.GetBlockType(blockBack._indexX, blockBack._indexY, opt)))
							{
								BlockType blockTypeCheckExtend = this.GetBlockType(blockBack._indexX, blockBack._indexY, opt);
								// Vertical line upward: (j, i) and (j, i - 1) match and (j, i - 2)
								// is the target. A t at (j - 1, i - 2) slides right, one at (j +
								// 1, i - 2) slides left, and one at (j, i - 3) slides down.
								// Example: t at (4,5), (4,4) and (3,3) gives the entry
								// (4,5),(4,4),(3,3), index 2, Way.RIGHT.
								if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 0, -1, opt) && this.CanMovePos(j, i, 0, -2))
								{
									// Walls are checked on the edge between the mover and the
									// target cell.
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -1, -2, opt) && this.CanMovePos(j, i, -1, -2) && !GetBlockBack(j, i, -1, -2)._sideBlockRight && !GetBlockBack(j, i, 0, -2)._sideBlockLeft)
									{
										this.AddMatchList(j, i, j, i - 1, j - 1, i - 2, 2, Way.RIGHT);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 1, -2, opt) && this.CanMovePos(j, i, 1, -2) && !GetBlockBack(j, i, 1, -2)._sideBlockLeft && !GetBlockBack(j, i, 0, -2)._sideBlockRight)
									{
										this.AddMatchList(j, i, j, i - 1, j + 1, i - 2, 2, Way.LEFT);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 0, -3, opt) && this.CanMovePos(j, i, 0, -3) && !GetBlockBack(j, i, 0, -3)._sideBlockDown && !GetBlockBack(j, i, 0, -2)._sideBlockUp)
									{
										this.AddMatchList(j, i, j, i - 1, j, i - 3, 2, Way.DOWN);
										result = true;
									}
								}
								// Mirror of the upward group for a line going downward: the target
								// is (j, i + 2), and the movers sit beside it or at (j, i + 3)
								// moving up.
								if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 0, 1, opt) && this.CanMovePos(j, i, 0, 2))
								{
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -1, 2, opt) && this.CanMovePos(j, i, -1, 2) && !GetBlockBack(j, i, -1, 2)._sideBlockRight && !GetBlockBack(j, i, 0, 2)._sideBlockLeft)
									{
										this.AddMatchList(j, i, j, i + 1, j - 1, i + 2, 2, Way.RIGHT);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 1, 2, opt) && this.CanMovePos(j, i, 1, 2) && !GetBlockBack(j, i, 1, 2)._sideBlockLeft && !GetBlockBack(j, i, 0, 2)._sideBlockRight)
									{
										this.AddMatchList(j, i, j, i + 1, j + 1, i + 2, 2, Way.LEFT);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 0, 3, opt) && this.CanMovePos(j, i, 0, 3) && !GetBlockBack(j, i, 0, 3)._sideBlockUp && !GetBlockBack(j, i, 0, 2)._sideBlockDown)
									{
										this.AddMatchList(j, i, j, i + 1, j, i + 3, 2, Way.UP);
										result = true;
									}
								}
								// Horizontal line to the left: the target is (j - 2, i). Movers
								// sit above it (moving down), below it (moving up) or at (j - 3,
								// i) moving right.
								if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -1, 0, opt) && this.CanMovePos(j, i, -2, 0))
								{
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -2, -1, opt) && this.CanMovePos(j, i, -2, -1) && !GetBlockBack(j, i, -2, -1)._sideBlockDown && !GetBlockBack(j, i, -2, 0)._sideBlockUp)
									{
										this.AddMatchList(j, i, j - 1, i, j - 2, i - 1, 2, Way.DOWN);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -2, 1, opt) && this.CanMovePos(j, i, -2, 1) && !GetBlockBack(j, i, -2, 1)._sideBlockUp && !GetBlockBack(j, i, -2, 0)._sideBlockDown)
									{
										this.AddMatchList(j, i, j - 1, i, j - 2, i + 1, 2, Way.UP);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -3, 0, opt) && this.CanMovePos(j, i, -3, 0) && !GetBlockBack(j, i, -3, 0)._sideBlockRight && !GetBlockBack(j, i, -2, 0)._sideBlockLeft)
									{
										this.AddMatchList(j, i, j - 1, i, j - 3, i, 2, Way.RIGHT);
										result = true;
									}
								}
								// Horizontal line to the right: the target is (j + 2, i). Movers
								// sit above it, below it, or at (j + 3, i) moving left.
								if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 1, 0, opt) && this.CanMovePos(j, i, 2, 0))
								{
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 2, -1, opt) && this.CanMovePos(j, i, 2, -1) && !GetBlockBack(j, i, 2, -1)._sideBlockDown && !GetBlockBack(j, i, 2, 0)._sideBlockUp)
									{
										this.AddMatchList(j, i, j + 1, i, j + 2, i - 1, 2, Way.DOWN);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 2, 1, opt) && this.CanMovePos(j, i, 2, 1) && !GetBlockBack(j, i, 2, 1)._sideBlockUp && !GetBlockBack(j, i, 2, 0)._sideBlockDown)
									{
										this.AddMatchList(j, i, j + 1, i, j + 2, i + 1, 2, Way.UP);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 3, 0, opt) && this.CanMovePos(j, i, 3, 0) && !GetBlockBack(j, i, 3, 0)._sideBlockLeft && !GetBlockBack(j, i, 2, 0)._sideBlockRight)
									{
										this.AddMatchList(j, i, j + 1, i, j + 3, i, 2, Way.LEFT);
										result = true;
									}
								}
								// Diagonal groups: the second t sits at a corner, here (j + 1, i -
								// 1). Index 1 entries move that corner block into a cell beside
								// (j, i). Index 0 entries move (j, i) into a cell beside the
								// corner block.
								if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 1, -1, opt) && this.CanMovePos(j, i, 1, -1))
								{
									// Example: t at (j, i), (j + 1, i - 1) and (j + 2, i); the
									// corner block drops into (j + 1, i) to finish the row,
									// recorded as index 1, Way.DOWN. The same swap can be found
									// again when the scan reaches (j + 2, i) through its (-1, -1)
									// group, and nothing removes such repeats.
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 2, 0, opt) && this.CanMovePos(j, i, 1, 0) & !GetBlockBack(j, i, 1, 0)._sideBlockUp && !GetBlockBack(j, i, 1, -1)._sideBlockDown)
									{
										this.AddMatchList(j, i, j + 1, i - 1, j + 2, i, 1, Way.DOWN);
										result = true;
									}
									// Index 0 case: (j + 1, i - 1) and (j + 2, i - 1) already
									// match, and (j, i) moves up into (j, i - 1) to complete that
									// row. Both (j, i) and (j, i - 1) must be movable.
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 2, -1, opt) && this.CanMovePos(j, i, 0, -1) && this.CanMovePos(j, i, 0, 0) && !GetBlockBack(j, i, 0, -1)._sideBlockDown && !GetBlockBack(j, i, 0, 0)._sideBlockUp)
									{
										this.AddMatchList(j, i, j + 1, i - 1, j + 2, i - 1, 0, Way.UP);
										result = true;
									}
									// The corner block moves left into (j, i - 1), completing the
									// column (j, i), (j, i - 1), (j, i - 2).
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 0, -2, opt) && this.CanMovePos(j, i, 0, -1) && !GetBlockBack(j, i, 0, -1)._sideBlockRight && !GetBlockBack(j, i, 1, -1)._sideBlockLeft)
									{
										this.AddMatchList(j, i, j + 1, i - 1, j, i - 2, 1, Way.LEFT);
										result = true;
									}
									// (j, i) moves right into (j + 1, i), directly below the pair
									// at (j + 1, i - 2) and (j + 1, i - 1).
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 1, -2, opt) && this.CanMovePos(j, i, 1, 0) && this.CanMovePos(j, i, 0, 0) && !GetBlockBack(j, i, 1, 0)._sideBlockLeft && !GetBlockBack(j, i, 0, 0)._sideBlockRight)
									{
										this.AddMatchList(j, i, j + 1, i - 1, j + 1, i - 2, 0, Way.RIGHT);
										result = true;
									}
								}
								// The same four cases mirrored below-right: the corner at (j + 1,
								// i + 1) moves up or left, or (j, i) moves down or right.
								if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 1, 1, opt) && this.CanMovePos(j, i, 1, 1))
								{
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 2, 0, opt) && this.CanMovePos(j, i, 1, 0) && !GetBlockBack(j, i, 1, 1)._sideBlockUp && !GetBlockBack(j, i, 1, 0)._sideBlockDown)
									{
										this.AddMatchList(j, i, j + 1, i + 1, j + 2, i, 1, Way.UP);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 2, 1, opt) && this.CanMovePos(j, i, 0, 1) && this.CanMovePos(j, i, 0, 0) && !GetBlockBack(j, i, 0, 1)._sideBlockUp && !GetBlockBack(j, i, 0, 0)._sideBlockDown)
									{
										this.AddMatchList(j, i, j + 1, i + 1, j + 2, i + 1, 0, Way.DOWN);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 0, 2, opt) && this.CanMovePos(j, i, 0, 1) && !GetBlockBack(j, i, 0, 1)._sideBlockRight && !GetBlockBack(j, i, 1, 1)._sideBlockLeft)
									{
										this.AddMatchList(j, i, j + 1, i + 1, j, i + 2, 1, Way.LEFT);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 1, 2, opt) && this.CanMovePos(j, i, 1, 0) && this.CanMovePos(j, i, 0, 0) && !GetBlockBack(j, i, 1, 0)._sideBlockLeft && !GetBlockBack(j, i, 0, 0)._sideBlockRight)
									{
										this.AddMatchList(j, i, j + 1, i + 1, j + 1, i + 2, 0, Way.RIGHT);
										result = true;
									}
								}
								// Mirrored above-left: the corner at (j - 1, i - 1) moves right or
								// down, or (j, i) moves left or up.
								if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -1, -1, opt) && this.CanMovePos(j, i, -1, -1))
								{
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 0, -2, opt) && this.CanMovePos(j, i, 0, -1) && !GetBlockBack(j, i, 0, -1)._sideBlockLeft && !GetBlockBack(j, i, -1, -1)._sideBlockRight)
									{
										this.AddMatchList(j, i, j - 1, i - 1, j, i - 2, 1, Way.RIGHT);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -1, -2, opt) && this.CanMovePos(j, i, -1, 0) && this.CanMovePos(j, i, 0, 0) && !GetBlockBack(j, i, -1, 0)._sideBlockRight && !GetBlockBack(j, i, 0, 0)._sideBlockLeft)
									{
										this.AddMatchList(j, i, j - 1, i - 1, j - 1, i - 2, 0, Way.LEFT);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -2, 0, opt) && this.CanMovePos(j, i, -1, 0) && !GetBlockBack(j, i, -1, 0)._sideBlockUp && !GetBlockBack(j, i, -1, -1)._sideBlockDown)
									{
										this.AddMatchList(j, i, j - 1, i - 1, j - 2, i, 1, Way.DOWN);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -2, -1, opt) && this.CanMovePos(j, i, 0, -1) && this.CanMovePos(j, i, 0, 0) && !GetBlockBack(j, i, 0, -1)._sideBlockDown && !GetBlockBack(j, i, 0, 0)._sideBlockUp)
									{
										this.AddMatchList(j, i, j - 1, i - 1, j - 2, i - 1, 0, Way.UP);
										result = true;
									}
								}
								// Mirrored below-left: the corner at (j - 1, i + 1) moves up or
								// right, or (j, i) moves down or left.
								if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -1, 1, opt) && this.CanMovePos(j, i, -1, 1))
								{
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -2, 0, opt) && this.CanMovePos(j, i, -1, 0) && !GetBlockBack(j, i, -1, 0)._sideBlockDown && !GetBlockBack(j, i, -1, 1)._sideBlockUp)
									{
										this.AddMatchList(j, i, j - 1, i + 1, j - 2, i, 1, Way.UP);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -2, 1, opt) && this.CanMovePos(j, i, 0, 1) && this.CanMovePos(j, i, 0, 0) && !GetBlockBack(j, i, 0, 1)._sideBlockUp && !GetBlockBack(j, i, 0, 0)._sideBlockDown)
									{
										this.AddMatchList(j, i, j - 1, i + 1, j - 2, i + 1, 0, Way.DOWN);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, 0, 2, opt) && this.CanMovePos(j, i, 0, 1) && !GetBlockBack(j, i, -1, 1)._sideBlockRight && !GetBlockBack(j, i, 0, 1)._sideBlockLeft)
									{
										this.AddMatchList(j, i, j - 1, i + 1, j, i + 2, 1, Way.RIGHT);
										result = true;
									}
									if (blockTypeCheckExtend == GetBlockTypeCheckExtend(j, i, -1, 2, opt) && this.CanMovePos(j, i, -1, 0) && this.CanMovePos(j, i, 0, 0) && !GetBlockBack(j, i, -1, 0)._sideBlockRight && !GetBlockBack(j, i, 0, 0)._sideBlockLeft)
									{
										this.AddMatchList(j, i, j - 1, i + 1, j - 1, i + 2, 0, Way.LEFT);
										result = true;
									}
								}
							}
						}
					}
				}
			}
		}
		// Reports only what this call added; entries from earlier calls stay in the list either
		// way.
		return result;
	}

	/// <summary>
	/// Each entry holds three grid positions, the index (0 to 2) of the position whose block should
	/// move, and the direction of that move. ShowMatchBlock reads them back through _listBlockPos,
	/// index and way.
	/// </summary>
	private void AddMatchList(int x1, int y1, int x2, int y2, int x3, int y3, int index, Way way)
	{
		this._listMatchBlock.Add(new MatchBlock(x1, y1, x2, y2, x3, y3, index, way));
	}

	/// <summary>
	/// Picks one stored hint at random, flashes its cells, and gives the mover a direction in
	/// _blockWay. Returns at once on an empty list.
	/// </summary>
	private void ShowMatchBlock()
	{
		if (this._listMatchBlock.Count == 0)
		{
			return;
		}
		int index;
		// An entry whose three positions no longer all hold a block is removed, _checkMoveBlcok is
		// set, and another random entry is tried. Each failed try shrinks the list, so the loop
		// ends on a valid entry or on an empty list.
		for (;;)
		{
			index = UnityEngine.Random.Range(0, this._listMatchBlock.Count);
			if (GetBlockCheckExtend((int)this._listMatchBlock[index]._listBlockPos[0].x, (int)this._listMatchBlock[index]._listBlockPos[0].y, 0, 0) != null && GetBlockCheckExtend((int)this._listMatchBlock[index]._listBlockPos[1].x, (int)this._listMatchBlock[index]._listBlockPos[1].y, 0, 0) != null && GetBlockCheckExtend((int)this._listMatchBlock[index]._listBlockPos[2].x, (int)this._listMatchBlock[index]._listBlockPos[2].y, 0, 0) != null)
			{
				break;
			}
			this._listMatchBlock.RemoveAt(index);
			this._checkMoveBlcok = true;
			if (this._listMatchBlock.Count == 0)
			{
				return;
			}
		}
		// Every listed cell is flashed and its _blockWay reset to zero before the position at the
		// entry's index gets the vector for its direction.
		for (int i = 0; i < 3; i++)
		{
			Block blockCheckExtend = GetBlockCheckExtend((int)this._listMatchBlock[index]._listBlockPos[i].x, (int)this._listMatchBlock[index]._listBlockPos[i].y, 0, 0);
			blockCheckExtend._blockWay = Vector3.zero;
			blockCheckExtend.flash = true;
			if (this._listMatchBlock[index].index == i)
			{
				if (this._listMatchBlock[index].way == Way.UP)
				{
					blockCheckExtend._blockWay = Vector3.up;
				}
				else if (this._listMatchBlock[index].way == Way.DOWN)
				{
					blockCheckExtend._blockWay = Vector3.down;
				}
				else if (this._listMatchBlock[index].way == Way.LEFT)
				{
					blockCheckExtend._blockWay = Vector3.left;
				}
				else if (this._listMatchBlock[index].way == Way.RIGHT)
				{
					blockCheckExtend._blockWay = Vector3.right;
				}
			}
		}
	}

	/// <summary>
	/// Flashes go off before the list is emptied, so cells lit by ShowMatchBlock are not left
	/// flashing once their hint is gone.
	/// </summary>
	public void ClearMatchList()
	{
		this.OffBlockFlash();
		this._listMatchBlock.Clear();
	}

	/// <summary>
	/// Turns off flash on every block in Block._listBlock. In battle mode this happens only once
	/// ManagerBlock._endBattleEvent is set; until then the call leaves all flashes as they are.
	/// </summary>
	public void OffBlockFlash()
	{
		if (IsSetClearType(GameClearType.BATTLE_MODE))
		{
			if (ManagerBlock._endBattleEvent)
			{
				foreach (Block block in Block._listBlock)
				{
					block.flash = false;
				}
			}
		}
		else
		{
			foreach (Block block2 in Block._listBlock)
			{
				block2.flash = false;
			}
		}
	}

	/// <summary>
	/// checkType picks the lists to test: Type tests only the block type, Item only the item, and
	/// All tests both. A hit in any tested list returns true. The search uses All, so a block
	/// counts as special if either its type or its item is listed.
	/// </summary>
	public bool CheckSpecialBlockType(BlockType type, BlockItem item, BlockCheckType checkType = BlockCheckType.All)
	{
		if ((checkType == BlockCheckType.Type || checkType == BlockCheckType.All) && (type == BlockType.blockApple || type == BlockType.blockDoll || type == BlockType.blockKey || type == BlockType.blockClock || type == BlockType.blockMagma || type == BlockType.blockCherry5 || type == BlockType.blockCherry10 || type == BlockType.blockDuck || type == BlockType.blockCandy || type == BlockType.blockAnimalCall || type == BlockType.blockLaboratoryAnimal || type == BlockType.plantPot || type == BlockType.applePlantPot || type == BlockType.waterPlantPot || type == BlockType.plant || type == BlockType.blockHP20 || type == BlockType.blockHP50 || type == BlockType.blockSkill01 || type == BlockType.blockBee || type == BlockType.blockHoney || type == BlockType.blockIceApple || type == BlockType.blockEvent || type == BlockType.blockTreasure || type == BlockType.blockVine || type == BlockType.blockVineFlower || type == BlockType.keyPlantPot))
		{
			return true;
		}
		if ((checkType == BlockCheckType.Item || checkType == BlockCheckType.All) && (item == BlockItem.eTimeBomb || item == BlockItem.eSmallTimeBomb || item == BlockItem.eLargeTimeBomb || item == BlockItem.eAppleBomb || item == BlockItem.eSeed || item == BlockItem.eLockBlock || item == BlockItem.eLockChangeBlock || item == BlockItem.eLockBomb || item == BlockItem.eLockLineH || item == BlockItem.eLockLineW || item == BlockItem.eBlockCrackMaker))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns a name for each of the six animal types and null for every other type, so the result
	/// needs a null check before use.
	/// </summary>
	public string GetAttribute(BlockType type)
	{
		switch (type)
		{
		case BlockType.blockRabbit:
			return "Rabbit";
		case BlockType.blockBear:
			return "Bear";
		case BlockType.blockKangaroo:
			return "Kangaroo";
		case BlockType.blockTiger:
			return "Tiger";
		case BlockType.blockWolf:
			return "Wolf";
		case BlockType.blockWildpig:
			return "Wildpig";
		default:
			return null;
		}
	}

	/// <summary>
	/// Turns a numeric code into a block type through a fixed table: 1 to 6 give the six animals, 7
	/// gives eNum, and the other listed codes give rainbow and special types. Any unlisted code,
	/// such as 0 or 8 to 13, returns eNone. This one-argument overload is separate from
	/// GetBlockType(x, y, opt) used in the search.
	/// </summary>
	public BlockType GetBlockType(int i)
	{
		switch (i)
		{
		case 1:
			return BlockType.blockRabbit;
		case 2:
			return BlockType.blockBear;
		case 3:
			return BlockType.blockKangaroo;
		case 4:
			return BlockType.blockTiger;
		case 5:
			return BlockType.blockWolf;
		case 6:
			return BlockType.blockWildpig;
		case 7:
			return BlockType.eNum;
		case 14:
			return BlockType.blockRainbow;
		case 15:
			return BlockType.blockKey;
		case 16:
			return BlockType.blockApple;
		case 17:
			return BlockType.blockDoll;
		case 18:
			return BlockType.blockClock;
		case 21:
			return BlockType.blockCherry5;
		case 22:
			return BlockType.blockCherry10;
		case 23:
			return BlockType.blockDuck;
		case 46:
			return BlockType.blockAnimalCall;
		case 47:
			return BlockType.blockCandy;
		case 52:
			return BlockType.applePlantPot;
		case 59:
			return BlockType.blockEvent;
		case 61:
			return BlockType.blockTreasure;
		case 62:
			return BlockType.blockVine;
		case 63:
			return BlockType.blockVineFlower;
		default:
			return BlockType.eNone;
		}
	}

	/// <summary>
	/// Turns a numeric item code into a BlockItem; the cases are not in code order, for example 27
	/// gives eMoveRight and 28 gives eMoveLeft3. Code 0 and every unlisted code both give eNormal,
	/// the latter through result.
	/// </summary>
	public BlockItem GetBlockItem(int in_item)
	{
		BlockItem result = BlockItem.eNormal;
		switch (in_item)
		{
		case 0:
			return BlockItem.eNormal;
		case 1:
			return BlockItem.eBomb;
		case 2:
			return BlockItem.eLineH;
		case 3:
			return BlockItem.eLineV;
		case 4:
			return BlockItem.eRainbow;
		case 22:
			return BlockItem.eTimeBomb;
		case 25:
			return BlockItem.eCactus;
		case 26:
			return BlockItem.eMoveLeft;
		case 28:
			return BlockItem.eMoveLeft3;
		case 27:
			return BlockItem.eMoveRight;
		case 29:
			return BlockItem.eMoveRight3;
		case 6:
			return BlockItem.blockRabbit;
		case 7:
			return BlockItem.blockBear;
		case 8:
			return BlockItem.blockKangaroo;
		case 9:
			return BlockItem.blockTiger;
		case 10:
			return BlockItem.blockWolf;
		case 11:
			return BlockItem.blockWildpig;
		case 24:
			return BlockItem.eLargeTimeBomb;
		case 23:
			return BlockItem.eSmallTimeBomb;
		case 30:
			return BlockItem.eBlockCrackMaker;
		case 31:
			return BlockItem.eAppleBomb;
		case 34:
			return BlockItem.eSeed;
		case 33:
			return BlockItem.eLockBlock;
		case 38:
			return BlockItem.eLockChangeBlock;
		case 35:
			return BlockItem.eLockBomb;
		case 36:
			return BlockItem.eLockLineH;
		case 37:
			return BlockItem.eLockLineW;
		default:
			return result;
		}
	}

	/// <summary>
	/// Returns the type's own name for eNormal. For eLineH, eLineV or eBomb it returns a shared
	/// black sprite name when the type's name contains "Black". For any other item it returns
	/// "Black_Rainbow" only when the type is Black_Rainbow. Everything else gives null, for example
	/// (Black_LineHRabbit, eLineH) gives "Black_lineH" but (blockRabbit, eLineH) gives null.
	/// </summary>
	public string GetBlackTypeSpriteName(BlockType type, BlockItem item)
	{
		if (item == BlockItem.eNormal)
		{
			return type.ToString();
		}
		if (item == BlockItem.eLineH)
		{
			if (type.ToString().Contains("Black"))
			{
				return "Black_lineH";
			}
		}
		else if (item == BlockItem.eLineV)
		{
			if (type.ToString().Contains("Black"))
			{
				return "Black_lineV";
			}
		}
		else if (item == BlockItem.eBomb)
		{
			if (type.ToString().Contains("Black"))
			{
				return "Black_Bomb";
			}
		}
		else if (type == BlockType.Black_Rainbow)
		{
			return "Black_Rainbow";
		}
		return null;
	}

	/// <summary>
	/// Maps an animal type and its item to the matching black type. eNormal picks the plain black
	/// animal, eLineH, eLineV and eBomb pick the black animal for that item, and eRainbow gives
	/// Black_Rainbow whatever the type. Example: (blockTiger, eBomb) gives Black_BombTiger.
	/// </summary>
	public BlockType GetBlackType(BlockType type, BlockItem item)
	{
		if (item == BlockItem.eNormal)
		{
			switch (type)
			{
			case BlockType.blockRabbit:
				return BlockType.Black_Rabbit;
			case BlockType.blockBear:
				return BlockType.Black_Bear;
			case BlockType.blockKangaroo:
				return BlockType.Black_Kangaroo;
			case BlockType.blockTiger:
				return BlockType.Black_Tiger;
			case BlockType.blockWolf:
				return BlockType.Black_Wolf;
			case BlockType.blockWildpig:
				return BlockType.Black_Wildpig;
			}
		}
		else
		{
			switch (item)
			{
			case BlockItem.eLineH:
				if (type == BlockType.blockRabbit)
				{
					return BlockType.Black_LineHRabbit;
				}
				if (type == BlockType.blockBear)
				{
					return BlockType.Black_LineHBear;
				}
				if (type == BlockType.blockKangaroo)
				{
					return BlockType.Black_LineHKangaroo;
				}
				if (type == BlockType.blockTiger)
				{
					return BlockType.Black_LineHTiger;
				}
				if (type == BlockType.blockWolf)
				{
					return BlockType.Black_LineHWolf;
				}
				if (type == BlockType.blockWildpig)
				{
					return BlockType.Black_LineHWildpig;
				}
				// A non-animal type with a line or bomb item breaks out of the switch and ends at
				// the eNone return, as does any other item.
				break;
			case BlockItem.eLineV:
				if (type == BlockType.blockRabbit)
				{
					return BlockType.Black_LineVRabbit;
				}
				if (type == BlockType.blockBear)
				{
					return BlockType.Black_LineVBear;
				}
				if (type == BlockType.blockKangaroo)
				{
					return BlockType.Black_LineVKangaroo;
				}
				if (type == BlockType.blockTiger)
				{
					return BlockType.Black_LineVTiger;
				}
				if (type == BlockType.blockWolf)
				{
					return BlockType.Black_LineVWolf;
				}
				if (type == BlockType.blockWildpig)
				{
					return BlockType.Black_LineVWildpig;
				}
				break;
			case BlockItem.eBomb:
				if (type == BlockType.blockRabbit)
				{
					return BlockType.Black_BombRabbit;
				}
				if (type == BlockType.blockBear)
				{
					return BlockType.Black_BombBear;
				}
				if (type == BlockType.blockKangaroo)
				{
					return BlockType.Black_BombKangaroo;
				}
				if (type == BlockType.blockTiger)
				{
					return BlockType.Black_BombTiger;
				}
				if (type == BlockType.blockWolf)
				{
					return BlockType.Black_BombWolf;
				}
				if (type == BlockType.blockWildpig)
				{
					return BlockType.Black_BombWildpig;
				}
				break;
			case BlockItem.eRainbow:
				return BlockType.Black_Rainbow;
			}
		}
		return BlockType.eNone;
	}
}

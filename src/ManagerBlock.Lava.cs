/*
 * Provides board-wide operations on the _blockBack grid. These cover marking neighbours of a
 * popped cell as PANG, counting block types and items, re-rolling normal blocks so no ready-made
 * line of three remains, and turning random normal blocks into plants or HP blocks. Lava cells are
 * drawn from a 4-bit mask of orthogonal lava neighbours plus a second 4-bit mask of diagonal lava
 * neighbours; SetLava recomputes a cell and its eight neighbours so that their sprite names stay
 * consistent. A two-phase type change runs through TempType: SetBlockType or ResetAllNormalCandy
 * with opt 1, or CopyBlockTypeToBLockTempType, fills TempType, and CoShowAllBlock with opt 1 later
 * copies TempType back into Type as it reveals each block. HideAllBlock and CoShowAllBlock sweep
 * the grid one diagonal at a time with a 0.03 second pause between diagonals, so blocks vanish or
 * appear as a wave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ManagerBlock : MonoBehaviour {

    /* Pang */
    void checkBlockPang(int x, int y, int _uniqueIndex, bool takeEffectbomb, BlockType _blockType)
    {
        // Marks the four orthogonal neighbours of (x, y) as PANG when they hold a block of
        // _blockType, looked up through GetBlockBackCheckExtend with offsets (1,0), (-1,0), (0,1)
        // and (0,-1). A neighbour whose _pangUniqueIndex already equals _uniqueIndex is left
        // alone, so one pang chain cannot mark the same block twice. When takeEffectbomb is true
        // every check fails and nothing changes. Missing cells and cells without a block are
        // skipped.
        BlockBackData blockBack;
        blockBack = GetBlockBackCheckExtend(x, y, 1, 0);
        if (blockBack != null && takeEffectbomb == false && blockBack._objBlock != null)
            if (blockBack._objBlock.Type == _blockType)
                if (blockBack._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    // Stamping the index before changing State means a later call that carries the
                    // same index sees this block as already handled.
                    blockBack._objBlock._pangUniqueIndex = _uniqueIndex;
                    blockBack._objBlock.State = BlockState.PANG;
                }
        
        blockBack = GetBlockBackCheckExtend(x, y, -1, 0);
        if (blockBack != null && takeEffectbomb == false && blockBack._objBlock != null)
            if (blockBack._objBlock.Type == _blockType)
                if (blockBack._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    blockBack._objBlock._pangUniqueIndex = _uniqueIndex;
                    blockBack._objBlock.State = BlockState.PANG;
                }

        blockBack = GetBlockBackCheckExtend(x, y, 0, 1);
        if (blockBack != null && takeEffectbomb == false && blockBack._objBlock != null)
            if (blockBack._objBlock.Type == _blockType)
                if (blockBack._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    blockBack._objBlock._pangUniqueIndex = _uniqueIndex;
                    blockBack._objBlock.State = BlockState.PANG;
                }

        blockBack = GetBlockBackCheckExtend(x, y, 0, -1);
        if (blockBack != null && takeEffectbomb == false && blockBack._objBlock != null)
            if (blockBack._objBlock.Type == _blockType)
                if (blockBack._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    blockBack._objBlock._pangUniqueIndex = _uniqueIndex;
                    blockBack._objBlock.State = BlockState.PANG;
                }
    }

    /// <summary>
    /// Scans every row from 0 to maxHCount-1, but only columns minWCount+1 through maxWCount-2, so
    /// the outermost column on each side is never counted. Each lookup's result is dereferenced
    /// directly, so every cell in that range must resolve to a BlockBackData.
    /// </summary>
    public int SearchTypeCountOnScreen(BlockType type)
    {
        int count = 0;

        for (int y = 0; y < Global.maxHCount; y++)
            for (int x = Global.minWCount + 1; x < Global.maxWCount - 1; x++)
            {
                var blockBack = GetBlockBackCheckExtend(x, y, 0, 0);
                if (blockBack._objBlock != null && blockBack._objBlock.Type == type)
                    count++;
            }

        return count;
    }

    /// <summary>
    /// Uses the same scan area as SearchTypeCountOnScreen but matches on Item instead of Type;
    /// passing BlockItem.eNone counts blocks that carry no item.
    /// </summary>
    public int SearchItemCountOnScreen(BlockItem item)
    {
        int count = 0;
        for (int y = 0; y < Global.maxHCount; y++)
            for (int x = Global.minWCount + 1; x < Global.maxWCount - 1; x++)
            {
                var blockBack = GetBlockBackCheckExtend(x, y, 0, 0);
                if (blockBack._objBlock != null && blockBack._objBlock.Item == item)
                    count++;
            }

        return count;
    }

    /// <summary>
    /// Pops the four orthogonal neighbours of (x, y) whatever their type; the centre cell itself is
    /// not touched. A neighbour holding a block is stamped with pangUniqueIndex, flagged
    /// _takeEffectBomb and set to PANG, and a score label is created at its local position. A
    /// neighbour with no block but an EventPlant whose _count is 0 receives OnPang instead. One
    /// pang sound plays at the end of the call, not one per neighbour.
    /// </summary>
    public void CrossBlockPang(int x, int y, int pangUniqueIndex)
    {
        // Each branch overwrites pos with its own neighbour's position before the label is
        // created, so the value never carries over between neighbours.
        Vector3 pos = Vector3.zero;

        BlockBackData bb = GetBlockBack(x, y, 1, 0);
        if (bb != null)
        {
            if (bb._objBlock != null)
            {
                pos = bb._objBlock.transform.localPosition;

                bb._objBlock._pangUniqueIndex = pangUniqueIndex;
                bb._objBlock._takeEffectBomb = true;
                bb._objBlock.State = BlockState.PANG;
                ManagerGameUI.instanse.CreateScoreLabel(pos, 80, new Vector3(255, 255, 255), 1);
                // The static score is zeroed after each label, so every popped neighbour starts
                // from 0.
                ManagerBlock.score = 0;
            }
            else if (bb._plant != null)
            {
                // Only an EventPlant with _count exactly 0 reacts; other plant types and nonzero
                // counts are left unchanged.
                if (bb._plant.type == PlantsType.EventPlant)
                    if (bb._plant._count == 0)
                        bb._plant.OnPang();
            }
        }

        bb = GetBlockBack(x, y, -1, 0);
        if (bb != null)
        {
            if (bb._objBlock != null)
            {
                pos = bb._objBlock.transform.localPosition;

                bb._objBlock._pangUniqueIndex = pangUniqueIndex;
                bb._objBlock._takeEffectBomb = true;
                bb._objBlock.State = BlockState.PANG;
                ManagerGameUI.instanse.CreateScoreLabel(pos, 80, new Vector3(255, 255, 255), 1);
                ManagerBlock.score = 0;
            }
            else if (bb._plant != null)
            {
                if (bb._plant.type == PlantsType.EventPlant)
                    if (bb._plant._count == 0)
                        bb._plant.OnPang();
            }
        }


        bb = GetBlockBack(x, y, 0, 1);
        if (bb != null)
        {
            if (bb._objBlock != null)
            {
                pos = bb._objBlock.transform.localPosition;

                bb._objBlock._pangUniqueIndex = pangUniqueIndex;
                bb._objBlock._takeEffectBomb = true;
                bb._objBlock.State = BlockState.PANG;
                ManagerGameUI.instanse.CreateScoreLabel(pos, 80, new Vector3(255, 255, 255), 1);
                ManagerBlock.score = 0;
            }
            else if (bb._plant != null)
            {
                if (bb._plant.type == PlantsType.EventPlant)
                    if (bb._plant._count == 0)
                        bb._plant.OnPang();
            }
        }

        bb = GetBlockBack(x, y, 0, -1);
        if (bb != null)
        {
            if (bb._objBlock != null)
            {
                pos = bb._objBlock.transform.localPosition;

                bb._objBlock._pangUniqueIndex = pangUniqueIndex;
                bb._objBlock._takeEffectBomb = true;
                bb._objBlock.State = BlockState.PANG;
                ManagerGameUI.instanse.CreateScoreLabel(pos, 80, new Vector3(255, 255, 255), 1);
                ManagerBlock.score = 0;
            }
            else if (bb._plant != null)
            {
                if (bb._plant.type == PlantsType.EventPlant)
                    if (bb._plant._count == 0)
                        bb._plant.OnPang();
            }
        }

        // With integer arguments Random.Range excludes the upper bound, so the sound index is one
        // of 0 through 11.
        Global.AudioPlay(Global.GetPangSound(Random.Range(0, 12)), AudioPriority.eOther);

    }
   

    /// <summary>
    /// opt chooses the target field: 0 writes Type, 1 writes TempType, and any other value writes
    /// nothing. The call does nothing when the cell or its block is missing.
    /// </summary>
    void SetBlockType(int in_indexX, int in_indexY, BlockType in_type, int opt = 0)
    {
        BlockBackData blockBack = GetBlockBack(in_indexX, in_indexY);
        if (blockBack != null)
        {
            if (blockBack._objBlock != null)
            {
                switch (opt)
                {
                    case 0:
                        blockBack._objBlock.Type = in_type;
                        break;
                    case 1:
                        blockBack._objBlock.TempType = in_type;
                        break;
                }

            }
        }
    }

    /// <summary>
    /// Reassigns normal, item-free blocks in two passes and returns true only if the second pass
    /// had to re-roll at least one block. Only cells with no _netPlants and no _slime are touched.
    /// opt is passed to GetBlockType and SetBlockType, so the whole routine can work on TempType
    /// (opt 1) while Type stays as it is on screen.
    /// </summary>
    public bool ResetAllNormalCandy(int opt = 0 , bool in_reflesh = false)
    {
        bool ret = false;

        // The first pass covers rows minHCount+2 to maxHCount-3 and columns minWCount+1 to
        // maxWCount-2; the second pass uses the same area.
        for (int y = Global.minHCount + 2; y < Global.maxHCount - 2; y++)
            for (int x = Global.minWCount + 1; x < Global.maxWCount - 1; x++)
            {
                BlockBackData blockBack = GetBlockBack(x, y);
                if (blockBack != null)
                    if (blockBack._objBlock != null)
                        if (blockBack._netPlants == null)
                            if (blockBack._slime == null)
                                if (CheckNormalBlock(GetBlockType(blockBack._indexX, blockBack._indexY , opt)) || GetBlockType(blockBack._indexX, blockBack._indexY , opt) == BlockType.eNone)
                                    if (CheckSpecialBlockType(GetBlockType(blockBack._indexX, blockBack._indexY , opt), blockBack._objBlock.Item, BlockCheckType.All) == false)
                                        if (blockBack._objBlock.Item == BlockItem.eNone)
                                        {
                                           
                                            // The index is drawn even when in_reflesh is false but
                                            // is used only in refresh mode. In that mode each
                                            // eligible cell consumes one entry, so
                                            // _listNoMoreMoveBlockType must hold at least one
                                            // entry per eligible cell.
                                            int index =  Random.Range(0, _listNoMoreMoveBlockType.Count);
                                           
                                            BlockType temptype = BlockType.eNone;
                                            if(in_reflesh == true)
                                            {
                                                // Removing the drawn entry deals the list's contents
                                                // out without replacement: each stored type lands on
                                                // exactly one cell.
                                                temptype = _listNoMoreMoveBlockType[index];
                                                _listNoMoreMoveBlockType.RemoveAt(index);
                                            }
                                            else
                                                temptype =  ManagerBlock.instanse.GetRandBlockTypeMapCreate();
                                            
                                            
                                            SetBlockType(blockBack._indexX, blockBack._indexY, temptype, opt);
                                        }
            }

        // The second pass looks at each eligible block and re-rolls it until it no longer
        // completes a line of three in either direction.
        for (int y = Global.minHCount + 2; y < Global.maxHCount - 2; y++)
            for (int x = Global.minWCount + 1; x < Global.maxWCount - 1; x++)
            {
                // _blockBack is indexed row first, as [y, x].
                Block p_block = _blockBack[y, x]._objBlock;
                BlockBackData blockBack = GetBlockBack(x, y);

                if (p_block != null)
                    if (blockBack._slime == null)
                        if (blockBack._netPlants == null)
                            if (ManagerBlock.instanse.CheckNormalBlock(GetBlockType(p_block._indexX, p_block._indexY , opt)))
                                if (CheckSpecialBlockType(p_block.Type, p_block.Item, BlockCheckType.All) == false)
                                    if (p_block.Item == BlockItem.eNone)
                                    {
                                        // The loop repeats because a freshly drawn type can
                                        // complete a different line; it exits only when both
                                        // counts stay below 2.
                                        while (true)
                                        {
                                            // Each side contributes at most two cells, and the
                                            // second cell counts only if the first one matched.
                                            // With equal types at x-1 and x+1,
                                            // horizontalCheckCount is 2 and the block is
                                            // re-rolled. With only x+1 equal it is 1 and the block
                                            // stays. With x+1 and x+2 both equal it is again 2.
                                            int horizontalCheckCount = 0;
                                            int verticalCheckCount = 0;
                                            if (GetBlockType(x, y, 1, 0, opt) == GetBlockType(p_block._indexX, p_block._indexY, 0, 0, opt) && false == CheckSpecialBlockType(GetBlockType(p_block._indexX, p_block._indexY, opt), p_block.Item, BlockCheckType.All))
                                            {
                                                horizontalCheckCount += 1;
                                                if (GetBlockType(x, y, 2, 0, opt) == GetBlockType(p_block._indexX, p_block._indexY, 0, 0, opt) && false == CheckSpecialBlockType(GetBlockType(p_block._indexX, p_block._indexY, opt), p_block.Item, BlockCheckType.All))
                                                {
                                                    horizontalCheckCount += 1;
                                                }
                                            }

                                            if (GetBlockType(x, y, -1, 0, opt) == GetBlockType(p_block._indexX, p_block._indexY, 0, 0, opt) && false == CheckSpecialBlockType(GetBlockType(p_block._indexX, p_block._indexY, opt), p_block.Item, BlockCheckType.All))
                                            {
                                                horizontalCheckCount += 1;
                                                if (GetBlockType(x, y, -2, 0, opt) == GetBlockType(p_block._indexX, p_block._indexY, 0, 0, opt) && false == CheckSpecialBlockType(GetBlockType(p_block._indexX, p_block._indexY, opt), p_block.Item, BlockCheckType.All))
                                                {
                                                    horizontalCheckCount += 1;
                                                }
                                            }

                                            if (GetBlockType(x, y, 0, 1, opt) == GetBlockType(x, y, 0, 0, opt) && false == CheckSpecialBlockType(GetBlockType(p_block._indexX, p_block._indexY, 0, 0, opt), p_block.Item, BlockCheckType.All))
                                            {
                                                verticalCheckCount += 1;
                                                if (GetBlockType(x, y, 0, 2, opt) == GetBlockType(p_block._indexX, p_block._indexY, 0, 0, opt) && false == CheckSpecialBlockType(GetBlockType(p_block._indexX, p_block._indexY, opt), p_block.Item, BlockCheckType.All))
                                                {
                                                    verticalCheckCount += 1;
                                                }
                                            }

                                            if (GetBlockType(x, y, 0, -1, opt) == GetBlockType(x, y, 0, 0, opt) && false == CheckSpecialBlockType(GetBlockType(p_block._indexX, p_block._indexY, 0, 0, opt), p_block.Item, BlockCheckType.All))
                                            {
                                                verticalCheckCount += 1;
                                                if (GetBlockType(x, y, 0, -2, opt) == GetBlockType(p_block._indexX, p_block._indexY, 0, 0, opt) && false == CheckSpecialBlockType(GetBlockType(p_block._indexX, p_block._indexY, 0, 0, opt), p_block.Item, BlockCheckType.All))
                                                {
                                                    verticalCheckCount += 1;
                                                }
                                            }
                                            // A count of 2 means this block and two same-type
                                            // cells form a line of three along that axis.
                                            if (horizontalCheckCount >= 2 || verticalCheckCount >= 2)
                                            {
                                                BlockType newType = BlockType.eNone;
                                                ret = true;

                                                // The redraw repeats until the new type differs from
                                                // the current one; whether it still forms a line is
                                                // checked on the next pass of the outer loop.
                                                while (true)
                                                {
                                                    newType = GetRandBlockTypeMapCreate();
                                                    if (newType != GetBlockType(p_block._indexX, p_block._indexY, 0, 0, opt))
                                                        break;
                                                }
                                                if (CheckSpecialBlockType(GetBlockType(p_block._indexX, p_block._indexY, 0, 0, opt), p_block.Item, BlockCheckType.All) == false)
                                                    SetBlockType(p_block._indexX, p_block._indexY, newType, opt);

                                            }
                                            else
                                                break;
                                        }
                                    }

            }

        // Types assigned in the first pass do not affect the result; only re-rolls in the second
        // pass set ret.
        return ret;
    }

    /// <summary>
    /// Tallies the six normal block types over Block._listBlock and returns the type held by the
    /// entry that sorts last under BlockTypeCount.CompareTo.
    /// </summary>
    public BlockType GetBlockCountRank()
    {
        // The switch below increments by list position (rabbit 0, kangaroo 1, tiger 2, wildpig 3,
        // wolf 4, bear 5), so this order and those indices must change together.
        List<BlockTypeCount> l_blocktypeCount = new List<BlockTypeCount>
        {
            new BlockTypeCount(BlockType.blockRabbit, 0),
            new BlockTypeCount(BlockType.blockKangaroo, 0),
            new BlockTypeCount(BlockType.blockTiger, 0),
            new BlockTypeCount(BlockType.blockWildpig, 0),
            new BlockTypeCount(BlockType.blockWolf, 0),
            new BlockTypeCount(BlockType.blockBear, 0)
        };

        foreach (Block p_block in Block._listBlock)
        {
            // Blocks that are already popping or have SkipPang set are not counted.
            if (p_block.State != BlockState.PANG)
                if (p_block.SkipPang == false)
                {
                    // Types other than the six listed, such as HP blocks, fall through and are not
                    // tallied.
                    switch (p_block.Type)
                    {
                        case BlockType.blockBear:
                            l_blocktypeCount[5].count++;
                            break;
                        case BlockType.blockKangaroo:
                            l_blocktypeCount[1].count++;
                            break;
                        case BlockType.blockRabbit:
                            l_blocktypeCount[0].count++;
                            break;
                        case BlockType.blockTiger:
                            l_blocktypeCount[2].count++;
                            break;
                        case BlockType.blockWildpig:
                            l_blocktypeCount[3].count++;
                            break;
                        case BlockType.blockWolf:
                            l_blocktypeCount[4].count++;
                            break;
                    }
                }

        }

        // List.Sort is not stable, so when counts tie, which tied entry ends up last is not
        // guaranteed.
        l_blocktypeCount.Sort(BlockTypeCount.CompareTo);
        return l_blocktypeCount[l_blocktypeCount.Count - 1].type;

    }

    /// <summary>
    /// Refreshes a cell that already holds lava. The orthogonal mask is stored first, because the
    /// diagonal subtype is derived from it. The eight neighbours are then recomputed so their masks
    /// include this cell, and this cell's sprite is rebuilt last. A cell without lava is ignored.
    /// </summary>
    public void SetLava(int x ,int y)
    {
        if (GetBlockBack(x, y) != null)
        {
            if (GetBlockBack(x, y)._lava != null)
            {
                SetLavaType(x, y, GetLavaType(x, y));
                SetLavaSubType(x, y, CheckSideLava(x, y, GetBlockBack(x, y)._lava._type));
                ChangeSideLavaType(x, y);
                SetLavaSpriteName(x, y);               
            }
        }
    }

    /// <summary>
    /// Writes only to existing lava; no lava object is created here.
    /// </summary>
    void SetLavaType(int x ,int y , int _type)
    {
        if (GetBlockBack(x, y) != null)
            if (GetBlockBack(x, y)._lava != null)
                GetBlockBack(x, y)._lava._type = _type;
    }

    void SetLavaSubType(int x, int y, int _subType)
    {
        if (GetBlockBack(x, y) != null)
            if (GetBlockBack(x, y)._lava != null)
                GetBlockBack(x, y)._lava._subType = _subType;
    }

    /// <summary>
    /// Builds the orthogonal mask: y-1 adds 1, x+1 adds 2, y+1 adds 4 and x-1 adds 8. Example: lava
    /// at (x, y-1) and (x+1, y) gives 1 + 2 = 3; lava on all four sides gives 15.
    /// </summary>
    int GetLavaType(int x , int y)
    {
        int lavaValue = 0;
        if (IsLava(x, y - 1) == true)
            lavaValue += 1;
        if (IsLava(x, y + 1) == true)
            lavaValue += 4;
        if (IsLava(x - 1, y) == true)
            lavaValue += 8;
        if (IsLava(x + 1, y) == true)
            lavaValue += 2;


        return lavaValue;
    }

    /// <summary>
    /// A position is lava when its cell exists and carries a _lava object; positions where
    /// GetBlockBack returns null count as no lava.
    /// </summary>
    bool IsLava(int indexX, int indexY)
    {
        if (GetBlockBack(indexX, indexY) != null)
            if (GetBlockBack(indexX, indexY)._lava != null)
                return true;

        return false;
    }

    /// <summary>
    /// Example: type 7 with subtype 3 produces "lava_7-3".
    /// </summary>
    string CreateLavaSpriteName(int _type01 , int _type02)
    {
        return "lava_" + _type01.ToString() + "-" + _type02.ToString();
    }

    /// <summary>
    /// Recomputes type, subtype and sprite for every lava cell among the eight neighbours of (x,
    /// y). Each neighbour is recalculated from its own surroundings, not from (x, y). Diagonal
    /// neighbours are included because their subtype reads their diagonals, and one of those is (x,
    /// y). The cell (x, y) itself is not updated here.
    /// </summary>
    public void ChangeSideLavaType(int x ,int y)
    {
        if (IsLava(x, y - 1) == true)
        {
            // The type must be computed before CheckSideLava, which chooses the diagonal checks
            // from it, and both fields must be stored before SetLavaSpriteName reads them.
            int lavaType = GetLavaType(x, y - 1);
            int lavaSubType = CheckSideLava(x, y - 1, lavaType);
            GetLava(x, y - 1)._type = lavaType;
            GetLava(x, y - 1)._subType = lavaSubType;
            SetLavaSpriteName(x, y - 1);
        }

        if (IsLava(x, y + 1) == true)
        {
            int lavaType = GetLavaType(x, y + 1);
            int lavaSubType = CheckSideLava(x, y + 1, lavaType);
            GetLava(x, y + 1)._type = lavaType;
            GetLava(x, y + 1)._subType = lavaSubType;
            SetLavaSpriteName(x, y + 1);
        }

        if (IsLava(x - 1, y) == true)
        {
            int lavaType = GetLavaType(x - 1, y);
            int lavaSubType = CheckSideLava(x - 1, y, lavaType);
            GetLava(x - 1, y)._type = lavaType;
            GetLava(x - 1, y)._subType = lavaSubType;
            SetLavaSpriteName(x - 1, y);
        }

        if (IsLava(x + 1, y) == true)
        {
            int lavaType = GetLavaType(x + 1, y);
            int lavaSubType = CheckSideLava(x + 1, y, lavaType);
            GetLava(x + 1, y)._type = lavaType;
            GetLava(x + 1, y)._subType = lavaSubType;
            SetLavaSpriteName(x + 1, y);
        }

        // From (x+1, y-1), the cell (x, y) is the fourth diagonal, so this neighbour's subtype can
        // change when lava appears or vanishes at (x, y).
        if (IsLava(x + 1 ,y - 1) == true)
        {
            int lavaType = GetLavaType(x + 1, y - 1);
            int lavaSubType = CheckSideLava(x + 1, y - 1, lavaType);
            GetLava(x + 1, y - 1)._type = lavaType;
            GetLava(x + 1, y - 1)._subType = lavaSubType;
            SetLavaSpriteName(x + 1, y - 1);
        }

        if (IsLava(x + 1, y + 1) == true)
        {
            int lavaType = GetLavaType(x + 1, y + 1);
            int lavaSubType = CheckSideLava(x + 1, y + 1, lavaType);
            GetLava(x + 1, y + 1)._type = lavaType;
            GetLava(x + 1, y + 1)._subType = lavaSubType;
            SetLavaSpriteName(x + 1, y + 1);
        }

        if (IsLava(x - 1 ,y + 1) == true)
        {
            int lavaType = GetLavaType(x - 1, y + 1);
            int lavaSubType = CheckSideLava(x - 1, y + 1, lavaType);
            GetLava(x - 1, y + 1)._type = lavaType;
            GetLava(x - 1, y + 1)._subType = lavaSubType;
            SetLavaSpriteName(x - 1, y + 1);
        }

        if (IsLava(x - 1 , y - 1) == true)
        {
            int lavaType = GetLavaType(x - 1, y - 1);
            int lavaSubType = CheckSideLava(x - 1, y - 1, lavaType);
            GetLava(x - 1, y - 1)._type = lavaType;
            GetLava(x - 1, y - 1)._subType = lavaSubType;
            SetLavaSpriteName(x - 1, y - 1);
        }
       
       
    }

    /// <summary>
    /// Returns the cell's lava, or null when the cell is missing or holds none.
    /// </summary>
    Lava GetLava(int x ,int y  )
    {
        if (GetBlockBack(x, y) != null)
            if (GetBlockBack(x, y)._lava != null)
                return GetBlockBack(x, y)._lava;

        return null;
    }

    /// <summary>
    /// Builds the name from the stored _type and _subType, so both must be current before the call;
    /// the cell must hold lava, because the result of GetLava is used without a check.
    /// </summary>
    public void SetLavaSpriteName(int x, int y)
    {
        GetLava(x, y)._sprite.spriteName = CreateLavaSpriteName(GetLava(x, y)._type, GetLava(x, y)._subType);
        GetLava(x, y)._sprite.MakePixelPerfect();
    }

    /// <summary>
    /// Chooses which diagonals matter from the orthogonal mask. Corner shapes (3, 6, 9, 12) check
    /// one diagonal, T shapes (7, 11, 13, 14) check two, and the full cross (15) checks all four.
    /// Every other mask (0, 1, 2, 4, 5, 8, 10) has no two adjacent arms and gets subtype 0.
    /// </summary>
    int CheckSideLava(int x , int y , int _type)
    {
        int subType = 0;
        switch (_type)
        {
            case 3:
            case 6:
            case 9:
            case 12:
                subType = CheckTwoWayLava(x, y, _type);
                break;
            case 7:
            case 11:
            case 13:
            case 14:
                subType = CheckThreeWayLava(x, y, _type);
                break;
            case 15:
                subType = CheckFourWayLava(x, y, _type);
                break;
        }

        return subType;
    }

    /// <summary>
    /// For a corner, only the diagonal between its two arms is checked, and its bit becomes the
    /// subtype. Example: type 6 has arms at x+1 and y+1; if (x+1, y+1) is lava the subtype is 2,
    /// otherwise 0.
    /// </summary>
    int CheckTwoWayLava(int x , int y , int type)
    {
        int subType = 0;
        switch (type)
        {
            
            case 3:
                {
                    if (CheckFirstSideLava(x, y) == true)
                        subType = 1;
                    break;
                }
            case 6:
                {
                    if (CheckSecondSideLava(x, y) == true)
                        subType = 2;
                    break;
                }
            case 9:
                {
                    if (CheckFourthSideLava(x, y) == true)
                        subType = 8;
                    break;
                }
            case 12:
                {
                    if (CheckThirdSideLava(x, y) == true)
                        subType = 4;
                    break;
                }


        }

        return subType;
    }

    /// <summary>
    /// For a T shape, the two diagonals lying between adjacent arms are checked, and the branches
    /// give the sum of their bits. Example: type 13 has arms at y-1, y+1 and x-1; lava at both
    /// (x-1, y+1) and (x-1, y-1) gives 4 + 8 = 12, and only the first of them gives 4.
    /// </summary>
    int CheckThreeWayLava(int x, int y, int type)
    {
        int subType = 0;
        switch (type)
        {

            case 7:
                {
                    if (CheckFirstSideLava(x, y) == true && CheckSecondSideLava(x, y) == true)
                        subType = 3;
                    else if (CheckFirstSideLava(x, y) == false && CheckSecondSideLava(x, y) == false)
                        subType = 0;
                    else if (CheckFirstSideLava(x, y) == true)
                        subType = 1;
                    else
                        subType = 2; 
                        
                    break;
                }
            case 11:
                {
                    if (CheckFirstSideLava(x, y) == true && CheckFourthSideLava(x, y) == true)
                        subType = 9;
                    else if (CheckFirstSideLava(x, y) == false && CheckFourthSideLava(x, y) == false)
                        subType = 0;
                    else if (CheckFirstSideLava(x, y) == true)
                        subType = 1;
                    else
                        subType = 8;
                        
                    break;
                }
            case 13:
                {
                    if (CheckThirdSideLava(x, y) == true && CheckFourthSideLava(x, y) == true)
                        subType = 12;
                    else if (CheckThirdSideLava(x, y) == false && CheckFourthSideLava(x, y) == false)
                        subType = 0;
                    else if (CheckThirdSideLava(x, y) == true)
                        subType = 4;
                    else
                        subType = 8;
                        
                    break;
                }
            case 14:
                {
                    if (CheckSecondSideLava(x, y) == true && CheckThirdSideLava(x, y) == true)
                        subType = 6;
                    else if (CheckSecondSideLava(x, y) == false && CheckThirdSideLava(x, y) == false)
                        subType = 0;
                    else if (CheckSecondSideLava(x, y) == true)
                        subType = 2;
                    else
                        subType = 4;
                    break;
                }

        }

        return subType;
    }

    /// <summary>
    /// Sums the bits of all four diagonals. Example: lava at (x+1, y-1) and (x-1, y+1) gives 1 + 4
    /// = 5; the type argument is not read.
    /// </summary>
    int CheckFourWayLava(int x , int y , int type)
    {
        int subType = 0;

        if (CheckFirstSideLava(x, y) == true)
            subType += 1;
        if (CheckSecondSideLava(x, y) == true)
            subType += 2;
        if (CheckThirdSideLava(x, y) == true)
            subType += 4;
        if (CheckFourthSideLava(x, y) == true)
            subType += 8;

        return subType;
    }

    /// <summary>
    /// The diagonal bits are: first (x+1, y-1) = 1, second (x+1, y+1) = 2, third (x-1, y+1) = 4,
    /// fourth (x-1, y-1) = 8.
    /// </summary>
    bool CheckFirstSideLava(int x , int y)
    {
        if (IsLava(x + 1, y - 1) == true)
            return true;

        return false;
    }

    bool CheckSecondSideLava(int x, int y)
    {
        if (IsLava(x + 1, y + 1) == true)
            return true;

        return false;
    }

    bool CheckThirdSideLava(int x ,int y)
    {
        if (IsLava(x - 1, y + 1) == true)
            return true;

        return false;
    }

    bool CheckFourthSideLava(int x , int y)
    {
        if (IsLava(x - 1, y - 1) == true)
            return true;

        return false;
    }
   

    /// <summary>
    /// Calls RemoveObject on each of the listed objects attached to the cell, removes its block
    /// through RemoveBlock and clears the _backStart flag. The cell must exist, because backData is
    /// used without a null check.
    /// </summary>
    public void RemoveAllObject(int x ,int y)
    {
        BlockBackData backData = GetBlockBack(x, y);

        if (backData._applePlant != null)
            backData._applePlant.RemoveObject();
        // _backStart is a flag rather than an object, so it is only reset here.
        if (backData._backStart)
            backData._backStart = false;
        if (backData._clockPlant != null)
            backData._clockPlant.RemoveObject();
        if (backData._cloudBlack != null)
            backData._cloudBlack.RemoveObject();
        if (backData._cloudWhite != null)
            backData._cloudWhite.RemoveObject();
        if (backData._crack != null)
            backData._crack.RemoveObject();
        if (backData._duckPlant != null)
            backData._duckPlant.RemoveObject();
        if (backData._keyPlant != null)
            backData._keyPlant.RemoveObject();
        if (backData._lockExit != null)
            backData._lockExit.RemoveObject();
        if (backData._magma != null)
            backData._magma.RemoveObject();
        if (backData._netPlants != null)
            backData._netPlants.RemoveObject();

        // RemoveBlock is called with the block's own stored indices rather than the x and y passed
        // in.
        if (backData._objBlock != null)
            RemoveBlock(backData._objBlock._indexX, backData._objBlock._indexY);
        if (backData._plant != null)
            backData._plant.RemoveObject();

        if (backData._potal != null)
            backData._potal.RemoveObject();

        if (backData._rock != null)
            backData._rock.RemoveObject();

        if (backData._water != null)
            backData._water.RemoveObject();

        if (backData._waterMaker != null)
            backData._waterMaker.RemoveObject();
        if (backData._honeyPlant != null)
            backData._honeyPlant.RemoveObject();
        if (backData._honeyExit != null)
            backData._honeyExit.RemoveObject();
    }

    /// <summary>
    /// Starts the hide sweep as a coroutine and returns immediately; the sweep runs over the
    /// following frames.
    /// </summary>
    public void HideBlock()
    {
        StartCoroutine(HideAllBlock());
    }

    /// <summary>
    /// Starts the show sweep as a coroutine and returns at once. opt 1 restores TempType with a
    /// wave, opt 0 shows everything immediately, and any other value shows nothing.
    /// </summary>
    public void ShowBlock(int opt)
    {
        StartCoroutine(CoShowAllBlock(opt));
    }

    /// <summary>
    /// Hides normal, item-free blocks that have no net plants and no slime, one anti-diagonal at a
    /// time. The first loop starts each diagonal at column minWCount+1 on row y and steps x+1, y-1
    /// while y stays above 0, so row 0 is never visited. The second loop starts each diagonal at
    /// row maxHCount and column x and steps the same way until x reaches maxWCount. Cells where
    /// GetBlockBack returns null are skipped.
    /// </summary>
    public IEnumerator HideAllBlock()
    {
        for (int y = Global.minHCount; y < Global.maxHCount; y++)
        {
            for (int tempY = y, tempX = Global.minWCount + 1;
                tempY > 0; --tempY, ++tempX)
            {
                BlockBackData backData = GetBlockBack(tempX, tempY);
                if (backData != null)
                    if (backData._objBlock)
                        if (backData._netPlants == null)
                            if (CheckNormalBlock(backData._objBlock.Type))
                                if (backData._objBlock.Item == BlockItem.eNone)
                                    if (backData._slime == null)
                                    {
                                        backData._objBlock.Hide();
                                         // The pang effect is spawned at the block's world
                                         // position minus the _groundMoveTransform position.
                                         Instantiate(_effectPang, backData._objBlock._transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
                                    }
            }

            // The pause comes after each diagonal rather than after each block, so every block on
            // one diagonal disappears in the same frame.
            yield return new WaitForSeconds(0.03f);
        }


        for (int x = Global.minWCount + 1; x < Global.maxWCount - 1; x++)
        {
            for (int tempX = x, tempY = Global.maxHCount;
                tempX < Global.maxWCount; ++tempX, --tempY)
            {
                BlockBackData backData = GetBlockBack(tempX, tempY);
                if (backData != null)
                    if (backData._objBlock)
                        if (backData._netPlants == null)
                            if (CheckNormalBlock(backData._objBlock.Type))
                                if (backData._objBlock.Item == BlockItem.eNone)
                                    if (backData._slime == null)
                                    {
                                        backData._objBlock.Hide();
                                        Instantiate(_effectPang, backData._objBlock._transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
                                    }
            }

            yield return new WaitForSeconds(0.03f);
        }
        yield return null;

    }

    /// <summary>
    /// Converts up to in_count random normal, item-free blocks into a stack plant or an HP block,
    /// depending on in_type. Candidates exclude blocks whose cell has _backStart set. Afterwards,
    /// if any blocks remain and SearchMatchBlock(0) returns false, the no-more-move window is
    /// opened.
    /// </summary>
    public void CreateObject(GrowType in_type, int in_count)
    {
        ClearMatchList();
        SearchMatchBlock(0);

        List<Block> l_blockList = new List<Block>();

        for (int i = 0; i < Block._listBlock.Count; i++)
        {
            Block l_block = Block._listBlock[i];
            BlockBackData l_blocBack = GetBlockBack(l_block._indexX, l_block._indexY);
            // The candidate list is built once, before any conversion, from the shared
            // Block._listBlock.
            if (CheckNormalBlock(l_block.Type) == true && l_block.Item == BlockItem.eNone)
            {
                if (l_blocBack != null && l_blocBack._backStart == false)
                    l_blockList.Add(l_block);
            }
        }
    
        bool bFirst = true;

        // Each iteration tries to convert one block; if the candidates run out, fewer than
        // in_count objects are made.
        for (int i = 0; i < in_count; ++i)
        {
            int nProgress = 0;
            while (true)
            {
                if (l_blockList.Count <= 0)
                    break;
                nProgress += 1;
                int l_rand = Random.Range(0, l_blockList.Count);
                var l_block = l_blockList[l_rand];
                if (l_block != null)
                {
                    // The block is checked again at pick time, so a candidate whose type or item
                    // has changed since the list was built is passed over and stays in the list.
                    if ((CheckNormalBlock(l_block.Type) == true && l_block.Item == BlockItem.eNone))
                    {
                        // The range test is inclusive and relies on the enum order of GrowType
                        // between eStackPlant1 and eStackPlant3; the numeric value of in_type is
                        // handed to MakePlant.
                        if (in_type >= GrowType.eStackPlant1 &&
                            in_type <= GrowType.eStackPlant3)
                        {
                            /* 열매 */
                            MakePlant(l_block._indexX, l_block._indexY, (int)in_type, true);
                            // The plant is created at the block's coordinates before the block is
                            // removed, so the indices are still read from a live block.
                            RemoveBlock(l_block._indexX, l_block._indexY);
                            if(bFirst == true)
                            {
                                // bFirst makes the sound play only on the first conversion of the
                                // call, not once per object.
                                Global.AudioPlay(Global._instanse._audioPlant[0], AudioPriority.eSideEffect);
                                bFirst = false;
                            }
                        }
                        else if (in_type == GrowType.eHp1 || in_type == GrowType.eHp2)
                        {
                            /* Hp */
                            if (in_type == GrowType.eHp1)
                                l_block.Type = BlockType.blockHP20;
                            else if (in_type == GrowType.eHp2)
                                l_block.Type = BlockType.blockHP50;
                            l_block.JummpStartAuto();
                            if (bFirst == true)
                            {
                                Global.AudioPlay(Global._instanse._audioMakeNextCrackBonus, AudioPriority.eOther);
                                bFirst = false;
                            }
                        }
                        // The picked block is dropped from the candidates whatever the GrowType,
                        // so no block is chosen twice. For a GrowType matching neither branch the
                        // block is dropped unchanged.
                        l_blockList.RemoveAt(l_rand);
                        break;
                    }
                }

                // The draws for one object are capped at 100, which matters only when the drawn
                // blocks keep failing the recheck.
                if (nProgress >= 100)
                {
                    break;
                }
            }
        }

        if (Block._listBlock.Count > 0)
        {
            bool ret = SearchMatchBlock(0);

            if (ret == false)
                ManagerGameUI.instanse.CreateNoMoreMoveWindow();
        }

    }

    /// <summary>
    /// With opt 1, uses the same two diagonal sweeps as HideAllBlock; each eligible block first
    /// takes TempType as its Type, then is shown with flash cleared. TempType must therefore hold a
    /// valid type beforehand. With opt 0, every cell in the full grid, border included, shows its
    /// block at once without touching Type.
    /// </summary>
    public IEnumerator CoShowAllBlock(int opt = 1)
    {
        if (opt == 1)
        {
            for (int y = Global.minHCount; y < Global.maxHCount; y++)
            {
                for (int tempY = y, tempX = Global.minWCount + 1;
                    tempY > 0; --tempY, ++tempX)
                {
                    BlockBackData backData = GetBlockBack(tempX, tempY);
                    if (backData != null)
                        if (backData._objBlock)
                            if (backData._netPlants == null)
                                if (backData._slime == null)
                                    if (CheckNormalBlock(backData._objBlock.Type))
                                        if (backData._objBlock.Item == BlockItem.eNone)
                                        {
                                            // Assigning TempType before Show makes the block
                                            // reappear with its new type.
                                            backData._objBlock.Type = backData._objBlock.TempType;
                                            backData._objBlock.Show();
                                            backData._objBlock.flash = false;
                                        }
                }

                yield return new WaitForSeconds(0.03f);
            }

            for (int x = Global.minWCount + 1; x < Global.maxWCount - 1; x++)
            {
                for (int tempX = x, tempY = Global.maxHCount;
                    tempX < Global.maxWCount; ++tempX, --tempY)
                {
                    BlockBackData backData = GetBlockBack(tempX, tempY);
                    if (backData != null)
                        if (backData._objBlock)
                            if (backData._netPlants == null)
                                if (backData._slime == null)
                                    if (CheckNormalBlock(backData._objBlock.Type))
                                        if (backData._objBlock.Item == BlockItem.eNone)
                                        {
                                            backData._objBlock.Type = backData._objBlock.TempType;
                                            backData._objBlock.Show();
                                            backData._objBlock.flash = false;
                                        }
                }

                yield return new WaitForSeconds(0.03f);
            }
        }
        else if (opt == 0)
        {
            // This branch has no yield inside the loops, so the whole board is revealed within a
            // single frame.
            for (int y = 0; y < Global.maxHCount; ++y)
            {
                for (int x = 0; x < Global.maxWCount; ++x)
                {
                    BlockBackData backData = GetBlockBack(x, y);
                    if (backData != null)
                        if (backData._objBlock)
                        {
                            backData._objBlock.flash = false;
                            backData._objBlock.Show();
                        }
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Random.Range(0, 6) yields 0 through 5, so one of the six branches always returns, each with
    /// equal chance; the final eNone return is reached only if the range gives something else.
    /// </summary>
    public BlockType GetRandType()
    {
        int randNum = Random.Range(0, 6); //CandyCount = 6
        if (randNum == 0)
            return BlockType.blockRabbit;
        else if (randNum == 1)
            return BlockType.blockKangaroo;
        else if (randNum == 2)
            return BlockType.blockWildpig;
        else if (randNum == 3)
            return BlockType.blockWolf;
        else if (randNum == 4)
            return BlockType.blockTiger;
        else if (randNum == 5)
            return BlockType.blockBear;
        return BlockType.eNone;
    }

    /// <summary>
    /// Copies each block's current Type into TempType, so a later CoShowAllBlock with opt 1 shows
    /// blocks with their existing types unless TempType is changed first.
    /// </summary>
    public void CopyBlockTypeToBLockTempType()
    {
        for (int i = 0; i < Block._listBlock.Count; i++)
            Block._listBlock[i].TempType = Block._listBlock[i].Type;
    }
}

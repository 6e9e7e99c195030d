/*
 * Finds matches on the block grid, pops them, creates special items for runs longer than three or
 * for crossing runs, and shows combo scores; it also derives a stage's clear goals from its data
 * and records grid measurements for picking. PangCheck walks every non-border cell of _blockBack.
 * It extends runs outward with PangCheckLocalH and PangCheckLocalW into the shared lists
 * _checkListH and _checkListW, then takes one of three paths: crossing runs, a W run alone, or an
 * H run alone. Those lists, listGatherEffect, selectedGatherEffect and score are fields reused by
 * every candidate, so each path clears or resets them before use, and the static
 * Block._uniqueIndexCount gives each match one shared id. GetGameClearType combines goal flags,
 * while OldGetGameClearType returns only the first goal by priority, and RefleshForPick writes
 * static fields on Pick.
 */
using System;
using JsonFx.Json;
using UnityEngine;

public partial class ManagerBlock : MonoBehaviour
{
    /// <summary>
    /// Runs one full matching pass and returns true when at least one run of three or more was
    /// popped, since only the three match paths set falling; key, honey and rainbow-pang pops
    /// change state without setting it. ret records whether any special item was created anywhere
    /// in this pass and is never reset between candidates. So after the first creation, every later
    /// match in the same pass skips the plain pang sound and sends its plain blocks through the
    /// net-plant branch.
    /// </summary>
    private bool PangCheck()
    {
        bool ret = false;
        bool falling = false;

        // Clears the per-pass markers on every block, so each pass starts with both marks false
        // before the scans below set them on each centre block.
        foreach (Block block in Block._listBlock)
        {
            block._tempCheckW = false;
            block._tempCheckH = false;
        }

        // pang Check
        for (int iH = Global.minHCount; iH < Global.maxHCount; iH++)
        {
            // The outermost columns are never used as a centre: with minWCount 0 and maxWCount 10,
            // for example, centres run from column 1 to column 8, while rows cover the full
            // minHCount to maxHCount - 1 range.
            for (int iW = Global.minWCount + 1; iW < Global.maxWCount - 1; iW++)
            {
                // The grid is indexed row first, [iH, iW]; cells with no block are skipped by the
                // null test below.
                Block checkBlock = _blockBack[iH, iW]._objBlock;

                // Only idle blocks act as a centre, so a block already switched to PANG earlier in
                // this pass is not taken as a centre again.
                if (checkBlock != null && checkBlock.State == BlockState.IDLE)
                {
                    //key pang 체크
                    if (checkBlock.Type == BlockType.blockKey ||
                        checkBlock.Type == BlockType.blockAnimalCall)
                    {
                        // A key or animal-call block on a cell with a lock exit pops on its own.
                        // It shows the key score label at the manager's own local position rather
                        // than the block's, and skips match checking through continue.
                        if (GetBlockBack(checkBlock._indexX, checkBlock._indexY)._lockExit != null)
                        {
                            checkBlock.State = BlockState.PANG;
                            ManagerGameUI.instanse.CreateComboLabel(this.transform.localPosition, ManagerBlock.instanse._scoreKey, new Vector3(255, 255, 255));
                            continue;
                        }
                    }
                    else if (checkBlock.Type == BlockType.blockHoney)
                    {
                        // Honey blocks do the same on a cell with a honey exit, showing
                        // _scoreHoney instead.
                        if (GetBlockBack(checkBlock._indexX, checkBlock._indexY)._honeyExit != null)
                        {
                            ManagerGameUI.instanse.CreateComboLabel(this.transform.localPosition, ManagerBlock.instanse._scoreHoney, new Vector3(255, 255, 255));
                            checkBlock.State = BlockState.PANG;
                            continue;
                        }
                    }
                    // Blocks flagged SkipPang are never used as a match centre.
                    if (checkBlock.SkipPang)
                        continue;

                    // Both counts start at 1 for the centre block itself, so a centre with two
                    // accepted neighbours on one axis reaches 3.
                    int checkCountH = 1;
                    int checkCountW = 1;

                    // These lists are shared fields reused by every candidate; the PangCheckLocalH
                    // and PangCheckLocalW calls below are the only work between this clear and the
                    // later reads of the lists.
                    _checkListW.Clear();
                    _checkListH.Clear();

                    checkBlock._tempCheckH = true;

                    // Each direction walks outward one step at a time, offsets 1 to 9 and then -1
                    // to -9, and stops at the first offset PangCheckLocalH rejects, so a gap ends
                    // the run; with at most nine steps per side, checkCountH can reach 19.
                    for (int iCenter = 1; iCenter < 10; iCenter++)
                    {
                        if (PangCheckLocalH(checkBlock, iW, iH, iCenter))
                        {
                            checkCountH++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    for (int iCenter = 1; iCenter < 10; iCenter++)
                    {
                        if (PangCheckLocalH(checkBlock, iW, iH, -iCenter))
                        {
                            checkCountH++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // _tempCheckW is only set once the H scans have finished.
                    checkBlock._tempCheckW = true;

                    // Same outward walk on the other axis with PangCheckLocalW; checkCountW also
                    // tops out at 19.
                    for (int iCenter = 1; iCenter < 10; iCenter++)
                    {
                        if (PangCheckLocalW(checkBlock, iW, iH, iCenter))
                        {
                            checkCountW++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    for (int iCenter = 1; iCenter < 10; iCenter++)
                    {
                        if (PangCheckLocalW(checkBlock, iW, iH, -iCenter))
                        {
                            checkCountW++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // A block with a pending rainbow pang type is set to PANG here but still falls
                    // through to the match logic below, so it can also serve as the centre of a
                    // run in this same iteration.
                    if (checkBlock._rainbowPangType != BlockType.eNone)
                    {
                        checkBlock.State = BlockState.PANG;
                    }

                    //특별케이스
                    if (checkCountH >= 3 && checkCountW < 3)
                    {
                        // L and T shapes: when the H run reached 3 but the W scan through the
                        // centre did not, the W scan is repeated through each block in
                        // _checkListH. It keeps column iW but substitutes that block's _indexY for
                        // the row, and each attempt clears _checkListW and restarts the count at
                        // 1.
                        for (int i = 0; i < _checkListH.Count; i++)
                        {
                            _checkListW.Clear();
                            checkCountW = 1;
                            Block checkCenterW = _checkListH[i];
                            for (int iCenter = 1; iCenter < 10; iCenter++)
                            {
                                if (PangCheckLocalW(checkBlock, iW, checkCenterW._indexY, iCenter))
                                {
                                    checkCountW++;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            for (int iCenter = 1; iCenter < 10; iCenter++)
                            {
                                if (PangCheckLocalW(checkBlock, iW, checkCenterW._indexY, -iCenter))
                                {
                                    checkCountW++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            // Stopping at the first attempt that reaches 3 leaves _checkListW and
                            // checkCountW describing that crossing for the merge path. If no
                            // attempt reaches 3, the count stays below 3 and the plain H path
                            // handles the run.
                            if (checkCountW >= 3)
                                break;
                        }

                    }

                    if (checkCountH < 3 && checkCountW >= 3)
                    {
                        // Mirror case for a W run of 3 or more with no H run through the centre:
                        // the H scan is repeated through each block in _checkListW, substituting
                        // its _indexX for column iW while keeping row iH.
                        for (int i = 0; i < _checkListW.Count; i++)
                        {
                            _checkListH.Clear();
                            checkCountH = 1;
                            Block checkCenterH = _checkListW[i];
                            for (int iCenter = 1; iCenter < 10; iCenter++)
                            {
                                if (PangCheckLocalH(checkBlock, checkCenterH._indexX, iH, iCenter))
                                {
                                    checkCountH++;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            for (int iCenter = 1; iCenter < 10; iCenter++)
                            {
                                if (PangCheckLocalH(checkBlock, checkCenterH._indexX, iH, -iCenter))
                                {
                                    checkCountH++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            // As above, the first crossing found wins and its partial list is
                            // kept.
                            if (checkCountH >= 3)
                                break;
                        }

                    }


                    // Crossing runs merge into _checkListW: the centre, the W list, then every
                    // block of _checkListH. A bomb is created, upgraded to a rainbow when either
                    // run is longer than 4; runs of 3 and 3 give a bomb, runs of 5 and 3 a
                    // rainbow.
                    if (checkCountW >= 3 && checkCountH >= 3)
                    {
                        _checkListW.Add(checkBlock);
                        foreach (Block check in _checkListH)
                        {
                            _checkListW.Add(check);
                        }


                        // Sorting with CompareBlockItem fixes the visiting order below. It decides
                        // which plain block is reached first and becomes the created item, and
                        // whose type colours the combo label.
                        _checkListW.Sort(CompareBlockItem);

                        BlockItem createItem = BlockItem.eBomb;
                        if (checkCountW > 4 || checkCountH > 4)
                        {
                            createItem = BlockItem.eRainbow;
                        }

                        // The gather target and its followers are reset per match, so popped
                        // blocks only point at this match's created item.
                        listGatherEffect.Clear();
                        selectedGatherEffect = null;

                        // score is a shared accumulator; it is zeroed here and again right after
                        // the label is shown, so back-effect points never carry into another
                        // match.
                        score = 0;

                        foreach (Block check in _checkListW)
                        {
                            // Every block in one match gets the same _pangUniqueIndex from the
                            // static counter. The counter advances once after the loop, so the
                            // next match gets a different id.
                            check._pangUniqueIndex = Block._uniqueIndexCount;

                            // Blocks already carrying a bomb item trigger their side effect first,
                            // whichever branch handles them below.
                            if (CheckBombBlock(check.Item))
                            {
                                BlockPangSideEffect(check._indexX, check._indexY, check._pangUniqueIndex, false);
                            }

                            // While createItem is still pending, blocks that already hold a
                            // special item are only popped: the listed move, time bomb, lock and
                            // crack-maker items, plus whatever CheckBombBlock accepts. The first
                            // plain block becomes the new item, and resetting createItem to
                            // eNormal limits each match to one converted block.
                            if (createItem != BlockItem.eNormal)
                            {
                                if (CheckBombBlock(check.Item) ||
                                    check.Item == BlockItem.eMoveLeft ||
                                    check.Item == BlockItem.eMoveRight ||
                                    check.Item == BlockItem.eMoveLeft3 ||
                                    check.Item == BlockItem.eMoveRight3 ||
                                    check.Item == BlockItem.eSmallTimeBomb ||
                                    check.Item == BlockItem.eLargeTimeBomb ||
                                    check.Item == BlockItem.eAppleBomb ||
                                    check.Item == BlockItem.eLockBlock ||
                                    check.Item == BlockItem.eLockChangeBlock ||
                                    check.Item == BlockItem.eLockBomb ||
                                    check.Item == BlockItem.eLockLineH ||
                                    check.Item == BlockItem.eLockLineW ||
                                    check.Item == BlockItem.eBlockCrackMaker)
                                {
                                    check.State = BlockState.PANG;
                                    listGatherEffect.Add(check);
                                }
                                else if (createItem == BlockItem.eRainbow)
                                {
                                    // ret marks that an item was made in this pass, which
                                    // suppresses the plain pang sound and changes how later net
                                    // plants are handled.
                                    ret = true;
                                    // The original type is saved before the block turns into a
                                    // rainbow, so the back effect and the battle manager receive
                                    // the type that was matched.
                                    BlockType orginType = check.Type;
                                    check.Type = BlockType.blockRainbow;
                                    check.Item = BlockItem.eRainbow;
                                    createItem = BlockItem.eNormal;

                                    BlockBackData backData = GetBlockBack(check._indexX, check._indexY);
                                    // The converted block is not set to PANG and stays on the
                                    // board as the new item. Slime under it is popped, and a net
                                    // plant absorbs the hit in place of the usual side and back
                                    // effects, whose returned points are added to score.
                                    if (backData._slime != null)
                                    {
                                        backData._slime.OnPang();
                                    }
                                    if (backData._netPlants != null)
                                    {
                                        backData._netPlants.OnPang(0);
                                    }
                                    else
                                    {
                                        BlockPangSideEffect(check._indexX, check._indexY, check._pangUniqueIndex, false);
                                        score += BlockPangBackEffect(check._indexX, check._indexY, orginType);
                                    }
                                    if (backData._slime != null)
                                    {
                                        backData._slime.OnPang();
                                    }
                                    // The created item becomes the position every popped block in
                                    // this match gathers toward.
                                    selectedGatherEffect = check;
                                    Global.AudioPlay(Global._instanse._audioCreateRainbow, AudioPriority.eCreateItem);

                                    // Battle hooks run only when a battle manager instance exists.
                                    if (ManagerBattle.instance != null)
                                    {
                                        ManagerBattle.instance.PangBlock(check, orginType, 1);
                                    }
                                }
                                else
                                {
                                    ret = true;
                                    // A bomb keeps its block type and only gets the item, so the
                                    // battle manager is told the block's current type.
                                    check.Item = BlockItem.eBomb;
                                    createItem = BlockItem.eNormal;
                                    BlockBackData backData = GetBlockBack(check._indexX, check._indexY);
                                    if (backData._slime != null)
                                    {
                                        backData._slime.OnPang();
                                    }
                                    if (backData._netPlants != null)
                                    {
                                        backData._netPlants.OnPang(0);
                                    }
                                    else
                                    {
                                        BlockPangSideEffect(check._indexX, check._indexY, check._pangUniqueIndex, false);
                                        score += BlockPangBackEffect(check._indexX, check._indexY, BlockType.eNone);
                                    }
                                    selectedGatherEffect = check;
                                    Global.AudioPlay(Global._instanse._audioCreateBomb, AudioPriority.eCreateItem);

                                    if (ManagerBattle.instance != null)
                                    {
                                        ManagerBattle.instance.PangBlock(check, check.Type, 1);
                                    }
                                }
                            }
                            else
                            {
                                // For blocks handled after the conversion: when an item has
                                // already been made in this pass and the cell holds a net plant,
                                // the plant takes the hit. The block is then marked to skip its
                                // own side and back effects.
                                if (ret && GetBlockBack(check._indexX, check._indexY)._netPlants != null)
                                {
                                    GetBlockBack(check._indexX, check._indexY)._netPlants.OnPang(0);
                                    check._skipSideEffect = true;
                                    check._skipBackEffect = true;
                                }

                                // Plain members are popped and queued to gather toward the created
                                // item.
                                check.State = BlockState.PANG;
                                listGatherEffect.Add(check);
                            }

                            // falling is set for every visited block, so any match that reaches
                            // this loop makes PangCheck return true.
                            falling = true;
                        }

                        Block._uniqueIndexCount++;

                        // For n blocks in _checkListW, n = 5 scores _scoreFiveMatch and n = 7
                        // scores _scoreFiveMatch + 2 * _scoreNormalBlock. Either amount is added
                        // to any back-effect points already gathered in score.
                        if (_checkListW.Count == 5)
                            score += _scoreFiveMatch;

                        else score += _scoreFiveMatch + (_checkListW.Count - 5) * _scoreNormalBlock;

                        // The combo count rises once per match, not once per block.
                        Global._comboCount++;

                        // The label sits at the centre block and takes its colour from the first
                        // block after sorting; score is cleared right after, so the next match
                        // starts from zero.
                        ManagerGameUI.instanse.CreateComboLabel(checkBlock.transform.localPosition, score, GetLabelColor(_checkListW[0].Type));
                        score = 0;

                        // The plain pang sound plays only while no item has been created in this
                        // pass, since item creation plays its own sound.
                        if (!ret)
                        {
                            Global.AudioPlay(Global.GetPangSound(), AudioPriority.eBlockPang);
                        }

                        // Blocks whose state is PANG gather toward the created item's local
                        // position; when no item was created, nothing is assigned.
                        if (selectedGatherEffect != null)
                        {
                            foreach (Block check in listGatherEffect)
                            {
                                if (check.State == BlockState.PANG)
                                    check._pangGatherEffect = selectedGatherEffect._transform.localPosition;
                            }
                        }
                    }
                    else if (checkCountW >= 3)
                    {
                        // A W run alone: the centre joins _checkListW and the list is sorted as in
                        // the crossing case. Three blocks create nothing, exactly four create
                        // eLineV, and five or more create a rainbow.
                        _checkListW.Add(checkBlock);
                        _checkListW.Sort(CompareBlockItem);

                        BlockItem createItem = BlockItem.eNormal;
                        if (checkCountW == 4)
                            createItem = BlockItem.eLineV;
                        else if (checkCountW > 4)
                            createItem = BlockItem.eRainbow;

                        listGatherEffect.Clear();
                        selectedGatherEffect = null;

                        foreach (Block check in _checkListW)
                        {
                            check._pangUniqueIndex = Block._uniqueIndexCount;

                            if (CheckBombBlock(check.Item))
                            {
                                BlockPangSideEffect(check._indexX, check._indexY, check._pangUniqueIndex, false);
                            }

                            if (createItem != BlockItem.eNormal)
                            {
                                if (CheckBombBlock(check.Item) ||
                                    check.Item == BlockItem.eMoveLeft ||
                                    check.Item == BlockItem.eMoveRight ||
                                    check.Item == BlockItem.eMoveLeft3 ||
                                    check.Item == BlockItem.eMoveRight3 ||
                                    check.Item == BlockItem.eSmallTimeBomb ||
                                    check.Item == BlockItem.eLargeTimeBomb ||
                                    check.Item == BlockItem.eAppleBomb ||
                                    check.Item == BlockItem.eLockBlock ||
                                    check.Item == BlockItem.eLockChangeBlock ||
                                    check.Item == BlockItem.eLockBomb ||
                                    check.Item == BlockItem.eLockLineH ||
                                    check.Item == BlockItem.eLockLineW ||
                                    check.Item == BlockItem.eBlockCrackMaker)
                                {
                                    check.State = BlockState.PANG;
                                    listGatherEffect.Add(check);
                                }
                                else if (createItem == BlockItem.eLineV)
                                {
                                    // The first plain block becomes the line item; its type is
                                    // unchanged, so the battle manager gets its current type.
                                    ret = true;
                                    check.Item = BlockItem.eLineV;
                                    createItem = BlockItem.eNormal;

                                    if (GetBlockBack(check._indexX, check._indexY)._slime != null)
                                    {
                                        GetBlockBack(check._indexX, check._indexY)._slime.OnPang();
                                    }

                                    if (GetBlockBack(check._indexX, check._indexY)._netPlants != null)
                                    {
                                        GetBlockBack(check._indexX, check._indexY)._netPlants.OnPang(0);
                                    }
                                    else
                                    {
                                        BlockPangSideEffect(check._indexX, check._indexY, check._pangUniqueIndex, false);
                                        score += BlockPangBackEffect(check._indexX, check._indexY, BlockType.eNone);
                                    }
                                    selectedGatherEffect = check;
                                    Global.AudioPlay(Global._instanse._audioCreateLineBomb, AudioPriority.eCreateItem);

                                    if (ManagerBattle.instance != null)
                                    {
                                        ManagerBattle.instance.PangBlock(check, check.Type, 1);
                                    }
                                }
                                else if (createItem == BlockItem.eRainbow)
                                {
                                    // This rainbow conversion changes only Type, and passes the
                                    // saved original type to the back effect and the battle
                                    // manager.
                                    ret = true;
                                    BlockType orginType = check.Type;
                                    check.Type = BlockType.blockRainbow;
                                    createItem = BlockItem.eNormal;

                                    if (GetBlockBack(check._indexX, check._indexY)._slime != null)
                                    {
                                        GetBlockBack(check._indexX, check._indexY)._slime.OnPang();
                                    }

                                    if (GetBlockBack(check._indexX, check._indexY)._netPlants != null)
                                    {
                                        GetBlockBack(check._indexX, check._indexY)._netPlants.OnPang(0);
                                    }
                                    else
                                    {
                                        BlockPangSideEffect(check._indexX, check._indexY, check._pangUniqueIndex, false);
                                        score += BlockPangBackEffect(check._indexX, check._indexY, orginType);
                                    }
                                    selectedGatherEffect = check;
                                    Global.AudioPlay(Global._instanse._audioCreateRainbow, AudioPriority.eCreateItem);

                                    if (ManagerBattle.instance != null)
                                    {
                                        ManagerBattle.instance.PangBlock(check, orginType, 1);
                                    }
                                }
                            }
                            else
                            {
                                // Same net-plant handling as in the crossing case for blocks
                                // visited after the conversion.
                                if (ret && GetBlockBack(check._indexX, check._indexY)._netPlants != null)
                                {
                                    GetBlockBack(check._indexX, check._indexY)._netPlants.OnPang(0);
                                    check._skipSideEffect = true;
                                    check._skipBackEffect = true;
                                }

                                check.State = BlockState.PANG;
                                listGatherEffect.Add(check);
                            }
                        }

                        // Unlike the crossing case, falling and the combo count are updated once,
                        // after the loop.
                        falling = true;
                        Global._comboCount++;
                        if (!ret)
                        {
                            Global.AudioPlay(Global.GetPangSound(), AudioPriority.eBlockPang);
                        }
                        Block._uniqueIndexCount++;

                        // The score depends on run length only: 3 gives _scoreThreeMatch, 4 gives
                        // _scoreFourMatch, and any longer run from 5 up to 19 gets the same
                        // _scoreFiveMatch, plus back-effect points from the loop.
                        if (checkCountW == 3)
                        {
                            score += _scoreThreeMatch;
                            ManagerGameUI.instanse.CreateComboLabel(checkBlock.transform.localPosition, score, GetLabelColor(_checkListW[0].Type));
                            score = 0;
                        }
                        else if (checkCountW == 4)
                        {
                            score += _scoreFourMatch;
                            ManagerGameUI.instanse.CreateComboLabel(checkBlock.transform.localPosition, score, GetLabelColor(_checkListW[0].Type));
                            score = 0;
                        }
                        else
                        {
                            score += _scoreFiveMatch;
                            ManagerGameUI.instanse.CreateComboLabel(checkBlock.transform.localPosition, score, GetLabelColor(_checkListW[0].Type));
                            score = 0;
                        }

                        if (selectedGatherEffect != null)
                        {
                            foreach (Block check in listGatherEffect)
                            {
                                if (check.State == BlockState.PANG)
                                    check._pangGatherEffect = selectedGatherEffect._transform.localPosition;
                            }
                        }
                    }
                    else if (checkCountH >= 3)
                    {
                        // An H run alone mirrors the W case, except that exactly four creates
                        // eLineH, and the creation sound plays before the cell effects.
                        _checkListH.Add(checkBlock);
                        _checkListH.Sort(CompareBlockItem);

                        BlockItem createItem = BlockItem.eNormal;
                        if (checkCountH == 4)
                            createItem = BlockItem.eLineH;
                        else if (checkCountH > 4)
                            createItem = BlockItem.eRainbow;

                        listGatherEffect.Clear();
                        selectedGatherEffect = null;

                        foreach (Block check in _checkListH)
                        {
                            check._pangUniqueIndex = Block._uniqueIndexCount;

                            if (CheckBombBlock(check.Item))
                            {
                                BlockPangSideEffect(check._indexX, check._indexY, check._pangUniqueIndex, false);
                            }

                            if (createItem != BlockItem.eNormal)
                            {
                                if (CheckBombBlock(check.Item) ||
                                    check.Item == BlockItem.eMoveLeft ||
                                    check.Item == BlockItem.eMoveRight ||
                                    check.Item == BlockItem.eMoveLeft3 ||
                                    check.Item == BlockItem.eMoveRight3 ||
                                    check.Item == BlockItem.eSmallTimeBomb ||
                                    check.Item == BlockItem.eLargeTimeBomb ||
                                    check.Item == BlockItem.eAppleBomb ||
                                    check.Item == BlockItem.eLockBlock ||
                                    check.Item == BlockItem.eLockChangeBlock ||
                                    check.Item == BlockItem.eLockBomb ||
                                    check.Item == BlockItem.eLockLineH ||
                                    check.Item == BlockItem.eLockLineW ||
                                    check.Item == BlockItem.eBlockCrackMaker)
                                {
                                    check.State = BlockState.PANG;
                                    listGatherEffect.Add(check);
                                }
                                else
                                {
                                    ret = true;
                                    // createItem can only be eLineH or eRainbow here, because the
                                    // outer test has already excluded eNormal.
                                    if (createItem == BlockItem.eLineH)
                                    {
                                        Global.AudioPlay(Global._instanse._audioCreateLineBomb, AudioPriority.eCreateItem);
                                        if (GetBlockBack(check._indexX, check._indexY)._slime != null)
                                        {
                                            GetBlockBack(check._indexX, check._indexY)._slime.OnPang();
                                        }

                                        if (GetBlockBack(check._indexX, check._indexY)._netPlants != null)
                                        {
                                            GetBlockBack(check._indexX, check._indexY)._netPlants.OnPang(0);
                                        }
                                        else
                                        {
                                            BlockPangSideEffect(check._indexX, check._indexY, check._pangUniqueIndex, false);
                                            score += BlockPangBackEffect(check._indexX, check._indexY, BlockType.eNone);
                                        }

                                        // The line item is assigned after the cell effects on this
                                        // path, while the W path assigns it before them.
                                        check.Item = BlockItem.eLineH;
                                        createItem = BlockItem.eNormal;
                                        selectedGatherEffect = check;

                                        if (ManagerBattle.instance != null)
                                        {
                                            ManagerBattle.instance.PangBlock(check, check.Type, 1);
                                        }
                                    }
                                    else if (createItem == BlockItem.eRainbow)
                                    {
                                        ret = true;
                                        Global.AudioPlay(Global._instanse._audioCreateRainbow, AudioPriority.eCreateItem);
                                        BlockType orginType = check.Type;
                                        check.Type = BlockType.blockRainbow;
                                        createItem = BlockItem.eNormal;

                                        if (GetBlockBack(check._indexX, check._indexY)._slime != null)
                                        {
                                            GetBlockBack(check._indexX, check._indexY)._slime.OnPang();
                                        }

                                        if (GetBlockBack(check._indexX, check._indexY)._netPlants != null)
                                        {
                                            GetBlockBack(check._indexX, check._indexY)._netPlants.OnPang(0);
                                        }
                                        else
                                        {
                                            BlockPangSideEffect(check._indexX, check._indexY, check._pangUniqueIndex, false);
                                            score += BlockPangBackEffect(check._indexX, check._indexY, orginType);
                                        }
                                        selectedGatherEffect = check;

                                        if (ManagerBattle.instance != null)
                                        {
                                            ManagerBattle.instance.PangBlock(check, orginType, 1);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Same net-plant handling for blocks visited after the conversion.
                                if (ret && GetBlockBack(check._indexX, check._indexY)._netPlants != null)
                                {
                                    GetBlockBack(check._indexX, check._indexY)._netPlants.OnPang(0);
                                    check._skipSideEffect = true;
                                    check._skipBackEffect = true;
                                }

                                check.State = BlockState.PANG;
                                listGatherEffect.Add(check);
                            }
                        }

                        falling = true;
                        Global._comboCount++;
                        Block._uniqueIndexCount++;

                        if (!ret)
                        {
                            Global.AudioPlay(Global.GetPangSound(), AudioPriority.eBlockPang);
                        }

                        // Scored by run length exactly as in the W case, with the label coloured
                        // from the first block of the sorted H list.
                        if (checkCountH == 3)
                        {
                            score += _scoreThreeMatch;
                            ManagerGameUI.instanse.CreateComboLabel(checkBlock.transform.localPosition, score, GetLabelColor(_checkListH[0].Type));
                            score = 0;
                        }
                        else if (checkCountH == 4)
                        {
                            score += _scoreFourMatch;
                            ManagerGameUI.instanse.CreateComboLabel(checkBlock.transform.localPosition, score, GetLabelColor(_checkListH[0].Type));
                            score = 0;
                        }
                        else
                        {
                            score += _scoreFiveMatch;
                            ManagerGameUI.instanse.CreateComboLabel(checkBlock.transform.localPosition, score, GetLabelColor(_checkListH[0].Type));
                            score = 0;
                        }

                        if (selectedGatherEffect != null)
                        {
                            foreach (Block check in listGatherEffect)
                            {
                                if (check.State == BlockState.PANG)
                                    check._pangGatherEffect = selectedGatherEffect._transform.localPosition;
                            }
                        }
                    }
                }
            }
        }
        // Returns falling rather than ret: the caller learns whether anything popped, not whether
        // an item was created.
        return falling;
    }

    //for Old
    public static OldGameClearType OldGetGameClearType(XMLStage in_data)
    {
        // Returns a single clear type chosen by fixed priority: race, bonus state, rail, lava,
        // crack, score, key, then animal blocks. The first test that holds wins, so a race stage
        // with rails still reports eRace.
        if (in_data.raceMode)
        {
            return OldGameClearType.eRace;
        }
        if (ManagerGame._fromBonusState)
        {
            return OldGameClearType.eBonusStage;
        }
        if (in_data.railCount > 0)
        {
            return OldGameClearType.eRail;
        }
        if (in_data.lavaLimitCount > 0)
        {
            return OldGameClearType.eLava;
        }
        if (in_data.collectCrackCount > 0)
        {
            return OldGameClearType.eCrack;
        }
        if (in_data.collectScoreCount > 0)
        {
            return OldGameClearType.eScore;
        }
        if (in_data.collectKeyCount > 0)
        {
            return OldGameClearType.eKey;
        }
        // Any positive entry in collectCount means an animal-block goal; an empty array, or one
        // with no positive entry, falls through to eNone.
        for (int i = 0; i < in_data.collectCount.Length; i++)
        {
            if (in_data.collectCount[i] > 0)
            {
                return OldGameClearType.eAnimalBlock;
            }
        }
        return OldGameClearType.eNone;
    }

    public static GameClearType GetGameClearType(XMLStage in_data)
    {
        // Builds a combination of flags with |= so one stage can report several goals; a stage
        // with railCount 2 and collectKeyCount 5 returns RAIL | KEY. Battle mode is the exception
        // and returns BATTLE_MODE alone.
        GameClearType clear_type = GameClearType.NONE;
        if (in_data.battleModeOn)
        {
            return GameClearType.BATTLE_MODE;
        }
        // The bonus stage type and _fromBonusState are checked separately and both can add
        // CHERRY_BONUS_MODE; a vegetable bonus with _fromBonusState also set yields both bonus
        // flags.
        if (ManagerGame.bonusStageType == ManagerGame.BonusStageType.CHERRY)
        {
            clear_type |= GameClearType.CHERRY_BONUS_MODE;
        }
        else if (ManagerGame.bonusStageType == ManagerGame.BonusStageType.VEGETABLE)
        {
            clear_type |= GameClearType.VEGETABLE_BONUS_MODE;
        }

        if (ManagerGame._fromBonusState)
        {
            clear_type |= GameClearType.CHERRY_BONUS_MODE;
        }
        if (in_data.raceMode)
        {
            clear_type |= GameClearType.RACE;
        }
        if (in_data.railCount > 0)
        {
            clear_type |= GameClearType.RAIL;
        }
        if (in_data.lavaLimitCount > 0)
        {
            clear_type |= GameClearType.LAVA;
        }
        if (in_data.collectCrackCount > 0)
        {
            clear_type |= GameClearType.CRACK;
        }
        if (in_data.collectScoreCount > 0)
        {
            clear_type |= GameClearType.SCORE;
        }
        if (in_data.collectKeyCount > 0)
        {
            clear_type |= GameClearType.KEY;
        }
        // The break stops the scan at the first positive count, since the flag is the same however
        // many entries are positive.
        for (int i = 0; i < in_data.collectCount.Length; i++)
        {
            if (in_data.collectCount[i] > 0)
            {
                clear_type |= GameClearType.ANIMAL_BLOCK;
                break;
            }
        }
        return clear_type;
    }

    public void RefleshForPick()
    {
        // The two helper transforms are placed by local position and then read back by world
        // position, so the cached values include any offset or scaling of their parents and are a
        // snapshot taken at this call.
        _aForPick.localPosition = GetPosByIndex(0, 0);
        _bForPick.localPosition = GetPosByIndex(1, 0);

        Pick._startPos = _aForPick.position;
        // _startSize is the world x distance between the positions for indices (0,0) and (1,0): if
        // those were 80 local units apart under a parent scale of 0.01, it would be 0.8.
        Pick._startSize = _bForPick.position.x - _aForPick.position.x;
    }
}

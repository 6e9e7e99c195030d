/*
 * Spawns black and white clouds on random board cells, draws water tiles, and tallies score. Water
 * tiles pick their sprite from neighbouring water: GetWaterType builds a bitmask of the four
 * orthogonal neighbours. CheckSideWater and its helpers add a second mask from the diagonals, and
 * CreateSpriteName joins the two into "water_type-subtype". SetWater recomputes one cell and then
 * all eight neighbours, so the shapes around a changed cell stay consistent. The rest maps animal
 * block types to label colours, changes a block's type, adds score with optional item bonuses, and
 * resolves the crack, race crack or white cloud under a popped cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ManagerBlock : MonoBehaviour 
{
    /// <summary>
    /// Shifting stage window for black clouds: a cloud appears once the current stage reaches a
    /// randomly chosen stage inside [_cloudBlackMinStage, _cloudBlackMaxStage), or at the latest
    /// when the stage reaches the maximum. A zero bound or an empty window disables the gamble. All
    /// work runs before the single yield, so the coroutine finishes on the next frame.
    /// </summary>
    IEnumerator GambleCloudDark()
    {
        if (_cloudBlackMinStage != 0 &&
            _cloudBlackMaxStage != 0 &&
            _cloudBlackMaxStage > _cloudBlackMinStage)
        {
            // The integer Random.Range excludes its upper bound, so with min 5 and max 8 the draw
            // is 5, 6 or 7.
            int stageCount = Random.Range(_cloudBlackMinStage, _cloudBlackMaxStage);


            if (Global._stageCount.Value >= _cloudBlackMinStage)
            {
                // Example: min 5, max 8, stage 6 fires only if the draw was 6, but stage 8 or
                // later fires regardless of the draw. The draw is redone on every call, so each
                // stage inside the window gets a fresh chance.
                if (stageCount == Global._stageCount.Value ||
                    _cloudBlackMaxStage <= Global._stageCount.Value)
                {
                    CreateCloudBlack();
                    // After a spawn the window moves ahead of the current stage. With stage 6 and
                    // _cloudBlackCreateCount 3 it becomes [9, 12], so at least three stages pass
                    // before the next black cloud.
                    _cloudBlackMinStage = Global._stageCount.Value + _cloudBlackCreateCount;
                    _cloudBlackMaxStage = Global._stageCount.Value + _cloudBlackCreateCount + _cloudBlackCreateCount;

                }

            }
        }

        // Nothing is awaited; the yield only makes the method usable as a coroutine.
        yield return null;
    }

    /// <summary>
    /// Tries up to 100 random cells and places one white cloud on the first that has background
    /// data and passes IsEnableEatBlock. If every try fails, no cloud is placed and nothing reports
    /// it.
    /// </summary>
    public void CreateCloudWhite()
    {
        for (int a = 0; a < 100;a++ )
        {
            // X is drawn from minWCount+1 to maxWCount-2 because of the exclusive upper bound, so
            // the outer columns are never chosen. Y starts four rows below minHCount and stops one
            // short of maxHCount.
            int indexX = Random.Range(Global.minWCount + 1, Global.maxWCount - 1);
            int indexY = Random.Range(Global.minHCount + 4, Global.maxHCount);

            if(GetBlockBackCheckExtend(indexX, indexY, 0, 0) != null &&
                IsEnableEatBlock(indexX, indexY) == true)
            {
                MakeCloudWhite(indexX, indexY);

                // Stops after the first successful placement so only one cloud is created per
                // call.
                break;
            }
        }
    }

    /// <summary>
    /// Same 100-try random placement and cell rules as CreateCloudWhite, but places a black cloud.
    /// GambleCloudDark uses it when its stage window fires.
    /// </summary>
    public void CreateCloudBlack()
    {
        for (int a = 0; a < 100; a++)
        {
            int indexX = Random.Range(Global.minWCount + 1, Global.maxWCount - 1);
            int indexY = Random.Range(Global.minHCount + 4, Global.maxHCount);

            if (GetBlockBackCheckExtend(indexX, indexY, 0, 0) != null &&
                IsEnableEatBlock(indexX, indexY) == true)
            {
                MakeCloudBlack(indexX, indexY);

                break;
            }
        }
    }


#region WATER

    /// <summary>
    /// Order matters: the cell's own shape is set first, then its neighbours are redrawn, then its
    /// own sprite. The cell only needs a water object here; its _pang flag is not checked.
    /// </summary>
    public void SetWater(int x, int y)
    {
        if (GetBlockBack(x, y, 0, 0) != null && 
            GetBlockBack(x, y, 0, 0)._water != null)
        {
            SetWaterType(x, y, GetWaterType(x, y));
            SetWaterSubType(x, y, CheckSideWater(x, y, GetBlockBack(x, y, 0, 0)._water._type));
            ChangeSideWaterType(x, y);
            SetWaterSpriteName(x, y);
        }
    }

    private void SetWaterType(int x, int y, int _type)
    {
        if (GetBlockBack(x, y, 0, 0) != null &&
            GetBlockBack(x, y, 0, 0)._water != null)
        {
            GetBlockBack(x, y, 0, 0)._water._type = _type;
        }

    }
    private void SetWaterSubType(int x, int y, int _subType)
    {
        if (GetBlockBack(x, y, 0, 0) != null && 
            GetBlockBack(x, y, 0, 0)._water != null)
        {
            GetBlockBack(x, y, 0, 0)._water._subType = _subType;
        }
    }

    /// <summary>
    /// Bit layout for orthogonal water neighbours: up (y-1) = 1, right (x+1) = 2, down (y+1) = 4,
    /// left (x-1) = 8. Example: water above and to the left gives 1 + 8 = 9.
    /// </summary>
    private int GetWaterType(int x, int y)
    {
        int num = 0;
        if (IsWater(x, y - 1))
        {
            num += 1;
        }

        if (IsWater(x, y + 1))
        {
            num += 4;
        }

        if (IsWater(x - 1, y))
        {
            num += 8;
        }

        if (IsWater(x + 1, y))
        {
            num += 2;
        }

        return num;
    }

    /// <summary>
    /// Counts a cell as water only while its water object exists and has not been popped (_pang
    /// false). Popped water therefore drops out of every neighbour's shape calculation.
    /// </summary>
    private bool IsWater(int indexX, int indexY)
    {
        if (GetBlockBack(indexX, indexY, 0, 0) != null &&
            GetBlockBack(indexX, indexY, 0, 0)._water != null)
        {
            if (GetBlockBack(indexX, indexY, 0, 0)._water._pang == false)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Example: type 9 with subtype 8 gives "water_9-8".
    /// </summary>
    private string CreateSpriteName(int _type01, int _type02)
    {
        return "water_" + _type01 + "-" + _type02;
    }

    /// <summary>
    /// Recomputes type, subtype and sprite for every non-popped water cell among the eight
    /// neighbours of (x, y). A neighbour's shape depends only on which cells are water, not on
    /// their stored types, so the visiting order does not change the result. The update does not
    /// spread further than one cell.
    /// </summary>
    public void ChangeSideWaterType(int x, int y)
    {
        if (IsWater(x, y - 1))
        {
            int type = GetWaterType(x, y - 1);
            int subType = CheckSideWater(x, y - 1 , type);
            GetWater(x, y - 1)._type = type;
            GetWater(x, y - 1)._subType = subType;
            SetWaterSpriteName(x, y - 1);
        }

        if (IsWater(x, y + 1))
        {
            int type = GetWaterType(x, y + 1);
            int subType = CheckSideWater(x, y + 1 , type);
            GetWater(x, y + 1)._type = type;
            GetWater(x, y + 1)._subType = subType;
            SetWaterSpriteName(x, y + 1);
        }

        if (IsWater(x - 1, y))
        {
            int type = GetWaterType(x - 1, y);
            int subType = CheckSideWater(x - 1, y , type);
            GetWater(x - 1, y)._type = type;
            GetWater(x - 1, y)._subType = subType;
            SetWaterSpriteName(x - 1, y);
        }

        if (IsWater(x + 1, y))
        {
            int type = GetWaterType(x + 1, y);
            int subType = CheckSideWater(x + 1, y ,type);
            GetWater(x + 1, y)._type = type;
            GetWater(x + 1, y)._subType = subType;
            SetWaterSpriteName(x + 1, y);
        }

        if (IsWater(x + 1, y - 1))
        {
            int type = GetWaterType(x + 1, y - 1);
            int subType = CheckSideWater(x + 1, y - 1 ,type);
            GetWater(x + 1, y - 1)._type = type;
            GetWater(x + 1, y - 1)._subType = subType;
            SetWaterSpriteName(x + 1, y - 1);
        }

        if (IsWater(x + 1, y + 1))
        {
            int type = GetWaterType(x + 1, y + 1);
            int subType = CheckSideWater(x + 1, y + 1 ,type);
            GetWater(x + 1, y + 1)._type = type;
            GetWater(x + 1, y + 1)._subType = subType;
            SetWaterSpriteName(x + 1, y + 1);
        }

        if (IsWater(x - 1, y + 1))
        {
            int type = GetWaterType(x - 1, y + 1);
            int subType = CheckSideWater(x - 1, y + 1 , type);
            GetWater(x - 1, y + 1)._type = type;
            GetWater(x - 1, y + 1)._subType = subType;
            SetWaterSpriteName(x - 1, y + 1);
        }

        if (IsWater(x - 1, y - 1))
        {
            int type = GetWaterType(x - 1, y - 1);
            int subType = CheckSideWater(x - 1, y - 1 ,type);
            GetWater(x - 1, y - 1)._type = type;
            GetWater(x - 1, y - 1)._subType = subType;
            SetWaterSpriteName(x - 1, y - 1);
        }
    }

    /// <summary>
    /// Returns null when the cell has no background data or no water.
    /// </summary>
    private Water GetWater(int x, int y)
    {
        if (GetBlockBack(x, y, 0, 0) != null &&
            GetBlockBack(x, y, 0, 0)._water != null)
        {
            return GetBlockBack(x, y, 0, 0)._water;
        }
        return null;
    }

    /// <summary>
    /// The cell must hold a water object; no null check is done here. MakePixelPerfect runs after
    /// the name change so the sprite's size matches the newly chosen image.
    /// </summary>
    public void SetWaterSpriteName(int x, int y)
    {
        GetWater(x, y)._sprite.spriteName = CreateSpriteName(GetWater(x, y)._type, GetWater(x, y)._subType);
        GetWater(x, y)._sprite.MakePixelPerfect();
    }

    /// <summary>
    /// Only corner shapes (two adjacent orthogonal neighbours), T shapes (three) and the full cross
    /// (15) get a diagonal subtype. Single ends, straight lines and isolated cells such as 1, 5 or
    /// 10 keep subtype 0.
    /// </summary>
    private int CheckSideWater(int x, int y, int _type)
    {
        int num = 0;

        switch (_type)
        {
            case 3:
            case 6:
            case 9:
            case 12:
                num = CheckTwoWayWater(x, y , _type);
                break;
            case 7:
            case 11:
            case 13:
            case 14:
                num = CheckThreeWayWater(x, y, _type);
                break;
            case 15:
                num = CheckFourWayWater(x, y, _type);
                break;
        }

        return num;
    }

    /// <summary>
    /// A corner counts only the diagonal lying between its two arms, using the diagonal bit values.
    /// For example, type 3 (up and right) checks the up-right cell and yields 1 when it is water,
    /// else 0.
    /// </summary>
    private int CheckTwoWayWater(int x, int y, int type)
    {
        int num = 0;
        switch (type)
        {

            case 3:
                if (CheckFirstSide(x, y))
                {
                    num = 1;
                }
                break;
            case 6:
                if (CheckSecondSide(x, y))
                {
                    num = 2;
                }
                break;
            case 9:
                if (CheckFourthSide(x, y))
                {
                    num = 8;
                }
                break;
            case 12:
                if (CheckThirdSide(x, y))
                {
                    num = 4;
                }
                break;
        }

        return num;
    }

    /// <summary>
    /// Each T shape checks the two diagonals on its closed side and returns the sum of the bits of
    /// those holding water. Example: type 7 (up, right, down) with only the down-right cell wet
    /// gives 2, so the sprite is "water_7-2".
    /// </summary>
    private int CheckThreeWayWater(int x, int y, int type)
    {
        int num = 0;
        switch (type)
        {
            case 7:
                if (CheckFirstSide(x, y) == true && CheckSecondSide(x, y) == true)
                {
                    num = 3;
                }
                else if (CheckFirstSide(x, y) == false && CheckSecondSide(x, y) == false)
                {
                    num = 0;
                }
                else if (CheckFirstSide(x, y) == true)
                {
                    num = 1;
                }
                else
                {
                    num = 2;
                }
                break;
            case 11:
                if (CheckFirstSide(x, y) == true && CheckFourthSide(x, y) == true)
                {
                    num = 9;
                }
                else if (CheckFirstSide(x, y) == false && CheckFourthSide(x, y) == false)
                {
                    num = 0;
                }
                else if (CheckFirstSide(x, y) == true)
                {
                    num = 1;
                }
                else
                {
                    num = 8;
                }
                break;
            case 13:
                if (CheckThirdSide(x, y) == true && CheckFourthSide(x, y) == true)
                {
                    num = 12;
                }
                else if (CheckThirdSide(x, y) == false && CheckFourthSide(x, y) == false)
                {
                    num = 0;
                }
                else if (CheckThirdSide(x, y) == true)
                {
                    num = 4;
                }
                else
                {
                    num = 8;
                }
                break;
            case 14:
                if (CheckSecondSide(x, y) == true && CheckThirdSide(x, y) == true)
                {
                    num = 6;
                }
                else if (CheckSecondSide(x, y) == false && CheckThirdSide(x, y) == false)
                {
                    num = 0;
                }
                else if (CheckSecondSide(x, y) == true)
                {
                    num = 2;
                }
                else
                {
                    num = 4;
                }
                break;
        }
        return num;
    }

    /// <summary>
    /// With all four arms present, every diagonal counts, giving 0 to 15. Example: up-right and
    /// up-left wet gives 1 + 8 = 9.
    /// </summary>
    private int CheckFourWayWater(int x, int y, int type)
    {
        int num = 0;
        if (CheckFirstSide(x, y) == true)
        {
            num += 1;
        }

        if (CheckSecondSide(x, y) == true)
        {
            num += 2;
        }

        if (CheckThirdSide(x, y) == true)
        {
            num += 4;
        }

        if (CheckFourthSide(x, y) == true)
        {
            num += 8;
        }
        return num;
    }

    /// <summary>
    /// Diagonal bits used by the subtype helpers: first = up-right (x+1, y-1) = 1, second =
    /// down-right (x+1, y+1) = 2, third = down-left (x-1, y+1) = 4, fourth = up-left (x-1, y-1) =
    /// 8.
    /// </summary>
    private bool CheckFirstSide(int x, int y)
    {
        if (IsWater(x + 1, y - 1) == true)
        {
            return true;
        }
        return false;
    }
    private bool CheckSecondSide(int x, int y)
    {
        if (IsWater(x + 1, y + 1) == true)
        {
            return true;
        }
        return false;
    }
    private bool CheckThirdSide(int x, int y)
    {
        if (IsWater(x - 1, y + 1) == true)
        {
            return true;
        }
        return false;
    }
    private bool CheckFourthSide(int x, int y)
    {
        if (IsWater(x - 1, y - 1) == true)
        {
            return true;
        }
        return false;
    }
#endregion

    /// <summary>
    /// Six animal block types map to their configured colour fields. Any other type falls back to
    /// (255, 255, 255).
    /// </summary>
    public Vector3 GetLabelColor(BlockType type)
    {
        switch (type)
        {
            case BlockType.blockRabbit: return _colorRabbit;
            case BlockType.blockBear: return _colorBear;
            case BlockType.blockKangaroo: return _colorKangaroo;
            case BlockType.blockTiger: return _colorTiger;
            case BlockType.blockWolf: return _colorWolf;
            case BlockType.blockWildpig: return _colorWildPig;
        }

        return new Vector3(255, 255, 255);
    }


    /// <summary>
    /// Returns true whenever the target cell holds a block, whether or not its type changed. The
    /// type is assigned only when it differs, and false means there is no background data or no
    /// block there.
    /// </summary>
    public bool SetType(int x, int y, int offsetX, int offsetY, BlockType type)
    {
        BlockBackData backData = GetBlockBack(x, y, offsetX, offsetY);

        if (backData != null && backData._objBlock != null)
        {
            if (backData._objBlock.Type != type)
            {
                backData._objBlock.Type = type;
                return true;
            }
            else
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// Score is added unless _skipAddScore is set. If both bonus flags are set, only the 10% bonus
	/// from _useScorePlusItem applies because it is checked first.
	/// </summary>
	public void AddTotalScore (float score)
	{
        if (_skipAddScore == false)
        {
            if (_useScorePlusItem == true)
            {
                // Base and bonus are truncated separately. For example, 15.7 with the 10% item
                // gives 15 + (int)1.57 = 16, and with the 20% item 15 + (int)3.14 = 18.
                Global._score.Value += (int)score + (int)((float)score * 0.1f);
            }
            else if (_useUpgradeScorePlusItem == true)
            {
                Global._score.Value += (int)score + (int)((float)score * 0.2f);
            }
            else
            {
                Global._score.Value += (int)score;
            }
        }
	}

    /// <summary>
    /// Resolves the background effect under a popped cell and returns the score it earned, or 0.
    /// Only one effect is handled, checked in order: crack, then race crack, then white cloud.
    /// </summary>
    public int BlockPangBackEffect(int in_indexX, int in_indexY, BlockType in_type = BlockType.eNone)
    {
        int _scoreBack = 0;
        BlockBackData backData = GetBlockBack(in_indexX, in_indexY, 0, 0);

                if (backData != null)
                {
                    if (backData._crack != null)
                    {
                        if (backData._crack.blockType == BlockType.eNone)
                        {
                            // A laboratory animal block cracks the ground only on its last count
                            // (1). An empty cell cracks the ground directly.
                            if (backData._objBlock != null && backData._objBlock.Type == BlockType.blockLaboratoryAnimal)
                            {
                                if (backData._objBlock._count == 1)
                                {
                                    _scoreBack += backData._crack.OnPang();
                                }
                            }
                            else
                            {
                                _scoreBack += backData._crack.OnPang();
                            }
                        }
                        else
                        {
                            if (backData._objBlock != null)
                            {
                                BlockType blockOrg = backData._objBlock.Type;

                                // A caller-supplied in_type overrides the block's own type when
                                // matching against a typed crack.
                                if (in_type != BlockType.eNone)
                                {
                                    blockOrg = in_type;
                                }

                                if (backData._crack.blockType == blockOrg)
                                {
                                    _scoreBack += backData._crack.OnPang();
                                }
                                else
                                {
                                    // When the block type does not match the crack's type, no
                                    // score is added and only noizeGroundtimer is set to 1. If the
                                    // cell has no block, a typed crack is left unchanged.
                                    backData._crack.noizeGroundtimer = 1f;
                                }
                            }
                        }
                    }
                    else if (backData._raceCrack != null)
                    {
                        // The race crack's OnPang return value is ignored; a fixed _scoreCrack01
                        // is credited instead.
                        backData._raceCrack.OnPang();

                        _scoreBack += instanse._scoreCrack01;
                    }
                    else if (backData._cloudWhite != null)
                    {
                        // The white cloud is hit with a value of 1 and always credits the fixed
                        // _scoreCloudWhite.
                        backData._cloudWhite.OnPang(1);
                        _scoreBack += instanse._scoreCloudWhite;
                    }
                }

        return _scoreBack;
    }


}

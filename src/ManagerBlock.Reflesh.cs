/*
 * Rebuilds the whole puzzle board for the current stage from the stage data in _data. It first
 * resets scores, spawn ranges, weighted pick lists and the shared counters on Global. It then
 * destroys every board object left from the previous build, empties the lists that tracked them
 * and recreates the floor and scarp maps. Next it walks the grid row by row, filling each
 * _blockBack cell and spawning blocks, plants, rocks, cracks, lava, water, portals and wall
 * strips, with event and treasure stamp progress deciding which special cells survive. Finally it
 * hands out treasure rewards, places a race block, applies pre-game items and reshuffles until a
 * match exists.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public partial class ManagerBlock : MonoBehaviour
{
    /// <summary>
    /// Order matters here: counters are reset and old objects destroyed before the grid loop,
    /// because the loop appends to the same lists and reads the freshly reset globals, for example
    /// Lava._incIndex for lava warnings and the goal totals.
    /// </summary>
    public void Reflesh()
    {
        // Per-stage values are copied out of _data first, so the rest of this method and the game
        // loop read this stage's settings instead of those left by the previous board.
        this.SetHp20BlockProb();
        this.SetHp50BlockProb();
        this.SetSkillBlockProb();
        this._backCrackEffect = this._data.backCrackEffect;
        this._createBlock = true;
        this.createMatchBlock = false;
        this._skipAddScore = false;
        // The board starts in the input sub-state with block creation enabled and score-skipping
        // off, whatever state the previous stage ended in.
        this.subState = SubState.eInput;

        // In the editor the game-manager result flags are left alone; otherwise the stage-clear
        // flag and the two fail flags, for time bombs and slime, are cleared so a replay does not
        // start already won or lost.
        if (ManagerGame.State != GameState.eEdit)
        {
            ManagerGame.instanse.isStageClear = false;
            ManagerGame.instanse.stageFailTimeBomb = false;
            ManagerGame.instanse.stageFailSlime = false;
        }

        // groundCentering chooses between two constant horizontal offsets stored in
        // Global._blockOffsetX; the same flag later shifts floor and scarp tiles down by 35 units
        // when they are created.
        if (this._data.groundCentering)
        {
            Global._blockOffsetX = -425.6f;
        }
        else
        {
            Global._blockOffsetX = -390.6f;
        }

        // _itemAutoRemoveList is held false while the old board is torn down and the new lists are
        // refilled, and is only set back to true just before the grid loop creates the new
        // objects.
        _itemAutoRemoveList = false;

        //global block way init
        Global.tempMoveWay = 0;

        // Score values for each block kind come from stage data, except crack, key and honey,
        // which are set to the constants 500, 3000 and 3000 here whatever the stage holds.
        this._scoreNormalBlock = this._data.normalBlock;
        this._scoreBlackBlock = this._data.blackBlock;
        this._scoreThreeMatch = this._data.threeMatch;
        this._scoreFourMatch = this._data.fourMatch;
        this._scoreFiveMatch = this._data.fiveMatch;
        this._scoreLineBomb = this._data.lineBomb;
        this._scoreEBomb = this._data.eBomb;
        this._scoreRainbowBomb = this._data.rainbowBomb;
        this._scorePlant01 = this._data.plant01;
        this._scoreNetplants = this._data.netPlants;
        this._scoreStone = this._data.stone;
        this._scoreCactus = this._data.cactus;
        this._scoreDoll = this._data.doll;
        this._scoreCloudWhite = this._data.cloudWhite;
        this._scoreCloudBlack = this._data.cloudBlack;
        this._scoreMagma = this._data.magma;
        this._scoreCrack01 = 500;
        this._scoreWater = this._data.water;
        this._scoreTimeBomb = this._data.timeBomb;
        this._scoreKey = 3000;
        this._scoreHoney = 3000;

        // Each spawn range is inclusive, so its count is max - min + 1; for example a min of 3 and
        // a max of 5 give 3 stages. The ranges are read through ManagerBlock.instanse._data, which
        // is the same data as this._data only when this object is that instance.
        this._magmaMinStage = ManagerBlock.instanse._data.probMagmaMinStage;
        this._magmaMaxStage = ManagerBlock.instanse._data.probMagmaMaxStage;
        this._magmaCreateCount = this._magmaMaxStage - this._magmaMinStage + 1;

        // The black cloud count is computed from _cloudBlackMinStage and _cloudBlackMaxStage as
        // they already stand, since this method does not assign those two fields before using
        // them.
        this._cloudBlackCreateCount = this._cloudBlackMaxStage - this._cloudBlackMinStage + 1;
        this._cloudWhiteMinStage = ManagerBlock.instanse._data.probCloudWhiteMinStage;
        this._cloudWhiteMaxStage = ManagerBlock.instanse._data.probCloudWhiteMaxStage;
        this._cloudWhiteCreateCount = this._cloudWhiteMaxStage - this._cloudWhiteMinStage + 1;

        this._keyMinStage = ManagerBlock.instanse._data.probKeyMinStage;
        this._keyMaxStage = ManagerBlock.instanse._data.probKeyMaxStage;
        this._keyCreateCount = this._keyMaxStage - this._keyMinStage + 1;

        this._smallTimeBombMinStage = this._data.smallTimeBombMinStage;
        this._smallTimeBombMaxStage = this._data.smallTimeBombMaxStage;

        this._KeyPlantMinStage = ManagerBlock.instanse._data.probKeyPlantPotMinStage;
        this._KeyPlantMaxStage = ManagerBlock.instanse._data.probKeyPlantPotMaxStage;
        // Here no 1 is added, so a key plant pot range of 2 to 5 gives a count of 3, where the
        // ranges above would give 4 for the same bounds.
        this._KeyPlantCreateCount = this._KeyPlantMaxStage - this._KeyPlantMinStage;

        //duck candy or berry
        bool plantDuck = false;
        // The three flags can only be raised in normal play: no level tool open, a real stage
        // (stage number above 0) and no event stage (_selectStageEventStage of -1). Which flag is
        // raised depends on the chapter mission type, and only when missionProg1 of the selected
        // stage is above 0. Later in the grid loop they swap duck plants for normal plants, stop
        // plants from making candy, and turn star stones into rocks.
        bool plantCandy = false;
        bool plantBerry = false;
        if(ManagerTool.instanse == null && ManagerWorld._selectStage > 0 && ManagerWorld._selectStageEventStage == -1)
        {
            ChapterMission chapterMission = MonoSingleton<ManagerData>.Instance._chapterMissionData[ManagerWorld._selectChapter];
            // _stageList is indexed from zero while stage numbers start at 1, so stage 1 reads
            // entry 0; the guard above keeps _selectStage above 0 so the index is never negative.
            int missionProg1 = MonoSingleton<ManagerData>.Instance._myProfile._stageList[ManagerWorld._selectStage - 1]._missionProg1;
            int missionProg2 = MonoSingleton<ManagerData>.Instance._myProfile._stageList[ManagerWorld._selectStage - 1]._missionProg2;
            if (chapterMission._missionType == ChapterMissionType.eCollectionDuck)
            {
                if(missionProg1 > 0)
                plantDuck = true;
            }
            else if (chapterMission._missionType == ChapterMissionType.eCollectionCandy)
            {
                if(missionProg1 > 0)
                plantCandy = true;
            }
            else if (chapterMission._missionType == ChapterMissionType.eCollectionStoneStar)
            {
                if (missionProg1 > 0)
                    plantBerry = true;
            }
        }

        //init
        Global._leftBlockCount = 0;
        // Shared live counters on Global and the static counters on Lava and BlockBomb are zeroed
        // here because the grid loop and the objects it spawns count up from zero; leaving them
        // would carry counts over from the previous board.
        Global._rightBlockCount = 0;
        Global._keyLiveCount = 0;
        Global._dollLiveCount = 0;
        Global._timeBombCount = 0;
        Global._leftCollectCount.Value = 0;
        Global._stageCount.Value = 0;
        Lava._incIndex = 0;
        Global._blockHp20Count = 0;
        Global._blockHp50Count = 0;
        Global._blockSkill01Count = 0;
        BlockBomb._liveCount = 0;

        //goal count
        _endBattleEvent = true;
        // The fail rule defaults to running out of moves; a limitTime of exactly 999 keeps it, and
        // any other value switches the stage to a timer. This choice also decides below whether a
        // ready item adds moves or seconds.
        _clearType = GetGameClearType(this._data);
        _failType = GameFailType.eMove;
        if (this._data.limitTime != 999)
        {
            _failType = GameFailType.eTimer;
        }

        Global._crackCount = 0;
        Global._blockCrackMaker = 0;
        Global._crackMakerBlockBomb = 0;
        Global._addCrackCount = 0;
        Global._eventitemCount = 0;

        createFlyCrackCount = 0;

        Global._portalPause = false;

        // _crackCount counts crack cells over all layers: every positive entry of each item's
        // crack array adds 1, each cell with an animal crack adds 1, and collectAddCrackCount is
        // added once. Example: two items with crack arrays {1,0} and {2,3}, one animal crack and
        // collectAddCrackCount of 4 give 1 + 2 + 1 + 4 = 8.
        for (int i = 0; i < this._data.item.Count; i++)
        {
            for (int j = 0; j < this._data.item[i].crack.Length; j++)
            {
                if (this._data.item[i].crack[j] > 0)
                {
                    Global._crackCount++;
                }
            }

            // The i == 0 test adds the extra amount a single time rather than once per item; when
            // the item list is empty the loop does not run and nothing is added.
            if (i == 0 && this._data.collectAddCrackCount > 0)
            {
                Global._crackCount += this._data.collectAddCrackCount;
            }

            if (this._data.item[i].animalCrack > 0)
            {
                Global._crackCount++;
            }

        }

        // The goal counter _leftCollectCount is summed over every active clear type, so a stage
        // with both crack and key goals needs both totals before it counts as done.
        if (IsSetClearType(GameClearType.CRACK))
        {
            Global._leftCollectCount.Value += this._data.collectCrackCount;
        }

        // The score target only counts toward the goal when no collection-style goal is set; a
        // score stage that also asks for keys, for example, uses only the key total.
        if (IsSetClearType(GameClearType.SCORE)
                && !IsSetClearType(GameClearType.ANIMAL_BLOCK)
                && !IsSetClearType(GameClearType.CRACK)
                && !IsSetClearType(GameClearType.KEY)
                && !IsSetClearType(GameClearType.LAVA)
                && !IsSetClearType(GameClearType.RAIL)
                && !IsSetClearType(GameClearType.RACE)
                )
        {
            Global._leftCollectCount.Value += this._data.collectScoreCount;
        }

        if (IsSetClearType(GameClearType.KEY))
        {
            Global._leftCollectCount.Value += this._data.collectKeyCount;
            Global._LeftKeycount = this._data.collectKeyCount;
        }

        // Only positive collectCount entries are gathered and then summed; zero or negative
        // entries add nothing. Example: collectCount of {5, 0, 3} adds 8 to the goal.
        if (IsSetClearType(GameClearType.ANIMAL_BLOCK))
        {
            List<int> collectIndexes = new List<int>();
            for (int i = 0; i < ManagerBlock.instanse._data.collectCount.Length; i++)
            {
                int collectCount = ManagerBlock.instanse._data.collectCount[i];
                if (collectCount > 0)
                {
                    collectIndexes.Add(i);

                }
            }
            for (int i = 0; i < collectIndexes.Count; i++)
            {
                Global._leftCollectCount.Value += ManagerBlock.instanse._data.collectCount[collectIndexes[i]];
            }
        }

        if(IsSetClearType(GameClearType.RAIL))
        {
            Global._leftCollectCount.Value += this._data.railCount;
        }

        // Bonus modes overwrite any total built above with 99999 rather than adding to it, so
        // these checks must stay after the others.
        if(IsSetClearType(GameClearType.CHERRY_BONUS_MODE) || IsSetClearType(GameClearType.VEGETABLE_BONUS_MODE))
        {
            Global._leftCollectCount.Value = 99999;
        }

        // Per-type pang counters restart at zero for the new board.
        for (int i = 0; i < this._pangBlockCount.Length; i++)
        {
            this._pangBlockCount[i] = 0;
        }

        // Start markers and back tiles are removed with Destroy, which Unity defers to the end of
        // the frame, while the other board objects below use DestroyImmediate and are gone at
        // once.
        foreach (GameObject start in this._listStart)
        {
            Destroy(start);
        }
        foreach (GameObject back in this._listBack)
        {
            Destroy(back);
        }
        // Each list is only emptied after all the loops, so each loop indexes a list that does not
        // change while its objects are destroyed. Block._listBlock and Block._listBlockTemp are
        // static lists shared by every block.
        for (int i = 0; i < this._listSlime.Count; i++)
        {
            DestroyImmediate(this._listSlime[i].gameObject);
        }
        for (int i = 0; i < Block._listBlock.Count; i++)
        {
            DestroyImmediate(Block._listBlock[i].gameObject);
        }
        for (int i = 0; i < Block._listBlockTemp.Count; i++)
        {
            DestroyImmediate(Block._listBlockTemp[i].gameObject);
        }
        for (int i = 0; i < this._listCrack.Count; i++)
        {
            DestroyImmediate(this._listCrack[i].gameObject);
        }
        for (int i = 0; i < this._listAnimalCrack.Count; i++)
        {
            DestroyImmediate(this._listAnimalCrack[i].gameObject);
        }
        for (int i = 0; i < this._listRaceCrack.Count; i++)
        {
            DestroyImmediate(this._listRaceCrack[i].gameObject);
        }
        for (int i = 0; i < this._listNetPlants.Count; i++)
        {
            DestroyImmediate(this._listNetPlants[i].gameObject);
        }
        for (int i = 0; i < this._listPotal.Count; i++)
        {
            DestroyImmediate(this._listPotal[i].gameObject);
        }
        for (int i = 0; i < this._listLockExit.Count; i++)
        {
            DestroyImmediate(this._listLockExit[i].gameObject);
        }
        for (int i = 0; i < this._listPlant.Count; i++)
        {
            DestroyImmediate(this._listPlant[i].gameObject);
        }
        for (int i = 0; i < this._listKeyPlant.Count; i++)
        {
            DestroyImmediate(this._listKeyPlant[i].gameObject);
        }
        for (int i = 0; i < this._listRock.Count; i++)
        {
            DestroyImmediate(this._listRock[i].gameObject);
        }
        for (int i = 0; i < this._listApplePlant.Count; i++)
        {
            DestroyImmediate(this._listApplePlant[i].gameObject);
        }
        for (int i = 0; i < this._listMagma.Count; i++)
        {
            DestroyImmediate(this._listMagma[i].gameObject);
        }
        for (int i = 0; i < this._listSideBlock.Count; i++)
        {
            DestroyImmediate(this._listSideBlock[i].gameObject);
        }
        for (int i = 0; i < this._listWater.Count; i++)
        {
            DestroyImmediate(this._listWater[i].gameObject);
        }
        for (int i = 0; i < this._listWaterMaker.Count; i++)
        {
            DestroyImmediate(this._listWaterMaker[i].gameObject);
        }
        for (int i = 0; i < this._listCloudBlack.Count; i++)
        {
            DestroyImmediate(this._listCloudBlack[i].gameObject);
        }
        for (int i = 0; i < this._listCloudWhite.Count; i++)
        {
            DestroyImmediate(this._listCloudWhite[i].gameObject);
        }
        for (int i = 0; i < this._listDeco.Count; i++)
        {
            DestroyImmediate(this._listDeco[i].gameObject);
        }
        for (int i = 0; i < this._listClockPlant.Count; i++)
        {
            DestroyImmediate(this._listClockPlant[i].gameObject);
        }
        for (int i = 0; i < this._listLava.Count; i++)
        {
            DestroyImmediate(this._listLava[i].gameObject);
        }
        for (int i = 0; i < this._listDuckPlant.Count; i++)
        {
            DestroyImmediate(this._listDuckPlant[i].gameObject);
        }
        for (int i = 0; i < this._listRockLineBombV.Count; i++)
        {
            DestroyImmediate(this._listRockLineBombV[i].gameObject);
        }
        for (int i = 0; i < this._listRockLineBombH.Count; i++)
        {
            DestroyImmediate(this._listRockLineBombH[i].gameObject);
        }
        for (int i = 0; i < this._listRockBomb.Count; i++)
        {
            DestroyImmediate(this._listRockBomb[i].gameObject);
        }
        for (int i = 0; i < this._listRockRainbowBomb.Count; i++)
        {
            DestroyImmediate(this._listRockRainbowBomb[i].gameObject);
        }
        for (int i = 0; i < this._listStone.Count; i++)
        {
            DestroyImmediate(this._listStone[i].gameObject);
        }
        for (int i = 0; i < this._listSlimeStart.Count; i++)
        {
            DestroyImmediate(this._listSlimeStart[i].gameObject);
        }
        for (int i = 0; i < this._listOrange.Count; i++)
        {
            DestroyImmediate(this._listOrange[i].gameObject);
        }
        for (int i = 0; i < this._listHoneyPlants.Count; i++)
        {
            DestroyImmediate(this._listHoneyPlants[i].gameObject);
        }
        for (int i = 0; i < this._listHoenyExit.Count; i++)
        {
            DestroyImmediate(this._listHoenyExit[i].gameObject);
        }

        // _listBack is cleared here; the other object lists are cleared together after the floor,
        // scarp and door have been reset.
        this._listBack.Clear();

        //floor
        ManagerFloor.instance.ClearMap();
        // The floor map is cleared and recreated before the grid loop, which then fills it cell by
        // cell with CreateFloor and SetTile outside the editor.
        ManagerFloor.instance.CreateMap();

        //scarp
        ManagerScarp.instance.ClearMap();
        // The scarp map is reset the same way; the loop only sets scarp tiles on cells that have
        // no ground.
        ManagerScarp.instance.CreateMap();

        // The door is destroyed and nulled on every rebuild; a new one is made after the grid loop
        // only outside the editor and battle mode.
        if (this._door != null)
        {
            Destroy(this._door.gameObject);
            this._door = null;
        }

        Block._listBlock.Clear();
        Block._listBlockTemp.Clear();
        this._listStart.Clear();
        // _listBlockProb and the pot, crack maker and seed lists are refilled below, so clearing
        // them first keeps the weights of the previous stage from adding up with the new ones.
        this._listBlockProb.Clear();
        this._listCrack.Clear();
        this._listAnimalCrack.Clear();
        this._listRaceCrack.Clear();
        this._listNetPlants.Clear();
        this._listPotal.Clear();
        this._listLockExit.Clear();
        this._listPlant.Clear();
        this._listKeyPlant.Clear();
        this._listRock.Clear();
        this._listApplePlant.Clear();
        this._listClockPlant.Clear();
        this._listMagma.Clear();
        this._listSideBlock.Clear();
        this._listWater.Clear();
        this._listWaterMaker.Clear();
        this._listCloudBlack.Clear();
        this._listCloudWhite.Clear();
        this._listDeco.Clear();
        this._listLava.Clear();
        this._listDuckPlant.Clear();
        this._listRockLineBombV.Clear();
        this._listRockLineBombH.Clear();
        this._listRockBomb.Clear();
        this._listRockRainbowBomb.Clear();
        this._listStone.Clear();
        this._listSlimeStart.Clear();
        this._listSlime.Clear();
        this._listOrange.Clear();
        this._listHoneyPlants.Clear();
        this._listHoenyExit.Clear();

        this._listApplePlantPotProb.Clear();
        this._listPlantPotProb.Clear();
        this._listWaterPlantPotProb.Clear();
        this._listKeyPlantPotProb.Clear();
        this._listCrackMakerProb.Clear();
        this._listSeedProb.Clear();
        this.listAppleSeedProb.Clear();

        // Weights are stored by repetition: each animal type is added as many times as its
        // probability value, so the list length is the total weight. With probability0 of 3 and
        // probability1 of 1 the list is rabbit, rabbit, rabbit, bear; a value of 0 leaves a type
        // out.
        for (int i = 0; i < this._data.probability0; i++)
        {
            this._listBlockProb.Add(BlockType.blockRabbit);
        }

        for (int i = 0; i < this._data.probability1; i++)
        {
            this._listBlockProb.Add(BlockType.blockBear);
        }

        for (int i = 0; i < this._data.probability2; i++)
        {
            this._listBlockProb.Add(BlockType.blockKangaroo);
        }

        for (int i = 0; i < this._data.probability3; i++)
        {
            this._listBlockProb.Add(BlockType.blockTiger);
        }

        for (int i = 0; i < this._data.probability4; i++)
        {
            this._listBlockProb.Add(BlockType.blockWolf);
        }

        for (int i = 0; i < this._data.probability5; i++)
        {
            this._listBlockProb.Add(BlockType.blockWildpig);
        }

        // The pot and crack maker lists use the same repetition scheme, with the values 1, 2 and 3
        // standing for the three tiers and each rate giving the number of copies.
        for (int i = 0; i < this._data.plantPot1Rate; i++)
        {
            this._listPlantPotProb.Add(1);
        }

        for (int i = 0; i < this._data.plantPot2Rate; i++)
        {
            this._listPlantPotProb.Add(2);
        }

        for (int i = 0; i < this._data.plantPot3Rate; i++)
        {
            this._listPlantPotProb.Add(3);
        }

        for (int i = 0; i < this._data.applePlantPot1Rate; i++)
        {
            this._listApplePlantPotProb.Add(1);
        }

        for (int i = 0; i < this._data.applePlantPot2Rate; i++)
        {
            this._listApplePlantPotProb.Add(2);
        }

        for (int i = 0; i < this._data.applePlantPot3Rate; i++)
        {
            this._listApplePlantPotProb.Add(3);
        }

        for (int i = 0; i < this._data.waterPlantPot1Rate; i++)
        {
            this._listWaterPlantPotProb.Add(1);
        }

        for (int i = 0; i < this._data.waterPlantPot2Rate; i++)
        {
            this._listWaterPlantPotProb.Add(2);
        }

        for (int i = 0; i < this._data.waterPlantPot3Rate; i++)
        {
            this._listWaterPlantPotProb.Add(3);
        }

        for (int i = 0; i < this._data.KeyPlantPot1Rate; i++)
        {
            this._listKeyPlantPotProb.Add(1);
        }

        for (int i = 0; i < this._data.KeyPlantPot2Rate; i++)
        {
            this._listKeyPlantPotProb.Add(2);
        }

        for (int i = 0; i < this._data.KeyPlantPot3Rate; i++)
        {
            this._listKeyPlantPotProb.Add(3);
        }

        for (int i = 0; i < this._data.CrackMaker1Rate; i++)
        {
            this._listCrackMakerProb.Add(1);
        }

        for (int i = 0; i < this._data.CrackMaker2Rate; i++)
        {
            this._listCrackMakerProb.Add(2);
        }

        for (int i = 0; i < this._data.CrackMaker3Rate; i++)
        {
            this._listCrackMakerProb.Add(3);
        }

        for (int i = 0; i < this._data.seed1Rate; i++)
        {
            this._listSeedProb.Add(1);
        }

        for (int i = 0; i < this._data.seed2Rate; i++)
        {
            this._listSeedProb.Add(2);
        }

        for (int i = 0; i < this._data.seed3Rate; i++)
        {
            this._listSeedProb.Add(3);
        }

        // Apple seed tiers store 1, 3 and 5 rather than 1, 2 and 3; the same 1, 3, 5 mapping is
        // used when seed blocks get their bonus count from makerCount in the grid loop.
        for (int i = 0; i < this._data.appleSeed1Prob; i++)
        {
            this.listAppleSeedProb.Add(1);
        }

        for (int i = 0; i < this._data.appleSeed2Prob; i++)
        {
            this.listAppleSeedProb.Add(3);
        }

        for (int i = 0; i < this._data.appleSeed3Prob; i++)
        {
            this.listAppleSeedProb.Add(5);
        }

        // eventCount numbers event blocks and balloon plants in scan order and is shared by all
        // the event branches in the grid loop, so every branch that increments it must do so in
        // the same scan order for the bit tests against _eventItem to line up.
        int eventCount = 0;
        Global._eventItemGetCount.Value = 0;
        Global._eventItem = 0;

        // On a collection stamp event stage in the main event, _eventItem takes missionProg2 of
        // the stored event stage entry whose _index and _indexEx match the selection, stopping at
        // the first match. Otherwise it stays 0, so no event item counts as already taken.
        if (
            MonoSingleton<ManagerData>.Instance != null &&
            WindowStamp._stampIndex > 0 && ManagerWorld._selectStageEventStage > 0 &&
                MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.COLLECTION
                && MonoSingleton<ManagerData>.Instance.IsMainEvent()
           )
        {
            foreach (StageInfo info in MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent)
            {
                if (info._index == ManagerWorld._selectStage && info._indexEx == ManagerWorld._selectStageEventStage)
                {
                    Global._eventItem = info._missionProg2;
                    break;
                }
            }
        }

        // treasureStartBlockBackData collects, in scan order, the cells whose treasure still needs
        // a reward; the reward step after the grid loop walks it in that order.
        List<BlockBackData> treasureStartBlockBackData = new List<BlockBackData>();
        // treasureBoxIndex starts at -1 and is incremented before each use, so the first treasure
        // found uses index 0 and bit 0 of treasureGetList.
        this.treasureBoxIndex = -1;

        this.treasureGetList = 0;
        this.treasureItemGetList = new List<int>();

        // treasureGetList is filled like _eventItem but for treasure box stamp events; a set bit
        // marks a treasure that was already taken.
        if (
            MonoSingleton<ManagerData>.Instance != null &&
        WindowStamp._stampIndex > 0 && ManagerWorld._selectStageEventStage > 0 &&
        MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.TREASUREBOX
        && MonoSingleton<ManagerData>.Instance.IsMainEvent()
        )
        {
            foreach (StageInfo info in MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent)
            {
                if (info._index == ManagerWorld._selectStage && info._indexEx == ManagerWorld._selectStageEventStage)
                {
                    this.treasureGetList = info._missionProg2;
                    break;
                }
            }
        }

        this.appleBombCount = 0;

        // for ui info
        this.blockSeedCount = 0;
        this.plantcount = 0;
        this.seedCountInTurn = 0;
        this.AppleSeedCount = 0;
        this.AppleSeedToPlantCount = 0;
        this.blockSeedMaxCount = 0;

        // When the size check returns true, the map data is backed up for the changed size and the
        // tool's block guide is reset and rebuilt.
        if (this.CheckBlockBackDataSize())
        {
            this.MapDataBackupByMapSizeChange();

            //Guide
            ManagerTool.instanse.InitBlockGuide();
            ManagerTool.instanse.CreateBlockGuide();
        }

        _itemAutoRemoveList = true;
        Global._makeCrack = true;

        // ResetStageData runs after the earlier resets; the key plant and slime counters are
        // zeroed after it, before the loop counts them again.
        Global._instanse.ResetStageData();

        Global._keyPlantCount = 0;
        Global._slimeLiveCount = 0;

        // minHCount starts at the grid height and ends as the smallest row index that received a
        // block; the race step uses it to aim at the top two rows with blocks.
        int minHCount = Global.blockMaxHCount;

        // item_inx walks _data.item in row-major order, one step per cell, so row i and column k
        // read entry i * blockMaxWCount + k; with a width of 9, row 2 column 3 reads item 21. The
        // race data list is read with the same index.
        int item_inx = 0;
        for (int i = 0; i < Global.blockMaxHCount; i++)
        {
            for (int k = 0; k < Global.blockMaxWCount; k++)
            {
                XMLBlockItem item = this._data.item[item_inx];
                XMLBlockRCItem raceItem = null;

                if (this._data.raceMode)
                {
                    raceItem = this._data.raceCrack[item_inx];
                }

                // Every field of the cell is reset before the item is read, so no object from the
                // previous board stays attached to _blockBack.
                _blockBack[i, k]._indexX = k;
                _blockBack[i, k]._indexY = i;

                _blockBack[i, k]._ground = (item.ground > 0) ? true : false;
                _blockBack[i, k]._block = (item.block > 0) ? true : false;
                _blockBack[i, k]._scarp = false;
                _blockBack[i, k]._objBlock = null;
                _blockBack[i, k]._tempObjBlock = null;
                _blockBack[i, k]._crack = null;
                _blockBack[i, k]._raceCrack = null;
                _blockBack[i, k]._potal = null;
                _blockBack[i, k]._lockExit = null;
                _blockBack[i, k]._plant = null;
                _blockBack[i, k]._keyPlant = null;
                _blockBack[i, k]._rock = null;
                _blockBack[i, k]._applePlant = null;
                _blockBack[i, k]._clockPlant = null;
                _blockBack[i, k]._magma = null;
                _blockBack[i, k]._sideBlock = 0;
                _blockBack[i, k]._water = null;
                _blockBack[i, k]._waterMaker = null;
                _blockBack[i, k]._cloudBlack = null;
                _blockBack[i, k]._cloudWhite = null;
                _blockBack[i, k]._sideBlockUp = false;
                _blockBack[i, k]._sideBlockRight = false;
                _blockBack[i, k]._sideBlockDown = false;
                _blockBack[i, k]._sideBlockLeft = false;
                _blockBack[i, k]._bonusCount = 0;
                _blockBack[i, k]._lava = null;
                _blockBack[i, k]._duckPlant = null;
                _blockBack[i, k]._rockLineBombV = null;
                _blockBack[i, k]._rockLineBombH = null;
                _blockBack[i, k]._rockBomb = null;
                _blockBack[i, k]._rockRainbowBomb = null;
                _blockBack[i, k]._stone = null;
                _blockBack[i, k]._slime = null;
                _blockBack[i, k]._orange = null;
                _blockBack[i, k]._honeyPlant = null;
                _blockBack[i, k]._honeyExit = null;

                _blockBack[i, k].slimeStart = null;
                _blockBack[i, k]._backStart = (item.start > 0) ? true : false;
                _blockBack[i, k]._slimeStart = (item.slimeStart > 0) ? true : false;
                _blockBack[i, k]._backEnd = false;
                _blockBack[i, k]._move = false;
                _blockBack[i, k]._velocity = 0.0f;

                // A start marker is placed on each start cell and given the block type that may
                // start there, which is kept both in the cell and on the marker's BlockStart
                // component.
                if (item.start > 0)
                {
                    GameObject obj = NGUITools.AddChild(this._anchorBlock, this._objStart);
                    this._listStart.Add(obj);
                    obj.transform.localPosition = GetPosByIndex(k, i);
                    _blockBack[i, k]._backStartPositionBlockType = item.startPositionBlockType;
                    obj.GetComponent<BlockStart>().startBlockType = item.startPositionBlockType;
                }

                if (item.slimeStart > 0)
                {
                    SlimeStart slimeStart = NGUITools.AddChild(this._anchorBlock, this._objSlimeStart).GetComponent<SlimeStart>();
                    this._listSlimeStart.Add(slimeStart);
                    slimeStart.transform.localPosition = GetPosByIndex(k, i);
                    slimeStart._slimeStartType = item.slimeStart;
                    _blockBack[i, k].slimeStart = slimeStart;
                }

                // Without a lava limit, column 0 rows 2 to 11 lose their ground, so nothing that
                // needs ground is built there; with a lava limit those cells are handled by the
                // lava step further down.
                if (ManagerBlock.instanse._data.lavaLimitCount == 0 && k == 0 && i > 1 && i < 12)
                {
                    item.ground = 0;
                }

                // Any ground cell is movable by default; the object steps below set _move back to
                // false for things that hold a cell in place. In the editor a visible back tile is
                // also added and tracked in _listBack.
                if (item.ground > 0)
                {
                    _blockBack[i, k]._move = true;

                    if (ManagerGame.State == GameState.eEdit)
                    {
                        GameObject obj = NGUITools.AddChild(this._anchorBlock, this._objBack);
                        this._listBack.Add(obj);
                        obj.transform.localPosition = GetPosByIndex(k, i);
                    }
                }

                // A block is only created on ground with a block flag and with no plant, water,
                // water maker, lava, rock or magma in the same cell; those objects occupy the cell
                // instead.
                if (item.ground > 0 && item.block > 0
                    && item.plantCount == 0 && item.water == 0 && item.waterMaker == 0 && item.lava == 0 && item.RockCount == 0 && item.magma == 0)
                {
                    Block block = NGUITools.AddChild(this._anchorBlock, this._objBlock.gameObject).GetComponent<Block>();
                    block._indexY = i;
                    block._indexX = k;
                    block._transform.localPosition = GetPosByIndex(k, i);
                    block._targetPos = block._transform.localPosition;
                    _blockBack[i, k]._objBlock = block;
                    // _pangCount and _limitPangCount come straight from the item's blockCount and
                    // maxBlockCount, and the bonus and event plant values are copied before the
                    // type-specific overrides below.
                    block._pangCount = item.blockCount;
                    block._limitPangCount = item.maxBlockCount;
                    block._iceApplePlantPot = item.iceApple;
                    block._bonusCount = item.bonusCount;
                    block.eventBlockType = item.eventPlantType;
                    if (item.blockType == (int)BlockType.blockVineFlower)
                    {
                        block._count = item.bonusCount;
                        block.vineType = item.vineType;
                    }
                    if(item.blockType == (int)BlockType.blockVine)
                    {
                        block.vineType = item.vineType;
                    }
                    if (item.blockType == (int)BlockType.blockLaboratoryAnimal)
                    {
                        block.count = item.BlockLaboratoryCount;
                    }
                    // blockClock is not set as the block type here; clock cells with a positive
                    // bonus count get their clock through MakeBlockClock further down.
                    if (item.blockType != (int)BlockType.blockClock)
                    {
                        block.Type = (BlockType)item.blockType;
                    }

                    if (this.GetBlockItem(item.item) == BlockItem.eSmallTimeBomb ||
                        this.GetBlockItem(item.item) == BlockItem.eLargeTimeBomb ||
                        this.GetBlockItem(item.item) == BlockItem.eAppleBomb)
                    {
                        block.count = item.bonusCount;
                    }

                    // Seed blocks map makerCount 1, 2 and 3 to a bonus count of 1, 3 and 5; any
                    // other makerCount keeps the bonusCount copied from the item above.
                    if (this.GetBlockItem(item.item) == BlockItem.eSeed)
                    {
                        block.seedCount = item.makerCount;
                        block.count = item.bonusCount;

                        if (item.makerCount == 1)
                        {
                            block._bonusCount = 1;
                        }
                        else if (item.makerCount == 2)
                        {
                            block._bonusCount = 3;
                        }
                        else if (item.makerCount == 3)
                        {
                            block._bonusCount = 5;
                        }
                        block.seedType = (SeedType)item.seedType;
                    }

                    if (this.GetBlockItem(item.item) == BlockItem.eBlockCrackMaker)
                    {
                        block.count = item.bonusCount;
                        block._crackTypeCount = item.makerCount;
                        block._boxType = (BoxType)item._BoxType;
                    }

                    // Lock items pin the cell by clearing _move; the line and bomb locks also
                    // start with a count of 3.
                    if (this.GetBlockItem(item.item) == BlockItem.eLockBlock
                        || this.GetBlockItem(item.item) == BlockItem.eLockChangeBlock)
                    {
                        _blockBack[i, k]._move = false;
                    }

                    if (this.GetBlockItem(item.item) == BlockItem.eLockLineH
                        || this.GetBlockItem(item.item) == BlockItem.eLockLineW
                        || this.GetBlockItem(item.item) == BlockItem.eLockBomb)
                    {
                        _blockBack[i, k]._move = false;
                        block.count = 3;
                    }

                    // Item is assigned after the lock and maker checks, which only read the item
                    // id through GetBlockItem.
                    block.Item = this.GetBlockItem(item.item);

                    block.State = BlockState.WAIT;
                    block._newCreate = false;

                    // _allBlock gets only plain normal blocks that are not under net plants; in
                    // lava stages it also leaves out columns 10 and up. Example: a plain rabbit at
                    // column 12 joins in a normal stage but not in a lava stage.
                    if (IsSetClearType(GameClearType.LAVA))
                    {
                        if (k < 10 && item.netPlants <= 0 && this.CheckNormalBlock(block.Type) && block.Item == BlockItem.eNormal)
                        {
                            this._allBlock.Add(block);
                        }
                    }
                    else
                    {
                        if (item.netPlants <= 0 && this.CheckNormalBlock(block.Type) && block.Item == BlockItem.eNormal)
                        {
                            this._allBlock.Add(block);
                        }
                    }


                    // Outside the editor the body sprite is made fully opaque.
                    if (ManagerGame.State != GameState.eEdit)
                    {
                        block._spriteBody.alpha = 1.0f;
                    }

                    // Tracks the topmost row holding a block, for the race placement step.
                    if (minHCount > i)
                    {
                        minHCount = i;
                    }

                    // In cherry bonus mode every plain normal block gets a hidden cherry sprite
                    // child at depth 6, offset to the lower right of the block.
                    if(IsSetClearType(GameClearType.CHERRY_BONUS_MODE)
                        && this.CheckNormalBlock(block.Type) && block.Item == BlockItem.eNormal)
                    {
                        block._spriteCherry = NGUITools.AddChild(
                            block.gameObject, ManagerBlock.instanse._objCherry_M.gameObject).GetComponent<UISprite>();
                        block._spriteCherry.depth = 6;
                        block._spriteCherry.transform.localPosition = new Vector3(29.0f, -28.0f, 0.0f);
                        block._spriteCherry.gameObject.SetActiveRecursively(false);
                    }

                    // Event blocks always add to _eventitemCount. In the tool they are numbered.
                    // In play they turn into a random block type on a normal stamp event stage, on
                    // a collection stage outside the main event, and on a limited-period stage
                    // outside the main event; on a collection main event they stay only while
                    // their bit in _eventItem is clear. With no event stage selected they keep the
                    // event type.
                    if (item.blockType == (int)BlockType.blockEvent)
                    {
                        //tool
                        Global._eventitemCount++;

                        if (ManagerTool.instanse != null)
                        {
                            eventCount++;
                            block.eventIndex = eventCount;
                        }
                        else
                        {
                            if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.NORMAL)
                            {
                                item.blockType = (int)this.GetRandBlockType();
                                block.Type = (BlockType)item.blockType;
                                block.eventBlockType = 0;
                            }
                            else if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.COLLECTION)
                            {
                                if (MonoSingleton<ManagerData>.Instance.IsMainEvent())
                                {
                                    eventCount++;
                                    block.eventIndex = eventCount;
                                    // eventCount is incremented before the test, so the first
                                    // event block tests bit 1, not bit 0. Example: _eventItem of 6
                                    // (bits 1 and 2) replaces the first two event blocks and keeps
                                    // the third.
                                    if ((Global._eventItem & (int)(1 << eventCount)) != 0)
                                    {
                                        item.blockType = (int)this.GetRandBlockType();
                                        block.Type = (BlockType)item.blockType;
                                        block.eventBlockType = 0;
                                    }
                                }
                                else
                                {
                                    item.blockType = (int)this.GetRandBlockType();
                                    block.Type = (BlockType)item.blockType;
                                    block.eventBlockType = 0;
                                }
                            }
                            else if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.LIMTED_PERIOD
                                && !MonoSingleton<ManagerData>.Instance.IsMainEvent())
                            {
                                item.blockType = (int)this.GetRandBlockType();
                                block.Type = (BlockType)item.blockType;
                                block.eventBlockType = 0;
                            }
                        }
                    }
                    else if (item.blockType == (int)BlockType.blockTreasure)
                    {
                        // Every treasure cell, whether block, plant or rock, takes the next
                        // treasureBoxIndex, so all three kinds share one numbering in scan order.
                        this.treasureBoxIndex++;
                        block.treasurePosIndex = this.treasureBoxIndex;

                        if (ManagerTool.instanse != null)
                        {
                            treasureStartBlockBackData.Add(_blockBack[i, k]);
                        }
                        else
                        {
                            if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.NORMAL)
                            {
                                item.blockType = (int)this.GetRandBlockType();
                                block.Type = (BlockType)item.blockType;
                                block.treasurePosIndex = 0;
                                block.treasureIndex = 0;
                            }
                            else if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.TREASUREBOX)
                            {
                                if (MonoSingleton<ManagerData>.Instance.IsMainEvent())
                                {
                                    // A set bit means this treasure was already taken, so the
                                    // block becomes a random type and its treasure indices are
                                    // zeroed; otherwise the cell waits for a reward. Example:
                                    // treasureGetList of 5 (bits 0 and 2) turns the first and
                                    // third treasures into normal cells.
                                    if ((this.treasureGetList & (int)(1 << treasureBoxIndex)) != 0)
                                    {
                                        item.blockType = (int)this.GetRandBlockType();
                                        block.Type = (BlockType)item.blockType;
                                        block.treasurePosIndex = 0;
                                        block.treasureIndex = 0;
                                    }
                                    else
                                    {
                                        treasureStartBlockBackData.Add(_blockBack[i, k]);
                                    }
                                }
                                else
                                {
                                    item.blockType = (int)this.GetRandBlockType();
                                    block.Type = (BlockType)item.blockType;
                                    block.treasurePosIndex = 0;
                                    block.treasureIndex = 0;
                                }
                            }
                        }
                    }
                }

                // Event blocks on cells without ground are built with makeSpecialBlock, and only
                // in the tool, on a collection main event while their bit is clear, or on a
                // limited-period main event; on other stages nothing is made there.
                if(item.ground == 0 && item.blockType == (int)BlockType.blockEvent)
                {
                    Global._eventitemCount++;

                    // In the tool every ground-less event cell gets a numbered block, which joins
                    // _allBlock by the same rules as ordinary blocks and also lowers minHCount.
                    if (ManagerTool.instanse != null)
                    {
                        eventCount++;

                        Block eventBlock = this.makeSpecialBlock(i, k, item);
                        eventBlock.eventIndex = eventCount;

                        if (IsSetClearType(GameClearType.LAVA))
                        {
                            if (k < 10 && item.netPlants <= 0 && this.CheckNormalBlock(eventBlock.Type) && eventBlock.Item == BlockItem.eNormal)
                            {
                                this._allBlock.Add(eventBlock);
                            }
                        }
                        else
                        {
                            if (item.netPlants <= 0 && this.CheckNormalBlock(eventBlock.Type) && eventBlock.Item == BlockItem.eNormal)
                            {
                                this._allBlock.Add(eventBlock);
                            }
                        }


                        if (ManagerGame.State != GameState.eEdit)
                        {
                            eventBlock._spriteBody.alpha = 1.0f;
                        }

                        if (minHCount > i)
                        {
                            minHCount = i;
                        }
                    }
                    else
                    {
                        // On a normal stamp event stage nothing is created for a ground-less event
                        // cell, and eventCount is not advanced.
                        if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.NORMAL)
                        {

                        }
                        else if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.COLLECTION && MonoSingleton<ManagerData>.Instance.IsMainEvent())
                        {
                            eventCount++;

                            // Here a clear bit keeps the block, so a taken item leaves this
                            // ground-less cell empty instead of turning it into a random block as
                            // happens on ground cells.
                            if ((Global._eventItem & (int)(1 << eventCount)) == 0)
                            {
                                Block eventBlock = this.makeSpecialBlock(i, k, item);
                                eventBlock.eventIndex = eventCount;

                                if (IsSetClearType(GameClearType.LAVA))
                                {
                                    if (k < 10 && item.netPlants <= 0 && this.CheckNormalBlock(eventBlock.Type) && eventBlock.Item == BlockItem.eNormal)
                                    {
                                        this._allBlock.Add(eventBlock);
                                    }
                                }
                                else
                                {
                                    if (item.netPlants <= 0 && this.CheckNormalBlock(eventBlock.Type) && eventBlock.Item == BlockItem.eNormal)
                                    {
                                        this._allBlock.Add(eventBlock);
                                    }
                                }

                                if (ManagerGame.State != GameState.eEdit)
                                {
                                    eventBlock._spriteBody.alpha = 1.0f;
                                }

                                if (minHCount > i)
                                {
                                    minHCount = i;
                                }
                            }
                        }
                        //event period
                        else if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.LIMTED_PERIOD
                            && MonoSingleton<ManagerData>.Instance.IsMainEvent())
                        {
                            // Limited-period main event blocks are created without an eventIndex
                            // and without advancing eventCount.
                            Block eventBlock = this.makeSpecialBlock(i, k, item);
                            if (IsSetClearType(GameClearType.LAVA))
                            {
                                if (k < 10 && item.netPlants <= 0 && this.CheckNormalBlock(eventBlock.Type) && eventBlock.Item == BlockItem.eNormal)
                                {
                                    this._allBlock.Add(eventBlock);
                                }
                            }
                            else
                            {
                                if (item.netPlants <= 0 && this.CheckNormalBlock(eventBlock.Type) && eventBlock.Item == BlockItem.eNormal)
                                {
                                    this._allBlock.Add(eventBlock);
                                }
                            }

                            if (ManagerGame.State != GameState.eEdit)
                            {
                                eventBlock._spriteBody.alpha = 1.0f;
                            }

                            if (minHCount > i)
                            {
                                minHCount = i;
                            }
                        }
                    }
                }

                // Apple and clock cells need ground and a positive bonus count; the helpers
                // receive column, row and that count.
                if (item.ground > 0 && item.bonusCount > 0 && item.blockType == (int)BlockType.blockApple)
                {
                    this.MakeBlockApple(k, i, item.bonusCount);
                }

                if (item.ground > 0 && item.bonusCount > 0 && item.blockType == (int)BlockType.blockClock)
                {
                    this.MakeBlockClock(k, i, item.bonusCount);
                }

                // Scarp tiles are only set on cells without ground, while the floor below is set
                // on every cell outside the editor. Both shift down by 35 units when the ground is
                // centred.
                if (item.ground == 0 && item.scarp > 0)
                {
                    float ofsY = 0.0f;
                    if(this._data.groundCentering)
                    {
                        ofsY = -35.0f;
                    }

                    ManagerScarp.instance.CreateFloor(ofsY);
                    ManagerScarp.instance.SetTile(k, i, _blockBack[i, k]);
                    _blockBack[i, k]._scarp = true;
                }

                if (ManagerGame.State != GameState.eEdit)
                {
                    float ofsY = 0.0f;
                    if (this._data.groundCentering)
                    {
                        ofsY = -35.0f;
                    }

                    ManagerFloor.instance.CreateFloor(ofsY);
                    ManagerFloor.instance.SetTile(k, i, _blockBack[i, k]);
                }

                // Race cracks read the same cell's race data at Global._raceCrackIndex *
                // Global._raceCrackGap + Global._raceCrackCount, only while fewer than 6 race
                // cracks are counted. Example: index 1, gap 6 and count 2 read entry 8. raceItem
                // is only set when raceMode is on, which this check also requires.
                if (this._data.raceMode && Global._raceCrackCount.Value < 6)
                {
                    if (item.ground > 0 && raceItem.raceCrack[Global._raceCrackIndex.Value * Global._raceCrackGap + Global._raceCrackCount.Value] > 0)
                    {
                        RaceCrack raceCrack = NGUITools.AddChild(this._anchorBlock, this._objRaceCrack.gameObject).GetComponent<RaceCrack>();
                        raceCrack.transform.localPosition = GetPosByIndex(k, i);
                        raceCrack._indexX = k;
                        raceCrack._indexY = i;

                        raceCrack.Reflesh();

                        this._listRaceCrack.Add(raceCrack);
                        _blockBack[i, k]._raceCrack = raceCrack;
                    }
                }

                // Net plants cover a ground cell and pin it; blocks in such cells were kept out of
                // _allBlock above.
                if (item.ground > 0 && item.netPlants > 0)
                {
                    NetPlants plant = NGUITools.AddChild(this._anchorBlock, this._objNetPlants.gameObject).GetComponent<NetPlants>();
                    plant.transform.localPosition = GetPosByIndex(k, i);
                    plant._indexY = i;
                    plant._indexX = k;

                    this._listNetPlants.Add(plant);
                    _blockBack[i, k]._netPlants = plant;

                    _blockBack[i, k]._move = false;
                }

                if (item.ground > 0 && item.tornado > 0)
                {
                    LockExit exit = NGUITools.AddChild(this._anchorBlock, this._objTornado.gameObject).GetComponent<LockExit>();
                    exit.transform.localPosition = GetPosByIndex(k, i);
                    exit._indexY = i;
                    exit._indexX = k;

                    _blockBack[i, k]._lockExit = exit;
                    this._listLockExit.Add(exit);
                }

                // Slime and orange are placed whether or not the cell has ground; each slime
                // starts with a count of 1 and takes the item's slime value as its type.
                if (item.slime > 0)
                {
                    Slime slime = NGUITools.AddChild(this._anchorBlock, this._objSlime.gameObject).GetComponent<Slime>();
                    slime.transform.localPosition = GetPosByIndex(k, i);
                    slime._indexX = k;
                    slime._indexY = i;
                    slime._count = 1;
                    _blockBack[i, k]._slime = slime;
                    _blockBack[i, k]._slime.type = item.slime;
                    this._listSlime.Add(slime);
                }

                if (item.orange > 0)
                {
                    Orange orange = NGUITools.AddChild(this._anchorBlock, this._objOrange.gameObject).GetComponent<Orange>();
                    orange.transform.localPosition = GetPosByIndex(k, i);
                    orange._indexX = k;
                    orange._indexY = i;
                    _blockBack[i, k]._orange = orange;
                    // An orange uses rupinCount as its bonus when that is positive and falls back
                    // to bonusCount otherwise.
                    if(item.rupinCount > 0)
                    {
                        _blockBack[i, k]._orange.bonusCount = item.rupinCount;
                    }
                    else
                    {
                        _blockBack[i, k]._orange.bonusCount = item.bonusCount;
                    }
                    _blockBack[i, k]._orange.OrangeType = item.orange;
                    this._listOrange.Add(orange);
                }

                // A cell with both portal values set becomes an exit portal, because portalOut is
                // checked first; the index pairs entry and exit portals.
                if (item.portalIn > 0 || item.portalOut > 0)
                {
                    Potal potal = NGUITools.AddChild(this._anchorBlock, this._objPotal.gameObject).GetComponent<Potal>();
                    potal.transform.localPosition = GetPosByIndex(k, i);
                    potal._indexY = i;
                    potal._indexX = k;

                    if (item.portalOut > 0)
                    {
                        potal._potalIndex = item.portalOut;
                        potal._potal_In = false;
                    }
                    else
                    {
                        potal._potalIndex = item.portalIn;
                        potal._potal_In = true;
                    }

                    _blockBack[i, k]._potal = potal;
                    this._listPotal.Add(potal);
                }

                // Duck cells become duck plants only while plantDuck is false; when it is true,
                // any duck-typed cell is built as a normal plant instead, even with a plant count
                // of 0. The single & is the non-short-circuit logical and, which gives the same
                // result as && for these bools.
                if (item.plantType == (int)PlantsType.Duck & item.plantCount > 0 && !plantDuck)
                {
                    DuckPlant plant = NGUITools.AddChild(this._anchorBlock, this._objDuckPlant.gameObject).GetComponent<DuckPlant>();
                    // Duck, key, apple, honey and clock plants sit 30 units below the cell centre;
                    // normal plants sit on it.
                    plant._transform.localPosition = GetPosByIndex(k, i) + Vector3.down * 30.0f;
                    plant._indexX = k;
                    plant._indexY = i;
                    plant._count = item.plantCount;
                    this._listDuckPlant.Add(plant);
                    _blockBack[i, k]._duckPlant = plant;
                    _blockBack[i, k]._move = false;
                    plant.Reflesh();
                }
                else if(item.plantType == (int)PlantsType.Duck & plantDuck)
                {
                    //replace
                    Plant plant = NGUITools.AddChild(this._anchorBlock, this._objPlant.gameObject).GetComponent<Plant>();
                    plant._transform.localPosition = GetPosByIndex(k, i);
                    plant._indexX = k;
                    plant._indexY = i;
                    plant._count = item.plantCount;
                    plant._createCandy = (item.createCandy > 0) ? true : false;
                    plant._createWater = (item.creatWater > 0) ? true : false;

                    // Only in the editor with a tool open, a "W" label marks plants that create
                    // water, drawn at a depth that grows with the row.
                    if (ManagerTool.instanse != null && ManagerGame.State == GameState.eEdit && plant._createWater)
                    {
                        UILabel wLabel = NGUITools.AddChild(plant.gameObject, this._objCount.gameObject).GetComponent<UILabel>();
                        wLabel.text = "W";
                        wLabel.depth = i + 6;
                    }
                    //candy check
                    if(plantCandy)
                    {
                        // When plantCandy is raised, candy making is switched off whatever the
                        // stage data says.
                        plant._createCandy = false;
                    }
                    this._listPlant.Add(plant);
                    _blockBack[i, k]._plant = plant;
                    _blockBack[i, k]._move = false;
                    plant.Reflesh();
                }
                else if (item.plantType == (int)PlantsType.Plant & item.plantCount > 0)
                {
                    Plant plant = NGUITools.AddChild(this._anchorBlock, this._objPlant.gameObject).GetComponent<Plant>();
                    plant._transform.localPosition = GetPosByIndex(k, i);
                    plant._indexX = k;
                    plant._indexY = i;
                    plant._count = item.plantCount;
                    plant._createCandy = (item.createCandy > 0) ? true : false;
                    plant._createWater = (item.creatWater > 0) ? true : false;

                    if (ManagerTool.instanse != null && ManagerGame.State == GameState.eEdit && plant._createWater)
                    {
                        UILabel wLabel = NGUITools.AddChild(plant.gameObject, this._objCount.gameObject).GetComponent<UILabel>();
                        wLabel.text = "W";
                        wLabel.depth = i + 6;
                    }
                    //candy check
                    if (plantCandy)
                    {
                        plant._createCandy = false;
                    }
                    this._listPlant.Add(plant);
                    _blockBack[i, k]._plant = plant;
                    _blockBack[i, k]._move = false;
                    plant.Reflesh();
                }
                else if (item.plantType == (int)PlantsType.BalloonPlant & item.plantCount > 0)
                {
                    // A plant count of 4 is passed on as 0; every other count is passed unchanged.
                    int count = item.plantCount;
                    if (item.plantCount == 4)
                    {
                        count = 0;
                    }
                    //tool
                    Global._eventitemCount++;

                    // Balloon plants add to _eventitemCount and share eventCount with event
                    // blocks. In the tool each gets its eventPlantType and index. In play, a plain
                    // plant takes its place on normal stages, outside the main event and when its
                    // bit is set, and these plain plants need ground; with no event stage selected
                    // nothing is made.
                    if (ManagerTool.instanse != null)
                    {
                        eventCount++;

                        this.makePlant(k, i, count, item.eventPlantType, item.bonusCount, eventCount);
                    }
                    else
                    {
                        if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.NORMAL)
                        {
                            if (item.ground > 0)
                            {
                                this.makePlant(k, i, count, 0, item.bonusCount, 0);
                            }
                        }
                        else if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.COLLECTION)
                        {
                            if (MonoSingleton<ManagerData>.Instance.IsMainEvent())
                            {
                                eventCount++;

                                // Same bit rule as event blocks: a set bit means the balloon was
                                // collected, so a plain plant replaces it on ground; a clear bit
                                // keeps its event type and index, with or without ground.
                                if ((Global._eventItem & (int)(1 << eventCount)) != 0)
                                {
                                    if (item.ground > 0)
                                    {
                                        this.makePlant(k, i, count, 0, item.bonusCount, 0);
                                    }
                                }
                                else
                                {
                                    this.makePlant(k, i, count, item.eventPlantType, item.bonusCount, eventCount);
                                }
                            }
                            else
                            {
                                if (item.ground > 0)
                                {
                                    this.makePlant(k, i, count, 0, item.bonusCount, 0);
                                }
                            }
                        }
                        else if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.LIMTED_PERIOD)
                        {
                            if (MonoSingleton<ManagerData>.Instance.IsMainEvent())
                            {
                                // Limited-period balloons keep their event type in the main event
                                // but get index 0 and do not advance eventCount.
                                this.makePlant(k, i, count, item.eventPlantType, item.bonusCount, 0);
                            }
                            else
                            {
                                this.makePlant(k, i, count, 0, item.bonusCount, 0);
                            }

                        }
                    }
                }
                else if (item.plantType == (int)PlantsType.TreasurePlant & item.plantCount > 0)
                {
                    // Treasure plants use the same 4-to-0 count mapping and advance
                    // treasureBoxIndex even when nothing ends up built.
                    int count = item.plantCount;
                    if (item.plantCount == 4)
                    {
                        count = 0;
                    }

                    this.treasureBoxIndex++;

                    // In the tool every treasure plant is a live treasure waiting for a reward. In
                    // play, taken treasures, non-main events and normal stages get a plain plant
                    // on ground instead, and no plant is made on other stage kinds.
                    if (ManagerTool.instanse != null)
                    {
                        this.makeTreasurePlant(k, i, count, true, item.bonusCount, this.treasureBoxIndex);
                        treasureStartBlockBackData.Add(_blockBack[i, k]);
                    }
                    else
                    {
                        if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.NORMAL)
                        {
                            if (item.ground > 0)
                            {
                                this.makeTreasurePlant(k, i, count, false, 0, 0);
                            }
                        }
                        else if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.TREASUREBOX)
                        {
                            if (MonoSingleton<ManagerData>.Instance.IsMainEvent())
                            {
                                if ((this.treasureGetList & (int)(1 << this.treasureBoxIndex)) != 0)
                                {
                                    if (item.ground > 0)
                                    {
                                        this.makeTreasurePlant(k, i, count, false, 0, 0);
                                    }
                                }
                                else
                                {
                                    this.makeTreasurePlant(k, i, count, true, item.bonusCount, this.treasureBoxIndex);
                                    treasureStartBlockBackData.Add(_blockBack[i, k]);
                                }
                            }
                            else
                            {
                                if (item.ground > 0)
                                {
                                    this.makeTreasurePlant(k, i, count, false, 0, 0);
                                }
                            }
                        }
                    }
                }

                // Key plants need ground; the apple and honey plants below are placed without a
                // ground check. Each of them pins the cell.
                if (item.ground > 0 && item.plantType == (int)PlantsType.KeyPlant && item.plantCount > 0)
                {
                    KeyPlant plant = NGUITools.AddChild(this._anchorBlock, this._objKeyPlant.gameObject).GetComponent<KeyPlant>();
                    plant._transform.localPosition = GetPosByIndex(k, i) + Vector3.down * 30.0f;
                    plant._indexX = k;
                    plant._indexY = i;
                    plant._count = item.plantCount;
                    plant.Reflesh();
                    this._listKeyPlant.Add(plant);
                    _blockBack[i, k]._keyPlant = plant;
                    _blockBack[i, k]._move = false;
                }

                if (item.plantType == (int)PlantsType.ApplePlant & item.plantCount > 0)
                {
                    ApplePlant plant = NGUITools.AddChild(this._anchorBlock, this._objApplePlant.gameObject).GetComponent<ApplePlant>();
                    plant._transform.localPosition = GetPosByIndex(k, i) + Vector3.down * 30.0f;
                    plant._indexX = k;
                    plant._indexY = i;
                    plant._count = item.plantCount;
                    plant._bonusCount = item.bonusCount;
                    plant.iceApple = item.iceApple;
                    plant.Reflesh();
                    this._listApplePlant.Add(plant);
                    _blockBack[i, k]._applePlant = plant;
                    _blockBack[i, k]._move = false;
                }

                if (item.plantType == (int)PlantsType.HoneyPlant & item.plantCount > 0)
                {
                    HoneyPlant plant = NGUITools.AddChild(this._anchorBlock, this._objHoneyPlant.gameObject).GetComponent<HoneyPlant>();
                    plant._transform.localPosition = GetPosByIndex(k, i) + Vector3.down * 30.0f;
                    plant._indexX = k;
                    plant._indexY = i;
                    plant._count = item.plantCount;
                    plant.Reflesh();
                    this._listHoneyPlants.Add(plant);
                    _blockBack[i, k]._honeyPlant = plant;
                    _blockBack[i, k]._move = false;

                    // _honeyPlantCount is only incremented here, one per honey plant; its starting
                    // value comes from Global.
                    Global._honeyPlantCount++;
                }

                if (item.ground > 0 && item.honeyExit > 0)
                {
                    HoneyExit exit = NGUITools.AddChild(this._anchorBlock, this._objHoneyExit.gameObject).GetComponent<HoneyExit>();
                    exit.transform.localPosition = GetPosByIndex(k, i);
                    exit._indexY = i;
                    exit._indexX = k;

                    _blockBack[i, k]._honeyExit = exit;
                    this._listHoenyExit.Add(exit);
                }

                if (item.ground > 0 && item.plantType == (int)PlantsType.ClockPlant && item.plantCount > 0)
                {
                    ClockPlant plant = NGUITools.AddChild(this._anchorBlock, this._objClockPlant.gameObject).GetComponent<ClockPlant>();
                    plant._transform.localPosition = GetPosByIndex(k, i) + Vector3.down * 30.0f;
                    plant._indexX = k;
                    plant._indexY = i;
                    plant._count = item.plantCount;
                    // Clock plants always get a bonus count of 5 rather than the item's value.
                    plant._bonusCount = 5;
                    plant.Reflesh();
                    this._listClockPlant.Add(plant);
                    _blockBack[i, k]._clockPlant = plant;
                    _blockBack[i, k]._move = false;
                }

                // Key tree rocks take a sub type from the item flags, checked in the order key,
                // apple, water; only key rocks add to Global._keyTreeLiveCount, and only apple
                // rocks take the bonus count.
                if (item.Rock == (int)StoneType.KeyTree && item.RockCount > 0)
                {
                    Rock rock = NGUITools.AddChild(this._anchorBlock, this._objRock.gameObject).GetComponent<Rock>();
                    rock._transform.localPosition = GetPosByIndex(k, i);
                    rock._indexX = k;
                    rock._indexY = i;
                    rock._count = item.RockCount;
                    this._listRock.Add(rock);
                    _blockBack[i, k]._rock = rock;
                    _blockBack[i, k]._move = false;

                    if (item.KeyRock)
                    {
                        rock.RockType = StoneSubType.KEY;
                        Global._keyTreeLiveCount++;
                    }
                    else if (item.appleRock)
                    {
                        rock.RockType = StoneSubType.APPLE;
                        rock.bonusCount = item.bonusCount;
                    }
                    else if (item.waterRock)
                    {
                        rock.RockType = StoneSubType.WATER;
                    }

                    rock.Reflesh();
                }
                //berry
                else if (item.Rock == (int)(StoneType.Star) && item.RockCount > 0)
                {
                    // With plantBerry raised, star stones become rocks with a constant count of 2
                    // instead of stones with the item's count.
                    if(plantBerry)
                    {
                        Rock rock = NGUITools.AddChild(this._anchorBlock, this._objRock.gameObject).GetComponent<Rock>();
                        rock._transform.localPosition = GetPosByIndex(k, i);
                        rock._indexX = k;
                        rock._indexY = i;
                        rock._count = 2;
                        this._listRock.Add(rock);
                        _blockBack[i, k]._rock = rock;
                        _blockBack[i, k]._move = false;

                        rock.Reflesh();
                    }
                    //starberry
                    else
                    {
                        Stone stone = NGUITools.AddChild(this._anchorBlock, this._objStone.gameObject).GetComponent<Stone>();
                        stone._transform.localPosition = GetPosByIndex(k, i);
                        stone._indexX = k;
                        stone._indexY = i;
                        stone._count = item.RockCount;
                        this._listStone.Add(stone);
                        _blockBack[i, k]._stone = stone;
                        _blockBack[i, k]._move = false;

                        stone.Reflesh();
                    }
                }

                // Treasure rocks follow the treasure plant pattern: treasureBoxIndex always
                // advances, live ones get the TREASURE sub type with their index and wait for a
                // reward, and the rest become normal rocks only on ground.
                if (item.Rock == (int)StoneType.Treasure && item.RockCount > 0)
                {
                    this.treasureBoxIndex++;

                    if (ManagerTool.instanse != null)
                    {
                        Rock rock = this.makeRock(k, i, item.RockCount, StoneSubType.TREASURE);
                        rock.treasurePosIndex = this.treasureBoxIndex;
                        rock.Reflesh();
                        treasureStartBlockBackData.Add(_blockBack[i, k]);
                    }
                    else
                    {
                        if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.NORMAL)
                        {
                            if (item.ground > 0)
                            {
                                this.makeRock(k, i, item.RockCount, StoneSubType.NORMAL);
                            }
                        }
                        else if (ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.TREASUREBOX)
                        {
                            if (MonoSingleton<ManagerData>.Instance.IsMainEvent())
                            {
                                if ((this.treasureGetList & (int)(1 << this.treasureBoxIndex)) != 0)
                                {
                                    if (item.ground > 0)
                                    {
                                        this.makeRock(k, i, item.RockCount, StoneSubType.NORMAL);
                                    }
                                }
                                else
                                {
                                    Rock rock = this.makeRock(k, i, item.RockCount, StoneSubType.TREASURE);
                                    rock.treasurePosIndex = this.treasureBoxIndex;
                                    rock.Reflesh();
                                    treasureStartBlockBackData.Add(_blockBack[i, k]);
                                }
                            }
                            else
                            {
                                if (item.ground > 0)
                                {
                                    this.makeRock(k, i, item.RockCount, StoneSubType.NORMAL);
                                }
                            }
                        }
                    }
                }

                // The line, bomb and rainbow rocks do not check ground; each takes RockCount, pins
                // the cell and refreshes.
                if (item.Rock == (int)StoneType.StoneLineBombV && item.RockCount > 0)
                {
                    RockLineBombV rock = NGUITools.AddChild(this._anchorBlock, this._objRockLineBombV.gameObject).GetComponent<RockLineBombV>();
                    rock._transform.localPosition = GetPosByIndex(k, i);
                    rock._indexX = k;
                    rock._indexY = i;
                    rock._count = item.RockCount;
                    this._listRockLineBombV.Add(rock);
                    _blockBack[i, k]._rockLineBombV = rock;
                    _blockBack[i, k]._move = false;
                    rock.Reflesh();
                }

                if (item.Rock == (int)StoneType.StoneLineBombH && item.RockCount > 0)
                {
                    RockLineBombH rock = NGUITools.AddChild(this._anchorBlock, this._objRockLineBombH.gameObject).GetComponent<RockLineBombH>();
                    rock._transform.localPosition = GetPosByIndex(k, i);
                    rock._indexX = k;
                    rock._indexY = i;
                    rock._count = item.RockCount;
                    this._listRockLineBombH.Add(rock);
                    _blockBack[i, k]._rockLineBombH = rock;
                    _blockBack[i, k]._move = false;
                    rock.Reflesh();
                }

                if (item.Rock == (int)StoneType.StoneBomb && item.RockCount > 0)
                {
                    RockBomb rock = NGUITools.AddChild(this._anchorBlock, this._objRockBomb.gameObject).GetComponent<RockBomb>();
                    rock._transform.localPosition = GetPosByIndex(k, i);
                    rock._indexX = k;
                    rock._indexY = i;
                    rock._count = item.RockCount;
                    this._listRockBomb.Add(rock);
                    _blockBack[i, k]._rockBomb = rock;
                    _blockBack[i, k]._move = false;
                    rock.Reflesh();
                }

                if (item.Rock == (int)StoneType.StoneRainbow && item.RockCount > 0)
                {
                    RockRainbowBomb rock = NGUITools.AddChild(this._anchorBlock, this._objRockRainbowBomb.gameObject).GetComponent<RockRainbowBomb>();
                    rock._transform.localPosition = GetPosByIndex(k, i);
                    rock._indexX = k;
                    rock._indexY = i;
                    rock._count = item.RockCount;
                    this._listRockRainbowBomb.Add(rock);
                    _blockBack[i, k]._rockRainbowBomb = rock;
                    _blockBack[i, k]._move = false;
                    rock.Reflesh();
                }

                // Magma takes the item's magma value as its count; MaxCount is called before
                // Reflesh.
                if (item.ground > 0 && item.magma > 0)
                {
                    Magma magma = NGUITools.AddChild(this._anchorBlock, this._objMagma.gameObject).GetComponent<Magma>();
                    magma._transform.localPosition = GetPosByIndex(k, i);
                    magma._indexX = k;
                    magma._indexY = i;
                    magma.count = item.magma;
                    magma.MaxCount();
                    this._listMagma.Add(magma);
                    _blockBack[i, k]._magma = magma;
                    magma.Reflesh();
                }

                // Water makers and water pin their cells; the block step above already skipped
                // making a block in those cells.
                if (item.ground > 0 && item.waterMaker > 0)
                {
                    WaterMaker waterMaker = NGUITools.AddChild(this._anchorBlock, this._objWaterMaker.gameObject).GetComponent<WaterMaker>();
                    waterMaker._transform.localPosition = GetPosByIndex(k, i);
                    waterMaker._indexX = k;
                    waterMaker._indexY = i;
                    this._listWaterMaker.Add(waterMaker);
                    _blockBack[i, k]._move = false;
                    _blockBack[i, k]._waterMaker = waterMaker;
                    waterMaker.Reflesh();
                }

                if (item.ground > 0 && item.water > 0)
                {
                    Water water = NGUITools.AddChild(this._anchorBlock, this._objWater.gameObject).GetComponent<Water>();
                    water._transform.localPosition = GetPosByIndex(k, i);
                    water._indexX = k;
                    water._indexY = i;
                    this._listWater.Add(water);
                    _blockBack[i, k]._move = false;
                    _blockBack[i, k]._water = water;
                    water.Reflesh();
                }

                // Deco only goes on cells that have neither ground nor scarp.
                if (item.ground == 0 & item.scarp == 0 && item.deco > 0)
                {
                    Deco deco = NGUITools.AddChild(this._anchorBlock, this._objDeco.gameObject).GetComponent<Deco>();
                    deco._transform.localPosition = GetPosByIndex(k, i);
                    deco._indexX = k;
                    deco._indexY = i;
                    this._listDeco.Add(deco);
                    _blockBack[i, k]._deco = deco;
                    deco.SetDecoType(item.deco);
                }

                if (item.ground > 0 && item.cloudWhite > 0)
                {
                    CloudWhite cloudWhite = NGUITools.AddChild(this._anchorBlock, this._objCloudWhite.gameObject).GetComponent<CloudWhite>();
                    cloudWhite._transform.localPosition = GetPosByIndex(k, i);
                    cloudWhite._indexX = k;
                    cloudWhite._indexY = i;
                    cloudWhite.count = item.cloudWhite;
                    this._listCloudWhite.Add(cloudWhite);
                    _blockBack[i, k]._cloudWhite = cloudWhite;
                }


                // Only the crack layer at Global._crackIndex is built. The crack sprite is hidden
                // when the cell also holds a plant, rock or stone; those were all placed earlier
                // in this pass, so this check must stay after them.
                if (item.ground > 0 && item.crack[Global._crackIndex] > 0)
                {
                    Crack crack = NGUITools.AddChild(this._anchorBlock, this._objCrack.gameObject).GetComponent<Crack>();
                    crack.transform.localPosition = GetPosByIndex(k, i);
                    crack._count = item.crack[Global._crackIndex];
                    crack._indexY = i;
                    crack._indexX = k;

                    crack.Reflesh();

                    this._listCrack.Add(crack);
                    _blockBack[i, k]._crack = crack;

                    // Lava._incIndex was set to 0 at the start of this method, so at build time
                    // the warning shows on cracks in column 1 of lava stages.
                    if (k == Lava._incIndex + 1 && IsSetClearType(GameClearType.LAVA))
                    {
                        crack.OnLavaWarring();
                    }

                    if (
                        _blockBack[i, k]._plant != null ||
                        _blockBack[i, k]._applePlant != null ||
                        _blockBack[i, k]._keyPlant != null ||
                        _blockBack[i, k]._clockPlant != null ||
                        _blockBack[i, k]._duckPlant != null ||
                        _blockBack[i, k]._rock != null ||
                        _blockBack[i, k]._rockBomb != null ||
                        _blockBack[i, k]._rockLineBombH != null ||
                        _blockBack[i, k]._rockLineBombV != null ||
                        _blockBack[i, k]._rockRainbowBomb != null ||
                        _blockBack[i, k]._stone != null)
                        {
                        crack._sprite.gameObject.SetActive(false);
                    }
                }

                // An animal crack is a single-count rabbit crack kept in _listAnimalCrack; it
                // takes the same _crack slot, so when a cell has both kinds the animal crack is
                // the one the cell holds.
                if (item.ground > 0 && item.animalCrack > 0)
                {
                    Crack crack = NGUITools.AddChild(this._anchorBlock, this._objCrack.gameObject).GetComponent<Crack>();
                    crack.transform.localPosition = GetPosByIndex(k, i);
                    crack._count = 1;
                    crack._indexY = i;
                    crack._indexX = k;
                    crack.blockType = BlockType.blockRabbit;
                    crack.Reflesh();

                    this._listAnimalCrack.Add(crack);
                    _blockBack[i, k]._crack = crack;

                    if (
                        _blockBack[i, k]._plant != null ||
                        _blockBack[i, k]._applePlant != null ||
                        _blockBack[i, k]._keyPlant != null ||
                        _blockBack[i, k]._clockPlant != null ||
                        _blockBack[i, k]._duckPlant != null ||
                        _blockBack[i, k]._rock != null ||
                        _blockBack[i, k]._rockBomb != null ||
                        _blockBack[i, k]._rockLineBombH != null ||
                        _blockBack[i, k]._rockLineBombV != null ||
                        _blockBack[i, k]._rockRainbowBomb != null ||
                        _blockBack[i, k]._stone != null)
                    {
                        crack._sprite.gameObject.SetActive(false);
                    }
                }

                // With a lava limit, columns 0 and 1 of rows 2 to 11 become lava when the stored
                // item has ground; the cell is pinned and RemoveAllObject clears what was built
                // there, otherwise the cell stays without ground. An item's own lava value with no
                // limit builds nothing here.
                if (item.lava > 0 || ManagerBlock.instanse._data.lavaLimitCount > 0)
                {
                    if (ManagerBlock.instanse._data.lavaLimitCount > 0)
                    {
                        if (k == 0 || k == 1)
                        {
                            if (i > 1 && i < 12)
                            {
                                // This reads the stored item through _data.item rather than the
                                // local item, whose ground was changed earlier for column 0 only
                                // when there is no lava limit.
                                if (this._data.item[item_inx].ground > 0)
                                {
                                    Lava lava = NGUITools.AddChild(this._anchorBlock, this._objLava.gameObject).GetComponent<Lava>();
                                    item.ground = 1;

                                    lava.transform.localPosition = GetPosByIndex(k, i);
                                    lava._indexX = k;
                                    lava._indexY = i;
                                    this._listLava.Add(lava);
                                    //fix for acorn block move lava - start
                                    _blockBack[i, k]._move = false;
                                    //fix for acorn block move lava - end
                                    _blockBack[i, k]._lava = lava;
                                    lava.Reflesh();
                                    RemoveAllObject(k, i);
                                }
                                else
                                {
                                    item.ground = 0;
                                }
                            }
                        }
                    }
                }

                // sideBlockType is a bit mask: 1 up, 2 down, 4 right, 8 left. Each set bit draws a
                // wall strip on that edge and marks the side on the cell. Example: 5 draws an
                // upper and a right wall.
                if (item.ground > 0 && item.sideBlockType > 0)
                {
                    if ((item.sideBlockType & 1) > 0)
                    {
                        Vector3 pos = GetPosByIndex(k, i);
                        UISprite sprite = NGUITools.AddChild(this._anchorBlock, this._objSideBlock).GetComponent<UISprite>();
                        sprite.spriteName = "block_H";
                        sprite.width = 69;
                        sprite.height = 23;
                        sprite.depth = 4;
                        // The strip's y is the mean of this cell's and the upper neighbour's y
                        // positions, which puts it on their shared edge; the other sides average
                        // with their own neighbour the same way.
                        pos.y = (GetPosByIndex(k, i).y + GetPosByIndex(k, i - 1).y) / 2.0f;
                        sprite.cachedTransform.localPosition = pos;
                        this._listSideBlock.Add(sprite);
                        _blockBack[i, k]._sideBlockUp = true;
                    }

                    if ((item.sideBlockType & 4) > 0)
                    {
                        Vector3 pos = GetPosByIndex(k, i);
                        UISprite sprite = NGUITools.AddChild(this._anchorBlock, this._objSideBlock).GetComponent<UISprite>();
                        sprite.spriteName = "block_V";
                        sprite.width = 18;
                        sprite.height = 69;
                        sprite.depth = 4;
                        pos.x = (GetPosByIndex(k, i).x + GetPosByIndex(k + 1, i).x) / 2.0f;
                        sprite.cachedTransform.localPosition = pos;
                        this._listSideBlock.Add(sprite);
                        _blockBack[i, k]._sideBlockRight = true;
                    }

                    if ((item.sideBlockType & 2) > 0)
                    {
                        Vector3 pos = GetPosByIndex(k, i);
                        UISprite sprite = NGUITools.AddChild(this._anchorBlock, this._objSideBlock).GetComponent<UISprite>();
                        sprite.spriteName = "block_H";
                        sprite.width = 69;
                        sprite.height = 23;
                        sprite.depth = 4;
                        pos.y = (GetPosByIndex(k, i).y + GetPosByIndex(k, i + 1).y) / 2.0f;
                        sprite.cachedTransform.localPosition = pos;
                        this._listSideBlock.Add(sprite);
                        _blockBack[i, k]._sideBlockDown = true;
                    }

                    if ((item.sideBlockType & 8) > 0)
                    {
                        Vector3 pos = GetPosByIndex(k, i);
                        UISprite sprite = NGUITools.AddChild(this._anchorBlock, this._objSideBlock).GetComponent<UISprite>();
                        sprite.spriteName = "block_V";
                        sprite.width = 18;
                        sprite.height = 69;
                        sprite.depth = 4;
                        pos.x = (GetPosByIndex(k, i).x + GetPosByIndex(k - 1, i).x) / 2.0f;
                        sprite.cachedTransform.localPosition = pos;
                        this._listSideBlock.Add(sprite);
                        _blockBack[i, k]._sideBlockLeft = true;
                    }
                }

                // item_inx advances once per cell whatever was built, keeping it in step with row
                // i and column k.
                item_inx++;
            }
        }

        //boarder block
        item_inx = 0;
        // Outside the editor and battle mode a door is made, placed higher on screen unless the
        // board is height-centred.
        if(ManagerGame.State != GameState.eEdit && !IsSetClearType(GameClearType.BATTLE_MODE))
        {
            item_inx = 3;

            this._door = NGUITools.AddChild(this._anchorBlock, this._objDoor.gameObject).GetComponent<Door>();

            if (this._data.heightCentering)
            {
                this._door.transform.localPosition = new Vector3(-226.0f, 330.0f, 0.0f);
            }
            else
            {
                this._door.transform.localPosition = new Vector3(-226.0f, 392.0f, 0.0f);
            }
        }

        // Outside the tool the whole anchor moves up 39 units for height-centred stages and back
        // to zero otherwise.
        if (ManagerTool.instanse == null)
        {
            if (this._data.heightCentering)
            {
                this._anchorBlock.transform.localPosition = Vector3.up * 39.0f;
            }
            else
            {
                this._anchorBlock.transform.localPosition = Vector3.zero;
            }
        }

        int loop_cnt = 0;

        // Candy types are set for the whole board only after every cell exists.
        this.SetAllCandyType();

        //rand data
        if (MonoSingleton<ManagerData>.Instance != null && ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.TREASUREBOX
            && MonoSingleton<ManagerData>.Instance.IsMainEvent() && ManagerBlock.instanse._data.treasureList.Count > 0)
        {
            // The rewards offered for this stamp are the event stage infos whose ind equals
            // _stampIndex + 1 and whose itemIndex appears in treasureList; each is copied field by
            // field into mListTemp.
            List<EventStageExpInfo> mListTemp = new List<EventStageExpInfo>();

            for (int i = 0; i < MonoSingleton<ManagerData>.Instance.eventStageExpInfos.Count; i++)
            {
                for (int j = 0; j < ManagerBlock.instanse._data.treasureList.Count; j++)
                {
                    if (MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].ind == WindowStamp._stampIndex + 1 &&
                        MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemIndex == ManagerBlock.instanse._data.treasureList[j].tIndex)
                    {
                        EventStageExpInfo info_t = new EventStageExpInfo();
                        info_t.ind = MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].ind;
                        info_t.itemIndex = MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemIndex;
                        info_t.itemType = MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemType;
                        info_t.itemCount = MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].itemCount;
                        info_t.positionX = MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].positionX;
                        info_t.positionY = MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].positionY;
                        info_t.exData1 = MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].exData1;
                        info_t.exData2 = MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].exData2;
                        info_t.exData3 = MonoSingleton<ManagerData>.Instance.eventStageExpInfos[i].exData3;
                        mListTemp.Add(info_t);
                    }
                }
            }

            // Rewards the user already holds for this stamp are gathered first and removed
            // afterwards, so mListTemp is not changed while it is being scanned.
            List<EventStageExpInfo> removeList = new List<EventStageExpInfo>();
            for (int j = 0; j < mListTemp.Count; j++)
            {
                for (int k = 0; k < MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList.Count; k++)
                {
                    if (
                        MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList[k].ind == WindowStamp._stampIndex + 1 &&
                        MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList[k].itemIndex == mListTemp[j].itemIndex
                        )
                    {
                        removeList.Add(mListTemp[j]);
                    }
                }
            }
            foreach (EventStageExpInfo info in removeList)
            {
                mListTemp.Remove(info);
            }

            // If there are no waiting cells or no rewards left, nothing is assigned.
            if (treasureStartBlockBackData.Count > 0 && mListTemp.Count > 0)
            {
                int index = 0;
                while (mListTemp.Count > 0 && index < treasureStartBlockBackData.Count)
                {
                    // Each pass gives the next treasure start cell, in board scan order, a random
                    // reward that is still left. The reward is then removed, so no reward goes to
                    // two cells. The loop ends when every reward or every start cell is used.
                    int rand_idx = UnityEngine.Random.Range(0, mListTemp.Count);

                    // The chosen reward is removed even when the cell matches none of the three
                    // kinds, so it is used up without being placed.
                    if (treasureStartBlockBackData[index]._objBlock != null && treasureStartBlockBackData[index]._objBlock.Type == BlockType.blockTreasure)
                    {
                        treasureStartBlockBackData[index]._objBlock.treasureIndex = mListTemp[rand_idx].itemIndex;
                        treasureStartBlockBackData[index]._objBlock.treasureType = mListTemp[rand_idx].itemType;
                        treasureStartBlockBackData[index]._objBlock.treasureCount = mListTemp[rand_idx].itemCount;
                    }
                    else if (treasureStartBlockBackData[index]._plant != null && treasureStartBlockBackData[index]._plant.type == PlantsType.TreasurePlant)
                    {
                        treasureStartBlockBackData[index]._plant.treasureIndex = mListTemp[rand_idx].itemIndex;
                        treasureStartBlockBackData[index]._plant.treasureType = mListTemp[rand_idx].itemType;
                        treasureStartBlockBackData[index]._plant.treasureCount = mListTemp[rand_idx].itemCount;
                    }
                    else if (treasureStartBlockBackData[index]._rock != null && treasureStartBlockBackData[index]._rock.RockType == StoneSubType.TREASURE)
                    {
                        treasureStartBlockBackData[index]._rock.treasureIndex = mListTemp[rand_idx].itemIndex;
                        treasureStartBlockBackData[index]._rock.treasureType = mListTemp[rand_idx].itemType;
                        treasureStartBlockBackData[index]._rock.treasureCount = mListTemp[rand_idx].itemCount;
                    }
                    mListTemp.Remove(mListTemp[rand_idx]);
                    index++;
                }
            }
        }
        else if (MonoSingleton<ManagerData>.Instance == null && this._data.treasureList.Count > 0
            && treasureStartBlockBackData.Count > 0 && treasureStartBlockBackData.Count == this._data.treasureList.Count)
        {
            // Without ManagerData, rewards come straight from treasureList in order, but only when
            // there are exactly as many treasure cells as entries; cell i gets entry i.
            for (int i = 0; i < treasureStartBlockBackData.Count; i++)
            {
                if (treasureStartBlockBackData[i]._objBlock != null && treasureStartBlockBackData[i]._objBlock.Type == BlockType.blockTreasure)
                {
                    treasureStartBlockBackData[i]._objBlock.treasureIndex = this._data.treasureList[i].tIndex;
                    treasureStartBlockBackData[i]._objBlock.treasureType = this._data.treasureList[i].tType;
                    treasureStartBlockBackData[i]._objBlock.treasureCount = this._data.treasureList[i].tcount;
                }
                else if (treasureStartBlockBackData[i]._plant != null && treasureStartBlockBackData[i]._plant.type == PlantsType.TreasurePlant)
                {
                    treasureStartBlockBackData[i]._plant.treasureIndex = this._data.treasureList[i].tIndex;
                    treasureStartBlockBackData[i]._plant.treasureType = this._data.treasureList[i].tType;
                    treasureStartBlockBackData[i]._plant.treasureCount = this._data.treasureList[i].tcount;
                }
                else if (treasureStartBlockBackData[i]._rock != null && treasureStartBlockBackData[i]._rock.RockType == StoneSubType.TREASURE)
                {
                    treasureStartBlockBackData[i]._rock.treasureIndex = this._data.treasureList[i].tIndex;
                    treasureStartBlockBackData[i]._rock.treasureType = this._data.treasureList[i].tType;
                    treasureStartBlockBackData[i]._rock.treasureCount = this._data.treasureList[i].tcount;
                }
            }
        }

        {
            // Race stages make up to 100 random tries at turning a plain normal block in the top
            // two block rows into the animal call block; if no try hits, nothing changes.
            // Random.Range on ints leaves out its upper bound, so columns run from minWCount to
            // maxWCount - 1.
            if (IsSetClearType(GameClearType.RACE))
            {
                int error_cnt = 0;
                while (true)
                {
                    int rand_x = UnityEngine.Random.Range(Global.minWCount, Global.maxWCount);
                    int rand_y = UnityEngine.Random.Range(minHCount, minHCount + 2);

                    error_cnt++;

                    if (error_cnt > 100)
                    {
                        break;
                    }

                    // The cell is checked for null before its block is read.
                    BlockBackData blockBackData = GetBlockBack(rand_x, rand_y, 0, 0);
                    if (blockBackData != null && blockBackData._objBlock != null && this.CheckNormalBlock(blockBackData._objBlock.Type)
                        && blockBackData._objBlock.Item == BlockItem.eNormal && this._data.raceMode)
                    {
                        blockBackData._objBlock.Type = BlockType.blockAnimalCall;

                        break;
                    }
                }
            }

            int useItemCount = 0;

            // The used item count is read from PlayerPrefs under a key built from stage and sub
            // stage, with a separate key for bingo chapters; a missing key reads as 0.
            if (ManagerWorld._selectBingoChapter > 0)
            {
                useItemCount = PlayerPrefs.GetInt("bingoStageUseItemCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0);
            }
            else
            {
                useItemCount = PlayerPrefs.GetInt("useItemCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0);
            }

            // Ready items apply only outside battle and bonus modes. Item 0 adds 3 moves or 5
            // seconds and item 6 adds 6 moves or 10 seconds, depending on the fail rule; only one
            // of the two applies, item 0 first, and either raises useItemCount.
            if (!IsSetClearType(GameClearType.BATTLE_MODE) && !IsSetClearType(GameClearType.CHERRY_BONUS_MODE) && !IsSetClearType(GameClearType.VEGETABLE_BONUS_MODE))
            {
                if (ManagerGameReadyItem.useItem[0])
                {
                    if (_failType == GameFailType.eMove)
                    {
                        this.IncMoveCount(3);
                    }
                    else
                    {
                        this.IncLimitTime(5);
                    }
                    useItemCount++;
                }
                else if (ManagerGameReadyItem.useItem[6])
                {
                    if (_failType == GameFailType.eMove)
                    {
                        this.IncMoveCount(6);
                    }
                    else
                    {
                        this.IncLimitTime(10);
                    }
                    useItemCount++;
                }

                // Items 1 and 7 set the score plus flags; item 1 takes priority when both are
                // chosen.
                if (ManagerGameReadyItem.useItem[1])
                {
                    this._useScorePlusItem = true;
                }
                else if (ManagerGameReadyItem.useItem[7])
                {
                    this._useUpgradeScorePlusItem = true;
                }
            }

            // The no-more-move block type list is built before the shuffle loop below.
            this.CreateListNoMoreMoveBlockType();

            // While the game waits for input, the board is reshuffled until SearchMatchBlock(0)
            // finds a match, for at most 100 rounds; in any other game state the loop does not
            // run.
            while (ManagerGame.State == GameState.eInputWait)
            {
                if (loop_cnt >= 100)
                {
                    break;
                }

                this.ClearMatchList();

                if (this.SearchMatchBlock(0))
                {
                    break;
                }

                instanse.ResetAllNormalCandy(0, false);
                loop_cnt++;
            }

            // Outside battle mode, any chosen ready item marks the game as having used an item.
            if (!IsSetClearType(GameClearType.BATTLE_MODE))
            {
                for (int i = 0; i < ManagerGameReadyItem.useItem.Length; i++)
                {
                    if (ManagerGameReadyItem.useItem[i])
                    {
                        ManagerGame.instanse.SetIsUseGameItem(true);
                        break;
                    }
                }

                BlockItem item = BlockItem.eNormal;
                if (ManagerGameReadyItem.useItem[3])
                {
                    // Range(0, 10) gives 0 to 9, five even and five odd values, so horizontal and
                    // vertical line items are equally likely.
                    int rand = UnityEngine.Random.Range(0, 10);
                    if (rand % 2 == 0)
                    {
                        item = BlockItem.eLineH;
                    }
                    else
                    {
                        item = BlockItem.eLineV;
                    }
                }
                else if (ManagerGameReadyItem.useItem[4])
                {
                    item = BlockItem.eBomb;
                }
                else if (ManagerGameReadyItem.useItem[5])
                {
                    item = BlockItem.eRainbow;
                }

                if (!IsSetClearType(GameClearType.CHERRY_BONUS_MODE) && !IsSetClearType(GameClearType.VEGETABLE_BONUS_MODE))
                {
                    if (ManagerGameReadyItem.useItem[3] || ManagerGameReadyItem.useItem[4] || ManagerGameReadyItem.useItem[5])
                    {
                        // With more than one magma, CreateItem runs at once; otherwise each plain
                        // normal block in _allBlock has its _enableCreateItem flag inverted first.
                        // The stored count is useItemCount + 1, so if item 0 or 6 was also used
                        // the stored count rises by 2.
                        if (this._listMagma.Count > 1)
                        {
                            this.CreateItem(item);
                        }
                        else
                        {
                            foreach (Block block in this._allBlock)
                            {
                                if (this.CheckNormalBlock(block.Type) && block.Item == BlockItem.eNormal)
                                {
                                    block._enableCreateItem = !block._enableCreateItem;
                                }
                            }
                            this.CreateItem(item);
                        }

                        if (ManagerWorld._selectBingoChapter > 0)
                        {
                            PlayerPrefs.SetInt("bingoStageUseItemCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, useItemCount + 1);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("useItemCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, useItemCount + 1);
                        }
                    }

                    // Item 2 adds one more item of a type from GetRandItemType, also outside bonus
                    // modes.
                    if (ManagerGameReadyItem.useItem[2])
                    {
                        this.CreateItem(this.GetRandItemType());
                    }
                }
            }
        }

    }
}

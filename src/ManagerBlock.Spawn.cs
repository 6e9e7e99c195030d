/*
 * Spawns new blocks into empty grid cells once per frame during play, and rolls which special type
 * or item each new block gets. Each special feature is gated by a per-cell bit in
 * _backStartPositionBlockType, by caps from instanse._data and Global counters, and either by a
 * 0–999 roll or by a stage window. Checks run in a fixed order, and later ones skip types or items
 * set earlier, so the order acts as a priority. The file also adds a direct placement helper,
 * ground and parallax scrolling toward Global.moveWay, fixed 78-unit anchor shifts, and random
 * eye-blink sprite swaps on idle blocks.
 */
using System;
using UnityEngine;

public partial class ManagerBlock : MonoBehaviour
{
	/// <summary>
	/// Runs in LateUpdate, so it fills cells that were emptied earlier in the same frame. Rows go
	/// from the highest index down and columns from right to left.
	/// </summary>
	private void LateUpdate()
	{
		if (ManagerGame.State != GameState.ePlay)
		{
			return;
		}
		for (int y = Global.blockMaxHCount - 1; y >= 0; y--)
		{
			for (int x = Global.blockMaxWCount - 1; x >= 0; x--)
			{
				// A cell spawns only if it is a start cell, it is empty, it is flagged _move, the
				// stage count has reached startBlockCreateCount, and _createBlock is on. If any
				// one of these fails, the cell is skipped this frame.
				if (!_blockBack[y, x]._backStart || !(_blockBack[y, x]._objBlock == null) || !_blockBack[y, x]._move || !(Global._stageCount.Value >= instanse._data.startBlockCreateCount) || !_createBlock)
				{
					continue;
				}
				GameObject gameObject = NGUITools.AddChild(_anchorBlock, _objBlock.gameObject);
				Block component = gameObject.GetComponent<Block>();
				component._indexY = y;
				component._indexX = x;
				// The base type comes from the cell's background. Every special roll below may
				// replace this type or add an item.
				component.Type = GetRandBlockType(GetBlockBack(x, y, 0, 0));
				// In cherry bonus mode or high-speed data, plain blocks with no item get a hidden
				// cherry sprite at offset (29, -28). The test uses the type drawn just above,
				// before any of the later special rolls.
				if (IsSetClearType(GameClearType.CHERRY_BONUS_MODE) || _data.setHighSpeed)
				{
					if (!IsSetClearType(GameClearType.VEGETABLE_BONUS_MODE) && CheckNormalBlock(component.Type) && component.Item == BlockItem.eNONE)
					{
						component._spriteCherry = NGUITools.AddChild(component.gameObject, instanse._objCherry_M.gameObject).GetComponent<UISprite>();
						component._spriteCherry.depth = 6;
						component._spriteCherry.transform.localPosition = new Vector3(29f, -28f, 0f);
						component._spriteCherry.gameObject.SetActiveRecursively(false);
					}
				}
				// A key needs several things: KEY clear mode, nonzero key stage settings, and live
				// keys plus key trees plus key plants below both keyMaxCount and the remaining
				// collect count. It also needs bit 0x40 on the cell and no key already queued via
				// Global._createKey.
				if (IsSetClearType(GameClearType.KEY) && _keyMaxStage != 0 && instanse._data.probKeyMinStage != 0 && instanse._data.probKeyMaxStage != 0 && Global._keyLiveCount + Global._keyTreeLiveCount + Global._keyPlantCount < instanse._data.keyMaxCount && Global._leftCollectCount.Value > Global._keyLiveCount + Global._keyTreeLiveCount + Global._keyPlantCount && (_blockBack[y, x]._backStartPositionBlockType & 0x40) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0 && !Global._createKey)
				{
					// Int Random.Range excludes its upper bound, so this returns _keyMinStage to
					// _keyMaxStage+9. Example: with min 5 and max 8 at stage 6, the key appears
					// only on the 1-in-13 roll equal to 6. At stage 8 or later the key is forced.
					int randStage = UnityEngine.Random.Range(_keyMinStage, _keyMaxStage + 10);
					if (Global._stageCount.Value >= _keyMinStage && _keyMinStage != _keyMaxStage && (randStage == Global._stageCount.Value || _keyMaxStage <= Global._stageCount.Value))
					{
						component.Type = BlockType.blockKey;
						// After a key spawns, the window moves past the current stage and keeps
						// its width. Example: stage 8 with probKeyMinStage 3 and probKeyMaxStage 6
						// gives a new window of 11 to 14.
						_keyMinStage = Global._stageCount.Value + _data.probKeyMinStage;
						_keyMaxStage = _keyMinStage + (_data.probKeyMaxStage - _data.probKeyMinStage);
					}
				}
				if (component.Type != BlockType.blockKey && (_blockBack[y, x]._backStartPositionBlockType & 0x4000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					// The magma roll excludes _magmaMaxStage, so only reaching that stage forces
					// magma. Once placed, the window becomes stage+_magmaCreateCount to
					// stage+2×_magmaCreateCount, e.g. 14 to 18 at stage 10 with a count of 4.
					int randStage = UnityEngine.Random.Range(_magmaMinStage, _magmaMaxStage);
					if (Global._stageCount.Value >= _magmaMinStage && _magmaMinStage != _magmaMaxStage && (randStage == Global._stageCount.Value || _magmaMaxStage <= Global._stageCount.Value))
					{
						component.Type = BlockType.blockMagma;
						_magmaMinStage = Global._stageCount.Value + _magmaCreateCount;
						_magmaMaxStage = Global._stageCount.Value + _magmaCreateCount + _magmaCreateCount;
					}
				}
				if (Global._dollLiveCount < instanse._data.dollMaxCount && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && (_blockBack[y, x]._backStartPositionBlockType & 0x80) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					// Range(0, 1000) yields 0–999, and the test is <=, so a prob of p passes on
					// p+1 of 1000 values. Example: probDoll 50 passes 51 times in 1000. Every
					// "rand <= prob" roll below works the same way.
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.probDoll)
					{
						component.Type = BlockType.blockDoll;
					}
				}
				// The one-step left mover is capped three ways: by live left blocks against
				// leftBlockMaxCount, by a zero-prob guard, and by leftBlockCreateCount against
				// leftBlockLimitCount. Only that last counter is raised here.
				if (Global._leftBlockCount < instanse._data.leftBlockMaxCount && instanse._data.probLeftBlock != 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && (_blockBack[y, x]._backStartPositionBlockType & 0x100) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0 && leftBlockCreateCount < _data.leftBlockLimitCount)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.probLeftBlock)
					{
						component.Item = BlockItem.eMoveLeft;
						leftBlockCreateCount++;
					}
				}
				// Same pattern for right movers. A cell that already got eMoveLeft is excluded, so
				// a block carries at most one of the two.
				if (Global._rightBlockCount < instanse._data.rightBlockMaxCount && instanse._data.probRightBlock != 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Item != BlockItem.eMoveLeft && (_blockBack[y, x]._backStartPositionBlockType & 0x200) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0 && rightBlockCreateCount < _data.rightBlockLimitCount)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.probRightBlock)
					{
						component.Item = BlockItem.eMoveRight;
						rightBlockCreateCount++;
					}
				}
				// Three-step movers have no per-game limit counter, only the live caps. Left3,
				// right3 and the time bomb check below are all gated by the same 0x400 bit.
				if (Global._left3BlockCount < instanse._data.left3BlockMaxCount && instanse._data.probLeft3Block != 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && (_blockBack[y, x]._backStartPositionBlockType & 0x400) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.probLeft3Block)
					{
						component.Item = BlockItem.eMoveLeft3;
					}
				}
				if (Global._right3BlockCount < instanse._data.right3BlockMaxCount && instanse._data.probRight3Block != 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && (_blockBack[y, x]._backStartPositionBlockType & 0x400) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.probRight3Block)
					{
						component.Item = BlockItem.eMoveRight3;
					}
				}
				if (Global._timeBombCount < instanse._data.timeBombMaxCount && instanse._data.probTimeBomb != 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && (_blockBack[y, x]._backStartPositionBlockType & 0x400) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.probTimeBomb)
					{
						component.Item = BlockItem.eTimeBomb;
					}
				}
				// Clock blocks are gated by bit 0x800 and get a fixed bonusCount of 5.
				if (Global._clockCount < instanse._data.clockBlockMaxCount && instanse._data.probClockBlock != 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && (_blockBack[y, x]._backStartPositionBlockType & 0x800) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.probClockBlock)
					{
						component.bonusCount = 5;
						component.Type = BlockType.blockClock;
					}
				}
				if (Global._laboratorAnimalCount < instanse._data.laboratorAnimalMaxCount && instanse._data.probLaboratoryAnimal != 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Type != BlockType.blockClock && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && (_blockBack[y, x]._backStartPositionBlockType & 0x10000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.probLaboratoryAnimal)
					{
						component.Type = BlockType.blockLaboratoryAnimal;
					}
				}
				// This small time bomb path runs only when timeBombProb is 0. The second bomb path
				// below requires it to be above 0, so at most one of the two paths is ever active.
				if (Global._smallTimeBombLiveCount < instanse._data.timeBombTotalMaxCount && instanse._data.probSmallTimeBomb != 0 && instanse._data.timeBombProb == 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Type != BlockType.blockClock && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && component.Type != BlockType.blockLaboratoryAnimal && (_blockBack[y, x]._backStartPositionBlockType & 0x20000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					int randStage = UnityEngine.Random.Range(_smallTimeBombMinStage, _smallTimeBombMaxStage + 10);
					// Once the stage is strictly past _smallTimeBombMinStage, a bomb is always
					// placed. The roll only decides large versus small: large needs a passing
					// roll, room under largeTimeBombMaxCount, and bit 0x40000; anything else falls
					// back to small.
					if (Global._stageCount.Value > _smallTimeBombMinStage && _smallTimeBombMinStage != _smallTimeBombMaxStage)
					{
						int rand = UnityEngine.Random.Range(0, 1000);
						if (rand <= instanse._data.probSmallTimeBomb && Global._largeTimeBombTotalCreateCount < instanse._data.largeTimeBombMaxCount && (_blockBack[y, x]._backStartPositionBlockType & 0x40000) != 0)
						{
							component.bonusCount = instanse._data.largeTimeBombBonusCount;
							component._count = instanse._data.largeTimeBombCountLabel;
							component.Item = BlockItem.eLargeTimeBomb;
						}
						else
						{
							component.bonusCount = instanse._data.smallTimeBombBonusCount;
							component._count = instanse._data.smallTimeBombCountLabel;
							component.Item = BlockItem.eSmallTimeBomb;
						}
						// Like the key window, the next bomb window starts smallTimeBombMinStage
						// stages after the current one and keeps the data's width.
						_smallTimeBombMinStage = Global._stageCount.Value + _data.smallTimeBombMinStage;
						_smallTimeBombMaxStage = _smallTimeBombMinStage + (_data.smallTimeBombMaxStage - _data.smallTimeBombMinStage);
					}
				}
				// This path uses a plain per-spawn roll with no stage window. It is additionally
				// capped by Global._totalTimeBombCount against totalTimeBombCount.
				if (Global._smallTimeBombLiveCount < instanse._data.timeBombTotalMaxCount && Global._totalTimeBombCount < instanse._data.totalTimeBombCount && instanse._data.timeBombProb > 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Type != BlockType.blockClock && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && component.Type != BlockType.blockLaboratoryAnimal && (_blockBack[y, x]._backStartPositionBlockType & 0x20000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.timeBombProb)
					{
						if (Global._largeTimeBombTotalCreateCount < instanse._data.largeTimeBombMaxCount && (_blockBack[y, x]._backStartPositionBlockType & 0x40000) != 0)
						{
							component.bonusCount = instanse._data.largeTimeBombBonusCount;
							component._count = instanse._data.largeTimeBombCountLabel;
							component.Item = BlockItem.eLargeTimeBomb;
						}
						else
						{
							component.bonusCount = instanse._data.smallTimeBombBonusCount;
							component._count = instanse._data.smallTimeBombCountLabel;
							component.Item = BlockItem.eSmallTimeBomb;
						}
					}
				}
				// The apple bomb exclusions omit the small and large time bombs, so on a cell with
				// bit 0x4000000 a passing roll replaces that item. bonusCount is fixed at 3, and
				// the countdown starts at AppleBombStartCount.
				if (appleBombCount < instanse._data.AppleBombMaxCount && instanse._data.probAppleBomb > 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Type != BlockType.blockClock && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && component.Type != BlockType.blockLaboratoryAnimal && (_blockBack[y, x]._backStartPositionBlockType & 0x4000000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.probAppleBomb)
					{
						component.bonusCount = 3;
						component._count = instanse._data.AppleBombStartCount;
						component.Item = BlockItem.eAppleBomb;
					}
				}
				// blockSeedMaxCount is compared against the data's lifetime seed cap, and
				// blockSeedCount against the display cap. Both must have room before a seed is
				// rolled.
				if (blockSeedMaxCount < instanse._data.blockSeedMaxCount && blockSeedCount < instanse._data.blockSeedDisplayMaxCount && instanse._data.problockSeed > 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Type != BlockType.blockClock && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && component.Type != BlockType.blockLaboratoryAnimal && (_blockBack[y, x]._backStartPositionBlockType & 0x8000000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					// Beyond the roll, seeds on the board plus plants must stay below
					// maxSeedPlantcount, and seeds created this turn must stay below
					// maxSeedTurnCount.
					if (rand <= instanse._data.problockSeed && instanse._data.maxSeedPlantcount > plantcount + blockSeedCount && instanse._data.maxSeedTurnCount > seedCountInTurn)
					{
						int randApple = UnityEngine.Random.Range(0, 1000);
						// This test uses a strict <, so problockAppleSeed out of 1000 values pass.
						// The apple seed cap counts both existing apple seeds and those still
						// waiting to become plants.
						if (randApple < instanse._data.problockAppleSeed && AppleSeedCount + AppleSeedToPlantCount < instanse._data.appleSeedMaxCount)
						{
							component.seedType = SeedType.APPLE;
							component._bonusCount = 0;
							AppleSeedToPlantCount++;
						}
						else
						{
							component.seedType = SeedType.NORMAL;
						}
						// An index is drawn uniformly, so a value that appears more often in
						// _listSeedProb is picked more often.
						int index = UnityEngine.Random.Range(0, _listSeedProb.Count);
						component.seedCount = _listSeedProb[index];
						component._count = instanse._data.blockSeedStartCount;
						component.Item = BlockItem.eSeed;
						seedCountInTurn++;
						blockSeedMaxCount++;
					}
				}
				// Plant pots start with _pangCount 1 and get a _limitPangCount drawn from
				// _listPlantPotProb. The Count > 0 check keeps an empty list from being indexed.
				if (Global._plantPotCreateCount < instanse._data.maxPlantPot && instanse._data.probPlantPotCreate != 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Type != BlockType.blockClock && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && component.Item != BlockItem.eSmallTimeBomb && component.Item != BlockItem.eSeed && component.Type != BlockType.blockLaboratoryAnimal && (_blockBack[y, x]._backStartPositionBlockType & 0x80000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.probPlantPotCreate && _listPlantPotProb.Count > 0)
					{
						int index = UnityEngine.Random.Range(0, _listPlantPotProb.Count);
						component._pangCount = 1;
						component._limitPangCount = _listPlantPotProb[index];
						component.Type = BlockType.plantPot;
						component._pang = true;
						component._startPot = true;
					}
				}
				// Apple plant pots need room under both the total created cap and the displayed
				// cap. They also skip cells already turned into a plain plant pot or given a seed.
				if (Global._applePlantPotCreateCount < instanse._data.maxApplePlantPot && Global._displayApplePlantCount < instanse._data.maxDisplayApplePlantPot && instanse._data.probApplePlantPotCreate != 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Type != BlockType.blockClock && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && component.Item != BlockItem.eSmallTimeBomb && component.Type != BlockType.blockLaboratoryAnimal && component.Type != BlockType.plantPot && component.Item != BlockItem.eSeed && (_blockBack[y, x]._backStartPositionBlockType & 0x100000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.probApplePlantPotCreate && _listApplePlantPotProb.Count > 0)
					{
						int index = UnityEngine.Random.Range(0, _listApplePlantPotProb.Count);
						component._pangCount = 1;
						component._limitPangCount = _listApplePlantPotProb[index];
						component.Type = BlockType.applePlantPot;
						component._pang = true;
						component._startPot = true;
					}
				}
				// Key plant pots count toward the same key total as live keys and key trees. They
				// only need _KeyPlantMaxStage to be nonzero, not KEY clear mode.
				if (_KeyPlantMaxStage != 0 && Global._keyLiveCount + Global._keyTreeLiveCount + Global._keyPlantCount < _data.keyMaxCount && Global._leftCollectCount.Value > Global._keyLiveCount + Global._keyTreeLiveCount + Global._keyPlantCount && !Global._createKey && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Type != BlockType.blockClock && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && component.Item != BlockItem.eSmallTimeBomb && component.Type != BlockType.blockLaboratoryAnimal && component.Type != BlockType.plantPot && component.Type != BlockType.applePlantPot && component.Type != BlockType.blockHoney && component.Item != BlockItem.eSeed && (_blockBack[y, x]._backStartPositionBlockType & 0x2000000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					// The window works as in the key roll: values run from _KeyPlantMinStage to
					// _KeyPlantMaxStage+9. A pot appears on an exact match with the current stage,
					// or is forced once the stage reaches the max.
					int randStage = UnityEngine.Random.Range(_KeyPlantMinStage, _KeyPlantMaxStage + 10);
					if (Global._stageCount.Value >= _KeyPlantMinStage && _KeyPlantMinStage != _KeyPlantMaxStage && (randStage == Global._stageCount.Value || _KeyPlantMaxStage <= Global._stageCount.Value))
					{
						int index = UnityEngine.Random.Range(0, _listKeyPlantPotProb.Count);
						component._pangCount = 1;
						component._limitPangCount = _listKeyPlantPotProb[index];
						component.Type = BlockType.keyPlantPot;
						component._pang = true;
						component._startPot = true;
						// The next key plant window is shifted past the current stage by
						// probKeyPlantPotMinStage and keeps the data's width.
						_KeyPlantMinStage = Global._stageCount.Value + _data.probKeyPlantPotMinStage;
						_KeyPlantMaxStage = _KeyPlantMinStage + (_data.probKeyPlantPotMaxStage - _data.probKeyPlantPotMinStage);
					}
				}
				// Existing extra cracks, crack makers and crack maker bombs, plus
				// createFlyCrackCount, must together stay below collectAddCrackCount.
				if (Global._blockCrackMaker < instanse._data.blockCrackMakerMaxCount && Global._addCrackCount + Global._blockCrackMaker + Global._crackMakerBlockBomb + createFlyCrackCount < instanse._data.collectAddCrackCount && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Type != BlockType.blockClock && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && component.Item != BlockItem.eSmallTimeBomb && component.Type != BlockType.blockLaboratoryAnimal && component.Type != BlockType.plantPot && component.Type != BlockType.applePlantPot && component.Type != BlockType.blockHoney && component.Item != BlockItem.eSeed && (_blockBack[y, x]._backStartPositionBlockType & 0x1000000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0)
				{
					int rand = UnityEngine.Random.Range(0, 1000);
					if (rand <= instanse._data.probCrackMaker)
					{
						int crackIndex = UnityEngine.Random.Range(0, _listCrackMakerProb.Count);
						// Random.Range(0, 0) returns 0, so this test is false only when
						// _listCrackMakerProb is empty. That case spawns no crack maker.
						if (crackIndex < _listCrackMakerProb.Count)
						{
							component.count = _data.CrackMakerCount;
							component._crackTypeCount = _listCrackMakerProb[crackIndex];
							// The crack maker rerolls its type with the no-argument
							// GetRandBlockType and is drawn as a CRACK box.
							component.Type = GetRandBlockType();
							component._boxType = BoxType.CRACK;
							component.Item = BlockItem.eBlockCrackMaker;
						}
					}
				}
				// The skill block has no random roll. It spawns whenever the cap allows, the cell
				// has bit 0x800000, and remainTurnSkill01 has reached zero or below.
				// SetSkillBlockProb is called right after.
				if (Global._blockSkill01Count < instanse._data.skill01MaxCount && instanse._data.skill01MaxCount != 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Type != BlockType.blockClock && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && component.Item != BlockItem.eSmallTimeBomb && component.Item != BlockItem.eLargeTimeBomb && component.Type != BlockType.blockLaboratoryAnimal && (_blockBack[y, x]._backStartPositionBlockType & 0x800000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0 && remainTurnSkill01 <= 0)
				{
					component.Type = BlockType.blockSkill01;
					SetSkillBlockProb();
				}
				// The HP20 block uses the same turn-gated pattern with bit 0x200000 and
				// remainTurnHp20, and skips cells already holding a skill block.
				if (Global._blockHp20Count < instanse._data.hp20MaxCount && instanse._data.hp20MaxCount != 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Type != BlockType.blockClock && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && component.Item != BlockItem.eSmallTimeBomb && component.Item != BlockItem.eLargeTimeBomb && component.Type != BlockType.blockLaboratoryAnimal && component.Type != BlockType.blockSkill01 && (_blockBack[y, x]._backStartPositionBlockType & 0x200000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0 && remainTurnHp20 <= 0)
				{
					component.Type = BlockType.blockHP20;
					SetHp20BlockProb();
				}
				// The HP50 block uses the same pattern with bit 0x400000, and skips HP20 and skill
				// blocks.
				if (Global._blockHp50Count < instanse._data.hp50MaxCount && instanse._data.hp50MaxCount != 0 && component.Type != BlockType.blockKey && component.Type != BlockType.blockMagma && component.Type != BlockType.blockDoll && component.Type != BlockType.blockClock && component.Item != BlockItem.eMoveLeft && component.Item != BlockItem.eMoveRight && component.Item != BlockItem.eMoveLeft3 && component.Item != BlockItem.eMoveRight3 && component.Item != BlockItem.eTimeBomb && component.Item != BlockItem.eSmallTimeBomb && component.Item != BlockItem.eLargeTimeBomb && component.Type != BlockType.blockLaboratoryAnimal && component.Type != BlockType.blockHP20 && component.Type != BlockType.blockSkill01 && (_blockBack[y, x]._backStartPositionBlockType & 0x400000) != 0 && _blockBack[y, x]._backStartPositionBlockType != 0 && remainTurnHp50 <= 0)
				{
					component.Type = BlockType.blockHP50;
					SetHp50BlockProb();
				}
				// The block starts at the position for row y-1 and targets row y, so it slides
				// into its cell rather than appearing there.
				component._transform.localPosition = GetPosByIndex(x, y - 1);
				component._targetPos = GetPosByIndex(x, y);
				component._spriteBody.blockRatio = 0f;
				// Copying the velocity of the block found at offset (0, 1) lets the new block move
				// at that block's speed instead of starting from rest.
				Block blockCheckExtend = GetBlockCheckExtend(x, y, 0, 1);
				if (blockCheckExtend != null)
				{
					component._velocity = blockCheckExtend._velocity;
				}
				// Registering the block makes _objBlock non-null, which stops this cell from
				// spawning again until it is cleared.
				_blockBack[y, x]._objBlock = component;
			}
		}
	}

	/// <summary>
	/// Places a block with a given type and item straight at its cell, with no slide-in and no
	/// random rolls, already in WAIT state. It replaces whatever reference the cell held and
	/// returns the new block.
	/// </summary>
	public Block CreateBlock(int in_indexX, int in_indexY, BlockType type, BlockItem item)
	{
		GameObject gameObject = NGUITools.AddChild(_anchorBlock, _objBlock.gameObject);
		Block component = gameObject.GetComponent<Block>();
		component._indexX = in_indexX;
		component._indexY = in_indexY;
		component.Type = type;
		component.Item = item;
		component._transform.localPosition = GetPosByIndex(in_indexX, in_indexY);
		component._targetPos = GetPosByIndex(in_indexX, in_indexY);
		component._spriteBody.blockRatio = 0f;
		Block blockCheckExtend = GetBlockCheckExtend(in_indexX, in_indexY, 0, 1);
		component.State = BlockState.WAIT;
		_blockBack[in_indexY, in_indexX]._objBlock = component;
		return component;
	}

	/// <summary>
	/// Returns true while the ground is more than 1 unit from its target x, which is
	/// _initGroundPos.x + moveWay × _blockInterval. Example: moveWay 2 with an interval of 78 gives
	/// init+156.
	/// </summary>
	private bool MoveCheck()
	{
		if (Mathf.Abs(_groundMoveTransform.localPosition.x - (_initGroundPos.x + (float)Global.moveWay * Global._blockInterval)) > 1f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Eases the ground toward the same target used by MoveCheck. A lerp factor of deltaTime×2
	/// closes a share of the gap each frame, so it slows as it nears the target.
	/// </summary>
	private void MoveGround()
	{
		if (Global._lavaInc)
		{
			Vector3 initGroundPos = _initGroundPos;
			initGroundPos.x += (float)Global.moveWay * Global._blockInterval;
			_groundMoveTransform.localPosition = Vector3.Lerp(_groundMoveTransform.localPosition, initGroundPos, Global._deltaTime * 2f);
			// Texture offsets follow ground x at different rates for parallax. At x = 1000, the
			// mountain is offset 0.7 and the sky 0.2, so the sky scrolls more slowly.
			_groundMoveMountain.uvRect = new Rect(_groundMoveTransform.localPosition.x * 0.0007f, 0f, 1f, 1f);
			_groundMoveSky.uvRect = new Rect(_groundMoveTransform.localPosition.x * 0.0002f, 0f, 1f, 1f);
		}
		else
		{
			Vector3 initGroundPos = _initGroundPos;
			initGroundPos.x += (float)Global.moveWay * Global._blockInterval;
			_groundMoveTransform.localPosition = Vector3.Lerp(_groundMoveTransform.localPosition, initGroundPos, Global._deltaTime * 2f);
			_groundMoveMountain.uvRect = new Rect(_groundMoveTransform.localPosition.x * 0.0007f, 0f, 1f, 1f);
			_groundMoveSky.uvRect = new Rect(_groundMoveTransform.localPosition.x * 0.0002f, 0f, 1f, 1f);
		}
	}

	/// <summary>
	/// Shifts the whole block anchor up by a fixed 78 units. The three methods below shift it down,
	/// left and right by the same amount.
	/// </summary>
	private void MoveUP()
	{
		Vector3 localPosition = _anchorBlock.transform.localPosition;
		localPosition.y += 78f;
		_anchorBlock.transform.localPosition = localPosition;
	}

	private void MoveDown()
	{
		Vector3 localPosition = _anchorBlock.transform.localPosition;
		localPosition.y -= 78f;
		_anchorBlock.transform.localPosition = localPosition;
	}

	private void MoveLeft()
	{
		Vector3 localPosition = _anchorBlock.transform.localPosition;
		localPosition.x -= 78f;
		_anchorBlock.transform.localPosition = localPosition;
	}

	private void MoveRight()
	{
		Vector3 localPosition = _anchorBlock.transform.localPosition;
		localPosition.x += 78f;
		_anchorBlock.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Picks a random slot in a range ten times the grid size, so most steps land past the list and
	/// do nothing. Example: a 9×9 grid gives 0–809; with 60 blocks, about 60 in 810 steps pick a
	/// block.
	/// </summary>
	private void FixedUpdate()
	{
		if (ManagerGame.State == GameState.ePlay)
		{
			int index = UnityEngine.Random.Range(0, Global.blockMaxHCount * Global.blockMaxWCount * 10);
			if (index >= Block._listBlock.Count)
			{
				return;
			}
			Block block = Block._listBlock[index];
			// Only idle, itemless blocks of types up to blockWildpig in enum order blink. Their
			// column must be at least one in from both side limits, and their row must lie inside
			// the min/max range. _closeEyeTimer must be negative, so a block already blinking is
			// not picked again.
			if (block != null && block._indexX >= Global.minWCount + 1 && block._indexX < Global.maxWCount - 1 && block._indexY >= Global.minHCount && block._indexY < Global.maxHCount && block.State == BlockState.WAIT && block.Item == BlockItem.eNONE && block._closeEyeTimer < 0f && block.Type <= BlockType.blockWildpig)
			{
				block._closeEyeTimer = UnityEngine.Random.Range(0.2f, 0.6f);
				// The closed-eye sprite name is the type name with a "C" suffix, and the timer is
				// set to 0.2–0.6 seconds.
				block._spriteBody.spriteName = block.Type + "C";
				// Event stages swap in event-specific closed-eye sprites for the wildpig or
				// kangaroo block in place of the default name.
				if (MonoSingleton<ManagerData>.Instance.IsSnoopyEvent() && block.Type == BlockType.blockWildpig && ManagerGame.instanse._eventType == EventStageType.eSnoopy && ManagerWorld.IsEventStage())
				{
					block._spriteBody.spriteName = "blockWildpigC_snoopy";
				}
				else if (MonoSingleton<ManagerData>.Instance.IsBingoEvent() && ManagerWorld.IsBingoStage() && ManagerWorld._selectBingoStage > 0 && ManagerGame.instanse._eventType == EventStageType.eSnoopy && block.Type == BlockType.blockWildpig)
				{
					block._spriteBody.spriteName = "blockWildpigC_snoopy";
				}
				else if (MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() && block.Type == BlockType.blockKangaroo && ManagerGame.instanse._eventType == EventStageType.eFunasyyi && ManagerWorld.IsEventStage())
				{
					block._spriteBody.spriteName = "blockKangarooC_funasyy";
				}
			}
		}
	}

	/// <summary>
	/// Closes the eyes of every normal block that has no item. Each gets its own random timer of
	/// 0.2 to 5 seconds, so they do not all reopen together.
	/// </summary>
	public void CloseEye()
	{
		for (int i = 0; i < Block._listBlock.Count; i++)
		{
			if (CheckNormalBlock(Block._listBlock[i].Type) && Block._listBlock[i].Item == BlockItem.eNONE)
			{
				Block block = Block._listBlock[i];
				block._closeEyeTimer = UnityEngine.Random.Range(0.2f, 5f);
				block._spriteBody.spriteName = block.Type + "C";
			}
		}
	}

	/// <summary>
	/// Resets the sprite to the plain type name for the same set of blocks CloseEye touches. Timers
	/// are left as they are.
	/// </summary>
	public void OpenEye()
	{
		for (int i = 0; i < Block._listBlock.Count; i++)
		{
			if (CheckNormalBlock(Block._listBlock[i].Type) && Block._listBlock[i].Item == BlockItem.eNONE)
			{
				Block._listBlock[i]._spriteBody.spriteName = Block._listBlock[i].Type.ToString();
			}
		}
	}
}

/*
 * Spreads water on the board and sets or clears ice on timed bombs. WaterLog gathers the water
 * cells in _listWater that have an occupied neighbor. It then makes up to 100 random picks among
 * them, tests the four orthogonal neighbors of each pick in a fixed order, and turns the first
 * eligible one into water through MakeWater, so each call converts at most one cell. The first 50
 * picks accept only plain blocks; later picks use a wider rule that excludes a list of special
 * types and items. makeFreezeDynamite walks the whole grid while the door is not cleared and sets
 * iceCount on every timed bomb.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class ManagerBlock : MonoBehaviour {

	/// <summary>
	/// Converts at most one block next to existing water into water per call and plays the water
	/// sound when it does. If no candidate passes within 100 picks, the board is left unchanged.
	/// </summary>
	public void WaterLog()
	{
		// Holds positions in _listWater, not grid coordinates. Only water cells with at least one
		// neighbor holding a block are kept, so random picks skip water whose four neighbors are
		// all empty.
		List<int> indexLog = new List<int>();
		for (int n = 0; n < _listWater.Count; n++)
		{
			// && binds tighter than ||, so each neighbor is tested as exists-and-holds-a-block,
			// and one such neighbor among +x, -x, +y and -y is enough to keep the cell.
			if (GetBlockBack(
				_listWater[n]._indexX,
				_listWater[n]._indexY,
				1,
				0) != null &&
				GetBlockBack(
					_listWater[n]._indexX,
					_listWater[n]._indexY,
					1,
					0)._objBlock != null ||
					(GetBlockBack(
						_listWater[n]._indexX,
						_listWater[n]._indexY,
						-1,
						0) != null &&
						GetBlockBack(
							_listWater[n]._indexX,
						   _listWater[n]._indexY,
						   -1,
						   0)._objBlock != null) ||
						(GetBlockBack(
							_listWater[n]._indexX,
					   _listWater[n]._indexY,
					   0,
					   1) != null &&
					   GetBlockBack(
						   _listWater[n]._indexX,
						  _listWater[n]._indexY,
						  0,
						  1)._objBlock != null) ||
						  (GetBlockBack(
							  _listWater[n]._indexX,
						 _listWater[n]._indexY,
						 0,
						 -1) != null &&
						 GetBlockBack(
							 _listWater[n]._indexX,
							_listWater[n]._indexY,
							0,
							-1)._objBlock != null))
			{
				indexLog.Add(n);
			}
		}

		// Up to 100 random picks. Since indexLog is never shortened, the same water cell can be
		// drawn again. Picks 0 to 49 use the strict rule and picks 50 to 99 use the relaxed one.
		for (int n = 0; n < 100; n++)
		{
			// indexLog does not change after the first loop, so this only ends the loop at once,
			// when no water touches a block.
			if (indexLog.Count == 0)
			{
				break;
			}

			// Random.Range with int arguments excludes the upper bound, giving an index from 0 to
			// indexLog.Count - 1.
			int indexWater =
				indexLog[UnityEngine.Random.Range(
					0,
					indexLog.Count)];
			// GetBlockBack takes these coordinates plus an offset, and MakeWater is later given
			// the same cell as absolute coordinates, e.g. offset (1, 0) pairs with (_x + 1, _y).
			int _x = _listWater[indexWater]._indexX;
			int _y = _listWater[indexWater]._indexY;

			// Directions are tried in the order +x, -x, +y, -y, and the first that qualifies wins,
			// so only the water cell is random, not the direction. Laboratory animal blocks are
			// refused in every direction and under both rules.
			if (GetBlockBack(
				_x,
				_y,
				1,
				0) != null &&
				GetBlockBack(
				_x,
				_y,
				1,
				0)._objBlock != null &&
				GetBlockBack(
					_x,
					_y,
					1,
					0)._objBlock.Type !=
					   BlockType.blockLaboratoryAnimal)
			{
				BlockBackData temp =
					GetBlockBack(
						_x,
						_y,
						1,
						0);

				// 블록을 없앨 경우 폭탄이 아닌 일반 블록
				if (n < 50 &&
					temp != null &&
					temp._objBlock != null)
				{
					// Strict rule: the target must pass IsEnableEatBlock at its own grid position
					// and CheckNormalBlock, carry no item, have _backStart false and be in
					// BlockState.none. If this fails, control moves on to the next direction, not
					// to the relaxed branch below.
					if (IsEnableEatBlock(
							_x + 1,
							_y) == true &&
						CheckNormalBlock(
							temp._objBlock.Type) == true &&
						temp._objBlock.Item == BlockItem.none &&
						temp._backStart == false &&
						temp._objBlock.State == BlockState.none)
					{
						MakeWater(
							_x + 1,
							_y,
							true);

						Global.AudioPlay(
							Global._instanse._audioWaterLog,
							AudioPriority.eOther);

						// Leaves the 100-pick loop, so one call spreads water to a single cell.
						break;
					}
				}
				else if (temp != null &&
						 temp._objBlock != null &&
						 temp._netPlants == null &&
						 temp._move == true &&
						 temp._objBlock.Type != BlockType.blockKey &&
						 temp._objBlock.Item != BlockItem.eTimeBomb &&
						 temp._objBlock.Type != BlockType.blockDoll &&
						 temp._objBlock.Item != BlockItem.eCactus &&
						 temp._objBlock.Type != BlockType.blockDuck &&
						 temp._objBlock.Type != BlockType.blockCandy &&
						 temp._objBlock.Item != BlockItem.eSmallTimeBomb &&
						 temp._objBlock.Item != BlockItem.eLargeTimeBomb &&
						 temp._objBlock.Type != BlockType.plantPot &&
						 temp._objBlock.Type != BlockType.waterPlantPot &&
						 temp._objBlock.Type != BlockType.applePlantPot &&
						 temp._objBlock.State == BlockState.none &&
						 temp._slime == null &&
						 temp._objBlock.Type != BlockType.blockHoney &&
						 temp._objBlock.Type != BlockType.keyPlantPot &&
						 temp._objBlock.Type != BlockType.blockTreasure &&
						 temp._objBlock.Item != BlockItem.eBlockCrackMaker &&
						 temp._objBlock.Item != BlockItem.eAppleBomb &&
						 temp._objBlock.Item != BlockItem.eSeed &&
						 temp._objBlock.Item != BlockItem.eLockBlock &&
						 temp._objBlock.Item != BlockItem.eLockChangeBlock &&
						 temp._objBlock.Item != BlockItem.eLockBomb &&
						 temp._objBlock.Item != BlockItem.eLockLineH &&
						 temp._objBlock.Item != BlockItem.eLockLineW &&
						  temp._objBlock.Type != BlockType.blockBee&&
						 temp._objBlock.Type != BlockType.blockEvent)
				{
					// Relaxed rule, reached only from pick 50 on. IsEnableEatBlock,
					// CheckNormalBlock and _backStart are not checked here. Instead the cell needs
					// no _netPlants or _slime, _move true and State none, and its type and item
					// must be off the exclusion list. For example, a +x neighbor with an item
					// outside that list fails the strict rule at pick 12 but can be flooded at
					// pick 50.
					MakeWater(
						_x + 1,
						_y,
						true);

					Global.AudioPlay(
						Global._instanse._audioWaterLog,
						AudioPriority.eOther);

					break;
				}
			}

			// Same two-rule test for the -x neighbor, reached only when the +x test did not break
			// out of the loop.
			if (GetBlockBack(
				_x,
				_y,
				-1,
				0) != null &&
				GetBlockBack(
				_x,
				_y,
				-1,
				0)._objBlock != null &&
				GetBlockBack(
					_x,
					_y,
					-1,
					0)._objBlock.Type != BlockType.blockLaboratoryAnimal)
			{
				// The neighbor is fetched into temp so both rules read one reference instead of
				// calling GetBlockBack again for every field.
				BlockBackData temp =
					GetBlockBack(
						_x,
						_y,
						-1,
						0);

				// 블록을 없앨 경우 폭탄이 아닌 일반 블록
				if (n < 50 &&
					temp != null &&
					temp._objBlock != null)
				{
					if (IsEnableEatBlock(
							_x - 1,
							_y) == true &&
						CheckNormalBlock(
							temp._objBlock.Type) == true &&
						temp._objBlock.Item == BlockItem.none &&
						temp._backStart == false &&
						temp._objBlock.State == BlockState.none)
					{
						MakeWater(
							_x - 1,
							_y,
							true);

						Global.AudioPlay(
							Global._instanse._audioWaterLog,
							AudioPriority.eOther);

						break;
					}
				}
				else if (temp != null &&
						 temp._objBlock != null &&
						 temp._netPlants == null &&
						 temp._move == true &&
						 temp._objBlock.Type != BlockType.blockKey &&
						 temp._objBlock.Item != BlockItem.eTimeBomb &&
						 temp._objBlock.Type != BlockType.blockDoll &&
						 temp._objBlock.Item != BlockItem.eCactus &&
						 temp._objBlock.Type != BlockType.blockDuck &&
						 temp._objBlock.Type != BlockType.blockCandy &&
						 temp._objBlock.Item != BlockItem.eSmallTimeBomb &&
						 temp._objBlock.Item != BlockItem.eLargeTimeBomb &&
						 temp._objBlock.Type != BlockType.plantPot &&
						 temp._objBlock.Type != BlockType.waterPlantPot &&
						 temp._objBlock.Type != BlockType.applePlantPot &&
						 temp._objBlock.State == BlockState.none &&
						 temp._slime == null &&
						 temp._objBlock.Type != BlockType.blockHoney &&
						 temp._objBlock.Type != BlockType.keyPlantPot &&
						 temp._objBlock.Type != BlockType.blockTreasure &&
						 temp._objBlock.Item != BlockItem.eBlockCrackMaker &&
						 temp._objBlock.Item != BlockItem.eAppleBomb &&
						 temp._objBlock.Item != BlockItem.eLockBlock &&
						 temp._objBlock.Item != BlockItem.eLockChangeBlock &&
						 temp._objBlock.Item != BlockItem.eLockBomb &&
						 temp._objBlock.Item != BlockItem.eLockLineH &&
						 temp._objBlock.Item != BlockItem.eLockLineW &&
						 temp._objBlock.Item != BlockItem.eSeed &&
						  temp._objBlock.Type != BlockType.blockBee&&
						 temp._objBlock.Type != BlockType.blockEvent)
				{
					MakeWater(
						_x - 1,
						_y,
						true);

					Global.AudioPlay(
						Global._instanse._audioWaterLog,
						AudioPriority.eOther);

					break;
				}
			}

			// +y neighbor under the same rules. The exclusion lists in all four directions hold
			// the same entries in a different order, so a change to one list must be copied to the
			// other three.
			if (GetBlockBack(
				_x,
				_y,
				0,
				1) != null &&
				GetBlockBack(
				_x,
				_y,
				0,
				1)._objBlock != null &&
				GetBlockBack(
					_x,
					_y,
					0,
					1)._objBlock.Type != BlockType.blockLaboratoryAnimal)
			{
				BlockBackData temp =
					GetBlockBack(
						_x,
						_y,
						0,
						1);

				// 블록을 없앨 경우 폭탄이 아닌 일반 블록
				if (n < 50 &&
					temp != null &&
					temp._objBlock != null)
				{
					if (IsEnableEatBlock(
							_x,
							_y + 1) == true &&
						CheckNormalBlock(
							temp._objBlock.Type) == true &&
						temp._objBlock.Item == BlockItem.none &&
						temp._backStart == false &&
						temp._objBlock.State == BlockState.none)
					{
						MakeWater(
							_x,
							_y + 1,
							true);

						Global.AudioPlay(
							Global._instanse._audioWaterLog,
							AudioPriority.eOther);

						break;
					}
				}
				else if (temp != null &&
						 temp._objBlock != null &&
						 temp._netPlants == null &&
						 temp._move == true &&
						 temp._objBlock.Type != BlockType.blockKey &&
						 temp._objBlock.Item != BlockItem.eTimeBomb &&
						 temp._objBlock.Type != BlockType.blockDoll &&
						 temp._objBlock.Item != BlockItem.eCactus &&
						 temp._objBlock.Type != BlockType.blockDuck &&
						 temp._objBlock.Type != BlockType.blockCandy &&
						 temp._objBlock.Item != BlockItem.eSmallTimeBomb &&
						 temp._objBlock.Item != BlockItem.eLargeTimeBomb &&
						 temp._objBlock.Type != BlockType.plantPot &&
						 temp._objBlock.Type != BlockType.waterPlantPot &&
						 temp._objBlock.Type != BlockType.applePlantPot &&
						 temp._objBlock.State == BlockState.none &&
						 temp._slime == null &&
						 temp._objBlock.Type != BlockType.blockHoney &&
						 temp._objBlock.Type != BlockType.keyPlantPot &&
						 temp._objBlock.Type != BlockType.blockTreasure &&
						 temp._objBlock.Item != BlockItem.eBlockCrackMaker &&
						 temp._objBlock.Item != BlockItem.eAppleBomb &&
						 temp._objBlock.Item != BlockItem.eSeed &&
						 temp._objBlock.Item != BlockItem.eLockBlock &&
						 temp._objBlock.Item != BlockItem.eLockChangeBlock &&
						 temp._objBlock.Item != BlockItem.eLockBomb &&
						 temp._objBlock.Item != BlockItem.eLockLineH &&
						 temp._objBlock.Item != BlockItem.eLockLineW &&
						 temp._objBlock.Type != BlockType.blockBee&&
						 temp._objBlock.Type != BlockType.blockEvent)
				{
					MakeWater(
						_x,
						_y + 1,
						true);

					Global.AudioPlay(
						Global._instanse._audioWaterLog,
						AudioPriority.eOther);

					break;
				}
			}

			// -y neighbor, checked last. If it also fails, the loop draws another water cell.
			if (GetBlockBack(
				_x,
				_y,
				0,
				-1) != null &&
				GetBlockBack(
				_x,
				_y,
				0,
				-1)._objBlock != null &&
				GetBlockBack(
					_x,
					_y,
					0,
					-1)._objBlock.Type != BlockType.blockLaboratoryAnimal)
			{
				BlockBackData temp =
					GetBlockBack(
						_x,
						_y,
						0,
						-1);

				// 블록을 없앨 경우 폭탄이 아닌 일반 블록
				if (n < 50 &&
					temp != null &&
					temp._objBlock != null)
				{
					if (IsEnableEatBlock(
							_x,
							_y - 1) == true &&
						CheckNormalBlock(
							temp._objBlock.Type) == true &&
						temp._objBlock.Item == BlockItem.none &&
						temp._backStart == false &&
						temp._objBlock.State == BlockState.none)
					{
						MakeWater(
							_x,
							_y - 1,
							true);

						Global.AudioPlay(
							Global._instanse._audioWaterLog,
							AudioPriority.eOther);

						break;
					}
				}
				else if (temp != null &&
						 temp._objBlock != null &&
						 temp._netPlants == null &&
						 temp._move == true &&
						 temp._objBlock.Type != BlockType.blockKey &&
						 temp._objBlock.Item != BlockItem.eTimeBomb &&
						 temp._objBlock.Type != BlockType.blockDoll &&
						 temp._objBlock.Item != BlockItem.eCactus &&
						 temp._objBlock.Type != BlockType.blockDuck &&
						 temp._objBlock.Type != BlockType.blockCandy &&
						 temp._objBlock.Item != BlockItem.eSmallTimeBomb &&
						 temp._objBlock.Item != BlockItem.eLargeTimeBomb &&
						 temp._objBlock.Type != BlockType.plantPot &&
						 temp._objBlock.Type != BlockType.waterPlantPot &&
						 temp._objBlock.Type != BlockType.applePlantPot &&
						 temp._objBlock.State == BlockState.none &&
						 temp._slime == null &&
						 temp._objBlock.Type != BlockType.blockHoney &&
						 temp._objBlock.Type != BlockType.blockTreasure&&
						 temp._objBlock.Type != BlockType.keyPlantPot &&
						 temp._objBlock.Item != BlockItem.eBlockCrackMaker &&
						 temp._objBlock.Item != BlockItem.eAppleBomb &&
						 temp._objBlock.Item != BlockItem.eSeed &&
						 temp._objBlock.Item != BlockItem.eLockBlock &&
						 temp._objBlock.Item != BlockItem.eLockChangeBlock &&
						 temp._objBlock.Item != BlockItem.eLockBomb &&
						 temp._objBlock.Item != BlockItem.eLockLineH &&
						 temp._objBlock.Item != BlockItem.eLockLineW &&
						 temp._objBlock.Type != BlockType.blockBee&&
						 temp._objBlock.Type != BlockType.blockEvent)
				{
					MakeWater(
						_x,
						_y - 1,
						true);

					Global.AudioPlay(
						Global._instanse._audioWaterLog,
						AudioPriority.eOther);

					break;
				}
			}
		}
	}

	/// <summary>
	/// Sets ice on every timed bomb (eTimeBomb, eSmallTimeBomb or eLargeTimeBomb) when _make is
	/// true and lowers it otherwise. Does nothing when Door.instanse is null or IsCrear returns
	/// true.
	/// </summary>
	public void makeFreezeDynamite(bool _make)
	{
		if (Door.instanse != null &&
			Door.instanse.IsCrear() == false)
		{
			// Visits every cell, with w as x and h as y, by passing a zero offset to GetBlockBack.
			for (int h = 0; h < Global.blockMaxHCount; h++)
			{
				for (int w = 0; w < Global.blockMaxWCount; w++)
				{
					if (GetBlockBack(
						w,
						h,
						0,
						0)._objBlock != null)
					{
						if (GetBlockBack(
							w,
							h,
							0,
							0)._objBlock.Item == BlockItem.eTimeBomb ||
							GetBlockBack(
								w,
								h,
								0,
								0)._objBlock.Item == BlockItem.eSmallTimeBomb ||
							GetBlockBack(
								w,
								h,
								0,
								0)._objBlock.Item == BlockItem.eLargeTimeBomb)
						{
							if (_make == true)
							{
								// Freezing always sets the count to 4, whatever it was before.
								GetBlockBack(
									w,
									h,
									0,
									0)._objBlock.iceCount = 4;
							}
							else
							{
								// The _effectCountICe prefab is spawned at the block's position
								// only when iceCount is above 1. For example, a bomb at 3 spawns
								// the effect and drops to 1, while a bomb already at 1 gets no
								// effect and stays at 1.
								if (GetBlockBack(
									w,
									h,
									0,
									0)._objBlock.iceCount > 1)
								{
									Instantiate(
										instanse._effectCountICe,
										GetBlockBack(
											w,
											h,
											0,
											0)._objBlock._transform.position,
										Quaternion.identity);
								}

								// Unfreezing leaves the count at 1, not 0.
								GetBlockBack(
									w,
									h,
									0,
									0)._objBlock.iceCount = 1;
							}
						}
					}
				}
			}
		}
	}
}

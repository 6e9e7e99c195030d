/*
 * Applies the knock-on effects of a pop at cell (x, y) to its four orthogonal neighbours and
 * returns the score those effects earn. BlockPangSideEffect looks up each neighbour again through
 * GetBlockBackCheckExtend for every obstacle kind. For each match it either sets the neighbour's
 * object block to BlockState.PANG or calls OnPang or Animation on one of the cell's layers, such
 * as rock, stone, bombs, water or plants. The caller's unique index is written onto most
 * neighbours it hits, so a later call carrying the same index skips them. The takeEffectbomb flag
 * turns off the pots and most layer reactions. Fruit, HP, skill, cherry, candy, duck and clock
 * blocks, water, and applePlant at count 4 still react.
 */
using UnityEngine;
using System;

public partial class ManagerBlock : MonoBehaviour {
	/// <summary>
	/// The pop at (x, y) is not touched here; only the cells at offsets (1,0), (-1,0), (0,1) and
	/// (0,-1) are examined. Offset (dx, dy) is the cell (x+dx, y+dy), as the water section's
	/// ChangeSideWaterType calls show. _uniqueIndex identifies one pop event and stops repeated
	/// reactions to it. takeEffectbomb narrows which neighbours react. The return value counts only
	/// rocks, dolls and the OnPang results of water, honey plants, plants, applePlants, key plants
	/// and clock plants.
	/// </summary>
	public int BlockPangSideEffect(int x, int y, int _uniqueIndex, bool takeEffectbomb = false) {
		// Starts at zero, so a call that matches nothing returns 0. Values are only ever added to
		// it below, never subtracted.
		int iScore = 0;
		// The centre lookup uses GetBlockBack, not GetBlockBackCheckExtend, and serves only as a
		// gate; the result is overwritten by the first neighbour lookup.
		BlockBackData _back = GetBlockBack (x, y, 0, 0);
		// If the centre has no back data, the whole method is skipped and 0 is returned, so no
		// neighbour reacts.
		if (_back != null) {
			// Apple blocks: each of the four neighbours holding a blockApple goes to PANG and is
			// stamped with the index, unless it already carries this index. takeEffectbomb has no
			// effect here. With index 7, a blockApple at (x+1, y) already stamped 7 is left alone,
			// while one stamped 6 is popped and restamped 7.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockApple && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockApple && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockApple && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockApple && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			// Ice apples follow the same rule as apples: the index guard applies, takeEffectbomb
			// is ignored, and the stamp comes after the state change.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockIceApple && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockIceApple && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockIceApple && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockIceApple && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			// applePlantPot blocks only react when takeEffectbomb is false, in addition to the
			// index guard. Under the flag they are neither popped nor stamped, so a later call
			// with the same index can still pop them.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.applePlantPot && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.applePlantPot && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.applePlantPot && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.applePlantPot && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			// plantPot blocks use the same pattern as applePlantPot: they are skipped entirely
			// when takeEffectbomb is true.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.plantPot && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.plantPot && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.plantPot && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.plantPot && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			// For blockHP20 the index is stamped before State is assigned, the reverse of the
			// apple sections. So anything the State setter reads from _pangUniqueIndex already
			// sees the new index. takeEffectbomb does not gate this type.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockHP20 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockHP20 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockHP20 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockHP20 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			// blockHP50 is handled exactly like blockHP20: index first, then PANG, and it reacts
			// whether or not takeEffectbomb is set.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockHP50 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockHP50 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockHP50 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockHP50 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			// blockSkill01 also stamps before setting PANG and ignores takeEffectbomb.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockSkill01 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockSkill01 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockSkill01 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockSkill01 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			// keyPlantPot blocks react only without takeEffectbomb. They set PANG first and stamp
			// afterwards, matching the other pot types.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.keyPlantPot && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.keyPlantPot && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.keyPlantPot && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.keyPlantPot && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			// blockCherry5 is compared against the index but never stamped by this method. Its
			// _pangUniqueIndex stays whatever it was before, and takeEffectbomb does not gate it.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockCherry5 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockCherry5 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockCherry5 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockCherry5 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			// blockCherry10 follows the blockCherry5 rule: guarded by the index, not stamped here,
			// and reacts under takeEffectbomb.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockCherry10 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockCherry10 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockCherry10 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockCherry10 && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			// A laboratory-animal block reacts only when takeEffectbomb is false and its _count is
			// exactly 1. At count 2 or higher, or at 0, nothing happens to it and it is not
			// stamped.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && !takeEffectbomb && _back._objBlock != null && _back._objBlock.Type == BlockType.blockLaboratoryAnimal && _back._objBlock._pangUniqueIndex != _uniqueIndex && _back._objBlock._count == 1) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && !takeEffectbomb && _back._objBlock != null && _back._objBlock.Type == BlockType.blockLaboratoryAnimal && _back._objBlock._pangUniqueIndex != _uniqueIndex && _back._objBlock._count == 1) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb && _back._objBlock != null && _back._objBlock.Type == BlockType.blockLaboratoryAnimal && _back._objBlock._pangUniqueIndex != _uniqueIndex && _back._objBlock._count == 1) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb && _back._objBlock != null && _back._objBlock.Type == BlockType.blockLaboratoryAnimal && _back._objBlock._pangUniqueIndex != _uniqueIndex && _back._objBlock._count == 1) {
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
				_back._objBlock.State = BlockState.PANG;
			}
			// Bees react only without takeEffectbomb, with PANG set first and the stamp after.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockBee && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockBee && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockBee && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockBee && _back._objBlock._pangUniqueIndex != _uniqueIndex && !takeEffectbomb) {
				_back._objBlock.State = BlockState.PANG;
				_back._objBlock._pangUniqueIndex = _uniqueIndex;
			}
			// Rock layer, skipped entirely under takeEffectbomb. At _count 1 with a different
			// index the rock is popped, stamped, and adds instanse._scoreStone. At _count 2 it
			// only plays Animation, with no index check, so every call animates it. Other counts
			// do nothing.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && !takeEffectbomb) {
				if (_back._rock != null && _back._rock._count == 1 && _back._rock._uniqueIndex != _uniqueIndex) {
					_back._rock.OnPang ();
					iScore += instanse._scoreStone;
					_back._rock._uniqueIndex = _uniqueIndex;
				} else if (_back._rock != null && _back._rock._count == 2) {
					// Reached for a count-2 rock whatever its index, and also never for a count-1
					// rock that already carries this index, since that case fails both tests.
					_back._rock.Animation ();
				}
			}
			// The remaining three rock directions stamp the index before OnPang, while the (1,0)
			// direction stamps after. Any code in OnPang that reads _uniqueIndex sees different
			// values depending on direction.
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && !takeEffectbomb) {
				if (_back._rock != null && _back._rock._count == 1 && _back._rock._uniqueIndex != _uniqueIndex) {
					_back._rock._uniqueIndex = _uniqueIndex;
					_back._rock.OnPang ();
					// Each popped rock adds the same score, so two count-1 rocks next to the pop
					// add 2 × instanse._scoreStone to the result.
					iScore += instanse._scoreStone;
				} else if (_back._rock != null && _back._rock._count == 2) {
					_back._rock.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb) {
				if (_back._rock != null && _back._rock._count == 1 && _back._rock._uniqueIndex != _uniqueIndex) {
					_back._rock._uniqueIndex = _uniqueIndex;
					_back._rock.OnPang ();
					iScore += instanse._scoreStone;
				} else if (_back._rock != null && _back._rock._count == 2) {
					_back._rock.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb) {
				if (_back._rock != null && _back._rock._count == 1 && _back._rock._uniqueIndex != _uniqueIndex) {
					_back._rock._uniqueIndex = _uniqueIndex;
					_back._rock.OnPang ();
					iScore += instanse._scoreStone;
				} else if (_back._rock != null && _back._rock._count == 2) {
					_back._rock.Animation ();
				}
			}
			// Stone layer uses the same count rules as rock: count 1 with a new index pops and
			// stamps, count 2 animates. Unlike rock, a stone adds nothing to the score.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && !takeEffectbomb) {
				if (_back._stone != null && _back._stone._count == 1 && _back._stone._uniqueIndex != _uniqueIndex) {
					_back._stone._uniqueIndex = _uniqueIndex;
					_back._stone.OnPang ();
				} else if (_back._stone != null && _back._stone._count == 2) {
					_back._stone.Animation ();
				}
			}

			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && !takeEffectbomb) {
				if (_back._stone != null && _back._stone._count == 1 && _back._stone._uniqueIndex != _uniqueIndex) {
					_back._stone._uniqueIndex = _uniqueIndex;
					_back._stone.OnPang ();
				} else if (_back._stone != null && _back._stone._count == 2) {
					_back._stone.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb) {
				if (_back._stone != null && _back._stone._count == 1 && _back._stone._uniqueIndex != _uniqueIndex) {
					_back._stone._uniqueIndex = _uniqueIndex;
					_back._stone.OnPang ();
				} else if (_back._stone != null && _back._stone._count == 2) {
					_back._stone.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb) {
				if (_back._stone != null && _back._stone._count == 1 && _back._stone._uniqueIndex != _uniqueIndex) {
					_back._stone._uniqueIndex = _uniqueIndex;
					_back._stone.OnPang ();
				} else if (_back._stone != null && _back._stone._count == 2) {
					_back._stone.Animation ();
				}
			}
			// Honey plants react only without takeEffectbomb and are stamped before OnPang is
			// called. At _count 4 OnPang runs but its result is discarded. At any other count the
			// returned value is added to the score.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && !takeEffectbomb && _back._honeyPlant != null && _back._honeyPlant._uniqueIndex != _uniqueIndex) {
				_back._honeyPlant._uniqueIndex = _uniqueIndex;
				if (_back._honeyPlant._count == 4) {
					_back._honeyPlant.OnPang();
				} else {
					// The outer condition already requires takeEffectbomb to be false, so on this
					// branch the OnPang result is always added.
					if (!takeEffectbomb) iScore += _back._honeyPlant.OnPang();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && !takeEffectbomb && _back._honeyPlant != null && _back._honeyPlant._uniqueIndex != _uniqueIndex) {
				_back._honeyPlant._uniqueIndex = _uniqueIndex;
				if (_back._honeyPlant._count == 4) {
					_back._honeyPlant.OnPang();
				} else {
					if (!takeEffectbomb) iScore += _back._honeyPlant.OnPang();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb && _back._honeyPlant != null && _back._honeyPlant._uniqueIndex != _uniqueIndex) {
				_back._honeyPlant._uniqueIndex = _uniqueIndex;
				if (_back._honeyPlant._count == 4) {
					_back._honeyPlant.OnPang();
				} else {
					if (!takeEffectbomb) iScore += _back._honeyPlant.OnPang();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb && _back._honeyPlant != null && _back._honeyPlant._uniqueIndex != _uniqueIndex) {
				_back._honeyPlant._uniqueIndex = _uniqueIndex;
				if (_back._honeyPlant._count == 4) {
					_back._honeyPlant.OnPang();
				} else {
					if (!takeEffectbomb) iScore += _back._honeyPlant.OnPang();
				}
			}
			//线消炸弹
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			// Vertical line bomb on a neighbour. At _count 1 with a new index it records the type
			// of the centre cell's object block, if any, is stamped, and then OnPang fires. With a
			// bomb present but any other count, or with this index already set, only Animation
			// runs.
			if (_back != null && !takeEffectbomb) {
				if (_back._rockLineBombV != null && _back._rockLineBombV._count == 1 && _back._rockLineBombV._uniqueIndex != _uniqueIndex) { 
					// The centre cell's block type is copied into the bomb before OnPang, so
					// whatever OnPang does with _blockType sees the type of the block that was
					// popped at (x, y). If the centre has no object block, _blockType keeps its
					// previous value.
					if (GetBlockBackCheckExtend (x, y, 0, 0)._objBlock != null)
						_back._rockLineBombV._blockType = GetBlockBackCheckExtend (x, y, 0, 0)._objBlock.Type;
					_back._rockLineBombV._uniqueIndex = _uniqueIndex;
					_back._rockLineBombV.OnPang ();
				} else if (_back._rockLineBombV != null) {
					// This branch also catches a count-1 bomb that already carries this index, so
					// a repeated call in the same event animates it instead of triggering it
					// again.
					_back._rockLineBombV.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockLineBombV != null && _back._rockLineBombV._count == 1 && _back._rockLineBombV._uniqueIndex != _uniqueIndex) {
					if (GetBlockBackCheckExtend (x, y, 0, 0)._objBlock != null)
						_back._rockLineBombV._blockType = GetBlockBackCheckExtend (x, y, 0, 0)._objBlock.Type;
					_back._rockLineBombV._uniqueIndex = _uniqueIndex;
					_back._rockLineBombV.OnPang ();
				} else if (_back._rockLineBombV != null) {
					_back._rockLineBombV.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockLineBombV != null && _back._rockLineBombV._count == 1 && _back._rockLineBombV._uniqueIndex != _uniqueIndex) {
					if (GetBlockBackCheckExtend (x, y, 0, 0)._objBlock != null)
						_back._rockLineBombV._blockType = GetBlockBackCheckExtend (x, y, 0, 0)._objBlock.Type;
					_back._rockLineBombV._uniqueIndex = _uniqueIndex;
					_back._rockLineBombV.OnPang ();
				} else if (_back._rockLineBombV != null) {
					_back._rockLineBombV.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockLineBombV != null && _back._rockLineBombV._count == 1 && _back._rockLineBombV._uniqueIndex != _uniqueIndex) {
					if (GetBlockBackCheckExtend (x, y, 0, 0)._objBlock != null)
						_back._rockLineBombV._blockType = GetBlockBackCheckExtend (x, y, 0, 0)._objBlock.Type;
					_back._rockLineBombV._uniqueIndex = _uniqueIndex;
					_back._rockLineBombV.OnPang ();
				} else if (_back._rockLineBombV != null) {
					_back._rockLineBombV.Animation ();
				}
			}
			// Horizontal line bomb: same rules as the vertical one, including copying the centre
			// block's type before OnPang and falling back to Animation otherwise.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockLineBombH != null && _back._rockLineBombH._count == 1 && _back._rockLineBombH._uniqueIndex != _uniqueIndex) {
					if (GetBlockBackCheckExtend (x, y, 0, 0)._objBlock != null)
						_back._rockLineBombH._blockType = GetBlockBackCheckExtend (x, y, 0, 0)._objBlock.Type;
					_back._rockLineBombH._uniqueIndex = _uniqueIndex;
					_back._rockLineBombH.OnPang ();
				} else if (_back._rockLineBombH != null) {
					_back._rockLineBombH.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockLineBombH != null && _back._rockLineBombH._count == 1 && _back._rockLineBombH._uniqueIndex != _uniqueIndex) {
					if (GetBlockBackCheckExtend (x, y, 0, 0)._objBlock != null)
						_back._rockLineBombH._blockType = GetBlockBackCheckExtend (x, y, 0, 0)._objBlock.Type;
					_back._rockLineBombH._uniqueIndex = _uniqueIndex;
					_back._rockLineBombH.OnPang ();
				} else if (_back._rockLineBombH != null) {
					_back._rockLineBombH.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockLineBombH != null && _back._rockLineBombH._count == 1 && _back._rockLineBombH._uniqueIndex != _uniqueIndex) {
					if (GetBlockBackCheckExtend (x, y, 0, 0)._objBlock != null)
						_back._rockLineBombH._blockType = GetBlockBackCheckExtend (x, y, 0, 0)._objBlock.Type;
					_back._rockLineBombH._uniqueIndex = _uniqueIndex;
					_back._rockLineBombH.OnPang ();
				} else if (_back._rockLineBombH != null) {
					_back._rockLineBombH.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockLineBombH != null && _back._rockLineBombH._count == 1 && _back._rockLineBombH._uniqueIndex != _uniqueIndex) {
					if (GetBlockBackCheckExtend (x, y, 0, 0)._objBlock != null)
						_back._rockLineBombH._blockType = GetBlockBackCheckExtend (x, y, 0, 0)._objBlock.Type;
					_back._rockLineBombH._uniqueIndex = _uniqueIndex;
					_back._rockLineBombH.OnPang ();
				} else if (_back._rockLineBombH != null) {
					_back._rockLineBombH.Animation ();
				}
			}
			//单炸弹
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			// Single bomb: triggers at count 1 with a new index, otherwise animates. Unlike the
			// line and rainbow bombs, it does not take the centre block's type.
			if (_back != null && !takeEffectbomb) {
				if (_back._rockBomb != null && _back._rockBomb._count == 1 && _back._rockBomb._uniqueIndex != _uniqueIndex) { 
					_back._rockBomb._uniqueIndex = _uniqueIndex;
					_back._rockBomb.OnPang ();
				} else if (_back._rockBomb != null) {
					_back._rockBomb.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockBomb != null && _back._rockBomb._count == 1 && _back._rockBomb._uniqueIndex != _uniqueIndex) {
					_back._rockBomb._uniqueIndex = _uniqueIndex;
					_back._rockBomb.OnPang ();
				} else if (_back._rockBomb != null) {
					_back._rockBomb.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockBomb != null && _back._rockBomb._count == 1 && _back._rockBomb._uniqueIndex != _uniqueIndex) {
					_back._rockBomb._uniqueIndex = _uniqueIndex;
					_back._rockBomb.OnPang ();
				} else if (_back._rockBomb != null) {
					_back._rockBomb.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockBomb != null && _back._rockBomb._count == 1 && _back._rockBomb._uniqueIndex != _uniqueIndex) {
					_back._rockBomb._uniqueIndex = _uniqueIndex;
					_back._rockBomb.OnPang ();
				} else if (_back._rockBomb != null) {
					_back._rockBomb.Animation ();
				}
			}

			//彩虹炸弹
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			// Rainbow bomb: triggers at count 1 with a new index after copying the centre cell's
			// block type into _blockType, and otherwise animates. It is skipped entirely under
			// takeEffectbomb.
			if (_back != null && !takeEffectbomb) {
				if (_back._rockRainbowBomb != null && _back._rockRainbowBomb._count == 1 && _back._rockRainbowBomb._uniqueIndex != _uniqueIndex) { 
					if (GetBlockBackCheckExtend (x, y, 0, 0)._objBlock != null)
						_back._rockRainbowBomb._blockType = GetBlockBackCheckExtend (x, y, 0, 0)._objBlock.Type;
					_back._rockRainbowBomb._uniqueIndex = _uniqueIndex;
					_back._rockRainbowBomb.OnPang ();
				} else if (_back._rockRainbowBomb != null) {
					_back._rockRainbowBomb.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockRainbowBomb != null && _back._rockRainbowBomb._count == 1 && _back._rockRainbowBomb._uniqueIndex != _uniqueIndex) {
					if (GetBlockBackCheckExtend (x, y, 0, 0)._objBlock != null)
						_back._rockRainbowBomb._blockType = GetBlockBackCheckExtend (x, y, 0, 0)._objBlock.Type;
					_back._rockRainbowBomb._uniqueIndex = _uniqueIndex;
					_back._rockRainbowBomb.OnPang ();
				} else if (_back._rockRainbowBomb != null) {
					_back._rockRainbowBomb.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockRainbowBomb != null && _back._rockRainbowBomb._count == 1 && _back._rockRainbowBomb._uniqueIndex != _uniqueIndex) {
					if (GetBlockBackCheckExtend (x, y, 0, 0)._objBlock != null)
						_back._rockRainbowBomb._blockType = GetBlockBackCheckExtend (x, y, 0, 0)._objBlock.Type;
					_back._rockRainbowBomb._uniqueIndex = _uniqueIndex;
					_back._rockRainbowBomb.OnPang ();
				} else if (_back._rockRainbowBomb != null) {
					_back._rockRainbowBomb.Animation ();
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb) {
				if (_back._rockRainbowBomb != null && _back._rockRainbowBomb._count == 1 && _back._rockRainbowBomb._uniqueIndex != _uniqueIndex) {
					if (GetBlockBackCheckExtend (x, y, 0, 0)._objBlock != null)
						_back._rockRainbowBomb._blockType = GetBlockBackCheckExtend (x, y, 0, 0)._objBlock.Type;
					_back._rockRainbowBomb._uniqueIndex = _uniqueIndex;
					_back._rockRainbowBomb.OnPang ();
				} else if (_back._rockRainbowBomb != null) {
					_back._rockRainbowBomb.Animation ();
				}
			}
			// Dolls have no index check and are not stamped. A second call with the same index on
			// the same board sets PANG again and adds instanse._scoreDoll again. Under
			// takeEffectbomb they are ignored.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && !takeEffectbomb && _back._objBlock != null && _back._objBlock.Type == BlockType.blockDoll) {
				_back._objBlock.State = BlockState.PANG;
				iScore += instanse._scoreDoll;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && !takeEffectbomb && _back._objBlock != null && _back._objBlock.Type == BlockType.blockDoll) {
				_back._objBlock.State = BlockState.PANG;
				iScore += instanse._scoreDoll;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb && _back._objBlock != null && _back._objBlock.Type == BlockType.blockDoll) {
				_back._objBlock.State = BlockState.PANG;
				iScore += instanse._scoreDoll;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb && _back._objBlock != null && _back._objBlock.Type == BlockType.blockDoll) {
				_back._objBlock.State = BlockState.PANG;
				iScore += instanse._scoreDoll;
			}
			// Water is the one layer here not gated by takeEffectbomb. Each neighbour water with a
			// new index is stamped, its OnPang result is added to the score, and
			// ChangeSideWaterType is then called on that neighbour's own coordinates.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._water != null && _back._water._uniqueIndex != _uniqueIndex) {
				_back._water._uniqueIndex = _uniqueIndex;
				iScore += _back._water.OnPang ();
				// The coordinates passed are the neighbour's, not the centre's. A pop at (3, 5)
				// with water to the right calls ChangeSideWaterType(4, 5), and the down/up cases
				// below use (x, y+1) and (x, y-1).
				instanse.ChangeSideWaterType (x + 1, y);
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._water != null && _back._water._uniqueIndex != _uniqueIndex) {
				_back._water._uniqueIndex = _uniqueIndex;
				iScore += _back._water.OnPang ();
				instanse.ChangeSideWaterType (x - 1, y);
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._water != null && _back._water._uniqueIndex != _uniqueIndex) {
				_back._water._uniqueIndex = _uniqueIndex;
				iScore += _back._water.OnPang ();
				instanse.ChangeSideWaterType (x , y + 1);
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._water != null && _back._water._uniqueIndex != _uniqueIndex) {
				_back._water._uniqueIndex = _uniqueIndex;
				iScore += _back._water.OnPang ();
				instanse.ChangeSideWaterType (x , y - 1);
			}
			// Plant layer reacts only without takeEffectbomb. It is stamped before OnPang, and
			// every OnPang result is added to the score.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && !takeEffectbomb && _back._plant != null && _back._plant._uniqueIndex != _uniqueIndex) {
				_back._plant._uniqueIndex = _uniqueIndex;
				iScore += _back._plant.OnPang ();
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && !takeEffectbomb && _back._plant != null && _back._plant._uniqueIndex != _uniqueIndex) {
				_back._plant._uniqueIndex = _uniqueIndex;
				iScore += _back._plant.OnPang ();
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb && _back._plant != null && _back._plant._uniqueIndex != _uniqueIndex) {
				_back._plant._uniqueIndex = _uniqueIndex;
				iScore += _back._plant.OnPang ();
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb && _back._plant != null && _back._plant._uniqueIndex != _uniqueIndex) {
				_back._plant._uniqueIndex = _uniqueIndex;
				iScore += _back._plant.OnPang ();
			}
			// applePlant is checked without regard to takeEffectbomb up front; the count decides.
			// At _count 4 it is stamped and popped even under takeEffectbomb, adding no score. At
			// any other count it reacts only when the flag is false.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._applePlant != null && _back._applePlant._uniqueIndex != _uniqueIndex) {
				// The count-4 case stamps before OnPang and ignores the return value, so this
				// state never contributes to iScore.
				if (_back._applePlant._count == 4) {
					_back._applePlant._uniqueIndex = _uniqueIndex;
					_back._applePlant.OnPang();
				} else {
					// Under takeEffectbomb a non-4 applePlant is neither popped nor stamped, so a
					// later call with the same index can still reach it. Otherwise the score is
					// added first and the stamp written after OnPang.
					if (!takeEffectbomb) {
						iScore += _back._applePlant.OnPang();
						_back._applePlant._uniqueIndex = _uniqueIndex;
					}
				}
			}

			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._applePlant != null && _back._applePlant._uniqueIndex != _uniqueIndex) {
				if (_back._applePlant._count == 4) {
					_back._applePlant._uniqueIndex = _uniqueIndex;
					_back._applePlant.OnPang();
				} else {
					if (!takeEffectbomb) {
						iScore += _back._applePlant.OnPang();
						_back._applePlant._uniqueIndex = _uniqueIndex;
					}
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._applePlant != null && _back._applePlant._uniqueIndex != _uniqueIndex) {
				if (_back._applePlant._count == 4) {
					_back._applePlant._uniqueIndex = _uniqueIndex;
					_back._applePlant.OnPang();
				} else {
					if (!takeEffectbomb) {
						iScore += _back._applePlant.OnPang();
						_back._applePlant._uniqueIndex = _uniqueIndex;
					}
				}
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._applePlant != null && _back._applePlant._uniqueIndex != _uniqueIndex) {
				if (_back._applePlant._count == 4) {
					_back._applePlant._uniqueIndex = _uniqueIndex;
					_back._applePlant.OnPang();
				} else {
					if (!takeEffectbomb) {
						iScore += _back._applePlant.OnPang();
						_back._applePlant._uniqueIndex = _uniqueIndex;
					}
				}
			}
			// Key plants react only without takeEffectbomb. They are stamped, then popped, and the
			// OnPang result is added to the score.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && !takeEffectbomb && _back._keyPlant != null && _back._keyPlant._uniqueIndex != _uniqueIndex) {
				_back._keyPlant._uniqueIndex = _uniqueIndex;
				iScore += _back._keyPlant.OnPang ();
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null &&!takeEffectbomb && _back._keyPlant != null && _back._keyPlant._uniqueIndex != _uniqueIndex) {
				_back._keyPlant._uniqueIndex = _uniqueIndex;
				iScore += _back._keyPlant.OnPang ();
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb && _back._keyPlant != null && _back._keyPlant._uniqueIndex != _uniqueIndex) {
				_back._keyPlant._uniqueIndex = _uniqueIndex;
				iScore += _back._keyPlant.OnPang ();
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb && _back._keyPlant != null && _back._keyPlant._uniqueIndex != _uniqueIndex) {
				_back._keyPlant._uniqueIndex = _uniqueIndex;
				iScore += _back._keyPlant.OnPang ();
			}
			// Clock plants follow the key-plant rule: skipped under takeEffectbomb, stamped before
			// OnPang, result added to the score.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && !takeEffectbomb && _back._clockPlant != null && _back._clockPlant._uniqueIndex != _uniqueIndex) {
				_back._clockPlant._uniqueIndex = _uniqueIndex;
				iScore += _back._clockPlant.OnPang ();
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && !takeEffectbomb && _back._clockPlant != null && _back._clockPlant._uniqueIndex != _uniqueIndex) {
				_back._clockPlant._uniqueIndex = _uniqueIndex;
				iScore += _back._clockPlant.OnPang ();
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb && _back._clockPlant != null && _back._clockPlant._uniqueIndex != _uniqueIndex) {
				_back._clockPlant._uniqueIndex = _uniqueIndex;
				iScore += _back._clockPlant.OnPang ();
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb && _back._clockPlant != null && _back._clockPlant._uniqueIndex != _uniqueIndex) {
				_back._clockPlant._uniqueIndex = _uniqueIndex;
				iScore += _back._clockPlant.OnPang ();
			}
			// The duck plant keeps its index in _uniqueindex with a lowercase i. Its OnPang result
			// is not added, so duck plants never change the returned score.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && !takeEffectbomb && _back._duckPlant != null && _back._duckPlant._uniqueindex != _uniqueIndex) {
				_back._duckPlant._uniqueindex = _uniqueIndex;
				_back._duckPlant.OnPang ();
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && !takeEffectbomb && _back._duckPlant != null && _back._duckPlant._uniqueindex != _uniqueIndex) {
				_back._duckPlant._uniqueindex = _uniqueIndex;
				_back._duckPlant.OnPang ();
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && !takeEffectbomb && _back._duckPlant != null && _back._duckPlant._uniqueindex != _uniqueIndex) {
				_back._duckPlant._uniqueindex = _uniqueIndex;
				_back._duckPlant.OnPang ();
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && !takeEffectbomb && _back._duckPlant != null && _back._duckPlant._uniqueindex != _uniqueIndex) {
				_back._duckPlant._uniqueindex = _uniqueIndex;
				_back._duckPlant.OnPang ();
			}
			// Candy blocks: index guard only, no stamp, no takeEffectbomb check. They go to PANG
			// on every direction that holds one.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockCandy && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockCandy && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockCandy && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockCandy && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			// Duck blocks use the candy rule: not stamped here and not gated by takeEffectbomb.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockDuck && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockDuck && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockDuck && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockDuck && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}

			// The vine-flower, vine, event and treasure types are handed to checkBlockPang with
			// the same position, index and flag. These four calls run in this order, after the
			// candy and duck sections and before the clock section.
			checkBlockPang (x, y, _uniqueIndex, takeEffectbomb, BlockType.blockVineFlower);
			checkBlockPang (x, y, _uniqueIndex, takeEffectbomb, BlockType.blockVine);
			checkBlockPang (x, y, _uniqueIndex, takeEffectbomb, BlockType.blockEvent);
			checkBlockPang (x, y, _uniqueIndex, takeEffectbomb, BlockType.blockTreasure);

			// Clock blocks use the candy rule: the index guard is read but not written, and
			// takeEffectbomb does not gate them.
			_back = GetBlockBackCheckExtend (x, y, 1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockClock && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, -1, 0);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockClock && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, 1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockClock && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
			_back = GetBlockBackCheckExtend (x, y, 0, -1);
			if (_back != null && _back._objBlock != null && _back._objBlock.Type == BlockType.blockClock && _back._objBlock._pangUniqueIndex != _uniqueIndex) {
				_back._objBlock.State = BlockState.PANG;
			}
		}
		// Returns only what was summed above. PANG state changes, bomb triggers, animations and
		// stone pops leave it unchanged, so a call can change the board heavily and still return
		// 0.
		return iScore;
	}
}

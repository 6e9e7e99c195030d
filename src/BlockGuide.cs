/*
 * Lets a level editor paint one board cell, with one BlockGuide component per cell. Start hides
 * the cell's highlight sprite. OnEdit reads the cell record at _index from ManagerBlock and the
 * active PaintMode from ManagerTool. Each mode takes ManagerTool's paint counter for that mode,
 * modulo a mode-specific cycle length, as the cell's new state, so repeated paints step through
 * the states and wrap back to the cleared state at 0. When a cell changes, OnEdit sets the shared
 * static reflesh flag and makes the sprite fully opaque.
 */
using UnityEngine;
using System;

public class BlockGuide : MonoBehaviour {

	/// <summary>
	/// Board position of this cell, used as a flat row-major index into
	/// ManagerBlock.instanse._data.item; x is _index % Global.blockMaxWCount and y is _index /
	/// Global.blockMaxWCount.
	/// </summary>
	[NonSerialized]
	public int _index;
	/// <summary>
	/// Highlight sprite for this cell: hidden in Start, made fully opaque by OnEdit whenever the
	/// edit changes the cell.
	/// </summary>
	public UISprite _spriteBody;
	/// <summary>
	/// Static, so it is one flag shared by every cell; any cell's change sets it to true, and
	/// nothing in this class sets it back to false.
	/// </summary>
	[NonSerialized]
	public static bool reflesh = false;
	
	/// <summary>
	/// Makes the highlight sprite fully transparent at depth 1, so a cell shows only after an edit
	/// changes it.
	/// </summary>
	void Start(){
		_spriteBody.alpha=0;
		_spriteBody.depth=1;
	}
	
	/// <summary>
	/// 他のギミックがセットされてるか　ブロック以外
	/// </summary>
	private bool IsSetHurdle(int in_index) {
		XMLBlockItem item = ManagerBlock.instanse._data.item[in_index];
		if ( item.plantType > 0 
		|| item.magma > 0
		|| item.Rock > 0
		|| item.water > 0
		|| item.waterMaker > 0 ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 隣のセルを取得　盤面の外ならnull
	/// </summary>
	private XMLBlockItem GetSideItem(int in_x, int in_y) {
		if ( in_x < 0 || in_x >= Global.blockMaxWCount || in_y < 0 ) {
			return null;
		}
		int idx = in_y*Global.blockMaxWCount+in_x;
		if ( idx >= ManagerBlock.instanse._data.item.Count ) {
			return null;
		}
		return ManagerBlock.instanse._data.item[idx];
	}
	
	/// <summary>
	/// 全て無くす（除外）
	/// </summary>
	XMLBlockItem RemoveAllObject( int _index ) {
		XMLBlockItem item = ManagerBlock.instanse._data.item[_index];
		
		item.netPlants=0;
		item.plantType=0;
		item.plantCount=0;
		item.animalCrack=0;
		item.plantCount=0;
		item.Rock=0;
		item.RockCount=0;
		item.crack[0]=0;
		item.crack[1]=0;
		item.crack[2]=0;
		item.crack[3]=0;
		item.cloudWhite=0;
		item.tornado=0;
		item.lava=0;
		item.magma=0;
		item.portalIn=0;
		item.portalOut=0;
		item.sideBlockType=0;
		item.start=0;
		item.stoneMove=0;
		item.water=0;
		item.waterMaker=0;
		item.block=0;
		item.item=0;
		item.plantMode=0;
		item.bonusCount=0;
		item.createCandy=0;
		item.blockCount=0;
		item.honeyExit=0;
		item.creatWater=0;
		
		return item;
	}
	
	/// <summary>
	/// Handles one paint action on this cell. The record is edited in place through
	/// ManagerBlock.instanse._data.item, so changes are immediately visible to anything else that
	/// reads the board data.
	/// </summary>
	void OnEdit() {
		XMLBlockItem item = ManagerBlock.instanse._data.item[_index];
		XMLBlockRCItem rc = null;
		
		// In race mode the race crack data is initialised before this cell's entry is read;
		// outside race mode it is set to null on every edit.
		if ( ManagerBlock.instanse._data.raceMode ) {
			ManagerBlock.instanse.InitRaceCrack();
			rc = ManagerBlock.instanse._data.raceCrack[_index];
		} else {
			ManagerBlock.instanse._data.raceCrack = null;
		}
		
		// Most branches below follow one pattern: target = _paintCount[(int)mode] % N, and the
		// cell is only marked changed if target differs from the stored value. For example, a
		// counter of 5 with N = 2 gives 1, and a counter of 6 gives 0, which clears the feature.
		PaintMode mode = ManagerTool.instanse._paintMode;
		if ( mode == PaintMode.Start ) {
			int tmp = item.start;
			// startPositionBlockType is copied from the tool on every Start paint, but reflesh is
			// only raised when the start flag itself flips.
			item.start = ManagerTool.instanse._paintCount[(int)mode]%2;
			item.startPositionBlockType = (int)ManagerTool._startPositionBlockType;
			if ( tmp != item.start ) {
				reflesh = true;
				_spriteBody.alpha = 1.0f;
			}
		} else if ( mode == PaintMode.SlimeStart ) {
			int tmp = item.slimeStart;
			int t = ManagerTool.instanse._paintCount[(int)mode]%2;
			if ( tmp != t ) {
				item.slimeStart = t;
				reflesh = true;
				_spriteBody.alpha = 1.0f;
				// With appleSlime on, a placed slime is stored as 2 rather than 1; the comparison
				// above still uses the 0/1 target, so a stored 2 never equals a target of 1.
				if ( t > 0 && ManagerTool.instanse.appleSlime ) {
					item.slimeStart = 2;
				}
			}
		} else if ( mode == PaintMode.Slime ) {
			int tmp = item.slime;
			int t = ManagerTool.instanse._paintCount[(int)mode]%2;
			if ( tmp != t ) {
				item.slime = t;
				reflesh = true;
				_spriteBody.alpha = 1.0f;
				if ( t > 0 && ManagerTool.instanse.appleSlime ) {
					item.slime = 2;
				}
			}
		} else if ( mode == PaintMode.Orange ) {
			int tmp = item.orange;
			int t = ManagerTool.instanse._paintCount[(int)mode]%2;
			if ( tmp != t ) {
				item.orange = t;
				reflesh = true;
				_spriteBody.alpha = 1.0f;
				if ( t > 0 && ManagerTool.instanse.appleSlime ) {
					// The orange variant also copies slimeAppleCount into rupinCount when it is
					// placed with appleSlime on.
					item.orange = 2;
					item.rupinCount = ManagerTool.instanse.slimeAppleCount;
				}
			}
		} else if ( mode == PaintMode.Back ) {
			int tmp = item.ground;
			int target = ManagerTool.instanse._paintCount[(int)mode]%2;
			if ( tmp != target ) {
				// Turning the ground off first wipes every object on the cell with
				// RemoveAllObject, then sets both ground and block to the target. Painting ground
				// on therefore also sets block to 1.
				if ( target == 0 ) {
					RemoveAllObject(_index);
				}
				item.ground = target;
				item.block = target;
				reflesh = true;
				_spriteBody.alpha = 1.0f;
			}
		} else if ( mode == PaintMode.Scarp ) {
			// Scarp can only be toggled on a cell without ground.
			if ( item.ground == 0 ) {
				int tmp = item.scarp;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2;
				if ( tmp != target ) {
					item.scarp = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Block ) {
			// A plain block can only be toggled on ground with no hurdle gimmick present.
			if ( item.ground > 0 && !IsSetHurdle(_index) ) {
				int tmp = item.block;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2;
				if ( tmp != target ) {
					item.block = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.NormalBlock ) {
			if ( item.ground > 0 && !IsSetHurdle(_index) ) {
				int tmp = item.blockType;
				// Cycles the block colour through 0..6 (counter 9 gives 9 % 7 = 2) and clears any
				// item on the block when the colour changes.
				int target = ManagerTool.instanse._paintCount[(int)mode]%7;
				if ( tmp != target ) {
					item.blockType = target;
					item.item = 0;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.ApplePlantPot01 ) {
			// The three apple pot modes differ only in cycle length and maxBlockCount: pot 01
			// cycles 0..1 with max 1, pot 02 cycles 0..2 with max 2, and pot 03 cycles 0..3 with
			// max 3. Any nonzero count makes blockType 52 and copies the ice-apple setting; 0
			// resets the type, bonus and ice flag.
			if ( item.ground > 0 && !IsSetHurdle(_index) ) {
				int tmp = item.blockCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2;
				if ( tmp != target ) {
					if ( target == 0 ) {
						item.blockType = 0;
						item.bonusCount=0;
						item.iceApple=false;
					} else {
						item.blockType = 52;
						item.iceApple=ManagerTool.instanse.SetIceApple;
					}
					item.item = 0;
					item.blockCount = target;
					item.maxBlockCount=1;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		}  else if ( mode == PaintMode.ApplePlantPot02 ) {
			if ( item.ground > 0 && !IsSetHurdle(_index) ) {
				int tmp = item.blockCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%3;
				if ( tmp != target ) {
					if ( target == 0 ) {
						item.blockType = 0;
						item.bonusCount=0;
						item.iceApple=false;
					} else {
						item.blockType = 52;
						item.iceApple=ManagerTool.instanse.SetIceApple;
					}
					item.item = 0;
					item.blockCount = target;
					item.maxBlockCount=2;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		}  else if ( mode == PaintMode.ApplePlantPot03 ) {
			if ( item.ground > 0 && !IsSetHurdle(_index) ) {
				int tmp = item.blockCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%4;
				if ( tmp != target ) {
					if ( target == 0 ) {
						item.blockType = 0;
						item.bonusCount=0;
						item.iceApple=false;
					} else {
						item.blockType = 52;
						item.iceApple=ManagerTool.instanse.SetIceApple;
					}
					item.item = 0;
					item.blockCount = target;
					item.maxBlockCount=3;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.PlantPot01 ) {
			// Same scheme as the apple pots but with blockType 49, and no bonus or ice handling.
			if ( item.ground > 0 && !IsSetHurdle(_index) ) {
				int tmp = item.blockCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2;
				if ( tmp != target ) {
					if ( target == 0 ) {
						item.blockType = 0;
					} else {
						item.blockType = 49;
					}
					item.item = 0;
					item.blockCount = target;
					item.maxBlockCount=1;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.PlantPot02 ) {
			if ( item.ground > 0 && !IsSetHurdle(_index) ) {
				int tmp = item.blockCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%3;
				if ( tmp != target ) {
					if ( target == 0 ) {
						item.blockType = 0;
					} else {
						item.blockType = 49;
					}
					item.item = 0;
					item.blockCount = target;
					item.maxBlockCount=2;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.PlantPot03 ) {
			if ( item.ground > 0 && !IsSetHurdle(_index) ) {
				int tmp = item.blockCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%4;
				if ( tmp != target ) {
					if ( target == 0 ) {
						item.blockType = 0;
					} else {
						item.blockType = 49;
					}
					item.item = 0;
					item.blockCount = target;
					item.maxBlockCount=3;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.keyPlant01 ) {
			// Same scheme again with blockType 60.
			if ( item.ground > 0 && !IsSetHurdle(_index) ) {
				int tmp = item.blockCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2;
				if ( tmp != target ) {
					if ( target == 0 ) {
						item.blockType = 0;
					} else {
						item.blockType = 60;
					}
					item.item = 0;
					item.blockCount = target;
					item.maxBlockCount=1;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.keyPlant02 ) {
			if ( item.ground > 0 && !IsSetHurdle(_index) ) {
				int tmp = item.blockCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%3;
				if ( tmp != target ) {
					if ( target == 0 ) {
						item.blockType = 0;
					} else {
						item.blockType = 60;
					}
					item.item = 0;
					item.blockCount = target;
					item.maxBlockCount=2;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.keyPlant03 ) {
			if ( item.ground > 0 && !IsSetHurdle(_index) ) {
				int tmp = item.blockCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%4;
				if ( tmp != target ) {
					if ( target == 0 ) {
						item.blockType = 0;
					} else {
						item.blockType = 60;
					}
					item.item = 0;
					item.blockCount = target;
					item.maxBlockCount=3;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.AnimalCrack ) {
			// An animal crack is refused as soon as any of the four crack layers is nonzero. The
			// crack modes below in turn require animalCrack == 0, so the two kinds never coexist
			// on a cell.
			if ( item.ground > 0 ) {
				for ( int i = 0; i < 4; ++i ) {
					if ( item.crack[i] != 0 ) { return; }
				}
				int tmp = item.animalCrack;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2;
				if ( tmp != target ) {
					reflesh = true;
					item.animalCrack = target;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Crack1 ) {
			// Crack1 writes a level 0..3 into the crack layer chosen by Global._crackIndex; race
			// mode blocks it.
			if ( item.ground > 0 && item.animalCrack == 0 && !ManagerBlock.instanse._data.raceMode ) {
				int tmp = item.crack[Global._crackIndex];
				int target = ManagerTool.instanse._paintCount[(int)mode]%4;
				if ( tmp != target ) {
					item.crack[Global._crackIndex] = target;
					// When the crack list holds a single entry and this edit clears the layer, the
					// move value for that layer is reset: -1 for layer 0 and 0 for the other
					// layers.
					if ( ManagerBlock.instanse._listCrack.Count == 1 && target == 0 ) {
						if (Global._crackIndex == 0) {
							ManagerBlock.instanse._data.move[Global._crackIndex] = -1;
						} else {
							ManagerBlock.instanse._data.move[Global._crackIndex] = 0;
						}
					}
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode >= PaintMode.Crack2 && mode <= PaintMode.Crack4) {
			if ( item.ground > 0 && item.animalCrack == 0 && !ManagerBlock.instanse._data.raceMode ) {
				int tmp = item.crack[Global._crackIndex];
				// Crack2 to Crack4 only toggle the selected layer between 0 and 1; the move reset
				// that follows matches Crack1.
				int a = (ManagerTool.instanse._paintCount[(int)mode]%2 == 1) ? 1 : 0;
				if ( tmp != a ) {
					item.crack[Global._crackIndex] = a;
					if ( ManagerBlock.instanse._listCrack.Count == 1 && a == 0 ) {
						if (Global._crackIndex == 0) {
							ManagerBlock.instanse._data.move[Global._crackIndex] = -1;
						} else {
							ManagerBlock.instanse._data.move[Global._crackIndex] = 0;
						}
					}
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.NetPlants ) {
			// A net plant needs ground, no hurdle, no water or rock, and a blockType other than
			// key, laboratory animal or apple.
			if ( item.ground > 0 && !IsSetHurdle(_index) && item.water == 0 && item.Rock == 0
			&& item.blockType != (int)BlockType.blockKey && item.blockType != (int)BlockType.blockLaboratoryAnimal && item.blockType != (int)BlockType.blockApple) {
				int tmp = item.netPlants;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2;
				if ( tmp != target ) {
					item.netPlants = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Key ) {
			// The key block alternates blockType between 15 and 0, and is unavailable in race
			// mode.
			if ( !ManagerBlock.instanse._data.raceMode && item.ground > 0 && item.block > 0 ) {
				int tmp = item.blockType;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2 == 1 ? 15 : 0;
				if ( tmp != target ) {
					item.blockType = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.BlockHP20 ) {
			// The HP and skill modes below all toggle blockType between a fixed code and 0 on an
			// existing block: BlockHP20 uses 53, BlockHP50 uses 54 and Skill01 uses 55.
			if ( item.ground > 0 && item.block > 0 ) {
				int tmp = item.blockType;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2 == 1 ? 53 : 0;
				if ( tmp != target ) {
					item.blockType = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.BlockHP50 ) {
			if ( item.ground > 0 && item.block > 0 ) {
				int tmp = item.blockType;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2 == 1 ? 54 : 0;
				if ( tmp != target ) {
					item.blockType = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Skill01 ) {
			if ( item.ground > 0 && item.block > 0 ) {
				int tmp = item.blockType;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2 == 1 ? 55 : 0;
				if ( tmp != target ) {
					item.blockType = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.CherryBlock5 ) {
			// The cherry modes check only block > 0, not ground, and toggle blockType to 21
			// (CherryBlock5) or 22 (CherryBlock10).
			if ( item.block > 0 ) {
				int tmp = item.blockType;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2 == 1 ? 21 : 0;
				if ( tmp != target ) {
					item.blockType = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.CherryBlock10 ) {
			if ( item.block > 0 ) {
				int tmp = item.blockType;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2 == 1 ? 22 : 0;
				if ( tmp != target ) {
					item.blockType = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Deco01 ) {
			// Decoration goes only on empty cells with no ground, no scarp and no hurdle, and
			// cycles through 0..3.
			if ( !IsSetHurdle(_index) && item.ground == 0 && item.scarp == 0 ) {
				int tmp = item.deco;
				int target = ManagerTool.instanse._paintCount[(int)mode]%4;
				if ( tmp != target ) {
					item.deco = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.SmallTimeBomb ) {
			if ( item.ground > 0 && item.block > 0 ) {
				int itembk = item.item;
				// The counter modulo 8 sets both the colour and the item: 0 clears the item, and
				// 1..7 put item 23 on a block of that colour. bonusCount is copied from the tool
				// before the change check, so it is overwritten even when nothing changes.
				if (ManagerTool.instanse._paintCount[(int)mode]%8 == 0) {
					item.item = 0;
				} else {
					item.item = 23;
				}
				BlockType c = (BlockType)item.blockType;
				item.blockType = ManagerTool.instanse._paintCount[(int)mode]%8;
				item.bonusCount = ManagerTool.instanse.smallTimeBombCount;
				if ( c != (BlockType)item.blockType || itembk != item.item ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.LargeTimeBomb ) {
			// Same as the small bomb, but with item 24 and largeTimeBombCount.
			if ( item.ground > 0 && item.block > 0 ) {
				int itembk = item.item;
				if (ManagerTool.instanse._paintCount[(int)mode]%8 == 0) {
					item.item = 0;
				} else {
					item.item = 24;
				}
				BlockType c = (BlockType)item.blockType;
				item.blockType = ManagerTool.instanse._paintCount[(int)mode]%8;
				item.bonusCount = ManagerTool.instanse.largeTimeBombCount;
				if ( c != (BlockType)item.blockType || itembk != item.item ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.HLineBomb ) {
			if ( item.ground > 0 && item.block > 0 ) {
				// The item code is written before the colour is known, then reset to 0 when the
				// colour comes out as 0. The line bombs use codes 2 (horizontal) and 3 (vertical);
				// the E bomb below uses 1.
				int itembk = item.item;
				item.item = 2;
				BlockType c = (BlockType)item.blockType;
				item.blockType = ManagerTool.instanse._paintCount[(int)mode]%8;
				if ( item.blockType == 0) {
					item.item = 0;
				}
				if ( itembk != item.item || c != (BlockType)item.blockType ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.VLineBomb ) {
			if ( item.ground > 0 && item.block > 0 ) {
				int itembk = item.item;
				item.item = 3;
				BlockType c = (BlockType)item.blockType;
				item.blockType = ManagerTool.instanse._paintCount[(int)mode]%8;
				if ( item.blockType == 0) {
					item.item = 0;
				}
				if ( itembk != item.item || c != (BlockType)item.blockType ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.EBomb ) {
			if ( item.ground > 0 && item.block > 0 ) {
				int itembk = item.item;
				item.item = 1;
				BlockType c = (BlockType)item.blockType;
				item.blockType = ManagerTool.instanse._paintCount[(int)mode]%8;
				if ( item.blockType == 0) {
					item.item = 0;
				}
				if ( itembk != item.item || c != (BlockType)item.blockType ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.RainbowBomb ) {
			// The rainbow bomb has no colour cycle: blockType toggles between 14 and 0 with item
			// 4.
			if ( item.ground > 0 && item.block > 0 ) {
				int itembk = item.item;
				item.item = 4;
				BlockType c = (BlockType)item.blockType;
				item.blockType = ManagerTool.instanse._paintCount[(int)mode]%2==1?14:0;
				if ( item.blockType == 0) {
					item.item = 0;
				}
				if ( itembk != item.item || c != (BlockType)item.blockType ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.LaboratoryAnimal ) {
			if ( item.ground > 0 && item.block > 0 ) {
				int tmp = item.blockType;
				// The counter modulo 3 gives three states: 0 clears the block type, 1 places the
				// animal with BlockLaboratoryCount 1, and 2 places it with count 0.
				int cnt = ManagerTool.instanse._paintCount[(int)mode];
				cnt = cnt%3;
				if ( cnt == 0 ) {
					item.blockType = 0;
				} else {
					item.blockType = (int)BlockType.blockLaboratoryAnimal;
					item.BlockLaboratoryCount = cnt == 2 ? 0 : 1;
				}
				if ( tmp != cnt ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Rock ) {
			// A rock can be edited when the cell already has one, or when no hurdle is present.
			// RockCount cycles 0..2.
			if ( item.Rock > 0 || !IsSetHurdle(_index) ) {
				int tmp = item.RockCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%3;
				if ( tmp != target ) {
					// On a nonzero count, exactly one variant flag is set, checked in the order
					// key, apple (which also takes appleRockBonusCount), then water. If none of
					// the tool's rock modes is on, no flag is set. A count of 0 clears all three
					// flags.
					if (target != 0) {
						if (ManagerTool.instanse.setKeyRockMode) {
							item.KeyRock = true;
						} else if (ManagerTool.instanse.setAppleRockMode) {
							item.appleRock = true;
							item.bonusCount = ManagerTool.instanse.appleRockBonusCount;
						} else if (ManagerTool.instanse.setWaterRockMode) {
							item.waterRock = true;
						}
					} else {
						item.KeyRock = false;
						item.appleRock = false;
						item.waterRock = false;
					}
					item.Rock = 1;
					item.RockCount = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Stone ) {
			// The stone uses the same gate and 0..2 cycle as the rock, but stores Rock = 6.
			if ( item.Rock > 0 || !IsSetHurdle(_index) ) {
				int tmp = item.RockCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%3;
				if ( tmp != target ) {
					item.Rock = 6;
					item.RockCount = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.PortalIn || mode == PaintMode.PortalOut ) {
			// Portals need ground and cycle their id through 0..8.
			if ( item.ground > 0 ) {
				if ( mode == PaintMode.PortalIn ) {
					int tmp = item.portalIn;
					item.portalIn = ManagerTool.instanse._paintCount[(int)mode]%9;
					if ( tmp != item.portalIn ) {
						reflesh = true;
						_spriteBody.alpha = 1.0f;
					}
				} else {
					int tmp = item.portalOut;
					item.portalOut = ManagerTool.instanse._paintCount[(int)mode]%9;
					if ( tmp != item.portalOut ) {
						reflesh = true;
						_spriteBody.alpha = 1.0f;
					}
				}
				// reflesh is the shared static flag, so this test also passes if an earlier edit
				// on any cell set it. When it passes and the cell holds either portal, the start
				// marker is removed.
				if ( reflesh ) {
					if ( item.portalIn > 0 || item.portalOut > 0 ) {
						item.start = 0;
					}
				}
			}
		} else if ( mode == PaintMode.PortalIn2 || mode == PaintMode.PortalOut2 ) {
			if ( item.ground > 0 ) {
				if ( mode == PaintMode.PortalIn2 ) {
					int tmp = item.portalIn;
					// The second portal set maps counters to ids 9..16, with 0 still meaning none;
					// for example, counter 3 gives 3 % 9 + 8 = 11, and counter 18 gives 0.
					item.portalIn = ManagerTool.instanse._paintCount[(int)mode]%9 == 0 ? 0 : ManagerTool.instanse._paintCount[(int)mode]%9 + 8 ;
					if ( tmp != item.portalIn ) {
						reflesh = true;
						_spriteBody.alpha = 1.0f;
					}
				} else {
					int tmp = item.portalOut;
					item.portalOut = ManagerTool.instanse._paintCount[(int)mode]%9 == 0 ? 0 : ManagerTool.instanse._paintCount[(int)mode]%9 + 8;
					if ( tmp != item.portalOut ) {
						reflesh = true;
						_spriteBody.alpha = 1.0f;
					}
				}
				if ( reflesh ) {
					if ( item.portalIn > 0 || item.portalOut > 0 ) {
						item.start = 0;
					}
				}
			}
		} else if ( mode == PaintMode.Tornado ) {
			// The tornado and the honey exit both toggle 0/1 on ground.
			if ( item.ground > 0 ) {
				int tmp = item.tornado;
				item.tornado = ManagerTool.instanse._paintCount[(int)mode]%2;
				if ( tmp != item.tornado ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.HoneyBox ) {
			if ( item.ground > 0 ) {
				int tmp = item.honeyExit;
				item.honeyExit = ManagerTool.instanse._paintCount[(int)mode]%2;
				if ( tmp != item.honeyExit ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.CrackMaker ) {
			// Crack maker: same colour and item scheme as the time bombs, with item 30. The match
			// count, crack count and _BoxType = 1 are written only when the colour or item
			// actually changed.
			if ( item.ground > 0 && item.block > 0 ) {
				int itembk = item.item;
				if (ManagerTool.instanse._paintCount[(int)mode]%8 == 0) {
					item.item = 0;
				} else {
					item.item = 30;
				}
				BlockType c = (BlockType)item.blockType;
				item.blockType = ManagerTool.instanse._paintCount[(int)mode]%8;
				if ( c != (BlockType)item.blockType || itembk != item.item ) {
					item.bonusCount = ManagerTool.instanse._crackMatchCount;
					item.makerCount = ManagerTool.instanse._crackMakerCrackCount;
					item._BoxType = 1;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Plant ) {
			// The flower plant is refused on scarp; plantCount cycles 0..3 as plantType 1. The
			// candy and water creation flags follow the tool on placement and are cleared with the
			// plant. plantMode is taken from the tool on any change, including removal.
			if ( item.scarp == 0 ) {
				int tmp = item.plantCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%4;
				if ( tmp != target ) {
					item.plantMode = ManagerTool.instanse.setPlantMode?1:0;
					if ( target == 0 ) {
						item.plantType = 0;
						item.createCandy = 0;
						item.creatWater = 0;
					} else {
						item.plantType = 1;
						item.createCandy = ManagerTool.instanse.setCreateCandy?1:0;
						item.creatWater = ManagerTool.instanse.setCreatWater?1:0;
					}
					item.plantCount = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.DuckPlant ) {
			// The duck, honey and clock plants have no terrain check; each cycles plantCount 0..3
			// and sets its plant type, or 0 when the count is 0.
			int tmp = item.plantCount;
			int target = ManagerTool.instanse._paintCount[(int)mode]%4;
			if ( tmp != target ) {
				if ( target == 0 ) {
					item.plantType = 0;
				} else {
					item.plantType = (int)PlantsType.DuckPlant;
				}
				item.plantCount = target;
				reflesh = true;
				_spriteBody.alpha = 1.0f;
			}
		} else if ( mode == PaintMode.KeyPlant ) {
			// The key plant requires ground and uses plantType 3.
			if ( item.ground > 0 ) {
				int tmp = item.plantCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%4;
				if ( tmp != target ) {
					if ( target == 0 ) {
						item.plantType = 0;
					} else {
						item.plantType = 3;
					}
					item.plantCount = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.HoneyPlant ) {
			int tmp = item.plantCount;
			int target = ManagerTool.instanse._paintCount[(int)mode]%4;
			if ( tmp != target ) {
				if ( target == 0 ) {
					item.plantType = 0;
				} else {
					item.plantType = (int)PlantsType.HoneyPlant;
				}
				item.plantCount = target;
				reflesh = true;
				_spriteBody.alpha = 1.0f;
			}
		} else if ( mode == PaintMode.ApplePlant ) {
			// The apple plant cycles 0..4. bonusCount is copied on every change, including
			// removal; the ice flag follows the tool only while the plant is present.
			int tmp = item.plantCount;
			int target = ManagerTool.instanse._paintCount[(int)mode]%5;
			if ( tmp != target ) {
				item.bonusCount = ManagerTool.instanse.bonusCount;
				if ( target == 0 ) {
					item.plantType = 0;
					item.iceApple=false;
				} else {
					item.plantType = 2;
					item.iceApple=ManagerTool.instanse.SetIceApple;
				}
				item.plantCount = target;
				reflesh = true;
				_spriteBody.alpha = 1.0f;
			}
		} else if ( mode == PaintMode.ClockPlant ) {
			int tmp = item.plantCount;
			int target = ManagerTool.instanse._paintCount[(int)mode]%4;
			if ( tmp != target ) {
				if ( target == 0 ) {
					item.plantType = 0;
				} else {
					item.plantType = 4;
				}
				item.plantCount = target;
				reflesh = true;
				_spriteBody.alpha = 1.0f;
			}
		} else if ( mode == PaintMode.EventPlant ) {
			// The event plant has no change check, so every paint on a non-scarp cell raises
			// reflesh. Counter % 5 == 0 clears the plant and forces block = 1. A value of 4 on
			// ground turns the cell into an event block, while 4 off ground keeps it as an event
			// plant with count 4. Values 1..3 are plant growth stages.
			if ( item.scarp == 0 ) {
				int tmp = item.plantCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%5;
				if ( target == 0 ) {
					item.plantType = 0;
					item.plantCount = 0;
					item.blockType = 0;
					item.eventPlantType = 0;
					item.bonusCount = 0;
					item.block = 1;
				} else if ( item.ground > 0 && target == 4 ) {
					item.plantType = 0;
					item.plantCount = 0;
					item.eventPlantType = ManagerTool.instanse._eventType;
					item.blockType = (int)BlockType.blockEvent;
					item.bonusCount = ManagerTool.instanse.bonusCount;
				} else if ( item.ground == 0 && target == 4 ) {
					item.plantType = (int)PlantsType.EventPlant;
					item.plantCount = 4;
					item.eventPlantType = ManagerTool.instanse._eventType;
					item.blockType = 0;
					item.bonusCount = ManagerTool.instanse.bonusCount;
				} else {
					item.plantType = (int)PlantsType.EventPlant;
					item.plantCount = target;
					item.eventPlantType = ManagerTool.instanse._eventType;
					item.blockType = 0;
					item.bonusCount = ManagerTool.instanse.bonusCount;
				}
				item.creatWater = 0;
				item.createCandy = 0;
				reflesh = true;
				_spriteBody.alpha = 1.0f;
			}
		} else if ( mode == PaintMode.appleBomb ) {
			if ( item.ground > 0 && item.block > 0 ) {
				// Apple bomb: same colour scheme with item 31, with _appleBombCount as its bonus,
				// or 0 when cleared.
				int itembk = item.item;
				if (ManagerTool.instanse._paintCount[(int)mode]%8 == 0) {
					item.item = 0;
					item.bonusCount=0;
				} else {
					item.item = 31;
					item.bonusCount = ManagerTool.instanse._appleBombCount;
				}
				BlockType c = (BlockType)item.blockType;
				item.blockType = ManagerTool.instanse._paintCount[(int)mode]%8;
				if ( c != (BlockType)item.blockType || itembk != item.item ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		}
		else if ( mode == PaintMode.Seed) {
			if ( item.ground > 0 && item.block > 0 ) {
				// The plain seed and the apple seed share item 34 and differ only by seedType 0 or
				// 1; each takes the seed and maker counts from the tool.
				int itembk = item.item;
				if (ManagerTool.instanse._paintCount[(int)mode]%8 == 0) {
					item.item = 0;
					item.seedType=0;
					item.bonusCount=0;
				} else {
					item.item = 34;
					item.bonusCount = ManagerTool.instanse._blockSeedCount;
					item.makerCount = ManagerTool.instanse._blockMakerCount;
					item.seedType=0;
				}
				BlockType c = (BlockType)item.blockType;
				item.blockType = ManagerTool.instanse._paintCount[(int)mode]%8;
				if ( c != (BlockType)item.blockType || itembk != item.item ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.AppleSeed) {
			if ( item.ground > 0 && item.block > 0 ) {
				int itembk = item.item;
				if (ManagerTool.instanse._paintCount[(int)mode]%8 == 0) {
					item.item = 0;
					item.seedType=0;
					item.bonusCount=0;
				} else {
					item.item = 34;
					item.seedType=1;
					item.bonusCount = ManagerTool.instanse._blockSeedCount;
					item.makerCount = ManagerTool.instanse._blockMakerCount;
				}
				BlockType c = (BlockType)item.blockType;
				item.blockType = ManagerTool.instanse._paintCount[(int)mode]%8;
				if ( c != (BlockType)item.blockType || itembk != item.item ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.LockBlock) {
			if ( item.ground > 0 && item.block > 0 ) {
				int itembk = item.item;
				
				// A nonzero colour picks the lock item from lockBlock: 0 gives 33, or 38 with the
				// changer type set; 1 gives 36; 2 gives 37; 3 gives 35. Any other lockBlock value
				// leaves the previous item in place.
				if (ManagerTool.instanse._paintCount[(int)mode]%8 == 0) {
					item.item = 0;
				} else {
					if (ManagerTool.instanse.lockBlock == 0) {
						if (!ManagerTool.instanse.lockBlockChangerType)
							item.item = 33;
						else
							item.item = 38;
					} else if ( ManagerTool.instanse.lockBlock == 1 ) {
						item.item = 36;
					} else if ( ManagerTool.instanse.lockBlock == 2 ) {
						item.item = 37;
					} else if ( ManagerTool.instanse.lockBlock == 3 ) {
						item.item = 35;
					}
				}
				
				item.bonusCount=0;
				BlockType c = (BlockType)item.blockType;
				item.blockType = ManagerTool.instanse._paintCount[(int)mode]%8;
				if ( c != (BlockType)item.blockType || itembk != item.item ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.VineFlower) {
			// The vine flower stores its 1..3 stage in bonusCount, with 0 removing it. A change is
			// detected from either the block type or the old bonusCount differing from the new
			// stage.
			if ( item.ground > 0 && item.block > 0 ) {
				BlockType c = (BlockType)item.blockType;
				int cnt = item.bonusCount;
				if (ManagerTool.instanse._paintCount[(int)mode]%4 == 0) {
					item.blockType=0;
					item.bonusCount=0;
					item.vineType=0;
				} else {
					item.blockType=(int)BlockType.blockVineFlower;
					item.bonusCount=ManagerTool.instanse._paintCount[(int)mode]%4;
					item.vineType = ManagerTool.instanse.vineType;
				}
				if ( c != (BlockType)item.blockType || cnt != ManagerTool.instanse._paintCount[(int)mode]%4 ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Vine) {
			// The vine toggles between the vine block type, with the tool's vineType, and 0.
			if ( item.ground > 0 && item.block > 0 ) {
				BlockType c = (BlockType)item.blockType;
			
				if (ManagerTool.instanse._paintCount[(int)mode]%2 == 1) {
					item.blockType=(int)BlockType.blockVine;
					item.vineType = ManagerTool.instanse.vineType;
				} else {
					item.blockType=0;
					item.vineType=0;
				}
				if ( c != (BlockType)item.blockType) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.TreasureBox) {
			// The treasure box follows the event plant rules: no change check, 0 clears and sets
			// block = 1, 4 becomes a treasure block on ground or a treasure plant with count 4 off
			// ground, and 1..3 are plant stages.
			if (item.scarp == 0) {
				int tmp = item.plantCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%5;
				if ( target == 0 ) {
					item.plantType = 0;
					item.plantCount = 0;
					item.blockType = 0;
					item.block = 1;
				} else if ( item.ground > 0 && target == 4 ) {
					item.plantType = 0;
					item.plantCount = 0;
					item.blockType = (int)BlockType.blockTreasure;
				} else if ( item.ground == 0 && target == 4 ) {
					item.plantType = (int)PlantsType.TreasurePlant;
					item.plantCount = 4;
					item.blockType = 0;
				} else {
					item.plantType = (int)PlantsType.TreasurePlant;
					item.plantCount = target;
					item.blockType = 0;
				}
				item.creatWater = 0;
				item.createCandy = 0;
				reflesh = true;
				_spriteBody.alpha = 1.0f;
			}
		} else if ( mode == PaintMode.TreasureBoxRock) {
			// The treasure rock cycles RockCount 0..2, sets Rock 7 while nonzero and clears Rock
			// at 0. On any change it clears the key, apple and water rock flags, so it never
			// carries a variant.
			if ( item.Rock > 0 || !IsSetHurdle(_index) ) {
				int tmp = item.RockCount;
				int target = ManagerTool.instanse._paintCount[(int)mode]%3;
				if ( tmp != target ) {
					if ( target != 0 ) {
						item.Rock = 7;
						item.RockCount = target;
					} else {
						item.Rock = 0;
						item.RockCount = target;
					}
					item.KeyRock=false;
					item.appleRock=false;
					item.waterRock=false;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Duck) {
			// The duck and candy blocks toggle their block type against 0 on an existing block.
			if ( item.ground > 0 && item.block > 0 ) {
				BlockType c = (BlockType)item.blockType;
				if (ManagerTool.instanse._paintCount[(int)mode]%2 == 1) {
					item.blockType=(int)BlockType.blockDuck;
				} else {
					item.blockType=0;
				}
				if ( c != (BlockType)item.blockType) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Candy) {
			if ( item.ground > 0 && item.block > 0 ) {
				BlockType c = (BlockType)item.blockType;
				if (ManagerTool.instanse._paintCount[(int)mode]%2 == 1) {
					item.blockType=(int)BlockType.blockCandy;
				} else {
					item.blockType=0;
				}
				if ( c != (BlockType)item.blockType) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Apple) {
			if ( item.ground > 0 && item.block > 0 ) {
				BlockType c = (BlockType)item.blockType;
				// bonusCount is set before the toggle and cleared again when the apple is removed.
				// SetIceApple chooses between the ice apple and the normal apple block type.
				item.bonusCount = ManagerTool.instanse.bonusCount;
				if (ManagerTool.instanse._paintCount[(int)mode]%2 == 1) {
					if ( !ManagerTool.instanse.SetIceApple)
						item.blockType=(int)BlockType.blockApple;
					else
						item.blockType=(int)BlockType.blockIceApple;
				} else {
					item.blockType=0;
					item.bonusCount=0;
				}
				if ( c != (BlockType)item.blockType) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Clock) {
			if ( item.ground > 0 && item.block > 0 ) {
				BlockType c = (BlockType)item.blockType;
				// The clock block does the same, using clockBonusCount.
				item.bonusCount = ManagerTool.instanse.clockBonusCount;
				if (ManagerTool.instanse._paintCount[(int)mode]%2 == 1) {
					item.blockType=(int)BlockType.blockClock;
				} else {
					item.blockType=0;
					item.bonusCount=0;
				}
				if ( c != (BlockType)item.blockType) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.SideBlock) {
			if ( item.ground > 0 ) {
				// Example: if blockMaxWCount were 9, _index 20 would give x = 2 and y = 2.
				int x = (_index%Global.blockMaxWCount);
				int y = (_index/Global.blockMaxWCount);
				// sideBlockType is a bitmask of walls: 1 is the upper edge (y-1), 4 the right
				// (x+1), 2 the lower (y+1) and 8 the left (x-1). Counter % 5 values 1..4 add one
				// wall and set the opposite bit on the neighbour that shares the edge, so both
				// sides agree. Adding walls accumulates across paints.
				if ( ManagerTool.instanse._paintCount[(int)mode]%5 == 1) {
					item.sideBlockType |= 1;
					XMLBlockItem info = GetSideItem(x, y-1);
					if (info != null) {
						info.sideBlockType |= 2;
					}
				} else if (ManagerTool.instanse._paintCount[(int)mode]%5 == 2) {
					item.sideBlockType |= 4;
					XMLBlockItem info = GetSideItem(x+1, y);
					if (info != null) {
						info.sideBlockType |= 8;
					}
				} else if (ManagerTool.instanse._paintCount[(int)mode]%5 == 3) {
					item.sideBlockType |= 2;
					XMLBlockItem info = GetSideItem(x, y+1);
					if (info != null) {
						info.sideBlockType |= 1;
					}
				} else if (ManagerTool.instanse._paintCount[(int)mode]%5 == 4) {
					item.sideBlockType |= 8;
					XMLBlockItem info = GetSideItem(x-1, y);
					if (info != null) {
						info.sideBlockType |= 4;
					}
				} else if (ManagerTool.instanse._paintCount[(int)mode]%5 == 0) {
					// Value 0 clears all of this cell's walls and removes the matching opposite
					// bit from each of the four neighbours. Missing neighbours at the board edge
					// are skipped by the null checks.
					item.sideBlockType=0;
					XMLBlockItem info = GetSideItem(x, y-1);
					if (info != null) {
						info.sideBlockType &= ~2;
					}
					info = GetSideItem(x+1, y);
					if (info != null) {
						info.sideBlockType &= ~8;
					}
					info = GetSideItem(x, y+1);
					if (info != null) {
						info.sideBlockType &= ~1;
					}
					info = GetSideItem(x-1, y);
					if (info != null) {
						info.sideBlockType &= ~4;
					}
				}
				// The side block always raises reflesh on ground, even when the bits were already
				// set.
				reflesh = true;
				_spriteBody.alpha = 1.0f;
			}
		} else if ( mode == PaintMode.WaterMaker) {
			// The water maker and water both toggle 0/1 on ground. Both are hurdles for
			// IsSetHurdle, so once placed they block the block and pot modes on this cell.
			if ( item.ground > 0 ) {
				int tmp = item.waterMaker;
				int target = ManagerTool.instanse._paintCount[(int)mode]%2;
				if ( tmp != target ) {
					item.waterMaker = target;
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		} else if ( mode == PaintMode.Water) {
			if ( item.ground > 0 ) {
				int tmp = item.water;
				item.water = ManagerTool.instanse._paintCount[(int)mode]%2;
				if ( tmp != item.water ) {
					reflesh = true;
					_spriteBody.alpha = 1.0f;
				}
			}
		}
	}
}

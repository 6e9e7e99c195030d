/*
 * Board-wide operations of the block manager, all acting on shared board state rather than
 * returning results, apart from CheckLiveCrackCount. ResetRightSideBlock rerolls block types in
 * the rightmost column wherever they would complete a run of three. Other methods switch movement,
 * dragging and block creation on or off for every block, spawn slimes, clear vines and set time
 * bomb counts. The end-of-stage sequence breaks cracked plants and rocks before opening a fail
 * window. Grid walks call GetBlockBack(column, row) over Global.blockMaxWCount by blockMaxHCount
 * cells, while other methods iterate Block._listBlock directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ManagerBlock : MonoBehaviour
{
	/// <summary>
	/// Scans the last three columns, skipping two rows at the top and bottom. Only plain blocks
	/// with no item are checked, and only those in the very last column are ever changed.
	/// </summary>
	public void ResetRightSideBlock(int opt = 0)
	{
		for (int count_hor = Global.minHCount + 2; count_hor < Global.maxHCount - 2; ++count_hor)
		{
			for (int count = Global.maxWCount - 3; count <= Global.maxWCount - 1; ++count)
			{
				// _blockBack is indexed [row, column], the reverse of GetBlockBack's (x, y)
				// argument order.
				Block block = ManagerBlock._blockBack[count_hor, count]._objBlock;
				if (block != null && instanse.CheckNormalBlock(GetBlockType(block._indexX, block._indexY, opt)) && (int)block.Item == 0)
				{
					while (true)
					{
						// ver and hor each count up to two same-typed cells in a straight chain on
						// either side of the block; the second cell of a chain is checked only
						// when the first matched.
						int hor = 0;
						int ver = 0;
						// The first GetBlockType offset steps by ±1 and ±2 and feeds ver; the
						// second offset, further down, feeds hor.
						if (GetBlockType(count, count_hor, 1, 0, opt) == GetBlockType(block._indexX, block._indexY, 0, 0, opt) && CheckSpecialBlockType(GetBlockType(block._indexX, block._indexY, opt), block.Item, BlockCheckType.All) == false)
						{
							ver++;
							if (GetBlockType(count, count_hor, 2, 0, opt) == GetBlockType(block._indexX, block._indexY, 0, 0, opt) && CheckSpecialBlockType(GetBlockType(block._indexX, block._indexY, opt), block.Item, BlockCheckType.All) == false)
							{
								ver++;
							}
						}
						if (GetBlockType(count, count_hor, -1, 0, opt) == GetBlockType(block._indexX, block._indexY, 0, 0, opt) && CheckSpecialBlockType(GetBlockType(block._indexX, block._indexY, opt), block.Item, BlockCheckType.All) == false)
						{
							ver++;
							if (GetBlockType(count, count_hor, -2, 0, opt) == GetBlockType(block._indexX, block._indexY, 0, 0, opt) && CheckSpecialBlockType(GetBlockType(block._indexX, block._indexY, opt), block.Item, BlockCheckType.All) == false)
							{
								ver++;
							}
						}
						if (GetBlockType(count, count_hor, 0, 1, opt) == GetBlockType(count, count_hor, 0, 0, opt) && CheckSpecialBlockType(GetBlockType(block._indexX, block._indexY, 0, 0, opt), block.Item, BlockCheckType.All) == false)
						{
							hor++;
							if (GetBlockType(count, count_hor, 0, 2, opt) == GetBlockType(block._indexX, block._indexY, 0, 0, opt) && CheckSpecialBlockType(GetBlockType(block._indexX, block._indexY, opt), block.Item, BlockCheckType.All) == false)
							{
								hor++;
							}
						}
						if (GetBlockType(count, count_hor, 0, -1, opt) == GetBlockType(count, count_hor, 0, 0, opt) && CheckSpecialBlockType(GetBlockType(block._indexX, block._indexY, 0, 0, opt), block.Item, BlockCheckType.All) == false)
						{
							hor++;
							if (GetBlockType(count, count_hor, 0, -2, opt) == GetBlockType(block._indexX, block._indexY, 0, 0, opt) && CheckSpecialBlockType(GetBlockType(block._indexX, block._indexY, 0, 0, opt), block.Item, BlockCheckType.All) == false)
							{
								hor++;
							}
						}
						// Two matches on one axis, together with the block itself, make a run of
						// three. For example, matching cells at offsets +1 and -1 give ver = 2,
						// and the block is rerolled.
						if (ver >= 2 || hor >= 2)
						{
							// A run found outside the last column falls through to the break and
							// is left unchanged.
							if (count == Global.maxWCount - 1)
							{
								BlockType newType = BlockType.eNone;
								// Keeps drawing random types until one differs from the current
								// type.
								while (true)
								{
									newType = GetRandBlockTypeMapCreate();
									if (newType != GetBlockType(block._indexX, block._indexY, 0, 0, opt))
										break;
								}
								if (CheckSpecialBlockType(GetBlockType(block._indexX, block._indexY, 0, 0, opt), block.Item, BlockCheckType.All) == false)
								{
									SetBlockType(block._indexX, block._indexY, newType, opt);
								}
								// Re-runs the neighbour count with the new type, since the new
								// colour might itself complete a different run.
								continue;
							}
						}
						break;
					}
				}
			}
		}
	}
	public void StopBlockCreate()
	{
		_createBlock = false;
	}
	public void StartBlockCreate()
	{
		_createBlock = true;
	}
	/// <summary>
	/// AllBlockMove turns movement back on only for blocks standing on ground cells, so calling the
	/// two methods in turn does not restore every block.
	/// </summary>
	public void AllBlockStop()
	{
		foreach( var block in Block._listBlock )
		{
			block._move = false;
		}
	}
	public void AllBlockMove()
	{
		foreach (var block in Block._listBlock)
		{
			var back = GetBlockBack(block._indexX, block._indexY);
			if (back._ground)
			{
				block._move = true;
			}
		}
	}
	private void IncMoveCount(int in_moveCount)
	{
		Global._moveCount.Value += in_moveCount;
	}
	private void IncLimitTime(int in_time)
	{
		Global._limitTime.Value += in_time;
	}
	/// <summary>
	/// Only occupied cells are touched; empty or missing cells are skipped.
	/// </summary>
	public void AllBlockDisableSwitch()
	{
		for( int i = 0; i < Global.blockMaxHCount; i++ )
		{
			for( int j = 0; j < Global.blockMaxWCount; j++ )
			{
				var back = GetBlockBack(j, i);
				if (back != null)
				{
					if (back._objBlock != null)
					{
						back._objBlock._drag = false;
					}
				}
			}
		}
	}
	public void AllBlockEanbleSwitch()
	{
		for (int i = 0; i < Global.blockMaxHCount; i++)
		{
			for (int j = 0; j < Global.blockMaxWCount; j++)
			{
				var back = GetBlockBack(j, i);
				if (back != null)
				{
					if (back._objBlock != null)
					{
						back._objBlock._drag = true;
					}
				}
			}
		}		
	}
	public void ShowAllCrack()
	{
		StartCoroutine(CoShowLastAllCrack());
	}
	/// <summary>
	/// Counts cracked cells that still hold a plant or rock of the listed kinds. Cells with a crack
	/// but none of these objects are not counted.
	/// </summary>
	public int CheckLiveCrackCount()
	{
		BlockBackData back = null;
		int _liveCrackCount = 0;
		for (int i = 0; i < Global.blockMaxHCount; i++)
		{
			for (int j = 0; j < Global.blockMaxWCount; j++)
			{
				back = GetBlockBack(j, i);
				if (back != null)
				{
					if (back._applePlant != null || back._plant != null || back._duckPlant != null || back._clockPlant != null || back._keyPlant != null ||
						back._rock != null || back._rockBomb != null || back._rockLineBombH != null || back._rockLineBombV != null || back._rockRainbowBomb != null)
					{
						if(back._crack != null)
						{
							_liveCrackCount++;
						}
					}
				}
			}
		}
		return _liveCrackCount;
	}
	/// <summary>
	/// Waits 0.5 seconds, breaks every cracked plant and rock, then waits 1.5 seconds more before
	/// playing the fail sound and opening a fail window.
	/// </summary>
	IEnumerator CoShowLastAllCrack()
	{
		yield return new WaitForSeconds(0.5f);
		BlockBackData back = null;
		for( int i = 0; i < Global.blockMaxHCount; i++ )
		{
			for( int j = 0; j < Global.blockMaxWCount; j++ )
			{
				back = GetBlockBack(j, i);
				if (back != null)
				{
					// Both calls do nothing unless the cell has a crack, so uncracked cells pass
					// through untouched.
					PangPlant(j, i);
					PangRock(j, i);
				}
			}
		}
		yield return new WaitForSeconds(1.5f);
		// An event stage takes precedence over a bingo chapter. Each branch opens its window only
		// when no instance exists yet, so a repeat call does not stack windows.
		if(ManagerWorld._selectStageEventStage > 0)
		{
			Global.AudioPlay(Global._instanse._audioStageFail02, AudioPriority.eSystem);
			if (WindowStampFail.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowStampFail");
			}
		}
		else if(ManagerWorld._selectBingoChapter > 0)
		{
			Global.AudioPlay(Global._instanse._audioStageFail02, AudioPriority.eSystem);
			if (WindowBingoFail.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowBingoFail", true);
			}
		}
		else
		{
			Global.AudioPlay(Global._instanse._audioStageFail02, AudioPriority.eSystem);
			if (WindowFail.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowFail", true);
			}
		}
		yield return null;
	}
	/// <summary>
	/// Handles at most one plant per cracked cell, in the order plant, apple, key, duck, clock. It
	/// forces the count to 1 before OnPang, whatever hits remained.
	/// </summary>
	private void PangPlant(int in_indexX, int in_indexY)
	{
		BlockBackData back = GetBlockBack(in_indexX, in_indexY);
		if( back != null )
		{
			if( back._crack != null )
			{
				if (back._plant != null)
				{
					back._plant._count = 1;
					back._plant.OnPang();
				}
				else if (back._applePlant != null)
				{
					back._applePlant._count = 1;
					back._applePlant.OnPang();
				}
				else if (back._keyPlant != null)
				{
					back._keyPlant._count = 1;
					back._keyPlant.OnPang();
				}
				else if (back._duckPlant != null)
				{
					back._duckPlant._count = 1;
					back._duckPlant.OnPang();
				}
				else if (back._clockPlant != null)
				{
					back._clockPlant._count = 1;
					back._clockPlant.OnPang();
				}
			}
		}
	}
	/// <summary>
	/// Besides breaking every slime, it fully shows each orange's background and main image.
	/// </summary>
	public void AllSlimeRemove()
	{
		for (int i = 0; i < Global.blockMaxHCount; i++)
		{
			for (int j = 0; j < Global.blockMaxWCount; j++)
			{
				BlockBackData back = GetBlockBack(j, i);

				if (back != null)
				{
					if (back._slime != null)
					{
						back._slime.OnPang();
					}
					if (back._orange != null)
					{
						back._orange._imgBG.enabled = true;
						back._orange._imgMain.alpha = 1.0f;
					}
				}
			}
		}
	}
	/// <summary>
	/// All three time bomb variants, small and large included, receive the same count.
	/// </summary>
	public void SetAllTimeBombCount(int in_count)
	{
		foreach( var block in Block._listBlock )
		{
			if( block.Item == BlockItem.eTimeBomb || block.Item == BlockItem.eSmallTimeBomb || block.Item == BlockItem.eLargeTimeBomb )
			{
				block.SetCount(in_count);
			}
		}
	}
	/// <summary>
	/// Rocks and rock bombs get _effectPang cleared before breaking; a stone, checked last, is only
	/// forced to a count of 1.
	/// </summary>
	private void PangRock(int in_indexX, int in_indexY)
	{
		BlockBackData back = GetBlockBack(in_indexX, in_indexY);
		if (back != null)
		{
			if (back._crack != null)
			{
				if (back._rock != null)
				{
					back._rock._effectPang = false;
					back._rock._count = 1;
					back._rock.OnPang();
				}
				else if (back._rockBomb != null)
				{
					back._rockBomb._effectPang = false;
					back._rockBomb._count = 1;
					back._rockBomb.OnPang();
				}
				else if (back._rockLineBombH != null)
				{
					back._rockLineBombH._effectPang = false;
					back._rockLineBombH._count = 1;
					back._rockLineBombH.OnPang();
				}
				else if (back._rockLineBombV != null)
				{
					back._rockLineBombV._effectPang = false;
					back._rockLineBombV._count = 1;
					back._rockLineBombV.OnPang();
				}
				else if (back._rockRainbowBomb != null)
				{
					back._rockRainbowBomb._effectPang = false;
					back._rockRainbowBomb._count = 1;
					back._rockRainbowBomb.OnPang();
				}
				else if(back._stone != null)
				{
					back._stone._count = 1;
					back._stone.OnPang();
				}
			}
		}
	}
	/// <summary>
	/// Rebuilds the list from scratch with one entry per qualifying block, so a type appears once
	/// for every such block. Blocks under net plants or slime, special blocks and blocks carrying
	/// an item are left out.
	/// </summary>
	public void CreateListNoMoreMoveBlockType()
	{
		_listNoMoreMoveBlockType.Clear();
		for( int i = 0; i < Block._listBlock.Count; i++ )
		{
			var _hor = Block._listBlock[i]._indexX;
			var _ver = Block._listBlock[i]._indexY;
			var behind = GetBlockBack(_hor, _ver);

			if(behind._netPlants == null && behind._slime == null && CheckNormalBlock(Block._listBlock[i].Type) == true
					&& CheckSpecialBlockType(Block._listBlock[i].Type, Block._listBlock[i].Item, BlockCheckType.All) == false 
					&& (int)Block._listBlock[i].Item == 0)
			{
				_listNoMoreMoveBlockType.Add( Block._listBlock[i].Type );
			}
		}
	}
	/// <summary>
	/// Runs only while live slimes are below the stage maximum. The spawn chance is probCrateSlime
	/// out of 1000; for example, 250 gives 25%, since Random.Range(0, 1000) yields 0 to 999.
	/// </summary>
	public void CreateNextSlime()
	{
		if (Global._slimeLiveCount < _data.maxSlimeCount)
		{
			int prob = Random.Range(0, 1000);
			var create_slime_start = new List<Pos>();
			if( prob < _data.probCrateSlime)
			{
				for( int i = 0; i < Global.blockMaxHCount; ++i )
				{
					for( int j = 0; j < Global.blockMaxWCount; ++j )
					{
						var back = GetBlockBack(j, i);
						if( back != null )
						{
							// Candidates are slime start cells that do not already hold a slime.
							if (back._slimeStart && back._slime == null)
							{
								create_slime_start.Add(new Pos(back._indexX, back._indexY));					
							}
						}
					}
				}

				if( create_slime_start.Count == 0 ) 
					return;
				var start_pos = Random.Range(0, create_slime_start.Count);
				Pos pos = create_slime_start[start_pos];
				// The cell at y - 1 is inspected. If it is empty ground, the whole attempt
				// restarts, which also redraws the spawn chance. EmptySlimeStartCount caps these
				// consecutive restarts at 100.
				var create_slime_start_back = GetBlockBack(pos.x, pos.y - 1);
				if (EmptySlimeStartCount < 100
					&& create_slime_start_back._ground 
					&& create_slime_start_back._objBlock == null && create_slime_start_back._plant == null && create_slime_start_back._applePlant == null
					&& create_slime_start_back._keyPlant == null && create_slime_start_back._duckPlant == null
					&& create_slime_start_back._rock == null && create_slime_start_back._netPlants == null)
				{
					EmptySlimeStartCount++;
					CreateNextSlime();
					return;
				} 
				
				// Walks the column from the start row toward row 1. The first slime found gives a
				// 70% chance (rand < 700) of retrying elsewhere; otherwise it stops searching and
				// spawns anyway.
				for( int i = pos.y; i > 0; i-- )
				{
					var slime_back = GetBlockBack(pos.x, i);
					if (slime_back._slime != null)
					{
						int rand = Random.Range(0, 1000);
						if( rand < 700 )
						{
							CreateNextSlime();
							return;
						}
						break;
					}
				}

				// A successful spawn resets the retry counter.
				EmptySlimeStartCount = 0;
				Slime slime = MakeSlime(pos.x, pos.y);

				// A start of type 2 makes the new slime type 2; every other start keeps
				// MakeSlime's default.
				if( ManagerBlock._blockBack[pos.y, pos.x].slimeStart._slimeStartType == 2 )
				{
					slime.type = 2;
				}
			}				
		}
	}
	public void FadeOut()
	{
		StartCoroutine(coFadeOut());
	}
	/// <summary>
	/// Lowers every block's sprite alpha by four times Global._deltaTime each frame. It clamps at
	/// 0.5 and stops there, which takes 0.125 of accumulated delta time.
	/// </summary>
	IEnumerator coFadeOut()
	{
		float alpha = 1.0f;
		while(true)
		{
			alpha -= Global._deltaTime * 4;
			if( alpha < 0.5f )
			{
				alpha = 0.5f;
			}
			for( int i = 0; i < Block._listBlock.Count; i++ )
			{
				Block._listBlock[i]._spriteBody.alpha = alpha;
			}			
			if( alpha <= 0.5f )
			{
				break;
			}
			yield return null;
		}
		yield return null;
	}
	/// <summary>
	/// Any remaining vine flower of the given vineType cancels the check. Otherwise every vine of
	/// that type is flagged and set to PANG; with no such vines, nothing changes.
	/// </summary>
	public void CheckVineState(Block block, int vineType)
	{
		var block_list = new List<Block>();
		for (int i = 0; i < Global.blockMaxHCount; i++)
		{
			for (int j = 0; j < Global.blockMaxWCount; j++)
			{
				var back = GetBlockBack(j, i);
				if (back != null)
				{
					if( back._objBlock != null )
					{
						if( back._objBlock.Type == BlockType.blockVineFlower && back._objBlock.vineType == vineType)
						{
							return;
						}
						else if( back._objBlock.Type == BlockType.blockVine && back._objBlock.vineType == vineType)
						{
							block_list.Add(back._objBlock);
						}
					}
				}
			}
		}
		if( block_list.Count != 0 )
		{
			foreach( var b in block_list )
			{
				b.checkVineCanPang = true;
				b.State = BlockState.PANG;
			}
		}
	}
}

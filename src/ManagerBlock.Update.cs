/*
 * Runs the block board once per frame. In edit state, a two-finger drag builds up in touchPos and
 * shifts the board one step for every 10 units. In play state, every cell's blocks are updated,
 * ground movement and pang checks run, Fire1 presses and releases are handled, and subState moves
 * through input, move and event, with a hint timer that calls CheckMatchBlock once the board has
 * been settled for 3 seconds. CheckState is the shared test for a settled board. PangCheckSwitch
 * decides whether swapping two blocks yields a result. A decaying ground shake plays while
 * noizeGroundTimer is positive.
 */
using UnityEngine;

public partial class ManagerBlock : MonoBehaviour
{
	private void Update()
	{
		if (ManagerGame.State == GameState.eEdit)
		{
			if (Global._touching && Global._touchCount == 2)
			{
				// The drag is scaled by screen width over 95, so a full-width drag adds 95 units.
				// Example: on a 950 px wide screen, a 100 px drag adds 100/10 = 10 units, which is
				// exactly one step.
				this.touchPos += Global._mouseDeltaPos / ((float)Screen.width / 95f);
				// The else-if chain allows at most one move per frame, and horizontal moves win
				// over vertical. Only 10 is subtracted, not reset, so leftover drag carries into
				// later frames.
				if (this.touchPos.x > 10f)
				{
					this.MoveRight();
					this.touchPos.x -= 10f;
				}
				else if (this.touchPos.x < -10f)
				{
					this.MoveLeft();
					this.touchPos.x += 10f;
				}
				else if (this.touchPos.y > 10f)
				{
					this.MoveUP();
					this.touchPos.y -= 10f;
				}
				else if (this.touchPos.y < -10f)
				{
					this.MoveDown();
					this.touchPos.y += 10f;
				}
			}
		}
		else if (ManagerGame.State == GameState.ePlay)
		{
			// The count is cleared before the per-cell pass, and CheckState compares it with
			// Block._listBlock.Count.
			Block._waitCount = 0;
			// Rows and columns are walked from the highest index down to 0. Both the resident
			// _objBlock and the _tempObjBlock of each cell get UpdateBlock.
			for (int row = Global.blockMaxHCount - 1; row >= 0; row--)
			{
				for (int col = Global.blockMaxWCount - 1; col >= 0; col--)
				{
					Block block = ManagerBlock._blockBack[row, col]._objBlock;
					if (null != block)
					{
						block.UpdateBlock();
					}
					block = ManagerBlock._blockBack[row, col]._tempObjBlock;
					if (null != block)
					{
						block.UpdateBlock();
					}
				}
			}
			if (this.MoveCheck())
			{
				this.MoveGround();
			}
			// _pangCheck is a one-shot request that is cleared after it is handled. If it arrives
			// during input, the state moves to eMove in battle mode and to eItemEvent otherwise.
			if (this._pangCheck)
			{
				bool pangFound = this.PangCheck();
				if (this.subState == SubState.eInput)
				{
					if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
					{
						this.subState = SubState.eMove;
					}
					else
					{
						this.subState = SubState.eItemEvent;
					}
				}
				this._pangCheck = false;
			}
			// A press during input clears the shown match list and blocks move checking. A release
			// during input turns the flash off and re-enables it. Any release resets the hint
			// timer to 0.
			if (Input.GetButtonDown("Fire1") && this._subState == SubState.eInput)
			{
				this.ClearMatchList();
				this._checkMoveBlcok = false;
			}
			if (Input.GetButtonUp("Fire1"))
			{
				if (this._subState == SubState.eInput)
				{
					this.OffBlockFlash();
					this._checkMoveBlcok = true;
				}
				this.checkMatchTimer = 0f;
			}
			if (ManagerGame.State == GameState.ePlay)
			{
				switch (ManagerBlock.instanse.subState)
				{
				case SubState.eNone:
					this.checkMatchTimer = 0f;
					break;
				case SubState.eInput:
					// The timer only grows while it is 0 or more, the board is settled, a match is
					// flagged, and no window, item use, stage clear, open door or battle event is
					// active. Example: at 60 fps it passes 3.0 after about 181 frames.
					if (this.checkMatchTimer >= 0f && this.CheckState() && WindowNoMoreMove.instance == null && this.checkMatchBlock && !ManagerGame.instanse.isStageClear && ManagerUseItem.instance == null && !Door._doorOpen && !ManagerBlock._battleEventCo)
					{
						this.checkMatchTimer += Global._deltaTime;
					}
					if ((double)this.checkMatchTimer > 3.0 && this.CheckState())
					{
						// Setting -1 stops the timer from growing, so the hint fires once. It
						// stays stopped until a Fire1 release or a non-input substate resets it to
						// 0.
						this.checkMatchTimer = -1f;
						this.CheckMatchBlock(0);
					}
					break;
				case SubState.eMove:
					// The move phase ends only when the board is settled, no further pang is
					// found, no BlockBomb is live and the stage is not cleared.
					if (this.CheckState() && !this.PangCheck() && BlockBomb._liveCount == 0 && !ManagerGame.instanse.isStageClear)
					{
						ManagerBlock.instanse.subState = SubState.eEvent;
					}
					this.checkMatchTimer = 0f;
					break;
				case SubState.eEvent:
					this.checkMatchTimer = 0f;
					this.seedCountInTurn = 0;
					break;
				}
			}
		}
		// The shake always centres on _initGroundPos shifted by moveWay times _blockInterval. When
		// the timer reaches 0 the ground snaps to that base and Update returns.
		if ((double)this.noizeGroundTimer > 0.0)
		{
			this.noizeGroundTimer -= Global._deltaTime;
			Vector3 groundPos = this._initGroundPos;
			groundPos.x += (float)Global.moveWay * Global._blockInterval;
			if ((double)this.noizeGroundTimer <= 0.0)
			{
				this._groundMoveTransform.localPosition = groundPos;
				return;
			}
			float timer = this.noizeGroundTimer;
			Vector3 offset = Vector3.zero;
			// An offset is applied only in the last second. Both axes are sine waves (7 Hz and 6
			// Hz, with amplitudes 6 and 5) scaled by the remaining time, so they fade linearly to
			// 0. Example: at timer 0.5 the x amplitude is 3.
			if ((double)timer <= 1.0)
			{
				float shakeX = Mathf.Sin(6.28318f * timer * 7f) * 6f;
				offset.x = shakeX * timer / 1f;
			}
			if ((double)timer <= 1.0)
			{
				float shakeY = Mathf.Sin(6.28318f * timer * 6f + 0.4f) * 5f;
				offset.y = shakeY * timer / 1f;
			}
			this._groundMoveTransform.localPosition = offset + groundPos;
		}
	}

	/// <summary>
	/// Returns true only when every listed block is counted as waiting, this has held for more than
	/// 10 frames, and no bomb block is live. Battle mode also needs UnitFlyItem._countBlock to be
	/// 0. Example: counts first match at frame 100, so _lastFrame is 99, and the result is true
	/// from frame 110 (110 - 99 = 11 &gt; 10).
	/// </summary>
	public bool CheckState()
	{
		if (Block._waitCount != Block._listBlock.Count)
		{
			// Each call in which the counts differ records the frame, so any movement restarts the
			// 10-frame wait.
			this._lastFrame = Time.frameCount;
		}
		if (Block._waitCount == Block._listBlock.Count && Time.frameCount - this._lastFrame > 10 && Block._liveBombBlock == 0)
		{
			if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
			{
				if (UnitFlyItem._countBlock == 0)
				{
					return true;
				}
				return false;
			}
			else
			{
				return true;
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Fails at once when the stage is cleared with the door open. On a settled board with no live
	/// BlockBomb, it rebuilds the match list. Finding a match returns true, and also shows the
	/// match when opt is 0. Finding none opens the no-more-move window and returns false. A board
	/// that is not settled returns false without the window.
	/// </summary>
	private bool CheckMatchBlock(int opt = 0)
	{
		if (ManagerGame.instanse.isStageClear && Door._doorOpen)
		{
			return false;
		}
		if (this.CheckState() && BlockBomb._liveCount == 0)
		{
			this.ClearMatchList();
			if (this.SearchMatchBlock(0))
			{
				if (opt == 0)
				{
					this.ShowMatchBlock();
				}
				return true;
			}
			ManagerGameUI.instanse.CreateNoMoreMoveWindow();
		}
		return false;
	}

	/// <summary>
	/// Looks at the cell in_offset columns away through GetBlockBackCheckExtend. Its _objBlock
	/// counts only if it is inside maxWCount, not SkipPang, in eNormal state, the same Type as
	/// in_cur, not already marked, not one of the excluded types or animal items, and passes
	/// CheckNormalBlock. An accepted block is appended to _checkListW and marked so no scan counts
	/// it twice.
	/// </summary>
	private bool PangCheckLocalW(Block in_cur, int in_x, int in_y, int in_offset)
	{
		Block block = null;
		if (ManagerBlock.GetBlockBackCheckExtend(in_x, in_y, in_offset, 0) != null)
		{
			block = ManagerBlock.GetBlockBackCheckExtend(in_x, in_y, in_offset, 0)._objBlock;
		}
		if (block != null && block._indexX < Global.maxWCount && !block.SkipPang && block.State == BlockState.eNormal && in_cur.Type == block.Type && !block._tempCheckW && block.Type != BlockType.blockKey && block.Type != BlockType.blockDoll && block.Type != BlockType.blockApple && block.Type != BlockType.blockClock && block.Type != BlockType.blockCherry5 && block.Type != BlockType.blockCherry10 && block.Item != BlockItem.blockBear && block.Item != BlockItem.blockKangaroo && block.Item != BlockItem.blockRabbit && block.Item != BlockItem.blockTiger && block.Item != BlockItem.blockWildpig && block.Item != BlockItem.blockWolf && CheckNormalBlock(block.Type))
		{
			this._checkListW.Add(block);
			block._tempCheckW = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same test as PangCheckLocalW but along rows: the offset is applied to y and checked against
	/// maxHCount, and results go to _checkListH and _tempCheckH.
	/// </summary>
	private bool PangCheckLocalH(Block in_cur, int in_x, int in_y, int in_offset)
	{
		Block block = null;
		if (ManagerBlock.GetBlockBackCheckExtend(in_x, in_y, 0, in_offset) != null)
		{
			block = ManagerBlock.GetBlockBackCheckExtend(in_x, in_y, 0, in_offset)._objBlock;
		}
		if (block != null && block._indexY < Global.maxHCount && !block.SkipPang && block.State == BlockState.eNormal && in_cur.Type == block.Type && !block._tempCheckH && block.Type != BlockType.blockKey && block.Type != BlockType.blockDoll && block.Type != BlockType.blockApple && block.Type != BlockType.blockClock && block.Type != BlockType.blockCherry5 && block.Type != BlockType.blockCherry10 && block.Item != BlockItem.blockBear && block.Item != BlockItem.blockKangaroo && block.Item != BlockItem.blockRabbit && block.Item != BlockItem.blockTiger && block.Item != BlockItem.blockWildpig && block.Item != BlockItem.blockWolf && CheckNormalBlock(block.Type))
		{
			this._checkListH.Add(block);
			block._tempCheckH = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The checks run in this order: rainbow pairs, then bomb plus bomb, then line plus line, then
	/// line plus bomb, and only then an ordinary match test. A special pairing turns one or both
	/// Items into a switch-effect item and returns true without checking the board.
	/// </summary>
	public bool PangCheckSwitch(Block in_blockA, Block in_blockB)
	{
		// For a rainbow, the swap is refused when the partner is a special type by
		// CheckSpecialBlockType, or one of the skill, HP, time-bomb or cherry types listed. Two
		// rainbows become eCleanRainbow plus a dummy. A bomb partner makes eTwinRainbow, and a
		// line partner makes eChangeRainbow, each carrying the partner's Type in _rainbowPangType.
		// Any case not refused returns true.
		if (in_blockA.Type == BlockType.blockRainbow || in_blockB.Type == BlockType.blockRainbow)
		{
			if (in_blockA.Type == BlockType.blockRainbow && CheckSpecialBlockType(in_blockB.Type, in_blockB.Item, BlockCheckType.Type))
			{
				return false;
			}
			if (in_blockB.Type == BlockType.blockRainbow && CheckSpecialBlockType(in_blockA.Type, in_blockA.Item, BlockCheckType.Type))
			{
				return false;
			}
			if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Type == BlockType.blockRainbow)
			{
				in_blockA.Item = BlockItem.eCleanRainbow;
				in_blockA._skipDestroy = true;
				in_blockB.Item = BlockItem.eSwitchDummy;
			}
			else
			{
				if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Type == BlockType.blockSkill01)
				{
					return false;
				}
				if (in_blockA.Type == BlockType.blockSkill01 && in_blockB.Type == BlockType.blockRainbow)
				{
					return false;
				}
				if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Type == BlockType.blockHP20)
				{
					return false;
				}
				if (in_blockA.Type == BlockType.blockHP20 && in_blockB.Type == BlockType.blockRainbow)
				{
					return false;
				}
				if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Type == BlockType.blockHP50)
				{
					return false;
				}
				if (in_blockA.Type == BlockType.blockHP50 && in_blockB.Type == BlockType.blockRainbow)
				{
					return false;
				}
				if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Item == BlockItem.eBomb)
				{
					in_blockA.Item = BlockItem.eTwinRainbow;
					in_blockA._rainbowPangType = in_blockB.Type;
					in_blockB.Item = BlockItem.eSwitchDummy;
				}
				else if (in_blockB.Type == BlockType.blockRainbow && in_blockA.Item == BlockItem.eBomb)
				{
					in_blockB.Item = BlockItem.eTwinRainbow;
					in_blockB._rainbowPangType = in_blockA.Type;
					in_blockA.Item = BlockItem.eSwitchDummy;
				}
				else if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Item == BlockItem.eLineH)
				{
					in_blockA.Item = BlockItem.eChangeRainbow;
					in_blockA._rainbowPangType = in_blockB.Type;
				}
				else if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Item == BlockItem.eLineV)
				{
					in_blockA.Item = BlockItem.eChangeRainbow;
					in_blockA._rainbowPangType = in_blockB.Type;
				}
				else if (in_blockB.Type == BlockType.blockRainbow && in_blockA.Item == BlockItem.eLineH)
				{
					in_blockB.Item = BlockItem.eChangeRainbow;
					in_blockB._rainbowPangType = in_blockA.Type;
				}
				else if (in_blockB.Type == BlockType.blockRainbow && in_blockA.Item == BlockItem.eLineV)
				{
					in_blockB.Item = BlockItem.eChangeRainbow;
					in_blockB._rainbowPangType = in_blockA.Type;
				}
				else if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Item == BlockItem.eNone)
				{
					in_blockA._rainbowPangType = in_blockB.Type;
					in_blockB._firstPang = true;
				}
				else if (in_blockA.Item == BlockItem.eNone && in_blockB.Type == BlockType.blockRainbow)
				{
					in_blockB._rainbowPangType = in_blockA.Type;
					in_blockA._firstPang = true;
				}
				else if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Item == BlockItem.eTimeBomb)
				{
					return false;
				}
				else if (in_blockA.Item == BlockItem.eTimeBomb && in_blockB.Type == BlockType.blockRainbow)
				{
					return false;
				}
				else if (in_blockA.Item == BlockItem.eSmallTimeBomb && in_blockB.Type == BlockType.blockRainbow)
				{
					in_blockB._rainbowPangType = in_blockA.Type;
					return true;
				}
				else if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Item == BlockItem.eSmallTimeBomb)
				{
					in_blockA._rainbowPangType = in_blockB.Type;
					return true;
				}
				else if (in_blockA.Item == BlockItem.eLargeTimeBomb && in_blockB.Type == BlockType.blockRainbow)
				{
					in_blockB._rainbowPangType = in_blockA.Type;
					return true;
				}
				else if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Item == BlockItem.eLargeTimeBomb)
				{
					in_blockA._rainbowPangType = in_blockB.Type;
					return true;
				}
				else if (in_blockA.Type == BlockType.blockCherry10 && in_blockB.Type == BlockType.blockRainbow)
				{
					return false;
				}
				else if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Type == BlockType.blockCherry10)
				{
					return false;
				}
				else if (in_blockA.Type == BlockType.blockCherry5 && in_blockB.Type == BlockType.blockRainbow)
				{
					return false;
				}
				else if (in_blockA.Type == BlockType.blockRainbow && in_blockB.Type == BlockType.blockCherry5)
				{
					return false;
				}
				else if (in_blockA.Type == BlockType.blockRainbow && CheckNormalBlock(in_blockB.Type))
				{
					in_blockA._rainbowPangType = in_blockB.Type;
				}
				else if (in_blockB.Type == BlockType.blockRainbow && CheckNormalBlock(in_blockA.Type))
				{
					in_blockB._rainbowPangType = in_blockA.Type;
				}
			}
			return true;
		}
		// Black blocks are excluded from the combo. In a normal stage (not edit, no tool,
		// _selectStageEx below 0) whose chapter mission asks for this combo, the counter is raised
		// from 0 to 1 and the collect UI is removed.
		if (in_blockA.Item == BlockItem.eBomb && in_blockB.Item == BlockItem.eBomb && !CheckBlackBlock(in_blockA) && !CheckBlackBlock(in_blockB))
		{
			in_blockA.Item = BlockItem.eSwitchBomb;
			in_blockB.Item = BlockItem.eSwitchDummy;
			if (ManagerGame.State != GameState.eEdit && ManagerTool.instanse == null && MonoSingleton<ManagerData>.Instance._chapterMissionData[ManagerWorld._selectChapter]._missionType == ChapterMissionType.eCollectionSwitchDoubleBomb && ManagerWorld._selectStageEx < 0)
			{
				if (Global._switchDoubleBombPangCount.Value == 0)
				{
					Global._switchDoubleBombPangCount.Value = 1;
				}
				ManagerGameUI.instanse.RemoveCollectUI();
			}
			return true;
		}
		if ((in_blockA.Item == BlockItem.eLineH || in_blockA.Item == BlockItem.eLineV) && (in_blockB.Item == BlockItem.eLineH || in_blockB.Item == BlockItem.eLineV) && !CheckBlackBlock(in_blockA) && !CheckBlackBlock(in_blockB))
		{
			// The roles are fixed by argument order: A always becomes the vertical sweep and B the
			// horizontal one, whatever their original orientations.
			in_blockA.Item = BlockItem.eSwitchLineV;
			in_blockB.Item = BlockItem.eSwitchLineH;
			if (ManagerGame.State != GameState.eEdit && ManagerTool.instanse == null && MonoSingleton<ManagerData>.Instance._chapterMissionData[ManagerWorld._selectChapter]._missionType == ChapterMissionType.eCollecttionCrossLineBomb && ManagerWorld._selectStageEx < 0)
			{
				if (Global._crossLineBombPangCount.Value == 0)
				{
					Global._crossLineBombPangCount.Value = 1;
				}
				ManagerGameUI.instanse.RemoveCollectUI();
			}
			return true;
		}
		if (((in_blockA.Item == BlockItem.eLineH || in_blockA.Item == BlockItem.eLineV) && in_blockB.Item == BlockItem.eBomb || (in_blockB.Item == BlockItem.eLineH || in_blockB.Item == BlockItem.eLineV) && in_blockA.Item == BlockItem.eBomb) && !CheckBlackBlock(in_blockA) && !CheckBlackBlock(in_blockB))
		{
			in_blockA._pangRemoveDelay = 1f;
			in_blockB._pangRemoveDelay = 1f;
			in_blockA.Item = BlockItem.eSwitchLargeLineV;
			in_blockB.Item = BlockItem.eSwitchLargeLineH;
			return true;
		}
		// The ordinary case temporarily swaps the indices and grid entries so the scans see the
		// board after the swap. Each count starts at 1 for the moved block itself, and each
		// direction scans at most 9 cells, stopping at the first cell that fails. Example: A moved
		// beside two same-type blocks on its right gives countW 3, which is a match.
		bool matched = false;
		int indexX = in_blockA._indexX;
		int indexY = in_blockA._indexY;
		in_blockA._indexX = in_blockB._indexX;
		in_blockA._indexY = in_blockB._indexY;
		in_blockB._indexX = indexX;
		in_blockB._indexY = indexY;
		ManagerBlock.GetBlockBack(in_blockA._indexX, in_blockA._indexY, 0, 0)._objBlock = in_blockA;
		ManagerBlock.GetBlockBack(in_blockB._indexX, in_blockB._indexY, 0, 0)._objBlock = in_blockB;
		foreach (Block block in Block._listBlock)
		{
			block._tempCheckW = false;
			block._tempCheckH = false;
		}
		int countH = 1;
		int countW = 1;
		in_blockA._tempCheckH = true;
		for (int i = 1; i < 10; i++)
		{
			if (!this.PangCheckLocalH(in_blockA, in_blockA._indexX, in_blockA._indexY, i))
			{
				break;
			}
			countH++;
		}
		for (int j = 1; j < 10; j++)
		{
			if (!this.PangCheckLocalH(in_blockA, in_blockA._indexX, in_blockA._indexY, -j))
			{
				break;
			}
			countH++;
		}
		in_blockA._tempCheckW = true;
		for (int k = 1; k < 10; k++)
		{
			if (!this.PangCheckLocalW(in_blockA, in_blockA._indexX, in_blockA._indexY, k))
			{
				break;
			}
			countW++;
		}
		for (int l = 1; l < 10; l++)
		{
			if (!this.PangCheckLocalW(in_blockA, in_blockA._indexX, in_blockA._indexY, -l))
			{
				break;
			}
			countW++;
		}
		if (countW >= 3 || countH >= 3)
		{
			in_blockA._firstPang = true;
			matched = true;
		}
		// B is tested only if A did not match, so at most one of the two gets _firstPang.
		if (!matched)
		{
			foreach (Block block2 in Block._listBlock)
			{
				block2._tempCheckW = false;
				block2._tempCheckH = false;
			}
			countH = 1;
			countW = 1;
			in_blockB._tempCheckH = true;
			for (int m = 1; m < 10; m++)
			{
				if (!this.PangCheckLocalH(in_blockB, in_blockB._indexX, in_blockB._indexY, m))
				{
					break;
				}
				countH++;
			}
			for (int n = 1; n < 10; n++)
			{
				if (!this.PangCheckLocalH(in_blockB, in_blockB._indexX, in_blockB._indexY, -n))
				{
					break;
				}
				countH++;
			}
			in_blockB._tempCheckW = true;
			for (int p = 1; p < 10; p++)
			{
				if (!this.PangCheckLocalW(in_blockB, in_blockB._indexX, in_blockB._indexY, p))
				{
					break;
				}
				countW++;
			}
			for (int q = 1; q < 10; q++)
			{
				if (!this.PangCheckLocalW(in_blockB, in_blockB._indexX, in_blockB._indexY, -q))
				{
					break;
				}
				countW++;
			}
			if (countW >= 3 || countH >= 3)
			{
				in_blockB._firstPang = true;
				matched = true;
			}
		}
		// Swapping back restores both indices and grid cells. The _checkList entries, _tempCheck
		// marks and _firstPang set here remain afterwards.
		indexX = in_blockA._indexX;
		indexY = in_blockA._indexY;
		in_blockA._indexX = in_blockB._indexX;
		in_blockA._indexY = in_blockB._indexY;
		in_blockB._indexX = indexX;
		in_blockB._indexY = indexY;
		ManagerBlock.GetBlockBack(in_blockA._indexX, in_blockA._indexY, 0, 0)._objBlock = in_blockA;
		ManagerBlock.GetBlockBack(in_blockB._indexX, in_blockB._indexY, 0, 0)._objBlock = in_blockB;
		return matched;
	}

	/// <summary>
	/// Sorts by descending _itemMakePriority. Example: priorities 3 and 5 give 1 for (3, 5), so the
	/// priority-5 block comes first. Equal priorities return 0.
	/// </summary>
	private static int CompareBlockItem(Block a, Block b)
	{
		if (a._itemMakePriority < b._itemMakePriority)
		{
			return 1;
		}
		if (a._itemMakePriority > b._itemMakePriority)
		{
			return -1;
		}
		return 0;
	}
}

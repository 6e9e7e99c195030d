/*
 * Runs the board's end-of-turn steps as one Unity coroutine, in a fixed order: countdown items
 * (time bombs, apple bombs, seeds), plant-pot growth, water spread, a new crack set with bonus
 * blocks once every crack is gone, lava advance, slime movement, then a pending scroll shift. Most
 * steps are skipped when Door.instanse is null or its IsCrear() returns true, and they share state
 * through Global statics and the ManagerGame, Door and LavaSign singletons. After the steps it
 * waits until CheckState() passes, runs the battle subroutine inline in battle mode, and only then
 * sets subState to eNone. CallCoEventBattleSub starts that subroutine on its own, outside this
 * sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public partial class ManagerBlock : MonoBehaviour {

	IEnumerator CoEvent(){
		// With no moves left, every turn step is skipped and the state goes straight back to
		// eInput.
		if (Global._moveCount.Value <= 0) {
			subState = SubState.eInput;
			yield break;
		}
		if (Door.instanse != null && !Door.instanse.IsCrear()) // 스테이지 클리어 구역이 아니라면 
		{
			
			// This records that at least one time bomb ticked, so the count sound after the loop
			// plays once per turn rather than once per bomb.
			bool decDynamiteCount = false;
			for (int y = 0; y < Global.blockMaxHCount; y++) {
				for (int x = 0; x < Global.blockMaxWCount; x++) {
					if (GetBlockBack(x, y)._objBlock != null) {
						if (GetBlockBack(x, y)._objBlock.Item == BlockItem.eTimeBomb || GetBlockBack(x, y)._objBlock.Item == BlockItem.eSmallTimeBomb || GetBlockBack(x, y)._objBlock.Item == BlockItem.eLargeTimeBomb) {
							decDynamiteCount =  true;
							// All three time-bomb sizes count down by one each turn. When the
							// returned count reaches zero or below, the stage is flagged as failed
							// and an explosion effect is placed on that cell.
							if (GetBlockBack(x, y)._objBlock.DecCount(1) <= 0) {
								ManagerGame.instanse.stageFailTimeBomb = true;
								EffectBomb eb = NGUITools.AddChild(instanse._anchorBlock, instanse._effectBomb).GetComponent<EffectBomb>();
								eb.transform.localPosition = GetPosByIndex(x,y);
								noizeGroundTimer = 1f;
							} 
						} else if (GetBlockBack(x, y)._objBlock.Item == BlockItem.eAppleBomb) {
							if (GetBlockBack(x, y)._objBlock.DecCount(1) <= 0) {
								// At zero, the apple bomb cell is rebuilt through MakeBlockApple
								// and the explosion effect is placed on the new block's world
								// position.
								Block block = instanse.MakeBlockApple(x, y, -3);

								Global.AudioPlay(Global._instanse._audioBomb, AudioPriority.eCreateItem);
								EffectBomb eb = NGUITools.AddChild(instanse._anchorBlock, instanse._effectBomb).GetComponent<EffectBomb>();
								eb.transform.position = block.transform.position;
								
								// The cell scan pauses for one frame after each apple bomb goes
								// off, so several bombs going off in one turn are spread over
								// several frames.
								yield return null;
								instanse.appleBombCount--;
							}  else {
								Global.AudioPlay(Global._instanse._audioDynamiteCount, AudioPriority.eSideEffect);
							}
						} else if (GetBlockBack(x, y)._objBlock.Item == BlockItem.eSeed) {
							if (GetBlockBack(x, y)._objBlock.DecCount(1) <= 0) {
								Vector3 effectPosition = Vector3.zero;
								// The seed's count, and for apple seeds its _bonusCount, are read
								// before the plant is created at the same cell.
								int seedCount = GetBlockBack(x, y)._objBlock.seedCount;
								if (GetBlockBack(x, y)._objBlock.seedType == SeedType.BERRY) {
									Plant plant = MakePlant(x, y, seedCount, true);
									effectPosition = plant.gameObject.transform.position;
								}
								else if (GetBlockBack(x, y)._objBlock.seedType == SeedType.APPLE) {
									int seedBonusCount = GetBlockBack(x, y)._objBlock._bonusCount;
									ApplePlant plant = MakeApplePlant(x, y, seedCount, true);
									// A seed without its own bonus draws a random entry from
									// listAppleSeedProb and removes it. For example, [1,2,2]
									// drawing index 2 gives 2 and leaves [1,2], so values are used
									// up without replacement. An empty pool gives 1.
									if (seedBonusCount == 0) {
										if (listAppleSeedProb.Count > 0) {
											int randBonusCount = UnityEngine.Random.Range(0, listAppleSeedProb.Count);
											plant._bonusCount = listAppleSeedProb[randBonusCount];
											listAppleSeedProb.Remove(listAppleSeedProb [randBonusCount]);
										} else {
											plant._bonusCount = 1;
										}
									} else {
										plant._bonusCount = seedBonusCount;
									}

									effectPosition = plant.gameObject.transform.position;
									// These two counters move in step: one more apple seed has
									// grown and one fewer remains to be planted.
									AppleSeedCount ++;
									AppleSeedToPlantCount --;
								}


								Global.AudioPlay(Global._instanse._audioPlant[0], AudioPriority.eSideEffect);
								EffectBomb eb = NGUITools.AddChild(instanse._anchorBlock, instanse._effectBomb).GetComponent<EffectBomb>();
								eb.transform.position = effectPosition;
								
								yield return null;
								instanse.blockSeedCount--;
							} else {
								Global.AudioPlay(Global._instanse._audioDynamiteCount, AudioPriority.eSideEffect);
							}
						}
					}
				}
			}
			// The tick sound and the failure sound exclude each other. Once the time-bomb fail
			// flag is set, only the failure sound plays.
			if (decDynamiteCount && !ManagerGame.instanse.stageFailTimeBomb) {
				Global.AudioPlay(Global._instanse._audioDynamiteCount, AudioPriority.eSideEffect);
			}
			if (ManagerGame.instanse.stageFailTimeBomb) {
				Global.AudioPlay(Global._instanse._audioDynamiteFail, AudioPriority.eSideEffect);
			}
		}
		// Growth also stops once the stage is marked clear.
		if (Door.instanse != null && !Door.instanse.IsCrear() && !ManagerGame.instanse.isStageClear) // 스테이지 클리어 구역이 아니라면 
		{
			bool grow = false;
			for(int y = 0; y < Global.blockMaxHCount; y++) {
				for(int x = 0; x < Global.blockMaxWCount; x++) {
					BlockBackData back = GetBlockBack(x, y);
					if(back != null) {
						if(back._objBlock != null) {
							if(back._objBlock.Type == BlockType.plantPot || back._objBlock.Type == BlockType.applePlantPot || back._objBlock.Type == BlockType.keyPlantPot) {
								// A pot grows one step only while 0 < _pangCount <
								// _limitPangCount, either when not _pang, or when _pang with
								// _startPot set (which is then cleared). With limit 3 and count 1
								// it becomes 2. A pot at 0 or at the limit never grows here and
								// just has _pang reset.
								if(!back._objBlock._pang && back._objBlock._pangCount > 0 && back._objBlock._pangCount < back._objBlock._limitPangCount) {
									back._objBlock._pangCount ++;
									back._objBlock.GrowAnimation();
									grow = true;
								} else if(back._objBlock._pang && back._objBlock._startPot && back._objBlock._pangCount > 0 && back._objBlock._pangCount < back._objBlock._limitPangCount) {
									back._objBlock._pangCount ++;
									back._objBlock.GrowAnimation();
									grow = true;
									back._objBlock._startPot = false;
								} else {
									back._objBlock._pang = false;
								}
							}
						}
					}
				}
			}
			if(grow) {
				Global.AudioPlay(Global._instanse._audioDynamiteCount, AudioPriority.eSideEffect);
				
			}
		}
		// Because && binds tighter than ||, this skips water when both lists are empty, when
		// _waterCrash is set, or when the door reports IsCrear(). With both water and makers
		// present, a coin flip picks between spawning water next to a random maker and WaterLog()
		// with a 0.3 s wait. A maker with no free side falls back to WaterLog().
		if (_listWater.Count == 0 && _listWaterMaker.Count == 0 || Global._waterCrash || (Door.instanse != null && Door.instanse.IsCrear())) {
			// do nothing 
		} else if(_listWater.Count != 0 && _listWaterMaker.Count != 0) {
			int rand = UnityEngine.Random.Range(0, 2);
			if(rand == 0) {
				int index = UnityEngine.Random.Range(0, _listWaterMaker.Count);
				List<Vector2> listSideBlock = CheckWaterMakerSide(_listWaterMaker[index]._indexX, _listWaterMaker[index]._indexY);
				if(listSideBlock.Count != 0) {
					int blockIndex = UnityEngine.Random.Range(0, listSideBlock.Count);
					MakeWater((int)listSideBlock[blockIndex].x, (int)listSideBlock[blockIndex].y, true);
				} else {
					WaterLog();
					yield return new WaitForSeconds(0.3f);
				}
			} else {
				WaterLog();
				yield return new WaitForSeconds(0.3f);
			}
		} else if(_listWater.Count > 0 && _listWaterMaker.Count == 0) {
			WaterLog();
			yield return new WaitForSeconds(0.3f);
		} else if(_listWater.Count == 0 && _listWaterMaker.Count > 0) {
			// With makers but no water yet, a random maker spawns water on a random free side. If
			// it has no free side, nothing happens this turn.
			int index = UnityEngine.Random.Range(0, _listWaterMaker.Count);
			List<Vector2> listSideBlock = CheckWaterMakerSide(_listWaterMaker[index]._indexX, _listWaterMaker[index]._indexY);
			if(listSideBlock.Count != 0) {
				int blockIndex = UnityEngine.Random.Range(0, listSideBlock.Count);
				MakeWater((int)listSideBlock[blockIndex].x, (int)listSideBlock[blockIndex].y, true);
			}
		}
		yield return null;

		bool result = false;
		bool createCrack = false;
		// A new crack set is made only after every crack is gone. When _crackIndex + 1 reaches
		// _maxMoveBonusSetCount, the last move bonus is added to the move count instead and crack
		// making stops for good. For example, with a max of 3 and an index of 2, move[3] is added.
		if(_listCrack.Count == 0 && Global._makeCrack) {
			if(Global._crackIndex + 1>= Global._maxMoveBonusSetCount) {
				Global._moveCount.Value += _data.move[Global._crackIndex + 1];
				Global._makeCrack = false;
			} else {
				Global._crackIndex ++;
				List<Block> listCrackIndex = new List<Block>();
				// i walks _data.item in the same row-major order as the loops, so cell (x, y)
				// reads item y * blockMaxWCount + x.
				int i = 0;
				for(int y = 0; y < Global.blockMaxHCount; y ++) {
					for(int x = 0; x < Global.blockMaxWCount; x ++) {
						XMLBlockItem item = _data.item[i];

						// The crack's count comes straight from this set's entry for the cell.
						if(item.crack[Global._crackIndex] > 0) // 현재 크랙 인덱스에 지정된 곳에 크랙을 생성 할 때 
						{
							_blockBack[y, x]._crack = null;
							Crack crack = NGUITools.AddChild(_anchorBlock, _objCrack.gameObject).GetComponent<Crack>();
							crack.transform.localPosition = GetPosByIndex(x, y);
							crack._count = item.crack[Global._crackIndex];
							crack._indexY = y;
							crack._indexX = x;
							crack.Reflesh();
							_listCrack.Add(crack);
							_blockBack[y, x]._crack = crack;
							createCrack = true;

							//점프 
							if(_blockBack[y, x]._objBlock != null && CheckNormalBlock(_blockBack[y, x]._objBlock.Type) && _blockBack[y, x]._objBlock.Item == BlockItem.eNone) {
								// Only normal blocks without an item start jumping, and only these
								// become candidates for bonus apples, clocks, collect labels or
								// cherries below.
								_blockBack[y, x]._objBlock.JummpStart();
								listCrackIndex.Add(_blockBack[y, x]._objBlock);
							}

							// The crack is still made under plants and rocks, but its sprite is
							// hidden.
							if(_blockBack[y, x]._plant != null || _blockBack[y, x]._applePlant != null || _blockBack[y, x]._keyPlant != null ||
							   _blockBack[y, x]._clockPlant != null || _blockBack[y, x]._duckPlant != null || _blockBack[y, x]._rock != null ||
							   _blockBack[y, x]._rockBomb != null || _blockBack[y, x]._rockLineBombH != null || _blockBack[y, x]._rockLineBombV != null ||
							   _blockBack[y, x]._rockRainbowBomb != null) {
								crack._sprite.gameObject.SetActive(false);
							}
							result = true;
						}
						i ++;
					}
				}
				if(result) {
					Global.AudioPlay(Global._instanse._audioMakeNextCrack, AudioPriority.eOther);
					result = false;
				}
				//보너스 사탕 생성 
				result = false;
				// This set's move bonus is split among the jumping candidates.
				int bonus = _data.move[Global._crackIndex];
				int bonusCount = 0;
				if(bonus > 0) {
					if(IsSetClearType(GameClearType.RACE) || instanse._data.setHighSpeed) {
						yield return new WaitForSeconds(0.1f);
					} else {
						yield return new WaitForSeconds(0.5f);
					}

					List<Block> listBonus = new List<Block>();
					// A lone candidate takes the whole bonus, as an apple block in move-fail mode
					// or a clock block in timer mode.
					if(listCrackIndex.Count == 1) {
						if(_failType == GameFailType.eMove) {
							listCrackIndex[0].bonusCount = bonus;
							listCrackIndex[0].Type = BlockType.blockApple;
							listBonus.Add(listCrackIndex[0]);
							listCrackIndex.RemoveAt(0);

							result = true;
						} else if(_failType == GameFailType.eTimer) {
							listCrackIndex[0].bonusCount = bonus;
							listCrackIndex[0].Type = BlockType.blockClock;
							listBonus.Add(listCrackIndex[0]);
							listCrackIndex.RemoveAt(0);

							result = true;
						}
					} else {
						// In move mode, bonus is handed out in blocks of 5 while at least 5
						// remains, else 3, clamped at 0. For example, 7 gives 5, then 3.
						// Candidates on net-plant cells are not converted, and more than 100 such
						// hits force bonus to 0 so the loop ends.
						while(bonus > 0) {
							if(listCrackIndex.Count == 0) {
								break;
							}
							if(_failType == GameFailType.eMove) {
								int rand = UnityEngine.Random.Range(0, listCrackIndex.Count);
								Block block = listCrackIndex[rand];
								BlockBackData back = GetBlockBack(block._indexX, block._indexY);
								if(back._netPlants != null) {
									if(bonusCount > 100) {
										bonus = 0;
									}
									bonusCount ++;
								} else {
									if(bonus >= 5) {
										block.bonusCount = 5;
										bonus -= 5;
									} else {
										block.bonusCount = 3;
										bonus -= 3;
									}
									if(bonus < 0) {
										bonus = 0;
									}
									block.Type = BlockType.blockApple;
									
									listBonus.Add(block);
									listCrackIndex.RemoveAt(rand);

									result = true;
								}
							} else if(_failType == GameFailType.eTimer) {
								int rand = UnityEngine.Random.Range(0, listCrackIndex.Count);
								Block block = listCrackIndex[rand];
								// Timer mode needs more than 5 for a 5-block. For example, 5 gives
								// 3, then another 3, and the loop stops at -1.
								if(bonus > 5) {
									block.bonusCount = 5;
									bonus -= 5;
								} else {
									block.bonusCount = 3;
									bonus -= 3;
								}
								block.Type = BlockType.blockClock;
								listBonus.Add(block);
								listCrackIndex.RemoveAt(rand);

								result = true;
							}
						}
					}
					if(result) {
						Global.AudioPlay(Global._instanse._audioMakeNextCrackBonus, AudioPriority.eOther);
						result = false;
					}
					// The timer drops from 1 to 0 at 4 units per deltaTime, or 8 in
					// race/high-speed mode, shrinking the new bonus blocks from 1.3× to 1×. At
					// timer 0.5 the scale is 1.15.
					float timer = 1f;
					while(timer > 0){
						if(IsSetClearType(GameClearType.RACE) || _data.setHighSpeed) {
							timer -= Global._deltaTime * 8f;
						} else {
							timer -= Global._deltaTime * 4f;
						}
						foreach(Block block in listBonus){
							block._transform.localScale = Vector3.one * (1f + (0.3f * timer));
						}
						yield return null;
					}

					foreach(Block block in listBonus) {
						block.JummpEnd();
					}
				}
			

				// Remaining candidates whose type the door still needs get a "+5" collect label
				// and skip matching while it shrinks from 1.5× to 1×. They are then removed from
				// the list.
				if(listCrackIndex.Count > 0 && Door.instanse != null) {
					yield return new WaitForSeconds(0.3f);
					List<Block> listAnimal = new List<Block>();
					foreach(Block block in listCrackIndex) {
						if(Door.instanse.LeftBlockCount(block.Type) > 0) {
							block._collect = 5;
							block._textPlusCount = NGUITools.AddChild(block._spriteBody.gameObject, _objBackCollectText.gameObject).GetComponent<UILabel>();
							block._textPlusCount.text = "+" + block._collect.ToString();
							block._textPlusCount.depth = block._spriteBody.depth + 1;
							block._textPlusCount.transform.localPosition = new Vector3(10f, -22f, 0f);
							block.SkipPang = true;
							listAnimal.Add(block);
							result = true;
						}
					}
					if(result) {
						Global.AudioPlay(Global._instanse._audioMakeNextCrackBonus, AudioPriority.eOther);
						result = false;
					}
					float timer = 1f;
					while(timer > 0){
						if(IsSetClearType(GameClearType.RACE) || _data.setHighSpeed) {
							timer -= Global._deltaTime * 8f;
						} else {
							timer -= Global._deltaTime * 4f;
						}
						foreach(Block block in listAnimal){
							block._textPlusCount.cachedTransform.localScale = Vector3.one * (1f + (0.5f * timer));
						}
						yield return null;
					}

					foreach(Block block in listAnimal) {
						listCrackIndex.Remove(block);
						block.JummpEnd();
						block.SkipPang = false;
					}
				}

				// In race, high-speed or offline play, leftover candidates only stop jumping.
				// Otherwise each gets a cherry sprite instead.
				if(IsSetClearType(GameClearType.RACE) || _data.setHighSpeed || !Global._online) {
					foreach(Block block in listCrackIndex) {
						block.JummpEnd();
					}
				} else if(listCrackIndex.Count > 0) {
					if(IsSetClearType(GameClearType.RACE) || _data.setHighSpeed) {
						yield return new WaitForSeconds(0.1f);
					} else {
						yield return new WaitForSeconds(0.3f);
					}
					List<Block> listCherry = new List<Block>();
					// The list is drained from the front. Null entries are removed without a
					// cherry, so the loop always ends.
					while(true) {
						if(listCrackIndex.Count == 0) {
							break;
						}
						Block block = listCrackIndex[0];
						if(block != null) {
							if(block._spriteBody != null) {
								block._spriteCherry = NGUITools.AddChild(block._spriteBody.gameObject, _objCherry_M.gameObject).GetComponent<UISprite>();
							} else {
								block._spriteCherry = NGUITools.AddChild(block.gameObject, _objCherry_M.gameObject).GetComponent<UISprite>();
							}	
							// The depth is read from _spriteBody only when it exists; otherwise the
							// cherry keeps its own depth.
							if(block._spriteBody != null) block._spriteCherry.depth = block._spriteBody.depth + 2;
							block._spriteCherry.transform.localPosition = new Vector3(29f, -28f, 0f);
							block.SkipPang = true;
							listCherry.Add(block);
							result = true;
						}
						listCrackIndex.RemoveAt(0);
					}
					if(result) {
						Global.AudioPlay(Global._instanse._audioMakeNextCrackBonus, AudioPriority.eOther);
						result = false;
					}
					float timer = 1f;
					while(timer > 0){
						if(IsSetClearType(GameClearType.RACE) || _data.setHighSpeed) {
							timer -= Global._deltaTime * 8f;
						} else {
							timer -= Global._deltaTime * 4f;
						}
						foreach(Block block in listCherry){
							block._spriteCherry.cachedTransform.localScale = Vector3.one * (1f + (0.5f * timer));
						}
						yield return null;
					}
					foreach(Block block in listCherry) {
						block.JummpEnd();
						block.SkipPang = false;
					}
				}
			}
		} // END if(_listCrack.Count == 0) {

		// One frame passes between the crack step and the lava step.
		yield return null;
		//용암라인 이동 
		if(IsSetClearType(GameClearType.LAVA) && Door.instanse != null && !Door.instanse.IsCrear()) {
			if(createCrack) {
				yield return new WaitForSeconds(1f);
			}
			// Ice turns are used up before lava builds. Each turn with iceCount above 0 lowers it,
			// and an effect plus a sign shake show only below 4. After that, every turn lowers
			// iceCount further and adds to _lavaCount.
			if(Global.iceCount > 0) {
				if(Global.iceCount < 4) {
					Instantiate(instanse._effectCountICe, LavaSign.instance._iceSprite.transform.position + new Vector3(0, 0.02f, -0.1f), Quaternion.identity);
					LavaSign.instance.shakeSign();
					Global.AudioPlay(Global._instanse._audioDiscountIce, AudioPriority.eOther);
				}
				Global.iceCount --;
			} else {
				Global.iceCount --;
				Global._lavaCount ++;
			}
			LavaSign.instance.Refresh();
			// When _lavaCount reaches the stage's limit it resets to 0 and the lava front moves
			// one column right.
			if(Global._lavaCount >= instanse._data.lavaLimitCount) {
				Global._lavaInc = true;
				Global._lavaCount = 0;

				Lava._incIndex ++;

				bool setSignPos = false;
				for(int y = 0; y < Global.maxHCount; y ++) {
					// Every ground cell in the new column becomes lava and stops moving. The
					// sign's target y is taken from the first such cell plus 98.
					if(GetBlockBack(Lava._incIndex, y)._ground) {
						MakeLava(Lava._incIndex, y, true);
						if(!setSignPos) {
							LavaSign.instance._targetPos.y = GetPosByIndex(Lava._incIndex, y).y + 98f;
							setSignPos = true;
						}
						GetBlockBack(Lava._incIndex, y)._move = false;
					}

					// The column just ahead of the lava warns its cracks, key/honey blocks, key
					// pots and plants. The null check covers a column past the board's edge.
					BlockBackData bg = GetBlockBack(Lava._incIndex + 1, y);
					if(bg != null) {
						if(bg._crack != null) {
							bg._crack.OnLavaWarring();
						}
						if(bg._objBlock != null) {
							if(bg._objBlock.Type == BlockType.blockKey ||
							   bg._objBlock.Type == BlockType.blockHoney ||
							   bg._objBlock.Type == BlockType.keyPlantPot) {
								bg._objBlock.OnLavaWarring();
							}
						}
						if(bg._honeyPlant != null) {
							bg._honeyPlant.OnLavaWarring();
						}
						if(bg._keyPlant != null) {
							bg._keyPlant.OnLavaWarring();
						}
					}
				}

				// While _lavaMovePos is below blockExtWCount, each advance shifts the right side
				// of the board and bumps the scroll position. Once the end is reached, the scroll
				// sign is destroyed.
				if(Global.blockExtWCount > Global._lavaMovePos) {
					ResetRightSideBlock(0);
					Global._lavaMovePos ++;
					Global.moveWay ++;
				}
				if(Global.blockExtWCount <= Global._lavaMovePos && ManagerGame.instanse._scrollSign != null) {
					Destroy(ManagerGame.instanse._scrollSign);
					ManagerGame.instanse._scrollSign = null;
				}
				
				Global.AudioPlay(Global._instanse._audioLavaLog, AudioPriority.eOther);

				yield return new WaitForSeconds(1.2f);

				//인덱스 두개 전부터 제거(쌓일 때 하나씩 이전꺼 지우는 방식으로 하려 했으나 겹친 용암으로 인해  두개 이전부터 지운다.)
				if(Lava._incIndex <= Global.blockExtWCount + 1) {
					// Two columns behind the front, lava objects are removed once the 1.2 s
					// animation wait is over.
					for(int y = 0; y < Global.maxHCount; y ++) {
						if(GetBlockBack(Lava._incIndex - 2, y) != null && GetBlockBack(Lava._incIndex - 2, y)._lava != null) {
							GetBlockBack(Lava._incIndex - 2, y)._lava.RemoveObject();
						}
					}
				}
				instanse._pangCheck = true;
			}
		}

		#region SLIME
		if(Door.instanse != null && !Door.instanse.IsCrear()){

			if(_listSlime.Count > 0)
			{
				// Slimes move together, and only if at least one of them can move. A new slime is
				// still created even when none moved.
				bool canMove = false;
				for(int i = 0; i < _listSlime.Count; i ++)
				{
					if(_listSlime[i].CanMove())
					{
						canMove = true;
						break;
					}
				}

				if(canMove)
				{
					for(int i = 0; i < _listSlime.Count; i ++)
					{
						_listSlime[i].Move();
					}
					yield return new WaitForSeconds(0.6f);
				}
			}

			CreateNextSlime();

		}
		#endregion
		//after objMove scrollWay
	if(Global.tempMoveWay != 0) {
		// A pending scroll offset is added and clamped to [0, blockExtWCount]. For example, 2 + 3
		// with a limit of 4 gives 4. The offset is then cleared and the coroutine waits 1 s.
		Global.moveWay += Global.tempMoveWay;
		if(Global.moveWay <= 0) {
			Global.moveWay = 0;
		} else if(Global.moveWay >= Global.blockExtWCount) {
			Global.moveWay = Global.blockExtWCount;
		}
		Global.tempMoveWay = 0;
		yield return new WaitForSeconds(1f);
	}


			
		// The turn does not end until CheckState() passes, checked once per frame.
		while(!CheckState()) {
			yield return null;
		}
		

		if(_clearType == GameClearType.BATTLE_MODE)
		{
			// The battle coroutine is stepped by hand, so each of its yields passes through this
			// coroutine and eNone is set only after it ends.
			IEnumerator battleSub = CoEventBattleSub(true);
			while(battleSub.MoveNext()) {
				yield return battleSub.Current;
			}
		}

		subState = SubState.eNone;
	}

	public void CallCoEventBattleSub()
	{
		// Unlike the inline call in CoEvent, this runs the battle subroutine with false as a
		// separate coroutine, without touching subState.
		StartCoroutine(CoEventBattleSub(false));
	}
}

/*
 * Shows the stage's clear targets briefly before play and then closes itself. Start reads the
 * clear types from ManagerBlock. A single-target stage restyles the template sprite, while animal,
 * crack or lava stages clone the template once per target, fill in each clone's sprite and count,
 * hide the template and lay the clones out in a centered row. Update closes the window after 1.5
 * seconds with the game-start sound, and BtnSkip closes it early once 0.5 seconds have passed;
 * both share _timer and _sendDestroy, so the window is destroyed only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowStageTarget : WindowBase
{
	public static WindowStageTarget instance = null;
	
	public UISprite _spriteTarget;
	public UILabel _textInfo;
	
	public UITexture _textureTimeIcon;
	
	/// <summary>
	/// Seconds since the window started, advanced by Global._deltaTime in Update.
	/// </summary>
	float _timer = 0.0f;
	
	/// <summary>
	/// Set when destruction is requested so that neither Update nor BtnSkip requests it again.
	/// </summary>
	private bool					_sendDestroy;


	private void Awake ()
	{
		base.Awake();
		instance = this;
	}
	void Start()
	{
		base.Start();
		
		// At most one of these branches runs, in this order of precedence; the bonus modes remove
		// the template's first child, which the other branches use as the count label.
		if( ManagerBlock.IsSetClearType(GameClearType.CHERRY_BONUS_MODE) )
		{
			_textInfo.text = Global._instanse.GetString( EString.StageTarget_eBonusStage );
			_spriteTarget.spriteName = "targetready_cherry";
			_spriteTarget.MakePixelPerfect();			

			Destroy( _spriteTarget.cachedTransform.GetChild(0).gameObject );
			
		}
		else if( ManagerBlock.IsSetClearType(GameClearType.VEGETABLE_BONUS_MODE) )
		{
			_textInfo.text = Global._instanse.GetString( EString.VEGETABLE_TARGET_MESSAGE );
			_spriteTarget.spriteName = "vegetablestageready";
			_spriteTarget.MakePixelPerfect();			

			Destroy( _spriteTarget.cachedTransform.GetChild(0).gameObject );
			
		}
		else if( ManagerBlock.IsSetClearType(GameClearType.SCORE) )
		{
			_textInfo.text = Global._instanse.GetString( EString.StageTarget_eScore );
			_spriteTarget.spriteName = "targetready_score";
			_spriteTarget.MakePixelPerfect();			
			// Child 0 of the template holds the count label, which here shows the required score.
			_spriteTarget.cachedTransform.GetChild(0).GetComponent<UILabel>().text = ManagerBlock.instanse._data.collectScoreCount.ToString();	
		 	
		}
		else if( ManagerBlock.IsSetClearType(GameClearType.KEY) )
		{
			_textInfo.text = Global._instanse.GetString( EString.StageTarget_eKey );
			_spriteTarget.spriteName = "targetready_key";
			_spriteTarget.MakePixelPerfect();			
			_spriteTarget.cachedTransform.GetChild(0).GetComponent<UILabel>().text = ManagerBlock.instanse._data.collectKeyCount.ToString();	
			
		}
		else if( ManagerBlock.IsSetClearType(GameClearType.RAIL) )
		{
			_textInfo.text = Global._instanse.GetString( EString.StageTarget_eRail );
			_spriteTarget.spriteName = "targetready_rail";
			_spriteTarget.MakePixelPerfect();			
			_spriteTarget.cachedTransform.GetChild(0).GetComponent<UILabel>().text = ManagerBlock.instanse._data.railCount.ToString();	
		 	
		}
		
		
		// Multi-target stages are handled here; the info text set above may be overwritten, and
		// the last assignment wins.
		if( ManagerBlock.IsSetClearType(GameClearType.ANIMAL_BLOCK) || ManagerBlock.IsSetClearType(GameClearType.CRACK) || ManagerBlock.IsSetClearType(GameClearType.LAVA) )
		{
			List<UISprite> targetSprite = new List<UISprite>();
			
			int i = 0;			
			int spriteCount = 0;
			
			if( ManagerBlock.IsSetClearType(GameClearType.ANIMAL_BLOCK) )
			{
				_textInfo.text = Global._instanse.GetString( EString.StageTarget_eAnimalBlock );
				
				int collectCount = 0;
				
				List<BlockType> type = new List<BlockType>();
				List<int> count = new List<int>();
				
				// Compacts the collect arrays to entries with a positive count, keeping type and
				// count aligned: counts {0,5,0,3} keep only indices 1 and 3.
				for (i = 0; i < ManagerBlock.instanse._data.collectCount.Length; i++)
				{
					if (ManagerBlock.instanse._data.collectCount[i] > 0)
					{
						type.Add( (BlockType)ManagerBlock.instanse._data.collectType[i] );
						
						count.Add( ManagerBlock.instanse._data.collectCount[i] );
						collectCount++;
					}										
				}
								
				for (i = 0; i < collectCount; i++)// リストに表示数分GameObjectを作る
				{
					// Each clone is added under the template's parent, so it carries the
					// template's sprite and its count label child.
					UISprite sprite =  NGUITools.AddChild(_spriteTarget.cachedTransform.parent.gameObject, _spriteTarget.gameObject).GetComponent<UISprite>(); 
				
					targetSprite.Add(sprite);
				}
				
				spriteCount = targetSprite.Count;
				for (i = 0; i < targetSprite.Count; i++)
				{
					// Types not listed here keep the sprite name cloned from the template.
					if( type[i] == BlockType.blockBear )
					{
						targetSprite[i].spriteName = "targetready_bear";
					}
					else if( type[i] == BlockType.blockKangaroo )
					{
						// The kangaroo target switches to another sprite only on an event stage
						// where both event checks also pass.
						if( ManagerWorld.IsEventStage() && MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() && ManagerGame.instanse._eventType == EventStageType.eFunasyyi )
						{
							targetSprite[i].spriteName = "targetready_funassyi";
						}
						else
						{
							targetSprite[i].spriteName = "targetready_kangaroo";
						}
					}
					else if( type[i] == BlockType.blockRabbit )
					{
						targetSprite[i].spriteName = "targetready_rabbit";
					}
					else if( type[i] == BlockType.blockWildpig )
					{
						targetSprite[i].spriteName = "targetready_wildpig";
					}
					else if( type[i] == BlockType.blockWolf )
					{
						targetSprite[i].spriteName = "targetready_wolf";
					}
					else if( type[i] == BlockType.blockTiger )
					{
						targetSprite[i].spriteName = "targetready_tiger";
					}
					else if( type[i] == BlockType.plantPot )
					{
						targetSprite[i].spriteName = "targetready_pot";
					}
					else if( type[i] == BlockType.plant )
					{
						targetSprite[i].spriteName = "targetready_plant1";
					}
					else if( type[i] == BlockType.blockHoney )
					{
						targetSprite[i].spriteName = "targetready_honey";
					}
					
					targetSprite[i].cachedTransform.GetChild(0).GetComponent<UILabel>().text = count[i].ToString();	
				}
			}
			
			// A key goal alongside these targets gets its own clone, appended after the animals.
			if( ManagerBlock.IsSetClearType(GameClearType.KEY) )
			{
				UISprite keySprite =   NGUITools.AddChild(_spriteTarget.cachedTransform.parent.gameObject, _spriteTarget.gameObject).GetComponent<UISprite>(); 
			
				keySprite.spriteName = "targetready_key";
				keySprite.MakePixelPerfect();						
				keySprite.cachedTransform.GetChild(0).GetComponent<UILabel>().text = ManagerBlock.instanse._data.collectKeyCount.ToString();	
			
				targetSprite.Add( keySprite );
			}
			
			if( ManagerBlock.IsSetClearType(GameClearType.CRACK) || ManagerBlock.IsSetClearType(GameClearType.LAVA) )
			{
				if( ManagerBlock.IsSetClearType(GameClearType.CRACK) )
				{
					_textInfo.text = Global._instanse.GetString( EString.StageTarget_eCrack );
				}
				
				if( ManagerBlock.IsSetClearType(GameClearType.LAVA) )
				{
					_textInfo.text = Global._instanse.GetString( EString.StageTarget_eLava );
				}
				
				List<int> crackCount = new List<int>();
				
				// For each crack level, counts the board items with a positive crack value at that
				// level, and level 0 also adds collectAddCrackCount. Levels that total zero are
				// skipped, so the list holds only the nonzero levels in ascending order.
				for (i = 0; i < Global._maxMoveBonusSetCount; i++)
				{
					int totalCount = 0;
					for( int j = 0; j < ManagerBlock.instanse._data.item.Count; j++ )
					{
						if( ManagerBlock.instanse._data.item[j].crack[i] > 0 )
						{
							totalCount++;
						}						
					}

					if( i == 0 )
					{
						totalCount += ManagerBlock.instanse._data.collectAddCrackCount;
					}
										
					if( totalCount > 0 )
					{
						crackCount.Add( totalCount );
					}
				}

				// Records where the crack clones start, so targetSprite[spriteCount + i] addresses
				// the i-th crack sprite.
				spriteCount = targetSprite.Count;

				//ヒビ表示
				for( i = 0; i < crackCount.Count; i++ )
				{
					UISprite sprite =   NGUITools.AddChild(_spriteTarget.cachedTransform.parent.gameObject, _spriteTarget.gameObject).GetComponent<UISprite>(); ;
					targetSprite.Add(sprite);
				}
				
				for( i = 0; i < crackCount.Count; i++ )
				{
					// The sprite name follows the position in crackCount, not the level index; a
					// fifth or later entry keeps the cloned name.
					if( i == 0 )
					{
						targetSprite[spriteCount + i].spriteName = "targetready_crack";
					}
					else if( i == 1 )
					{
						targetSprite[spriteCount + i].spriteName = "targetready_crack2";
					}
					else if( i == 2 )
					{
						targetSprite[spriteCount + i].spriteName = "targetready_crack3";
					}			
					else if( i == 3 )
					{
						targetSprite[spriteCount + i].spriteName = "targetready_crack4";
					}			
					
					_spriteTarget.MakePixelPerfect();						
					
					targetSprite[spriteCount + i].cachedTransform.GetChild(0).GetComponent<UILabel>().text = crackCount[i].ToString();
				}
				
				//ピンク
				int pinkCount = 0;
				// Counts the items with a positive animalCrack; if there are any, one extra sprite
				// shows that total.
				for( i = 0; i < ManagerBlock.instanse._data.item.Count; i++ )
				{
					if( ManagerBlock.instanse._data.item[i].animalCrack > 0 )
					{
						pinkCount++;
					}		
				}
				
				if( pinkCount > 0 )
				{
					UISprite sprite =   NGUITools.AddChild(_spriteTarget.cachedTransform.parent.gameObject, _spriteTarget.gameObject).GetComponent<UISprite>(); ;						
					sprite.spriteName = "targetready_pinkcrack";
					sprite.cachedTransform.GetChild(0).GetComponent<UILabel>().text = pinkCount.ToString();
					targetSprite.Add( sprite );
				}	
			}
            
			// Hides the template so only the clones appear in the row.
			_spriteTarget.gameObject.SetActive( false );
			
			// Centers the row on x = 0 with 120 units between targets: for three targets x is
			// -120, 0 and 120, all at y = 35.
			Vector3 startPos =  Vector3.left * (targetSprite.Count - 1) * 60;
			
			for (i = 0; i < targetSprite.Count; i++)
			{				
				targetSprite[i].cachedTransform.localPosition = startPos + new Vector3(120 * i, 35,0) ;
			}	
		
			// Combined goals override the single-goal text set earlier.
			if( ManagerBlock.IsSetClearType(GameClearType.ANIMAL_BLOCK) && ManagerBlock.IsSetClearType(GameClearType.CRACK) )
			{
				_textInfo.text = Global._instanse.GetString( EString.StageTarget_eAnimalAndCrack );
			}
			
			if( ManagerBlock.IsSetClearType(GameClearType.ANIMAL_BLOCK) && ManagerBlock.IsSetClearType(GameClearType.LAVA) )
			{
				_textInfo.text = Global._instanse.GetString( EString.StageTarget_eAnimalAndCrack );
			}
			
			if( ManagerBlock.IsSetClearType(GameClearType.KEY) && ManagerBlock.IsSetClearType(GameClearType.LAVA) )
			{
				_textInfo.text = Global._instanse.GetString( EString.StageTarget_eAnimalAndCrack );
			}
		}
		
		// The timer-fail icon takes priority over the lava icon, and only the timer case plays a
		// sound.
		if( ManagerBlock._failType == GameFailType.eTimer )
		{
			_textureTimeIcon.gameObject.SetActive(true);
			_textureTimeIcon.mainTexture = Resources.Load("UI/timemode") as Texture;
			_textureTimeIcon.MakePixelPerfect();
			Global.AudioPlay(Global._instanse._audioSecond, AudioPriority.eSystem);
		}
		else if( ManagerBlock.IsSetClearType(GameClearType.LAVA) )
		{
			_textureTimeIcon.gameObject.SetActive(true);
			_textureTimeIcon.mainTexture = Resources.Load("UI/magmamode") as Texture;
			_textureTimeIcon.MakePixelPerfect();
		}
	}


	private void OnDestroy ()
	{
		instance = null;
	}
	
	void Update()
	{
		_timer += Global._deltaTime;
		
		// Auto-closes after 1.5 seconds and plays the game-start sound.
		if( _timer > 1.5f && !_sendDestroy )
		{
			Global.AudioPlay( Global._instanse._audioGameStart, AudioPriority.eSystem );
			_sendDestroy = true;			
			
			ManagerMenu.instance.DestroyWindow(this);
		}		
	}		

	//スキップボタン
	void BtnSkip()
	{
		// Skip is ignored for the first 0.5 seconds, and it closes the window without the
		// game-start sound.
		if( _timer > 0.5f && !_sendDestroy )
		{			
			_sendDestroy = true;			
			
			ManagerMenu.instance.DestroyWindow(this);
		}		
	}		
}

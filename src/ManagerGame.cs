/*
 * Runs one puzzle stage from loading to result. Start settles the event type and calls GameStart,
 * whose coroutine CoGameStart loads and decrypts the stage XML into ManagerBlock, sets drop speed,
 * moves and effects, and shows the target, special-item and tutorial windows before switching
 * State to ePlay and starting BGM. Update then checks the board every frame during ePlay, pauses
 * BGM under windows, and decides clear or fail, which start CoStageStageClear or
 * GameOver/CoStageGameOver. Those coroutines post results through ManagerCommand, wait on flags
 * that the command callbacks set, then open result windows. Per-stage counters persist in
 * PlayerPrefs, and when ManagerTool.instanse exists (edit-tool mode) loading and server traffic
 * are skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System;
using Spine;

/// <summary>
/// Scene-level singleton reached through the static instanse set in Awake; other scripts read and
/// write its public flags such as isStageClear, useContinue and luckyContinue.
/// </summary>
public class ManagerGame : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key prefixes for the fail counter; the stage numbers are appended with an
	/// underscore between them, so stage 12 with no ex index gives "stageFailCount12_-1".
	/// </summary>
	private const string STAGE_FAIL_COUNT_CACHE_NAME = "stageFailCount";
	private const string BINGO_STAGE_FAIL_COUNT_CACHE_NAME = "bingoStageFailCount";
	
	/// <summary>
	/// Server command names passed to ManagerCommand.AddCommend for the clear and fail reports;
	/// each reply is handled by one of the CommandDelegate_ callbacks below.
	/// </summary>
	private const string COMMAND_GAME_CLEAR = "gameClaer.php";
	private const string COMMAND_GAME_FAIL = "gameFail.php";
	private const string COMMAND_BONGO_GAME_FAIL = "bingoGameFail.php";
	private const string COMMAND_BINGO_GAME_CLEAR = "bingoGameClear.php";

	/// <summary>
	/// Selected before the scene starts through the static bonusStageType; VEGETABLE changes the
	/// stage file name and the door position, and OnDestroy resets it to NONE.
	/// </summary>
	public enum BonusStageType
	{
		NONE,
		CHERRY,
		VEGETABLE,
	};
	
	/// <summary>
	/// Wind effect created once for battle or race stages; EditToolStart destroys it and sets it
	/// back to null.
	/// </summary>
	GameObject		_particleWInd;
	/// <summary>
	/// Set to true by CommandDelegate_GameClear and CommandDelegate_BingoClear on a successful
	/// reply; CoStageStageClear polls it before going on.
	/// </summary>
	bool			_sendCommand;
	/// <summary>
	/// Playback position saved by StopAudio and written back by PlayBGM, so a paused track resumes
	/// from where it stopped instead of from the start.
	/// </summary>
	float			_bgmPlayTime;
	/// <summary>
	/// Whether BGM is treated as playing; PlayBGM only starts music when it is false and StopAudio
	/// only stops when it is true, so repeated calls from Update do nothing.
	/// </summary>
	bool			playAudio;
	bool			useGameItem;
	bool			playTutorial;
	/// <summary>
	/// Time.time at the moment play begins; GetGamePlayTime measures from it.
	/// </summary>
	float			gameStartTime;
	float			gameEndTime;

	/// <summary>
	/// Assigned in Awake; every static use of ManagerGame.instanse in this class and in others
	/// relies on Awake having run.
	/// </summary>
	public static ManagerGame		instanse;

	/// <summary>
	/// Copy of the player's saved record for this stage taken by SetStageData before play starts,
	/// so later code can compare the old values with the new result.
	/// </summary>
	[System.NonSerialized]
	public StageInfo				beforeStageData;

	public GameObject				_enviromentRoot;
	public GameObject				_enviromentPlant;
	public Camera					_enviromentCamera;
	/// <summary>
	/// Lava and scroll signs are added under the center UI root in CoGameStart and destroyed by
	/// EditToolStart.
	/// </summary>
	[System.NonSerialized]
	public GameObject				_scrollSign;
	[System.NonSerialized]
	public GameObject				_lavaSign;
	/// <summary>
	/// Only needed in edit-tool mode: Start destroys it for normal play, while CoGameStart and
	/// EditToolStart hide and show it in tool mode.
	/// </summary>
	public GameObject				_collideForTool;
	[System.NonSerialized]
	public SkeletonAnimation		_spineBoss;
	public Transform[]				_downPlant;
	public Transform				_helpPlant;
	public GameObject				_objEventCat;
	public UITexture				_imgEventCat;
	public static ManagerGame.BonusStageType bonusStageType;

	public static bool _fromBonusState = false;

	/// <summary>
	/// Static so it counts online, non-guest clears across scene loads; when it reaches the CDN
	/// value rlf the friend list is reloaded and the count goes back to 0.
	/// </summary>
	static int callReloadFriendCount = 0;

	/// <summary>
	/// Extra environment plants placed for wide stages; EditToolStart destroys each one and clears
	/// the list.
	/// </summary>
	[System.NonSerialized]
	public List<GameObject>			_listExPlants = new List<GameObject>();

	[System.NonSerialized]
	public bool						_marukoEvent = true;

	[System.NonSerialized]
	public bool						_crayonEvent = false;
	[System.NonSerialized]
	public bool						_brownEvent = false;
	[System.NonSerialized]
	public bool						_himuraEvent = false;
	[System.NonSerialized]
	public bool						_catEvent = false;
	[System.NonSerialized]
	bool							showCollaborationEventUI = false;
	
	public EventStageType						_eventType;

	/// <summary>
	/// stageClear becomes true when the clear sequence starts; isStageClear marks that a result
	/// (clear or fail) has already been decided so Update does not decide it twice.
	/// </summary>
	public bool						stageClear;
	int								gameOverCheckTimer;
	int								gameClearCheckTimer;
	[System.NonSerialized]
	public bool						isStageClear;
	[System.NonSerialized]
	public bool						stageFailTimeBomb;
	[System.NonSerialized]
	public bool						stageFailSlime;
	float							pushtime;
	bool							_openWindow;
	float							eventEffectTimer;
	[System.NonSerialized]
	public SkeletonAnimation		spineBony;
	/// <summary>
	/// getUserExtionCollection is set by the clear callback in a treasure-box stamp event and makes
	/// CoStageStageClear fetch the event collection; _refreshUserEventCollection is set when that
	/// reply arrives.
	/// </summary>
	bool							getUserExtionCollection;
	bool							_refreshUserEventCollection;
	[System.NonSerialized]
	public bool						useContinue;
	[System.NonSerialized]
	public int						useContinueCount;
	/// <summary>
	/// True once a lucky continue has been used or when the CDN rate lcRt is 0, which blocks the
	/// lucky-continue roll in CoStageGameOver.
	/// </summary>
	[System.NonSerialized]
	public bool						useLuckyContinue;
	GameObject						_particle;
	
	/// <summary>
	/// Static, so the state survives scene loads; Start resets it to eNone and CoGameStart moves it
	/// through eStart to ePlay.
	/// </summary>
	private static GameState _state = GameState.eNone;
	
	public static GameState State { 
		get {
			return _state;
		}
		set {
			_state = value;
		}
	}

	/// <summary>
	/// Cleared in OnDestroy so a later scene does not inherit a stage name.
	/// </summary>
	public static string _stageName = string.Empty;
	
	public static string _loadStageName = string.Empty;

	/// <summary>
	/// Plays a one-shot clip on the same AudioSource that carries BGM, so any track playing there
	/// is stopped and replaced; nothing plays when sound effects are off.
	/// </summary>
	public void AudioPlay( AudioClip in_audio )
	{
		if( Global._soundEffect == true )
		{
			if( GetComponent<AudioSource>().isPlaying == true )
			{
				GetComponent<AudioSource>().Stop();
			}
			
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource> ().clip = in_audio;
			GetComponent<AudioSource>().Play();
		}
	}

	public void SetIsUseGameItem( bool in_useItem )
	{
		useGameItem = in_useItem;
	}

	public bool GetIsUseGameItem()
	{
		return useGameItem;
	}

	public void SetPlayTutorial( bool in_tutorial )
	{
		playTutorial = in_tutorial;
	}

	public bool GetPlayTutorial()
	{
		return playTutorial;
	}

	/// <summary>
	/// Chooses the BGM clip in this order: battle clip 20 in battle mode (the current clip is kept
	/// if it is missing), the timer track on timer-fail stages, otherwise the default track. The
	/// clip is played looping from the saved _bgmPlayTime.
	/// </summary>
	public void PlayBGM()
	{
		if( playAudio == false )
		{
			if( Global._bgm == true )
			{
				GetComponent<AudioSource>().time = _bgmPlayTime;
				
				if(ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE))
				{
					AudioClip clip = Global.GetAudioBattle(20);
					if(clip != null)
					{
						GetComponent<AudioSource>().clip = clip;
					}
				}
				else if(ManagerBlock._failType == GameFailType.eTimer )
				{
					GetComponent<AudioSource>().clip = Global._instanse._audioBGMTimer;
				}
				else
				{
					GetComponent<AudioSource>().clip = Global._instanse._audioBGM01;
				}
				
				GetComponent<AudioSource>().loop = true;
				GetComponent<AudioSource>().Play();
				
				playAudio = true;
			}
		}
	}

	/// <summary>
	/// Saves the playback position before stopping, and also stops ManagerBlock's AudioSource,
	/// which Update uses for the low-time warning on timer stages.
	/// </summary>
	public void StopAudio()
	{
		if( playAudio == true )
		{
			_bgmPlayTime = GetComponent<AudioSource>().time;

			if( GetComponent<AudioSource>().isPlaying == true )
			{
				GetComponent<AudioSource>().Stop();
			}

			if( ManagerBlock.instanse.GetComponent<AudioSource>().isPlaying == true )
			{
				ManagerBlock.instanse.GetComponent<AudioSource>().Stop();
			}

			playAudio = false;
		}
	}

	private void SetGameStartTime()
	{
		gameStartTime = Time.time;
	}

	private void SetGameEndTime()
	{
		gameEndTime = Time.time;
	}

	/// <summary>
	/// Seconds since SetGameStartTime, which runs when CoGameStart enters ePlay; a start at 12.5 s
	/// read at 72.5 s gives 60.
	/// </summary>
	public float GetGamePlayTime()
	{
		return Time.time - gameStartTime;
	}

	/// <summary>
	/// Registers this component as the singleton before any Start runs, so other managers can reach
	/// it during their own Start.
	/// </summary>
	private void Awake()
	{
		instanse = this;
	}

	/// <summary>
	/// Coroutine Start: in normal play it decides whether the collaboration event UI is shown and
	/// may replace _eventType from event data, then moves the lower plants, waits one frame and
	/// calls GameStart. In tool mode only the plant move happens.
	/// </summary>
	IEnumerator Start()
	{
		State = GameState.eNone;

		// A null ManagerTool.instanse means normal play rather than the edit tool.
		if( null == ManagerTool.instanse )
		{
			// Each branch needs the event to be active, the inspector _eventType to match it and
			// the current stage to be of that event's kind; otherwise the UI flag is cleared.
			if( true == MonoSingleton<ManagerData>.Instance.IsSnoopyEvent()
				&& instanse._eventType == EventStageType.eSnoopy
				&& true == ManagerWorld.IsEventStage() )
			{
				showCollaborationEventUI = true;
			}
			else if(true == MonoSingleton<ManagerData>.Instance.IsBingoEvent()
				&& MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent()
				&& instanse._eventType == EventStageType.eSnoopy
				&& true == ManagerWorld.IsBingoStage())
			{
				showCollaborationEventUI = true;
			}
			else if( true == MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent()
				&& instanse._eventType == EventStageType.eFunasyyi
				&& true == ManagerWorld.IsEventStage() )
			{
				showCollaborationEventUI = true;
			}
			else
			{
				showCollaborationEventUI = false;
			}

			
			if( null == ManagerTool.instanse )
			{
				// While the CDN stage-event time stt still has time left and an event stage is
				// selected, the event type comes from _eventStageData at WindowStamp._stampIndex;
				// an eNone entry keeps the inspector value.
				if( Global.LeftTime(ManagerCdn.instanse._cdnData.stt) > 0
					&& ManagerWorld._selectStageEventStage > 0 )
				{
					if( MonoSingleton<ManagerData>.Instance._eventStageData[WindowStamp._stampIndex]._type != EventStageType.eNone )
					{
						this._eventType = MonoSingleton<ManagerData>.Instance._eventStageData[WindowStamp._stampIndex]._type;
					}
				}
				else
				{
					// Otherwise, during an active collaboration bingo event on a bingo stage, the
					// bingo manager supplies the stage type.
					if( true == MonoSingleton<ManagerData>.Instance.IsBingoEvent() && true == MonoSingleton<ManagerData>.Instance.CheckBingoEventTime()
						&& true == ManagerWorld.IsBingoStage()
						&& true == MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent() )
					{
						this._eventType = MonoSingleton<ManagerBingo>.Instance.GetStageType();
					}		
				}
			}
		}
		
		// Moves each lower plant halfway toward the helper plant's height; a plant at y = -2 with
		// the helper at y = 4 ends at y = 1. Only y changes.
		foreach( Transform plantObj in _downPlant )
		{
			Vector3 pos = plantObj.position;
			float len = _helpPlant.position.y - pos.y;
			pos.y = (pos.y + _helpPlant.position.y) * 0.5f;
			
			plantObj.position = pos;
		}
		
		// One frame passes before GameStart so other objects finish their own Start first.
		yield return null;
		
		if( null == ManagerTool.instanse )
		{
			Destroy( _collideForTool );
			_collideForTool = null;
			
			GameStart();
		}
	}

	/// <summary>
	/// Resets the static bonus type and stage name so the next stage starts from defaults.
	/// </summary>
	private void OnDestroy()
	{
		bonusStageType = BonusStageType.NONE;
		_stageName = string.Empty;
	}

	/// <summary>
	/// Only resets State; no other cleanup happens here.
	/// </summary>
	public void GameEnd()
	{
		_state = GameState.eNone;
	}

	/// <summary>
	/// Sets the parallax offsets of mountain and sky from the ground's x position before starting
	/// the load coroutine; at x = 1000 the mountain offset is 0.7 and the sky offset is 0.2, so the
	/// mountain scrolls faster.
	/// </summary>
	public void GameStart()
	{
		ManagerBlock.instanse._groundMoveMountain.uvRect = new Rect( ManagerBlock.instanse._groundMoveTransform.localPosition.x * 0.0007f, 0, 1, 1 );
		ManagerBlock.instanse._groundMoveSky.uvRect = new Rect( ManagerBlock.instanse._groundMoveTransform.localPosition.x * 0.0002f, 0, 1, 1 );
		
		StartCoroutine( CoGameStart() );
	}

	/// <summary>
	/// Loads the stage, prepares the board and UI, shows the start windows and ends by switching to
	/// ePlay. Every step must finish before input is enabled, and a stage-name mismatch ends it
	/// early with State left at eStart not reached.
	/// </summary>
	IEnumerator CoGameStart()
	{
		if( null == ManagerTool.instanse )
		{
			// Shared static stage values are reset before the new stage data replaces them.
			Global.blockExtWCount = 0;
			ManagerBlock._clearType = GameClearType.NONE;
			ManagerBlock.instanse._lastExtendDataSize = 0;
			
			Global._instanse.ResetStageData();

            string loadFileName = string.Empty;
		
			// The file name starts as "nlt" plus the stage number and is then replaced or
			// extended: vegetable stages use their version, ex stages add "-" and the ex stage
			// index, and bingo stages use the bingo manager's name; ".xml" is appended last.
			loadFileName = "nlt" + ManagerWorld._selectStage.ToString();

			if( bonusStageType == BonusStageType.VEGETABLE )
			{
				loadFileName = "veg-" + MonoSingleton<ManagerData>.Instance.GetVegetableStageVersion();
			}
			else if( 0 <= ManagerWorld._selectStageEx )
			{
				loadFileName = loadFileName + "-" + ManagerWorld.instanse._listStageEx[ManagerWorld._selectStageExLocal]._stageExIndex;
			}
			else if( 0 < ManagerWorld._selectBingoChapter )
			{
				loadFileName = MonoSingleton<ManagerBingo>.Instance.GetBingoStageName(ManagerWorld._selectBingoChapter, ManagerWorld._selectBingoStage);
			}
			
			loadFileName += ".xml";
			
			// The resource name is a hash of the file name, except for vegetable, event, battle
			// and bingo stages, which set their own names below.
			string stageName = Global.GetHashfromText( loadFileName );

			if( bonusStageType == BonusStageType.VEGETABLE )
			{
				stageName = "veg-" + MonoSingleton<ManagerData>.Instance.GetVegetableStageVersion();
			}
			else if( ManagerWorld._selectStageEventStage >= 0 )
			{
				// Event stages use the stage number minus 5000 padded to 3 digits, the event stage
				// padded to 2, then "-" and the version; stage 5003, event stage 7, version 2
				// gives "00307-2.xml" and the resource name "00307-2".
				loadFileName = string.Format("{0:D3}", ManagerWorld._selectStage - 5000) + string.Format("{0:D2}", ManagerWorld._selectStageEventStage) + "-" + ManagerWorld._selectStageEventStageVer + ".xml";
				
				stageName = string.Format("{0:D3}", ManagerWorld._selectStage - 5000) + string.Format("{0:D2}", ManagerWorld._selectStageEventStage) + "-" + ManagerWorld._selectStageEventStageVer;
			}
			else if( 0 < WindowBattleStage._selectStageIndex && ManagerWorld._selectBingoChapter < 0 )
			{
				// Battle stages are named from (tower + 1) * 1000 + stage index; tower 0, stage 3
				// gives "blt1003.xml", which is then hashed.
				loadFileName = "blt" + ((WindowBattleStage._selectTower + 1) * 1000 + WindowBattleStage._selectStageIndex).ToString() + ".xml";
				stageName = Global.GetHashfromText( loadFileName );
			}
			else if( 0 < ManagerWorld._selectBingoChapter )
			{
				stageName = MonoSingleton<ManagerBingo>.Instance.GetBingoStageName(ManagerWorld._selectBingoChapter, ManagerWorld._selectBingoStage);
			}
			
			XMLStageSave _stageData = null;
			// A downloaded copy under localPath/asset is tried first through WWW; on any error the
			// built-in TextAsset under Resources/Stage is used instead.
			string localPath = Global.localPath + "/asset/" + stageName + ".xml";
			
			WWW www = new WWW(localPath);
			
			yield return www;
			
			if( null == www.error )
			{
				StringReader reader = new StringReader(www.text);
				
				XmlSerializer serializer = new XmlSerializer(typeof(XMLStageSave));
				// 逆シリアル化して読み込む
				_stageData = serializer.Deserialize(reader) as XMLStageSave;
			}
			else
			{
				stageName = "Stage/" + stageName;

				TextAsset m_XmlTextAsset =  (TextAsset)Resources.Load( stageName, typeof(TextAsset));
				
				StringReader reader = new StringReader(m_XmlTextAsset.text);
				
				XmlSerializer serializer = new XmlSerializer(typeof(XMLStageSave));
				// 逆シリアル化して読み込む
				_stageData = serializer.Deserialize(reader) as XMLStageSave;
			}

			// The decryption key is ManagerCdn.filekey with the file name inserted at index 4 and
			// then cut back to the key's original length, so the key depends on the file name; a
			// key shorter than 4 characters would make Insert throw.
			string key = ManagerCdn.filekey;
			key = key.Insert( 4, loadFileName );
			key = key.Substring( 0, ManagerCdn.filekey.Length );
			
			// The outer XML holds only an encrypted data field; decrypting it gives the XMLStage
			// document that is parsed next.
			string sdeData = ManagerCdn.Decrypt256( _stageData.data, key );
			
			StringReader readerStage = new StringReader(sdeData);
			
			XmlSerializer serializerStage = new XmlSerializer(typeof(XMLStage));
			XMLStage tempData = serializerStage.Deserialize(readerStage) as XMLStage;
			
			// The decrypted stage must name the same file that was requested; otherwise the
			// coroutine ends here and the stage never reaches eStart or ePlay.
			if( tempData._name != loadFileName )
			{
				yield break;
			}

			Global.blockExtWCount = tempData.extBlockWCount;

			// Called before the new data is assigned, so the backup is taken from the previous
			// map.
			ManagerBlock.instanse.MapDataBackupByMapSizeChange();
			ManagerBlock.instanse._data = tempData;
			
			if( tempData.raceMode )
			{
				ManagerBlock.instanse.InitRaceCrack();
			}
			// The clear type is derived from the loaded data before SetStageData, which checks for
			// battle mode.
			ManagerBlock._clearType = ManagerBlock.GetGameClearType( tempData );

			SetStageData();
		}
		else if( null != _collideForTool )
		{
			_collideForTool.SetActive( false );
		}

		ManagerGameUI.instanse.RefleshUI( true );

		gameOverCheckTimer = 0;
		gameClearCheckTimer = 0;

		// Blocks drop at speed 2 by default and 4 on race or high-speed stages; race stages also
		// switch to a dark camera background.
		if( false == ManagerBlock.instanse._data.setHighSpeed )
		{
			if( ManagerBlock.IsSetClearType(GameClearType.RACE) )
			{
				ManagerBlock.instanse._blockDropSpeed = 4;
				this._enviromentCamera.backgroundColor = new Color(31f / 255f, 27f / 255f, 22f / 255f);
			}
			else
			{
				ManagerBlock.instanse._blockDropSpeed = 2;
			}
		}
		else
		{
			ManagerBlock.instanse._blockDropSpeed = 4;
		}

		// The starting move count is the first entry of the stage's move list; lava, timer and
		// stage-2 rules below may change it.
		Global._moveCount.Value = ManagerBlock.instanse._data.move[0];
		
		if( null != ManagerTool.instanse )
			ManagerTool.instanse.GameStart();
		
		if( ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE) )
		{
			ManagerBattle.instance.ReadyUnit();
			
			// The wind effect is created once and reused when the stage restarts; race mode uses
			// the same check with a different height.
			if( _particleWInd == null )
			{
				_particleWInd = Instantiate(ManagerBlock.instanse._effectWind) as GameObject;
				_particleWInd.transform.localPosition = new Vector3( 0.9f, 0.9f, 0 );
			}
			
			ManagerBattle.instance.SetRewardIndex();
		}
		
		if( ManagerBlock.IsSetClearType(GameClearType.RACE) )
		{
			if( _particleWInd == null )
			{
				_particleWInd = Instantiate(ManagerBlock.instanse._effectWind) as GameObject;
				_particleWInd.transform.localPosition = new Vector3( 0.9f, 0, 0 );
			}
			
			// The race boss animation plays "001" once and then loops "002".
			if( _spineBoss == null )
			{
				_spineBoss = ( Instantiate( ManagerBlock.instanse._spineBoss ) as GameObject ).GetComponent<SkeletonAnimation>();
				_spineBoss.transform.parent = ManagerBlock.instanse._anchorCenter.transform;
				_spineBoss.transform.localScale = new Vector3( 1.4f, 1.4f, 1 );
				_spineBoss.transform.localPosition = new Vector3( 210, 344, 0f );

				_spineBoss.state.SetAnimation( 0, "001", false );
				_spineBoss.state.AddAnimation( 0, "002", true, 0f );
			}
		}

		State = GameState.eStart;

		Global._crackIndex = 0;
		Global._raceCrackIndex.Value = 0;
		// Random.Range with ints excludes the upper bound, so the race crack count is 0 to 4.
		Global._raceCrackCount.Value = UnityEngine.Random.Range( 0, 5 );

		FlyGameItem._liveCount = 0;

		ManagerBlock.instanse.InitGroundPos();
		
		ManagerBlock.instanse.Reflesh();

		// Lava and timer stages are not limited by moves, so the count is set to 100000;
		// Lava._incIndex starts at 1 there and 0 elsewhere.
		if( ManagerBlock.IsSetClearType(GameClearType.LAVA) || ManagerBlock._failType == GameFailType.eTimer )
		{
			Global._moveCount.Value = 100000;
			
			Lava._incIndex = 1;
		}
		else
		{
			Lava._incIndex = 0;
		}

		// A stage that starts with 5 or fewer moves sets the warning flag at once, so Update never
		// shows the 5-move warning on it.
		if( ManagerBlock._failType == GameFailType.eDefaultFail
			&& 5 >= Global._moveCount.Value )
		{
			_showWarringBony = true;
		}
		
		if( ManagerBlock.IsSetClearType(GameClearType.CHERRY_BONUS_MODE) )
		{
			ManagerGameUI.instanse.AllItemInactivation();
		}
		
		// Stage 2 gets 17 extra moves once its tutorial has been seen or the player has progressed
		// past stage 2.
		if( 2 == ManagerWorld._selectStage )
		{
			int showCount = PlayerPrefs.GetInt( "TutorialShow2", 0 );
			
			if( 0 < showCount || 2 < MonoSingleton<ManagerData>.Instance._myProfile._stagePos )
			{
				Global._moveCount.Value += 17;
			}
		}

		ManagerGameUI.instanse.GameStart();

		ManagerBlock.instanse.RefleshForPick();

		MonoSingleton<EventCharacterUI>.Instance.Init();

		// One frame passes so the UI objects created above exist before signs and plants are
		// placed.
		yield return null;
		
		if( BonusStageType.VEGETABLE == bonusStageType )
		{
			Door.instanse.transform.localPosition = new Vector3( -245, 514, 0 );
		}
		
		if( ManagerBlock.IsSetClearType(GameClearType.LAVA) )
		{
			_lavaSign = NGUITools.AddChild( ManagerGameUI.instanse._centerUIroot.gameObject, ManagerGameUI.instanse._objLavaSign );
			
			// Scans rows in column Lava._incIndex for the first ground cell and places the lava
			// sign 98 units above it, moving both tween ends there so it does not tween away.
			for( int y=0; y< Global.maxHCount; ++y )
			{
				if( ManagerBlock.GetBlockBack( Lava._incIndex, y, 0, 0 )._ground )
				{
					LavaSign.instance._targetPos.y = ManagerBlock.GetPosByIndex( Lava._incIndex, y ).y + 98;
					LavaSign.instance._tPos.@from.y = LavaSign.instance._targetPos.y;
					LavaSign.instance._tPos.to.y = LavaSign.instance._targetPos.y;
					
					LavaSign.instance._transform.localPosition = new Vector3( LavaSign.instance._transform.localPosition.x
					                                                         , LavaSign.instance._targetPos.y, 1 );
					break;
				}
			}
		}
		
		if( 0 < ManagerBlock.instanse._data.extBlockWCount )
		{
			_scrollSign = NGUITools.AddChild( ManagerGameUI.instanse._centerUIroot.gameObject, ManagerGameUI.instanse._objScrollSign );
			
			// One extra plant for every 10 extra columns plus one: 25 extra columns give 1 + 2 = 3
			// plants at x = 900, 1800 and 2700.
			int makeCount = 1 + Mathf.FloorToInt( ManagerBlock.instanse._data.extBlockWCount / 10f );
			
			for( int i=1; i <= makeCount; ++i )
			{
				GameObject obj = NGUITools.AddChild( _enviromentRoot, _enviromentPlant );
				obj.transform.localPosition = Vector3.right * 900 * i;
				
				_listExPlants.Add( obj );
			}
		}
		
		yield return new WaitForSeconds( 0.8f );
		
		// Battle mode shows a "Stage 1" banner after a sound; other stages open the target window
		// in normal play.
		if( ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE) )
		{
			if( null != ManagerBattle.instance )
			{
				yield return new WaitForSeconds( 1.0f );

				AudioClip audio = Global.GetAudioBattle(15);
				if(audio != null)
				{
					Global.AudioPlay( audio, AudioPriority.eSystem );
				}

				BattleNextStage obj = Instantiate(
					ManagerBattle.instance._objNextStage ).GetComponent<BattleNextStage>();
				obj._textStage.text = "Stage 1";
				
				yield return new WaitForSeconds( 1.0f );
			}
		}
		else
		{
			if( null == ManagerTool.instanse )
			{
				ManagerMenu.instance.OpenWindow( "WindowStageTarget" );
			}
		}
		
		// Waits until the target window is closed; when no window was opened the loop exits at
		// once.
		while( null != WindowStageTarget.instance )
		{
			yield return null;
		}
		
		// The per-stage play count and the special-item offer apply only online in normal play.
		if( null == ManagerTool.instanse
		   && true == Global._online )
		{
			// The play count is stored per stage (event, bingo or main/ex) before being
			// incremented; battle stages are not counted. After the +1 below, playCount includes
			// this play.
			int playCount = 0;
			
			if ( 0 < ManagerWorld._selectStageEventStage )
			{
				playCount = PlayerPrefs.GetInt( "eventPlayCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, 0 );
				
				PlayerPrefs.SetInt( "eventPlayCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, playCount + 1 );
			}
			else if ( 0 < ManagerWorld._selectBingoChapter)
			{
				playCount = PlayerPrefs.GetInt( "bingoPlayCount" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, 0 );
				
				PlayerPrefs.SetInt( "bingoPlayCount" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, playCount + 1 );
			}
			else
			{
				if( !ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE) )
				{
					playCount = PlayerPrefs.GetInt( "playCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0 );
				
					PlayerPrefs.SetInt( "playCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, playCount + 1 );
				}
			}
				
			playCount += 1;
			
			int useItemCount = 0;
			int showCount = 0;
			
			if ( 0 < ManagerWorld._selectBingoChapter )
			{
				useItemCount = PlayerPrefs.GetInt( "bingoStageUseItemCount" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, 0 );
				showCount = PlayerPrefs.GetInt( "bingoStageShowSpecialItem" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, 0 );
			}
			else
			{
				useItemCount = PlayerPrefs.GetInt( "useItemCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0 );
				showCount = PlayerPrefs.GetInt( "showSpecialItem" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0 );
			}
			
			// The offer needs both CDN values: sppc, the play count that must be passed, and spRt,
			// the length of one cycle. A ready item from slots 3 to 5 must also be selected.
			if ( 0 != ManagerCdn.instanse._cdnData.sppc && 0 != ManagerCdn.instanse._cdnData.spRt )
			{
				if ( ManagerGameReadyItem.useItem[3] || ManagerGameReadyItem.useItem[4] || ManagerGameReadyItem.useItem[5] )
				{
					if (ManagerBlock.instanse.CheckCanCreateItem() && playCount + useItemCount > ManagerCdn.instanse._cdnData.sppc)
					{
						if( 15 <= ManagerWorld._selectStage || ManagerWorld._selectBingoChapter > 0 )
						{
							// circle is the number of whole cycles past sppc and count the
							// position in the current one; with sppc 5, spRt 4 and playCount 14,
							// (14 - 5) / 4 = 2 and 9 % 4 = 1.
							int circle = (playCount - ManagerCdn.instanse._cdnData.sppc) / ManagerCdn.instanse._cdnData.spRt;
							int count = (playCount - ManagerCdn.instanse._cdnData.sppc) % ManagerCdn.instanse._cdnData.spRt;
							
							// At the start of each cycle the stored show counter is reset, so the
							// offer can appear again.
							if ( 0 == count )
							{
								if ( 0 < ManagerWorld._selectBingoChapter )
								{
									PlayerPrefs.SetInt( "bingoStageShowSpecialItem" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, 0 );
									showCount = 0;
								}
								else
								{
									PlayerPrefs.SetInt( "showSpecialItem" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0 );
									showCount = 0;
								}
							}
							
							int bonusCount = 1;
							
							if ( 0 != useItemCount )
							{
								bonusCount = 2;
							}
							
							// remainCount shrinks faster when items were used before (bonusCount
							// 2): in the example 4 - 1*1 - 1 = 2, or 4 - 1*2 - 1 = 1. randMax is
							// half of spRt minus circle, truncated: (4 - 2) * 0.5 = 1.
							int remainCount = ManagerCdn.instanse._cdnData.spRt - count * bonusCount - 1;
							int randMax = (int)((ManagerCdn.instanse._cdnData.spRt - circle) * 0.5f);
							
							if ( randMax < 0 )
							{
								randMax = 0;
							}
							
							// Random.Range(0, randMax) returns 0 whenever randMax is 0 or 1, so
							// late cycles pass the random check every time.
							int rateShowSpecialItem = UnityEngine.Random.Range( 0, randMax );
							// Counts the selected ready items in slots 2 to 5; the offer is only
							// made when at most one is selected.
							int useReadyItemCount = 0;

							if ( ManagerGameReadyItem.useItem[3] )
							{
								useReadyItemCount++;
							}
							
							if ( ManagerGameReadyItem.useItem[4] )
							{
								useReadyItemCount++;
							}
							
							if ( ManagerGameReadyItem.useItem[5] )
							{
								useReadyItemCount++;
							}
							
							if ( ManagerGameReadyItem.useItem[2] )
							{
								useReadyItemCount++;
							}
							
							// Shown when the remaining plays in the cycle do not exceed circle
							// minus shows so far, or when the random roll is 0.
							if ( remainCount <= (circle - showCount)
								|| 0 == rateShowSpecialItem )
							{
								if ( 1 >= useReadyItemCount )
								{
									if ( null == WindowSpecialItem.instance )
									{
										ManagerMenu.instance.OpenWindow("WindowSpecialItem", true );
									}
									
									// After the window closes, the show counter goes up and the
									// used-item counter is zeroed, which feeds bonusCount and
									// playCount + useItemCount on later plays.
									while ( null != WindowSpecialItem.instance )
									{
										yield return null;
									}
									
									if ( 0 < ManagerWorld._selectBingoChapter )
									{
										PlayerPrefs.SetInt( "bingoStageShowSpecialItem" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, showCount + 1 );
										PlayerPrefs.SetInt( "bingoStageUseItemCount" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, 0 );
									}
									else
									{
										PlayerPrefs.SetInt( "showSpecialItem" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, showCount + 1 );
										PlayerPrefs.SetInt( "useItemCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0 );
									}
								}
							}
	
							
							yield return new WaitForSeconds( 0.5f );
						}
					}
				}
			}
		}
		
		// Runs on every path after the start windows, whether or not the offer was shown.
		ManagerBlock.instanse.CreateItemEffect();
		
		
		// Tutorials and guides appear only in normal play on a main stage (not ex, race, battle or
		// bonus) that is beyond the player's stage progress.
		if( null == ManagerTool.instanse
			&& -1 == ManagerWorld._selectStageEx
			&& false == ManagerBlock.IsSetClearType(GameClearType.RACE) 
			&& MonoSingleton< ManagerData >.Instance._myProfile._stagePos < ManagerWorld._selectStage
			&& false == ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE)
			&& false == ManagerBlock.IsSetClearType(GameClearType.VEGETABLE_BONUS_MODE) 
			&& false == ManagerBlock.IsSetClearType(GameClearType.CHERRY_BONUS_MODE) )
		{
			// These stages have a tutorial prefab; any other qualifying stage looks for a guide
			// texture instead.
			if( 1 == ManagerWorld._selectStage
			   || 2 == ManagerWorld._selectStage
			   || 4 == ManagerWorld._selectStage
			   || 5 == ManagerWorld._selectStage
			   || 7 == ManagerWorld._selectStage
			   || 8 == ManagerWorld._selectStage
			   || 9 == ManagerWorld._selectStage
			   || 10 == ManagerWorld._selectStage
			   || 14 == ManagerWorld._selectStage
			   || 17 == ManagerWorld._selectStage
			   || 18 == ManagerWorld._selectStage
			   || 20 == ManagerWorld._selectStage
			   || 22 == ManagerWorld._selectStage
			   || 27 == ManagerWorld._selectStage
			   || 86 == ManagerWorld._selectStage
			   || 116 == ManagerWorld._selectStage
			   || 146 == ManagerWorld._selectStage
			   || 191 == ManagerWorld._selectStage
			   || 206 == ManagerWorld._selectStage
			   || 251 == ManagerWorld._selectStage
			   || 281 == ManagerWorld._selectStage
			   || 314 == ManagerWorld._selectStage
			   || 331 == ManagerWorld._selectStage
			   || 371 == ManagerWorld._selectStage
			   || 401 == ManagerWorld._selectStage
			   || 446 == ManagerWorld._selectStage
			   || 476 == ManagerWorld._selectStage
			   || 521 == ManagerWorld._selectStage )
			{
				// The tutorial is shown only while the TutorialShow counter for the stage is below
				// 1; stage 22 also needs the CDN isRainbowStick flag. The warning flag is set
				// either way so the move warning does not overlap.
				int showCount = PlayerPrefs.GetInt( "TutorialShow" + ManagerWorld._selectStage, 0 );
				
				if( showCount < 1 )
				{
					if( 22 == ManagerWorld._selectStage )
					{
						if( 0 < ManagerCdn.instanse._cdnData.isRainbowStick )
						{
							GameObject resource = Resources.Load("Prefab/Tutorial" ) as GameObject;
							
							StageTutorial obj = NGUITools.AddChild( ManagerBlock.instanse._anchorCenter.gameObject, resource ).GetComponent<StageTutorial>();
							
							// Board input is switched off while the tutorial runs.
							ManagerBlock.instanse.AllBlockDisableSwitch();
						}
					}
					else
					{
						GameObject resource = Resources.Load("Prefab/Tutorial" ) as GameObject;
						
						StageTutorial obj = NGUITools.AddChild( ManagerBlock.instanse._anchorCenter.gameObject, resource ).GetComponent<StageTutorial>();
						
						ManagerBlock.instanse.AllBlockDisableSwitch();
					}
				}

				_showWarringBony = true;
			}
			else
			{
				// Looks for a guide image named from the stage number padded to two digits, such
				// as "Chapter/guide03" for stage 3; the help window opens only when it exists, and
				// play waits for it to close.
				Texture tex = Resources.Load("Chapter/" + "guide" + string.Format("{0:D2}", ManagerWorld._selectStage) ) as Texture;
				
				if( tex != null )
				{
					ManagerMenu.instance.OpenWindow( "WindowHelp" );
					
					WindowHelp.instance._textureInfo.mainTexture = tex;
					
					while( null != WindowHelp.instance )
					{
						yield return null;
					}
				}
			}
		}
		else if ( ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE) )
		{
			// Battle tutorials are picked by tower and stage index and by the player's saved
			// battle progress; some are shown once, tracked by a blttutshow PlayerPrefs flag.
			if( 0 == WindowBattleStage._selectTower 
				&& 1 == WindowBattleStage._selectStageIndex )
			{
				int tutorial01 = PlayerPrefs.GetInt( "blttutshow" + WindowBattleStage._selectTower + "_" + WindowBattleStage._selectStageIndex, 0 );
				
				bool showTutorial = false;
							
				// Tower 0, stage 1 shows the tutorial when there is no battle data yet, or only
				// one entry with pcnt 0, and the flag is still 0.
				if ( 0 == MonoSingleton<ManagerData>.Instance._battleStageData.Count )
				{
					showTutorial = true;
				}
				else if( 1 == MonoSingleton<ManagerData>.Instance._battleStageData.Count &&
				        0 == MonoSingleton<ManagerData>.Instance._battleStageData[0].pcnt )
				{
					showTutorial = true;
				}
				
				if ( showTutorial && 0 == tutorial01 )
				{
					PlayerPrefs.SetInt( "blttutshow" + WindowBattleStage._selectTower + "_" + WindowBattleStage._selectStageIndex, tutorial01 + 1 );
					
					GameObject resource = Resources.Load("Prefab/Tutorial" ) as GameObject;
						
					StageTutorial obj = NGUITools.AddChild( ManagerBlock.instanse._anchorCenter.gameObject, resource ).GetComponent<StageTutorial>();
				}
			}
			else if ( 0 == WindowBattleStage._selectTower 
				&& 2 == WindowBattleStage._selectStageIndex )
			{
				if ( 2 == MonoSingleton<ManagerData>.Instance._battleStageData.Count 
					&& 0 == MonoSingleton<ManagerData>.Instance._battleStageData[ 1 ].pcnt )
				{
					GameObject resource = Resources.Load("Prefab/Tutorial" ) as GameObject;
						
					StageTutorial obj = NGUITools.AddChild( ManagerBlock.instanse._anchorCenter.gameObject, resource ).GetComponent<StageTutorial>();
					
					ManagerBlock.instanse.AllBlockDisableSwitch();
				}
			}
			else if ( 0 == WindowBattleStage._selectTower 
				&& 3 == WindowBattleStage._selectStageIndex )
			{
				bool showTutorial = false;
				
				if ( 3 == MonoSingleton<ManagerData>.Instance._battleStageData.Count )
				{
					// Tower 0, stage 3 shows it when exactly three stages are known and the animal
					// with ano 2 has _dataUpgrade 0.
					for( int i=0; i<ManagerCdn.instanse._animals.data.Count; ++i )
					{
						if( 2 == ManagerCdn.instanse._animals.data[i].ano
							&& 0 == ManagerCdn.instanse._animals.data[i]._dataUpgrade )
						{
							showTutorial = true;
						}
					}
				}
				
				if ( showTutorial )
				{
					GameObject resource = Resources.Load("Prefab/Tutorial" ) as GameObject;
						
					StageTutorial obj = NGUITools.AddChild( ManagerBlock.instanse._anchorCenter.gameObject, resource ).GetComponent<StageTutorial>();
				}
			}
			else if ( 0 == WindowBattleStage._selectProgressTower 
				&& 4 == WindowBattleStage._selectStageIndex )
			{
				int tutorial04 = PlayerPrefs.GetInt( "blttutshow" + WindowBattleStage._selectTower + "_" + WindowBattleStage._selectStageIndex, 0 );
				
				if ( 4 == MonoSingleton<ManagerData>.Instance._battleStageData.Count 
					&& 0 == tutorial04 
					&& 0 == MonoSingleton<ManagerData>.Instance._battleStageData[ 3 ].pcnt )
				{
					GameObject resource = Resources.Load("Prefab/Tutorial" ) as GameObject;
						
					StageTutorial obj = NGUITools.AddChild( ManagerBlock.instanse._anchorCenter.gameObject, resource ).GetComponent<StageTutorial>();
			
					PlayerPrefs.SetInt( "blttutshow" + WindowBattleStage._selectTower + "_" + WindowBattleStage._selectStageIndex, tutorial04 + 1 );
				}
			}
			else if ( 1 == WindowBattleStage._selectTower 
				&& 1 == WindowBattleStage._selectStageIndex )
			{
				int tutorial06 = PlayerPrefs.GetInt( "blttutshow" + WindowBattleStage._selectTower + "_" + WindowBattleStage._selectStageIndex, 0 );
				
				if ( 6 == MonoSingleton<ManagerData>.Instance._battleStageData.Count 
					&& 0 == tutorial06 
					&& 0 == MonoSingleton<ManagerData>.Instance._battleStageData[ 5 ].pcnt )
				{
					GameObject resource = Resources.Load("Prefab/Tutorial" ) as GameObject;
						
					StageTutorial obj = NGUITools.AddChild( ManagerBlock.instanse._anchorCenter.gameObject, resource ).GetComponent<StageTutorial>();
				
					PlayerPrefs.SetInt( "blttutshow" + WindowBattleStage._selectTower + "_" + WindowBattleStage._selectStageIndex, tutorial06 + 1 );
				}
			}
		}
		
		// Play begins only here: board input is enabled, BGM starts and the play timer starts.
		State = GameState.ePlay;
		
		ManagerBlock.instanse.subState = SubState.eInput;
		
		PlayBGM();
		
		SetGameStartTime();
		
		yield return null;
	}

	/// <summary>
	/// Continue after a fail: move-limited stages get 5 + in_addBonus moves (a bonus of 2 gives 7);
	/// timer stages reset moves to 500 and add 10 + in_addBonus seconds. Battle mode changes
	/// neither.
	/// </summary>
	public void BuyContinue( int in_addBonus )
	{
		if( false == ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE) )
		{
			if( ManagerBlock._failType == GameFailType.eDefaultFail )
			{
				Global._moveCount.Value += 5 + in_addBonus;
			}
			else
			{
				Global._moveCount.Value = 500;
				Global._limitTime.Value += 10 + in_addBonus;
			}
		}
		
		// Invoke calls PlayBGM by name after 2 seconds, so renaming PlayBGM would silently stop
		// this call.
		Invoke( "PlayBGM", 2f );
		
		State = GameState.ePlay;
	}

	public bool IsStageClear()
	{
		return stageClear;
	}
	
	/// <summary>
	/// Handles the main-stage clear reply; only a result of 1 is used. The reply is parsed into a
	/// local and into WindowClear._data, which is shared with WindowStampClear together with the
	/// flower counts before and after.
	/// </summary>
	void CommandDelegate_GameClear( int in_result, string in_data, int in_caching )
	{
		if( in_result == 1 ){
			
			WindowStampClear.beforeFlower = MonoSingleton<ManagerData>.Instance._myProfile._flower;
			Protocol_GameClear gameClear = JsonFx.Json.JsonReader.Deserialize<Protocol_GameClear>(in_data);
			WindowClear._data = JsonFx.Json.JsonReader.Deserialize<Protocol_GameClear>(in_data);
			WindowStampClear._data = WindowClear._data;
			WindowStampClear.afterFlower = WindowClear._data.flow;
			MonoSingleton<ManagerData>.Instance._protoUser.isCompleteMissionStamp = gameClear.isCompleteMissionStamp;
			MonoSingleton<ManagerData>.Instance._protoUser.isCompleteEventStamp = gameClear.isCompleteEventStamp;
			
			// Releases the wait loop in CoStageStageClear; any other result leaves _sendCommand
			// unchanged.
			_sendCommand = true;
			
			// The flower event is marked cleared only when star-up mode is on, the event is active
			// and not yet cleared, this is the event's stage and 5 stars were reached.
			if( Global._starUpFlowerMode
			   && true == MonoSingleton<ManagerData>.Instance.IsUpFlowerEventOn()
			   && false == MonoSingleton<ManagerData>.Instance.IsUpFlowerEventClear()
			   && ManagerWorld._selectStage == MonoSingleton<ManagerData>.Instance._upFlowerEventData.stageNo
			   && 5 == Global._star.Value )
			{
				MonoSingleton<ManagerData>.Instance._upFlowerEventData.isClear = 1;
			}

			// In a treasure-box stamp event the clear sequence must fetch the updated collection
			// list before opening its window.
			if( ManagerWorld._selectStageEventStage > 0
				&& StampEventType.TREASUREBOX == MonoSingleton<ManagerData>.Instance.getStampEventType()
			    && true == MonoSingleton<ManagerData>.Instance.IsMainEvent() )
			{
				getUserExtionCollection = true;
			}
		}
	}

	/// <summary>
	/// Replaces the cached event collection only when the reply has entries, copying five fields
	/// into new objects; on any successful reply the refresh flag releases CoStageStageClear.
	/// </summary>
	void OnCurrentCollectionInfo ( int result, string in_data, int in_caching )
	{
		if (result == 1)
		{
			Protocol_userEventcollectionList listCollection = JsonFx.Json.JsonReader.Deserialize<Protocol_userEventcollectionList>(in_data);

			if( null != listCollection.userEventcollection 
			   && listCollection.userEventcollection.Count > 0 )
			{
				MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList.Clear();
				
				for (int i = 0; i < listCollection.userEventcollection.Count;i++)
				{
					UserEventStageCollction userCollection = new UserEventStageCollction();
					userCollection.ind = listCollection.userEventcollection[i].ind;
					userCollection.itemIndex = listCollection.userEventcollection[i].itemIndex;
					userCollection.exData1 = listCollection.userEventcollection[i].exData1;
					userCollection.exData2 = listCollection.userEventcollection[i].exData2;
					userCollection.exData3 = listCollection.userEventcollection[i].exData3;
					MonoSingleton<ManagerData>.Instance.currentUserEventStageCollctionsList.Add(userCollection);
				}
			}
			
			_refreshUserEventCollection = true;
		}
	}

	/// <summary>
	/// Starts the clear sequence directly without setting isStageClear.
	/// </summary>
	public void StageClear()
	{
		StartCoroutine( CoStageStageClear() );
	}
	
	/// <summary>
	/// Recomputed by Update every frame; the setter only assigns on change, which has the same
	/// effect as a plain assignment.
	/// </summary>
	bool openWindow
	{
		get
		{
			return _openWindow;
		}
		set
		{
			if( _openWindow != value )
			{
				_openWindow = value;
			}
		}
	}
	
	/// <summary>
	/// Battle clear: marks the stage cleared, adds the next battle stage to local progress when the
	/// player just cleared their latest one, then reports the clear. Stage codes are (tower + 1) *
	/// 1000 + index, so tower 1, stage 4 is 2004.
	/// </summary>
	private void BattleStageClear()
	{
		stageClear = true;
		int selectTower = WindowBattleStage._selectTower;
		int selectStage = WindowBattleStage._selectStageIndex;
		
		// 1001 is the first battle stage; it is kept in tool mode or when there is no saved battle
		// data yet.
		int myStage = 1001;

		int lastTowerStageCount = ManagerCdn.instanse._stageBattleList.Count - 1;
		int lastStageCount = ManagerCdn.instanse._stageBattleList[lastTowerStageCount].data.Count - 1;
		int lastTowerStageListStageNo = ManagerCdn.instanse._stageBattleList[lastTowerStageCount].data[lastStageCount].stage;
		
		if(null == ManagerTool.instanse)
		{
			if(0 < MonoSingleton<ManagerData>.Instance._battleStageData.Count)
			{
				myStage = MonoSingleton<ManagerData>.Instance._battleStageData[MonoSingleton<ManagerData>.Instance._battleStageData.Count - 1].sta;
			}
		}
		
		// With no progress yet, a zeroed entry for stage 1001 is added so the unlock below can
		// follow it.
		if( 1001 == myStage 
			&& 0 == MonoSingleton<ManagerData>.Instance._battleStageData.Count )
		{
			Protocol_BattleStage_ stage = new Protocol_BattleStage_();
		
			stage.sta = 1001;
			stage.pcnt = 0;
			stage.ccnt = 0;
			stage.rer = 0;
			
			MonoSingleton<ManagerData>.Instance._battleStageData.Add( stage );
		}
		
		// Unlocking happens only when the cleared stage is the latest unlocked one and not the
		// last stage in the CDN battle list.
		if( myStage == ((selectTower + 1) * 1000 + selectStage )
		&& lastTowerStageListStageNo != myStage )
		{
			// Clearing the last stage of a tower unlocks the first stage of the next: tower 1
			// gives (1 + 2) * 1000 + 1 = 3001. Otherwise the next index in the same tower is
			// added.
			if( selectStage == ManagerCdn.instanse._stageBattleList[selectTower].data.Count )
			{
				Protocol_BattleStage_ nextStage = new Protocol_BattleStage_();
				nextStage.sta = (selectTower + 2) * 1000 + 1;
				MonoSingleton<ManagerData>.Instance._battleStageData.Add( nextStage );
			}
			else
			{
				Protocol_BattleStage_ nextStage = new Protocol_BattleStage_();
				nextStage.sta = (selectTower + 1) * 1000 + selectStage + 1;
				MonoSingleton<ManagerData>.Instance._battleStageData.Add( nextStage );
			}
		}
		
		// The network indicator added here is removed by CommandDelegate_BattleClear on success.
		NetworkBony.AddNetworkBony( 0.0f );
		
		string data = string.Empty;
		// Command data fields each start with a comma: the stage code, then the cherry count
		// earned in battle.
		data = data + "," + ((WindowBattleStage._selectTower + 1) * 1000 + WindowBattleStage._selectStageIndex).ToString();
		data = data + "," + Global._battleGameCherry.Value;
		
		ManagerCommand.instanse.AddCommend( "battleGameClear.php", data, CommandDelegate_BattleClear, 0.5f);
	}
	
	/// <summary>
	/// Each frame: decides whether a window blocks play, keeps BGM in step with it, and during
	/// ePlay checks for clear or fail, the timer warning sound and the 5-move warning.
	/// </summary>
	void Update()
	{
		// A window counts as open unless the only ones are the no-more-move window; a tutorial
		// root also counts.
		openWindow = false;

		if( 0 < WindowBase._windowList.Count )
		{
			if( null == WindowNoMoreMove.instance )
			{
				openWindow = true;
			}
		}
		
		if( null != TutorialRoot.instance )
		{
			openWindow = true;
		}
		
		// During play, BGM stops under a window or once the result is decided and restarts when
		// neither holds.
		if( State == GameState.ePlay )
		{
			if( openWindow || true == isStageClear )
			{
				if( true == playAudio )
				{
					StopAudio();
				}
			}
			else
			{
				if( false == playAudio )
				{
					PlayBGM();
				}
			}
		}
		
		// Results are only checked while the board waits for input, so a cascade finishes before
		// clear or fail is decided.
		if( State == GameState.ePlay
		    && ManagerBlock.instanse.subState == SubState.eInput
		    && false == isStageClear )
		{
			if( ManagerBlock._clearType == GameClearType.BATTLE_MODE )
			{
				// Battle mode fails when the summed life of the player's units is 0 or less, and
				// clears when no enemies remain in the last battle stage; with 3 battle stages
				// that is _stage 2, since 2 + 1 = 3.
				int hp = 0;
				
				for( int i=0; i < ManagerBattle.instance._blockList.Count; ++i )
				{
					hp += ManagerBattle.instance._blockList[i]._life;
				}
				
				if( false == isStageClear && 0 >= hp )
				{
					isStageClear = true;
					GameOver();
				}
				else if( false == isStageClear 
				        && 0 == ManagerBattle.instance._enemyList.Count 
				        && ManagerBattle.instance._stage + 1 == ManagerBlock.instanse._data.battleStage.Count )
				{
					isStageClear = true;
					BattleStageClear();
				}
			}
			else
			{
				// Clear needs a settled board, no live bombs, no flying keys or animals, no fail
				// trigger and a cleared door; a clear with 0 stars is raised to 1.
				if( 0 <= Global._moveCount.Value
				    && 0 == BlockBomb._liveCount
				   	&& ManagerBlock.instanse.CheckState()
				    && 0 == FlyKey.keyCount 
				    && 0 == FlyAnimal.animalCount
				    && false == stageFailTimeBomb
				    && false == stageFailSlime
				    && !isStageClear )
				{
					if( null != Door.instanse && 
						Door.instanse.IsCrear() )
					{
						if( 0 == Global._star.Value )
						{
							Global._star.Value = 1;
						}

						isStageClear = true;
						
						StartCoroutine( CoStageStageClear() );
					}
				}
				
				// Running out of moves, or a time bomb or slime fail, ends the stage once the
				// board settles. This runs in the same frame as the clear check, whose
				// isStageClear stops a second decision.
				if( 0 >= Global._moveCount.Value ||
					true == stageFailTimeBomb ||
					true == stageFailSlime )
				{
					if( ManagerBlock.instanse.CheckState()
					    && 0 == FlyKey.keyCount 
					    && 0 == FlyAnimal.animalCount
					    && 0 == BlockBomb._liveCount
					    && !isStageClear )
					{
						// Bonus modes cannot fail: running out counts as a clear, and a star count
						// below 2 is set to 1.
						if( ManagerBlock.IsSetClearType( GameClearType.CHERRY_BONUS_MODE )
						    || ManagerBlock.IsSetClearType( GameClearType.VEGETABLE_BONUS_MODE ) )
						{
							if( 2 > Global._star.Value )
							{
								Global._star.Value = 1;
							}
							
							isStageClear = true;
							
							StartCoroutine( CoStageStageClear() );
						}
						else
						{
							isStageClear = true;
							
							GameOver();
						}
					}
				}
			}
			
			// On timer stages the warning sound on ManagerBlock's AudioSource plays while 10 or
			// fewer seconds remain and no shop, pause, ready or message window is open, and stops
			// otherwise.
			if( false == isStageClear && ManagerBlock._failType == GameFailType.eTimer )
			{
				if( null == WindowPause.instance 
				   && null == WindowReady.instance 
				   && null == WindowCloverShop.instance 
				   && null == WindowCherryShop.instance 
				   && null == WindowGemShop.instance 
				   && null == WindowMessageBox.instance 
				   && 10 >= Global._limitTime.Value )
				{
					if( false == ManagerBlock.instanse.GetComponent<AudioSource>().isPlaying
					   && true == Global._soundEffect )
					{
						ManagerBlock.instanse.GetComponent<AudioSource>().Play();
					}
				}
				else
				{
					if( true == ManagerBlock.instanse.GetComponent<AudioSource>().isPlaying )
					{
						ManagerBlock.instanse.GetComponent<AudioSource>().Stop();
					}
				}
			}
			else if( true == isStageClear && ManagerBlock._failType == GameFailType.eTimer )
			{
				if( 0 >= Global._limitTime.Value )
				{
					if( true == ManagerBlock.instanse.GetComponent<AudioSource>().isPlaying )
					{
						ManagerBlock.instanse.GetComponent<AudioSource>().Stop();
					}
				}
			}
			
			// The 5-move warning appears once per stage, exactly when 5 moves are left, and not
			// while a stage tutorial is shown or the door is open.
			if( false == isStageClear && false == _showWarringBony )
			{
				if( ManagerBlock._failType == GameFailType.eDefaultFail 
					&& 5 == Global._moveCount.Value 
					&& false == instanse.isStageClear
					&& false == Door._doorOpen )
				{
					if( null == StageTutorial.instanse )
					{
						_showWarringBony = true;
					
						_warringBony = ( Instantiate( Global._instanse._spineBony ) as GameObject ).GetComponent<SkeletonAnimation>();
						_warringBony.gameObject.layer = LayerMask.NameToLayer( "UI" );
					
						_warringBony.state.SetAnimation( 0, "Count5", false );
						
						_warringBony.transform.parent = ManagerMenu.instance._anchorCenter.transform;
						_warringBony.transform.localPosition = new Vector3( 42, -1028, 0 );
						_warringBony.transform.localScale = new Vector3( 0.40f, 0.40f, 1 );
						
						// The End handler destroys the warning once "Count5" finishes.
						_warringBony.state.End += SpineEndEvent_Warring;
					}
				}
			}
		}
	}

	/// <summary>
	/// Destroys the warning animation when its "Count5" track ends; calls after it was already
	/// removed return at once.
	/// </summary>
	public void SpineEndEvent_Warring(Spine.AnimationState state, int trackIndex)
	{
		if( null == _warringBony )
		{
			return;
		}

		string animationName = state.GetCurrent( trackIndex ).animation.name;

		if( animationName == "Count5" )
		{
			GameObject.Destroy( _warringBony.gameObject );

			_warringBony = null;
		}
	}

	private SkeletonAnimation _warringBony;
	private bool _showWarringBony = false;

	/// <summary>
	/// Idempotent: a second call while already in eGameOver returns without starting another fail
	/// sequence. In tool mode the stage is also marked decided.
	/// </summary>
	public void GameOver()
	{
		if( State == GameState.eGameOver )
		{
			return;
		}
		
		if( null != ManagerTool.instanse )
		{
			instanse.isStageClear = true;
		}
		
		State = GameState.eGameOver;
		
		StartCoroutine( CoStageGameOver() );
	}
            
	/// <summary>
	/// Resets the scene for the edit tool: closes result windows, destroys spawned effects, signs,
	/// plants and the clear/fail animation, resets the ground and stops this component's coroutines
	/// so no start, clear or fail sequence keeps running.
	/// </summary>
	public void EditToolStart()
	{
		if( null != WindowClear.instance )
		{
			ManagerMenu.instance.DestroyWindow( WindowClear.instance );
		}
		
		if( null != WindowFail.instance )
		{
			ManagerMenu.instance.DestroyWindow( WindowFail.instance );
		}
		
		if( null != WindowContinue.instance )
		{
			ManagerMenu.instance.DestroyWindow( WindowContinue.instance );
		}
		
		if( null != _collideForTool )
		{
			_collideForTool.SetActive( true );
		}
		
		_enviromentCamera.backgroundColor = Color.clear;
		
		if( null != _particleWInd )
		{
			Destroy( _particleWInd );
			_particleWInd = null;
		}
		
		if( null != _spineBoss )
		{
			Destroy( _spineBoss.gameObject );
			_spineBoss = null;
		}

		if( null != _scrollSign )
		{
			Destroy( _scrollSign );
			_scrollSign = null;
		}

		if( null != _lavaSign )
		{
			Destroy( _lavaSign );
			_lavaSign = null;
		}

		foreach( GameObject obj in _listExPlants )
		{
			Destroy( obj );
		}

		_listExPlants.Clear();

		if( null != spineBony )
		{
			Destroy( spineBony.gameObject );
			spineBony = null;
		}
		
		ManagerBlock.instanse.InitGroundPos();
		
		StopAllCoroutines();
	}

	/// <summary>
	/// Clear sequence: closes blocking windows, plays the clear animation, sets off remaining
	/// special blocks, turns leftover moves or time into bonus pangs, waits for the board to rest,
	/// then records the result, reports it to the server and opens the matching clear window.
	/// </summary>
	IEnumerator CoStageStageClear()
	{
		stageClear = true;
		
		if( null != WindowPause.instance )
		{
			ManagerMenu.instance.DestroyWindow( WindowPause.instance );
		}
		
		if( null != ManagerUseItem.instance )
		{
			ManagerUseItem.instance.Close();
		}
		
		if( null != WindowMessage.instance )
		{
			ManagerMenu.instance.DestroyWindow( WindowMessage.instance );
		}
		
		if( null != WindowReady.instance )
		{
			ManagerMenu.instance.DestroyWindow( WindowReady.instance );
		}
		
		// On lava stages any remaining ice is set to -1 with an effect and a sign refresh.
		if( 0 < Global.iceCount && true == ManagerBlock.IsSetClearType(GameClearType.LAVA) )
		{
			Global.iceCount = -1;
			
			Instantiate( ManagerBlock.instanse._effectCountICe
			            , LavaSign.instance._iceSprite.transform.position + new Vector3( 0, 0.02f, -0.1f )
			            , Quaternion.identity );
			
			LavaSign.instance.shakeSign();
				
			LavaSign.instance.Refresh();

			Global.AudioPlay( Global._instanse._audioDiscountIce, AudioPriority.eOther );
		}

		this.StopAudio();


		Global.AudioPlay( Global._instanse._audioCallClearStage, AudioPriority.eSystem );
		
		yield return new WaitForSeconds( 0.1f );

		// The clear animation is created frozen and fully transparent, kept so for two frames,
		// then started and shown. It uses render queue 4100, above the fail animation's 2100.
		spineBony = ( Instantiate( Global._instanse._spineBony ) as GameObject ).GetComponent<SkeletonAnimation>();
		spineBony.state.SetAnimation( 0, "Clear_start", false );
		spineBony.state.AddAnimation( 0, "Clear_loop", true, 0f );
		spineBony.transform.position = new Vector3( 0, -1f, 1 );
		spineBony.transform.localScale = new Vector3( 0.0005f, 0.0005f, 0.0005f );
		
		spineBony.renderQueue = 4100;
		
		spineBony.timeScale = 0;
		spineBony.skeleton.a = 0;
		
		yield return null;
		
		yield return null;
		
		spineBony.timeScale = 1;
		spineBony.skeleton.a = 1;

		yield return new WaitForSeconds( 1f ); 
		
		List<Block>		listBlock = new List<Block>();
		
		// Repeatedly gathers idle line, bomb and rainbow blocks (excluding the outer columns) and
		// sets off one at random, flagging the rest SkipPang while they wait. It ends only when
		// none remain and the board is settled.
		while( true )
		{
			listBlock.Clear();
			
			for( int y=0; y< Global.blockMaxHCount; ++y )
			{
				for( int x= Global.minWCount + 1; x < Global.maxWCount - 1; ++x )
				{
					BlockBackData back = ManagerBlock.GetBlockBack(x, y, 0, 0);

					if( null != back &&
					    null != back._objBlock &&
					    BlockState.NONE == back._objBlock.State )
					{
						if( back._objBlock.Item == BlockItem.eLineH
						   || back._objBlock.Item == BlockItem.eLineV
						   || back._objBlock.Item == BlockItem.eBomb
						   || back._objBlock.Type == BlockType.blockRainbow )
						{
							back._objBlock.SkipPang = true;
							listBlock.Add( back._objBlock );
						}
					}
				}
			}
			
			if( 0 == listBlock.Count
			   && true == ManagerBlock.instanse.CheckState() )
			{
				break;
			}
			
			if( 0 < listBlock.Count )
			{
				yield return new WaitForSeconds( 0.4f );
			
				int rand = UnityEngine.Random.Range( 0, listBlock.Count );
				
				Block block = listBlock[rand];
				listBlock.Remove( block );
				block.SkipPang = false;
				
				block.State = BlockState.PANG;
				
				yield return new WaitForSeconds( 0.1f );
			}
			
			 yield return new WaitForSeconds( 0.3f );
		}
		
		while( false == ManagerBlock.instanse.CheckState() )
		{
			yield return new WaitForSeconds( 0.1f );
		}
		
		// The bonus phase is skipped in bonus modes or when ManagerBlock._skipAddScore is set, and
		// needs moves or time left.
		if( false == ManagerBlock.IsSetClearType(GameClearType.CHERRY_BONUS_MODE) 
		    && false == ManagerBlock.instanse._skipAddScore
		    && false == ManagerBlock.IsSetClearType(GameClearType.VEGETABLE_BONUS_MODE) )
		{
			if( ( ManagerBlock._failType == GameFailType.eDefaultFail
			     && 0 < Global._moveCount.Value )
				|| ( ManagerBlock._failType == GameFailType.eTimer
			    	&& 0 < Global._limitTime.Value ) )
			{
				// Candidates are plain blocks with no item that are not already popping.
				listBlock.Clear();
				
				for( int y=Global.minHCount; y< Global.maxHCount; ++y )
				{
					for( int x= Global.minWCount + 1; x < Global.maxWCount - 1; ++x )
					{
						BlockBackData back = ManagerBlock.GetBlockBack(x, y, 0, 0);
						
						if( null != back && 
							null != back._objBlock &&
						   true == ManagerBlock.instanse.CheckNormalBlock(back._objBlock.Type) &&
						   BlockItem.NONE == back._objBlock.Item &&
						   BlockState.PANG != back._objBlock.State )
						{
							listBlock.Add( back._objBlock );
						}
					}
				}
				
				List<Block> pangBlockList = new List<Block>();
				List<Pos> blockList = new List<Pos>();

				// The leftover amount is recorded in _leftMove before the loop below spends it;
				// lava stages record Lava._incIndex instead.
				if( ManagerBlock.IsSetClearType(GameClearType.LAVA) )
				{
					Global._leftMove.Value = Lava._incIndex;
				}
				else if( ManagerBlock._failType == GameFailType.eTimer )
				{
					Global._leftMove.Value = Global._limitTime.Value;
				}
				else
				{
					Global._leftMove.Value = Global._moveCount.Value;
				}

				int bonusBlockCount = 1;
				
				// Each step spends one move or one second; lava stages use a budget of ((8 + extra
				// columns) - Lava._incIndex) * lavaLimitCount. With 0 extra columns, index 3 and
				// limit 2 the budget is 10 and bonusBlockCount climbs from 1 to 10, so 9 blocks
				// convert.
				while( 0 < listBlock.Count )
				{
					if( ManagerBlock.IsSetClearType(GameClearType.LAVA) )
					{
						if( ( ( 8 + Global.blockExtWCount ) - Lava._incIndex ) * ManagerBlock.instanse._data.lavaLimitCount - bonusBlockCount > 0 )
						{
							++bonusBlockCount;
						}
						else
						{
							break;
						}
					}
					else if( ManagerBlock._failType == GameFailType.eDefaultFail )
					{
						if( 0 < Global._moveCount.Value )
						{
							Global._moveCount.Value -= 1;
						}
						else
						{
							break;
						}
					}
					else if( ManagerBlock._failType == GameFailType.eTimer )
					{
						if( 0 < Global._limitTime.Value )
						{
							Global._limitTime.Value -= 1;
						}
						else
						{
							break;
						}
					}
					
					int index = UnityEngine.Random.Range( 0, listBlock.Count );

					// Timer stages convert only when the remaining seconds are even after the
					// decrement; from 7 seconds, 6, 4, 2 and 0 convert, giving 4 blocks.
					if( ManagerBlock._failType != GameFailType.eTimer
						|| 0 == (Global._limitTime.Value % 2) )
					{
						listBlock[index].SkipPang = true;
						
						// Animal blocks get the item of their own kind before jumping.
						if( listBlock[index].Type == BlockType.blockRabbit )
						{
							listBlock[index].Item = BlockItem.blockRabbit;
						}
						else if( listBlock[index].Type == BlockType.blockBear )
						{
							listBlock[index].Item = BlockItem.blockBear;
						}
						else if( listBlock[index].Type == BlockType.blockKangaroo )
						{
							listBlock[index].Item = BlockItem.blockKangaroo;
						}
						else if( listBlock[index].Type == BlockType.blockTiger )
						{
							listBlock[index].Item = BlockItem.blockTiger;
						}
						else if( listBlock[index].Type == BlockType.blockWildpig )
						{
							listBlock[index].Item = BlockItem.blockWildpig;
						}
						else if( listBlock[index].Type == BlockType.blockWolf )
						{
							listBlock[index].Item = BlockItem.blockWolf;
						}
						
						listBlock[index].JummpStartAuto();

						pangBlockList.Add( listBlock[index] );
                        // Online, each converted block also gets a cherry marker drawn just above
                        // its body sprite.
                        if (Global._online)
                        {
                            listBlock[index]._spriteCherry = NGUITools.AddChild(listBlock[index]._spriteBody.gameObject, ManagerBlock.instanse._objCherry_M.gameObject).GetComponent<UISprite>();
                            listBlock[index]._spriteCherry.depth = listBlock[index]._spriteBody.depth + 1;
                            listBlock[index]._spriteCherry.transform.localPosition = new Vector3(29, -28, 0);
                        }

                        listBlock.RemoveAt( index );
					}
					
					if( null != Door.instanse )
					{
						Door.instanse.SetDoorCount();
					}
					
					Global.AudioPlay( Global._instanse._audioCreateLastBonusBlock, AudioPriority.eOther );
						
					yield return new WaitForSeconds( 0.2f );
				}
				
				// Pops the converted blocks in order, 0.3 s apart, each with a new bomb unique
				// index for its cross pang, and notifies any net plant on its cell.
				while( 0 < pangBlockList.Count )
				{
					Block block = pangBlockList[0];
					pangBlockList.RemoveAt( 0 );
					
					if( null != block )
					{
						block._pangUniqueIndex = BlockBomb._bombUniqueIndex;
						
						ManagerBlock.instanse.CrossBlockPang( block._indexX, block._indexY, block._pangUniqueIndex );
						
						BlockBomb._bombUniqueIndex += 1;
						
						block.SkipPang = false;
						
						Vector3 pos = block.transform.localPosition;
						
						if( null != ManagerBlock.GetBlockBack(block._indexX, block._indexY, 0, 0)._netPlants )
						{
							ManagerBlock.GetBlockBack(block._indexX, block._indexY, 0, 0)._netPlants.OnPang(0);
						}
						
						block._takeEffectBomb = true;
						block.State = BlockState.PANG;
						
						Global.AudioPlay( Global._instanse._audioLastBonusBlockPang[0], AudioPriority.eOther );
					}
					
					yield return new WaitForSeconds( 0.3f );
				}
			}
		}
		
		// Repeats the special-block sweep after the bonus phase, again ending only when none
		// remain and the board is settled.
		while( true )
		{
			yield return null;
			
			listBlock.Clear();
			
			for( int y=0; y< Global.maxHCount; ++y )
			{
				for( int x= Global.minWCount + 1; x < Global.maxWCount - 1; ++x )
				{
					BlockBackData back = ManagerBlock.GetBlockBack(x, y, 0, 0);
					
					if( null != back &&
					    null != back._objBlock &&
					    BlockState.NONE == back._objBlock.State )
					{
						if( back._objBlock.Item == BlockItem.eLineH
						   || back._objBlock.Item == BlockItem.eLineV
						   || back._objBlock.Item == BlockItem.eBomb
						   || back._objBlock.Type == BlockType.blockRainbow )
						{
							back._objBlock.SkipPang = true;
							listBlock.Add( back._objBlock );
						}
					}
				}
			}
			
			if( 0 == listBlock.Count
			   && true == ManagerBlock.instanse.CheckState() )
			{
				break;
			}
			
			if( 0 < listBlock.Count )
			{
				yield return new WaitForSeconds( 0.4f );
				
				int rand = UnityEngine.Random.Range( 0, listBlock.Count );
				
				Block block = listBlock[rand];
				
				block.SkipPang = false;
				
				listBlock.Remove( block );
				
				block.State = BlockState.PANG;
				
				yield return new WaitForSeconds( 0.1f );
			}
		}
		
		// Waits until every block has been waiting for more than one second in a row; any frame
		// where a block is busy resets the timer.
		float wait_timer = 0f;
		
		while( true )
		{
			if( Block._waitCount == Block._listBlock.Count )
			{
				wait_timer += Global._deltaTime;
			}
			else
			{
				wait_timer = 0;
			}

			if( 1 < wait_timer )
			{
				break;
			}
			
			yield return null;
		}
		
		// Bonus modes open their own clear windows; the vegetable mode first counts the vegetables
		// each target collected.
		if( ManagerBlock.IsSetClearType(GameClearType.CHERRY_BONUS_MODE) ) {
			ManagerMenu.instance.OpenWindow( "WindowClearBonus", true );
		}
		
		else if( ManagerBlock.IsSetClearType(GameClearType.VEGETABLE_BONUS_MODE) ) {
			for( int i = 0; i < ManagerGameUI.instanse.vegetableTargetList.Count; ++i )
			{
				ManagerGameUI.instanse.vegetableTargetList[i].SetGetVegetableCount();
			}
			
			ManagerMenu.instance.OpenWindow( "WindowClearVegetable", true );
		}
		
		else
		{
			if( null == ManagerTool.instanse )
			{
				ChapterMission mission = null;
				
				// A chapter mission only applies to main and ex stages, not event or bingo stages.
				if(-1 == ManagerWorld._selectStageEventStage
				   && ManagerWorld._selectBingoChapter < 0)
				{
					mission  = MonoSingleton<ManagerData>.Instance._chapterMissionData[ManagerWorld._selectChapter];
				}
				
				if ( 0 > ManagerWorld._selectBingoChapter )
				{
					// Event stages look up their record in the event list; a first clear creates
					// one and sets WindowStamp._stageClear.
					if( 0 < ManagerWorld._selectStageEventStage )
					{
						WindowClear.playStage = null;
						
						foreach( StageInfo info in MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent )
						{
							if( info._index == ManagerWorld._selectStage
							   && info._indexEx == ManagerWorld._selectStageEventStage )
							{
								WindowClear.playStage = info;
								break;
							}
						}
						
						if( null == WindowClear.playStage )
						{
							StageInfo info = new StageInfo();
							
							info._index = ManagerWorld._selectStage;
							info._indexEx = ManagerWorld._selectStageEventStage;
							
							MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent.Add( info );
							
							WindowClear.playStage = info;
							
							WindowStamp._stageClear = true;
						}
					}
					else
					{
						if( ManagerWorld._selectStageEx != -1 )
						{
							foreach( StageInfo info in MonoSingleton<ManagerData>.Instance._myProfile._stageListEx )
							{
								if( info._index == ManagerWorld._selectStage
								   && info._indexEx == ManagerWorld._selectStageEx )
								{
									WindowClear.playStage = info;
									break;
								}
							}
						}
						else
						{
							// Main stages index the profile list by stage - 1, so stage n must be
							// at position n - 1.
							WindowClear.playStage = MonoSingleton<ManagerData>.Instance._myProfile._stageList[ManagerWorld._selectStage - 1];
						}
					}
				}
				else
				{
					// Bingo stages get a new record with fixed values so the code below has a
					// record to update.
					WindowClear.playStage = new StageInfo();

					WindowClear.playStage._cIndex = 1;
					WindowClear.playStage._index = 1;
					WindowClear.playStage._indexEx = 1;
					WindowClear.playStage._score = 1;
					WindowClear.playStage._star = 3;
					WindowClear.playStage._missionTs = 1;
				}
				
				// The player class after the clear is worked out from the flower count plus the
				// gain over WindowReady._sStar: with _sStar 2 and 4 stars the count gains 2; with
				// _sStar 3 and 4 stars it gains 1. Otherwise afterClass stays 1.
				int nowClass = 1;
				int afterClass = 1;

				int startCount = Global._star.Value;

				if( null != MonoSingleton<ManagerData>.Instance )
				{
					nowClass = Global.GetClassByStar( MonoSingleton<ManagerData>.Instance._myProfile._flower );
					
					if( startCount > WindowReady._sStar )
					{
						if( 3 == startCount ||
							( 4 == startCount && 3 == WindowReady._sStar ) )
						{
							afterClass = Global.GetClassByStar( MonoSingleton<ManagerData>.Instance._myProfile._flower + 1 );
						}
						else if( 4 == startCount )
						{
							afterClass = Global.GetClassByStar( MonoSingleton<ManagerData>.Instance._myProfile._flower + 2 );
						}
					}
				}
				
				WindowClear._openChapter = 0;
				
				// On a main stage, the next stage is _stageList[selectStage]; if it belongs to a
				// later chapter that is still eNone, that chapter is reported as opened.
				if( ManagerWorld._selectStageEx == -1 
					&& -1 == ManagerWorld._selectStageEventStage 
					&& ManagerWorld._selectBingoChapter < 0)
				{
					if( MonoSingleton<ManagerData>.Instance._chapterMissionData[MonoSingleton<ManagerData>.Instance._myProfile._stageList[ManagerWorld._selectStage]._cIndex - 1]._state == ChapterState.eNone
					   && MonoSingleton<ManagerData>.Instance._myProfile._stageList[ManagerWorld._selectStage]._cIndex > MonoSingleton<ManagerData>.Instance._myProfile._stageList[ManagerWorld._selectStage - 1]._cIndex )
					{
						WindowClear._openChapter = MonoSingleton<ManagerData>.Instance._myProfile._stageList[ManagerWorld._selectStage]._cIndex;
					}
				}
				
				// The saved score keeps the higher of the old and new scores.
				if ( Global._score.Value > WindowClear.playStage._score )
				{
					WindowClear.playStage._score = Global._score.Value;
				}

				// Collection and treasure-box events add this play's count to the stored progress;
				// collect-score events mark progress 1 when the score goal was hit.
				if( 0 < ManagerWorld._selectStageEventStage
				   && StampEventType.COLLECTION == MonoSingleton<ManagerData>.Instance.getStampEventType()
				   && true == MonoSingleton<ManagerData>.Instance.IsMainEvent() )
				{
					WindowClear.playStage._missionProg1 += Global._eventItemGetCount.Value;
					WindowClear.playStage._missionProg2 = Global._eventItem;
				}
				
				if( 0 < ManagerWorld._selectStageEventStage
				   && StampEventType.TREASUREBOX == MonoSingleton<ManagerData>.Instance.getStampEventType()
				   && true == MonoSingleton<ManagerData>.Instance.IsMainEvent() )
				{
					WindowClear.playStage._missionProg1 += ManagerBlock.instanse.treasureGetCount.Value;
					WindowClear.playStage._missionProg2 = ManagerBlock.instanse.treasureGetList;
				}
				
				if( 0 < ManagerWorld._selectStageEventStage
					&& StampEventType.COLLECT_SCORE == MonoSingleton<ManagerData>.Instance.getStampEventType()
					&& MonoSingleton<ManagerData>.Instance.IsMainEvent()
					&& ManagerGameUI.instanse.getCollectScore )
				{
					WindowClear.playStage._missionProg1 = 1;
				}
				
				WindowClear._missionProg1 = WindowClear.playStage._missionProg1;
				WindowClear._missionProg2 = WindowClear.playStage._missionProg2;
				
				// Collection missions keep the higher of the stored progress and this play's
				// count; flower missions complete on exactly 3 stars or above 3 stars, and class
				// missions when afterClass equals the target.
				if( null != mission )
				{
					if( mission._missionType == ChapterMissionType.eComplete )
					{
						WindowClear._missionProg1 = 1;
					}
					else if( mission._missionType == ChapterMissionType.eCollectionCandy )
					{
						if( WindowClear._missionProg1 < Global._candyPangCount.Value )
						{
							WindowClear._missionProg1 = Global._candyPangCount.Value;
						}
					}
					else if( mission._missionType == ChapterMissionType.eCollectionDuck )
					{
						if( WindowClear._missionProg1 < Global._duckPangCount.Value )
						{
							WindowClear._missionProg1 = Global._duckPangCount.Value;
						}
					}
					else if( mission._missionType == ChapterMissionType.eCollectionStoneStar )
					{
						if( WindowClear._missionProg1 < Global._stonePangCount.Value )
						{
							WindowClear._missionProg1 = Global._stonePangCount.Value;
						}
					}
					else if( mission._missionType == ChapterMissionType.eCollecttionCrossLineBomb )
					{
						if( WindowClear._missionProg1 < Global._crossLineBombPangCount.Value )
						{
							WindowClear._missionProg1 = Global._crossLineBombPangCount.Value;
						}
					}
					else if( mission._missionType == ChapterMissionType.eCollectionSwitchDoubleBomb )
					{
						if( WindowClear._missionProg1 < Global._switchDoubleBombPangCount.Value )
						{
							WindowClear._missionProg1 = Global._switchDoubleBombPangCount.Value;
						}
					}
					
					else if( mission._missionType == ChapterMissionType.eCollectionFlower )
					{
						if( 3 == startCount )
						{
							WindowClear._missionProg1 = 1;
						}
					}
					else if( mission._missionType == ChapterMissionType.eCollectionFlowerStar )
					{
						if( 3 <  startCount )
						{
							WindowClear._missionProg1 = 1;
						}
					}
					else if( mission._missionType == ChapterMissionType.eCollectionClass )
					{
						if( afterClass == mission._missionTargetCount )
						{
							WindowClear._missionProg1 = mission._missionTargetCount;
						}
					}
				}
				
				// If ex data has the next ex index for this stage (1 after a main stage), an empty
				// record for it is added and reported through _haveExStage.
				if( -1 == ManagerWorld._selectStageEventStage )
				{
					bool haveExStage = false;
					
					foreach( StageInfo info in ManagerWorld._exStageData )
					{
						if( ManagerWorld._selectStageEx == -1 )
						{
							if( info._index == ManagerWorld._selectStage
							   && info._indexEx == 1 )
							{
								haveExStage = true;
								break;
							}
						}
						else
						{
							if( info._index == ManagerWorld._selectStage
							   && info._indexEx == ManagerWorld._selectStageEx + 1 )
							{
								haveExStage = true;
								break;
							}
						}
					}
					
					if( haveExStage )
					{
						StageInfo info = new StageInfo();
						
						info._cIndex = ManagerWorld._selectChapter + 1;
						info._index = ManagerWorld._selectStage;
						
						if( ManagerWorld._selectStageEx == -1 )
						{
							info._indexEx = 1;
						}
						else
						{
							info._indexEx = ManagerWorld._selectStageEx + 1;
						}
						
						info._score = 0;
						info._star = 0;
						
						MonoSingleton<ManagerData>.Instance._myProfile._stageListEx.Add( info );
						
						WindowClear._haveExStage = 1;
						
						// On the first clear (_sStar 0) certain stages also set the User flags for
						// bonus, ex or diamond stage openings.
						if( 0 == WindowReady._sStar )
						{
							if( 12 == ManagerWorld._selectStage && -1 == ManagerWorld._selectStageEx )
							{
								User._bonusStageOpen = true;
							}
							
							else if( 32 == ManagerWorld._selectStage && -1 == ManagerWorld._selectStageEx )
							{
								User._exStageOpen = true;
							}
							else if( 32 == ManagerWorld._selectStage && 3 == ManagerWorld._selectStageEx )
							{
								User._bonusStageOpen = true;
							}
							
							else if( 49 == ManagerWorld._selectStage && -1 == ManagerWorld._selectStageEx )
							{
								User._exStageOpen = true;
							}
							else if( 49 == ManagerWorld._selectStage && 4 == ManagerWorld._selectStageEx )
							{
								User._bonusStageOpen = true;
							}
							
							else if( 78 == ManagerWorld._selectStage && -1 == ManagerWorld._selectStageEx )
							{
								User._exStageOpen = true;
							}
							else if( 78 == ManagerWorld._selectStage && 6 == ManagerWorld._selectStageEx )
							{
								User._bonusStageOpen = true;
							}

							else if( 118 == ManagerWorld._selectStage && -1 == ManagerWorld._selectStageEx )
							{
								User._exStageOpen = true;
							}
							else if( 118 == ManagerWorld._selectStage && 5 == ManagerWorld._selectStageEx )
							{
								User._diamondStageOpen = true;
							}
							else if( 137 == ManagerWorld._selectStage && -1 == ManagerWorld._selectStageEx )
							{
								User._exStageOpen = true;
							}
							else if( 137 == ManagerWorld._selectStage && 5 == ManagerWorld._selectStageEx )
							{
								User._diamondStageOpen = true;
							}
							else if( 304 == ManagerWorld._selectStage && -1 == ManagerWorld._selectStageEx )
							{
								User._exStageOpen = true;
							}
							else if( 304 == ManagerWorld._selectStage && 3 == ManagerWorld._selectStageEx )
							{
								User._diamondStageOpen = true;
							}
						}
					}
					else
					{
						WindowClear._haveExStage = 0;
					}
				}
				
				// Online results go to the server as comma-led fields; offline clears go through
				// the caching manager, which calls the same callback.
				if( true == Global._online )
				{
					if ( ManagerWorld._selectBingoChapter < 0 )
					{
						string data = string.Empty;
						data = data + "," + ManagerWorld._selectStage;
						data = data + "," + Global._leftMove.Value;
						data = data + "," + Global._star.Value;
						data = data + "," + Global._score.Value;
                        // On main stages with a CDN multiplier cbe above 1 the cherry count is
                        // multiplied before sending; 7 cherries with cbe 2 sends 14.
                        if (1 < ManagerCdn.instanse._cdnData.cbe && 0 >= ManagerWorld._selectStageEventStage && Global._online && 0 >= ManagerWorld._selectBingoChapter)
                        {
                            int cherryCount = Global._cherryCount.Value * ManagerCdn.instanse._cdnData.cbe;
                            data = data + "," + cherryCount.ToString();
                        }
                        else
                        {
                            data = data + "," + Global._cherryCount.Value;
                        }
                        data = data + "," + WindowClear._openChapter;
						data = data + "," + WindowClear._missionProg1;
						data = data + "," + WindowClear._missionProg2;
						
						// The index field is the event stage, else the ex index if above 0, else
						// 0.
						if( 0 < ManagerWorld._selectStageEventStage )
						{
							data = data + "," + ManagerWorld._selectStageEventStage;
						}
						else if( 0 < ManagerWorld._selectStageEx )
						{
							data = data + "," + ManagerWorld._selectStageEx;
						}
						else
						{
							data = data + ",0";
						}
						
						data = data + "," + WindowClear._haveExStage;
						
						// Treasure items are joined with "|", so items 3 and 8 add ",3|8";
						// otherwise ",0".
						if( 0 < ManagerWorld._selectStageEventStage
						   && StampEventType.TREASUREBOX == MonoSingleton<ManagerData>.Instance.getStampEventType()
						   && true == MonoSingleton<ManagerData>.Instance.IsMainEvent()
						   && 0 < ManagerBlock.instanse.treasureItemGetList.Count )
						{
							data = data + ",";
							
							for( int i=0; i<ManagerBlock.instanse.treasureItemGetList.Count; i++)
							{
								data = data + ManagerBlock.instanse.treasureItemGetList[i];
								
								if( i != (ManagerBlock.instanse.treasureItemGetList.Count - 1) )
								{
									data = data + "|";
								}
							}
						}
						else
						{
							data = data + ",0";
						}
						
						data = GetFlagResultData(data);
						
						ManagerCommand.instanse.AddCommend( COMMAND_GAME_CLEAR, data, CommandDelegate_GameClear, 0.5f );
					}
					else
					{
						// Match lines are read before and after the stage is marked cleared, so
						// the bingo manager can tell which lines this clear completed.
						List<int> beforeMatchLine = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(ManagerWorld._selectBingoChapter).GetMatchBingoLine();
						
						MonoSingleton<ManagerBingo>.Instance.BackupSelectStage(ManagerWorld._selectBingoChapter);
						MonoSingleton<ManagerBingo>.Instance.SetBingoChapterStageState(ManagerWorld._selectBingoChapter, ManagerWorld._selectBingoStage, BingoStageState.CLEAR_STAGE);
						
						List<int> afterMatchLine = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(ManagerWorld._selectBingoChapter).GetMatchBingoLine();
						
						MonoSingleton<ManagerBingo>.Instance.SetMatchLineStage(ManagerWorld._selectBingoChapter, beforeMatchLine, afterMatchLine);
						
						
						string data = string.Empty;
						data = data + "," + ManagerWorld._selectBingoChapter;
						data = data + "," + ManagerWorld._selectBingoStage;
						data = data + "," + MonoSingleton<ManagerBingo>.Instance.GetMatchBingoLineCount(ManagerWorld._selectBingoChapter);
						data = data + "," + Global._leftMove.Value;
						data = data + "," + Global._score.Value;
						data = data + "," + Global._cherryCount;
						
						ManagerCommand.instanse.AddCommend( COMMAND_BINGO_GAME_CLEAR, data, CommandDelegate_BingoClear, 0.5f );
					}
				}
				else
				{
					ManagerCaching.instanse.Commend_gameClaer( CommandDelegate_GameClear );
				}
				
				// Waits for a clear callback to report success before continuing.
				while( true )
				{
					if( _sendCommand == true )
					{
						break;
					}
					
					yield return null;
				}

				#region [event stage collection list]

				if( getUserExtionCollection )
				{
					string collectionData = "," + (WindowStamp._stampIndex + 1);

					ManagerCommand.instanse.AddCommend( "getEventStageCollection.php", collectionData, OnCurrentCollectionInfo, 0.5f );

					while( true )
					{
						if( _refreshUserEventCollection )
						{
							break;
						}
						yield return null;
					}
				}
				#endregion
				
				// The analytics event is only sent on Android and iOS, in online normal play.
				if( null == ManagerTool.instanse
					&& true == Global._growthy
				   	&& true == Global._online )
				{
					if( Application.platform == RuntimePlatform.Android ||
						Application.platform == RuntimePlatform.IPhonePlayer )
					{
						Growthy.Growthy.trackSequentialEvent("_ge_", "_gl_");
					}
				}

				// Every rlf clears the friend data is reloaded and the sequence waits for it to
				// finish.
				if( Global._online
				   && false == Global._guestLogin )
				{
					++callReloadFriendCount;

					if( callReloadFriendCount >= (ManagerCdn.instanse._cdnData.rlf) )
					{
						callReloadFriendCount = 0;

						MonoSingleton< ManagerData >.Instance.ReloadFriendData();
						
						while( false == MonoSingleton< ManagerData >.Instance._friendDataEndLoop )
						{
							yield return null;
						}
					}
				}
			}
			
			// Main and ex stages open WindowClear, bingo stages WindowBingoClear, and event stages
			// WindowStampClear; each opens only if not already open.
			if ( -1 == ManagerWorld._selectStageEventStage && ManagerWorld._selectBingoChapter < 0 )
			{
				if( null == WindowClear.instance )
				{
					ManagerMenu.instance.OpenWindow( "WindowClear", true );
				}
			}
			else if ( ManagerWorld._selectBingoChapter > 0 )
			{
				if( null == WindowBingoClear.instance )
				{
					ManagerMenu.instance.OpenWindow( "WindowBingoClear", true );
				}
			}
			else
			{
				if( null == WindowStampClear.instance )
				{
					ManagerMenu.instance.OpenWindow( "WindowStampClear", true );
				}
			}
		}
		
		yield return null;
		
		// The clear jingle plays one frame after the window opens, through AudioPlay on the BGM
		// source.
		AudioPlay( Global._instanse._audioStageClear );
		
		yield return null;
	}
	
	/// <summary>
	/// Appends the flag event condition for the current stars and stage while the event runs and
	/// its maximum is not reached, else ",0".
	/// </summary>
	private string GetFlagResultData( string data )
	{
		if( MonoSingleton<ManagerData>.Instance.IsFlagEvent()
			&& false == MonoSingleton<FlagEventManager>.Instance.IsCompleteMaxFlagCount() )
		{
			data = data + "," + MonoSingleton<FlagEventManager>.Instance.GetFlagCondition( Global._star.Value, ManagerWorld._selectStage );
		}
		else
		{
			data = data + ",0";
		}
		
		return data;
	}

	/// <summary>
	/// Destroys the fail animation when its "fail_item" or "fail_noitem" track ends.
	/// </summary>
	public void SpineEndEvent(Spine.AnimationState state, int trackIndex)
	{
		string animationName = state.GetCurrent( trackIndex ).animation.name;
		
		if( animationName == "fail_item"
			|| animationName == "fail_noitem" )
		{
			Destroy( spineBony.gameObject );
			
			spineBony = null;
		}
	}
	
	/// <summary>
	/// Fail sequence: closes blocking windows, updates fail and continue-bonus counters, rolls for
	/// a lucky continue, logs the first fail to the server, then chooses between the continue
	/// window and a fail window.
	/// </summary>
	IEnumerator CoStageGameOver()
	{
		if( null != WindowPause.instance )
		{
			ManagerMenu.instance.DestroyWindow( WindowPause.instance );
		}
		
		if( null != ManagerUseItem.instance )
		{
			ManagerUseItem.instance.Close();
		}
		
		if( null != WindowMessage.instance )
		{
			ManagerMenu.instance.DestroyWindow( WindowMessage.instance );
		}
		
		if( null != WindowReady.instance )
		{
			ManagerMenu.instance.DestroyWindow( WindowReady.instance );
		}

		// A CDN lucky-continue rate of 0 disables the lucky continue by marking it used.
		if( null == ManagerTool.instanse && 0 == ManagerCdn.instanse._cdnData.lcRt )
		{
			useLuckyContinue = true;
		}
		
		if( stageFailTimeBomb )
		{
			yield return new WaitForSeconds( 1.0f );
		}
		
		if( stageFailSlime )
		{
			Global.AudioPlay( Global._instanse._audioDynamiteFail, AudioPriority.eSideEffect );
			yield return new WaitForSeconds( 1.0f );
		}
		
		// On timer stages, the first fail of an attempt adds to a per-stage fail count; at 10
		// fails with fewer than 5 bonuses the bonus goes up and the count is deleted, so it reads
		// as 0. With count 10 and bonus 2, the bonus becomes 3.
		if( ManagerBlock._failType == GameFailType.eTimer
			   && false == useContinue )
		{
			int failCount = 0;
			int bonus = 0;
			
			if ( 0 < ManagerWorld._selectStageEventStage )
			{
				failCount = PlayerPrefs.GetInt( "playFailCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, 0 );
				bonus = PlayerPrefs.GetInt( "continue_bonus" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, 0 );
			}
			else if ( 0 < ManagerWorld._selectBingoChapter )
			{
				failCount = PlayerPrefs.GetInt( "bingoFailCount" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, 0 );
				bonus = PlayerPrefs.GetInt( "bingo_continue_bonus" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, 0 );
			}
			else
			{
				failCount = PlayerPrefs.GetInt( "playFailCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0 );
				bonus = PlayerPrefs.GetInt( "continue_bonus" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0 );
			}
			
			
			if ( 10 <= failCount && 5 > bonus )
			{
				if ( 0 < ManagerWorld._selectStageEventStage )
				{
					PlayerPrefs.SetInt( "continue_bonus" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, bonus + 1 );
					PlayerPrefs.DeleteKey( "playFailCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage );
				}
				else if ( 0 < ManagerWorld._selectBingoChapter )
				{
					PlayerPrefs.SetInt( "bingo_continue_bonus" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, bonus + 1 );
					PlayerPrefs.DeleteKey( "bingoFailCount" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage );
				}
				else
				{
					PlayerPrefs.SetInt( "continue_bonus" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, bonus + 1 );
					PlayerPrefs.DeleteKey( "playFailCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx );
				}
			}
			else
			{
				if ( 0 < ManagerWorld._selectStageEventStage )
				{
					PlayerPrefs.SetInt( "playFailCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, failCount + 1 );
				}
				else if ( 0 < ManagerWorld._selectBingoChapter )
				{
					PlayerPrefs.SetInt( "bingoFailCount" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, failCount + 1 );
				}
				else
				{
					PlayerPrefs.SetInt( "playFailCount" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, failCount + 1 );
				}
			}
		}
		
		int bonusCount = 0;
		
		if ( 0 < ManagerWorld._selectStageEventStage )
		{
			bonusCount = PlayerPrefs.GetInt( "continue_bonus" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, 0 );
		}
		else if ( 0 < ManagerWorld._selectBingoChapter)
		{
			bonusCount = PlayerPrefs.GetInt( "bingo_continue_bonus" + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, 0 );
		}
		else
		{
			bonusCount = PlayerPrefs.GetInt( "continue_bonus" + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0 );
		}
		
		// The lucky continue needs online normal play, a continue already used, no lucky continue
		// yet, a stored bonus of at least 5, a roll below the CDN percentage lcRt (30 means values
		// 0 to 29 of 100), no battle mode and no event stage.
		if( null == ManagerTool.instanse && true == Global._online && true == useContinue && false == useLuckyContinue && 5 <= bonusCount
			   && UnityEngine.Random.Range( 0, 100 ) < ManagerCdn.instanse._cdnData.lcRt
			   && false == ManagerBlock.IsSetClearType( GameClearType.BATTLE_MODE )
			   && 0 >= ManagerWorld._selectStageEventStage )
		{
			luckyContinue = true;
		}
		
		// The general fail counter is increased once per attempt, on the first fail before a
		// continue, except in battle mode.
		if ( false == ManagerBlock.IsSetClearType( GameClearType.BATTLE_MODE ) 
			&& false == useContinue )
		{
			int failCount = 0;
		 
			if ( 0 < ManagerWorld._selectStageEventStage )
			{
				failCount = PlayerPrefs.GetInt( STAGE_FAIL_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, 0 );
				
				PlayerPrefs.SetInt( STAGE_FAIL_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEventStage, failCount + 1 );
			}
			else if ( 0 < ManagerWorld._selectBingoChapter )
			{
				failCount = PlayerPrefs.GetInt( BINGO_STAGE_FAIL_COUNT_CACHE_NAME + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, 0 );
				
				PlayerPrefs.SetInt( BINGO_STAGE_FAIL_COUNT_CACHE_NAME + ManagerWorld._selectBingoChapter + "_" + ManagerWorld._selectBingoStage, failCount + 1 );
			}
			else
			{
				failCount = PlayerPrefs.GetInt( STAGE_FAIL_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, 0 );
				
				PlayerPrefs.SetInt( STAGE_FAIL_COUNT_CACHE_NAME + ManagerWorld._selectStage + "_" + ManagerWorld._selectStageEx, failCount + 1 );
			}
		}
		
		// log
		if( true == Global._online
		   && false == Global._guestLogin
		   && false == useContinue
		   && false == useLuckyContinue
		   && null == ManagerTool.instanse )
		{
			send_resultLog = false;
			
			string data = string.Empty;
            if (false == ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE))
            {
                if (0 < ManagerWorld._selectBingoChapter)
                {
                    data = data + "," + ManagerWorld._selectBingoChapter;
                    data = data + "," + ManagerWorld._selectBingoStage;
                    data = data + "," + Global._score.Value;

                    ManagerCommand.instanse.AddCommend(COMMAND_BONGO_GAME_FAIL, data, CommandDelegate_ResultLog, 0.5f);

                    while (false == send_resultLog)
                    {
                        yield return null;
                    }
                }
                else
                {
                    data = data + "," + ManagerWorld._selectStage;
                    if (0 < ManagerWorld._selectStageEventStage)
                    {
                        data = data + "," + ManagerWorld._selectStageEventStage;
                    }
                    else
                    {
                        data = data + "," + ManagerWorld._selectStageEx;
                    }
                    data = data + "," + Global._star.Value;
                    data = data + "," + Global._score.Value;
                    data = data + "," + Global._cherryCount.Value;

                    ManagerCommand.instanse.AddCommend(COMMAND_GAME_FAIL, data, CommandDelegate_ResultLog, 0.5f);

                    while (false == send_resultLog)
                    {
                        yield return null;
                    }
                }
            }
			
			if( true == Global._growthy
			   && true == Global._online )
			{
				if( Application.platform == RuntimePlatform.Android ||
				    Application.platform == RuntimePlatform.IPhonePlayer )
				{
					Growthy.Growthy.trackSequentialEvent("_ge_", "_gl_");
				}
			}
		}
		
		StopAudio();
		
		// Race stages always end here: the result is sent and the fail window waits for the reply.
		if( true == ManagerBlock.IsSetClearType(GameClearType.RACE ) )
		{
			Global.AudioPlay( Global._instanse._audioStageFail02, AudioPriority.eSystem );
			
			string data = string.Empty;
			data = data + "," + Global._score.Value;
			data = data + "," + Global._cherryCount.Value;

			ManagerCommand.instanse.AddCommend( "raceGameEnd.php", data, CommandDelegate_RaceGameClear, 0.5f );
			
			while( false == send_result )
			{
				yield return null;
			}
		}
		else if( true == useContinue && false == luckyContinue
		        || ManagerBlock.IsSetClearType(GameClearType.LAVA) )
		{
			yield return new WaitForSeconds( 0.2f );
			
			// Live cracks are revealed instead of opening a fail window.
			int crackCount = ManagerBlock.instanse.CheckLiveCrackCount();
			
			if( 0 < crackCount )
			{
				ManagerBlock.instanse.ShowAllCrack();
			}
			else if( 0 < ManagerWorld._selectStageEventStage && true == useContinue )
			{
				Global.AudioPlay( Global._instanse._audioStageFail02, AudioPriority.eSystem );
			
				if( null == WindowStampFail.instance )
				{			
					ManagerMenu.instance.OpenWindow( "WindowStampFail" );
				}
			}
			else if ( 0 < ManagerWorld._selectBingoChapter && true == useContinue )
			{
				Global.AudioPlay( Global._instanse._audioStageFail02, AudioPriority.eSystem );
			
				if( null == WindowBingoFail.instance )
				{			
					ManagerMenu.instance.OpenWindow( "WindowBingoFail" );
				}
			}
			else if( ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE ) )
			{
				if( null == WindowBattleFail._instance )
				{
					string data = string.Empty;
					data = data + "," + ((WindowBattleStage._selectTower + 1) * 1000 + WindowBattleStage._selectStageIndex).ToString();
					data = data + "," + Global.BattleFailCherry();

					ManagerCommand.instanse.AddCommend( "battleGameFail.php", data, CommandDelegate_RaceGameFail, 0.5f );
					
					while( false == send_result )
					{
						yield return null;
					}
					
					if( null != WindowPause.instance )
					{
						ManagerMenu.instance.DestroyWindow( WindowPause.instance );
					}
					
					Global.AudioPlay( Global._instanse._audioStageFail02, AudioPriority.eSystem );
			
					if( null == WindowBattleFail._instance )
					{
						ManagerMenu.instance.OpenWindow( "WindowBattleFail" );
					}
				}
				else if( null == WindowFail.instance )
				{
					ManagerMenu.instance.OpenWindow( "WindowFail", true );
				}
			}
			else if( 0 < ManagerWorld._selectStageEventStage && true == useContinue  && 0 > ManagerWorld._selectBingoChapter)
			{
				Global.AudioPlay( Global._instanse._audioStageFail02, AudioPriority.eSystem );

				if( null == WindowStampFail.instance )
				{			
					ManagerMenu.instance.OpenWindow( "WindowStampFail" );
				}
			}
			else if ( 0 < ManagerWorld._selectBingoChapter )
			{
				Global.AudioPlay( Global._instanse._audioStageFail02, AudioPriority.eSystem );
				
				if( null == WindowBingoFail.instance )
				{
					ManagerMenu.instance.OpenWindow( "WindowBingoFail" );
				}
			}
			else
			{
				Global.AudioPlay( Global._instanse._audioStageFail02, AudioPriority.eSystem );
				
				if( null == WindowFail.instance )
				{
					ManagerMenu.instance.OpenWindow( "WindowFail", true );
				}
			}
		}
		else if(null == StageTutorial.instanse)
		{
			ManagerMenu.instance.OpenWindow( "WindowContinue" );

			yield return new WaitForSeconds( 0.2f );
			
			if( true == luckyContinue )
			{
				Global.AudioPlay( Global._instanse._audioCallClearStage, AudioPriority.eSystem );
				WindowContinue.instance.luckyContinue = true;
			}
			else
			{
				Global.AudioPlay( Global._instanse._audioStageFail02, AudioPriority.eSystem );
			}
			
			yield return new WaitForSeconds( 0.5f );
			
			if( !luckyContinue )
			{
				spineBony = ( Instantiate( Global._instanse._spineBony ) as GameObject ).GetComponent<SkeletonAnimation>();
				spineBony.state.SetAnimation( 0, "fail_start", false );
				spineBony.state.AddAnimation( 0, "fail_loop", true, 0f );
				
				spineBony.transform.position = new Vector3( 0, -1f, 1 );
				spineBony.transform.localScale = new Vector3( 0.0005f, 0.0005f, 0.0005f );
				
				spineBony.state.End += SpineEndEvent;
				
				spineBony.renderQueue = 2100;
				
				spineBony.timeScale = 0;
				spineBony.skeleton.a = 0;
				
				yield return null;
				
				yield return null;
				
				spineBony.timeScale = 1;
				spineBony.skeleton.a = 1;
			}
			else
			{
				// A lucky continue is spent as soon as it is offered.
				useLuckyContinue = true;
				luckyContinue = false;
			}
			
			yield return null;
			
			while( true  )
			{
				if( null == WindowContinue.instance )
				{
					break;
				}
				
				yield return null;
			}
		}
		else{

			string data = string.Empty;
			data = data + "," + ((WindowBattleStage._selectTower + 1) * 1000 + WindowBattleStage._selectStageIndex).ToString();
			data = data + "," + Global.BattleFailCherry();

			ManagerCommand.instanse.AddCommend( "battleGameFail.php", data, CommandDelegate_RaceGameFail, 0.5f );
					
			while( false == send_result )
			{
				yield return null;
			}

			ManagerMenu.instance.OpenWindow( "WindowBattleFail" );
			Global.AudioPlay( Global._instanse._audioStageFail02, AudioPriority.eSystem );
		}
		
		// Outside event stages the next fail goes straight to the fail windows; event stages keep
		// offering the continue window.
		if( 0 >= ManagerWorld._selectStageEventStage )
		{
			useContinue = true;
		}
		
		yield return null;
	}

	/// <summary>
	/// Releases the log wait in CoStageGameOver on a result of 1.
	/// </summary>
	void CommandDelegate_ResultLog( int in_result, string in_data, int in_caching )
	{
		if( in_result == 1 )
		{
			send_resultLog = true;
		}
	}
	
	/// <summary>
	/// Releases the race-end wait; the parsed reply is only held in a local.
	/// </summary>
	void CommandDelegate_RaceGameClear( int in_result, string in_data, int in_caching )
	{
		if( in_result == 1 )
		{
			Protocol_RaceGameClear finishData = JsonFx.Json.JsonReader.Deserialize<Protocol_RaceGameClear>(in_data);
			
			send_result = true;
		}
	}
	
	/// <summary>
	/// Stores the battle fail reply and the cherries gained: a server coin of 120 against a local
	/// 100 gives 20, and the local value becomes 120. Then it releases the wait.
	/// </summary>
	void CommandDelegate_RaceGameFail( int in_result, string in_data, int in_caching )
	{
		if( in_result == 1 )
		{
			Protocol_RaceGameFail finishData = JsonFx.Json.JsonReader.Deserialize<Protocol_RaceGameFail>(in_data);
			WindowBattleFail._failData = finishData;
			WindowBattleFail.getCherryCount = WindowBattleFail._failData.coin - Global._cherry;
			Global._cherry = WindowBattleFail._failData.coin;
			
			send_result = true;
		}
	}
	
	/// <summary>
	/// On resume, opens the pause window only during active, unobstructed play in the "Game" scene
	/// with no windows, tutorials or flying items.
	/// </summary>
	void OnApplicationPause ( bool pause ) 
	{
		if( !pause )
		{
			if( WindowBase._windowList.Count == 0 &&
				null == StageTutorial.instanse &&
			    null == StageTutorialGameEnd.instanse &&
			    null == MenuTutorial.instanse &&
				false == ManagerGame.instanse.isStageClear &&
				ManagerGame.State == GameState.ePlay &&
			    null == WindowPause.instance &&
				false == ManagerGame.instanse.isStageClear &&
			    Application.loadedLevelName == "Game" &&
			    0 == FlyGameItem._liveCount)
			{
				ManagerMenu.instance.OpenWindow( "WindowPause" );
			}
		}
	}
	
	
	
	/// <summary>
	/// Reply flags polled by CoStageGameOver; each is set only by its callback on a result of 1.
	/// </summary>
	bool send_resultLog = false;
	bool send_result = false;
	
	/// <summary>
	/// Set by the roll in CoStageGameOver and cleared once the lucky continue window has been
	/// shown.
	/// </summary>
	public bool luckyContinue = false;

	/// <summary>
	/// Bingo clear reply: updates currencies and the selected stage, marks the bingo cleared and
	/// appends any clear rewards, then releases CoStageStageClear.
	/// </summary>
	void CommandDelegate_BingoClear( int result, string data, int caching )
	{
		if( result == 1 )
		{
			ProtocolBingoClear clearData = JsonFx.Json.JsonReader.Deserialize<ProtocolBingoClear>(data);
			
			MonoSingleton<ManagerBingo>.Instance.BingoClearData = clearData;

			Global._clover = clearData.clover;
			Global._cherry = clearData.coin;
			Global._jewel = clearData.jewel;
			
			MonoSingleton<ManagerBingo>.Instance.SetSelectStage( ManagerWorld._selectBingoChapter, clearData.CurrentStage );
			
			MonoSingleton<ManagerBingo>.Instance.BingoClearData = clearData;
			
			MonoSingleton<ManagerBingo>.Instance.IsClearBingo = true;
			
			User.SetClearBingo();
                        
            if( null != clearData.ClearReward 
            	&& 0 < clearData.ClearReward.Count )
			{
				MonoSingleton<ManagerBingo>.Instance.IsLuckyClearBingo = false;
				
				for( int i=0; i<clearData.ClearReward.Count; i++ )
				{
					MonoSingleton<ManagerBingo>.Instance.MatchRewardData.Add( clearData.ClearReward[i] );
				}
			}
			
			_sendCommand = true;
		}
	}

	/// <summary>
	/// Battle clear reply: removes the network indicator, stores the data, opens WindowBattleClear
	/// and reports the stage code to the third-party manager.
	/// </summary>
	void CommandDelegate_BattleClear( int in_result, string in_data, int in_caching )
	{
		if( in_result == 1 )
		{
			NetworkBony.RemoveNetworkBony();
			Protocol_BattleClear finishData = JsonFx.Json.JsonReader.Deserialize<Protocol_BattleClear>(in_data);
			
			WindowBattleClear._clearData = finishData;
			
			if( null != WindowPause.instance )
			{
				ManagerMenu.instance.DestroyWindow( WindowPause.instance );
			}
			
			ManagerMenu.instance.OpenWindow( "WindowBattleClear" );
			
			ThirdPartyManager.instance.OnStageAndAdventureClear( ( ( WindowBattleStage._selectTower + 1 ) * 1000 ) + WindowBattleStage._selectStageIndex, true );
		}
	}
	
	/// <summary>
	/// Copies the player's saved record for the selected stage into a new StageInfo, with stars
	/// clamped to 0-5 (7 becomes 5). It searches event records for stages above 5000, ex records
	/// for ex index above 0, and the main list otherwise; bingo and battle stages and a missing
	/// record leave beforeStageData unchanged.
	/// </summary>
	private void SetStageData()
	{
		if(ManagerBlock._clearType != GameClearType.BATTLE_MODE)
		{
			if(ManagerWorld._selectStage > 5000)
			{
				foreach( StageInfo info in MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent )
				{
					if( info._index == ManagerWorld._selectStage
						&& info._indexEx == ManagerWorld._selectStageEventStage )
					{
						StageInfo data = new StageInfo();

						data._cIndex = info._cIndex;
						data._index =info._index; 
						data._indexEx = info._indexEx;
						data._score = info._score;
						data._star = Mathf.Clamp( info._star, 0, 5 );
						data._missionTs = info._missionTs;
						data._missionProg1 = info._missionProg1;
						data._missionProg2 = info._missionProg2;

						this.beforeStageData = data;
						break;
					}
				}
			}
			else if(ManagerWorld._selectStageEx > 0)
			{
				foreach( StageInfo info in MonoSingleton<ManagerData>.Instance._myProfile._stageListEx )
				{
					if( info._index == ManagerWorld._selectStage
						&& info._indexEx == ManagerWorld._selectStageEx )
					{
						StageInfo data = new StageInfo();

						data._cIndex = info._cIndex;
						data._index =info._index; 
						data._indexEx = info._indexEx;
						data._score = info._score;
						data._star = Mathf.Clamp( info._star, 0, 5 );
						data._missionTs = info._missionTs;
						data._missionProg1 = info._missionProg1;
						data._missionProg2 = info._missionProg2;

						this.beforeStageData = data;
						break;
					}
				}
			}
			else
			{
				if(ManagerWorld._selectBingoChapter > 0)
				{
					
				}
				else
				{
					foreach( StageInfo info in MonoSingleton<ManagerData>.Instance._myProfile._stageList )
					{
						if( info._index == ManagerWorld._selectStage )
						{
							StageInfo data = new StageInfo();

							data._cIndex = info._cIndex;
							data._index =info._index; 
							data._indexEx = info._indexEx;
							data._score = info._score;
							data._star = Mathf.Clamp( info._star, 0, 5 );
							data._missionTs = info._missionTs;
							data._missionProg1 = info._missionProg1;
							data._missionProg2 = info._missionProg2;

							this.beforeStageData = data;
							break;
						}
					}
				}
			}
		}
	}
}

/*
 * Runs the scripted tutorial for the selected stage or battle. Start picks one coroutine from a
 * chain of stage-number tests. If no stage matches, it tests the battle tower and stage index,
 * then marks the game as playing a tutorial. Tutorial01 hides the UI and pauses match checking,
 * then moves the character onto the board. It allows exactly one drag direction on chosen blocks
 * and waits for each swap to reach SWITCH. Between steps it shows messages and waits for btnClick,
 * then restores the board, saves a PlayerPrefs flag and destroys itself.
 */
using Spine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//===========================================
//튜토리얼 컨트롤 클래스
//===========================================
public partial class StageTutorial : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is non-null only while a tutorial object is
	/// alive. If two exist, the last one to wake wins.
	/// </summary>
	public static StageTutorial instanse;

	/// <summary>
	/// Used right after CreateBony in Tutorial01 and destroyed together with this object at the end
	/// of it.
	/// </summary>
	[System.NonSerialized] public SkeletonAnimation _bony;	//튜토리얼 캐릭터
	/// <summary>
	/// Maps the normalized timer (0 to 1) to a lerp factor for the character moves. Each loop
	/// clamps the timer to 1, so the last frame evaluates the curve at 1 and lands exactly on the
	/// target.
	/// </summary>
	public AnimationCurve				_curveMove = new AnimationCurve( new Keyframe(0, 0, 0f, 1f), new Keyframe(1, 1, 1f, 0f) );
	public UITexture 					_clipping;
	public TutorialMsg 					_rightMsg;
	public TutorialMsg 					_leftMsg;
	/// <summary>
	/// Polled by Tutorial01's final message wait. It is reset to false right after use so a later
	/// wait does not pass at once.
	/// </summary>
	[System.NonSerialized] public bool 	btnClick = false;
	public Finger 						_finger;
	private float 						alpha = 0.8f;
	public TutorialCircle 				_circle;
	public TutorialCircle 				_circle02;
	public UITexture 					_info;
	/// <summary>
	/// False while Tutorial01 runs and true once the board is handed back to the player, just
	/// before this object is destroyed.
	/// </summary>
	[System.NonSerialized] public bool	_endTutorial;
	[System.NonSerialized] public bool	_timeBlank;
	public TutorialCircle               _objCircle;
	public GameObject                   _objAni01;
	public GameObject                   _objAni02;
	public UISprite                     _imgAni01;
	public UISprite                     _imgAni02;
    private bool loopAni01 = false;
    private bool loopAni02 = false;

    //===========================================
    //Awake
    //===========================================
    private void Awake()
	{
		instanse = this;
	}

	//===========================================
	//OnDestroy
	//===========================================
	private void OnDestroy()
	{
		instanse = null;
	}

	//===========================================
	//Start
	//===========================================
	void Start()
	{
		// A pause window that is still open is destroyed before any tutorial coroutine begins.
		if( WindowPause.instance != null )
		{
			ManagerMenu.instance.DestroyWindow( WindowPause.instance );
		}

		// Only the listed stage numbers start a coroutine. Stages above 5000 start none and skip
		// the battle tests. Any other stage falls through to the battle tests, e.g. tower 1 with
		// index 1 starts Battle006. SetPlayTutorial(true) is still called when nothing matched.
		if( ManagerWorld._selectStage == 1 )			StartCoroutine(Tutorial01());
		else if( ManagerWorld._selectStage == 2 )		StartCoroutine(Tutorial02());
		else if( ManagerWorld._selectStage == 4 )		StartCoroutine(Tutorial04());
		else if( ManagerWorld._selectStage == 5 )		StartCoroutine(Tutorial05());
	 	else if( ManagerWorld._selectStage == 7 )		StartCoroutine(Tutorial07());
		else if( ManagerWorld._selectStage == 8 )		StartCoroutine(Tutorial08());
		else if( ManagerWorld._selectStage == 9 )		StartCoroutine(Tutorial09());
		else if( ManagerWorld._selectStage == 10 )		StartCoroutine(Tutorial10());
		else if( ManagerWorld._selectStage == 14 )		StartCoroutine(Tutorial14());
		else if( ManagerWorld._selectStage == 17 )		StartCoroutine(Tutorial17());
		else if( ManagerWorld._selectStage == 18 )		StartCoroutine(Tutorial18());
		else if( ManagerWorld._selectStage == 20 )		StartCoroutine(Tutorial20());
		else if( ManagerWorld._selectStage == 22 )		StartCoroutine(Tutorial22());
		else if( ManagerWorld._selectStage == 27 )		StartCoroutine(Tutorial27());
		else if( ManagerWorld._selectStage == 86 )		StartCoroutine(Tutorial86());
		else if( ManagerWorld._selectStage == 116 )		StartCoroutine(Tutorial116());
		else if( ManagerWorld._selectStage == 146 )		StartCoroutine(Tutorial146());
		else if( ManagerWorld._selectStage == 191 )		StartCoroutine(Tutorial191());
		else if( ManagerWorld._selectStage == 206 )		StartCoroutine(Tutorial206());
		else if( ManagerWorld._selectStage == 251 )		StartCoroutine(Tutorial251());
		else if( ManagerWorld._selectStage == 281 )		StartCoroutine(Tutorial281());
		else if( ManagerWorld._selectStage == 314 )		StartCoroutine(Tutorial314());
		else if( ManagerWorld._selectStage == 331 )		StartCoroutine(Tutorial331());
		else if( ManagerWorld._selectStage == 371 )		StartCoroutine(Tutorial371());
		else if( ManagerWorld._selectStage == 401 )		StartCoroutine(Tutorial401());
		else if( ManagerWorld._selectStage == 446 )		StartCoroutine(Tutorial446());
        else if (ManagerWorld._selectStage == 476)      StartCoroutine(Tutorial476());
        else if (ManagerWorld._selectStage == 521)      StartCoroutine(Tutorial521());
        else if( ManagerWorld._selectStage > 5000 )
		{
		}
		else if( WindowBattleStage._selectTower == 0 && WindowBattleStage._selectStageIndex == 1 )	StartCoroutine(Battle001());
		else if( WindowBattleStage._selectTower == 0 && WindowBattleStage._selectStageIndex == 2 ) 	StartCoroutine(Battle002());
		else if( WindowBattleStage._selectTower == 0 && WindowBattleStage._selectStageIndex == 3 )	StartCoroutine(Battle003());
		else if( WindowBattleStage._selectTower == 0 && WindowBattleStage._selectStageIndex == 4 )	StartCoroutine(Battle004());
		else if( WindowBattleStage._selectTower == 1 && WindowBattleStage._selectStageIndex == 1 )	StartCoroutine(Battle006());

		//튜토리얼 플레이
		if( ManagerGame.instanse != null ) ManagerGame.instanse.SetPlayTutorial( true );
	}

	//===========================================
	//Tutorial01
	//===========================================
	IEnumerator Tutorial01()
	{
		// Holds four blocks for the first swap, then is cleared and refilled with four blocks for
		// the second swap.
		List<Block> listBlock = new List<Block>();
		// The upper and lower UI stay hidden and match checking stays off until the end of the
		// coroutine, where both are switched back on.
		ManagerGameUI.instanse._downUIroot.SetActive( false );
		ManagerGameUI.instanse._upUIroot.SetActive( false );
		ManagerBlock.instanse.checkMatchBlock = false;
		
		// These depth offsets must equal the amounts added back at the end, or the frame sprites
		// keep the wrong depths.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;

		Block targetBlock01 = null;
		Block targetBlock02 = null;

		_endTutorial = false;

		//가림막 생성
		_clipping.gameObject.SetActive( true );
		// The overlay starts almost transparent (alpha 0.01) while FadeOut runs alongside this
		// coroutine.
		Color color = _clipping.color;
		color.a = 0.01f;
		_clipping.color = color;

		StartCoroutine( FadeOut(1.0f) );

		//튜토리얼 캐릭터 생성
		CreateBony();

		//디해드 캐릭터 위치로
		Vector3 targetPos = ManagerBlock.GetPosByIndex( 2, 11 );
		Vector3 startPos = _bony.transform.localPosition;
		// The timer grows by 1.3 × delta time, so the move takes about 1 / 1.3 ≈ 0.77 s before the
		// half-second pause.
		float timer = 0.0f;
		Global.AudioPlay( Global._instanse._audioTutorial[0], AudioPriority.eOther );	//특별 우쓰 울음소리
		while( timer < 1.0f )
		{
			timer += Global._deltaTime * 1.3f;
			if( timer > 1.0f ) timer = 1.0f;

			_bony.transform.localPosition = Vector3.Lerp( startPos, targetPos, _curveMove.Evaluate(timer) );
			yield return null;
		}
		yield return new WaitForSeconds( 0.5f );

		//블럭 생성
		listBlock.Add( ManagerBlock.GetBlockBack(7,6).    _objBlock ); 
		// Each of these cells must hold a block when the tutorial runs, because _objBlock is read
		// without a null check.
		listBlock.Add( ManagerBlock.GetBlockBack(7,4).    _objBlock ); 
		listBlock.Add( ManagerBlock.GetBlockBack(6,5).    _objBlock ); 
		listBlock.Add( ManagerBlock.GetBlockBack(7,5).    _objBlock ); 

		//블럭 옴직임 비활성화
		listBlock[0]._drag = false;
		// The four blocks are raised to depth 60 so they draw above the rest of the board. They
		// drop back to 3 after the swap.
		listBlock[1]._drag = false;
		listBlock[2]._drag = false;
		listBlock[3]._drag = false;
		for( int i=0; i<listBlock.Count; i++ ){	listBlock[i]._spriteBody.depth = 60; }

		//손가락 위치
		Vector3 fingerStartPos = listBlock[2].transform.localPosition;
		// The finger loops between offset points near the (6,5) and (7,5) blocks, showing the
		// drag.
		fingerStartPos.x += 20;
		fingerStartPos.y -= 50;
		Vector3 fingerEndPos = ManagerBlock.GetBlockBack(7,5)._objBlock.transform.localPosition;
		fingerEndPos.x += 60;
		fingerEndPos.y -= 50;
		_finger.gameObject.SetActive(true);
		_finger.transform.localPosition = fingerStartPos;
		_finger.fingerStartPos  = fingerStartPos;
		_finger.fingerEndPos    = fingerEndPos;
		_finger._move = true;
		_finger.LoopFinger();

		//블럭 옴직이도록 만들기
		ManagerBlock.instanse.AllBlockDisableSwitch();
		// With every block disabled first, the only legal move is (6,5) to the right and (7,5) to
		// the left, which swaps those two.
		listBlock[2]._drag = true;
		listBlock[2]._allowedDir = Vector3.right;
		targetBlock01 = listBlock[2];
		listBlock[3]._drag = true;
		listBlock[3]._allowedDir = Vector3.left;
		targetBlock02 = listBlock[3];

		//대화 메세지1
		_rightMsg.gameObject.SetActive( true );
		_rightMsg._text.text = Global._instanse.GetString( EString.StageTutorial01_01 );
		_rightMsg.ShowMessage( false );

		_bony.state.SetAnimation( 0, "tutorial_05_1", false );
		_bony.state.AddAnimation( 0, "tutorial_05_2", true, 0 );
	
		_finger.transform.localPosition = fingerStartPos;
		_finger.gameObject.SetActive(true);

		//스위칭 완료 될때까지 대기
		while( listBlock[2].State != BlockState.SWITCH ){ yield return null; }
		// Once (6,5) reaches SWITCH, both directions are cleared and switching is disabled again,
		// so no second move slips in.
		if( targetBlock01 != null ) targetBlock01._allowedDir = Vector3.zero;
		if( targetBlock02 != null ) targetBlock02._allowedDir = Vector3.zero;
		ManagerBlock.instanse.AllBlockDisableSwitch();
		foreach( Block obj in listBlock ){ if( obj != null ){ obj._spriteBody.depth = 3; } }
		_circle.gameObject.SetActive(false);
		_finger._move = false;
		_finger.gameObject.SetActive(false);
		// color still has alpha 0.01 from the overlay set-up, so this puts the overlay back to
		// nearly transparent.
		color.a = 0.01f;
		_clipping.color = color;

		//대화2
		_rightMsg.gameObject.SetActive( false );
		_bony.state.SetAnimation( 0, "tutorial_08", false );
		_bony.state.AddAnimation( 0, "tutorial_01", true, 0 );
		yield return new WaitForSeconds(0.1f);
		Global.AudioPlay( Global._instanse._audioGameContinue, AudioPriority.eSystem );	//높우쓰 울음소리

		//감마 옴찍이기
		Vector3 pos = ManagerBlock.GetPosByIndex( 8, 11 );
		// Each frame covers a fraction (3 × delta time) of the remaining distance, so the move
		// slows as it nears. The loop stops within 10 units rather than exactly on the target.
		while( Vector3.Distance(_bony.transform.localPosition, pos) > 10 )
		{
			_bony.transform.localPosition = Vector3.Slerp( _bony.transform.localPosition, pos, Global._deltaTime * 3.0f );
			yield return null;
		}

		//움짐임 멈추기
		while( !ManagerBlock.instanse.CheckState() ){ yield return null; }

		// Once the board is settled, the overlay alpha rises by 7 per second from 0.01 and stops
		// at 0.8 or a little above, about 0.11 s.
		color = _clipping.color;
		color.a = 0.01f;
		_clipping.color = color;
		while( color.a < 0.8f )
		{
			color.a += 7.0f * Global._deltaTime;
			_clipping.color = color;
			yield return null;
		}
		_clipping.gameObject.SetActive(true);
		_bony.state.SetAnimation( 0, "tutorial_02_1", false );
		_bony.state.AddAnimation( 0, "tutorial_02_2", true, 0 );
		_leftMsg.gameObject.SetActive( true );
		_leftMsg._text.text = Global._instanse.GetString( EString.StageTutorial01_02 );
		_leftMsg.ShowMessage( false );

		//위 블록 옴찍임 활성화
		listBlock.Clear();
		// The second lesson swaps (4,5) downward with (4,6) upward. Only those two blocks get a
		// direction.
		listBlock.Add( ManagerBlock.GetBlockBack(4,5).    _objBlock ); 
		listBlock.Add( ManagerBlock.GetBlockBack(3,6).    _objBlock ); 
		listBlock.Add( ManagerBlock.GetBlockBack(5,6).    _objBlock ); 
		listBlock.Add( ManagerBlock.GetBlockBack(4,6).    _objBlock ); 

		targetBlock01 = listBlock[2];
		targetBlock02 = listBlock[3];

		// This captures the (4,6) block before the swap so its depth can be lowered afterwards,
		// whatever cell it then occupies.
		Block tempBlock = ManagerBlock.GetBlockBack(4,6).    _objBlock;

		//블록 옴직이게 하기
		for( int i=0; i<listBlock.Count; i++ ){ listBlock[i]._spriteBody.depth = 60; listBlock[i]._drag = false; }
		ManagerBlock.instanse.AllBlockDisableSwitch();
		listBlock[0]._drag = true;
		listBlock[0]._allowedDir = Vector3.down;
		listBlock[3]._drag = true;
		listBlock[3]._allowedDir = Vector3.up;

		//손가락 위치
		_finger.gameObject.SetActive(true);
		fingerStartPos = listBlock[0].transform.localPosition;
		fingerStartPos.x += 50;		
		fingerStartPos.y -= 20;
		fingerEndPos = ManagerBlock.GetBlockBack(4,6)._objBlock.transform.localPosition;
		fingerEndPos.x += 50;
		fingerEndPos.y -= 60;
		_finger.transform.localPosition = fingerStartPos;
		_finger.fingerStartPos = fingerStartPos;
		_finger.fingerEndPos = fingerEndPos;
		_finger._move = true;
		_finger.LoopFinger();

		//스위칭 완료 될때까지 대기
		while( listBlock[0].State != BlockState.SWITCH ){ yield return null; }

		if( tempBlock != null ) tempBlock._spriteBody.depth = 3;

		// Here the two targets are listBlock[2] and [3], the (5,6) and (4,6) blocks.
		targetBlock01._allowedDir = Vector3.zero;
		targetBlock02._allowedDir = Vector3.zero;
		ManagerBlock.instanse.AllBlockDisableSwitch();
		_finger._move = false;
		_circle.gameObject.SetActive(false);

		//대화3
		_bony.state.SetAnimation( 0, "tutorial_08", false );
		_bony.state.AddAnimation( 0, "tutorial_01", true, 0 );
		yield return new WaitForSeconds(0.1f);
		Global.AudioPlay( Global._instanse._audioGameContinue, AudioPriority.eSystem );	//높우쓰 울음소리

		//캐릭터 아래로 옴직이기
		_clipping.gameObject.SetActive(false);
		_leftMsg.gameObject.SetActive( false );
		_finger.gameObject.SetActive( false );
		// The character moves in about 1.1 s (timer rate 0.9) to a fixed local point below the
		// board.
		targetPos = new Vector3( -234, -23, 0 );
		startPos = _bony.transform.localPosition;
		timer = 0.0f;
		while( timer < 1.0f )
		{
			timer += Global._deltaTime * 0.9f;
			if( timer > 1.0f ) timer = 1.0f;

			_bony.transform.localPosition = Vector3.Lerp( startPos, targetPos, _curveMove.Evaluate(timer) );
			yield return null;
		}
		while( !ManagerBlock.instanse.CheckState() ){ yield return null; }
		ManagerBlock.instanse.AllBlockDisableSwitch();

		yield return new WaitForSeconds(0.5f);	//마지막 대화창전에 약간 딜레이를..

        // The (4,7) cell must hold a block here, whose depth is reset to the normal 3.
        ManagerBlock.GetBlockBack(4,7).    _objBlock._spriteBody.depth = 3;

		//대화2-1
		_bony.state.SetAnimation( 0, "tutorial_05_1", false );
		_bony.state.AddAnimation( 0, "tutorial_05_2", true, 0 );
		_rightMsg.gameObject.SetActive(true);
		_rightMsg.transform.localPosition = new Vector3( -117, 54, 0 );
		_rightMsg._text.text = _rightMsg._text.text = Global._instanse.GetString( EString.StageTutorial01_03 );
		_rightMsg.ShowMessage( true );

		//대화 후 알려줄 부분
		_clipping.gameObject.SetActive(true);
		// The circle is parented to the target text and moved onto the WORLD layer so it draws and
		// moves with that label. The overlay sits at depth 20 under the raised elements.
		_clipping.depth = 20;
		_circle.gameObject.SetActive(true);
		_circle.transform.position = ManagerGameUI.instanse._tTargetText.transform.position + Vector3.down * 0.05f;
		_circle.gameObject.transform.parent = ManagerGameUI.instanse._tTargetText.transform;
		NGUITools.SetLayer( _circle.gameObject, LayerMask.NameToLayer("WORLD") );
		NGUITools.MarkParentAsChanged( _circle.gameObject );
		_circle.StartCircleAnimation();
		// Only btnClick ends this wait, so the tutorial stays here until something else sets it.
		while( true )
		{
			if( btnClick == true )
			{
				break;
			}
			yield return null;
		}
		btnClick = false;
		_rightMsg.gameObject.SetActive(false);
		_circle.gameObject.SetActive(false);

		//캐릭터 위로 옴직임
		yield return new WaitForSeconds(0.1f);
		StartCoroutine( FadeIn(1.0f) );
		_bony.state.SetAnimation( 0, "tutorial_08", true );
		Global.AudioPlay( Global._instanse._audioTutorial[0], AudioPriority.eOther );	//특별 우쓰 울음소리
		// startPos is still where the character stood before moving below the board. The exit
		// target is that point raised by 2000, well off screen.
		targetPos = startPos;
		targetPos.y += 2000;
		startPos = _bony.transform.localPosition;
		timer = 0.0f;
		while( timer < 1.0f )
		{
			timer += Global._deltaTime * 1.0f;
			if( timer > 1.0f ) timer = 1.0f;

			_bony.transform.localPosition = Vector3.Lerp( startPos, targetPos, _curveMove.Evaluate(timer) );
			yield return null;
		}

		//매치 완료되어있는 블럭 깜빡거림
		BlockBackData back01 = ManagerBlock.GetBlockBack( 3, 9 );
		BlockBackData back02 = ManagerBlock.GetBlockBack( 5, 9 );
		BlockBackData back03 = ManagerBlock.GetBlockBack( 6, 9 );
		BlockBackData back04 = ManagerBlock.GetBlockBack( 7, 8 );

		if( back01._objBlock != null && back02._objBlock != null && back03._objBlock != null && back04._objBlock != null )
		{
			if( back01._objBlock.Type == back02._objBlock.Type &&  back02._objBlock.Type == back03._objBlock.Type )
			{
				back01._objBlock.flash = true;
				back02._objBlock.flash = true;
				back03._objBlock.flash = true;
			}
			else if( back02._objBlock.Type == back03._objBlock.Type &&  back03._objBlock.Type == back04._objBlock.Type )
			{
				back02._objBlock.flash = true;
				back03._objBlock.flash = true;
				back04._objBlock.flash = true;
			}
		}

		_endTutorial = true;
		// The key is built from the stage number, e.g. stage 1 writes "TutorialShow1" = 1.
		PlayerPrefs.SetInt( "TutorialShow" + ManagerWorld._selectStage, 1 ); //스테이지별 튜토리얼 본 기록 저장
		Global.AudioPlay( Global._instanse._audioGameStart, AudioPriority.eSystem );	//게임 시작 우쓰 울음소리

		// These add back exactly the offsets subtracted at the start of the coroutine.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;

		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		
		// Switching is enabled for every block and match checking resumes, handing the board to
		// the player.
		ManagerBlock.instanse.AllBlockEanbleSwitch();

		ManagerGameUI.instanse._upUIroot.SetActive( true );
		ManagerGameUI.instanse._downUIroot.SetActive( true );
		ManagerBlock.instanse.checkMatchBlock = true;

		//파괴
		Destroy( _bony.gameObject );
		// Destroying this object runs OnDestroy, which clears instanse.
		Destroy( gameObject );
		yield return null;
	}
}

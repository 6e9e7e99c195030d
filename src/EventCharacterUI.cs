/*
 * Shows an animated event character beside the Door. Init calls CheckEventType, which places the
 * texture and picks the Snoopy or Funassyi drawing method; if no event matches, Init deactivates
 * the object. Update then calls the chosen delegate every frame to load the current animation
 * frame. On LAVA stages the texture is also reparented under the door root.
 */
using UnityEngine;

public delegate void	SetEventCharacterUI();

public class EventCharacterUI : MonoSingleton<EventCharacterUI> {
	//スヌーピーイベント用
    const string SNOOPY_EVENT_CHARACTER_STANDARD_TEXTURE = "snoopystand1_";
    const string SNOOPY_EVENT_CHARACTER_WARRING_TEXTURE = "snoopystand2_";
	//フナッシーイベント用
    const string FUNASYYI_EVENT_CHARACTER_STANDARD_TEXTURE = "Funassyistand1_";
	const string FUNASYYI_EVENT_CHARACTER_WARRING_TEXTURE = "Funassyistand2_";
	
	/// <summary>
	/// Holds SetSnoopyUI or SetFunassyiUI once CheckEventType finds a match; it stays null
	/// otherwise.
	/// </summary>
	SetEventCharacterUI	setEventCharacterUI	= null;
	bool				showEventcharacterUI= false;
	
	[SerializeField]
    UITexture			eventUITexture;
	
    void Awake () {
		setEventCharacterUI	= null;
		showEventcharacterUI= false;
    }

    public void Init () {
		CheckEventType();

		// Deactivating the object also stops Update when no character should appear.
		if( showEventcharacterUI == false ) {
			gameObject.SetActive(false);
			return;
		}
		
		if ( ManagerBlock.IsSetClearType( ManagerBlock._clearType, GameClearType.LAVA ) ) {
			// The texture is reparented before localPosition is set, so (-7, -77) is measured from
			// the door root.
			eventUITexture.transform.parent			= Door.instanse._root.transform;
			eventUITexture.transform.localPosition	= new Vector3(-7.0f, -77.0f, 0.0f);
			Door.instanse._sprite.transform.localPosition	= new Vector3(0.0f, 2.0f, 0.0f);
		}
    }

	//--------------------------------------------------------------
	//	キャラクター表示の条件
	//--------------------------------------------------------------
	void CheckEventType( ) {
		
		// While ManagerTool exists no branch runs, so showEventcharacterUI stays false and Init
		// hides the object.
		if( ManagerTool.instanse != null ) return;

		// The branches are checked in order and the first match wins.
		if( 	MonoSingleton<ManagerData>.Instance.IsSnoopyEvent() 
			&&	ManagerWorld.IsEventStage()
			&&	ManagerGame.instanse._eventType == EventStageType.eSnoopy ) {
			
			InitSnoopyUI();
			showEventcharacterUI	= true;
			setEventCharacterUI		= SetSnoopyUI;
			
		} else if( 
				MonoSingleton<ManagerData>.Instance.IsBingoEvent() 
			&&	MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent()
			&&	ManagerWorld.IsBingoStage()
			&&	ManagerGame.instanse._eventType == EventStageType.eSnoopy
				) {

			// Bingo collaboration stages with the Snoopy event type reuse the Snoopy placement and
			// frames.
			InitSnoopyUI();
			showEventcharacterUI	= true;
			setEventCharacterUI		= SetSnoopyUI;
			
		} else if( 	MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() 
			&&	ManagerWorld.IsEventStage()
			&&	ManagerGame.instanse._eventType == EventStageType.eFunasyyi ) {

			InitFunassyiUI();
			showEventcharacterUI	= true;
			setEventCharacterUI		= SetFunassyiUI;
			 
		}
	}

	void Update () {
		if( ManagerTool.instanse == null ) {
			if( setEventCharacterUI != null ) setEventCharacterUI();
		}		
	}
	
	//=================================================
	// キャラクター表示位置
	//=================================================
	void	InitSnoopyUI() {
		// The character sits 152 units right of and 67 below the door, at z 1.
		float posX = Door.instanse._transform.localPosition.x + 152;
		float posY = Door.instanse._transform.localPosition.y - 67;
		eventUITexture.transform.localPosition = new Vector3(posX, posY, 1f);
	}
	//=================================================
	// キャラクター表示用関数
	//=================================================
	void	InitFunassyiUI() {
		float posX = Door.instanse._transform.localPosition.x + 152;
		float posY = Door.instanse._transform.localPosition.y - 62;
		eventUITexture.transform.localPosition = new Vector3(posX, posY, 1f);
	}

	//キャラ表示_スヌーピー
	void	SetSnoopyUI() {
		// Because && binds tighter than ||, this is true for timer stages with 10 or less time
		// left, or for other stages with 5 or fewer moves left.
		if( ( ManagerBlock._failType == GameFailType.eTimer && Global._limitTime.Value <= 10 ) || ManagerBlock._failType != GameFailType.eTimer && Global._moveCount.Value <= 5 ) {
			// Repeat over 3 at eight steps per second cycles frames 1, 2, 3; the standard pose
			// uses PingPong, so its frame climbs and falls instead of wrapping.
			eventUITexture.mainTexture  = Resources.Load("Event/Event28/" + SNOOPY_EVENT_CHARACTER_WARRING_TEXTURE + string.Format("{0:D1}", 1 + (int)Mathf.Repeat(Time.time * 8, 3))) as Texture;
			eventUITexture.MakePixelPerfect();
		} else {
			eventUITexture.mainTexture  = Resources.Load("Event/Event28/" + SNOOPY_EVENT_CHARACTER_STANDARD_TEXTURE + string.Format("{0:D1}", 1 + (int)Mathf.PingPong(Time.time * 8, 3))) as Texture;
			eventUITexture.MakePixelPerfect();
		}
	}

	//キャラ表示_フナッシー
	void	SetFunassyiUI() {
		if( ( ManagerBlock._failType == GameFailType.eTimer && Global._limitTime.Value <= 10 ) || ManagerBlock._failType != GameFailType.eTimer && Global._moveCount.Value <= 5 ) {
			// The Funassyi art cycles four frames, 1 to 4, in both poses; at Time.time 0.4 the
			// value 3.2 gives frame 4.
			eventUITexture.mainTexture  = Resources.Load("Event/Event29/" + FUNASYYI_EVENT_CHARACTER_WARRING_TEXTURE + string.Format("{0:D1}", 1 + (int)Mathf.Repeat(Time.time * 8, 4))) as Texture;
			eventUITexture.MakePixelPerfect();
		} else {
			eventUITexture.mainTexture  = Resources.Load("Event/Event29/" + FUNASYYI_EVENT_CHARACTER_STANDARD_TEXTURE + string.Format("{0:D1}", 1 + (int)Mathf.Repeat(Time.time * 8, 4))) as Texture;
			eventUITexture.MakePixelPerfect();
		}
	}
}

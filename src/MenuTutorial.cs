/*
 * Runs scripted, step-by-step tutorials over the menu screens. A dimming mask texture is faded in,
 * a Spine character is spawned and slid around, and speech bubbles, a pulsing circle and
 * repositioned collider objects point the player at one control at a time. Start picks exactly one
 * sequence coroutine based on which window or stage is current. Each sequence moves on either when
 * BtnOk sets the shared btnClick flag or when it sees a window or object appear, and it clears the
 * flag after each tap wait. Fade and move helpers run as parallel coroutines writing the mask's
 * color and position, and each sequence ends by destroying the character and then this object or
 * its grandparent.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class MenuTutorial : MonoBehaviour {

	/// <summary>
	/// Mask texture. The fade coroutines drive its alpha, and each step changes its position,
	/// uvRect, texture and BoxCollider to move it over the control being taught.
	/// </summary>
	public UITexture	_clipping;
	/// <summary>
	/// Speech bubbles. A sequence activates one, sets its position and text, then calls
	/// ShowMessage, whose bool argument is true on the steps that wait for BtnOk and false on most
	/// steps that wait for something else.
	/// </summary>
	public TutorialMsg	_leftMsg;
	public TutorialMsg	_rightMsg;
	public Finger		_finger;
	/// <summary>
	/// Pulsing marker. Each step that uses it sets it active, places it in local or world space,
	/// starts its animation, and hides it again once the step ends.
	/// </summary>
	public TutorialCircle	_circle;
	public TutorialCircle	_circle2;

	/// <summary>
	/// Collider objects that the sequences show and move for each step. _collider is placed near
	/// the current target, and the four numbered ones are pushed to positions around it.
	/// </summary>
	public GameObject _collider;
	public GameObject _collider01;
	public GameObject _collider02;
	public GameObject _collider03;
	public GameObject _collider04;

	/// <summary>
	/// Created at runtime by CreateBony rather than assigned in the inspector, so every sequence
	/// must call CreateBony before touching it. Each sequence destroys it at the end.
	/// </summary>
	[System.NonSerialized]
	public SkeletonAnimation _bony;
	/// <summary>
	/// Tap latch. BtnOk sets it, and each wait loop polls it once per frame and clears it right
	/// after, so one tap advances only one step.
	/// </summary>
	private bool btnClick=false;

	/// <summary>
	/// Set to true when the battle-start sequence begins. Nothing in this class resets it.
	/// </summary>
	public bool	battleTutorial=false;

	/// <summary>
	/// Maps the 0..1 movement timer to a lerp factor. The default keyframes (0,0) and (1,1) both
	/// have slope 1 at their inner ends, so the curve runs close to linear, for example about 0.5
	/// at t = 0.5. Because the field is serialized, an inspector value replaces this default.
	/// </summary>
	public AnimationCurve _curveMove = new AnimationCurve(new Keyframe(0F,0F,0F,1F),new Keyframe(1F,1F,1F,0F));

	/// <summary>
	/// Static handle to the live instance. Awake sets it and OnDestroy nulls it.
	/// </summary>
	public static MenuTutorial instanse;

	/// <summary>
	/// Holds the target alpha last passed to FadeOut(float).
	/// </summary>
	private float alpha = 0.8f;

	void Awake()
	{
		instanse = this;
	}

	void OnDestroy()
	{
		instanse = null;
	}

	/// <summary>
	/// Order of the checks decides the sequence. An open rank window wins over everything, then
	/// stage 1, then stage 6, then an open bingo window, and anything else runs the battle-start
	/// sequence. For example, stage 1 with the bingo window open still runs ReadyTutorial.
	/// </summary>
	void Start () {

		if(WindowRank.instance!=null){
			StartCoroutine(DoProfileTutorial());
		}
		else if(ManagerWorld._selectStage==1){
			StartCoroutine(ReadyTutorial());
		}else if(ManagerWorld._selectStage==6){
			StartCoroutine(ItemTutorial());
		}else if(WindowBingo.instance!=null){
			StartCoroutine(BingoTutorialRoutine());
		}else{
			StartCoroutine(BattleStartTutorial());
		}
	}

	/// <summary>
	/// First-stage tutorial on the ready window. It walks the character through three tapped
	/// messages, a circled control and a final tap target, then fades out and destroys this object.
	/// </summary>
	IEnumerator ReadyTutorial()
	{
		// Any open shop window is closed before the mask appears. The other sequences start with
		// the same three checks.
		if(WindowCloverShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowCloverShop.instance);
		}
		if(WindowCherryShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowCherryShop.instance);
		}
		if(WindowGemShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowGemShop.instance);
		}

		// The mask is raised to y = 150 and FadeOut runs alongside. Two frames pass before the
		// character is spawned.
		_clipping.gameObject.SetActive(true);
		_clipping.cachedTransform.localPosition = Vector3.up*150;
		StartCoroutine(FadeOut());
		yield return null;
		yield return null;

		CreateBony();
		// CreateBody places the character at (0,-1000,1), and it slides from there to this point.
		Vector3	targetPos = new Vector3(-255, -358, 0);
		Vector3 startPos  = _bony.transform.localPosition;
		float timer = 0.0f;

		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);

		// Movement pattern used throughout. The timer grows by Global._deltaTime times a speed
		// factor and is clamped to 1, so the last frame lands exactly on the target. Speed 1 takes
		// about 1 s, 1.6 about 0.63 s, and 0.7 about 1.43 s.
		while(timer<1.0f){
			timer+=Global._deltaTime*1;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}

		// SetAnimation plays the one-shot clip on track 0, and AddAnimation queues the looping
		// idle to follow it with no delay.
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0f );

		_rightMsg.gameObject.SetActive(true);
		_rightMsg._text.text = Global._instanse.GetString(EString.MenuTutorial01_01);
		_rightMsg.ShowMessage(true);

		// Blocks until BtnOk is called. The flag is cleared right after so the next wait needs a
		// fresh tap.
		while(!btnClick)
			yield return null;
		btnClick=false;

		_rightMsg._text.text = Global._instanse.GetString(EString.MenuTutorial01_02);
		_rightMsg.ShowMessage(true);

		while(!btnClick)
			yield return null;
		btnClick=false;

		// The bubble is emptied and hidden for 0.3 s, then reactivated, so the next ShowMessage
		// runs on a freshly enabled object.
		_rightMsg._text.text = string.Empty;
		_rightMsg.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		_rightMsg.gameObject.SetActive(true);
		_rightMsg._text.text = Global._instanse.GetString(EString.MenuTutorial01_03);
		_rightMsg.ShowMessage(true);

		_circle.gameObject.SetActive(true);
		_circle.transform.localPosition= new Vector3(1.3f,120.2f,0);
		StartCoroutine(_circle.CircleAnmation());

		_bony.state.SetAnimation(0, "tutorial_05_1", false);
		_bony.state.AddAnimation(0, "tutorial_05_2", true, 0f );
		
		while(!btnClick)
			yield return null;
		
		_circle.gameObject.SetActive(false);
		btnClick=false;

		_rightMsg._text.text = string.Empty;
		_rightMsg.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		_bony.state.SetAnimation(0, "tutorial_01", true);

		// MoveClipping eases the mask down to y = -381 over about 0.5 s while the character moves
		// at the same time.
		StartCoroutine(MoveClipping(new Vector3(0, -381.0f, 0)));

		targetPos = new Vector3(231.55f, -184.2f, 0);
		startPos = _bony.transform.localPosition;
		timer = 0.0f;

		while(timer<1.0f){
			timer+=Global._deltaTime*1.6f;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds(0.3f);

		_leftMsg.gameObject.SetActive(true);
		_leftMsg._text.text = Global._instanse.GetString(EString.MenuTutorial01_04);
		_leftMsg.ShowMessage(false);

		_bony.state.SetAnimation(0, "tutorial_04_1", false);
		_bony.state.AddAnimation(0, "tutorial_04_2", true, 0f );

		// The window's close button collider and the mask's own BoxCollider are switched off for
		// this final step, and this sequence does not switch them back on.
		WindowReady.instance._BtnClose.GetComponent<BoxCollider>().enabled = false;
		_clipping.GetComponent<BoxCollider>().enabled = false;

		_collider01.gameObject.SetActive(true);
		_collider02.gameObject.SetActive(true);

		_collider03.gameObject.SetActive(true);
		// These offsets are added to whatever position the colliders already have, not assigned.
		_collider03.transform.localPosition += Vector3.right*125;

		_collider04.gameObject.SetActive(true);
		_collider04.transform.localPosition += Vector3.left*80;

		_collider.transform.localPosition = new Vector3(206.6f,-224.0f,0);
		_circle.gameObject.SetActive(true);
		_circle.transform.localPosition=new Vector3(1.4f,-394.0f,0);
		_circle.transform.localScale= new Vector3(1.2f,1.2f,1.0f);

		while(!btnClick)
			yield return null;

		btnClick=false;
		_leftMsg.gameObject.SetActive(false);

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0f );

		// The fade-out of the mask runs in parallel while the character leaves toward (440,-500)
		// over about 1.43 s. Only after that are the character and this object destroyed.
		StartCoroutine(FadeIn());

		targetPos = new Vector3(440,-500,0);
		startPos = _bony.transform.localPosition;
		timer = 0.0f;

		while(timer<1.0f){
			timer+=Global._deltaTime*0.7f;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}

		// Unlike the other sequences, this one destroys this object itself, not its grandparent.
		Destroy(_bony.gameObject);
		Destroy(this.gameObject);

		yield return null;
	}

	/// <summary>
	/// Instantiates the Spine character prefab held by Global and parents it under this object. It
	/// starts the looping idle, moves the character to the LOADING layer, parks it at y = -1000,
	/// scales it to 0.287 and sets render queue 3500.
	/// </summary>
	void CreateBony()
	{
		_bony = Instantiate(Global._instanse._spineBony).GetComponent<SkeletonAnimation>();
		_bony.transform.parent = this.gameObject.transform;

		_bony.state.SetAnimation(0, "tutorial_01", true);
		_bony.gameObject.layer = LayerMask.NameToLayer("LOADING");
		_bony.transform.localPosition=new Vector3(0,-1000,1);
		_bony.transform.localScale = new Vector3(0.287f,0.287f,0.287f);
		_bony.renderQueue = 3500;
	}


	/// <summary>
	/// Sets the mask alpha to 0.01, then adds 1 per second until it reaches at least 0.7, which
	/// takes about 0.69 s. The final value can overshoot 0.7 by up to one frame's step.
	/// </summary>
	IEnumerator FadeOut()
	{
		Color color = _clipping.color;
		color.a=0.01f;
		_clipping.color=color;

		while(color.a<0.7f){
			color.a+=(1.0f*Global._deltaTime);
			_clipping.color=color;
			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// Starts from a local alpha of 0.7 and subtracts 3 per second, writing the color each frame
	/// until the value drops below 0, which takes about 0.23 s. The last value written is slightly
	/// negative. If a FadeOut is still running, both coroutines write the color every frame until
	/// each one ends.
	/// </summary>
	IEnumerator FadeIn()
	{
		Color color = _clipping.color;
		color.a=0.7f;

		while(color.a>=0.0f){
			color.a-=(3.0f*Global._deltaTime);
			_clipping.color=color;
			yield return null;
		}
		
		yield return null;
	}

	/// <summary>
	/// Same as FadeIn() but with a caller-chosen start alpha and rate. The bingo sequence passes
	/// (0.7, 1), which takes about 0.7 s.
	/// </summary>
	IEnumerator FadeIn(float alpha, float speed)
	{
		Color color = _clipping.color;
		color.a= alpha;
		
		while(color.a>=0.0f){
			color.a-=Global._deltaTime*speed;
			_clipping.color=color;
			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// Same as FadeOut() but stops at in_alpha, which it also stores in the alpha field. The battle
	/// sequence uses 0.6, which takes about 0.59 s.
	/// </summary>
	IEnumerator FadeOut(float in_alpha)
	{
		Color color = _clipping.color;
		alpha = in_alpha;
		color.a=0.01f;
		_clipping.color=color;
		
		while(color.a<in_alpha){
			color.a+=(1.0f*Global._deltaTime);
			_clipping.color=color;
			yield return null;
		}
		
		yield return null;
	}

	/// <summary>
	/// Fades from the mask's current alpha rather than a fixed start, at 3 per second, until the
	/// value goes below 0.
	/// </summary>
	IEnumerator FadeIn(float in_alpha)
	{
		Color color = _clipping.color;
		while(color.a>=0.0f){
			color.a-=(3.0f*Global._deltaTime);
			_clipping.color=color;
			yield return null;
		}
		
		yield return null;
	}

	/// <summary>
	/// In this class, the only place that sets btnClick to true.
	/// </summary>
	public void	BtnOk()
	{
		btnClick=true;
	}

	/// <summary>
	/// Eases the mask's local position from where it is to vec through _curveMove at speed 2,
	/// taking about 0.5 s.
	/// </summary>
	IEnumerator MoveClipping(Vector3 vec)
	{
		Vector3	startPos = _clipping.transform.localPosition;
		Vector3 targetPos = vec;

		float timer = 0.0f;
		while(timer<1.0f){
			timer+=Global._deltaTime*2;
			if(timer>1) timer=1.0f;
			_clipping.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}
		
		yield return null;
	}

	/// <summary>
	/// Tutorial for stage 6. It shows a message, circles one control, shows two more messages, then
	/// sends the character up and off screen and destroys the grandparent object.
	/// </summary>
	IEnumerator ItemTutorial()
	{
		if(WindowCloverShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowCloverShop.instance);
		}
		if(WindowCherryShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowCherryShop.instance);
		}
		if(WindowGemShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowGemShop.instance);
		}

		// SetActiveRecursively activates _collider together with all of its children.
		_collider.SetActiveRecursively(true);

		_clipping.gameObject.SetActive(true);
		_clipping.cachedTransform.localPosition = Vector3.up*150;
		StartCoroutine(FadeOut());
		yield return null;
		yield return null;

		// After two frames the mask jumps to (-654,-148) while the FadeOut started above keeps
		// raising its alpha.
		_clipping.transform.localPosition = new Vector3(-654,-148,0);
		CreateBony();
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0f );

		Vector3	targetPos = new Vector3(244,114,0);
		Vector3 startPos  = _bony.transform.localPosition;
		float timer = 0.0f;

		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);

		while(timer<1.0f){
			timer+=Global._deltaTime*1;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}

		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(141f,224f,0);
		_leftMsg._text.text = Global._instanse.GetString(EString.EditMenuTutorial06_01);
		_leftMsg.ShowMessage(true);


		while(!btnClick)
			yield return null;

		btnClick=false;

		_bony.state.SetAnimation(0, "tutorial_04_1", false);
		_bony.state.AddAnimation(0, "tutorial_04_2", true, 0f );

		_clipping.transform.localPosition = new Vector3(-200,-170,0);
		_leftMsg.gameObject.SetActive(true);
		_leftMsg._text.text=Global._instanse.GetString(EString.EditMenuTutorial06_02);
		_leftMsg.ShowMessage(false);

		_circle.gameObject.SetActive(true);
		_circle.transform.localPosition=new Vector3(-240.0f,-150.0f,0);
		
		StartCoroutine(_circle.CircleAnmation());

		// The mask's BoxCollider is off only while the circled control is the target. It is
		// re-enabled right after the tap.
		_clipping.GetComponent<BoxCollider>().enabled = false;

		while(!btnClick)
			yield return null;
		
		_circle.gameObject.SetActive(false);
		btnClick=false;
		_clipping.GetComponent<BoxCollider>().enabled = true;

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0f );
		_leftMsg.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.3f);

		_leftMsg.gameObject.SetActive(true);
		_leftMsg._text.text = Global._instanse.GetString(EString.EditMenuTutorial06_03);
		_leftMsg.ShowMessage(true);

		while(!btnClick)
			yield return null;

		btnClick=false;
		_leftMsg.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(141f,224f,0);
		_leftMsg._text.text = Global._instanse.GetString(EString.EditMenuTutorial06_04);
		_leftMsg.ShowMessage(true);

		while(!btnClick)
			yield return null;

		btnClick=false;

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0f );
		_leftMsg.gameObject.SetActive(false);

		StartCoroutine(FadeIn());

		// The exit target is relative to the current position: 200 right and 2000 up, reached in
		// about 1.25 s at speed 0.8.
		startPos = _bony.transform.localPosition;
		targetPos = startPos;
		targetPos.x += 200;
		targetPos.y += 2000f;
		timer = 0.0f;

		while(timer<1.0f){
			timer+=Global._deltaTime*0.8f;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}

		_leftMsg.gameObject.SetActive(false);

		Destroy(_bony.gameObject);

		yield return new WaitForSeconds(0.1f);
		// Runs 0.1 s after the character is destroyed. Removing the grandparent takes this object
		// down with it.
		Destroy(this.gameObject.transform.parent.transform.parent.gameObject);

		yield return null;
	}

	/// <summary>
	/// Bingo tutorial. Two tapped messages are followed by a step that ends only when chapter 1
	/// bingo data changes state. Then two more tapped messages play, a PlayerPrefs flag is saved
	/// and everything is torn down.
	/// </summary>
	IEnumerator BingoTutorialRoutine()
	{
		if(WindowCloverShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowCloverShop.instance);
		}
		if(WindowCherryShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowCherryShop.instance);
		}
		if(WindowGemShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowGemShop.instance);
		}
		// The bingo and battle sequences also close the class-info window.
		if(WindowClassInfo._instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowClassInfo._instance);
		}

		_collider.SetActiveRecursively(true);

		_clipping.gameObject.SetActive(true);
		_clipping.cachedTransform.localPosition = Vector3.up*150;

		StartCoroutine(FadeOut());

		yield return null;
		_clipping.transform.localPosition = new Vector3(-654,-148,0);
		CreateBony();

		Vector3	targetPos = new Vector3(-244.46f,20,0);
		Vector3 startPos  = _bony.transform.localPosition;
		float timer = 0.0f;
		
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);

		while(timer<1.0f){
			timer+=Global._deltaTime*1;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds(1);

		_rightMsg.gameObject.SetActive(true);
		_rightMsg.transform.localPosition = new Vector3(-133.8f,109.3f,0);
		_rightMsg._text.text = Global._instanse.GetString(EString.BINGO_TUTORIAL_MESSAGE_01);
		_rightMsg.ShowMessage(true);
		
		while(!btnClick)
			yield return null;
		btnClick=false;
		
		_rightMsg.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.5f);
		
		_bony.state.SetAnimation(0, "tutorial_07_1", false);
		_bony.state.AddAnimation(0, "tutorial_07_2", true, 0f );

		_rightMsg.gameObject.SetActive(true);
		_rightMsg.transform.localPosition = new Vector3(-133.8f,109.3f,0);
		_rightMsg._text.text = Global._instanse.GetString(EString.BINGO_TUTORIAL_MESSAGE_02);
		_rightMsg.ShowMessage(false);

		// While the player is sent to bingo, the mask's uvRect and the _collider object are moved
		// to the spot the circle marks.
		float bingoUVX = -8.4f;
		_collider.transform.localPosition = new Vector3(235.89f,35.69f,0);
		_clipping.GetComponent<UITexture>().uvRect = new Rect(bingoUVX, -5.57f, 12.1f, 12.1f);

		_circle.gameObject.SetActive(true);
		_circle.transform.localPosition=new Vector3(0.0f, -141.6f, 0.0f);
		StartCoroutine(_circle.CircleAnmation());

		// No tap advances this step. It polls the chapter 1 bingo data every frame until
		// IsNotPlayBingo turns false.
		while (MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(1).IsNotPlayBingo()) {
			yield return null;
		}

		_clipping.GetComponent<BoxCollider>().enabled = true;
		_collider.transform.localPosition = Vector3.zero + Vector3.left * 190; // Change the collider.
		_bony.state.SetAnimation(0, "tutorial_01", true);

		_circle.gameObject.SetActive(false);
		_rightMsg.gameObject.SetActive(false);
		// The mask gets a new uvRect while FadeIn(0.7, 1) lowers its alpha at 1 per second, so it
		// clears in about 0.7 s as the character crosses to the right.
		_clipping.GetComponent<UITexture>().uvRect = new Rect(-10.0f, 5.5f, 12.1f, 12.1f);
		StartCoroutine(FadeIn(0.7f, 1));


		// 캐릭 이동
		targetPos = new Vector3(244,20,0);
		startPos  = _bony.transform.localPosition;
		timer = 0.0f;
		
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		
		while(timer<1.0f){
			timer+=Global._deltaTime*1;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}
		
		yield return new WaitForSeconds(1);

		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(149,109.3f,0);
		_leftMsg._text.text=Global._instanse.GetString(EString.BINGO_TUTORIAL_MESSAGE_03);
		_leftMsg.ShowMessage(true);
		
		while(!btnClick)
			yield return null;
		
		btnClick=false;


		_leftMsg.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(0.5f);
		
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(149,109.3f,0);
		_leftMsg._text.text=Global._instanse.GetString(EString.BINGO_TUTORIAL_MESSAGE_04);
		_leftMsg.ShowMessage(true);
		
		while(!btnClick)
			yield return null;
		
		btnClick=false;

		_leftMsg.gameObject.SetActive(false);

		// The mask is moved to (-735,236) before the exit movement.
		_clipping.transform.localPosition = new Vector3(-735,236,0);

		startPos  = _bony.transform.localPosition;
		targetPos = startPos;
		targetPos.x += 200;
		targetPos.y += 100f;

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0f );

		timer = 0.0f;
		
		while(timer<1.0f){
			timer+=Global._deltaTime*0.8f;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}
		
		_leftMsg.gameObject.SetActive(false);
		
		// The flag is written before the character and object are destroyed. Its value is 1
		// whenever this point is reached.
		PlayerPrefs.SetInt("bingoTutorial",1);

		Destroy(_bony.gameObject);

		yield return new WaitForSeconds(0.1f);
		Destroy(this.gameObject.transform.parent.transform.parent.gameObject);
		
		yield return null;
	}

	/// <summary>
	/// Battle-start tutorial. It waits in turn for the battle stage window, then the race ready
	/// window, then a tapped message, a tapped wing-button step, and finally the appearance of
	/// FlyClover. After that it saves a PlayerPrefs flag and tears down.
	/// </summary>
	private IEnumerator BattleStartTutorial()
	{
		battleTutorial = true;
		
		if(WindowCloverShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowCloverShop.instance);
		}
		if(WindowCherryShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowCherryShop.instance);
		}
		if(WindowGemShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowGemShop.instance);
		}
		
		if(WindowClassInfo._instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowClassInfo._instance);
		}
		
		_collider.SetActiveRecursively(true);

		_clipping.gameObject.SetActive(true);
		_clipping.cachedTransform.localPosition = Vector3.up*150;
		StartCoroutine(FadeOut());
		yield return null;
		_clipping.transform.localPosition = new Vector3(-654,-148,0);
		CreateBony();
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0f );
		Vector3	targetPos = new Vector3(239,-21,0);
		Vector3 startPos  = _bony.transform.localPosition;
		float timer = 0.0f;
		
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);

		while(timer<1.0f){
			timer+=Global._deltaTime*1;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);

		// Colliders are placed as a frame around the battle button step.
		_collider.transform.localPosition = new Vector3(-66.71f,-172.69f,0);
		_collider01.transform.localPosition = new Vector3(-202.4f,622.8f,0);
		_collider02.transform.localPosition = new Vector3(-202.4f,-963.3f,0);
		_collider03.transform.localPosition = new Vector3(521.0f,18.0f,0);
		_collider04.transform.localPosition = new Vector3(-1005.6f,18.0f,0);
		
		// The mask takes the battle button's world position, then its local y is lowered by
		// (camera local y − 70). For example, a camera y of 100 shifts it down 30, and a camera y
		// of 40 shifts it up 30.
		_clipping.transform.position = ManagerWorld.instanse._btnBattle.transform.position;
		_clipping.transform.localPosition -= Vector3.up*(ManagerWorld.instanse._cameraTransform.localPosition.y-70);
		_clipping.GetComponent<BoxCollider>().enabled = false;

		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(96.4f,57.1f,0.0f);
		_leftMsg._text.text=Global._instanse.GetString(EString.BattleTutorial_Start01);
		_leftMsg.ShowMessage(false);

		_bony.state.SetAnimation(0, "tutorial_04_1", false);
		_bony.state.AddAnimation(0, "tutorial_04_2", true, 0f );

		// Advances when WindowBattleStage exists, not on a tap.
		while(WindowBattleStage._instance == null) {
			yield return null;
		}

		StartCoroutine(FadeIn());
		_clipping.transform.localPosition = new Vector3(-735,236,0);

		_leftMsg.gameObject.SetActive(false);

		_clipping.GetComponent<BoxCollider>().enabled = true;

		_bony.state.SetAnimation(0, "tutorial_01", true);
		
		targetPos = new Vector3(-270.4f,-439.6f,0);
		startPos = _bony.transform.localPosition;
		timer = 0.0f;
		
		while(timer<1.0f){
			timer+=Global._deltaTime*1;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}
		
		// The mask fades back in to 0.6 instead of 0.7 and moves to a new spot with a new uvRect.
		StartCoroutine(FadeOut(0.6f));
		
		_clipping.transform.localPosition=new Vector3(200.4f,-10.5f,0);
		_clipping.GetComponent<UITexture>().uvRect = new Rect(-6.0f,-5.88f,13.0f,13.0f);
		
		_collider.transform.localPosition = new Vector3(407.6f,77.5f,0);
		_collider02.transform.localPosition = new Vector3(-202.4f,-845.2f,0);
		_collider03.transform.localPosition = new Vector3(625.1f,18.0f);

		yield return new WaitForSeconds(0.5f);

		_rightMsg.gameObject.SetActive(true);
		_rightMsg.transform.localPosition = new Vector3(-202.7f,-326.9f,0);
		_rightMsg._text.text=Global._instanse.GetString(EString.BattleTutorial_Start02);
		_rightMsg.ShowMessage(false);
		
		_circle.gameObject.SetActive(true);
		_circle.transform.localPosition=new Vector3(213.0f,-32.0f,0);
		StartCoroutine(_circle.CircleAnmation());

		_bony.state.SetAnimation(0, "tutorial_05_1", false);
		_bony.state.AddAnimation(0, "tutorial_05_2", true, 0f );

		_clipping.GetComponent<BoxCollider>().enabled = false;
		// The mask's BoxCollider stays off until WindowReadyRace appears.
		while(WindowReadyRace.instance == null) {
			yield return null;
		}

		_collider01.transform.localPosition = new Vector3(-202.4f,0.0f,0);
		StartCoroutine(FadeIn());

		_bony.state.SetAnimation(0, "tutorial_01", true);

		_rightMsg.gameObject.SetActive(false);
		_circle.gameObject.SetActive(false);

		_clipping.GetComponent<BoxCollider>().enabled = true;

		targetPos = new Vector3(-259.89f,-449.89f,0);
		startPos = _bony.transform.localPosition;
		timer = 0.0f;
		
		while(timer<1.0f){
			timer+=Global._deltaTime*1;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}

		_bony.state.SetAnimation(0, "tutorial_05_1", false);
		_bony.state.AddAnimation(0, "tutorial_05_2", true, 0f );

		_rightMsg.gameObject.SetActive(true);
		_rightMsg.transform.localPosition = new Vector3(-201.7f,-332.2f,0);
		_rightMsg._text.text=Global._instanse.GetString(EString.BattleTutorial_Start03);
		_rightMsg.ShowMessage(true);
		
		while(!btnClick)
			yield return null;
		
		btnClick=false;

		_bony.state.SetAnimation(0, "tutorial_01", true);
		
		yield return new WaitForSeconds(0.2f);
		_rightMsg.gameObject.SetActive(false);
		// The mask gets a new uvRect and position, and a full FadeOut restarts its alpha from 0.01
		// while the character moves up.
		_clipping.GetComponent<UITexture>().uvRect = new Rect(-1.92f,-4.63f,7.19f,7.19f);
		_clipping.transform.localPosition = new Vector3(200.4f,20.5f,0);
		StartCoroutine(FadeOut());
		targetPos = new Vector3(241.0f,110.4f,0);
		startPos = _bony.transform.localPosition;
		timer = 0.0f;
		
		while(timer<1.0f){
			timer+=Global._deltaTime*1;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds(0.1f);
		_bony.state.SetAnimation(0, "tutorial_02_1", false);
		_bony.state.AddAnimation(0, "tutorial_02_2", true, 0f );
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(126.0f,246.3f,0);
		_leftMsg._text.text=Global._instanse.GetString(EString.BattleTutorial_Start04);
		_leftMsg.ShowMessage(true);
		_circle.gameObject.SetActive(true);
		// The circle is positioned in world space from the menu's wing button. It is started with
		// StartCircleAnimation instead of running CircleAnmation as a coroutine.
		_circle.transform.position = ManagerMenu.instance._btnWing.transform.position;
		_circle.StartCircleAnimation();

		while(!btnClick)
			yield return null;
		
		btnClick=false;
		_circle.gameObject.SetActive(false);
		_leftMsg.gameObject.SetActive(false);
		_bony.state.SetAnimation(0, "tutorial_01", true);
		yield return new WaitForSeconds(0.2f);

		targetPos = new Vector3(191.7f,-236.2f,0);
		startPos = _bony.transform.localPosition;
		timer = 0.0f;
		while(timer<1.0f){
			timer+=Global._deltaTime*1;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			// The uvRect is interpolated with the raw timer, not the curve, so it shifts linearly.
			// At timer 0.5 it is at (-2.25,-3.31), halfway from (-1.92,-4.63) to (-2.58,-1.99).
			_clipping.GetComponent<UITexture>().uvRect = new Rect(Mathf.Lerp(-1.92f,-2.58f,timer),Mathf.Lerp(-4.63f,-1.99f,timer),7.19f,7.19f);
			yield return null;
		}
		
		yield return new WaitForSeconds(0.5f);
		_bony.state.SetAnimation(0, "tutorial_04_1", false);
		_bony.state.AddAnimation(0, "tutorial_04_2", true, 0f );
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(126.0f,-167.2f,0);
		_leftMsg._text.text=Global._instanse.GetString(EString.BattleTutorial_Start05);
		_leftMsg.ShowMessage(false);
		_circle.transform.localPosition=new Vector3(1.9f,-386.6f,0);
		_circle.gameObject.SetActive(true);

		// For the last step the mask collider is off and the colliders are rearranged around the
		// circled control at the bottom.
		_clipping.GetComponent<BoxCollider>().enabled = false;
		_collider.transform.localPosition = new Vector3(190.1f,-295.3f,0);
		_collider01.transform.localPosition = new Vector3(-202.4f,622.8f,0);
		_collider02.transform.localPosition = new Vector3(-202.4f,-845.2f,0);
		_collider03.transform.localPosition = new Vector3(671.4f,18.0f,0);
		_collider04.transform.localPosition = new Vector3(-1055.6f,18.0f,0);

		// Advances once FlyClover.instanse is set.
		while(FlyClover.instanse == null){
			yield return null;
		}

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0f );
		
		_leftMsg.gameObject.SetActive(false);

		StartCoroutine(FadeIn());

		startPos = _bony.transform.localPosition;
		targetPos = startPos;
		targetPos.x += 200;
		targetPos.y += 100f;
		timer = 0.0f;

		while(timer<1.0f){
			timer+=Global._deltaTime*0.8f;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}

		_leftMsg.gameObject.SetActive(false);

		// Written before teardown, so the value 1 is saved whenever the sequence reaches its end.
		PlayerPrefs.SetInt("btlStartWorld",1);

		Destroy(_bony.gameObject);

		yield return new WaitForSeconds(0.1f);
		Destroy(this.gameObject.transform.parent.transform.parent.gameObject);
		
		yield return null;
	}

	/// <summary>
	/// Profile tutorial on the rank window. The player is first led to open their own info, and the
	/// sequence waits for WindowFriendInfo to appear. Then come three tapped messages, a circled
	/// sign-check step and a final message before teardown.
	/// </summary>
	private IEnumerator DoProfileTutorial()
	{
		Vector3 colliderPos = _collider.transform.localPosition;
		// _collider goes to a parking spot first and is later placed relative to the player's own
		// entry. The numbered colliders are nudged 10 units outward from their current positions.
		_collider.transform.localPosition = new Vector3 (455.0f, 800.0f);
		_collider.gameObject.SetActive(true);
			
		_collider01.gameObject.SetActive(true);
		_collider01.transform.localPosition += Vector3.up*10;
		
		_collider02.gameObject.SetActive(true);
		
		_collider03.gameObject.SetActive(true);
		_collider03.transform.localPosition += Vector3.right*10;
		
		_collider04.gameObject.SetActive(true);
		_collider04.transform.localPosition += Vector3.left*10;
		
		
		if(WindowCloverShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowCloverShop.instance);
		}
		if(WindowCherryShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowCherryShop.instance);
		}
		if(WindowGemShop.instance!=null){
			ManagerMenu.instance.DestroyWindow(WindowGemShop.instance);
		}

		// Here the mask uses the uiBack texture at the origin and starts fully transparent. It
		// stays invisible until the first FadeOut after the info window opens.
		_clipping.mainTexture = Resources.Load<Texture2D>("Texture/Tutorial/uiBack");
		_clipping.cachedTransform.localPosition = Vector3.zero;
		_clipping.gameObject.SetActive(true);
		_clipping.color = new Color (1, 1, 1, 0);
		
		CreateBony();
		
		Vector3	targetPos = new Vector3(-269.6f, -403.8f);
		Vector3 startPos  = _bony.transform.localPosition;
		float timer = 0.0f;
		
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		
		while(timer<1.0f){
			timer+=Global._deltaTime*1;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);

		// Placed in world space at a fixed offset to the right of and above the player's own entry
		// in the rank list.
		_collider.transform.position = WindowRank.instance.myData._objInfo.transform.position + Vector3.right * 0.3673666f + Vector3.up * 0.276405f;

		_rightMsg.gameObject.SetActive(true);
		_rightMsg.transform.localPosition = new Vector3(-159.3f,-333.3f,0.0f);
		_rightMsg._text.text=Global._instanse.GetString(EString.Tutorial_Profile01);
		_rightMsg.ShowMessage(false);
		// The touch hint is hidden on steps that advance when a window opens and shown on steps
		// that need a tap.
		_rightMsg._textureTouch.gameObject.SetActive(false);
		
		_circle.gameObject.SetActive(true);
		_circle.transform.position=WindowRank.instance.myData._objInfo.transform.position;
		
		StartCoroutine(_circle.CircleAnmation());
		
		// Advances only when the friend-info window exists.
		while(WindowFriendInfo._instance == null){
			yield return null;
		}

		_circle.gameObject.SetActive(false);
		// Cleared before the next tap wait, so a tap made while waiting for the window does not
		// skip the second message.
		btnClick=false;
		_rightMsg.gameObject.SetActive(false);

		StartCoroutine(FadeOut());

		yield return new WaitForSeconds(1.5f);
		
		_rightMsg.gameObject.SetActive(true);
		_rightMsg.transform.localPosition = new Vector3(-159.3f,-333.3f,0.0f);
		_rightMsg._text.text=Global._instanse.GetString(EString.Tutorial_Profile02);
		_rightMsg.ShowMessage(false);
		_rightMsg._textureTouch.gameObject.SetActive(true);
		
		while(!btnClick)
			yield return null;
		
		btnClick=false;

		_rightMsg.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(0.5f);
		
		_rightMsg.gameObject.SetActive(true);
		_rightMsg.transform.localPosition = new Vector3(-159.3f,-333.3f,0.0f);
		_rightMsg._text.text=Global._instanse.GetString(EString.Tutorial_Profile03);
		_rightMsg.ShowMessage(false);
		_rightMsg._textureTouch.gameObject.SetActive(true);
		
		while(!btnClick)
			yield return null;
		
		btnClick=false;

		_rightMsg.gameObject.SetActive(false);

		// FadeOut restarts from 0.01. The texture then switches to maskBox with a narrow uvRect
		// over the area near the character.
		StartCoroutine(FadeOut());

		
		_clipping.mainTexture = Resources.Load<Texture2D>("Texture/Tutorial/maskBox");
		_clipping.uvRect = new Rect(-1.3f,-4.47f,3.0f,7.78f);
		_clipping.transform.localPosition=new Vector3(-245.44f, -332.41f);
		// The second SetAnimation on track 0 replaces the first straight away, so the character
		// goes directly to the looping tutorial_01.
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.SetAnimation(0, "tutorial_01", true);

		_rightMsg.gameObject.SetActive(true);
		_rightMsg.transform.localPosition = new Vector3(-116.03f,-372.0f,0.0f);
		_rightMsg._text.text=Global._instanse.GetString(EString.Tutorial_Profile04);
		_rightMsg.ShowMessage(false);
		_rightMsg._textureTouch.gameObject.SetActive(true);
		
		while(!btnClick)
			yield return null;
		
		btnClick=false;
		_rightMsg.gameObject.SetActive(false);

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0f );
		
		targetPos = new Vector3(242.0f, -86.0f);
		startPos  = _bony.transform.localPosition;
		timer = 0.0f;
		
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		
		while(timer<1.0f){
			timer+=Global._deltaTime*1;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}

		// A third restart of FadeOut, after which the uvRect and position move the mask lower for
		// the sign-check step.
		StartCoroutine(FadeOut());

		_clipping.uvRect = new Rect(-1.25f,-1.97f,3.0f,4.13f);
		_clipping.transform.localPosition=new Vector3(-245.44f, -682.0f);
		_bony.state.SetAnimation(0, "tutorial_01", true);
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(132.0f,-17.0f,0.0f);
		_leftMsg._text.text=Global._instanse.GetString(EString.Tutorial_Profile05);
		_leftMsg.ShowMessage(false);
		_leftMsg._textureTouch.gameObject.SetActive(true);
		
		_circle.gameObject.SetActive(true);
		// The circle is placed in world space on the friend-info window's sign-check image. The
		// code reads that window's instance without checking it again.
		_circle.transform.position=WindowFriendInfo._instance._imgSignCheck.transform.position;
		
		StartCoroutine(_circle.CircleAnmation());
		
		while(!btnClick)
			yield return null;

		_circle.gameObject.SetActive(false);
		btnClick=false;
		_leftMsg.gameObject.SetActive(false);
		
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0f );
		
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(132.0f,-17.0f,0.0f);
		_leftMsg._text.text=Global._instanse.GetString(EString.Tutorial_Profile06);
		_leftMsg.ShowMessage(false);
		_leftMsg._textureTouch.gameObject.SetActive(true);
		
		while(!btnClick)
			yield return null;
		
		btnClick=false;
		_leftMsg.gameObject.SetActive(false);

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0f );

		StartCoroutine(FadeIn());

		// Exits 200 right and 100 up over about 1.25 s while FadeIn clears the mask. Then the
		// character and, 0.1 s later, the grandparent object are destroyed.
		startPos = _bony.transform.localPosition;
		targetPos = startPos;
		targetPos.x += 200;
		targetPos.y += 100f;
		timer = 0.0f;
		
		while(timer<1.0f){
			timer+=Global._deltaTime*0.8f;
			if(timer>1) timer=1.0f;
			_bony.transform.localPosition=Vector3.Lerp(startPos,targetPos,_curveMove.Evaluate(timer));
			yield return null;
		}
		
		_leftMsg.gameObject.SetActive(false);
		
		Destroy(_bony.gameObject);
		
		yield return new WaitForSeconds(0.1f);
		Destroy(this.gameObject.transform.parent.transform.parent.gameObject);

		yield break;
	}

}

/*
 * A button that tints its widgets grey while pressed, plays a sound and runs its onClick delegates
 * on click. It animates its first child with a slight idle pulse when loopAnimation is set, and a
 * squash-and-stretch burst after each press. Awake may add a drag-scroll view and a box collider
 * sized to the sprite or texture, and Start collects every widget under this object for tinting.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIPokoButton : MonoBehaviour {

	/// <summary>Current button that sent out the onClick event.</summary>
	static public UIPokoButton current;

	public UISprite  buttonSprite;
    public  UITexture buttonTexture;

	//ボタンの色を固定するかどうか
	[HideInInspector]
	public bool effectColor = true;

	//押したときのSE
	public AudioClip buttonEffect;
	static readonly Color NOT_PRESSED_COLOR = Color.white;
	static readonly Color PRESSED_COLOR = new Color(0.7f, 0.7f, 0.7f);

	/// <summary>Event delegates triggered when the button is clicked.</summary>
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public  bool autoCollider = true;

	public bool loopAnimation;

	//Scroll有効
	public bool clickToScroll;

	Transform mRootTransform;
	float mScale = 0.02f;
	float mScaleSpeed = 5f;
	float mClickScale;
	float mClickScaleTimer;
	float mPressTime;
	float mHideTimer;
	List<UIWidget> mWidgets = new List<UIWidget>();
	BoxCollider mBoxCollider;

	void Awake ()
	{
		if (clickToScroll) gameObject.AddComponent<UIDragScrollView>();

		if( buttonSprite != null  && autoCollider ){
			mBoxCollider = gameObject.AddComponent<BoxCollider>();
			mBoxCollider.size = new Vector3(buttonSprite.width,buttonSprite.height,-2);
		}
        if (buttonTexture != null && autoCollider)
        {
            // When both a sprite and a texture are set, two colliders are added and mBoxCollider
            // keeps the texture-sized one.
            mBoxCollider = gameObject.AddComponent<BoxCollider>();
            mBoxCollider.size = new Vector3(buttonTexture.width, buttonTexture.height, -2);
        }
		mHideTimer = 0f;
	}
	
	/// <summary>
	/// Adds to the stored time rather than replacing it.
	/// </summary>
	public void SetHideTimer( float time  ){
		mHideTimer += time;
	}
	public float GetHideTimer(){
		return mHideTimer;
	}
	

	void Start()
	{
		// GetChild(0) needs at least one child, and that child is the one scaled in Update.
		mRootTransform = transform.GetChild(0);
		MakeWidgetList (gameObject);

	}


	/// <summary>
	/// Walks this object and every descendant depth-first. Widgets added later are not tinted
	/// unless this runs again, and running it twice on the same object lists widgets twice.
	/// </summary>
	public void MakeWidgetList( GameObject go ){
		UIWidget  widget = go.GetComponent<UIWidget>();
		if( widget != null ){
			mWidgets.Add( widget );
		}
		for (int i = 0; i < go.transform.childCount; i++)
		{
			MakeWidgetList( go.transform.GetChild( i ).gameObject );
		}
	}

	public bool IsEnabled
	{
		get
		{
			// Counts as enabled only when this component and a 3D or 2D collider are both enabled.
			if (!enabled) return false;
			Collider col = gameObject.GetComponent<Collider>();
			if (col != null && col.enabled) return true;
			Collider2D col2 = GetComponent<Collider2D>();
			return (col2 != null && col2.enabled);
		}
		set
		{
			if (IsEnabled != value)
			{
				// Toggles the 3D collider first, then the 2D one, and the component itself only
				// when neither collider exists.
				Collider col = gameObject.GetComponent<Collider>();
				if (col != null)
				{
					col.enabled = value;
				}
				else
				{
					Collider2D col2 = GetComponent<Collider2D>();
					if (col2 != null)
					{
						col2.enabled = value;
					}
					else
					{
						// Neither collider is present
						enabled = value;
					}
				}
			}
		}
	}

	void OnPress (bool isPressed)
	{

		if (isPressed)
		{
			PressAnimation();
			if (effectColor) {
				SetColor(true);
			}
			// The shared global clip wins, so buttonEffect plays only when the global one is null.
			Global.AudioPlay(Global._instanse._audioPokoButton ?? buttonEffect, AudioPriority.eSystem);
		}
		else
		{
			SetColor(false);
		}
	}

	void PressAnimation(){

		// Presses within 0.2 seconds of the last one do not restart the burst.
		if (Time.time - mPressTime < 0.2f) return;
		mPressTime = Time.time;
		mClickScaleTimer = 1f;
		mClickScale = Mathf.PI/2;
	}


	public void SetColor(bool isPressed){
		if (isPressed) {
			foreach (UIWidget widget in mWidgets) {				
				widget.color = PRESSED_COLOR;
			}
		} else {
			// With effectColor off, releasing leaves the pressed grey in place.
			if( effectColor ){
				foreach (UIWidget widget in mWidgets) {
					widget.color = NOT_PRESSED_COLOR;
				}
			}
		}
	}
	protected virtual void OnClick ()
	{
		// The static current guard blocks a nested click while the delegates run, and lets
		// handlers read which button fired.
		if (current == null && IsEnabled )
		{

			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
	public BoxCollider GetBoxCollider(){
		return mBoxCollider;
	}
	
	void Update(){
		// The burst fades at 1.4 per unscaled second, so it lasts about 0.71 seconds.
		mClickScaleTimer-= Global._deltaTimeNoScale*1.4f;

		//パルス
		float scale = 1f + Mathf.Sin( Time.time * mScaleSpeed ) * mScale;

		if( mClickScaleTimer > 0 ){
			mClickScale += Global._deltaTimeNoScale*13;
			// Right after a press the phase is π/2 and the timer is 1, adding 0.2. That makes x
			// about 1.2 and y about 0.8, since y is 2 minus scale and their sum stays 2.
			scale += Mathf.Sin( mClickScale )*mClickScaleTimer*0.2f;
			if( mRootTransform != null ){
				mRootTransform.localScale = new Vector3( scale,2-scale,1 );
			}
		}else if( loopAnimation ){
			if( mRootTransform != null ){
				mRootTransform.localScale = new Vector3( scale,2-scale,1 );
			}
		}
	}
}

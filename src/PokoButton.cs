/*
 * Turns a UI object into a pulsing button that forwards clicks through SendMessage. OnPress and
 * OnDrag take the input. A short release with little dragging arms a send delayed by 0.1 seconds,
 * and Update runs the idle pulse, the click bounce and the delayed call to functionName on target.
 * A static time lock shared by all PokoButtons blocks presses and sends for 0.1 seconds after any
 * send.
 */
using UnityEngine;
using System.Collections.Generic;

public class PokoButton : MonoBehaviour
{
	[System.NonSerialized]
	public Transform _rootTransform;
	
	public GameObject target;
	
	//呼び出す関数名
	public string functionName;

	public bool bLoopAnimation = true;

	//連続クリック防止用
	private float nextClickDelay = 1.0f;
	
	//クリック時に光らせるかどうか
	[System.NonSerialized]
	public bool effectColor = true;

	[System.NonSerialized]
	public float _scale = 0.02f;

	
	public AudioClip _selectAudio;
	
	float _scaleSpeed = 5.0f;
	float clickScale;
	float clickScaleTimer;
	Vector2 dragDelta = Vector2.zero;
	
	bool sendMessage;
	float sendMessageDelay;
	
	bool endClick = false;
	
	float pressTime = 0.0f;
	
	/// <summary>
	/// Every UIWidget on this button and its descendants, tinted together on press and release.
	/// </summary>
	List<UIWidget> _listWidget = new List<UIWidget>();
	
	
	
	void Start()
	{
		// The first child is the part that gets scaled, so the button needs at least one child.
		_rootTransform = transform.GetChild(0);
		MakeWidgetList(gameObject);
	}
	
	public void MakeWidgetList(GameObject in_obj)
	{
		UIWidget widget = in_obj.GetComponent<UIWidget>();
		
		if (widget != null)
		{_listWidget.Add(widget);}
		
		for(int index=0; index<in_obj.transform.childCount; ++index)
		{
			MakeWidgetList(in_obj.transform.GetChild(index).gameObject);
		}
	}
	
	void Update()
	{
		clickScaleTimer -= Global._deltaTimeNoScale * 1.4f;
		
		// Width uses scale and height uses 2-scale, so the pulse squashes one axis while it
		// stretches the other.
		float scale = (1.0f + Mathf.Sin(Time.time * _scaleSpeed) * _scale);
		if (clickScaleTimer > 0.0f)
		{
			clickScale += Global._deltaTimeNoScale * 13.0f;
			// The bounce starts at full strength. clickScale begins at pi/2, so the first frame
			// adds sin(pi/2)*1*0.2 = 0.2, giving x about 1.2 and y about 0.8. It then oscillates
			// at 13 radians per second while clickScaleTimer decays to zero in about 0.7 seconds.
			scale += Mathf.Sin(clickScale) * clickScaleTimer * 0.2f;
			
			if (_rootTransform != null)
			{_rootTransform.localScale = new Vector3(scale, 2-scale, 1.0f);}
		}
		else if (bLoopAnimation)
		{
			if (_rootTransform != null)
			{_rootTransform.localScale = new Vector3(scale, 2-scale, 1.0f);}
		}
		
		
		// Without the loop pulse the last bounced scale would stay, so after a press the scale is
		// reset once to one.
		if (clickScaleTimer <= 0.0f && bLoopAnimation == false && endClick == true)
		{
			_rootTransform.localScale = Vector3.one;
			endClick = false;
		}
		
		
		if (sendMessage == true)
		{
			// Counted down with Global._deltaTimeNoScale, the same clock that drives the bounce.
			sendMessageDelay -= Global._deltaTimeNoScale;
			
			if (sendMessageDelay <= 0.0f)
			{
				sendMessage = false;
				_Send();
			}
		}
	}
	
	//登録された関数に送る
	void _Send()
	{
		if (string.IsNullOrEmpty(functionName))
		{return;}
		

		if (target == null)
		{ return; }
		
		
		// Passes this button's GameObject as the argument; DontRequireReceiver skips a target that
		// has no such method without raising an error.
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnDrag(Vector2 delta)
	{
		dragDelta += delta;
	}
	
	void OnPress (bool isPressed)
	{
		if (!enabled)
		{return;}

		if (isPressed)
		{
			endClick = true;
			
			// A press during another button's send lock is ignored, but endClick has already been
			// set.
			if (sCurrentSendMessageTime > Time.time)
			{return;}
			
			dragDelta = Vector2.zero;
			
			// A second press within 0.2 seconds is ignored and keeps the earlier pressTime.
			if (Time.time - pressTime < 0.2f)
			{return;}
			
			pressTime = Time.time;
			
			clickScaleTimer = 1.0f;
			clickScale = Mathf.PI / 2.0f;
			
			if (effectColor)
			{
				float colorValue = 0.7f;
				foreach(UIWidget widget in _listWidget)
				{
					widget.color = new Color(colorValue, colorValue, colorValue);
				}
			}
			
			if( _selectAudio == null )
			{
				Global.AudioPlay( Global._instanse._audioPokoButton ,AudioPriority.eSystem);
			}
			else
			{
				Global.AudioPlay( _selectAudio ,AudioPriority.eSystem);
			}

		}
		else
		{
			if (effectColor)
			{
				foreach(UIWidget widget in _listWidget)
				{
				widget.color = Color.white;
				}
			}
			
			// A release more than 0.5 seconds after the last accepted press counts as a hold and
			// sends nothing.
			if (Time.time - pressTime > 0.5f)
			{return;}

			Send();
		}
	}
	
	/// <summary>
	/// While effectColor is true, the next press or release overwrites this colour.
	/// </summary>
	public void SetColor(Color in_color)
	{
		foreach(UIWidget widget in _listWidget)
		{
			widget.color = in_color;
		}
	}
	
	/// <summary>
	/// Static, so one button's send blocks every PokoButton until Time.time passes this value.
	/// </summary>
	static float sCurrentSendMessageTime = 0;
	
	void Send()
	{
		// A drag longer than 5% of screen width cancels the click; on a 1080-pixel-wide screen
		// that is 54 pixels.
		if (dragDelta.magnitude > Screen.width * 0.05f)
		{return;}
		
		// Also refuses while a send from this button is still pending.
		if (sCurrentSendMessageTime > Time.time || sendMessage == true)
		{return;}
		
		sCurrentSendMessageTime = Time.time + 0.1f;
			
		sendMessage = true;
		sendMessageDelay = 0.1f;
	}
}

/*
 * The same click-forwarding button as PokoButton, but the bounce and sound start only when a
 * release is accepted as a click, not on press. It has no colour tint, and a drag beyond 3% of
 * screen width cancels the click. Its static send lock is separate from PokoButton's because each
 * class has its own static fields.
 */
using UnityEngine;

public class PokoButtonDrag : MonoBehaviour
{
	private Transform _rootTransform;
	
	public GameObject target;
	
	//呼び出す関数名
	public string functionName;

	public bool bLoopAnimation = true;

	//連続クリック防止用
	private float nextClickDelay = 1.0f;
	
	//クリック時にのみ光らせるスケール
	[System.NonSerialized]
	public bool effectScale = true;

	private float _scale = 0.02f;
	
	float _scaleSpeed = 5.0f;
	float clickScale;
	[System.NonSerialized]
	public float clickScaleTimer;
	Vector2 dragDelta = Vector2.zero;
	
	bool sendMessage;
	float sendMessageDelay;
	
	float pressTime = 0.0f;
	
	public bool canPlayAudio = true;
	
	void Start()
	{
		_rootTransform = transform.GetChild(0);
	}
	
	void Update()
	{
		clickScaleTimer -= Global._deltaTimeNoScale * 1.4f;
		
		float scale = (1.0f + Mathf.Sin(Time.time * _scaleSpeed) * _scale);
		if (clickScaleTimer > 0.0f && effectScale)
		{
			clickScale += Global._deltaTimeNoScale * 13.0f;
			scale += Mathf.Sin(clickScale) * clickScaleTimer * 0.2f;
			
			_rootTransform.localScale = new Vector3(scale, 2-scale, 1.0f);
		}
		else if (bLoopAnimation)
		{
			_rootTransform.localScale = new Vector3(scale, 2-scale, 1.0f);
		}
		
		if (sendMessage == true)
		{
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
			// Every press resets the drag total and the press time, with no filter for repeated
			// presses.
			dragDelta = Vector2.zero;

			pressTime = Time.time;
		}
		else
		{
			if (Time.time - pressTime > 0.5f)
			{return;}

			Send();
		}
	}
	static float sCurrentSendMessageTime = 0;
	
	void Send()
	{

		// 3% of width is 32.4 pixels on a 1080-pixel-wide screen.
		if (dragDelta.magnitude > Screen.width * 0.03f)
		{return;}
		
		if (sCurrentSendMessageTime > Time.time || sendMessage == true)
		{return;}

		// The bounce starts here at full strength and follows the same curve as PokoButton's press
		// bounce.
		clickScaleTimer = 1.0f;
		clickScale = Mathf.PI / 2.0f;
		
		if (canPlayAudio)
		{Global.AudioPlay( Global._instanse._audioPokoButton, AudioPriority.eSystem );}
		
		// Blocks every PokoButtonDrag for 0.1 seconds; the call itself waits the same 0.1 seconds
		// in Update.
		sCurrentSendMessageTime = Time.time + 0.1f;
			
		sendMessage = true;
		sendMessageDelay = 0.1f;
	}
}

/*
 * Sends a named method call through SendMessage to a target object when a press or click event
 * arrives, passing this GameObject. The trigger field chooses which event fires the call.
 */
using UnityEngine;

public class UIMessage : MonoBehaviour 
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public GameObject target;
	public Trigger trigger = Trigger.OnClick;
	public string functionName;
	
	private bool includeChildren = false;

	// Use this for initialization
	void Start () 
	{
	
	}

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			// The call fires on a press-down when the trigger is OnPress, and on a release when it
			// is OnRelease.
			if (isPressed && trigger == Trigger.OnPress ||
			    !isPressed && trigger == Trigger.OnRelease)
			{
				Send();
			}
		}
	}


	void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Send();
		}
	}

	void Send ()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		
		// A null target is replaced by this object, and the new value stays set.
		if (target == null) target = gameObject;
		
		// With includeChildren set, every Transform in the target's hierarchy, the target
		// included, receives the message.
		if (includeChildren)
		{
			Transform[] transforms = target.GetComponentsInChildren<Transform>();
			
			for (int i = 0, imax = transforms.Length; i < imax; ++i)
			{
				Transform t = transforms[i];
				t.gameObject.SendMessage (functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

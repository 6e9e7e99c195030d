/*
 * Forwards press and drag to the parent's UIDragScrollView so a scroll view still scrolls when
 * dragged from this button. The parent must have that component.
 */
using UnityEngine;

public class ButtonDrag : MonoBehaviour
{
	public void OnPress( bool pressed )
	{
		transform.parent.GetComponent<UIDragScrollView>().OnPress( pressed );
	}
	public void OnDrag( Vector2 delta )
	{
		transform.parent.GetComponent<UIDragScrollView>().OnDrag( delta );
	}
}

/*
 * Forwards a press-down on this object to the open attendance window's ClickBony.
 */
using UnityEngine;

public class ItemAttendanceCheck : MonoBehaviour 
{
	void OnPress(bool isPressed)
	{
		if(isPressed && WindowAttendanceCheck._instance != null)
		{
			WindowAttendanceCheck._instance.ClickBony();
		}
	}
}

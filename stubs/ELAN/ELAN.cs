// Stand-in for the ELAN local push-notification plug-in, not rebuilt: nothing is scheduled.
using UnityEngine;

public static class ELANManager
{
	public static void CancelLocalNotification(int id) { }
}

// A component, so that the inspector reference ManagerData holds is wired (a blank placeholder) as in the scene.
public class ELANNotification : MonoBehaviour
{
	public int ID;
	public string title { get; set; }
	public string message { get; set; }
	public EnumTimeType delayTypeTime { get; set; }
	public int delay { get; set; }

	public void send() { }
}

using UnityEngine;

/// <summary>
/// Holds only a static instance field, which nothing in this class ever assigns.
/// </summary>
public class ManagerHSP : MonoBehaviour
{
	// 인스턴스 (오브젝트 넣어두셈)
	public static ManagerHSP instanse = null;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void 	 Update ()
	{		
	
	}
}

using UnityEngine;


/// <summary>
/// Empty component with no behaviour in the shown code.
/// </summary>
public class ManagerServer : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

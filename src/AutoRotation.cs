using UnityEngine;

public class AutoRotation : MonoBehaviour
{
    Transform _transform;
    public float speed = 10f;
	// Use this for initialization
	void Start () {
	    _transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
	    // Spins about the Z axis by speed per unit of Global._deltaTime.
	    _transform.Rotate(Vector3.forward * speed * Global._deltaTime);
	}
}

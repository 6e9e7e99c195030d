/*
 * Pushes the object's Rigidbody2D sideways every frame, from device tilt scaled by a random factor
 * between 0.8 and 1 chosen per object, and from the left and right arrow keys.
 */
using UnityEngine;

public class RankIconBlock : MonoBehaviour {

	private Transform _transform;
	public UITexture _spriteBody;

	void Awake()
	{
		_transform = transform;
	}
	private float speed = 10f;
	// Use this for initialization
	void Start () {
		randPower = UnityEngine.Random.Range(0.8f, 1f);
	}
	// Update is called once per frame
	private float randPower = 1f;
	void Update () {
		// Scaling by Time.deltaTime ties the push to frame length; negating acceleration.x against
		// Vector3.left turns a rightward tilt into a rightward push.
		GetComponent<Rigidbody2D>().AddForce(Time.deltaTime * Vector3.left * 40f * -Input.acceleration.x * randPower);
		if ( Input.GetKey(KeyCode.LeftArrow)  )
		{
			GetComponent<Rigidbody2D>().AddForce(Time.deltaTime * Vector3.left * 100f);
		}
		if (Input.GetKey(KeyCode.RightArrow))
		{
			GetComponent<Rigidbody2D>().AddForce(Time.deltaTime * Vector3.right * 100f);
		}
		if (Input.GetKey(KeyCode.UpArrow))
		{
		}
	}
}

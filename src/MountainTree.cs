/*
 * Makes a tree sway as it moves, using two point masses joined by a damped spring with zero rest
 * length. FixedUpdate recomputes the spring force. Update integrates both points, pins point one
 * back to the transform and tilts the tree about z by the horizontal gap to the trailing point
 * two.
 */
using UnityEngine;

public class MountainTree : MonoBehaviour
{
	private Transform _transform;
	
	/// <summary>
	/// Mass shared by both points; a larger value slows the response to the same spring force.
	/// </summary>
	private float _m = 10.0f;
	
	private Vector3 _pos1 = Vector3.zero;
	private Vector3 _vel1 = Vector3.zero;
	private Vector3 _force1 = Vector3.zero;
	 
	private Vector3 _pos2 = Vector3.zero;
	private Vector3 _vel2 = Vector3.zero;
	private Vector3 _force2 = Vector3.zero;
	
	private static float springConstant = 150.0f;
	private static float springLength = 0.0f;
	private static float frictionConstant = 10.0f;
	
	void Awake()
	{
		_transform = transform;
	}
	
	// Use this for initialization
	void Start ()
	{
		_pos1 = transform.position;
		_pos2 = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The simulation runs at twice Global._deltaTime, so the sway plays out faster than game
		// time.
		float time = Global._deltaTime * 2.0f;
		
		simulate1(time);
		simulate2(time);
		 
		// Pinning point one to the object after integration makes it follow the transform, so only
		// point two lags behind.
		_pos1 = _transform.position;

		// Tilt is 100 degrees per unit of x gap, so a gap of 0.05 tilts the tree 5 degrees.
		_transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 100.0f * (_pos1.x - _pos2.x));

	}
	void FixedUpdate()
	{
		Solve();
	}
	
	public void applyForce1(Vector3 force)
	{
		_force1 = force;
	}
	public void applyForce2(Vector3 force)
	{
		_force2 = force;
	}
	 
	public void simulate1(float dt)
	{
		_vel1 += _force1 / _m * dt;
		_pos1 += _vel1 * dt;
	}
	public void simulate2(float dt)
	{
		_vel2 += _force2 / _m * dt;
		_pos2 += _vel2 * dt;
	}
	 
	/// <summary>
	/// Hooke spring plus damping on the relative velocity. The distance check avoids dividing by
	/// zero when the points coincide, and point two receives the negated force.
	/// </summary>
	public void Solve()
	{
		Vector3 dn = _pos1 - _pos2;
		float dist = Vector3.Distance(_pos1, _pos2);
		Vector3 force = Vector3.zero;
		if (dist != 0.0f)
		{
		   force += -(dn / dist) * (dist - springLength) * springConstant;
		}
		 
		force += -(_vel1 - _vel2) * frictionConstant;
		 
		applyForce1(force);
		applyForce2(-force);
	}
}

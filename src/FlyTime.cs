/*
 * Moves a time bonus from _startStart to _startEnd, eased by 1 - cos. On arrival it adds _addTime
 * to the level's time limit, refreshes the door count and destroys itself.
 */
using UnityEngine;
using System;

public class FlyTime : MonoBehaviour {

	[NonSerialized]	public Transform		_transform;
	[NonSerialized]	public Vector3			_startStart;
	[NonSerialized]	public Vector3			_startEnd;
	[NonSerialized]	public int				_addTime;
	private float			_timer			= 0.0f;
	[NonSerialized] public float 			_speed = 1.7f;

	void Awake()
	{
		_transform			= transform;
	}

	void Start()
	{
		_transform.position	= _startStart;
	}

	// Update is called once per frame
	void Update () {
		
		// At the default speed of 1.7, arrival takes about 0.59 units of Global._deltaTime.
		_timer				+= Global._deltaTime * _speed;
		if(_timer > 1.0f)
		{
            Global._limitTime.Value    += _addTime;
            Door.instanse.SetDoorCount();
			_timer	= 0.0f;
			GameObject.Destroy(gameObject);
		}

		_transform.position 	= Vector3.Lerp(_startStart, _startEnd, (1.0f - Mathf.Cos(_timer * Global.PI90)));
	}
}

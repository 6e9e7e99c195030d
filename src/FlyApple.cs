using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Apple that flies after _delay and acts when it lands, by appleType: 0 adds a move at the door,
/// 1 (ice apple) adds one ice layer to the door or lava sign, 2 (apple bomb, already taken from
/// the door) only flies, 3 takes a move away.
/// </summary>
public class FlyApple : MonoBehaviour {

	[NonSerialized]	public Transform		_transform;
	[NonSerialized]	public Vector3			_startStart;
	[NonSerialized]	public Vector3			_startEnd;
	[NonSerialized]	public float			_delay;
	[NonSerialized]	public int				appleType;
	private float							_timer			= 0.0f;

	void Awake()
	{
		_transform	= transform;
	}

	IEnumerator Start()
	{
		_transform.position		= _startStart;
		// Negative delays (negative bonus apples) start at once.
		if(_delay > 0f)
		{
			yield return new WaitForSeconds(_delay);
		}

		while(true)
		{
			_timer		+= Global._deltaTime * 1.3f;
			if(_timer > 1.0f)
			{
				break;
			}
			_transform.position			= Vector3.Lerp(_startStart, _startEnd, 1.0f - Mathf.Cos(_timer * Global.PI90));
			yield return null;
		}
		_transform.position		= _startEnd;

		if(appleType == 0)
		{
			Door.instanse.AddApple(1);
		}
		else if(appleType == 1)
		{
			// Ice is used up before moves (or before the lava advances); -1 means none.
			Global.iceCount		= Mathf.Max(Global.iceCount, 0) + 1;
			if(ManagerBlock.IsSetClearType(GameClearType.LAVA))
			{
				LavaSign.instance.Refresh();
			}
			else
			{
				Door.instanse.refreshIce();
			}
		}
		else if(appleType == 3)
		{
			Door.instanse.AddApple(-1);
		}
		Destroy(gameObject);
	}
}

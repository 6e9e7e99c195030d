using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Cherry that flies from a block to the cherry counter after _delay and adds one to the cherries
/// got in this stage when it lands.
/// </summary>
public class FlyCherry : MonoBehaviour {

	[NonSerialized]	public Transform		_transform;
	[NonSerialized]	public Vector3			_startStart;
	[NonSerialized]	public Vector3			_startEnd;
	[NonSerialized]	public float			_delay;
	private float							_timer			= 0.0f;

	void Awake()
	{
		_transform	= transform;
	}

	/// <summary>
	/// A burst: the cherries of one block start a little apart and one after another.
	/// </summary>
	public void pangCherry()
	{
		_startStart	+= new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(0f, 0.1f), 0f);
		_delay		= UnityEngine.Random.Range(0f, 0.2f);
	}

	IEnumerator Start()
	{
		_transform.position		= _startStart;
		if(_delay > 0f)
		{
			yield return new WaitForSeconds(_delay);
		}

		while(true)
		{
			_timer		+= Global._deltaTime * 1.5f;
			if(_timer > 1.0f)
			{
				break;
			}
			_transform.position			= Vector3.Lerp(_startStart, _startEnd, 1.0f - Mathf.Cos(_timer * Global.PI90));
			yield return null;
		}

		Global.AudioPlay(Global._instanse._audioGetCherry, AudioPriority.eOther);
		Global._cherryCount.Value++;
		ManagerGameUI.instanse._textCherry.text	= Global._cherryCount.Value.ToString();
		Destroy(gameObject);
	}
}

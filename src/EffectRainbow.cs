using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// The rainbow beam: a spark running from the rainbow bomb (_startPos) to one target block
/// (_endPos) in about 0.3 s, before the bomb pops its targets 0.4 s later. Board (local) positions.
/// </summary>
public class EffectRainbow : MonoBehaviour {

	[NonSerialized]	public Vector3			_startPos;
	[NonSerialized]	public Vector3			_endPos;

	IEnumerator Start()
	{
		Transform _transform	= transform;
		float timer				= 0;

		while(timer < 1f)
		{
			_transform.localPosition	= Vector3.Lerp(_startPos, _endPos, timer);
			timer		+= Global._deltaTime * 3.3f;
			yield return null;
		}
		Destroy(gameObject);
	}
}

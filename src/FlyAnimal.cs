using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// A collected animal (or plant) flying to its goal slot. It counts _collect for the goal of its
/// type when it lands. animalCount is the number in flight: the stage ends only at 0.
/// </summary>
public class FlyAnimal : MonoBehaviour {

	public static int						animalCount		= 0;
	[NonSerialized]	public Transform		_transform;
	[NonSerialized]	public UISprite			_sprite;
	[NonSerialized]	public Vector3			_startStart;
	[NonSerialized]	public Vector3			_startEnd;
	[NonSerialized]	public BlockType		_type;
	[NonSerialized]	public int				_collect		= 1;
	private float							_timer			= 0.0f;

	void Awake()
	{
		animalCount++;
		_transform	= transform;
		// The sprite is on the fly itself, as on the other flies.
		_sprite		= GetComponent<UISprite>();
	}

	void OnDestroy()
	{
		animalCount--;
	}

	IEnumerator Start()
	{
		_transform.position		= _startStart;
		yield return null;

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

		// The goal panel recomputes what is left from _pangBlockCount every frame.
		for(int i = 0; i < ManagerGameUI.instanse._anmimalIndex.Count; i++)
		{
			int index = ManagerGameUI.instanse._anmimalIndex[i];
			if(ManagerBlock.instanse._data.collectType[index] == (int)_type)
			{
				ManagerBlock.instanse._pangBlockCount[index] += _collect;
				break;
			}
		}
		Destroy(gameObject);
	}
}

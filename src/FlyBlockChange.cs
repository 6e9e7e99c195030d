using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Flies from a plant to _targetBlock and turns it into _blockType when it lands (a honey plant
/// sends bees). Positions are board (local) positions.
/// </summary>
public class FlyBlockChange : MonoBehaviour {

	[NonSerialized]	public Transform		_transform;
	[NonSerialized]	public UISprite			_sprite;
	[NonSerialized]	public Vector3			_startStart;
	[NonSerialized]	public Vector3			_startEnd;
	[NonSerialized]	public Block			_targetBlock;
	[NonSerialized]	public BlockType		_blockType;
	private float							_timer			= 0.0f;

	void Awake()
	{
		_transform	= transform;
		_sprite		= GetComponent<UISprite>();
	}

	IEnumerator Start()
	{
		_transform.localPosition	= _startStart;

		while(true)
		{
			_timer		+= Global._deltaTime * 2.0f;
			if(_timer > 1.0f)
			{
				break;
			}
			_transform.localPosition	= Vector3.Lerp(_startStart, _startEnd, 1.0f - Mathf.Cos(_timer * Global.PI90));
			yield return null;
		}

		// A block popped meanwhile is left alone; setting the type also ends its fade.
		if(_targetBlock != null && _targetBlock.State != BlockState.PANG)
		{
			_targetBlock.Type	= _blockType;
		}
		Destroy(gameObject);
	}
}

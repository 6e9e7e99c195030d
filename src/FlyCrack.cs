using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// A crack thrown by a crack maker to a board cell: it lays a crack of _crackCount there, or with
/// _addCrack raises the cell's crack by _crackCount. Positions are board (local) positions.
/// </summary>
public class FlyCrack : MonoBehaviour {

	[NonSerialized]	public Transform		_transform;
	[NonSerialized]	public UISprite			_sprite;
	[NonSerialized]	public Vector3			_startStart;
	[NonSerialized]	public Vector3			_startEnd;
	[NonSerialized]	public BlockBackData	_targetBack;
	[NonSerialized]	public int				_crackCount;
	[NonSerialized]	public bool				_addCrack;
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

		// In flight it counts against the crack quota (BlockBomb.makeFlyCrack); landed, the crack
		// itself counts.
		ManagerBlock.instanse.createFlyCrackCount--;
		if(_addCrack)
		{
			if(_targetBack._crack != null)
			{
				_targetBack._crack._count	+= _crackCount;
				_targetBack._crack.Reflesh();
			}
		}
		else
		{
			ManagerBlock.instanse.makeCrack(_targetBack, _crackCount, false);
		}
		Destroy(gameObject);
	}
}

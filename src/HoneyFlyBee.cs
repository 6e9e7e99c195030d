/*
 * Flies a bee sprite from _startStart towards _targetBlock, growing it on the way, then turns the
 * target into a bee block. The caller sets both fields before Start runs. The end point is re-read
 * from the target every frame, so the flight follows a block that moves meanwhile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoneyFlyBee : MonoBehaviour
{
	public static int animalCount;

	public UISprite _sprite;

	[NonSerialized]
	public Transform _transform;

	[NonSerialized]
	public Vector3 _startStart;

	[NonSerialized]
	public Vector3 _startEnd;

	private float _timer;

	[NonSerialized]
	public Block _targetBlock;

	[NonSerialized]
	public BlockType _blockType;

	private void Awake()
	{
		this._transform = base.transform;
	}

	private IEnumerator Start()
	{
		this._transform.localPosition = this._startStart;
		this._startEnd = this._targetBlock._transform.localPosition;
		yield return null;
		for (;;)
		{
			// The timer runs three times faster than Global._deltaTime, so the flight ends once
			// the accumulated delta passes one third.
			this._timer += Global._deltaTime * 3f;
			if (this._targetBlock == null || this._targetBlock._transform == null)
			{
				break;
			}
			this._startEnd = this._targetBlock._transform.localPosition;
			if (this._timer > 1f)
			{
				this._timer = 0f;
				break;
			}
			float ratio = 1f - Mathf.Cos(this._timer * Global.PI90);
			this._transform.localScale = Vector3.one * (0.5f + 0.5f * ratio);
			this._transform.localPosition = Vector3.Lerp(this._startStart, this._startEnd, ratio);
			yield return null;
		}
		UISprite sprite = this._sprite.GetComponent<UISprite>();
		// The conversion happens only if the target survived the flight and still has no item; an
		// interrupted flight just destroys the bee.
		if (this._targetBlock != null && (int)this._targetBlock.Item == 0)
		{
			this._targetBlock.Type = BlockType.blockBee;
		}
		UnityEngine.Object.Destroy(base.gameObject);
		yield return null;
	}
}

using System;
using UnityEngine;

/// <summary>
/// The glow on a block hit by a rainbow (a child of the block). It pulses until maxTime seconds
/// have passed, then removes itself; setting maxTime to 0 ends it.
/// </summary>
public class EffectRainbowLight : MonoBehaviour {

	[NonSerialized]	public UISprite			_sprite;
	/// <summary>
	/// The glow of a rainbow block itself, not of a target.
	/// </summary>
	[NonSerialized]	public bool				_rainbow;
	[NonSerialized]	public float			maxTime			= 1f;
	private float							_timer			= 0f;

	void Awake()
	{
		// The sprite is on the effect itself; callers name it right after creating it.
		_sprite		= GetComponent<UISprite>();
	}

	void Start()
	{
		if(_rainbow)
		{
			_sprite.spriteName	= "blockRainbowH";
			_sprite.MakePixelPerfect();
		}
	}

	void Update()
	{
		_timer		+= Global._deltaTime;
		if(_timer >= maxTime)
		{
			Destroy(gameObject);
			return;
		}
		_sprite.alpha	= 0.7f + Mathf.Sin(_timer * 20f) * 0.3f;
	}
}

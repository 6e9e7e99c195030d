/*
 * Runs the lava warning sign. A per-frame coroutine shows the lava steps left, speeds up the
 * bobbing tween as they run low and eases the sign's height toward _targetPos. Refresh shows the
 * ice overlay, and the two shake methods play one-off damped wobbles. Awake publishes the static
 * instance and caches the starting positions.
 */
using System.Collections;
using UnityEngine;

public class LavaSign : MonoBehaviour
{
	[System.NonSerialized]
	public new Transform _transform;
	public UISprite _sprite;
	public UILabel _text;
	public TweenPosition _tPos;
	public UISprite _iceSprite;
	public TweenPosition _tweenPosition;
	[System.NonSerialized]
	public Vector3 _targetPos;
	// 以前の座標.
	private Vector3 _tempPos;	
	[System.NonSerialized]
	public static LavaSign instance = null;
	private float space = 78;
	private float _fromX = -314;
	private float _to = -305;

	void Awake() 
	{
		instance = this;
		_transform = transform;
		_tempPos = _transform.localPosition;
		_targetPos = _transform.localPosition;
		_iceSprite.spriteName = string.Empty;
		_iceSprite.enabled = false;
	}
	
	IEnumerator Start()
	{
		while(true)
		{
			int leftCount = ManagerBlock.instanse._data.lavaLimitCount - Global._lavaCount;
			_text.text = leftCount.ToString();

			// 残り3以下になったら、加速する
			if(leftCount <= 3)
			{
				// With 3 left each tween cycle takes 0.6 seconds, with 1 left 0.2, so the sign
				// bobs faster as the limit nears.
				_tPos.duration = leftCount * 0.2f;
			}
			else
			{
				_tPos.duration = 1.0f;
			}

			// 座標の更新.
			_tempPos = Vector3.Lerp( _tempPos, _targetPos, Global._deltaTime * 2 );
			// TweenPositionの座標の更新.
			_tPos.from.y = _tempPos.y;
			// With from and to sharing the eased y, the tween adds no vertical motion.
			_tPos.to.y = _tempPos.y;
			yield return null;
		}
	}

	public void Refresh()
	{
		if(Global.iceCount < 0)
		{
			_iceSprite.spriteName = string.Empty;
			_tweenPosition.enabled = true;
			_iceSprite.enabled = false;
			return;
		}

		_iceSprite.enabled = true;
		if(Global.iceCount < 4)
		{
			// Counts 0 to 3 map straight to a sprite name; any higher count reuses the count-3
			// image.
			_iceSprite.spriteName = "LavaSignIce" + Global.iceCount;
		}
		else
		{
			_iceSprite.spriteName = "LavaSignIce3";
		}

		// The tween runs only when no ice remains, so an iced sign stays still.
		if(Global.iceCount < 1)
		{
			_tweenPosition.enabled = true;
		}
		else
		{
			_tweenPosition.enabled = false;
		}
	}

	public void shakeSign()
	{
		Global.AudioPlay(Global._instanse._audioDiscountIce, AudioPriority.eOther);
		StartCoroutine(shakingSign());
	}

	IEnumerator shakingSign()
	{
		float timer = 0.0f;
		while(true)
		{
			timer += Global._deltaTime*2;
			if(timer > (Global.PI90 * 2))
			{
				_transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
				break;
			}
			// Damped sine: the tilt of at most 20 degrees dies out before the loop resets rotation
			// to zero.
			float ratio = Mathf.Sin(timer*8)/Mathf.Exp(timer);
			_transform.rotation = Quaternion.Euler(new Vector3(0,0,ratio*20));
			yield return null;		
		}
	}

	public void lavaSignScaleShake()
	{
		StartCoroutine(lavaSignShaking());
	}

	IEnumerator lavaSignShaking()
	{
		float timer = 0.0f;
		while(true)
		{
			timer += Global._deltaTime*3;
			if(timer > (Global.PI90 * 2))
			{
				_transform.localScale = Vector3.one;
				break;
			}
			float ratio = Mathf.Sin(timer*8)/Mathf.Exp(timer);
			_transform.localScale = Vector3.one * (1 + (ratio * 0.5f));
			yield return null;		
		}
	}
}

/*
 * Shows a collected treasure with a ring effect, flies it to _startEnd and waits for its particles
 * to finish. It then leaves a new icon under the game UI's treasure label, with a bonus count when
 * one is set. The icon is added to ManagerGameUI's treasure list and outlives this object.
 */
using System;
using UnityEngine;
using System.Collections;

public class FlyTreasure : MonoBehaviour {

	public UISprite                         _sprite;
	[NonSerialized]	public Transform		_transform;
	[NonSerialized]	public Vector3			_startStart;
	[NonSerialized]	public Vector3			_startEnd;
	public			UITexture               _ringEffect;
	private float							_timer			= 0.0f;
	[NonSerialized]	public int				_Treasuretype;
	[NonSerialized]	public int				_collect		= -1;
	[NonSerialized]	public int				_bonusCount;
	public			GameObject               _bonusCountLabel;

	void Awake()
	{
		_transform	= transform;
	}

	IEnumerator Start()
	{
        _sprite.gameObject.transform.localScale = Vector3.one * 0.9f;
        yield return null;
        // The ring stays up for one frame plus 0.8 s before it is destroyed.
        yield return new WaitForSeconds(0.8f);
        GameObject.Destroy(_ringEffect.gameObject);
        _timer   = 0.0f;

        yield return null;

        while(true)
		{
			_timer		+= Global._deltaTime * 1.3f;
			if(_timer > 1.0f)
			{
				_timer	    = 0.0f;
				break;
			}
			float	ratio				= (1.0f - Mathf.Cos(_timer * Global.PI90));
			_transform.position			= Vector3.Lerp(_startStart, _startEnd, ratio);

			yield return null;
		}

        // Snapped to the end, since the loop exits before its last position update.
        _transform.position = _startEnd;
		Global.AudioPlay(Global._instanse._audioDoll, AudioPriority.eOther);
		GetComponent<ParticleSystem>().Stop();
		while(true)
		{
			if(GetComponent<ParticleSystem>().IsAlive() == false)
			{
				break;
			}
			yield return null;
		}

		GameObject      _obj        = new GameObject();
		// The layer is set before AddChild, so the children it spawns under this object share the
		// WORLD layer.
		_obj.gameObject.layer       = LayerMask.NameToLayer("WORLD");
        _obj.transform.parent       = ManagerGameUI.instanse._treasureLabel.transform;
        _obj.transform.position     = _startEnd;
        _obj.transform.localScale   = Vector3.one;
		ManagerGameUI.instanse._listTreasureBox.Add(_obj);

		UISprite    GetItem    = NGUITools.AddChild(_obj, ManagerBlock.instanse._objTreasureLabel).GetComponent<UISprite>();
		GetItem.spriteName      = _sprite.spriteName;
		GetItem.MakePixelPerfect();
        GetItem.transform.localScale = Vector3.one * 0.9f;
		// Bonus text appears only for a positive count, right-aligned at (25,-17) beside the icon.
		if(_bonusCount > 0)
		{
			UILabel _BonusLabel      = NGUITools.AddChild(_obj, ManagerBlock.instanse._objBackCollectText.gameObject).GetComponent<UILabel>();
			_BonusLabel.text        = _bonusCount.ToString();
			_BonusLabel.pivot       = UIWidget.Pivot.Right;
			_BonusLabel.transform.localPosition = new Vector3(25,-17,0);
			_BonusLabel.MakePixelPerfect();
		}

        yield return null;
        GameObject.Destroy(gameObject);
        yield return null;
	}

	void OnDestroy()
	{
	}
}

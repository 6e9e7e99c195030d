/*
 * Flies a collected key from _startStart to _startEnd while it shrinks to half size. It then
 * lowers the global key and collect counters, refreshes the mission target labels and waits for
 * its particles to die before it destroys itself. keyCount counts keys alive at once.
 */
using System;
using UnityEngine;
using System.Collections;

public class FlyKey : MonoBehaviour {

    public static int                       keyCount = 0;
	[NonSerialized]	public Transform		_transform;
	[NonSerialized]	public Vector3			_startStart;
	[NonSerialized]	public Vector3			_startEnd;
	public ParticleSystem _ringEffect;
	private float _timer				= 0.0f; 

	void Awake()
	{
        keyCount++;
		_transform	= transform;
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
				_timer	= 0.0f;
				break;
			}
			// Eased by 1 - cos. The flight lasts 1/1.3, about 0.77 units of Global._deltaTime, and
			// scale falls from 1 toward 0.5.
			float	ratio				= (1.0f - Mathf.Cos(_timer * Global.PI90));
			_transform.localScale		= Vector3.one * (1.0f - 0.5f * ratio);
			_transform.position			= Vector3.Lerp(_startStart, _startEnd, ratio);

			yield return null;
		}

		Global.AudioPlay(Global._instanse._audioKeyOut, AudioPriority.eOther);
		
		Global._leftCollectCount.Value	-= 1;
		Global._keyLiveCount			-= 1;
		Global._LeftKeycount			-= 1;

		// With one mission target, its label shows the total collect count left. With several,
		// only the key targets are updated, using the key count.
		if(ManagerGameUI.instanse._listTargetUIObj.Count == 1)
		{
			ManagerGameUI.instanse._listTargetUIObj[0]._targetCount.text 	= Global._leftCollectCount.Value.ToString();
		}
		else
		{
			for(int i = 0; i < ManagerGameUI.instanse._listTargetUIObj.Count; ++i)
			{
				if(ManagerGameUI.instanse._listTargetUIObj[i]._type == GameMissionTargetType.eKey) 
				{
					ManagerGameUI.instanse._listTargetUIObj[i]._targetCount.text 	= Global._LeftKeycount.ToString();
				}
			}
		}

		UISprite sprite			= GetComponent<UISprite>();
		GetComponent<ParticleSystem>().Stop();
		_ringEffect.gameObject.SetActive(true);
		sprite.enabled			= false;
		
		
		while(true)
		{
			// Waits until this object's particles and the ring effect have both finished, so the
			// effect isn't cut off.
			if(GetComponent<ParticleSystem>().IsAlive() == false && _ringEffect.IsAlive() == false)
			{
				break;
			}
			yield return null;
		}

		GameObject.Destroy(gameObject);
	}

    void OnDestroy()
    {
        keyCount--;
    }
}

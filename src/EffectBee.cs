/*
 * Animates a bee on a looping flight path around its parent. Start fades it in to 0.6 alpha, and
 * Update alternates two wing frames, moves it along two sine waves with random rates and turns it
 * to face its motion.
 */
using UnityEngine;
using System.Collections;

public class EffectBee : MonoBehaviour {
	[System.NonSerialized]
	public Transform			_transform;
	public	UISprite			_uiSrpSprite;
	[System.NonSerialized]
	public Transform			_Sptransform;

	Vector3 prePos = Vector3.zero;
	float	_speed		= 3.5f;

	void Awake () {
		_transform = transform;
		_Sptransform = _uiSrpSprite.transform;
	}

	[System.NonSerialized]
	public float _interval;

	float 					_time;
	
	int						randRangeA;
	int						randRangeB;

	IEnumerator Start () {
		int rand = Random.Range(0, 10);

		// _interval plus 0 to 0.9 seconds offsets the phase, so bees spawned together do not fly
		// in step.
		_time = _interval + rand * 0.1f;

		randRangeA = Random.Range(1,3);
		randRangeB = Random.Range(1,3);

		while(true){
			_timer += Global._deltaTime * 3f;
			
			if (_timer > alpha) {
				_uiSrpSprite.color = new Color(1f,1f,1f,alpha);
				break;
			}
			
			// Alpha follows 1 minus the cosine of the timer times Global.PI90 and stops at the 0.6
			// cap once the timer passes that value.
			float ratio = 1f - Mathf.Cos(_timer * Global.PI90);
			
			_uiSrpSprite.color = new Color(1f,1f,1f,ratio);

			yield return null;
		}
		yield return null;
	}

	private float _timer;
	float	_x;
	float	_y;
	
	const float alpha = 0.6f;

	Vector3 dir;
	float angle;
	Vector3 cross;
	float direction;

	void Update () {

		_time += Time.deltaTime;

		// The wing frame switches every sixteenth of a second.
		if ((int)(_time * 16) % 2 == 0) {
			_uiSrpSprite.spriteName = "bee_one1";
		} else {
			_uiSrpSprite.spriteName = "bee_one2";
		}
		
		// The vertical wave runs at twice the horizontal rate, giving a figure-eight. randRangeA
		// and randRangeB, each 1 or 2, scale the rates by 1.0 or 1.1 and the 23-unit radius by
		// 0.9, 1.0 or 1.1.
		_y = Mathf.Sin(_time * Global.PI90 * 2 * _speed * (0.9f + randRangeA * 0.1f));
		_x = Mathf.Sin(_time * Global.PI90 * _speed * (0.9f + randRangeB * 0.1f));

		_transform.localPosition = (new Vector3(_x, _y * 0.7f, 0f)) * 23f * ( (1f + randRangeA * 0.1f ) - randRangeB * 0.1f);

		dir = _transform.localPosition - prePos;
		
		// The angle between the bee's right axis and its motion, signed by the z of their cross
		// product, is applied as a rotation so the bee turns toward its heading.
		angle = Vector3.Angle(dir, _transform.right);

		cross = Vector3.Cross(_transform.right, dir);
		cross.Normalize();

		direction = cross[2] * angle;
		
		_transform.Rotate(Vector3.forward * direction);
		
		// prePos is stored three units below the current position, which tilts the next heading
		// vector upward.
		prePos = new Vector3(_transform.localPosition.x, _transform.localPosition.y - 3, 0f);
	}
}

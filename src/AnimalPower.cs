/*
 * Animates a power label: on start it rises and pulses until its timer runs out, and Final later
 * shrinks and fades it before destroying the object.
 */
using UnityEngine;
using System.Collections;

public class AnimalPower : MonoBehaviour
{
	Transform _transform;
	public UILabel _textPower;
	public float power = 0;
	float timer = 1;
	
	void Awake()
	{
		_transform = this.transform;
	}
	
	// Use this for initialization
	IEnumerator Start ()
	{
		while(true)
		{	
			// The timer drops 1.4 per unit of Global._deltaTime, so the rise lasts about 0.71
			// units.
			timer -= Global._deltaTime * 1.4f;
			
			var ratio = ManagerBlock.instanse._curveBlockJump.Evaluate(1.0f-timer);
			_textPower.transform.localPosition = Vector3.up * 30.0f * ratio;
			if(timer > 0.3f)
				_textPower.transform.localScale = Vector3.one * (1.0f + Mathf.Sin(timer));
			else
				_textPower.transform.localScale = Vector3.one * 1.3f;
		
			if(timer <= 0)
				break;
			yield return null;
		}
		yield return null;
	}
	
	public void Final()
	{
		StartCoroutine( CoFinal() );
	}
	
	IEnumerator CoFinal()
	{
		float timer = 0;
		while(1.0f > timer)
		{
			_textPower.transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
			// The timer gains 4 per unit, so the fade lasts about 0.25 units while alpha falls
			// toward 0.
			timer += Global._deltaTime*4;
			_textPower.alpha = 1.0f - timer;
			yield return null;
		}
		Destroy(this.gameObject);
		yield return null;
	}
}

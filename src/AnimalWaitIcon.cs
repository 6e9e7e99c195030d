/*
 * Shows an animal icon loaded by its index and moves it with NGUI tweens when Reflesh runs. Slot 0
 * slides to a fixed spot, grows to full scale and wobbles every frame. Slot -1 replays a color
 * tween, and other slots slide within a row.
 */
using UnityEngine;

public class AnimalWaitIcon : MonoBehaviour
{
	Transform 	_transform;
	public UITexture _icon;
	
	[System.NonSerialized] public int	_index = 0;
	[System.NonSerialized] public int	_indexAnimal = 0;
	float	_timer = 0;
	
	void Awake()
	{
		_transform = this.transform;
	}
	
	// Use this for initialization
	void Start()
	{
		// D3 pads the index to three digits, so 7 loads animalicon007.
		_icon.mainTexture = Resources.Load("Animal/animalicon"+string.Format("{0:D3}",_indexAnimal)) as Texture;
		_icon.MakePixelPerfect();
		_icon.cachedTransform.localScale = Vector3.one * 0.7f;
	}
	
	public void Remove()
	{
		Destroy( this.gameObject );
	}
	
	public void Reflesh()
	{
		_timer = 0;
		if( _index == -1)
		{
			var anim = GetComponent<TweenColor>();
			anim.ResetToBeginning();
			anim.Play();
		}
		else if( _index == 0)
		{
			var anim1 = GetComponent<TweenPosition>();
			anim1.to = new Vector3(-309,-43,0);
			// Starting from the current position and scale avoids a jump when a previous tween is
			// cut off.
			anim1.from = _transform.localPosition;
			anim1.ResetToBeginning();
			anim1.Play();
			
			var anim2 = GetComponent<TweenScale>();
			anim2.to = Vector3.one;
			anim2.from = _transform.localScale;
			anim2.ResetToBeginning();
			anim2.Play();
		}
		else
		{
			var anim = GetComponent<TweenPosition>();
			if(_index == 1)
				anim.to = new Vector3(-244,-43,0);
			else
				anim.to = new Vector3(-253.75f,-43,0);
			anim.from = _transform.localPosition;
			anim.ResetToBeginning();
			anim.Play();
		}
	}

	// Update is called once per frame
	void Update()
	{
		if(_index == 0)
			_transform.rotation = Quaternion.Euler( 0, 0, Mathf.Sin(Time.time * 10.0f)*10) ;
	}
}

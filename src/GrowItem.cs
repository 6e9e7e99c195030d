/*
 * Pops a reward icon that rises 100 units over one second and then destroys itself. _data must be
 * assigned before Start, which sets the count label and picks a sprite by sType.
 */
using UnityEngine; 

public class GrowItem : MonoBehaviour 
{
    [System.NonSerialized]
	public Transform _transform;

	public UILabel _textCount;
	public UISprite _image;

	[System.NonSerialized]
	public Protocol_AnimalCdn_ _data;

	Vector3 sPos, tPos;
	float timer;

	void Awake()
	{
		_transform = transform;
	}

	void Start()
	{
		sPos = _transform.localPosition;
		tPos = sPos + Vector3.up * 100f;
		_textCount.text = _data.sCount.ToString();

		if(_data.sType == 1)	// 열매
		{
			_image.spriteName = "itemget_apple";
		}
		else if( _data.sType == 2 )
		{
			_image.spriteName = "itemget_line";
		}
		else if( _data.sType == 3 )
		{
			_image.spriteName = "itemget_bomb";
		}
		else if( _data.sType == 4 )
		{
			_image.spriteName = "itemget_rainbow";
		}
		else if( _data.sType == 7 )
		{
			_image.spriteName = "itemget_clover";
		}

		_image.MakePixelPerfect();
	}

	void Update()
	{
		timer += Global._deltaTime;
		if(timer > 1f)
		{
			Destroy(gameObject);
			// The timer is clamped after Destroy so the last frame sits at the top position; the
			// object is removed only after that frame.
			timer = 1f;
		}
		_transform.localPosition = Vector3.Lerp(sPos, tPos, Mathf.Sin(timer * Global.PI90));
	}
}

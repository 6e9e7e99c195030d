/*
 * A board piece at _indexX, _indexY whose background ring pulses every frame. Setting OrangeType
 * to 2 swaps the main sprite for a goal image numbered by bonusCount and lifts it. On destruction
 * it leaves the manager's list when the static flag is set.
 */
using UnityEngine;

public class Orange : MonoBehaviour {
	[System.NonSerialized]
	public Transform _transform;
	[System.NonSerialized]
	public int _indexX;
	[System.NonSerialized]
	public int _indexY;
	
	public UISprite _imgMain;
	public UISprite _imgBG;

	int _orangeType = 1; //1:orange, 2 bonus display wint count
	public int bonusCount;

	public int OrangeType{
		set{
			_orangeType = value;
			// Relies on _transform from Awake, with _indexY and bonusCount set beforehand. Each
			// assignment of 2 moves the sprite up another 20 units, and row 2 gets depth 22
			// instead of 8.
			if( _orangeType == 2 ){
			_imgMain.depth = _indexY + 6;
			if( _indexY == 2 ){
			_imgMain.depth = 22;
			}
			_imgMain.spriteName = "goal_apple"+bonusCount.ToString();
			_imgMain.MakePixelPerfect();
			_transform.localPosition += new Vector3( 0,20,0 );
			}
		}
		get{return _orangeType;}
	}

	void Awake(){
		_transform = transform;
	}

	void Update(){
		timer += Global._deltaTime * 1.5f;
		if( timer > Global.PI90 ){
			timer = 0;
		}
		//パルス
		float scale = 0.5f + Mathf.Sin( timer ) * 0.8f;
		_imgBG.cachedTransform.localScale = Vector3.one * scale;
		float alpha = 1 - Mathf.Sin( timer );
		_imgBG.color = new Color(1,1,1,alpha);
	}

	float timer;

	void OnDestroy(){
		if (ManagerBlock._itemAutoRemoveList) {
			ManagerBlock.instanse._listOrange.Remove( this );
		}
	}


}

/*
 * Shows one decoration entry in the friend info window. Init picks a texture from the decoration's
 * ind, SelectBtn passes a choice to WindowFriendInfo and Reflesh shows the check mark. Update
 * pulses the image while this decoration is the selected one.
 */
using UnityEngine;

public class ItemListInfoDeco : MonoBehaviour {
	public UISprite _imgCheck;
	public UITexture _imgPhoto;
  	public int index;

	public Protocol_ToyList_ _data;
	public bool select;
	private string bonusDecoPath = "World/BonusDeco/bonusdeco";
	private string worldDecoPath = "World/Class/class";
	// Use this for initialization
	void Start () {
		Init();
	}

	void Init(){
		// An ind of 1000 or more loads a bonus decoration from ind minus 1000 and its level, so
		// ind 1003 at lev 2 loads "World/BonusDeco/bonusdeco3_2". An ind from 1 to 999 loads a
		// class decoration padded to three digits, such as "World/Class/class012". An ind of 0 or
		// less turns the button off.
		if (_data.ind >= 1000){
			_imgPhoto.mainTexture = Resources.Load(bonusDecoPath + (_data.ind-1000).ToString() + "_" + _data.lev) as Texture;
			_imgPhoto.MakePixelPerfect();
		} else if (_data.ind > 0){
			_imgPhoto.mainTexture = Resources.Load(worldDecoPath + string.Format("{0:D3}", _data.ind)) as Texture;
			_imgPhoto.MakePixelPerfect();
		} else {
			gameObject.GetComponent<PokoButton>().enabled = false;
		}
	}
  
	void SelectBtn() { 
		// When EnableToyCheck fails, SetCheckDeco runs first. In both cases an unselected entry is
		// then chosen.
		if (WindowFriendInfo._instance.myData){
			// 判定がちゃんとしてるのかチェック
			if (WindowFriendInfo._instance.EnableToyCheck()){
			 	if (!select){
					WindowFriendInfo._instance.SetSelectToy(_data.ind, _data.lev);
			 	}
			} else {
				// データチェックしてとってくる
				WindowFriendInfo._instance.SetCheckDeco();

				if (!select){
					WindowFriendInfo._instance.SetSelectToy(_data.ind, _data.lev);
			 	}
			}
		}
	}
	
	public void Reflesh () {
		if (select){
			_imgCheck.gameObject.SetActive(true);
		} else {
			_imgCheck.gameObject.SetActive(false);
		}
	}

	void Update() {
		if (WindowFriendInfo._instance.myData){
			// デコがクリックされたらエフェクト
			if (WindowFriendInfo._instance.selectToyIdx == _data.ind && WindowFriendInfo._instance.selectToyLev == _data.lev && WindowFriendInfo._instance.chkToy == 1){
				// scale swings between 0.9 and 1.1, and y uses 2 minus scale so it shrinks as x
				// grows. The 1.1 factor puts x between 0.99 and 1.21.
				float scale = 1.0f + Mathf.Sin(Time.time * 3.0f * 2.0f) * 0.1f;

				_imgPhoto.cachedTransform.localScale = new Vector3(scale, 2.0f - scale, 1.0f) * 1.1f;
			} else {
				_imgPhoto.transform.localScale = Vector3.one;
			}
		}
	}
}

/*
 * Shows one animal entry. Start calls Init, which loads the icon, builds a row of stars from the
 * animal's class and step, and turns the button off when there is no animal. BtnSelect passes a
 * choice to WindowFriendInfo and Reflesh shows or hides the check mark.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemListInfoAnimal : MonoBehaviour {
    public int index;
	public UISprite _imgCheck;
	public UITexture _imgPhoto;
	public GameObject _root; 
	public UISprite _star;

	public ProtocolProfileAnimalList _data;
	public bool select;
	private string path = "Animal/";
	private string fileName = "animalicon";

	public List<UISprite> _listStar = new List<UISprite>();

	// Use this for initialization
	void Start () {
		Init();
	}

	public void Init(){
		// データがあれば写真とれる
		if (_data.ano > 0){
			// The icon path pads ano to three digits, so ano 7 loads "Animal/animalicon007".
			_imgPhoto.mainTexture = Resources.Load(path + fileName + string.Format("{0:D3}", _data.ano)) as Texture;
			_imgPhoto.MakePixelPerfect();

			// 星入れるところ
			int classNum = 0;
			// classNum stays 0 when ano has no CDN entry.
			for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++){
				if (_data.ano == ManagerCdn.instanse._animals.data[i].ano){
					classNum = ManagerCdn.instanse._animals.data[i].cl;
	 				break;
				}
			}

			// The existing _star is always the first star, and one copy is added for each class
			// above 1. So class 3 gives three stars, and class 0 still gives one.
			_listStar.Add(_star);
			_star.gameObject.SetActive(true);
			for (int i = 1; i < classNum; i ++){
				UISprite star = NGUITools.AddChild(_root, _star.gameObject).GetComponent<UISprite>();
				_listStar.Add(star);
			}

			// Every two steps fill one star, and an odd step half-fills the next. Step 5 gives two
			// "animalstarbig_2" and a third "animalstarbig_1".
			int star_1 = _data.step / 2;
			int star_2 = _data.step % 2;

			for (int i = 0; i < star_1; i ++){
				_listStar[i].spriteName = "animalstarbig_2";
				_listStar[i].MakePixelPerfect();
			}
			if (star_2 != 0){
				_listStar[star_1].spriteName = "animalstarbig_1";
				_listStar[star_1].MakePixelPerfect();
			}
			for (int i = 0; i < _listStar.Count; i++){
				// Stars sit 25 apart, centred on 0, so three stars land at -25, 0 and 25.
				_listStar[i].transform.localPosition = new Vector3(-25f*(_listStar.Count-1f)/2f + 25*i, 0, 0);
			}

		} else {
			// データが無ければ押せないようにしておく
			gameObject.GetComponent<PokoButton>().enabled = false;
		}
	}

	void BtnSelect() { 
		// Only an unselected entry in your own data can be chosen.
		if (select == false && WindowFriendInfo._instance.myData){
			WindowFriendInfo._instance.SetSelectAni(_data.ano);
		}
	}

  	public void Reflesh () {
		if (select){
			_imgCheck.gameObject.SetActive(true);
		} else {
			_imgCheck.gameObject.SetActive(false);
		}
	}
}

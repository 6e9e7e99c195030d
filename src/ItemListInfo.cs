/*
 * Holds one block of animal entries for the friend info window. Init destroys the entry objects
 * made before and empties both lists. The caller then fills _listAnimalData and calls
 * CreateAnimalInfo, which makes, places and numbers one ItemListInfoAnimal per entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemListInfo : MonoBehaviour {
	public int index;

	public GameObject objAnimalItem;
	public GameObject objRoot;
	public GameObject objStar;
	public List<ProtocolProfileAnimalList> _listAnimalData = new List<ProtocolProfileAnimalList>();
	public List<ItemListInfoAnimal> _listAnimalItem = new List<ItemListInfoAnimal>();

	private float width = 150;
	private float height = 111;

	public void Init(){
		foreach(ItemListInfoAnimal animalItem in _listAnimalItem) {
			Destroy(animalItem.gameObject);	
		}
		_listAnimalData.Clear();
		_listAnimalItem.Clear();
	}

	public void CreateAnimalInfo(){
		for (int i = 0; i < _listAnimalData.Count; i++){
			ItemListInfoAnimal item = NGUITools.AddChild(gameObject, objAnimalItem).GetComponent<ItemListInfoAnimal>();
			item._data = _listAnimalData[i];

			if (i < 4){
				// Columns repeat every four entries, 150 apart from -230. The first four go on y
				// 58 and every later entry on y -52.5, so entry 5 lands at (-80, -52.5).
				item.transform.localPosition = new Vector3(-230 + width*(i%4), 58, 0);
			} else {
				item.transform.localPosition = new Vector3(-230 + width*(i%4), -52.5f, 0);
			}

			// Check marks are set only when viewing your own data, marking the entry whose ano
			// equals selectAni.
			if (WindowFriendInfo._instance.myData){
				if (item._data.ano == WindowFriendInfo._instance.selectAni){
					item.select = true;
				} else {
					item.select = false;
				}
				item.Reflesh();
			}
			// index = 何個目のanimalか index + 0～？
			item.index = index + i;

			_listAnimalItem.Add(item);
		}
	}

	void SelectAnimal(int in_index){
	}
}

/*
 * Builds one page of toy entries for WindowFriendInfo. Init destroys the previous entries and
 * clears both lists; the caller then fills _listDecoData and calls CreateDecoInfo, which spawns an
 * ItemListInfoDeco from objDeco for each record. When the page is destroyed, it removes itself
 * from WindowFriendInfo's toyPanelList.
 */
using UnityEngine;
using System.Collections.Generic;
public class ItemDecoList : MonoBehaviour
{
	public int index = 0;
	public List<Protocol_ToyList_> _listDecoData = new List<Protocol_ToyList_>();
	public List<ItemListInfoDeco> _listDecoItem = new List<ItemListInfoDeco>();
	public GameObject objDeco;
	float width = 125f;
	float height = 111f;

	public void Init()
	{
		foreach(var v in _listDecoItem)
			Destroy(v.gameObject);
		
		_listDecoData.Clear();
		_listDecoItem.Clear();
	}

	public void CreateDecoInfo()
	{
		for(int i = 0; i < _listDecoData.Count; i++)
		{
			ItemListInfoDeco li = NGUITools.AddChild(gameObject, objDeco).GetComponent<ItemListInfoDeco>();
			li._data = _listDecoData[i];
			// Entries 0 to 4 go on the upper row (y 45) and later ones on the lower row (y -50),
			// with x = -250 + 125 * (i % 5): entry 7 lands at x 0, y -50. Entry 10 and later reuse
			// the lower-row positions.
			if(i < 5)
				li.transform.localPosition = new Vector3(-250f + width*(i%5), 45f, 0);
			else
				li.transform.localPosition = new Vector3(-250f + width*(i%5), -50f, 0);
			// Selection is only evaluated for the player's own data. An entry is selected when its
			// lev and ind match the window's chosen toy and chkToy is 1.
			if(WindowFriendInfo._instance.myData)
			{
				if(li._data.lev == WindowFriendInfo._instance.selectToyLev && li._data.ind == WindowFriendInfo._instance.selectToyIdx && WindowFriendInfo._instance.chkToy == 1)
					li.select = true;
				else
					li.select = false;
				li.Reflesh();
			}
			// Adding the page's starting index gives each entry a position across all pages.
			li.index = index + i;
			_listDecoItem.Add (li);
		}
	}

	void OnDestroy()
	{
		if(WindowFriendInfo._instance != null && WindowFriendInfo._instance.toyPanelList.Count > 0)
		{
			WindowFriendInfo._instance.toyPanelList.Remove(this);
		}
	}
}

/*
 * Lays out one row of friend entries for WindowEventFriendInvite. Start spawns an
 * ItemEventFriendInfo for each profile in _listProfile, and GetCheckProfile returns the profiles
 * whose entries are checked.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemEventFriendInvite : MonoBehaviour
{
	public int _index;
	[System.NonSerialized]
	public List<ItemEventFriendInfo> _listInfo = new List<ItemEventFriendInfo>();
	[System.NonSerialized]
	public List<UserProfile> _listProfile = new List<UserProfile>();
	
	void Start()
	{
		CreateItem();
	}

	void CreateItem()
	{
		for (int i = 0; i < _listProfile.Count; i++)
		{
			ItemEventFriendInfo fi = MakeItem(i);
			_listInfo.Add(fi);
		}
	}

	ItemEventFriendInfo MakeItem(int index)
	{
		ItemEventFriendInfo fi = NGUITools.AddChild(gameObject, WindowEventFriendInvite.instance._objFriendInfo).GetComponent<ItemEventFriendInfo>();
		fi._data = _listProfile[index];
		// Vector3.left times (170 - 295 * index) places entry 0 at x -170 and entry 1 at x 125,
		// both 2.6 units down.
		fi.transform.localPosition = Vector3.left * (170 - index*295) + Vector3.down*2.6f;
		fi._index = index;

		return fi;
	}

	public List<UserProfile> GetCheckProfile()
	{
		List<UserProfile> li = new List<UserProfile>();
		// _listInfo and _listProfile share indices because CreateItem adds entries in order.
		// Before Start has run, the result is an empty list.
		for(int i = 0; i < _listInfo.Count; i++)
		{
			if(_listInfo[i].check)
				li.Add(_listProfile[i]);
		}

		return li;
	}
}

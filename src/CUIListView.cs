using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A paged list: Init makes one row (page) per OnGetItemCount from _objItem, _itemSpace apart,
/// and lets OnUpdateItem fill each with its index. Init again rebuilds the rows.
/// </summary>
public class CUIListView : MonoBehaviour
{
	public GameObject _objItem;
	public Vector3 _itemSpace = new Vector3(600f, 0f, 0f);

	[NonSerialized] public Func<int> OnGetItemCount;
	[NonSerialized] public Action<int, GameObject> OnUpdateItem;

	private List<GameObject> _listItem = new List<GameObject>();

	public void Init()
	{
		foreach (GameObject item in _listItem)
		{
			Destroy(item);
		}
		_listItem.Clear();

		int count = OnGetItemCount();
		for (int i = 0; i < count; i++)
		{
			GameObject item = NGUITools.AddChild(gameObject, _objItem);
			item.transform.localPosition = _itemSpace * i;
			_listItem.Add(item);
			OnUpdateItem(i, item);
		}
	}
}

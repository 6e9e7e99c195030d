/*
 * Shows the player's gift message list. Start requests the list from the server;
 * CommandDelegate_GetMsg replaces oListMsg with the sorted reply, and MakeAllItem rebuilds a fresh
 * clone of the scroll panel with one ItemMessageBox row per message. oListMsg holds every message
 * currently in the box: RemoveItem, RemoveCloverFP and the receive-all reply edit it, and BtnClose
 * reports its count. _listMsg holds messages that have no row yet, which Update builds as the view
 * scrolls. _itemHideSet holds rows that Update reactivates once they come into view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;

public class WindowMessageBox : WindowBase 
{
	[NonSerialized]
	public Transform _transform;
	public static WindowMessageBox instance = null;
	public	UIGrid				_grid;
	public	UIPanel				_viewPanel;
	public	Transform			_viewTransform;
	public	UITexture			_emptyBony;
	public	UILabel				_textLoading;
	public	UISprite			_btnBgAllClover;
	UIGrid							_gridTemp;
	UIScrollView 					_panelScrollTemp;
	public	UILabel				_title;
	public	UILabel				_message;
	public	UILabel				_textReadAll;
	public	GameObject			_objItemMsgBox;
	public	GameObject			_objItemThemeMsgBox;
	
	public	UIScrollView 		_panelScroll;
	public	GameObject			_objview;
	
	/// <summary>
	/// Number of rows Update treats as already built. Update compares it against a count derived
	/// from the scroll position, and RemoveItem decrements it.
	/// </summary>
	int 						_showItemCount = 1;
	Vector3						_initPos = new Vector3(0.0f, -59, 0.0f);
	float						space = 108.0f;
	
	[NonSerialized]
	public HashSet<GameObject> 	_itemHideSet = new HashSet<GameObject>();
	
	/// <summary>
	/// Rows in creation order. MakeItem uses the last entry to link neighbours, and RemoveItem uses
	/// the index to shift every later row.
	/// </summary>
	List<ItemMessageBox>		_listMessageBox = new List<ItemMessageBox>();
	/// <summary>
	/// _listMsg is a queue of messages still waiting for a row; rows are always built from its
	/// front.
	/// </summary>
	[NonSerialized]
	public List<Protocol_GetMsg_> 		_listMsg = new List<Protocol_GetMsg_>();
	[NonSerialized]
	public List<Protocol_GetMsg_> 		oListMsg = new List<Protocol_GetMsg_>();
	
	MessageComparer _sort = new MessageComparer();
	float btnTime;
	//コンストラクタ
	public WindowMessageBox() 
	{
	}
	
	void Awake()
	{
		base.Awake();
		instance = this;
		_transform = transform;
	}
	
	// Use this for initialization
	void Start () 
	{
		base.Start();
		_title.text = Global._instanse.GetString(EString.eMessageBox_Title);
		_message.text = Global._instanse.GetString(EString.eMessageBox_Info);
		_textReadAll.text = Global._instanse.GetString(EString.eMessageBox_BtnReadAll);
		string command = string.Empty;
		ManagerCommand.instanse.AddCommend("getListGifts.php", command, new CommandDelegate(CommandDelegate_GetMsg), 0.0f);
	}
	
	/// <summary>
	/// Rebuilds the list from scratch. The previous panel clone is destroyed and _panelScroll is
	/// cloned as a template, so the template itself never holds rows. The grid is taken as the
	/// clone's first child.
	/// </summary>
	void MakeAllItem()
	{
		if(oListMsg.Count == 0)
		{
			_emptyBony.gameObject.SetActive(true);
		}
		else
		{
			_emptyBony.gameObject.SetActive(false);
		}
		
		_textLoading.gameObject.SetActive(false);
		
		_itemHideSet.Clear();
		_listMessageBox.Clear();
		
		if(_panelScrollTemp != null)
		{
			GameObject.Destroy(_panelScrollTemp.gameObject);
		}
		
		GameObject panelGrid = (GameObject)GameObject.Instantiate(_panelScroll.gameObject);
		panelGrid.transform.parent = _panelScroll.transform.parent;
		
		_panelScrollTemp = panelGrid.GetComponent<UIScrollView>();
		_panelScrollTemp.transform.localPosition = _panelScroll.transform.localPosition;
		_panelScrollTemp.transform.localScale = Vector3.one;
		_gridTemp = _panelScrollTemp.transform.GetChild(0).GetComponent<UIGrid>();
		
		// Every message is queued, and the loop below turns each one into a row at index 0, 1, 2
		// and so on, so _listMsg ends empty here.
		_listMsg.Clear();
		for(int i = 0; i < oListMsg.Count; i++)
		{
			_listMsg.Add(oListMsg[i]);
		}
		
		int initCount = 0;
		for(int i = 0; i < oListMsg.Count; i++)
		{
			if(_listMsg.Count <= 0)
				break;
			ItemMessageBox item = MakeItem(_listMsg[0], initCount + i);
			_listMsg.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// Only a result of 1 is handled; any other result leaves the current list and rows untouched.
	/// </summary>
	void CommandDelegate_GetMsg(int in_result, string in_data,int in_caching)
	{
		if(in_result == 1)
		{
			oListMsg.Clear();
			Protocol_GetMsg msg = JsonReader.Deserialize<Protocol_GetMsg>(in_data);
			int dataCount = msg.data.Count;
			for(int i = 0; i < dataCount; i++)
			{
				oListMsg.Add(msg.data[i]);
			}
			
			oListMsg.Sort(_sort);
			
			MakeAllItem();
		}
	}

	/// <summary>
	/// Builds one row under the temp grid at y = -(70 + 138 * index); for example, index 2 sits at
	/// -346. Types 9999 and 9998 get the theme prefab only on Android with Japanese language;
	/// otherwise no row is made and null is returned. The sender profile is the first friend whose
	/// _mid equals fsno, and with no match _from stays unset.
	/// </summary>
	ItemMessageBox MakeItem(Protocol_GetMsg_ in_data, int in_index)
	{
		ItemMessageBox item = null;
		if(in_data.type == 9999 || in_data.type == 9998)
		{
			if(Application.platform == RuntimePlatform.Android && Global.systemLanguage == CurrLang.eJapan)
				item = NGUITools.AddChild(_gridTemp.gameObject, _objItemThemeMsgBox).GetComponent<ItemMessageBox>();
		}
		else
			item = NGUITools.AddChild(_gridTemp.gameObject, _objItemMsgBox).GetComponent<ItemMessageBox>();
		
		if(item != null)
		{
			item.transform.localPosition = Vector3.down * (70.0f + 138 * in_index);
			item._data = in_data;
			List<UserProfile> profList = MonoSingleton<ManagerData>.Instance._friendsProfile;
			if(profList.Count > 0)
			{
				for(int i = 0; i < profList.Count; i++)
				{
					if(profList[i]._mid == item._data.fsno)
					{
						item._from = profList[i];
						break;
					}
				}
			}
			item._index = in_index;
			// Links the new row below the previous last row, so each row can reach its neighbours.
			if(_listMessageBox.Count > 0)
			{
				item._upItem = _listMessageBox[_listMessageBox.Count - 1];
				_listMessageBox[_listMessageBox.Count - 1]._downItem = item;
			}
			_listMessageBox.Add(item);
			return item;
		}
		return null;
	}
	
	void OnWindowOpen()
	{
		ManagerMenu.MessageLineNickname();
	}
	
	/// <summary>
	/// Ignores presses within 0.3 seconds of the last one. Only types 0, 1 and 4 are counted, the
	/// same types RemoveCloverFP drops after a receive-all. With none, an error window is shown
	/// instead of a confirmation.
	/// </summary>
	void BtnReceiveAll()
	{
		if(Time.time - btnTime < 0.3f)
			return;
		btnTime = Time.time;
		int itemCount = 0;
		foreach(Protocol_GetMsg_ data in oListMsg)
		{
			if(data.type == 0 || data.type == 1 || data.type == 4)
			{
				itemCount++;
			}
		}
		if(itemCount > 0)
		{
			WindowMessage msg = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).GetComponent<WindowMessage>();
			msg._textureName = "OK";
			msg._message = Global._instanse.GetString(EString.eMessageBox_ReceiveAllCloverAndFP);
			msg.receiveObj = gameObject;
			// The confirmation window calls ReceiveAll on this object when the player accepts.
			msg.functionYes = "ReceiveAll";   
		}
		else
		{
			WindowMessage msg = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).GetComponent<WindowMessage>();
			msg._textureName = "Error";
			msg._message = Global._instanse.GetString(EString.eMessageBox_EmptyMessageBox);
		}
	}
	
	void ReceiveAll()
	{
		string command = string.Empty;
		ManagerCommand.instanse.AddCommend("getAllClover.php", command, new CommandDelegate(CommandDelegate_ReceiveAll), 0.5f);
	}
	
	/// <summary>
	/// Server totals replace Global._clover and Global._fp, and the shown gains are new minus old.
	/// For example, clover 10 to 15 and fp 200 to 180 gives 5 and 0, because only the fp gain is
	/// clamped at zero.
	/// </summary>
	void CommandDelegate_ReceiveAll(int in_result, string in_data,int in_caching)
	{
		if(in_result == 1)
		{
			int originClover = Global._clover;
			int originFP = Global._fp;
			Protocol_GetMsgItem msg = JsonReader.Deserialize<Protocol_GetMsgItem>(in_data);
			Global._clover = msg.clover;
			Global._fp = msg.fp;
			
			if (msg.IsDifferenceFP())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.FriendPoint, 0, msg.GetFpDifference(), 0, msg.afp, "G022");
			}
			if (msg.IsDifferenceClover())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, msg.GetCloverDifference(), 0, msg.aClover, 0, "G022");
			}
			
			if(msg.IsDifferenceClover() || msg.IsDifferenceFP())
				MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(msg, true);
			
			WindowMessage receiveMsg = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).GetComponent<WindowMessage>();
			receiveMsg._textureName = "Ok";
			string str = Global._instanse.GetString(EString.eMessageBox_MessageReceiveAllItem).Replace("[0]", (Global._clover  - originClover).ToString());
			str = str.Replace("[1]", Mathf.Max(Global._fp - originFP, 0).ToString());
			receiveMsg._message = str;
			// Receive-all message types are dropped from oListMsg before the rebuild, so their
			// rows disappear.
			RemoveCloverFP();
			MakeAllItem();
		}
	}
	
	void RemoveCloverFP()
	{
		// Matches are gathered first and removed afterwards, because removing while indexing
		// forward would skip the element after each removal.
		List<Protocol_GetMsg_> temp = new List<Protocol_GetMsg_>();
		for(int i = 0; i < oListMsg.Count; i++)
		{
			if(oListMsg[i].type == 0 || oListMsg[i].type == 1 || oListMsg[i].type == 4)
			{
				temp.Add(oListMsg[i]);
			}
		}
		for(int i = 0; i < temp.Count; i++)
		{
			oListMsg.Remove(temp[i]);
		}
	}

	void RemoveAllItem()
	{
		_itemHideSet.Clear();
		_listMessageBox.Clear();
		_listMsg.Clear();
	}
	
	/// <summary>
	/// Writes the remaining message count back to the user data and refreshes the world counter
	/// before the window is destroyed.
	/// </summary>
	void BtnClose()
	{
		MonoSingleton<ManagerData>.Instance._protoUser.msgcnt = oListMsg.Count;
		ManagerWorld.instanse.SetMsgCount();
		ManagerMenu.instance.DestroyWindow(this);
	}
	
	void OnDestroy() 
	{
		//clear referneces
		instance = null;
	}
	
	void OnLevelWasLoaded(int level)
	{
		//load scene時はUIを無視して削除する
		ManagerMenu.instance.DestroyWindow(this, true);
	}
	
	/// <summary>
	/// While messages wait in _listMsg, the scroll offset sets how many rows should exist: num =
	/// ceil((y - 232) / 138), so y = 400 gives ceil(1.22) = 2. Each step above _showItemCount
	/// builds one more row from the front of the queue.
	/// </summary>
	void Update()
	{
		if(_listMsg.Count > 0)
		{
			int num = Mathf.CeilToInt((_viewTransform.localPosition.y - 362 + 130) / 138);
			if(num > _showItemCount)
			{
				for(int i = 0; i < num - _showItemCount; i++)
				{
					if(_listMsg.Count > 0)
					{
						MakeItem(_listMsg[0], _showItemCount + i + 4);
						_listMsg.RemoveAt(0);
					}
				}
				_showItemCount = num;
			}
		}
		
		// Items that come into view are collected first and removed afterwards, since a HashSet
		// can't be changed while it is enumerated. An item counts as in view once its world y is
		// between -0.8 and 0.77.
		List<GameObject> temp = new List<GameObject>();
		foreach(GameObject obj in _itemHideSet)
		{
			if(obj.transform.position.y <= 0.77f && obj.transform.position.y >= -0.8f)
			{
				temp.Add(obj);
			}
		}
		foreach(GameObject obj in temp)
		{
			_itemHideSet.Remove(obj);
			obj.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Deletes the message and its row, then moves every later row up by 138, the same pitch
	/// MakeItem uses, to close the gap. The empty image returns when no rows and no queued messages
	/// remain.
	/// </summary>
	public void RemoveItem(ItemMessageBox in_item)
	{
		oListMsg.Remove(in_item._data);
		for(int i = 0; i < _listMessageBox.Count; i++)
		{
			if(_listMessageBox[i] == in_item)
			{
				for(int j = i + 1; j < _listMessageBox.Count; j++)
				{
					_listMessageBox[j].transform.localPosition += Vector3.up * 138.0f;
				}
				
				Destroy(in_item.gameObject);
				_listMessageBox.RemoveAt(i);
				_showItemCount--;
				if(_listMessageBox.Count <= 0 && _listMsg.Count <= 0)
				{
					_emptyBony.gameObject.SetActive(true);
				}
				break;
				
			}
		}
	}
}

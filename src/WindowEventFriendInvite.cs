/*
 * Lists friends who have not logged in for at least the server-configured number of days, two per
 * row in a grid. The invite button records each checked friend in PlayerPrefs and shows a
 * completion message, and confirming that message closes the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowEventFriendInvite : WindowBase 
{
    public static WindowEventFriendInvite instance = null;
    [System.NonSerialized]
    public Transform _transform = null;

    public UIGrid _grid;

    public UILabel _textTitle;
    public UILabel _textMSg;
    public GameObject _objItem;
    public GameObject _objFriendInfo;

    [System.NonSerialized]
    public List<UserProfile> _friends = new List<UserProfile>();

    [System.NonSerialized]
    public List<ItemEventFriendInvite> _itemList = new List<ItemEventFriendInvite>();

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

        if (InitFriendData())
        {
            CreateFriendList();
        }
        else
        {
            
        }

	}

    bool InitFriendData()
    {
        int maxCount = MonoSingleton<ManagerData>.Instance._friendsProfile.Count;
        for (int i = 0; i < maxCount; i++)
        {
            UserProfile pro = MonoSingleton<ManagerData>.Instance._friendsProfile[i];

            // Whole days since the friend's last login time, with the remainder dropped: for
            // example 200000 seconds gives 2.
            int passDay = (Global.GetTime() - pro._lts) / (3600 * 24);
            // A friend is kept when the configured day count cft is at or below the days passed.
            if (ManagerCdn.instanse._cdnData.cft <= passDay)
            {
                _friends.Add(pro);
            }
        }

        if (_friends.Count > 0)
            return true;

        return false;
    }

    void CreateFriendList()
    {
        // One row per pair, rounded up: 5 friends give 3 rows, and the last row holds one friend.
        int itemCount = _friends.Count / 2;

        if (_friends.Count % 2 == 1)
            ++itemCount;        

        for (int i = 0; i < itemCount; i++)
        {
            ItemEventFriendInvite itemEventFI = MakeItem(i);
            _itemList.Add(itemEventFI);
        }
    }

    ItemEventFriendInvite MakeItem(int index)
    {
        ItemEventFriendInvite item = NGUITools.AddChild(_grid.gameObject, _objItem).GetComponent<ItemEventFriendInvite>();
        item._index = index;
        // Rows are placed 110 units apart, starting 160 below the grid.
        item.transform.localPosition = Vector3.down * (160f + 110 * index);

        item._listProfile.Add(_friends[index * 2]);
        if(index * 2 + 1 < _friends.Count)
            item._listProfile.Add(_friends[index * 2 + 1]);

        return item;
    }

    void BtnInvite()
    {
        float clickTime = 0f;
        if (Time.time - clickTime < 1.0f)
            return;

        clickTime = Time.time;

        List<UserProfile> users = new List<UserProfile>();
        for (int i = 0; i < _itemList.Count; i++)
        {
            users = _itemList[i].GetCheckProfile();

            if (users.Count > 0)
            {
                for (int k = 0; k < users.Count; k++)
                {
					// Each checked friend is marked with key "eventInvite_" plus the friend's id,
					// set to 1.
					PlayerPrefs.SetInt("eventInvite_" + users[k]._mid, 1);
                    Debug.Log(users[k]._mid);
                }
                
            }

            users.Clear();
        }

		WindowMessage messageBox = ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
		messageBox._textureName = "Happy2";
		messageBox._message = "초대 완료!";
		messageBox.receiveObj = this.gameObject;
		// Confirming the message calls BtnClose on this window.
		messageBox.functionYes = "BtnClose";
        
    }

    void BtnClose()
    {
        float clickTime = 0f;
        if (Time.time - clickTime < 1.0f)
            return;

        clickTime = Time.time;
        ManagerMenu.instance.DestroyWindow(this, false);
    }

}

/*
 * Drives the invite row at the end of the rank list. Start sets the localized invite text, and
 * Update hides the row once it stays above y 0.75 or below -1.0 for over 0.5 seconds.
 */
using UnityEngine;

public class ItemRankInvite : MonoBehaviour 
{
	Transform	_transform;

	// UI
	public UILabel				_textMessage;
	public UITexture			_frame;
	Texture						_frameTexture;
	
	private float hideTimer = 0.0f;

	void Start()
	{
		_transform = transform;
		
		_textMessage.text = Global._instanse.GetString(EString.eRank_invite);
	}
	
	void OnDestroy()
	{
		if(_frameTexture != null)
		{
			DestroyImmediate(_frameTexture,true);
		}	
	}
	
	void Update()
	{
		if(_transform.position.y > 0.75f)
		{
			hideTimer += Time.deltaTime;
			
			if(hideTimer > 0.5f)
			{
				if(WindowRank.instance._itemHideSet.Add(gameObject) == true)
				{
					gameObject.SetActiveRecursively(false);
				}
			}
		}
		else if(_transform.position.y < -1.0f)
		{
			hideTimer += Time.deltaTime;
			
			if(hideTimer > 0.5f)
			{
				if(WindowRank.instance._itemHideSet.Add(gameObject) == true)
				{
					gameObject.SetActiveRecursively(false);
				}
			}
		}
		else
		{
			hideTimer = 0.0f;
		}
	}
	
	void BtnInvite()
	{
		// Closes the rank window first; the invite window opens only if none is already open.
		WindowRank.instance.BtnClose();
		
		if(WindowFriendInvite.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowFriendInvite",true,false);
		}
	}
}

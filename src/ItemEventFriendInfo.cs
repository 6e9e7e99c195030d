/*
 * Shows one friend's name and photo with a check mark toggled by Click; ItemEventFriendInvite
 * reads check to collect choices. _data must be assigned before Start runs.
 */
using UnityEngine;
using System.Collections;

public class ItemEventFriendInfo : MonoBehaviour
{
	[System.NonSerialized]
	public UserProfile _data;
	[System.NonSerialized]
	public int _index;
	public UISprite	_imgCheck;
	public UITexture _imgPhoto;
	private Texture _photoTexture;
	public UILabel	_textName;

	public bool check;

	void Awake()
	{
		check = false;
	}

	void Start()
	{
		_textName.text = _data._displayName;
		RefleshPhoto();
		RefleshCheck();
	}

	void Click()
	{
		check = !check;
		RefleshCheck();
	}

	void RefleshCheck()
	{
		if(check)
			_imgCheck.gameObject.SetActive(true);
		else
			_imgCheck.gameObject.SetActive(false);
	}

	void RefleshPhoto()
	{
		StartCoroutine(CoRefleshPhoto());
	}

	IEnumerator CoRefleshPhoto()
	{
		// Steps PhotoHelp.WWW_LoadImage by hand, passing each yield through, and takes its last
		// yielded value as the texture. A null result leaves the photo as it was.
		IEnumerator loader = PhotoHelp.WWW_LoadImage(_data._photoURL, true);
		while(loader.MoveNext())
			yield return loader.Current;
		
		if(loader.Current != null)
		{
			_photoTexture = loader.Current as Texture;
			
			// Clearing the material makes the UITexture draw mainTexture with a plain white tint.
			_imgPhoto.material = null;
			_imgPhoto.mainTexture = (Texture2D)_photoTexture;
			_imgPhoto.color = Color.white;
		}
		
		yield return null;
	}
}

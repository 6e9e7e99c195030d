/*
 * Row in the notice window whose OK button opens the URL of the current shared notice.
 */
using UnityEngine;

public class ItemNotice : MonoBehaviour {
	
	public UITexture	_textureNotice;
	public PokoButton	_btnOk;
	
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	/// <summary>
	/// The URL opens only when the shared notice data exists and its url is not empty.
	/// </summary>
	void BtnOk()
	{
		if( WindowNotice._instance._data != null && WindowNotice._instance._data.url.Length > 0 )
		{
			Application.OpenURL(WindowNotice._instance._data.url);	
		}
	}
}

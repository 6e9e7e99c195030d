using UnityEngine;

/// <summary>
/// Holds four vegetable icon and label pairs for the UI.
/// </summary>
public class UserVegetInfo : MonoBehaviour {
	
	public UISprite	_imgVeget01;
	public UISprite	_imgVeget02;
	public UISprite	_imgVeget03;
	public UISprite	_imgVeget04;
	
	public UILabel	_textVeget01;
	public UILabel	_textVeget02;
	public UILabel	_textVeget03;
	public UILabel	_textVeget04;
	
	// 상위버젼에서만 쓰기 위해 통합하지 않고 별도로 만듦.
	public UISprite	_imgBG;
}

/*
 * Holds references to the _imgBony texture and _textIndex label only.
 */
using UnityEngine;

public class CookieBony : MonoBehaviour {
	public UITexture	_imgBony;
	public UILabel		_textIndex;
}

/*
 * Pops up a message box that stretches open from zero width. Start places it at _startPos, orders
 * the tail, background and text depths from depth, and sizes the background to the printed text.
 */
using UnityEngine;
using System.Collections;

public class CookieBox : MonoBehaviour {
	Transform	_transform;
	
	public UISprite	_boxBG;
	public UISprite	_boxBgTail;
	public UILabel	_textMsg;
	
	/// <summary>
	/// These fields are not serialized, so their values must be set from code before Start runs.
	/// </summary>
	[System.NonSerialized]
	public int			depth		= 5;
	[System.NonSerialized]
	public string	_message	= "message";
	[System.NonSerialized]
	public Vector3	_startPos	= Vector3.zero;
	
	IEnumerator	Start () {
		_transform	= transform;
		_transform.localPosition	= _startPos;
		_transform.localScale		= Vector3.zero;

		_boxBG.gameObject.SetActive( true );
		_boxBgTail.gameObject.SetActive( true );
		_textMsg.gameObject.SetActive( true );

		_boxBgTail.depth	= depth;
		_boxBG.depth		= depth + 1;
		_textMsg.depth		= depth + 2;

		_textMsg.text = _message;
		float sizeW = _textMsg.printedSize.x;
		// Padding is added to the printed size, so text 120 wide gives a box 170 wide.
		_boxBG.width = 50 + (int)sizeW;

		float sizeH = _textMsg.printedSize.y;
		_boxBG.height = 39 + (int)sizeH;

		float _timer		= 0;
		while(true) {
			// At five times delta time the box reaches full width in about 0.2 seconds.
			_timer			+= Global._deltaTime * 5;
			if(_timer > 1) {
				_timer	= 1;
			}
			_transform.localScale	= new Vector3(_timer, 1, 1);
			
			if(_timer == 1) {
				break;
			}
			yield return null;
		}
		yield break;
	}
}

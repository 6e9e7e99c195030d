/*
 * Flies an item along ManagerBattle._curveFlyBlock from _startPos to a target, spinning and
 * shrinking as it goes. On arrival it sends _functionName as a message and destroys itself.
 * Thunderbolts fly to the fixed _endPos; other types read _tEndPos on every frame, so they follow
 * a moving target, and they stay still if _tEndPos is null. The static _countBlock counts live
 * items through Awake and OnDestroy.
 */
using UnityEngine;

public class UnitFlyItem : MonoBehaviour {
	public UISprite		_sprite			= null;	// UISprite

	[System.NonSerialized] public Transform	_transform		= null;	// NGUI좌표
	[System.NonSerialized] public Vector3	_endPos			= Vector3.zero;
	[System.NonSerialized] public float		_speed			= 1.0f;
	[System.NonSerialized] public UnitFlyItemType _type		= UnitFlyItemType.eIceApple;
	[System.NonSerialized] public string 	_functionName	= null;
	[System.NonSerialized] public Vector3	_startPos		= Vector3.zero;
	[System.NonSerialized] public Transform	_tEndPos		= null;
	float _timer = 0f;
	public static int _countBlock = 0;
	void Awake() {
		_countBlock++;
		_transform = transform;
	}
	
	void OnDestroy() {
		_countBlock--;
	}
	
	// Update is called once per frame
	void Update () {
		// _speed sets how fast the trip completes, e.g. 2 ends it after half a unit of
		// Global._deltaTime.
		_timer += Global._deltaTime * _speed;
		if (_timer >= 1f) {
			// On arrival the item is placed exactly on its end point before the message is sent.
			if (_type == UnitFlyItemType.eThunderbolt) {
				_transform.localPosition = _endPos;
			} else if (_tEndPos != null) {
				_transform.localPosition = _tEndPos.localPosition;
			}
			// Ice apples and blocks report to their target object, other types to ManagerBattle;
			// the message receives this item's GameObject before it is destroyed.
			if (_functionName != null) {
				if (_type == UnitFlyItemType.eIceApple || _type == UnitFlyItemType.eBlock) {
					if (_tEndPos != null) {
						// 구슬 부숴졌는지의 확인함수로 보냄
						_tEndPos.gameObject.SendMessage(_functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
					}
				} else {
					ManagerBattle.instance.gameObject.SendMessage(_functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
				}
			}
			Destroy(gameObject);
		} else {
			float sinCurveValue = ManagerBattle.instance._curveFlyBlock.Evaluate( _timer );
			if (_type == UnitFlyItemType.eThunderbolt) {
				_transform.localPosition = _startPos + (_endPos - _startPos) * sinCurveValue;
			} else if (_tEndPos != null) {
				_transform.localPosition = _startPos + (_tEndPos.localPosition - _startPos) * sinCurveValue;
			}
			// Spin per frame is capped at 15 degrees forward (0.1 * 150), and scale falls to 0.5
			// when the curve value reaches 1.
			_transform.Rotate( Vector3.forward * Mathf.Clamp(sinCurveValue, -1, 0.1f) * 150f );
			_transform.localScale = Vector3.one * (1 - (sinCurveValue * 0.5f));
		}
	}
}

/*
 * Shows one crack counter on the door: each frame it reads its _index entry of
 * Door.instanse._crackCount and rewrites the label only when the value changes. It wiggles and
 * enlarges itself while Global._crackIndex selects it and its count is above zero.
 */
using UnityEngine;

public class DoorCrack : MonoBehaviour {
	
	[System.NonSerialized]
	public Transform		_transform;
	
	public	UISprite		_sprite;
	
	public	UILabel			_text;

	[System.NonSerialized]
	public	int				_index;

	void Awake () {
		_transform = transform;
	}

	void Start () {
	}

	int leftCount = - 1;

	void Update () {
		
		if (Door.instanse == null) {
			return;
		}
		
		if (Door.instanse._crackCount.Count <= _index) {
			return;
		}
		
		if (leftCount != Door.instanse._crackCount[_index]) {
			leftCount = Door.instanse._crackCount[_index];
			_text.text = leftCount.ToString();
		}
		
		if (Global._crackIndex == _index && Door.instanse._crackCount[_index] > 0) {
			_transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.time * 8f) * 5);
			_transform.localScale = Vector3.one * 1.2f;
		} else {
			_transform.rotation = Quaternion.identity;
			_transform.localScale = Vector3.one;
		}
	}
}

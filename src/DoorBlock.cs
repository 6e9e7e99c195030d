/*
 * Holds the parts of one target icon on the door; Awake caches its transform and hides the check
 * mark.
 */
using UnityEngine;

public class DoorBlock : MonoBehaviour {
	
	[System.NonSerialized]
	public Transform		_transform;
	
	public	UISprite		_sprite;
	public	UISprite		_check;
	
	public	UILabel			_text;

	[System.NonSerialized]
	public	BlockType			_type;

	void Awake () {
		_transform = transform;
		_check.gameObject.SetActive(false);
	}

	void Start () {
	}
}

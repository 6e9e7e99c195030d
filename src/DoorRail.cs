/*
 * Holds the transform, sprite and label for a rail display on the door.
 */
using UnityEngine;

public class DoorRail : MonoBehaviour {
	
	[System.NonSerialized]
	public Transform					_transform;
	
	public	UISprite					_sprite;
	public	UILabel						_text;

	void Awake () {
		_transform = transform;
	}

	void Start () {
	}
}

/*
 * Flies a line blast sprite outward in the direction chosen by _type and destroys it once it
 * leaves the screen bounds.
 */
using UnityEngine;
using System.Collections;

public class EffectBombLine : MonoBehaviour {
	
	[System.NonSerialized]
	public Transform			_transform;
	public	UISprite			_sprite;

	[System.NonSerialized]
	public EEffectBombLine		_type;
	
	[System.NonSerialized]
	public Vector3				_scale = new Vector3(1, 1, 1);

	void Awake () {
		_transform = transform;
		
	}

	IEnumerator Start () {
		Vector3 pos = _transform.localPosition;
		Vector3 dir = Vector3.left;// 掛け算させたい
		
		// Vertical types turn the sprite 90 degrees, and right and up pivot it on its right edge
		// so it trails behind its head; an unmatched type keeps the left direction.
		if (_type == EEffectBombLine.eHLeft) {
			dir = Vector3.left;
		
		} else if (_type == EEffectBombLine.eHRight) {
			_sprite.pivot = UIWidget.Pivot.Right;
			dir = Vector3.right;
			
		} else if (_type == EEffectBombLine.eVUp) {
			_transform.Rotate(0, 0, 90);
			_sprite.pivot = UIWidget.Pivot.Right;
			dir = Vector3.up;
			
		} else if (_type == EEffectBombLine.eVDown) {
			_transform.Rotate(0, 0, 90);
			dir = Vector3.down;
		}
		
		_transform.localPosition = pos;
		// Starts 50 units out along the direction, then moves 1500 units per delta second until x
		// leaves -1000 to 2000 or y leaves -1000 to 1000.
		_transform.localPosition += dir * 50f;
		_transform.localScale = _scale;
		
		float timer = 0;
		
		while (true) {
			timer += Global._deltaTime;
			
			pos = _transform.localPosition + dir * Global._deltaTime * 1500f;
			_transform.localPosition = pos;

			if (pos.x > 2000 || pos.x < -1000) {
				Destroy(gameObject);
			} else if (pos.y > 1000 || pos.y < -1000) {
				Destroy(gameObject);
			}
			
			yield return null;
		}
	}
}

/*
 * Plays a two-sprite burst that scales up from _addScale by 2 per timer unit at six times delta.
 * _sprite1 fades in as the timer rises to 1, then out by 1.2. _sprite2 flashes at 0.4 alpha only
 * between 0.8 and 1, and then the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class EffectBombN : MonoBehaviour {
	
	public UISprite _sprite1;
	public UISprite _sprite2;
	
	[System.NonSerialized]
	public float	_addScale = 0.1f;
	
	IEnumerator Start () {
		Transform _transform = this.transform;

		_sprite2.color = new Color(1f, 1f, 1f, 0.01f);
		_sprite1.color = new Color(1f, 1f, 1f, 1f);

		float		timer = 0;
		
		while (true) {
			timer	+= Global._deltaTime * 6f;
			
			if (timer > 1.2f) {
				break;
			}
			
			if (timer > 0.8f && timer < 1f) {
				_sprite2.color = new Color(1f, 1f, 1f, 0.4f);
			} else {
				_sprite2.color = new Color(1f, 1f, 1f, 0.01f);
			}
			if (timer > 1) {
				_sprite1.color =  new Color(1f, 1f, 1f, (1.2f - timer) * 5);
			} else {
				_sprite1.color =  new Color(1f, 1f, 1f, timer);
			}
				
			
			_transform.localScale = Vector3.one * (_addScale + timer * 2f);
			
			yield return null;
		}
		
		Destroy(gameObject);
	}
}

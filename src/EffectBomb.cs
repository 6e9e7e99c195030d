/*
 * Plays one burst: the scale grows from _addScale by 1.6 per timer unit at five times delta and
 * fades over the last fifth (e.g. alpha 0.5 at 0.9), then the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class EffectBomb : MonoBehaviour {

	public UISprite _sprite;

	[System.NonSerialized]
	public float	_addScale = 0.1f;

	IEnumerator Start () {
		Transform _transform = this.transform;
		
		float		timer = 0;
		
		while (true) {
			timer	+= Global._deltaTime * 5f;

			if (timer > 1f) {
				break;
			}

			if (timer > 0.8f) {
				_sprite.color =  new Color(1f, 1f, 1f, (1f - timer) * 5);
			}
			
			_transform.localScale = Vector3.one * (_addScale + timer * 1.6f);
			
			yield return null;
		}

		Destroy(gameObject);
	}

}

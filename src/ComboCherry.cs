/*
 * Collectible cherry or fruit that bursts out, then flies to a battle UI icon and adds one to the
 * matching counter before destroying itself. Awake adds each instance to the static listCherry and
 * OnDestroy removes it, so the list holds live pickups. A fruitType of 0 means cherry; any other
 * value switches the sprite, the target icon and the counter to fruit.
 */
using UnityEngine;
using System.Collections;

public class ComboCherry : MonoBehaviour {
	
	public static System.Collections.Generic.List<ComboCherry> listCherry = new System.Collections.Generic.List<ComboCherry>();
	
	[System.NonSerialized]
	public Transform _transform;
	
	[System.NonSerialized]
	public int fruitType = 0; // 0 체리, 그 외 과일
	
	void Awake() {
		listCherry.Add(this);
		_transform = transform;
	}
	
	void OnDestroy() {
		listCherry.Remove(this);
	}
	// Use this for initialization
	IEnumerator Start () {
	
		Vector3 startPos = _transform.localPosition;
		if (fruitType > 0) {
			UISprite _sprite = GetComponent<UISprite>();
			_sprite.spriteName = "Vegetableglow_" + fruitType;
			_sprite.MakePixelPerfect();
		}
		
		// 흩어 짐
		float timer = 0;
		// The initial velocity has x between -30 and 30 and y between 30 and 45.
		Vector3 vel = new Vector3(Random.Range(-1f,1f) * 2, 2 + Random.value, 0) * 15;
		_transform.localPosition = startPos;
		float algle = Random.Range(-100f, 100f);
		while (true) {
			timer += Global._deltaTime * 1.2f;
			if (timer > 1) {
				break;
			}
			
			// Each frame damps both axes in proportion to themselves, then gravity pulls y down by
			// 50 per second.
			vel.x -= vel.x * Global._deltaTime;
			vel.y -= vel.y * Global._deltaTime;
			vel.y -= 50 * Global._deltaTime;
			
			algle -= algle * Global._deltaTime;
			
			_transform.localPosition += vel * Global._deltaTime * 10;
			_transform.Rotate(0,0, algle * Global._deltaTime * 10);
			// The scale grows from 0 and reaches full size at timer 1/3, about 0.28 s into the
			// burst.
			_transform.localScale = Vector3.one * Mathf.Clamp01(timer * 3);

			yield return null;
		}

		
		timer = 0;
		// The target is a world position read once, so the pickup does not follow the icon if it
		// moves during the flight.
		Vector3 target = ManagerGameUI.instanse._spriteBattleCherry.cachedTransform.position;
		if (fruitType > 0) {
			target = ManagerGameUI.instanse._spriteBattleFruit.cachedTransform.position;
		}
		Vector3 sPos = _transform.position;
		while (true) {
			timer += Global._deltaTime * 4;
			if (timer > 1) {
				// Clamping lets the final frame land on the end blend value, and the check below
				// then exits the loop. The flight takes about 0.25 s.
				timer = 1;
			}
			
			algle -= algle * Global._deltaTime;
			_transform.Rotate(0,0, algle * Global._deltaTime * 10);
			
			_transform.position = Vector3.Lerp(sPos, target, -Mathf.Cos(Global.PI90 * timer) + 1);
			if (timer == 1) {
				break;
			}
			yield return null;
		}

		
		if (fruitType == 0) {
			Global._battleGameCherry.Value = Global._battleGameCherry.Value + 1;
		} else {
			Global._battleGameFruit.Value = Global._battleGameFruit.Value + 1;
		}
		
		// Waits one frame after counting before destroying the object.
		yield return null;
		
		Destroy(gameObject);
		
	}
}

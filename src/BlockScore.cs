/*
 * Floating score popup: each frame it rises, pulses in size early on, fades its label late, and
 * destroys itself once its timer reaches 1.
 */
using UnityEngine;

public class BlockScore : MonoBehaviour
{
	public UILabel _textScore;
	Transform _transform;

	void Awake() {
		_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		_transform.localPosition += Vector3.up * Global._deltaTime * 100.0f;
		// At timer 0 the scale is about 1.42, it peaks at 1.6 at timer 0.1, and it returns to 1 at
		// timer 0.3. The timer advances 1.2 per second, so the popup lasts about 0.83 s.
		if (timer < 0.3f) {
			_transform.localScale = Vector3.one * (1.0f + Mathf.Sin(Mathf.PI * (timer+0.1f) / 0.4f) * 0.6f);
		} else {
			_transform.localScale = Vector3.one;
		}

		if (timer >= 0.7f) {
			_textScore.color = new Color(1,1,1,1 - (timer-0.7f)/0.3f);
		}
		timer += Global._deltaTime * 1.2f;
		if (timer >= 1.0f) {
			Destroy(gameObject);
		}
	}
	float timer;
}

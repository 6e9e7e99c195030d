using UnityEngine;

/// <summary>
/// A shake: while enabled it moves the object from `from` to `to` over `duration` seconds with a
/// sideways wobble of _amplitudeX at _frequencyX per second that dies out, then disables itself.
/// It starts on its own when added or enabled.
/// </summary>
public class TweenNoise : MonoBehaviour {

	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	public float _amplitudeX;
	public float _frequencyX;

	float _timer;

	void OnEnable()
	{
		_timer = 0f;
	}

	void Update()
	{
		_timer += Global._deltaTime;
		float ratio = Mathf.Clamp01(_timer / duration);
		Vector3 pos = Vector3.Lerp(from, to, ratio);
		pos.x += Mathf.Sin(_timer * _frequencyX * Mathf.PI * 2f) * _amplitudeX * (1f - ratio);
		transform.localPosition = pos;
		if(ratio >= 1f)
		{
			enabled = false;
		}
	}
}

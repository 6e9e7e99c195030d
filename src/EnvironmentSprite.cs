using UnityEngine;

/// <summary>
/// A scenery sprite (plants, lava, water) that sways: _scale is the swing in degrees and
/// _scaleSpeed its speed; 0 keeps it still.
/// </summary>
public class EnvironmentSprite : UISprite {

	public float _scale;
	public float _scaleSpeed;

	// LateUpdate, so the widget's own update is left alone.
	void LateUpdate()
	{
		cachedTransform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.time * _scaleSpeed) * _scale);
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Shown where an item block is made: it grows for about half a second, then removes itself.
/// </summary>
public class EffectMakeItem : MonoBehaviour {

	IEnumerator Start()
	{
		Transform _transform	= transform;
		float timer				= 0;

		while(timer < 1f)
		{
			_transform.localScale	= Vector3.one * (0.5f + timer);
			timer		+= Global._deltaTime * 2f;
			yield return null;
		}
		Destroy(gameObject);
	}
}

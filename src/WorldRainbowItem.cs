/*
 * Pops a rainbow piece into view. SetClear activates it and runs CoShow, which wobbles its scale
 * for about half a second of unscaled time and then sets full alpha.
 */
using System.Collections;
using UnityEngine;

public class WorldRainbowItem : MonoBehaviour
{
	private Transform _transform;

	private UIWidget _sprite;

	private void Awake()
	{
		this._transform = base.transform;
		this._sprite = base.GetComponent<UIWidget>();
	}

	private void Start()
	{
	}

	public void SetClear()
	{
		base.gameObject.SetActive(true);
		base.StartCoroutine(this.CoShow());
	}

	private IEnumerator CoShow()
	{
		float clickScale = 0f;
		float clickScaleTimer = 1f;
		float _scale = 0.02f;
		while (true)
		{
			clickScaleTimer -= Global._deltaTimeNoScale * 2f;
			float scale = 1f + Mathf.Sin(Time.time * 1f) * _scale;
			if (clickScaleTimer <= 0f)
			{
				break;
			}
			clickScale += Global._deltaTimeNoScale * 13f;
			// The wobble amplitude is 0.3 times the remaining timer, so it shrinks to nothing as
			// the timer reaches zero.
			scale += Mathf.Sin(clickScale) * clickScaleTimer * 0.3f;
			this._transform.localScale = new Vector3(scale, 2f - scale, 1f);
			yield return null;
		}
		this._sprite.alpha = 1f;
		yield break;
	}
}

/*
 * Controls one decoration on a chapter. On Awake it adds itself to its parent ChapterItem's
 * _decoList. Reflesh shows or hides it to match a given state. SetClear either pops in an eOpen
 * decoration with a fading wobble, or shrinks and fades out any other decoration before
 * deactivating it.
 */
using System.Collections;
using UnityEngine;

public class WorldDecoItem : MonoBehaviour
{
	private Transform _transform;

	private UIWidget _sprite;

	public WorldDecoType _type = WorldDecoType.eClose;

	private void Awake()
	{
		this._transform = base.transform;
		this._sprite = base.GetComponent<UIWidget>();
		// The parent transform must carry a ChapterItem for the registration to happen.
		this._transform.parent.GetComponent<ChapterItem>()._decoList.Add(this);
	}

	private void Start()
	{
	}

	public void Reflesh(WorldDecoType in_state)
	{
		if (in_state == WorldDecoType.eClose)
		{
			// In either branch the object is shown exactly when in_state equals _type.
			if (in_state == this._type)
			{
				base.gameObject.SetActive(true);
			}
			else
			{
				base.gameObject.SetActive(false);
			}
		}
		else if (in_state == this._type)
		{
			base.gameObject.SetActive(true);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}

	public void SetClear()
	{
		if (this._type == WorldDecoType.eOpen)
		{
			base.gameObject.SetActive(true);
			base.StartCoroutine(this.CoShow());
		}
		else
		{
			base.StartCoroutine(this.CoClose());
		}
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
			scale += Mathf.Sin(clickScale) * clickScaleTimer * 0.3f;
			this._transform.localScale = new Vector3(scale, 2f - scale, 1f);
			yield return null;
		}
		this._sprite.alpha = 1f;
		yield break;
	}

	private IEnumerator CoClose()
	{
		float timer = 1f;
		for (;;)
		{
			// The timer uses the scaled delta time and drops by 4 per second, so the fade and
			// shrink take about a quarter second.
			timer -= Global._deltaTime * 4f;
			if (timer < 0f)
			{
				break;
			}
			this._sprite.alpha = timer;
			this._transform.localScale = new Vector3(1f, timer, 1f);
			yield return null;
		}
		base.gameObject.SetActive(false);
		yield return null;
	}
}

/*
 * Handles a key plant on the board. Each hit lowers _count and plays a stage change; at zero or
 * below, the plant spawns a key block on its cell and fades away. Start raises
 * Global._keyTreeLiveCount and OnDestroy lowers it, so the counter follows started plants. Every
 * removal path clears the cell's reference and re-enables movement on ground cells.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KeyPlant : MonoBehaviour
{
	[NonSerialized]
	public Transform _transform;

	public UISprite _sprite;

	public UISprite _spritePlantPlace;

	[NonSerialized]
	public int _count;

	[NonSerialized]
	public int _indexX;

	[NonSerialized]
	public int _indexY;

	[NonSerialized]
	public int _uniqueIndex = -1;

	private void Awake()
	{
		this._transform = base.transform;
	}

	private void Start()
	{
		BlockBackData blockBack = ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0);
		this._sprite.spriteName = "plant" + this._count.ToString() + "_key";
		this._sprite.depth = this._indexY + 5;
		this._sprite.MakePixelPerfect();
		// Int Random.Range excludes the upper bound, giving plantPlace1 to plantPlace3.
		int num = UnityEngine.Random.Range(1, 4);
		this._spritePlantPlace.spriteName = "plantPlace" + num.ToString();
		this._spritePlantPlace.transform.localPosition += Vector3.up * 1f;
		this._spritePlantPlace.depth = 2;
		this._spritePlantPlace.MakePixelPerfect();
		// A cell without ground gets no plant-place sprite.
		if (!blockBack._ground)
		{
			UnityEngine.Object.Destroy(this._spritePlantPlace.gameObject);
		}
		Global._keyTreeLiveCount++;
		this.Reflesh();
	}

	private void OnDestroy()
	{
		Global._keyTreeLiveCount--;
		if (ManagerBlock._itemAutoRemoveList)
		{
			ManagerBlock.instanse._listKeyPlant.Remove(this);
		}
	}

	public int OnPang()
	{
		this._count--;
		// The clip is picked by the count after the decrement: a plant at 3 plays entry 2.
		Global.AudioPlay(Global._instanse._audioPlant[this._count], AudioPriority.eSideEffect);
		BlockBackData blockBack = ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0);
		if (blockBack._slime != null)
		{
			blockBack._slime.OnPang();
		}
		// The cell reference is cleared before MakeKey, so the key block owns the cell while the
		// plant is still fading.
		if (this._count <= 0)
		{
			blockBack._keyPlant = null;
			if (blockBack._ground)
			{
				blockBack._move = true;
			}
			Block block = ManagerBlock.instanse.MakeKey(this._indexX, this._indexY);
			// The key is drawn at depth 5 and starts its jump right away.
			block._spriteBody.depth = 5;
			block._spriteBody.MakePixelPerfect();
			block.JummpStartAuto();
			base.StartCoroutine(this.CoPangFinal());
		}
		else
		{
			base.StartCoroutine(this.CoPang());
		}
		return ManagerBlock.instanse._scorePlant01;
	}

	private IEnumerator CoPangFinal()
	{
		if (this._spritePlantPlace != null)
		{
			UnityEngine.Object.Destroy(this._spritePlantPlace.gameObject);
		}
		// The effect position is taken relative to the ground-move transform.
		UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPlant, this._transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
		BlockBackData back = ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0);
		if (back._crack != null)
		{
			back._crack._sprite.gameObject.SetActive(true);
			back._crack.StartAnimation();
		}
		float timer = 0f;
		while (timer < 1f)
		{
			this._transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
			// At five times Global._deltaTime, the fade ends once the accumulated delta passes
			// 0.2; alpha falls with the same timer.
			timer += Global._deltaTime * 5f;
			this._sprite.color = new Color(1f, 1f, 1f, 1f - timer);
			yield return null;
		}
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	private IEnumerator CoPang()
	{
		float timer = 0f;
		UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPlant, this._transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
		while (timer < 1f)
		{
			this._transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
			timer += Global._deltaTime * 5f;
			yield return null;
		}
		// The sprite stage is swapped at the smallest scale, between the shrink and the grow.
		this.Reflesh();
		timer = 0f;
		while (timer < 1f)
		{
			this._transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleIn.Evaluate(timer);
			timer += Global._deltaTime * 5f;
			yield return null;
		}
		yield break;
	}

	public void Reflesh()
	{
		this._sprite.spriteName = "plant" + this._count.ToString() + "_key";
		this._sprite.depth = this._indexY + 5;
		this._sprite.MakePixelPerfect();
		// Stage 3 sits at 52 units up; every other count sits at 42.
		if (this._count == 3)
		{
			this._sprite.cachedTransform.localPosition = Vector3.up * 52f;
		}
		else
		{
			this._sprite.cachedTransform.localPosition = Vector3.up * 42f;
		}
	}

	private IEnumerator CoWarring()
	{
		for (;;)
		{
			this._sprite.color = Color.white * (0.8f + Mathf.Sin(Time.time * 50f) * 0.2f);
			yield return null;
		}
	}

	public void OnLavaWarring()
	{
		base.StartCoroutine(this.CoWarring());
	}

	public void RemoveObject()
	{
		BlockBackData blockBack = ManagerBlock.GetBlockBack(this._indexX, this._indexY, 0, 0);
		blockBack._keyPlant = null;
		if (blockBack._ground)
		{
			blockBack._move = true;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
}

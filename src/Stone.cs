using UnityEngine;
using System.Collections;

/// <summary>
/// A star stone: a Rock variant that stays on its own cell link (_stone) and list. Each hit lowers
/// _count; at zero it breaks and counts one star stone for the chapter mission. The bomb rocks
/// derive from it and release their bomb instead.
/// </summary>
public class Stone : Rock {

	/// <summary>
	/// Hides Rock.Start, which would draw a rock sprite.
	/// </summary>
	void Start()
	{
		Reflesh();
	}

	void OnDestroy()
	{
		// As with Rock, bulk clears empty the lists themselves.
		if(ManagerBlock._itemAutoRemoveList == true)
		{
			RemoveFromList();
		}
	}

	public new int OnPang()
	{
		_count--;

		Global.AudioPlay(Global._instanse._audioRockStone, AudioPriority.eSideEffect);
		// Many stones breaking at once clear _effectPang to skip the per-stone effect.
		if(_effectPang)
		{
			Instantiate(ManagerBlock.instanse._effectStone, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
		}

		var back = ManagerBlock.GetBlockBack(_indexX, _indexY);
		if(back != null && back._slime != null)
		{
			back._slime.OnPang();
		}

		if(_count <= 0)
		{
			StartCoroutine(CoPangFinal());
		}
		else
		{
			Reflesh();
		}
		return ManagerBlock.instanse._scoreStone;
	}

	IEnumerator CoPangFinal()
	{
		float timer = 0;
		while(timer < 1.0f)
		{
			_sprite.transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
			timer += Global._deltaTime * 5.0f;
			yield return null;
		}

		var back = ManagerBlock.GetBlockBack(_indexX, _indexY);
		if(back._crack != null)
		{
			back._crack._sprite.gameObject.SetActive(true);
			back._crack.StartAnimation();
		}
		// The cell is freed before the release, so a bomb's blast does not hit this stone again.
		Unlink(back);
		if(back._ground)
		{
			back._move = true;
		}
		Release();
		Destroy(gameObject);
	}

	public new void Reflesh()
	{
		// e.g. "starStone2"; art must exist for every count from the start count down to 1.
		_sprite.spriteName = SpriteName + _count;
		_sprite.MakePixelPerfect();
	}

	protected virtual string SpriteName { get { return "starStone"; } }

	protected virtual void Unlink(BlockBackData back)
	{
		back._stone = null;
	}

	protected virtual void RemoveFromList()
	{
		ManagerBlock.instanse._listStone.Remove(this);
	}

	/// <summary>
	/// Counted at every break, as ducks and candies are; the stage end reads the count for the
	/// star-stone chapter mission.
	/// </summary>
	protected virtual void Release()
	{
		Global._stonePangCount.Value++;
		ManagerGameUI.instanse.RemoveCollectUI();
	}
}

using UnityEngine;

/// <summary>
/// Slime covering a board cell. It keeps the block on its cell from being swapped, follows that
/// block when it falls, climbs one row each turn, and a single hit removes it. A slime that climbs
/// onto an orange fails the stage (a continue removes every slime and restores the oranges).
/// </summary>
public class Slime : MonoBehaviour {

	[System.NonSerialized] public Transform _transform;
	public UISprite _sprite;

	[System.NonSerialized] public int _indexX;
	[System.NonSerialized] public int _indexY;
	[System.NonSerialized] public int _count;
	/// <summary>
	/// 1: plain slime, 2: apple slime; selects the sprite.
	/// </summary>
	[System.NonSerialized] public int type = 1;

	void Awake()
	{
		_transform = transform;
		// CreateNextSlime stops spawning at the stage's maxSlimeCount.
		Global._slimeLiveCount++;
	}

	void Start()
	{
		_sprite.spriteName = "slime" + type;
		_sprite.MakePixelPerfect();
	}

	void OnDestroy()
	{
		Global._slimeLiveCount--;
		if(ManagerBlock._itemAutoRemoveList)
		{
			ManagerBlock.instanse._listSlime.Remove(this);
		}
	}

	void Update()
	{
		// The blocks move the slime's indices with them, so it is drawn on the block of its cell.
		BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
		if(back != null && back._objBlock != null)
		{
			_transform.localPosition = back._objBlock._transform.localPosition;
		}
		else
		{
			_transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
		}
	}

	/// <summary>
	/// A slime already hit this frame ignores further hits.
	/// </summary>
	public void OnPang()
	{
		if(_count <= 0)
		{
			return;
		}
		_count--;
		if(_count > 0)
		{
			return;
		}
		Global.AudioPlay(Global._instanse._audioSlimePang, AudioPriority.eSideEffect);
		ManagerBlock.GetBlockBack(_indexX, _indexY)._slime = null;
		Destroy(gameObject);
	}

	/// <summary>
	/// True when the cell one row up is ground without a slime.
	/// </summary>
	public bool CanMove()
	{
		BlockBackData next = ManagerBlock.GetBlockBack(_indexX, _indexY - 1);
		return next != null && next._ground && next._slime == null;
	}

	public void Move()
	{
		if(!CanMove())
		{
			return;
		}
		BlockBackData next = ManagerBlock.GetBlockBack(_indexX, _indexY - 1);
		ManagerBlock.GetBlockBack(_indexX, _indexY)._slime = null;
		next._slime = this;
		_indexY--;
		Global.AudioPlay(Global._instanse._audioSlimeMove, AudioPriority.eSideEffect);

		if(next._orange != null)
		{
			// ManagerBlock.AllSlimeRemove undoes this.
			next._orange._imgBG.enabled = false;
			next._orange._imgMain.alpha = 0.5f;
			ManagerGame.instanse.stageFailSlime = true;
		}
	}
}

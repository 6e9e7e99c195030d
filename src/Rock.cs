/*
 * A rock obstacle on one cell of the block grid at (_indexX, _indexY) that breaks after _count
 * hits, two unless set otherwise. Its sprite name combines the rock type with the remaining hits
 * and is refreshed after each hit. OnPang removes one hit, passes the hit to a slime on the same
 * cell and returns the stone score. At zero hits CoPangFinal shrinks the sprite, clears the cell's
 * rock reference and spawns what the rock held, depending on its type and whether the cell is
 * ground. RemoveObject clears the rock at once, without the hit sequence.
 */
using UnityEngine;
using System.Collections;

public class Rock : MonoBehaviour {

	[System.NonSerialized]public 	 Transform 				_transform;
	[System.NonSerialized]public	 int          			_count = 2;
public       UISprite     			_sprite;
public       UISprite     			_place;
/// <summary>
/// Column and row of the cell; GetBlockBack takes them as (x, y), while _blockBack is indexed [y,
/// x].
/// </summary>
[System.NonSerialized]public 		 int		  _indexX;
[System.NonSerialized]public 		 int		  _indexY;
	 
public GameObject _root;
	bool _animation;

	/// <summary>
	/// Copied onto whatever block or water the rock leaves behind.
	/// </summary>
	[System.NonSerialized]public int _uniqueIndex = -1;
	
	[System.NonSerialized]public bool _effectPang = true;
	
	
	public	 StoneSubType	RockType;
	/// <summary>
	/// Passed on to the apple block or apple plant spawned when the rock breaks.
	/// </summary>
	[System.NonSerialized]public	 int		bonusCount;
	public	 int		treasurePosIndex;
	public	 int		treasureIndex;
	public	 int		treasureType;
	public	 int		treasureCount;
    
    void Awake()
    {
        _transform = transform;
    }
	void Start () 
	{
		// The integer Range excludes its upper bound, so the place sprite is plantPlace1, 2 or 3.
		int placeRandom = UnityEngine.Random.Range(1,4);
		_place.spriteName = "plantPlace" + placeRandom;

		if(RockType == StoneSubType.KEY)
		{
			// A key rock with two hits left uses "rockKey2"; the other types follow the same
			// type-plus-count pattern.
			_sprite.spriteName = "rockKey" + _count;
		}
		else if (RockType == StoneSubType.APPLE)
		{
			_sprite.spriteName = "rockApple" + _count;
		}
		else if(RockType == StoneSubType.TREASURE)
		{
			_sprite.spriteName = "rockTreasure" + _count;
		}
        else 
        {
			_sprite.spriteName = "rock" + _count;
        }
        _sprite.MakePixelPerfect ();
		
		var back = ManagerBlock.GetBlockBack(_indexX, _indexY);
		if(back != null)
		{
			// The place sprite is kept only on ground cells.
			if(back._ground == false)
			{
				if(_place != null)
					Destroy(_place.gameObject);
			}
			
			
		}
	}
	void OnDestroy()
	{
		// The manager's list is updated only while it allows automatic removal.
		if(ManagerBlock._itemAutoRemoveList == true)
		{
			ManagerBlock.instanse._listRock.Remove(this);
		}
	}
    public int OnPang()
    {
        _count--;

        Global.AudioPlay(Global._instanse._audioRockStone, AudioPriority.eSideEffect);
        // The effect is positioned relative to the moving ground, so it stays in the right place
        // after the ground has shifted.
        Instantiate(ManagerBlock.instanse._effectStone, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);

		var back = ManagerBlock.GetBlockBack(_indexX, _indexY);
		if(back != null)
		{
			if(back._slime != null)
			{
				back._slime.OnPang();
			}
		}

        if (_count <= 0)
        {
            StartCoroutine(CoPangFinal());
        }
        else
        {
            Reflesh();
        }


        // The same score is returned for every hit, including the breaking one; the break itself
        // continues in a coroutine.
        return ManagerBlock.instanse._scoreStone;
    }

    IEnumerator CoPangFinal()
    {

        float timer = 0;
        // The timer advances at five times the frame delta, so the shrink takes about 0.2 seconds.
        while (timer < 1.0f)
        {
            _sprite.transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
            timer += Global._deltaTime * 5.0f;
            yield return null;
        }

        var back = ManagerBlock.GetBlockBack(_indexX, _indexY);
        if (back._crack != null)
        {
            back._crack._sprite.gameObject.SetActive(true);
            back._crack.StartAnimation();
        }

        // Cleared before spawning, so the cell no longer reports a rock once the new block exists.
        back._rock = null;
        if (back._ground)
        {
            if (RockType == StoneSubType.KEY)
            {
                back._move = true;
                Global._keyTreeLiveCount--;
                var block = ManagerBlock.instanse.MakeKey(_indexX, _indexY);
                block._pangUniqueIndex = _uniqueIndex;
            }
            else if (RockType == StoneSubType.APPLE)
            {
                back._move = true;
                var block = ManagerBlock.instanse.MakeBlockApple(_indexX, _indexY, bonusCount);
                block._pangUniqueIndex = _uniqueIndex;
            }
            else if (RockType == StoneSubType.WATER && back._water == null)
            {
                back._move = false;
                var water = ManagerBlock.instanse.MakeWater(_indexX, _indexY);
                water._uniqueIndex = _uniqueIndex;
            }
            else if (RockType == StoneSubType.TREASURE)
            {
                var block = ManagerBlock.instanse.MakeEventBlock(_indexX, _indexY);
                block.treasureIndex = treasureIndex;
                block.treasurePosIndex = treasurePosIndex;
                block.treasureType = treasureType;
                block.treasureCount = treasureCount;
                block.Type = BlockType.blockTreasure;
                block._pangUniqueIndex = _uniqueIndex;
                // Depth follows the row index, offset by 5.
                block._spriteBody.depth = _indexY + 5;
                block.JummpStartAuto();
                back._move = true;
            }
            else
            {
                back._move = true;
            }
        }
        else
        {
            // On a non-ground cell a treasure rock leaves nothing.
            if (RockType == StoneSubType.TREASURE)
            {

            }
            else if (RockType == StoneSubType.APPLE)
            {
                var applePlant = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objApplePlant.gameObject).GetComponent<ApplePlant>();
                // The plant sits 30 units below the cell's position, starts with four hits and
                // marks the cell as not movable.
                applePlant._transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY) + Vector3.down * 30f;
                applePlant._indexX = _indexX;
                applePlant._indexY = _indexY;
                applePlant._count = 4;
                applePlant._bonusCount = bonusCount;
                applePlant.Reflesh();
                ManagerBlock.instanse._listApplePlant.Add(applePlant);
                ManagerBlock._blockBack[_indexY, _indexX]._applePlant = applePlant;
                ManagerBlock._blockBack[_indexY, _indexX]._move = false;
            }
            else if (Global._online && ManagerBlock._clearType != GameClearType.BATTLE_MODE)
            {
                //내구도가 다했을경우 쪽쪽이를 발생시킨다.
                var block = ManagerBlock.instanse.MakeCherry10(_indexX, _indexY);
                // Spawned only when online and not in battle mode; _move is false so the cherry
                // block stays in place.
                block._pangUniqueIndex = _uniqueIndex;
                block._move = false;

            }
        }


        Destroy(gameObject);
    }
	
	public void Reflesh()
	{
		if(RockType == StoneSubType.KEY)
		{
			_sprite.spriteName = "rockKey" + _count;
		}
		else if (RockType == StoneSubType.APPLE)
		{
			_sprite.spriteName = "rockApple" + _count;
		}
		else if(RockType == StoneSubType.TREASURE)
		{
			_sprite.spriteName = "rockTreasure" + _count;
		}
        else 
        {
			_sprite.spriteName = "rock" + _count;
        }
        _sprite.MakePixelPerfect ();
	}
	/// <summary>
	/// Unlike OnPang, skips the hit count and animation. On a non-ground cell it leaves a Cherry5
	/// block when _effectPang is set, which is the default.
	/// </summary>
	public void RemoveObject()
	{
		//파괴
		BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
		back._rock = null;
		if(back._ground)
		{
			back._move = true;
		}
		else
		{
			if(_effectPang == true)
			{
				//발광 쪽쪽이 생성
				var block = ManagerBlock.instanse.MakeCherry5(_indexX, _indexY);
				block._pangUniqueIndex = _uniqueIndex;
				block._move = false;
			}
		}
		Destroy(gameObject);
	}
	
	public void Animation()
	{
		// The flag stops a second wobble from starting while one is running.
		if(_animation == false)
		{
			_animation = true;
			StartCoroutine(CoAnimation());
		}
	}
	
	IEnumerator CoAnimation()
	{
		float time = 0f;
		while(true)
		{
			time += Global._deltaTime;
			if(time > 0.1f)
				break;
			yield return null;
		}
		// Only a rock with two hits left wobbles: a TweenNoise on _root shakes it along x for 0.8
		// seconds and is removed after one second.
		if(_count == 2)
		{
			TweenNoise noise = _root.AddComponent<TweenNoise>();
			noise.to = Vector3.zero;
			noise.from = Vector3.zero;
			noise.duration = 0.8f;
			noise._amplitudeX = 4f;
			noise._frequencyX = 6.0f;
			yield return new WaitForSeconds(1f);
			Destroy(noise);
			_animation = false;
		}
		yield return null;
	}
}

/*
 * Drives one on-screen booster item from its appearance until it destroys itself, with a static
 * live count and a static instance for other code. Start picks a looping Spine animation and sound
 * by _type and lifts the item. UseItem then gets a tapped block or, for battle resurrection, an
 * animal number, and starts a coroutine for that type. Hammer and both rainbow kinds fly to the
 * block, strike it and pang it; the change kind needs two UseItem calls, carries each chosen
 * block's sprite, then swaps the two blocks. Destroying the object closes the item manager.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class FlyGameItem : MonoBehaviour {

    /// <summary>
    /// Incremented in Awake and decremented in OnDestroy, so it counts the items alive at once.
    /// </summary>
    public static		int					_liveCount = 0;

	public				SkeletonAnimation	_animaion;	//아이템 애니메이션
    public				TweenPosition		_tPos;
    public				TweenScale			_tScale;

	public				SkeletonAnimation	_subAnimation;	//아이템 애니메이션
	public				UISprite[]			_sprite;
	[NonSerialized]public	TypeGameItem		_type;
	[NonSerialized]public	List<Block> 		_listBlock = new List<Block>();
	/// <summary>
	/// Start adds this to the tween target together with (-60,0,0), so the target ends up at from +
	/// (0,18,0), an 18-unit lift.
	/// </summary>
	private					Vector3				offset			= new Vector3(60.0f, 18, 0);
	private					AudioSource			_audio;

	/// <summary>
	/// True for the first half second after spawning and during each accepted use; CoSelectBlock
	/// clears it after the first change pick so a second block can be chosen.
	/// </summary>
	[NonSerialized]public	bool 				used;			//아이템을 쓰고 있는지 확인

	/// <summary>
	/// Stays false until the first change pick lands. CoSelectBlock then sets it, so the next pick
	/// moves _subAnimation, fills _sprite[1] and starts the swap.
	/// </summary>
	private					bool 				selectBlock;	//변경 아이템에 사용되는 블럭을 선택하는 플래그
	/// <summary>
	/// Set by SpineEndEvent; CoUse(Block) waits on it before it destroys the item.
	/// </summary>
	private					bool				endAnimation;	//아이템을 쓰고 나서 애니메이션이 나오는게 닫히는 플래그
    /// <summary>
    /// Set when the first or second picked block's sprite is attached; Update animates each sprite
    /// only once its flag is set.
    /// </summary>
    public                  bool                selectChange1;
    public                  bool                selectChange2;
    /// <summary>
    /// Rise progress of each carried sprite, clamped to 1 in Update.
    /// </summary>
    private                 float               selectChangeTimer1;
    private                 float               selectChangeTimer2;
    /// <summary>
    /// Fade factor that CoSwitchBlock lowers from 1 to 0. It is used as skeleton alpha and
    /// multiplies the carried sprites' offset and growth.
    /// </summary>
    private                 float               selectChangeTimerEnd = 1.0f;

    public static FlyGameItem instance = null;
	void Awake()
	{
		// Raises the global use-item flag; OnDestroy lowers it again.
		Global._useItem = true;
        instance        = this;
		_liveCount++;
	}

	void OnDestroy()
	{
		// Closing the item manager here ties its UI to this object's lifetime, whichever coroutine
		// destroys it.
		if(ManagerUseItem.instance != null)
            ManagerUseItem.instance.Close();
        
		_liveCount--;
	 	Global._useItem = false;
        instance        = null;
	}

	IEnumerator Start()
	{
		// Gives this item's pang a fresh index. CoUse(Block) stamps Block._uniqueIndexCount on the
		// hammered block and raises it again afterwards.
		Block._uniqueIndexCount++;
		used				= true;
		_tPos.to	= _tPos.from + new Vector3(-60.0f, 0, 0) + offset;

		// Only the change item adds a second animation and a looping audio source; every other
		// type listed plays the shared click sound once.
		if(TypeGameItem.HAMMER == _type)
		{
			_animaion.state.SetAnimation(0, "Hammer_01", true);
			Global.AudioPlay( Global._instanse._audioClickItem, AudioPriority.eSystem );
		}
		else if(TypeGameItem.CHANGE == _type)
		{
			_animaion.state.SetAnimation(0, "Whirlwind_01", true);
			_subAnimation.state.SetAnimation(0, "Whirlwind_01", true);
			// The sub whirlwind starts 75 units to the right of the main one and later carries the
			// second chosen block.
			_subAnimation.transform.localPosition	= new Vector3(75,0,0);
			gameObject.AddComponent<AudioSource>();
			_audio				= gameObject.AddComponent<AudioSource>();
			_audio.clip			= Global._instanse._audioItemChange;
			_audio.loop			= true;
			_audio.Play();
		}
		else if(TypeGameItem.RAINBOW == _type)
		{
			_animaion.state.SetAnimation(0, "stick_01", true);
			Global.AudioPlay( Global._instanse._audioClickItem, AudioPriority.eSystem );
		}
		else if(TypeGameItem.RELOCATION == _type)
		{
			_animaion.state.SetAnimation(0, "re_01", true);
			Global.AudioPlay( Global._instanse._audioClickItem, AudioPriority.eSystem );
		}
		else if(TypeGameItem.BATTLE_RESURRECTION == _type)
		{
			_animaion.state.SetAnimation(0, "t_01", true);
			Global.AudioPlay( Global._instanse._audioClickItem, AudioPriority.eSystem );
		}
		else if(TypeGameItem.BATTLE_RAINBOW == _type)
		{
			_animaion.state.SetAnimation(0, "stick2_01", true);
			Global.AudioPlay( Global._instanse._audioClickItem, AudioPriority.eSystem );
		}

		// Subscribed for every type, but only the strike animations named in SpineEndEvent set
		// endAnimation.
		_animaion.state.End	+= SpineEndEvent;

		yield return new WaitForSeconds(0.5f);
		used				= false;
		yield return null;
	}

    /// <summary>
    /// Applies the item to a tapped block. A refused block leaves used unchanged or resets it to
    /// false and keeps the cancel button, so another block can be tried; a block that passes the
    /// checks hides the cancel button.
    /// </summary>
    public void UseItem(Block in_block)
    {
        if(in_block == null)
            return;

        BlockBackData   value = ManagerBlock.GetBlockBack(in_block._indexX, in_block._indexY);
        // Blocks under net plants are refused for every type except relocation.
        if(_type != TypeGameItem.RELOCATION && value._netPlants != null)
            return;

		used				= true;
		if(TypeGameItem.HAMMER == _type)
		{
			// Hammer takes only plain blocks: a normal block type with no item on it.
			if(true == ManagerBlock.instanse.CheckNormalBlock(in_block.Type) && BlockItem.eNormal == in_block.Item)
			{
				StartCoroutine(CoUse(in_block));
			}
			else
			{
				used	= false;
				return;
			}
		}
		else if(TypeGameItem.RAINBOW == _type|| TypeGameItem.BATTLE_RAINBOW == _type)
		{
			if(true == ManagerBlock.instanse.CheckNormalBlock(in_block.Type) && BlockItem.eNormal == in_block.Item)
			{
                value = ManagerBlock.GetBlockBack(in_block._indexX, in_block._indexY);
                if(value != null && value._netPlants == null)
				    StartCoroutine(CoUse(in_block));
			}
			else
			{
				used	= false;
				return;
			}
		}
		else if(TypeGameItem.CHANGE == _type)
		{
			// Called once per picked block; selectBlock tells CoSelectBlock whether this is the
			// first or the second pick.
			StartCoroutine(CoSelectBlock(in_block));
		}
		else if(TypeGameItem.RELOCATION == _type)
		{
			// Relocation only plays its one-shot animation here.
			_animaion.state.SetAnimation(0, "re_02", false);
		}

		ManagerUseItem.instance._btnCancel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Revives a dead battle animal by its number. A candidate must have that number, be dead and
	/// equal the target animal stored in ManagerUseItem; if several match, the last one wins.
	/// Animals that don't match, living ones included, get SetReserUI.
	/// </summary>
	public void UseItem(int in_ano)
	{
		Vector3 pos	= Vector3.zero;
		int index	= -1;
		used	= true;
		if(TypeGameItem.BATTLE_RESURRECTION == _type && ManagerBattle.instance != null)
		{
			for(int i = 0;	i < ManagerBattle.instance._blockList.Count; ++i)
			{
				if(ManagerBattle.instance._blockList[i]._data.ano == in_ano && true == ManagerBattle.instance._blockList[i].dead 
                    && ManagerUseItem.instance._useItemTargetAnimal.Equals(ManagerBattle.instance._blockList[i]))
				{
					index				= i;
					pos					= ManagerBattle.instance._blockList[i]._transform.position;
				}
				else
				{
					ManagerBattle.instance._blockList[i].SetReserUI();
				}
			}
		}
		// With no match, nothing is revived; the item stays open until it is cancelled.
		if(index < 0)
		{
			used	= false;
			return;
		}
		StartCoroutine(CoUse(pos, index));

		ManagerUseItem.instance._btnCancel.gameObject.SetActive(false);
	}

	public void SpineEndEvent(Spine.AnimationState state, int trackIndex)
	{
		// Called by Spine when a track's animation ends. Only Hammer_02, stick_02 and stick2_02
		// set endAnimation, so the resurrection animation t_02 does not.
		string animationName = state.GetCurrent(trackIndex).animation.name;
		if(animationName == "Hammer_02" || animationName == "stick_02" || animationName == "stick2_02")
		{
			endAnimation	= true;
		}
	}

	/// <summary>
	/// Moves the whirlwind that carries this pick onto the block, then takes over the block's
	/// sprite. The first pick uses the main animation, _sprite[0] and _listBlock[0]; the second
	/// uses the sub animation, _sprite[1] and _listBlock[1], and then starts the swap.
	/// </summary>
	IEnumerator CoSelectBlock(Block in_block)
	{
		float _timer			= 0.0f;
		Vector3 startPos		= _animaion.transform.localPosition;
		if(selectBlock == true)
		{
			startPos			= _subAnimation.transform.localPosition;
		}
		// The block's grid position minus this object's and its grandparent's local offsets, then
		// shifted on x by -78 times Global.moveWay.
		Vector3 endPos			= ManagerBlock.GetPosByIndex(in_block._indexX, in_block._indexY) - transform.localPosition - transform.parent.parent.localPosition - Vector3.right * 78 * Global.moveWay;
		// Board layout flags nudge the target 30 units right or 30 units down.
		if(ManagerBlock.instanse._data.groundCentering == true)
		{
			endPos				+= Vector3.right * 30;
		}
		if(ManagerBlock.instanse._data.heightCentering == true && ManagerBlock.instanse._data.reduceMode == true)
		{
			endPos				+= Vector3.down * 30;
		}

		Global.AudioPlay(Global._instanse._audioItemChangeMove, AudioPriority.eSystem);

		// Eased by the sine of the scaled timer. The move stops when it is within 1 unit of the
		// target, where it snaps, or when the timer reaches 3.0; at 1.7 per delta unit that is
		// about 1.76 units of Global._deltaTime.
		while(_timer < 3.0f)
		{
			if(selectBlock == true)
			{
				_subAnimation.transform.localPosition = Vector3.Lerp(startPos, endPos, Mathf.Sin(_timer * Global.PI90));
				if(Vector3.Distance(_subAnimation.transform.localPosition, endPos) < 1)
				{
					_subAnimation.transform.localPosition = endPos;
					break;
				}
			}
			else
			{
			_animaion.transform.localPosition = Vector3.Lerp(startPos, endPos, Mathf.Sin(_timer * Global.PI90));
				if(Vector3.Distance(_animaion.transform.localPosition, endPos) < 1)
				{
					_animaion.transform.localPosition = endPos;
					break;
				}
			}
			_timer += Global._deltaTime * 1.7f;
			yield return null;
		}

		if(selectBlock == true)
		{
            selectChange2 = true;
			// The carried sprite copies the block's body sprite while the block's own sprite is
			// hidden, so the block seems to be lifted.
			_sprite[1].spriteName = in_block._spriteBody.spriteName;
			// Parented to the whirlwind, the sprite follows it and is destroyed with it in
			// CoSwitchBlock.
			_sprite[1].transform.parent = _subAnimation.transform;
			_sprite[1].transform.localPosition = Vector3.zero + new Vector3(0,60,0);
			_sprite[1].gameObject.SetActive(true);
			_sprite[1].depth = 60;
			in_block._spriteBody.gameObject.SetActive(false);
			_listBlock.Add(in_block);
			// The layer and parent-change calls let NGUI redraw the moved sprite under its new
			// parent.
			NGUITools.SetLayer(_subAnimation.gameObject, LayerMask.NameToLayer("WORLD"));
			NGUITools.MarkParentAsChanged(_subAnimation.gameObject);

			StartCoroutine(CoSwitchBlock());
		}
		else
		{
            selectChange1 = true;
			_sprite[0].spriteName = in_block._spriteBody.spriteName;
            _sprite[0].transform.parent = _animaion.transform;
			_sprite[0].transform.localPosition = Vector3.zero + new Vector3(0,60,0);
			_sprite[0].gameObject.SetActive(true);
			_sprite[0].depth = 60;
			in_block._spriteBody.gameObject.SetActive(false);
			_listBlock.Add(in_block);
			NGUITools.SetLayer(_animaion.gameObject, LayerMask.NameToLayer("WORLD"));
			NGUITools.MarkParentAsChanged(_animaion.gameObject);

			selectBlock		= true;
			// Clearing used lets the next UseItem call make the second pick.
			used			= false;

			_audio.Stop();
			_audio.clip		= Global._instanse._audioItemChangeSelect;
			_audio.loop		= true;
			_audio.Play();
		}
		yield return null;
	}

	/// <summary>
	/// Swaps Type and Item between the two picked blocks and moves each whirlwind to the other's
	/// spot over one unit of timer. It then fades both, shows the blocks' sprites again, destroys
	/// the whirlwinds, runs the board's pang check and destroys the item.
	/// </summary>
	IEnumerator CoSwitchBlock()
	{
        Vector3 startPos                = _animaion.transform.localPosition;
        Vector3 endPos                  = _subAnimation.transform.localPosition;
        Vector3 subStartPos             = _subAnimation.transform.localPosition;
        Vector3 subEndPos               = _animaion.transform.localPosition;
        // Needs both picks in _listBlock, first pick at index 0 and second at 1. The second
        // block's values are saved before the first block's values overwrite them.
        BlockType blockType             = _listBlock[1].Type;
        BlockItem blockItem             = _listBlock[1].Item;
        _listBlock[1].Item              = BlockItem.eNormal;
        _listBlock[1].Type              = _listBlock[0].Type;
        _listBlock[1].Item              = _listBlock[0].Item;
        // The two blocks get different priorities: 1000 for the first pick, 999 for the second.
        _listBlock[1]._itemMakePriority = 999;
        _listBlock[0].Item              = BlockItem.eNormal;
        _listBlock[0].Type              = blockType;
        _listBlock[0].Item              = blockItem;
        _listBlock[0]._itemMakePriority = 1000;
        float _timer                    = 0.0f;
        bool  playAudio                 = false;
		while(true)
		{
			if(_animaion != null)
				_animaion.transform.localPosition = Vector3.Lerp(startPos, endPos, Mathf.Sin(_timer * Global.PI90));
			if(_subAnimation != null)
				_subAnimation.transform.localPosition = Vector3.Lerp(subStartPos, subEndPos, Mathf.Sin(_timer * Global.PI90));

			// The swap sound plays once, on the first frame where the timer is at least 0.1.
			if(playAudio == false && _timer >= 0.1f)
			{
				Global.AudioPlay(Global._instanse._audioItemchangeEnd, AudioPriority.eSystem);
				playAudio = true;
			}

			_timer += Global._deltaTime;

			if(_timer >= 1.0f)
			{
				_animaion.transform.localPosition = endPos;
				_subAnimation.transform.localPosition = subEndPos;
				break;
			}

			yield return null;
		}

        // Lowers the fade by 7 per delta unit, so it takes about 0.14. Update scales the carried
        // sprites' offset and extra size by the same factor, so they sink back to the whirlwind
        // origin as they fade.
        while(true)
        {
            selectChangeTimerEnd -= Global._deltaTime * 7.0f;
			_animaion.skeleton.a = selectChangeTimerEnd;
            _subAnimation.skeleton.a = selectChangeTimerEnd;
            
            if(selectChangeTimerEnd <= 0.0f)
            {
                selectChangeTimerEnd = 0.0f;
                break;
            }
            yield return null;
        }
        yield return null;
		// The blocks' own sprites come back as the whirlwinds are destroyed, together with the
		// carried copies parented to them.
		_listBlock[1]._spriteBody.gameObject.SetActive(true);
		GameObject.Destroy(_animaion.gameObject);
        _animaion   = null;
		_listBlock[0]._spriteBody.gameObject.SetActive(true);
		GameObject.Destroy(_subAnimation.gameObject);
        _subAnimation   = null;
		yield return new WaitForSeconds(0.1f);
		// Runs the pang check after the swap so the board is checked with the swapped types; the
		// item is destroyed 0.1 s later.
		ManagerBlock.instanse.CallPangCheck();
		yield return new WaitForSeconds(0.1f);
		GameObject.Destroy(gameObject);
		yield return null;
	}

	/// <summary>
	/// Flies the item to the block and strikes it. Both rainbow kinds change the block at once. The
	/// pang comes at skeleton time 0.72 of the strike animation, and the item waits for
	/// SpineEndEvent before it is destroyed.
	/// </summary>
	IEnumerator CoUse(Block in_block)
	{
        _tPos.from  = transform.position;
        // The block's world position minus the ground-move transform's position, plus 0.1 right
        // and 0.02 up.
        _tPos.to    = in_block._transform.position - ManagerBlock.instanse._groundMoveTransform.position + Vector3.right * 0.1f + Vector3.up * 0.02f;
        _tPos.worldSpace = true;

        _tPos.ResetToBeginning();
        _tPos.Play();


		// Battle rainbow makes the block a rainbow block with a twin-rainbow item and keeps its
		// old type in _rainbowPangType. Plain rainbow keeps the type and only sets the stick item.
		if(TypeGameItem.BATTLE_RAINBOW == _type)
		{
			in_block._rainbowPangType	= in_block.Type;
			in_block.Type				= BlockType.blockRainbow;
			in_block.Item				= BlockItem.eTwinRainbow;
			in_block.JummpStartAuto();
			Global.AudioPlay( Global._instanse._audioMakeNextCrack, AudioPriority.eOther );
		}
		else if(TypeGameItem.RAINBOW == _type)
		{
			in_block._rainbowPangType	= in_block.Type;
			in_block.Item				= BlockItem.eRainbowStickItem;
			in_block.JummpStartAuto();
			Global.AudioPlay( Global._instanse._audioMakeNextCrack, AudioPriority.eOther );
		}

		// Gives the flight tween half a second.
		yield return new WaitForSeconds(0.5f);

		if(TypeGameItem.HAMMER == _type)
		{
			_animaion.state.SetAnimation(0, "Hammer_02", false);
			_animaion.skeleton.Time	= 0.0f;
			// Skeleton time is reset to 0, so the sound plays at 0.46 and the block pangs at 0.72
			// into the new animation.
			while(_animaion.skeleton.Time < 0.46f)
			{
				yield return null;
			} 
			Global.AudioPlay(Global._instanse._audioItemHammer, AudioPriority.eOther);
			while(_animaion.skeleton.Time < 0.72f)
			{
				yield return null;
			} 
			if(null != in_block)
			{
				// Stamps the pang with the index raised in Start. The index is raised again after
				// the animation, so later pangs get a different one.
				in_block._pangUniqueIndex	= Block._uniqueIndexCount;

				in_block._takeGameItem		= true;
				in_block.State				= BlockState.PANG;
			}
		}
		else if(TypeGameItem.RAINBOW == _type)
		{
			_animaion.state.SetAnimation(0, "stick_02", false);
			_animaion.skeleton.Time	= 0.0f;
			while(_animaion.skeleton.Time < 0.47f)
			{
				yield return null;
			} 
			Global.AudioPlay(Global._instanse._audioItemRainbow, AudioPriority.eOther);
			while(_animaion.skeleton.Time < 0.72f)
			{
				yield return null;
			}
			if(null != in_block)
			{
				// Rainbow pangs use the bomb index rather than the item index.
				in_block._pangUniqueIndex	= BlockBomb._bombUniqueIndex;
				in_block._takeGameItem		= true;
				in_block.State				= BlockState.PANG;
			}
		}
		else if(TypeGameItem.CHANGE == _type)
		{
			
		}
		else if(TypeGameItem.BATTLE_RAINBOW == _type)
		{
			_animaion.state.SetAnimation(0, "stick2_02", false);
			_animaion.skeleton.Time	= 0.0f;
			while(_animaion.skeleton.Time < 0.46f)
			{
				yield return null;
			} 
			// Battle rainbow reuses the hammer timings and the hammer sound.
			Global.AudioPlay(Global._instanse._audioItemHammer, AudioPriority.eOther);
			while(_animaion.skeleton.Time < 0.72f)
			{
				yield return null;
			} 
			if(null != in_block)
			{
				in_block._pangUniqueIndex	= BlockBomb._bombUniqueIndex;
				
				in_block._takeGameItem		= true;
				in_block.State				= BlockState.PANG;
			}
		}

		while(endAnimation == false)
		{
			yield return null;
		}

		Block._uniqueIndexCount++;
		yield return new WaitForSeconds(0.3f);

		if(TypeGameItem.BATTLE_RAINBOW == _type)
		{
			// Only battle rainbow sets the board's sub state to eMove before the item goes.
			ManagerBlock.instanse.subState	= SubState.eMove;
		}

		GameObject.Destroy(gameObject);
		yield return null;
	}

	/// <summary>
	/// Flies to the dead animal with the scale tween on, plays t_02 and revives the animal at
	/// skeleton time 0.6. It destroys the item 0.3 s later without waiting for endAnimation.
	/// </summary>
	IEnumerator CoUse(Vector3 in_pos, int in_index)
	{
        _tPos.from  = transform.position;
        // Placed 0.26 above the animal, after subtracting the ground-move position as the block
        // version does.
        _tPos.to    = in_pos - ManagerBlock.instanse._groundMoveTransform.position + Vector3.up * 0.26f;
        _tPos.worldSpace = true;
        _tPos.ResetToBeginning();
        _tPos.Play();
        _tScale.enabled = true;
		yield return new WaitForSeconds(0.5f);

		_animaion.state.SetAnimation(0, "t_02", false);
		_animaion.skeleton.Time	= 0.0f;
		while(_animaion.skeleton.Time < 0.6f)
		{
			yield return null;
		} 

		// The index comes from UseItem's scan, so the list has to keep its order until this point.
		ManagerBattle.instance._blockList[in_index].Resurrection(1.0f);

		yield return new WaitForSeconds(0.3f);
		GameObject.Destroy(gameObject);
		yield return null;
	}

    /// <summary>
    /// Runs only for the change item. It animates each carried sprite once its pick is made and
    /// overrides the (0,60,0) set in CoSelectBlock.
    /// </summary>
    void Update()
    {
        if(_type == TypeGameItem.CHANGE)
        {
            if(selectChange1 && _sprite[0] != null)
            {
                // The first sprite rises at 5 per delta unit and is full after 0.2; the second
                // rises at 7 and is full after about 0.14.
                selectChangeTimer1                          += Global._deltaTime * 5.0f;
                if(selectChangeTimer1 > 1.0f)               selectChangeTimer1  = 1.0f;
                // Height is 90 * t plus a ±5 bob from sin(Time.time * 8), all scaled by the fade.
                // At t = 1 with no fade, the sprite swings between 85 and 95 units.
                _sprite[0].transform.localPosition          = Vector3.up * (90.0f * selectChangeTimer1 + Mathf.Sin(Time.time*8.0f)*5.0f) * selectChangeTimerEnd;
                // Scale grows to 1.1 at t = 1 and returns to 1 as the fade reaches 0.
                _sprite[0].transform.localScale             = Vector3.one * (1.0f + selectChangeTimer1 * 0.1f * selectChangeTimerEnd);
            }
            if(selectChange2 && _sprite[1] != null)
            {
                selectChangeTimer2                          += Global._deltaTime * 7.0f;
                if(selectChangeTimer2 > 1.0f)               selectChangeTimer2   = 1.0f;
                _sprite[1].transform.localPosition          = Vector3.up * (90.0f * selectChangeTimer2 + Mathf.Sin(Time.time*8.0f)*5.0f) * selectChangeTimerEnd;
                _sprite[1].transform.localScale             = Vector3.one *  (1.0f + selectChangeTimer2 * 0.1f * selectChangeTimerEnd);
            }
        }
    }
}

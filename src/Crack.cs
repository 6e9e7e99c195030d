/*
 * Drives one crack tile on the board: its sprite, its appearance animations, the shake effect and
 * how it breaks when hit. Awake counts the live instance, and Start picks the pop-in animation or
 * the wobble animation based on _aniCrackMaker. Each OnPang call lowers _count by one. At zero it
 * updates the clear goal when the goal is CRACK or LAVA, spawns an effect, destroys the object and
 * clears the board cell's _crack link. OnDestroy takes the crack back out of the ManagerBlock list
 * that matches its blockType.
 */
using UnityEngine;
using System.Collections;

public class Crack : MonoBehaviour
{
	/// <summary>
	/// Number of live Crack components. Awake raises it and OnDestroy lowers it, so it includes
	/// cracks whose destruction is still pending.
	/// </summary>
	static public int _crackCount = 0;

    [System.NonSerialized]
    public Transform _transform;
    public UISprite _sprite;
    [System.NonSerialized]
    public int _indexY;
    [System.NonSerialized]
    public int _indexX;
    public int _count;
    [System.NonSerialized]
    public int _type;
    public BlockType blockType;
    /// <summary>
    /// Defaults to true, so Start plays the pop-in animation unless the spawner sets this false
    /// before Start runs.
    /// </summary>
    [System.NonSerialized]
    public bool _aniCrackMaker = true;
    [System.NonSerialized]
    public float noizeGroundtimer = 0;

    void Awake()
    {
		_crackCount ++;

        _transform = transform;
	}

	void Start ()
    {
		// Start runs after Awake and after any field the spawner sets right after instantiating,
		// so this flag can still be changed at that point.
		if(_aniCrackMaker)
		{
			StartAnimation();
		}
		else
		{
			startMaking ();
		}
    }

	public void StartAnimation ()
	{
		StartCoroutine(StartCreateAnimation ());
	}
	public void startMaking() 
	{	
		StartCoroutine(StartMakingAnimation());
	}

    IEnumerator StartMakingAnimation()
	{
		float timer = 0;
		timer = 0;
        // Runs for 1.5 seconds. Scale is 1 plus half a sine that is divided by e^(4t), so the
        // wobble starts at 1 and fades quickly.
        while(timer < 1.5f)
        {
            float ratio = Mathf.Sin(timer * Global.PI90 * 4 * 4) / Mathf.Exp(timer * 4);
            float scale = 1 + 0.500f * ratio;
			_transform.localScale = Vector3.one * scale;
			
			if(timer < 1f)
			{
                // Inside this branch timer is below 1, so ratioS1 is always 1.0 here. The tilt is
                // then sin(...)/2*10, which is at most 5 degrees.
                float ratioS1 = timer > 1.0f ? timer : 1.0f;
                float ratioS2 = Mathf.Sin(timer * Global.PI90 * 4 * 4) / (ratioS1 * 2);
                _sprite.cachedTransform.localEulerAngles = new Vector3(0, 0, ratioS2 * 10);
			}else
			{
				_sprite.cachedTransform.localEulerAngles = new Vector3(0, 0, 0);
			}
			timer += Global._deltaTime;
			yield return null;
		}
        // Resets to exact unit scale, because the last frame of the loop leaves a small leftover
        // oscillation.
        _transform.localScale = Vector3.one;
        yield return null;
    }

	IEnumerator StartCreateAnimation ()
	{
		_sprite.color = Color.white;
        _sprite.depth = 1;
		float timer = 0;
		while(timer<1.0f)
		{
			// Scale starts at 0.7 when cos is 1 at timer 0 and grows toward 1. The timer advances
			// at four times frame time, so the pop takes about a quarter second.
			_sprite.cachedTransform.localScale = Vector3.one * (1 - 0.3f * Mathf.Cos(timer * Global.PI90));

			timer += Global._deltaTime * 4f;
			yield return null;
		}
		_sprite.cachedTransform.localScale = Vector3.one;
		yield return null;
    }

    void OnDestroy()
    {
		_crackCount --;
		// Removal only happens while this manager flag is set. Plain cracks are kept in _listCrack
		// and every other blockType in _listAnimalCrack.
		if(ManagerBlock._itemAutoRemoveList)
		{
			if (blockType == BlockType.eNone)
			{
				ManagerBlock.instanse._listCrack.Remove(this);
			}
			else
			{
				ManagerBlock.instanse._listAnimalCrack.Remove(this);
			}
		}
    }

    public void Reflesh()
    {        
		// With a plain crack and crack index 0, the name depends on _count: a count of 2 gives
		// "crack02". With any other index it is "crack" + index + "1", such as "crack21" for index
		// 2, whatever the count. Block types other than eNone and blockRabbit keep their current
		// sprite name.
		if(blockType == BlockType.eNone)
		{
			if (Global._crackIndex == 0)
			{
				_sprite.spriteName = "crack0" + _count;
			}
			else
			{
				_sprite.spriteName = "crack" + Global._crackIndex + "1";
			}
		}else if (blockType == BlockType.blockRabbit)
        {
			_sprite.spriteName = "animalCrack01";
			_sprite.MakePixelPerfect();
        }
		_sprite.MakePixelPerfect();
    }

	IEnumerator CoWarring ()
	{
		while(true)
		{
			// Multiplying Color.white by a scalar scales alpha as well. Brightness and alpha pulse
			// between 0.6 and 1.0 until the object is destroyed.
			_sprite.color = Color.white * (0.8f + Mathf.Sin(Time.time * 50) * 0.2f);
			yield return null;
		}
	}
	public void OnLavaWarring ()
	{
		StartCoroutine(CoWarring());
	}

    public int OnPang()
    {
        // Nothing changes unless a board cell exists at this index, but the score is still
        // returned.
        BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
        if (back != null)
        {
            _count--;
            Global.AudioPlay(Global._instanse._audioCrack, AudioPriority.eSideEffect);
            if (_count <= 0)
            {
                // The remaining-goal counter only drops when the stage goal is cracks or lava. It
                // is clamped so it never goes below zero.
                if (ManagerBlock.IsSetClearType(GameClearType.CRACK) || ManagerBlock.IsSetClearType(GameClearType.LAVA))
                {
                    if (blockType == BlockType.eNone)
                    {
                        if (ManagerGameUI.instanse != null)
                        {
                            ManagerGameUI.instanse.PangCrack();
                        }
                    }
                    else
                    {
                        if (ManagerGameUI.instanse != null)
                        {
                            ManagerGameUI.instanse.PangAnimalCrack();
                        }
                    }
                    Global._leftCollectCount.Value--;
                    Global._leftCollectCount.Value = Mathf.Max(0, Global._leftCollectCount.Value);
                }
				// Crack index 0 to 3 picks the break effect. Any other index, or a block type
				// other than eNone or blockRabbit, spawns no effect. Each effect is placed at the
				// crack's position minus the ground-move transform's position.
				if (blockType == BlockType.eNone)
				{
					if (Global._crackIndex == 0)
					{
						Instantiate(ManagerBlock.instanse._effectCrack1, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					}
					else if (Global._crackIndex == 1)
					{
						Instantiate(ManagerBlock.instanse._effectCrack2, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					}
					else if (Global._crackIndex == 2)
					{
						Instantiate(ManagerBlock.instanse._effectCrack3, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					}
					else if (Global._crackIndex == 3)
					{
						Instantiate(ManagerBlock.instanse._effectCrack4, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					}
				}
				else if (blockType == BlockType.blockRabbit)
				{
					Instantiate(ManagerBlock.instanse._effectAnimalCrackRabbit, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
				}
				
                Destroy(this.gameObject);
                // Destroy takes effect at the end of the frame, so clearing the cell link right
                // after it still works.
                ManagerBlock.GetBlockBack(_indexX, _indexY)._crack = null;
            }
            else
            {
                // A hit that leaves 2 or 1 spawns the matching partial-break effect, and Reflesh
                // then updates the sprite for the new count.
                if (_count == 2)
                {
                    Instantiate(ManagerBlock.instanse._effectCrack1_2, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
                }
                else if (_count == 1)
                {
                    Instantiate(ManagerBlock.instanse._effectCrack1_1, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
                }
                Reflesh();
            }
            return ManagerBlock.instanse._scoreCrack01;
        }
        return ManagerBlock.instanse._scoreCrack01;
    }

    /// <summary>
    /// Removes the crack with no sound, effect, goal update or score, clearing the cell link first.
    /// </summary>
    public void RemoveObject()
    {
        BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
        back._crack = null;
        Destroy(this.gameObject);
    }

    void Update()
    {
        noizeGroundtimer -= Global._deltaTime * 1.5f;
        if (noizeGroundtimer > 0)
        {
            float rotZ = noizeGroundtimer;
            Vector3 shakePos = Vector3.zero;
            // Above 1 both offsets stay zero, so the sprite sits at its origin. At or below 1 the
            // shake amplitude falls off with the timer: x uses 7 cycles and amplitude 6, y uses 6
            // cycles and amplitude 5.
            if(rotZ <= 1f)
            {
                float cosPower = Mathf.Sin(Mathf.PI * 2 * rotZ * 7) * 6;
                shakePos.x = cosPower * rotZ / 1;
            }
            if(rotZ <= 1f)
            {
                float sinPower = Mathf.Sin(Mathf.PI * 2 * rotZ * 6 + 0.4f) * 5;
                shakePos.y = sinPower * rotZ / 1;
            }
            _sprite.transform.localPosition = shakePos;
        }
    }
}

/*
 * Drives one growing apple plant on a board cell. Start picks its sprite from the stage counter
 * _count, the iceApple flag and, at stage 4, _bonusCount, and adds it to
 * ManagerBlock.instanse.plantcount. Each OnPang call lowers _count by one and branches. Leaving
 * stage 4 sends _bonusCount flying apples toward the door, or shows a score label, and destroys
 * the plant. Reaching 0 or below runs CoPangFinal, which fades the plant and replaces it with an
 * apple block from ManagerBlock. Any other stage shrinks, re-skins through Reflesh and regrows.
 * Whenever the plant goes away it clears the _applePlant link of the BlockBackData at (_indexX,
 * _indexY) and makes ground cells movable again.
 */
using System.Collections;
using UnityEngine;

public class ApplePlant : MonoBehaviour
{
    [System.NonSerialized]
    public Transform _transform;
    public UISprite _sprite;
    public UISprite _spritePlantPlace;
    public GameObject _objCount;
    public UILabel _labelCount;
    [System.NonSerialized]
    public int _count;
    [System.NonSerialized]
    public int _indexX;
    [System.NonSerialized]
    public int _indexY;
    [System.NonSerialized]
    public int _bonusCount;
    [System.NonSerialized]
    public bool iceApple;
    [System.NonSerialized]
    public int _uniqueIndex = -1;
    void Awake()
    {
        _transform = transform;
    }
    void Start()
    {
        // Stages other than 4 use a per-stage sprite, e.g. _count 2 without ice gives
        // "plant2_apple"; depth _indexY + 5 makes cells with a larger _indexY draw over those with
        // a smaller one.
        if (_count != 4 && iceApple== false)
        {
            _sprite.spriteName = "plant" + _count + "_apple";
            _sprite.depth = _indexY + 5;
            _sprite.MakePixelPerfect();
        }
        
        else if (_count == 4 && iceApple == false)
        {
            
            // Stage 4 shows a bonus sprite chosen by _bonusCount; only 1, 3 and 5 are matched, so
            // any other value keeps the sprite's current name.
            if (_bonusCount == 1)
            {
                _sprite.spriteName = "apple_plus1";
                _sprite.MakePixelPerfect();
            }
            else if (_bonusCount == 3)
            {
                _sprite.spriteName = "apple_plus3";
                _sprite.MakePixelPerfect();
            }
            else if (_bonusCount == 5)
            {
                _sprite.spriteName = "apple_plus5";
                _sprite.MakePixelPerfect();
            }
        }
        else if (_count != 4 && iceApple == true)
        {
            _sprite.spriteName = "plant" + _count + "_iceApple";
            _sprite.depth = _indexY + 5;
            _sprite.MakePixelPerfect();
        }
        else if (_count == 4 && iceApple == true)
        {

            // Ice apples at stage 4 share one sprite whatever their bonus, but still only for
            // _bonusCount 1, 3 or 5.
            if (_bonusCount == 1)
            {
                _sprite.spriteName = "blockIceApple";
                _sprite.MakePixelPerfect();
            }
            else if (_bonusCount == 3)
            {
                _sprite.spriteName = "blockIceApple";
                _sprite.MakePixelPerfect();
            }
            else if (_bonusCount == 5)
            {
                _sprite.spriteName = "blockIceApple";
                _sprite.MakePixelPerfect();
            }
        }


        // The int overload of Random.Range excludes its upper bound, so this picks plantPlace1,
        // plantPlace2 or plantPlace3.
        int rand = UnityEngine.Random.Range(1, 4);
        _spritePlantPlace.spriteName = "plantPlace" + rand;
        _spritePlantPlace.transform.localPosition = Vector3.up * 30f;
        _spritePlantPlace.depth = 2;
        _spritePlantPlace.MakePixelPerfect();

        // A cell without ground gets no planting spot, so the sprite just set up is removed.
        BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
        if (back._ground == false && _spritePlantPlace != null)
        {
            Destroy(_spritePlantPlace.gameObject);
        }
        
        // Each Start adds one to plantcount; the removal paths in OnPang and CoPangFinal take it
        // back.
        ManagerBlock.instanse.plantcount++;
        Reflesh();
    }

    void OnDestroy()
    {
        // Removal from the manager's list happens only while ManagerBlock._itemAutoRemoveList is
        // set.
        if (ManagerBlock._itemAutoRemoveList)
            ManagerBlock.instanse._listApplePlant.Remove(this);
    }

    /// <summary>
    /// Returns ManagerBlock.instanse._scorePlant01 on every call, whichever branch runs.
    /// </summary>
    public int OnPang()
    {
        _count = _count - 1;
        Instantiate(ManagerBlock.instanse._effectPlant, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
        // The sound is chosen after the decrement: 3 or more plays the apple sound, a negative
        // count falls back to _audioPlant[0], and 0 to 2 index _audioPlant directly, e.g. _count 1
        // plays _audioPlant[1].
        if (_count >=3 )
        {
            Global.AudioPlay(Global._instanse._audioApple,AudioPriority.eCreateItem);
        }
        else if (_count < 0)
        {
            Global.AudioPlay(Global._instanse._audioPlant[0],AudioPriority.eSideEffect);
        }
        else
        {
            Global.AudioPlay(Global._instanse._audioPlant[_count],AudioPriority.eSideEffect);
        }

        BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
        // A slime on the same cell takes the hit too.
        if (back._slime != null)
        {
            back._slime.OnPang();
        }

        // _count reaches 3 only from 4, the bonus stage, so this branch harvests the bonus and
        // removes the plant at once, with no shrink animation.
        if (_count == 3)
        {
            if (ManagerGame.instanse.isStageClear == false && Door._doorOpen == false)
            {
                // Each of the _bonusCount flying apples starts 0.05 s after the previous one, e.g.
                // 3 apples start at 0, 0.05 and 0.1 s, and heads for the door's board.
                for (int i = 0; i < _bonusCount; ++i)
                {
                    FlyApple item = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock,ManagerBlock.instanse._objFlyApple.gameObject).GetComponent<FlyApple>();
                    item._delay = 0.05f * i;
                    item._startStart = _transform.position;
                    item._startEnd = Door.instanse._board.transform.position;
                }
            }
            else
            {
                // Once the stage is cleared or the door is open, the flying apples are replaced by
                // a 3000-point score label.
                ManagerGameUI.instanse.CreateScoreLabel(transform.localPosition, 3000, new Vector3(255, 255, 255),1);
            }
            // Unlinks the plant from its cell; ground cells become movable again.
            back._applePlant = null;
            if (back._ground)
            {
                back._move = true;
            }

            if (back._crack != null)
            {
                back._crack._sprite.gameObject.SetActive(true);
                back._crack.StartAnimation();
            }
            ManagerBlock.instanse.plantcount--;
            Destroy(gameObject);
        }
        else if (_count <= 0)
        {
            // At 0 or below the plant turns into an apple block; any other count only plays the
            // shrink-and-regrow animation.
            StartCoroutine(CoPangFinal());
        }
        else
        {
            StartCoroutine(CoPang());
        }

        return ManagerBlock.instanse._scorePlant01;
    }

    /// <summary>
    /// Fades and shrinks the plant, then swaps it for a block from MakeBlockApple carrying the same
    /// _bonusCount.
    /// </summary>
    IEnumerator CoPangFinal()
    {
        if (_spritePlantPlace != null)
        {
            Destroy(_spritePlantPlace.gameObject);
        }
        BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
        if (back._crack != null)
        {
            back._crack._sprite.gameObject.SetActive(true);
            back._crack.StartAnimation();
        }
        float timer = 0f;
        // timer grows by five times the frame time, so the fade lasts about 0.2 s; alpha falls as
        // 1 - timer.
        while (timer < 1f)
        {
            _transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
            timer += Global._deltaTime * 5f;
            _sprite.color = new Color(1f, 1f, 1f, 1f - timer);
            yield return null;
        }
        
        back._applePlant = null;
        // The cell's link is cleared before the block is made at the same indices.
        Block block = ManagerBlock.instanse.MakeBlockApple(_indexX, _indexY, _bonusCount);
        
        if (iceApple==true)
            block.Type=BlockType.blockIceApple;

        // On a cell without ground the new block can neither move nor be dragged and is drawn at
        // depth 60, with its count label at 61 just above it.
        if (!back._ground)
        {
            block._move = false;
            block._drag = false;
            block._spriteBody.depth = 60;    
        }

        if (back._ground)
        {
            back._move = true;
        }
        block._pangUniqueIndex = _uniqueIndex;
        if (block._labelCount != null)
        {
            block._labelCount.depth = 61;
        }

        // Balances the increment made in Start.
        ManagerBlock.instanse.plantcount--;
        
        Destroy(gameObject);
    }

    
    /// <summary>
    /// Shrinks the plant along _curveTreeScaleOut for about 0.2 s and calls Reflesh while it is
    /// small, so the stage change is hidden, then grows it back along _curveTreeScaleIn.
    /// </summary>
    IEnumerator CoPang()
    {
        Instantiate(ManagerBlock.instanse._effectPlant, _transform.position, Quaternion.identity);
        float timer = 0f;
        while (timer < 1f)
        {
            _transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
            timer += Global._deltaTime * 5f;
            yield return null;
        }

        Reflesh();

        timer = 0f;
        while (timer < 1f)
        {
            _transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleIn.Evaluate(timer);
            timer += Global._deltaTime * 5f;
            yield return null;
        }
    }

    /// <summary>
    /// Places the sprite at a height chosen by the current stage: 52 for 3, 42 for 2 and 1, 47 for
    /// 4; other counts keep the previous position.
    /// </summary>
    public void Reflesh()
    {
        if (_count == 3)
        {
            _sprite.cachedTransform.localPosition = Vector3.up * 52f;
        }
        else if (_count == 2)
        {
            _sprite.cachedTransform.localPosition = Vector3.up * 42f;
        }
        else if (_count == 1)
        {
            _sprite.cachedTransform.localPosition = Vector3.up * 42f;
        }

        else if (_count == 4)
        {
            _sprite.cachedTransform.localPosition = Vector3.up * 47f;
        }


        // Stage 4 keeps the bonus sprite set in Start; every other stage gets its per-stage apple
        // or ice-apple sprite and row-based depth.
        if (_count != 4 && iceApple == false)
        {
            _sprite.spriteName = "plant" + _count + "_apple";
            _sprite.depth = _indexY + 5;
            _sprite.MakePixelPerfect();
        }
        else if (_count != 4 && iceApple == true)
        {
            _sprite.spriteName = "plant" + _count + "_iceApple";
            _sprite.depth = _indexY + 5;
            _sprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Takes the plant off its cell and destroys it with no effect or sound.
    /// </summary>
    public void RemoveObject()
    {
        BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
        back._applePlant = null;
        if (back._ground)
        {
            back._move = true;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Scales only the child sprite, not the plant root, along _curveTreeScaleIn over about 0.2 s.
    /// </summary>
    public void GrowAnimation()
    {
        StartCoroutine(CoGrowAnimation());
    }


    IEnumerator CoGrowAnimation()
    {
        float timer = 0f;
        while (timer < 1f)
        {
            _sprite.transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleIn.Evaluate(timer);
            timer += Global._deltaTime * 5f;
            
            yield return null;
        }
    }
}

/*
 * Drives the effect of one triggered special block on the match board. Start picks a coroutine by
 * _type, and that coroutine strikes board cells, plays effects and sounds, and in many cases
 * destroys this GameObject as its last step. Area blasts walk outward with SearchLineBlock and
 * SearchDiagonalBlock, line sweeps advance a front one cell at a time through CheckBlock and a
 * list of lane flags, and the rainbow kinds collect same-type blocks into rainbowPangList before
 * setting them to PANG one by one. The blasts and sweeps strike each cell through SetRemoveBlock,
 * whose true or false result decides whether a line keeps going past that cell. _uniqueIndex comes
 * from the static _bombUniqueIndex counter and is stamped on what gets hit, so many targets react
 * once per bomb; _type, the grid indices and, for several effects, _blockType and _block are read
 * from Start onward, so the creator sets them first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// One instance handles one triggered special block. Awake and OnDestroy keep the live-instance
/// count, and Start directly launches at most one coroutine; an eCrackMaker outside a CRACK box
/// launches none.
/// </summary>
public class BlockBomb : MonoBehaviour
{
    /// <summary>
    /// Selects the behaviour in Start. Left at the default eLineH, Start falls to its last branch
    /// and sweeps a single horizontal line.
    /// </summary>
    [NonSerialized] public BlockBombType _type = BlockBombType.eLineH;
    /// <summary>
    /// Light effect linked to this bomb. CoCleanRainbow sets its maxTime to 0 at the end when the
    /// bomb's cell still holds a block; when this is null that step is skipped.
    /// </summary>
    [NonSerialized] public EffectRainbowLight effect;

    /// <summary>
    /// Blocks this bomb has queued for a staged pang. The rainbow coroutines fill it during their
    /// board scan and then empty it one entry at a time.
    /// </summary>
    [NonSerialized] public List<Block> rainbowPangList = new List<Block>();
    /// <summary>
    /// Lock blocks found by CoChangeLineBomb. destroyLockBlock sets them to PANG as one batch 0.2 s
    /// after it starts, instead of through the timed release queue.
    /// </summary>
    List<Block> latePangList = new List<Block>();
    /// <summary>
    /// When false, the finishing call to ManagerBlock.BlockPangSideEffect is skipped. Start clears
    /// it for eSwitchDummy and eSwitchLargeLineH, so those two do nothing beyond destroying the
    /// object.
    /// </summary>
    [NonSerialized] public bool _sideEffect = true;

    /// <summary>
    /// Grid cell of the bomb; searches, effect positions and the spiral start are computed from
    /// these two values.
    /// </summary>
    [NonSerialized] public int _indexY;
    [NonSerialized] public int _indexX;
    /// <summary>
    /// Direction flags read by CoLine, CoLargeLineH and CoLargeLineV, set in Start from _type. In
    /// CoLine a false flag skips that direction's lanes; the large-line sweep loops exit at once
    /// when their flag is false.
    /// </summary>
    bool _lineBombV = false;
    bool _lineBombH = false;

    /// <summary>
    /// Shared counter for bomb stamps, starting at 10000. Start copies its current value into
    /// _uniqueIndex and advances it, so two bombs started one after the other get 10000 and 10001.
    /// </summary>
    [NonSerialized]
    public static int _bombUniqueIndex = 10000;

    /// <summary>
    /// Stamp this bomb writes into the _pangUniqueIndex or _uniqueIndex of what it hits.
    /// SetRemoveBlock compares against it, so a target already stamped by this bomb skips the
    /// guarded branch that would hit it again.
    /// </summary>
    [NonSerialized]
    public int _uniqueIndex;

    /// <summary>
    /// This bomb's own block. CoTwinRainbow and CoRainbow start their beams at its position and
    /// CoCleanRainbow leaves it out of the spiral, so those types need it set.
    /// </summary>
    [NonSerialized]
    public Block _block;

    /// <summary>
    /// Colour type used for the line and big-sprite sprite names, as the target type in
    /// CoRockRainbowBomb, and copied by SetRemoveBlock onto rock line bombs and rock rainbow bombs
    /// it hits.
    /// </summary>
    [NonSerialized]
    public BlockType _blockType;

    /// <summary>
    /// Number of BlockBomb components currently alive: raised in Awake, lowered in OnDestroy, so it
    /// returns to zero once every bomb object is gone.
    /// </summary>
    [NonSerialized]
    public static int _liveCount = 0;

    /// <summary>
    /// World position that CoAppleBomb sends its flying apples to and where it plays its crush and
    /// blast effects; the other effects are placed by grid index instead.
    /// </summary>
    public Vector3 _AppleBombPos;
    /// <summary>
    /// Crack count handed to each new FlyCrack that CoCrackMaker sends to a free ground cell.
    /// </summary>
    public int _crackTypeCount;
    /// <summary>
    /// CoCrackMaker is started only when this is BoxType.CRACK; for any other value an eCrackMaker
    /// bomb starts no coroutine.
    /// </summary>
    public BoxType _boxType;

    readonly float changeBombTimer = 0.3f;
    /// <summary>
    /// Interval in seconds between successive releases in CoChangeLineBomb's queue loop.
    /// </summary>
    readonly float changeLineBombTimer = 0.3f;
    readonly float rainbowTimer = 0.01f;

    /// <summary>
    /// Paired with the decrement in OnDestroy.
    /// </summary>
    void Awake() { _liveCount++; }
    /// <summary>
    /// If the bomb is destroyed while CoLargeLineH or CoLargeLineV is still animating, spriteBig
    /// would stay in the scene; this removes it and clears the field.
    /// </summary>
    void OnDestroy() { _liveCount--; if (spriteBig != null) { Destroy(spriteBig.gameObject); spriteBig = null; } }

    /// <summary>
    /// Large stretching sprite shown before a large line sweep. CoLargeLineH and CoLargeLineV share
    /// it, which works because the vertical one is started only after the horizontal sprite has
    /// been destroyed and set back to null.
    /// </summary>
    UISprite spriteBig = null;
    /// <summary>
    /// Unity runs this before the first frame update, after the creator has filled the public
    /// fields. One branch of an else-if chain runs for the current _type: it may set the direction
    /// flags or _sideEffect, starts the matching coroutine and plays the matching sound.
    /// </summary>
    void Start()
    {
        // Rock bombs and laboratory animals keep whatever _uniqueIndex they already carry instead
        // of drawing a new one from the shared counter.
        if (_type != BlockBombType.eRockBomb && _type != BlockBombType.eLaboratoryAnimal)
        {
            // Post-increment: this bomb takes the current value and the next bomb gets one more.
            _uniqueIndex = _bombUniqueIndex++;
        }

        // eRainbowStickItem, eRainbow and eTwinRainbow run CoRainbow; eRockRainbow runs
        // CoRockRainbowBomb and eChangeRainbow CoChangeLineBomb; eCleanRainbow adds a looping
        // AudioSource when sound effects are on. eBomb uses CoBomb with reach 1, eSwitchBomb reach
        // 2, eRockBomb and eLaboratoryAnimal CoHalfBomb with reach 1, eCrossBomb a plus of reach
        // 2. eSwitchLineV sets both flags for a full cross; eSwitchLargeLineV sets both and runs
        // CoLargeLineH; eSwitchLineH, eSwitchDummy and eSwitchLargeLineH go straight to
        // RemoveBlock. The final else covers eLineH, eLineV and any unlisted type, which gets both
        // directions.
        if (_type == BlockBombType.eRainbowStickItem) { StartCoroutine(CoRainbow()); Global.AudioPlay(Global._instanse._audioRainbow,AudioPriority.eSpecialPang); }
        else if (_type == BlockBombType.eRainbow) { StartCoroutine(CoRainbow());Global.AudioPlay(Global._instanse._audioRainbow,AudioPriority.eSpecialPang);}
        else if (_type == BlockBombType.eRockRainbow) { StartCoroutine(CoRockRainbowBomb());Global.AudioPlay(Global._instanse._audioRainbow,AudioPriority.eSpecialPang); }
        else if (_type == BlockBombType.eChangeRainbow) { StartCoroutine(CoChangeLineBomb());Global.AudioPlay(Global._instanse._audioRainbow,AudioPriority.eSpecialPang); }
        else if (_type == BlockBombType.eTwinRainbow) { StartCoroutine(CoRainbow()); Global.AudioPlay(Global._instanse._audioRainbow,AudioPriority.eSpecialPang);}
        else if (_type == BlockBombType.eCleanRainbow) { StartCoroutine(CoCleanRainbow()); if (Global._soundEffect) { gameObject.AddComponent<AudioSource>(); GetComponent<AudioSource>().clip = Global._instanse._audioRainbowRainbow; GetComponent<AudioSource>().loop = true; if (Global._soundEffect) { GetComponent<AudioSource>().Play(); } } }
        else if (_type == BlockBombType.eBomb) { StartCoroutine(CoBomb(1, 0.25f));Global.AudioPlay(Global._instanse._audioBomb,AudioPriority.eSpecialPang); }
        else if (_type == BlockBombType.eRockBomb) { StartCoroutine(CoHalfBomb(1, 0.25f));Global.AudioPlay(Global._instanse._audioBomb,AudioPriority.eSpecialPang);}
        else if (_type == BlockBombType.eHalfBomb) { StartCoroutine(CoSecondBomb()); Global.AudioPlay(Global._instanse._audioBomb,AudioPriority.eSpecialPang);}
        else if (_type == BlockBombType.eSwitchBomb) { StartCoroutine(CoBomb(2, 0.25f));Global.AudioPlay(Global._instanse._audioBomb, AudioPriority.eSpecialPang); }
        else if (_type == BlockBombType.eSwitchHalfBomb) { StartCoroutine(CoSecondSwitchBomb());Global.AudioPlay(Global._instanse._audioBomb, AudioPriority.eSpecialPang); }
        else if (_type == BlockBombType.eSwitchDummy) { _sideEffect = false; StartCoroutine(RemoveBlock()); }
        else if (_type == BlockBombType.eSwitchLineV) { _lineBombH = _lineBombV = true; StartCoroutine(CoLine()); Global.AudioPlay(Global._instanse._audioLineBomb, AudioPriority.eSpecialPang); }
        else if (_type == BlockBombType.eSwitchLineH) { StartCoroutine(RemoveBlock()); }
        else if (_type == BlockBombType.eSwitchLargeLineV) { _lineBombH = _lineBombV = true; StartCoroutine(CoLargeLineH()); }
        else if (_type == BlockBombType.eSwitchLargeLineH) { _sideEffect = false; StartCoroutine(RemoveBlock()); }
        else if (_type == BlockBombType.eLaboratoryAnimal) { StartCoroutine(CoHalfBomb(1, 0.25f)); Global.AudioPlay(Global._instanse._audioBomb, AudioPriority.eSpecialPang); }
        else if (_type == BlockBombType.eCrossBomb) { StartCoroutine(CoCrossBomb(2, 0.25f)); Global.AudioPlay(Global._instanse._audioBomb, AudioPriority.eSpecialPang); }
        else if (_type == BlockBombType.eCrackMaker) { if (_boxType == BoxType.CRACK) { StartCoroutine(CoCrackMaker()); } }
        else if (_type == BlockBombType.eAppleBomb){ StartCoroutine(CoAppleBomb());}
        else { if (_type == BlockBombType.eLineH) _lineBombH = true; else if (_type == BlockBombType.eLineV) _lineBombV = true; else _lineBombH = _lineBombV = true; StartCoroutine(CoLine()); Global.AudioPlay(Global._instanse._audioLineBomb,AudioPriority.eSpecialPang); }
    }

    /// <summary>
    /// Plus-shaped blast: four straight arms of count cells, no diagonals. With count 2 from Start
    /// it strikes the cells one and two steps left, right, up and down, eight cells when every
    /// strike returns true; the bomb's own cell is not struck here.
    /// </summary>
    public IEnumerator CoCrossBomb(int count, float removeDelay = 0.25f)
    {
        // The blast effect is parented to the block anchor and placed at the bomb's grid position
        // through GetPosByIndex.
        EffectBombN e = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombN).GetComponent<EffectBombN>();

        e.transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);

        e._addScale = 1.2f;

        SearchLineBlock(_indexX, _indexY, 1, 0, count, removeDelay);
        SearchLineBlock(_indexX, _indexY, -1, 0, count, removeDelay);
        SearchLineBlock(_indexX, _indexY, 0, 1, count, removeDelay);
        SearchLineBlock(_indexX, _indexY, 0, -1, count, removeDelay);
        // Changed after all four arms have used the old stamp, just before the object is
        // destroyed.
        _uniqueIndex++;
        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Square blast: four straight arms plus four diagonal walks of the same reach. With count 1,
    /// as Start passes, it strikes the eight neighbours of the bomb's cell, then destroys this
    /// object.
    /// </summary>
    public IEnumerator CoHalfBomb(int count, float removeDelay = 0.25f)
    {
        EffectBombN e = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombN).GetComponent<EffectBombN>();

        e.transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);

        // The effect is enlarged only for a reach of 2 or more.
        if (count >= 2) { e._addScale = 1.2f; }

        SearchLineBlock(_indexX, _indexY, 1, 0, count, removeDelay);
        SearchLineBlock(_indexX, _indexY, -1, 0, count, removeDelay);
        SearchLineBlock(_indexX, _indexY, 0, 1, count, removeDelay);
        SearchLineBlock(_indexX, _indexY, 0, -1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, 1, 1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, -1, -1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, 1, -1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, -1, 1, count, removeDelay);
        _uniqueIndex++;
        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Fixed-size blast whose straight arms are one cell longer than its diagonal reach. With count
    /// 1 the arms reach 2 cells and the diagonal walks strike only the four corner neighbours: the
    /// eight neighbours plus the four cells two steps away in a straight line, twelve cells when
    /// every strike returns true.
    /// </summary>
    public IEnumerator CoSecondBomb()
    {
        int count = 1;
        float removeDelay = 0.25f;
        EffectBombN e = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombN).GetComponent<EffectBombN>();

        e.transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
        // The effect is turned 45 degrees about the z axis, unlike the plain square blast.
        e.transform.rotation = Quaternion.Euler(0f, 0f, 45f);

        // count is set to 1 above, so the effect gets the 0.8 scale.
        if (count >= 2) { e._addScale = 1.2f; }
        else { e._addScale = 0.8f; }

        // count + 1 = 2 cells per straight arm.
        SearchLineBlock(_indexX, _indexY, 1, 0, count + 1, removeDelay);
        SearchLineBlock(_indexX, _indexY, -1, 0, count + 1, removeDelay);
        SearchLineBlock(_indexX, _indexY, 0, 1, count + 1, removeDelay);
        SearchLineBlock(_indexX, _indexY, 0, -1, count + 1, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, 1, 1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, -1, -1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, 1, -1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, -1, 1, count, removeDelay);
        _uniqueIndex++;
        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Larger fixed blast with count 2. Straight arms reach count + 1 = 3 cells; each switch
    /// diagonal walk covers, in the +x,+y quarter for example, (1,1), (2,1), (3,1), (1,2), (1,3)
    /// and (2,2) relative to the bomb, provided every strike returns true.
    /// </summary>
    public IEnumerator CoSecondSwitchBomb()
    {
        int count = 2;
        float removeDelay = 0.25f;
        EffectBombN e = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombN).GetComponent<EffectBombN>();

        e.transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
        e.transform.rotation = Quaternion.Euler(0f, 0f, 45f);

        // count is 2, so the effect takes the 1.8 scale.
        if (count >= 2) { e._addScale = 1.8f; }
        else { e._addScale = 0.6f; }

        SearchLineBlock(_indexX, _indexY, 1, 0, count + 1, removeDelay);
        SearchLineBlock(_indexX, _indexY, -1, 0, count + 1, removeDelay);
        SearchLineBlock(_indexX, _indexY, 0, 1, count + 1, removeDelay);
        SearchLineBlock(_indexX, _indexY, 0, -1, count + 1, removeDelay);
        // One walk per quadrant, each shaped as traced above.
        SearchDiagonalBlockBySwitchBomb(_indexX, _indexY, 1, 1, count, removeDelay);
        SearchDiagonalBlockBySwitchBomb(_indexX, _indexY, -1, -1, count, removeDelay);
        SearchDiagonalBlockBySwitchBomb(_indexX, _indexY, 1, -1, count, removeDelay);
        SearchDiagonalBlockBySwitchBomb(_indexX, _indexY, -1, 1, count, removeDelay);
        _uniqueIndex++;
        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Square blast of reach count built from four straight arms and four diagonal walks. Reach 1
    /// covers the 3x3 square around the bomb, reach 2 the 5x5 square: the +x,+y walk with count 2
    /// strikes (1,1), then (2,1) and (1,2) from its side lines, then (2,2) from its recursion.
    /// </summary>
    public IEnumerator CoBomb(int count, float removeDelay = 0.25f)
    {
        EffectBombN e = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombN).GetComponent<EffectBombN>();

        e.transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);

        if (count >= 2) { e._addScale = 1.2f; }

        SearchLineBlock(_indexX, _indexY, 1, 0, count, removeDelay);
        SearchLineBlock(_indexX, _indexY, -1, 0, count, removeDelay);
        SearchLineBlock(_indexX, _indexY, 0, 1, count, removeDelay);
        SearchLineBlock(_indexX, _indexY, 0, -1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, 1, 1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, -1, -1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, 1, -1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, -1, 1, count, removeDelay);
        _uniqueIndex++;
        yield return null;
    }

    /// <summary>
    /// Strikes up to count cells in a straight line starting one step from (x, y) in direction
    /// (offsetX, offsetY). The position moves forward only after a strike that returns true; a
    /// false result leaves x and y in place, so the remaining iterations strike that same cell
    /// again rather than reaching past it. A count of 0 or less strikes nothing.
    /// </summary>
    void SearchLineBlock(int x, int y, int offsetX, int offsetY, int count, float removeDelay = 0.25f)
    {
        for (int i = 0; i < count; ++i)
        {
            // A null lookup skips the strike and leaves the position unchanged, so later
            // iterations look at the same cell again.
            BlockBackData backData = ManagerBlock.GetBlockBackCheckExtend(x, y, offsetX, offsetY);
            if (backData != null)
            {
                bool check = SetRemoveBlock(backData, removeDelay);
                if (check)
                {
                    x += offsetX;
                    y += offsetY;
                }
            }
        }
    }

    /// <summary>
    /// Takes one diagonal step and, if that cell's strike returns true, fills the two straight
    /// lines leading away from it along x and along y with reach count - 1, then recurses with
    /// count - 1. With count 1 only the corner cell is struck, since the side lines and recursion
    /// get 0.
    /// </summary>
    void SearchDiagonalBlock(int x, int y, int addX, int addY, int count, float removeDelay = 0.25f)
    {
        BlockBackData backData = ManagerBlock.GetBlockBackCheckExtend(x, y, addX, addY);
        // count is tested before SetRemoveBlock, so a call with count 0 looks the cell up but
        // strikes nothing, which ends the recursion.
        if (backData != null && count > 0 && SetRemoveBlock(backData, removeDelay))
        {
            SearchLineBlock(x + addX, y + addY, addX, 0, count - 1, removeDelay);
            SearchLineBlock(x + addX, y + addY, 0, addY, count - 1, removeDelay);
            SearchDiagonalBlock(x + addX, y + addY, addX, addY, count - 1, removeDelay);
        }
    }

    /// <summary>
    /// Switch-bomb variant: at the first level (count 2) the side lines keep the full count instead
    /// of count - 1, stretching the shape along the axes; other counts behave like
    /// SearchDiagonalBlock.
    /// </summary>
    void SearchDiagonalBlockBySwitchBomb(int x, int y, int addX, int addY, int count, float removeDelay = 0.25f)
    {
        BlockBackData backData = ManagerBlock.GetBlockBackCheckExtend(x, y, addX, addY);
        if (backData != null && count > 0 && SetRemoveBlock(backData, removeDelay))
        {
            // From the first diagonal cell the side lines reach two more cells each, for example
            // (2,1) and (3,1) beside (1,1).
            if (count == 2)
            {
                SearchLineBlock(x + addX, y + addY, addX, 0, count, removeDelay);
                SearchLineBlock(x + addX, y + addY, 0, addY, count, removeDelay);
            }
            else
            {
                SearchLineBlock(x + addX, y + addY, addX, 0, count - 1, removeDelay);
                SearchLineBlock(x + addX, y + addY, 0, addY, count - 1, removeDelay);
            }
            // The recursion with count 1 strikes the next diagonal cell and stops there, because
            // its side lines and its own recursion get 0.
            SearchDiagonalBlockBySwitchBomb(x + addX, y + addY, addX, addY, count - 1, removeDelay);
        }
    }

    /// <summary>
    /// Rainbow pass that claims every matching, unclaimed block that is not already popping, shows
    /// beams and highlights, then pangs the claimed blocks one per frame. Compared with CoRainbow
    /// it leaves out the vine check, the _pangRainbow flag, the per-block stamp, the score award
    /// and the custom remove delay.
    /// </summary>
    public IEnumerator CoTwinRainbow()
    {
        // Reads the target type from the block on the bomb's own cell, so that cell must hold a
        // block when this starts; the read happens before the 0.1 s wait.
        BlockType type = ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock._rainbowPangType;
        yield return new WaitForSeconds(0.1f);

        // eNone means no type was chosen, so the manager's GetBlockCountRank supplies one.
        if (type == BlockType.eNone)
        {
            type = ManagerBlock.instanse.GetBlockCountRank();
        }

        // Scans rows 0 to Global.maxHCount - 1 but only columns minWCount + 1 through maxWCount -
        // 2, so the columns at minWCount and maxWCount - 1 are not searched.
        for (int y = 0; y < Global.maxHCount; ++y)
        {
            for (int x = Global.minWCount +1; x < Global.maxWCount-1; ++x)
            {
                BlockBackData backData = ManagerBlock.GetBlockBack(x, y);
                if (backData != null)
                {
                    if (backData._objBlock != null && backData._objBlock.State != BlockState.PANG && backData._objBlock.Type == type)
                    {
                        // Blocks holding an animal item and blocks already marked SkipPang are
                        // passed over.
                        if (backData._objBlock.Item == BlockItem.blockBear || backData._objBlock.Item == BlockItem.blockKangaroo || backData._objBlock.Item == BlockItem.blockRabbit || backData._objBlock.Item == BlockItem.blockTiger || backData._objBlock.Item == BlockItem.blockWildpig || backData._objBlock.Item == BlockItem.blockWolf || backData._objBlock.SkipPang)
                        {
                            continue;
                        }
                        else if (backData._objBlock._blockBombForRainbow == null)
                        {
                            // Only blocks whose _blockBombForRainbow is still null are taken, so a
                            // block claimed by another rainbow is not added twice. SkipPang makes
                            // SetRemoveBlock leave the block alone until this coroutine releases
                            // it.
                            backData._objBlock._blockBombForRainbow = this;
                            backData._objBlock.SkipPang = true;
                            rainbowPangList.Add(backData._objBlock);
                        }
                    }
                }
            }
        }

        // Each claimed block gets a beam from this bomb's block to its position and a highlight
        // sprite parented to the block itself.
        foreach (Block bb in rainbowPangList)
        {
            if (bb != null)
            {
                EffectRainbow effect = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectRainbow).GetComponent<EffectRainbow>();
                effect._endPos = bb._transform.localPosition;
                effect._startPos = _block._transform.localPosition;

                EffectRainbowLight effectL = NGUITools.AddChild(bb.gameObject, ManagerBlock.instanse._effectRainbowLight).GetComponent<EffectRainbowLight>();

                // Plain blocks use their type name plus "H"; special items use fixed highlight
                // sprite names, and an item not listed keeps the prefab's sprite.
                if (bb.Item == BlockItem.empty)
                {
                    effectL._sprite.spriteName = bb.Type + "H";
                    // Event stages swap in themed highlight sprites for two animal types; each
                    // check combines an active-event flag with the current stage's event type.
                    if (MonoSingleton<ManagerData>.Instance.IsSnoopyEvent() && bb.Type == BlockType.blockWildpig && ManagerGame.instanse._eventType == EventStageType.eSnoopy&& ManagerWorld.IsEventStage())
                    {
                        effectL._sprite.spriteName = "blockWildpigH_snoopy";
                    }else  if(MonoSingleton<ManagerData>.Instance.IsBingoEvent() && MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent() && ManagerWorld.IsBingoStage() && ManagerGame.instanse._eventType == EventStageType.eSnoopy && bb.Type == BlockType.blockWildpig)
                    {
                        effectL._sprite.spriteName = "blockWildpigH_snoopy";
                    }
                    else if (MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() && bb.Type == BlockType.blockKangaroo && ManagerGame.instanse._eventType == EventStageType.eFunasyyi && ManagerWorld.IsEventStage())
                    {
                        effectL._sprite.spriteName = "blockKangarooH_funassy";
                    }
                }
                else if (bb.Item == BlockItem.eLineV)
                {
                    effectL._sprite.spriteName = "rainbowBombV";
                }
                else if (bb.Item == BlockItem.eLineH)
                {
                    effectL._sprite.spriteName = "rainbowBombH";
                }
                else if (bb.Item == BlockItem.eBomb)
                {
                    effectL._sprite.spriteName = "rainbowBomb";
                }
                else if (bb.Item == BlockItem.eLargeTimeBomb)
                {
                    effectL._sprite.spriteName = "rainbowTimerBomb";
                }
                else if (bb.Item == BlockItem.eSmallTimeBomb)
                {
                    effectL._sprite.spriteName = "rainbowTimerBomb_A";
                }
                else if (bb.Item == BlockItem.eBlockCrackMaker)
                {
                    effectL._sprite.spriteName = "blockCmakerH";
                }
                else if (bb.Item == BlockItem.eAppleBomb)
                {
                    effectL._sprite.spriteName = "AbombH";
                }
                else if (bb.Item == BlockItem.eSeed)
                {
                    effectL._sprite.spriteName = "effectrainbow_seed";
                }
                effectL._sprite.MakePixelPerfect();
            }
        }

        // Gives the beams 0.4 s to play before any block is released.
        yield return new WaitForSeconds(0.4f);

        // Releases one block per frame, clearing SkipPang before setting PANG so the block is no
        // longer passed over.
        while (rainbowPangList.Count > 0)
        {
            // The integer Random.Range excludes its upper bound, so the pick comes from 0 to Count
            // - 2, and with one entry left Range(0, 0) returns 0. With four entries the index is
            // 0, 1 or 2, so the entry added last is released last.
            int index = UnityEngine.Random.Range(0, rainbowPangList.Count - 1);
            rainbowPangList[index].SkipPang = false;
            rainbowPangList[index].State = BlockState.PANG;
            rainbowPangList.RemoveAt(index);
            yield return null;
        }
        // The side effect runs at the bomb's cell after the list is empty; the shared score value
        // is then reset.
        if (_sideEffect) { ManagerBlock.instanse.BlockPangSideEffect(_indexX, _indexY,_bombUniqueIndex); }
        ManagerBlock.score = 0;
        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Sends three apples from the door's board to _AppleBombPos, taking one apple from the door
    /// per flight, then plays crush and blast effects, removes the block on the bomb's cell, shows
    /// a "-3" label at the door and destroys itself.
    /// </summary>
    private IEnumerator CoAppleBomb()
    {
        float _lupinTimer = 0f;
        int _disCounter = 0;
        Door.instanse.doorScaleShake();
        // Three launches, so the door loses 3, matching the "-3" label below; at steady frame time
        // they take about 0.24 s.
        while (_disCounter < 3)
        {
            // The timer is reset to 0 on each launch, so time built up past 0.08 s is dropped
            // rather than carried into the next launch.
            _lupinTimer += Global._deltaTime * 1f;
            if (_lupinTimer >= 0.08f)
            {
                Door.instanse.AddApple(-1);
                FlyApple apple = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objFlyApple.gameObject).GetComponent<FlyApple>();
                apple._delay = 0.0f;
                
                apple._startEnd = _AppleBombPos;
                // Each apple starts at the door board's world position and flies to _AppleBombPos,
                // with appleType 2 set for FlyApple to read.
                apple._startStart = Door.instanse._board.transform.position;
                apple.transform.position = apple._startStart;
                apple.appleType = 2;
                _lupinTimer = 0f;
                _disCounter++;
            }
            yield return null;
        }

        // The apples get 0.5 s in flight before the first crush effect.
        yield return new WaitForSeconds(0.5f);
        var effect = Instantiate(ManagerBlock.instanse._effectAppleCrush, _AppleBombPos, Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        // The block on the bomb's cell is removed through the manager between the two crush
        // effects.
        ManagerBlock.instanse.RemoveBlock(_indexX, _indexY);
        Global.AudioPlay(Global._instanse._audioBomb, AudioPriority.eCreateItem);
        EffectBomb eB = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBomb).GetComponent<EffectBomb>();
        eB.transform.position = _AppleBombPos;
        var eF = Instantiate(ManagerBlock.instanse._effectAppleCrush, _AppleBombPos, Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        
        // The label is built from the game UI's block score prefab but placed just above the door
        // with a fixed font size and text.
        UILabel combo = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerGameUI.instanse._objBlockScore.gameObject).GetComponent<UILabel>();
        combo.transform.position = Door.instanse._transform.position + new Vector3(0.005f, 0.11f, 0f);
        combo.fontSize = 90;
        combo.text = "-3";

        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Main rainbow: resets the score, resolves a target type, claims every matching block no other
    /// rainbow holds, shows beams, adds a flat score, then pangs the claimed blocks one per frame
    /// in random order, runs the side effect and destroys itself. Claimed blocks carry
    /// _pangRainbow, SkipPang and this bomb's stamp, so blasts reaching them in the meantime leave
    /// them alone.
    /// </summary>
    public IEnumerator CoRainbow()
    {
        // Cleared before the scan; the score for this pass is added as one sum after the beams.
        ManagerBlock.score = 0;
        // The bomb's own cell must hold a block; the type is read before the 0.1 s wait and
        // resolved afterwards.
        BlockType type = ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock._rainbowPangType;
        yield return new WaitForSeconds(0.1f);

        if (type == BlockType.eNone)
        {
            type = ManagerBlock.instanse.GetBlockCountRank();
        }

        for (int y = 0; y < Global.maxHCount; ++y)
        {
            for (int x = Global.minWCount +1; x < Global.maxWCount-1; ++x)
            {
                BlockBackData backData = ManagerBlock.GetBlockBack(x, y);
                if (backData != null)
                {
                    if (backData._objBlock != null && backData._objBlock.State != BlockState.PANG && backData._objBlock.Type == type)
                    {
                        // Vine blocks are not collected even when they match the type.
                        if (backData._objBlock.Type == BlockType.blockVine || backData._objBlock.Type == BlockType.blockVineFlower)
                        {
                            continue;
                        }
                        if (backData._objBlock.Item == BlockItem.blockBear || backData._objBlock.Item == BlockItem.blockKangaroo || backData._objBlock.Item == BlockItem.blockRabbit || backData._objBlock.Item == BlockItem.blockTiger || backData._objBlock.Item == BlockItem.blockWildpig || backData._objBlock.Item == BlockItem.blockWolf || backData._objBlock.SkipPang)
                        {
                            continue;
                        }
                        else if (backData._objBlock._blockBombForRainbow == null)
                        {
                            // The claim, the rainbow flag and SkipPang are set together; SkipPang
                            // is what makes SetRemoveBlock return early for this block.
                            backData._objBlock._blockBombForRainbow = this;
                            backData._objBlock._pangRainbow = true;
                            backData._objBlock.SkipPang = true;
                            rainbowPangList.Add(backData._objBlock);
                        }
                    }
                }
            }
        }



        foreach (Block bb in rainbowPangList)
        {
            if (bb != null)
            {
                // Each claimed block is stamped with this bomb's index before its effects are
                // created.
                bb._pangUniqueIndex = _uniqueIndex;
                EffectRainbow effect = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectRainbow).GetComponent<EffectRainbow>();
                effect._endPos = bb._transform.localPosition;
                // The beam starts at this bomb's own block, so _block must be set.
                effect._startPos = _block._transform.localPosition;

                EffectRainbowLight effectL = NGUITools.AddChild(bb.gameObject, ManagerBlock.instanse._effectRainbowLight).GetComponent<EffectRainbowLight>();
                effectL._sprite.depth = 65;
                if (bb.Item == BlockItem.empty)
                {
                    effectL._sprite.spriteName = bb.Type + "H";
                    if (MonoSingleton<ManagerData>.Instance.IsSnoopyEvent() && bb.Type == BlockType.blockWildpig && ManagerGame.instanse._eventType == EventStageType.eSnoopy && ManagerWorld.IsEventStage())
                    {
                        effectL._sprite.spriteName = "blockWildpigH_snoopy";
                    }
                    else  if (MonoSingleton<ManagerData>.Instance.IsBingoEvent() && MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent() && ManagerGame.instanse._eventType == EventStageType.eSnoopy && ManagerWorld.IsBingoStage() && bb.Type == BlockType.blockWildpig)
                    {
                        effectL._sprite.spriteName = "blockWildpigH_snoopy";
                    }
                    else if (MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() && bb.Type == BlockType.blockKangaroo && ManagerGame.instanse._eventType == EventStageType.eFunasyyi && ManagerWorld.IsEventStage())
                    {
                        effectL._sprite.spriteName = "blockKangarooH_funassy";
                    }
                }
                else if (bb.Item == BlockItem.eLockChangeBlock || bb.Item == BlockItem.eLockBlock)
                {
                    // Lock blocks show a rock highlight built from the manager's attribute name
                    // for the block type plus "H".
                    effectL._sprite.spriteName = "Rockblock" + ManagerBlock.instanse.GetAttribute(bb.Type) + "H";
                }
                else if (bb.Item == BlockItem.eLineV)
                {
                    effectL._sprite.spriteName = "rainbowBombV";
                }
                else if (bb.Item == BlockItem.eLineH)
                {
                    effectL._sprite.spriteName = "rainbowBombH";
                }
                else if (bb.Item == BlockItem.eBomb)
                {
                    effectL._sprite.spriteName = "rainbowBomb";
                }
                else if (bb.Item == BlockItem.eLargeTimeBomb)
                {
                    effectL._sprite.spriteName = "rainbowTimerBomb";
                }
                else if (bb.Item == BlockItem.eSmallTimeBomb)
                {
                    effectL._sprite.spriteName = "rainbowTimerBomb_A";
                }
                else if (bb.Item == BlockItem.eBlockCrackMaker)
                {
                    effectL._sprite.spriteName = "blockCmakerH";
                }
                else if (bb.Item == BlockItem.eAppleBomb)
                {
                    effectL._sprite.spriteName = "AbombH";
                }
                else if (bb.Item == BlockItem.eSeed)
                {
                    effectL._sprite.spriteName = "effectrainbow_seed";
                }
                effectL._sprite.MakePixelPerfect();
            }
        }

        // Beams play for 0.4 s before scoring and release.
        yield return new WaitForSeconds(0.4f);
        // One normal-block score per claimed block in a single call: 7 claimed blocks with
        // _scoreNormalBlock of 10 add 70.
        ManagerBlock.instanse.AddTotalScore(rainbowPangList.Count * ManagerBlock.instanse._scoreNormalBlock);

        // The block is removed from the list before its state changes and is given a 0.3 s remove
        // delay.
        while (rainbowPangList.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, rainbowPangList.Count - 1);
            Block block = rainbowPangList[index];
            rainbowPangList.RemoveAt(index);
            block._pangRemoveDelay = 0.3f;
            block.SkipPang = false;
            block.State = BlockState.PANG;

            Vector3 vec = block.transform.localPosition;
          
            yield return null;
        }
        // The side effect runs at the bomb's cell only after every claimed block has been
        // released.
        if (_sideEffect)
        {
            ManagerBlock.instanse.BlockPangSideEffect(_indexX, _indexY, _uniqueIndex);
        }
        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Rainbow set off from a rock: the same collect, beam, score and release steps as CoRainbow,
    /// but the target type comes from _blockType and the beams start at the grid position of the
    /// bomb's cell, so it needs neither a block on that cell nor _block.
    /// </summary>
    private IEnumerator CoRockRainbowBomb()
    {
        // Read before the 0.1 s wait; eNone is resolved afterwards through GetBlockCountRank.
        BlockType type = _blockType;
        yield return new WaitForSeconds(0.1f);

        if (type == BlockType.eNone)
        {
            type = ManagerBlock.instanse.GetBlockCountRank();
        }

        for (int y = 0; y < Global.maxHCount; ++y)
        {
            for (int x = Global.minWCount +1; x < Global.maxWCount-1; ++x)
            {
                BlockBackData backData = ManagerBlock.GetBlockBack(x, y);

                if (backData != null)
                {
                    if (backData._objBlock != null && backData._objBlock.State != BlockState.PANG && backData._objBlock.Type == type)
                    {
                        if (backData._objBlock.Type == BlockType.blockVine || backData._objBlock.Type == BlockType.blockVineFlower)
                        {
                            continue;
                        }
                        if (backData._objBlock.Item == BlockItem.blockBear || backData._objBlock.Item == BlockItem.blockKangaroo || backData._objBlock.Item == BlockItem.blockRabbit || backData._objBlock.Item == BlockItem.blockTiger || backData._objBlock.Item == BlockItem.blockWildpig || backData._objBlock.Item == BlockItem.blockWolf || backData._objBlock.SkipPang)
                        {
                            continue;
                        }
                        else if (backData._objBlock._blockBombForRainbow == null)
                        {
                            backData._objBlock._blockBombForRainbow = this;
                            backData._objBlock._pangRainbow = true;
                            backData._objBlock.SkipPang = true;
                            rainbowPangList.Add(backData._objBlock);
                        }
                    }
                }
            }
        }

        foreach (Block bb in rainbowPangList)
        {
            if (bb != null)
            {
                bb._pangUniqueIndex = _uniqueIndex;
                EffectRainbow effect = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectRainbow).GetComponent<EffectRainbow>();
                effect._endPos = bb._transform.localPosition;
                // The beam start comes from the grid index, not from a block transform.
                effect._startPos = ManagerBlock.GetPosByIndex(_indexX, _indexY);

                EffectRainbowLight effectL = NGUITools.AddChild(bb.gameObject, ManagerBlock.instanse._effectRainbowLight).GetComponent<EffectRainbowLight>();
                effectL._sprite.depth = 65;
                // There is no lock-block branch here, unlike CoRainbow, so lock items keep the
                // prefab's highlight sprite.
                if (bb.Item == BlockItem.empty)
                {
                    effectL._sprite.spriteName = bb.Type + "H";
                    if (MonoSingleton<ManagerData>.Instance.IsSnoopyEvent() && bb.Type == BlockType.blockWildpig && ManagerGame.instanse._eventType == EventStageType.eSnoopy && ManagerWorld.IsEventStage())
                    {
                        effectL._sprite.spriteName = "blockWildpigH_snoopy";
                    }
                    else  if (MonoSingleton<ManagerData>.Instance.IsBingoEvent() && MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent() && ManagerWorld.IsBingoStage() && ManagerGame.instanse._eventType == EventStageType.eSnoopy && bb.Type == BlockType.blockWildpig)
                    {
                        effectL._sprite.spriteName = "blockWildpigH_snoopy";
                    }
                    else if (MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() && bb.Type == BlockType.blockKangaroo && ManagerGame.instanse._eventType == EventStageType.eFunasyyi && ManagerWorld.IsEventStage())
                    {
                        effectL._sprite.spriteName = "blockKangarooH_funassy";
                    }
                }
                else if (bb.Item == BlockItem.eLineV)
                {
                    effectL._sprite.spriteName = "rainbowBombV";
                }
                else if (bb.Item == BlockItem.eLineH)
                {
                    effectL._sprite.spriteName = "rainbowBombH";
                }
                else if (bb.Item == BlockItem.eBomb)
                {
                    effectL._sprite.spriteName = "rainbowBomb";
                }
                else if (bb.Item == BlockItem.eLargeTimeBomb)
                {
                    effectL._sprite.spriteName = "rainbowTimerBomb";
                }
                else if (bb.Item == BlockItem.eSmallTimeBomb)
                {
                    effectL._sprite.spriteName = "rainbowTimerBomb_A";
                }
                else if (bb.Item == BlockItem.eBlockCrackMaker)
                {
                    effectL._sprite.spriteName = "blockCmakerH";
                }
                else if (bb.Item == BlockItem.eAppleBomb)
                {
                    effectL._sprite.spriteName = "AbombH";
                }
                else if (bb.Item == BlockItem.eSeed)
                {
                    effectL._sprite.spriteName = "effectrainbow_seed";
                }
                effectL._sprite.MakePixelPerfect();
            }
        }

        yield return new WaitForSeconds(0.4f);

        // Flat score per collected block, the same formula as CoRainbow.
        ManagerBlock.instanse.AddTotalScore(rainbowPangList.Count * ManagerBlock.instanse._scoreNormalBlock);

        while (rainbowPangList.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, rainbowPangList.Count - 1);

            Block block = rainbowPangList[index];
            rainbowPangList.RemoveAt(index);
            block._pangRemoveDelay = 0.3f;
            block.SkipPang = false;
            block.State = BlockState.PANG;

            Vector3 vec = block.transform.localPosition;

            yield return null;
        }
        if (_sideEffect)
        {
            ManagerBlock.instanse.BlockPangSideEffect(_indexX, _indexY, _uniqueIndex);
        }
        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Large switch line: a square blast with a 2 s remove delay, a stretching sprite intro, then a
    /// three-row horizontal sweep in both directions. Once the sweep passes distance 2 it starts
    /// CoLargeLineV, which plays its own intro, sweeps three columns and destroys the object; this
    /// coroutine itself just ends.
    /// </summary>
    private IEnumerator CoLargeLineH(int _count = 1)
    {
        Global.AudioPlay(Global._instanse._audioSwitchLineBomb, AudioPriority.eSpecialPang);
        int count = 1;
        // Blocks struck by the opening blast get a 2 s remove delay instead of the usual 0.25 s.
        float removeDelay = 2f;


        EffectBombN e = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombN).GetComponent<EffectBombN>();

        e.transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);

        if (count >= 2) { e._addScale = 1.2f; }

        // With count 1 the arms and diagonal walks together cover the eight neighbours of the
        // bomb.
        SearchLineBlock(_indexX, _indexY, 1, 0, count, removeDelay);
        SearchLineBlock(_indexX, _indexY, -1, 0, count, removeDelay);
        SearchLineBlock(_indexX, _indexY, 0, 1, count, removeDelay);
        SearchLineBlock(_indexX, _indexY, 0, -1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, 1, 1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, -1, -1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, 1, -1, count, removeDelay);
        SearchDiagonalBlock(_indexX, _indexY, -1, 1, count, removeDelay);


        // One flag per lane; a lane stops striking once CheckBlock sets its flag to false.
        List<bool> _listBoolData = new List<bool>();

        int max_count = 0;

        if (_count == 0)
        {
            max_count = 4;
        }
        else
        {
            // With the default _count of 1 this gives 12 flags, three lanes for each of four
            // directions; _count 0 gives 4 flags, one per direction.
            max_count = 4 + 8 * _count;
        }

        for (int i = 0; i < max_count; ++i)
        {
            _listBoolData.Add(true);
        }

        // Centre index per direction. With _count 1: first = 1, second = 12 / 4 + 1 = 4, third = 4
        // + 3 = 7, fourth = 7 + 3 = 10, so the lanes use flags 0-2, 3-5, 6-8 and 9-11 as centre
        // and centre ± 1. third is the +x side, fourth the -x side.
        int first = 0 + _count;
        int second = max_count / 4 + _count;
        int third = second + (second - first);
        int fourth = third + (second - first);

        float delta = 0f;
        int offset = 0;

        BlockBackData backData = null;

        // Sprite named after _blockType, placed at the bomb's cell and turned 90 degrees for the
        // horizontal variant.
        spriteBig = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombLineBig).GetComponent<UISprite>();
        spriteBig.cachedTransform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
        spriteBig.cachedTransform.localRotation = Quaternion.Euler(0f, 0f, 90f);
        spriteBig.spriteName = _blockType.ToString();

        // Event stages can swap the wolf sprite for a themed one.
        if (ManagerGame.instanse._eventType == EventStageType.eBonoBono && _blockType == BlockType.blockWolf)
        {
            spriteBig.spriteName = "blockWolf_bono";
        }

        float _timer1 = 0f;

        float _timer2 = 0f;

        // _timer1 grows at 3 per unit of Global._deltaTime; once it passes 0.8 (about 0.27 s)
        // _timer2 grows at 2 per unit, and the loop ends when _timer2 exceeds 1 about 0.5 s later,
        // so the intro lasts roughly 0.77 s at steady frames.
        while (true)
        {
            _timer1 += Global._deltaTime *3f;
            
            if(_timer1 > 0.8f)
            {
                _timer2 += Global._deltaTime * 2f;
            }

            if (_timer2 > 1f)
            {
                break;
            }

            // scale1 follows Mathf.Sin of _timer1 times Global.PI90 and is held at 1 once _timer1
            // reaches 1.
            float scale1 = Mathf.Sin(_timer1 * Global.PI90);
            if(_timer1>= 1f)
            {
                scale1 = 1f;
            }

            float scale2 = 0f;

            if (_timer1 > 0.8f)
            {
                scale2 = ManagerBlock.instanse._curveLineBombBig.Evaluate(_timer2);
            }

            // scale2 from the manager's curve is added to x and taken from y, so the sprite widens
            // along one axis while it thins along the other.
            spriteBig.cachedTransform.localScale = new Vector3(scale1 + scale2, scale1 -scale2,1f);

            yield return null;
        }

        Global.AudioPlay(Global._instanse._audioLineBomb, AudioPriority.eSpecialPang);

        // The sprite is removed and the field cleared before the sweep, which leaves spriteBig
        // free for CoLargeLineV and for OnDestroy.
        Destroy(spriteBig.gameObject);
        spriteBig = null;

        // Two beam effects start at the bomb's cell, one moving left and one right, with sprites
        // named _blockType plus "L" and "R".
        if (_lineBombH)
        {
            EffectBombLine effectA = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombLine).GetComponent<EffectBombLine>();
            EffectBombLine effectB = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombLine).GetComponent<EffectBombLine>();
            effectA._transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
            effectB._transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
            effectA._sprite.spriteName = _blockType + "L";
            effectB._sprite.spriteName = _blockType + "R";

            if (ManagerGame.instanse._eventType == EventStageType.eBonoBono && _blockType == BlockType.blockWolf)
            {
                effectA._sprite.spriteName = "blockWolfL_bono";
                effectB._sprite.spriteName = "blockWolfR_bono";
            }

            // With _count 1 the beams are doubled on their y scale.
            if (_count == 1)
            {
                effectA._scale = new Vector3(1f, 2f, 1f);
                effectB._scale = effectA._scale;
            }
            effectA._type = EEffectBombLine.eHLeft;
            effectB._type = EEffectBombLine.eHRight;
        }

        // Keeps CoLargeLineV from being started more than once.
        bool largeV = false;

        // Ends at once if _lineBombH is false, otherwise after the front passes distance 10.
        while (true)
        {
            if (_lineBombH == false)
            {
                break;
            }

            // speed is added twice, so delta grows by 16 times Global._deltaTime per frame: one
            // cell per 0.0625 s of accumulated time, and offset passes 10 after about 0.69 s.
            float speed = Global._deltaTime * 8f;

            delta += speed;
            delta += speed;

            // Strikes happen only on frames where the integer part of delta changes; a frame that
            // carries delta past two integers jumps offset by two, and the cell in between is not
            // struck.
            if ((int)delta != offset)
            {
                offset = (int)delta;
                if (offset > 10) { break; }

                
                // Once offset reaches 3 the vertical part starts in parallel while this horizontal
                // sweep carries on.
                if(offset > 2 && !largeV)
                {
                    StartCoroutine(CoLargeLineV());
                    largeV = true;
                }
                
                // i = 0 is the bomb's own row; i = 1 adds the rows at +1 and -1, each with its own
                // flag.
                for (int i = 0; i <= _count; ++i)
                {
                    if (_lineBombH)
                    {
                        // Cells (x + offset, y) and (x - offset, y), under the centre flags third
                        // and fourth.
                        if (i == 0)
                        {
                            if (_listBoolData[third])
                            {
                                backData = CheckBlock(_indexX, _indexY, offset, 0, _listBoolData, third, 0, 0.25f);
                            }
                            if (_listBoolData[fourth])
                            {
                                backData = CheckBlock(_indexX, _indexY, -offset, 0, _listBoolData, fourth, 0, 0.25f);
                            }
                        }
                        else
                        {
                            // Side rows (x ± offset, y + i) and (x ± offset, y - i) use flags
                            // third ± i and fourth ± i, so a blocked side row stops without
                            // closing the middle row.
                            if (_listBoolData[third + i])
                            {
                                backData = CheckBlock(_indexX, _indexY, offset, i, _listBoolData, third, i, 0.25f);
                            }
                            if (_listBoolData[third - i])
                            {
                                backData = CheckBlock(_indexX, _indexY, offset, -i, _listBoolData, third, -i, 0.25f);
                            }
                            if (_listBoolData[fourth + i])
                            {
                                backData = CheckBlock(_indexX, _indexY, -offset, i, _listBoolData, fourth, i, 0.25f);
                            }
                            if (_listBoolData[fourth - i])
                            {
                                backData = CheckBlock(_indexX, _indexY, -offset, -i, _listBoolData, fourth, -i, 0.25f);
                            }
                        }
                    }
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Spreads cracks around the bomb while the stage still needs more: compares the stage's
    /// collectAddCrackCount with the counts kept in Global, sends FlyCrack effects to free ground
    /// cells among 13 nearby cells, tops up existing partial cracks, then waits 0.2 s, lowers
    /// Global._crackMakerBlockBomb and destroys itself.
    /// </summary>
    private IEnumerator CoCrackMaker()
    {
        // Nothing is sent when the target is already met or exceeded; the wait, the decrement and
        // the destroy below still run.
        if (ManagerBlock.instanse._data.collectAddCrackCount > Global._addCrackCount + Global._blockCrackMaker)
        {
            // Cracks still owed: a target of 10 with 6 added and 1 from makers leaves 3.
            int _RemainCrackCount = ManagerBlock.instanse._data.collectAddCrackCount - (Global._addCrackCount + Global._blockCrackMaker);

            // Also refills _tempListCrack and _tempExistListCrack; the return value equals the
            // number of entries placed in _tempListCrack.
            int _makableBackCount = _creatCrackCount();

            if (_RemainCrackCount == 0)
            {

            }
            else if (_RemainCrackCount > _makableBackCount)
            {
                // More owed than free cells, so every free cell gets a crack; Global._crackIndex
                // is reset before each batch.
                Global._crackIndex = 0;
                foreach (BlockBackData _back in _tempListCrack)
                {
                    makeFlyCrack(_back, _crackTypeCount);
                }
            }
            else if (_RemainCrackCount == 1)
            {
                Global._crackIndex = 0;
                // Reached only with at least one free cell, because one owed and zero free is
                // caught by the branch above, so index 0 exists.
                makeFlyCrack(_tempListCrack[0], _crackTypeCount);
            }
            else
            {
                Global._crackIndex = 0;
                // Here 2 ≤ owed ≤ free, so each pass picks a remaining free cell at random and
                // removes it, and the list cannot run out before the owed count reaches 0. With 3
                // owed and 5 free, 3 distinct cells are chosen.
                while (_RemainCrackCount > 0)
                {
                    int rand = UnityEngine.Random.Range(0, _tempListCrack.Count);
                    makeFlyCrack(_tempListCrack[rand], _crackTypeCount);
                    _tempListCrack.Remove(_tempListCrack[rand]);
                    --_RemainCrackCount;
                }
            }

            // Existing cracks with no block type and a count of 1 or 2 get another FlyCrack
            // carrying their current count, with addCrack set.
            foreach (BlockBackData _back in _tempExistListCrack)
            {
                if (_back._crack != null && _back._crack._count < 3 && _back._crack._count != 0)
                {
                    makeFlyCrack(_back, _back._crack._count, true);
                }
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.2f);
        // Lowered once per run, after the 0.2 s wait, whether or not any crack was sent.
        Global._crackMakerBlockBomb--;
        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Free ground cells found by _creatCrackCount, the candidates for new cracks; CoCrackMaker
    /// removes entries as it picks them at random.
    /// </summary>
    private List<BlockBackData> _tempListCrack = new List<BlockBackData>();
    /// <summary>
    /// Ground cells that already hold a crack with block type eNone, kept for the top-up pass.
    /// </summary>
    private List<BlockBackData> _tempExistListCrack = new List<BlockBackData>();
    /// <summary>
    /// Checks 13 cells: the bomb's own cell, the four orthogonal and four diagonal neighbours, and
    /// the four cells two steps away in a straight line. Returns how many _makablePlace accepted;
    /// both lists are cleared first so an earlier call leaves nothing behind.
    /// </summary>
    int _creatCrackCount()
    {
        _tempListCrack.Clear();
        _tempExistListCrack.Clear();

        int _makableCount = 0;

        BlockBackData _target = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 0);
        if (_makablePlace(_target)) { _makableCount++; }
        // first level
        BlockBackData _target1_1 = ManagerBlock.GetBlockBack(_indexX, _indexY, 1, 0);
        BlockBackData _target1_2 = ManagerBlock.GetBlockBack(_indexX, _indexY, -1, 0);
        BlockBackData _target1_3 = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 1);
        BlockBackData _target1_4 = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, -1);
        if (_makablePlace(_target1_1)) { _makableCount++; }
        if (_makablePlace(_target1_2)) { _makableCount++; }
        if (_makablePlace(_target1_3)) { _makableCount++; }
        if (_makablePlace(_target1_4)) { _makableCount++; }
        // second level
        BlockBackData _target2_1 = ManagerBlock.GetBlockBack(_indexX, _indexY, 1, 1);
        BlockBackData _target2_2 = ManagerBlock.GetBlockBack(_indexX, _indexY, -1, 1);
        BlockBackData _target2_3 = ManagerBlock.GetBlockBack(_indexX, _indexY, 1, -1);
        BlockBackData _target2_4 = ManagerBlock.GetBlockBack(_indexX, _indexY, -1, -1);
        if (_makablePlace(_target2_1)) { _makableCount++; }
        if (_makablePlace(_target2_2)) { _makableCount++; }
        if (_makablePlace(_target2_3)) { _makableCount++; }
        if (_makablePlace(_target2_4)) { _makableCount++; }
        //third level
        BlockBackData _target3_1 = ManagerBlock.GetBlockBack(_indexX, _indexY, 2, 0);
        BlockBackData _target3_2 = ManagerBlock.GetBlockBack(_indexX, _indexY, -2, 0);
        BlockBackData _target3_3 = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 2);
        BlockBackData _target3_4 = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, -2);
        if (_makablePlace(_target3_1)) { _makableCount++; }
        if (_makablePlace(_target3_2)) { _makableCount++; }
        if (_makablePlace(_target3_3)) { _makableCount++; }
        if (_makablePlace(_target3_4)) { _makableCount++; }
        return _makableCount;
    }

    /// <summary>
    /// Returns true and records the cell in _tempListCrack when it is ground without a crack. A
    /// ground cell whose crack has block type eNone goes to _tempExistListCrack and returns false;
    /// null cells, non-ground cells and lock-block cells return false and are recorded nowhere.
    /// </summary>
    bool _makablePlace(BlockBackData _back)
    {
        if (_back != null && _back._objBlock != null)
        {
            // Lock blocks are checked first, so a locked cell is kept out of both lists even when
            // its ground is free.
            if (_back._objBlock.Item == BlockItem.eLockChangeBlock || _back._objBlock.Item == BlockItem.eLockBlock)
            {
                return false;
            }
        }
        if (_back != null && _back._crack == null && _back._ground == true)
        {
            _tempListCrack.Add(_back);
            return true;
        }
        else if (_back != null && _back._crack != null && _back._ground == true && _back._crack.blockType == BlockType.eNone)
        {
            _tempExistListCrack.Add(_back);
            return false;
        }
        return false;
    }

    /// <summary>
    /// Spawns a FlyCrack under the block anchor, moving from the bomb's cell to the target cell,
    /// and hands it the target, the crack count and the addCrack flag.
    /// </summary>
    void makeFlyCrack(BlockBackData _back, int crackCount, bool addCrack = false)
    {
        FlyCrack obj = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objFlyCrack.gameObject).GetComponent<FlyCrack>();
        obj._startEnd = ManagerBlock.GetPosByIndex(_back._indexX, _back._indexY);
        obj._startStart = ManagerBlock.GetPosByIndex(_indexX, _indexY);
        obj._sprite.spriteName = "effect_crack1_1";
        obj._sprite.depth = 2;
        obj._sprite.MakePixelPerfect();
        obj._targetBack = _back;
        obj._crackCount = crackCount;
        obj._addCrack = addCrack;
        // The manager's counter goes up by one for each FlyCrack made here, top-ups included.
        ManagerBlock.instanse.createFlyCrackCount++;
    }

    /// <summary>
    /// Vertical half of the large switch line, started from CoLargeLineH. Records blocks in columns
    /// x - 1, x and x + 1 above and below the bomb, plays its own sprite intro, sweeps those three
    /// columns in both directions with the same lane rules as CoLine, then destroys the object.
    /// </summary>
    private IEnumerator CoLargeLineV(int _count = 1)
    {
        Global.AudioPlay(Global._instanse._audioSwitchLineBomb, AudioPriority.eSpecialPang);
        List<bool> _listBoolData = new List<bool>();
        List<Block> _listUpLineBlock = new List<Block>();
        List<Block> _listDownLineBlock = new List<Block>();

        int stand = 4;

        // Up to 14 rows on the negative-y side, which the lists call up, recording blocks whose
        // cell has no net plants; the walk stops once the row index would go below 0.
        for (int i = 0; i < 14; ++i)
        {
            if (_indexY - i < 0) { break; }
            BlockBackData _back = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, -i);
            if (_back != null && _back._netPlants == null && _back._objBlock != null)
            {
                _listUpLineBlock.Add(_back._objBlock);
            }
            _back = ManagerBlock.GetBlockBack(_indexX, _indexY, -1, -i);
            if (_back != null && _back._netPlants == null && _back._objBlock != null)
            {
                _listUpLineBlock.Add(_back._objBlock);
            }
            _back = ManagerBlock.GetBlockBack(_indexX, _indexY, 1, -i);
            if (_back != null && _back._netPlants == null && _back._objBlock != null)
            {
                _listUpLineBlock.Add(_back._objBlock);
            }
        }

        // Up to 14 rows on the +y side, recording blocks whose cell does have net plants; these
        // are later struck only while that is still so.
        for (int i = 0; i < 14; ++i)
        {
            BlockBackData _back = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, i);

            if (_back != null && _back._netPlants != null && _back._objBlock != null)
            {
                _listDownLineBlock.Add(_back._objBlock);
            }
            _back = ManagerBlock.GetBlockBack(_indexX, _indexY, -1, i);

            if (_back != null && _back._netPlants != null && _back._objBlock != null)
            {
                _listDownLineBlock.Add(_back._objBlock);
            }
            _back = ManagerBlock.GetBlockBack(_indexX, _indexY, 1, i);

            if (_back != null && _back._netPlants != null && _back._objBlock != null)
            {
                _listDownLineBlock.Add(_back._objBlock);
            }
        }


        int max_count = 0;

        if (_count == 0)
        {
            max_count = 4;
        }
        else
        {
            max_count = 4 + 8 * _count;
        }

        for (int i = 0; i < max_count; ++i)
        {
            _listBoolData.Add(true);
        }

        // Same lane layout as CoLargeLineH: with _count 1 the centres are 1, 4, 7 and 10, and here
        // first is the +y side and second the -y side.
        int first = 0 + _count;
        int second = max_count / 4 + _count;
        int third = second + (second - first);
        int fourth = third + (second - first);

        float delta = 0f;
        int offset = 0;

        BlockBackData backData = null;

        spriteBig = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombLineBig).GetComponent<UISprite>();
        spriteBig.cachedTransform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
        // Unrotated, unlike the 90-degree sprite of CoLargeLineH.
        spriteBig.cachedTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        spriteBig.spriteName = _blockType.ToString();

        if (ManagerGame.instanse._eventType == EventStageType.eBonoBono && _blockType == BlockType.blockWolf)
        {
            spriteBig.spriteName = "blockWolf_bono";
        }

        float _timer1 = 0f;

        float _timer2 = 0f;

        // Same intro shape, but _timer1 grows at 4 per unit and reaches 0.8 after 0.2 s; with
        // _timer2's 0.5 s the intro lasts about 0.7 s.
        while (true)
        {
            _timer1 += Global._deltaTime *4f;
            
            if(_timer1 > 0.8f)
            {
                _timer2 += Global._deltaTime * 2f;
            }

            if (_timer2 > 1f)
            {
                break;
            }

            float scale1 = Mathf.Sin(_timer1 * Global.PI90);

            if(_timer1>= 1f)
            {
                scale1 = 1f;
            }

            float scale2 = 0f;

            if (_timer1 > 0.8f)
            {
                scale2 = ManagerBlock.instanse._curveLineBombBig.Evaluate(_timer2);
            }

            spriteBig.cachedTransform.localScale = new Vector3(scale1 + scale2, scale1 - scale2, 1f);

            yield return null;
        }

        Global.AudioPlay(Global._instanse._audioLineBomb, AudioPriority.eSpecialPang);
        Destroy(spriteBig.gameObject);
        spriteBig = null;

        // Beam pair moving down and up, created only when _lineBombV is set.
        if (_lineBombV)
        {
            EffectBombLine effectA = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombLine).GetComponent<EffectBombLine>();
            EffectBombLine effectB = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombLine).GetComponent<EffectBombLine>();
            effectA._transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
            effectB._transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
            effectA._sprite.spriteName = _blockType + "L";
            effectB._sprite.spriteName = _blockType + "R";

            if (ManagerGame.instanse._eventType == EventStageType.eBonoBono && _blockType == BlockType.blockWolf)
            {
                effectA._sprite.spriteName = "blockWolfL_bono";
                effectB._sprite.spriteName = "blockWolfR_bono";
            }

            if (_count == 1)
            {
                effectA._scale = new Vector3(1f, 2f, 1f);
                effectB._scale = effectA._scale;
            }
            effectA._type = EEffectBombLine.eVDown;
            effectB._type = EEffectBombLine.eVUp;
        }

        offset = 0;
        delta = 0f;

        // Ends at once if _lineBombV is false, otherwise when offset passes 10; the object is
        // destroyed after the loop.
        while (true)
        {
            if (_lineBombV == false)
            {
                break;
            }
            float speed = Global._deltaTime * 8f;

            delta += speed;
            delta += speed;

            if ((int)delta != offset)
            {
                offset = (int)delta;
                if (offset > 10) { break; }


                // i = 0 is the bomb's column; i = 1 adds columns x + 1 and x - 1 under flags first
                // ± i and second ± i.
                for (int i = 0; i <= _count; ++i)
                {
                    if (_lineBombV)
                    {
                        if (i == 0)
                        {
                            // +y lane. A block recorded in the down list is struck only while its
                            // cell still has net plants; any other block, and an empty cell, is
                            // struck directly. The two block branches make the same CheckBlock
                            // call, and a null lookup strikes nothing and leaves the lane open.
                            if (_listBoolData[first])
                            {
                                backData = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, offset);

                                if (backData != null && backData._objBlock != null)
                                {
                                    if (!_listDownLineBlock.Contains(backData._objBlock))
                                    {
                                        Block _block = backData._objBlock;
                                        CheckBlock(_indexX, _indexY, 0, offset, _listBoolData, first, 0, 0.25f);
                                    }
                                    else if (backData._netPlants != null)
                                    {
                                        Block _block = backData._objBlock;
                                        CheckBlock(_indexX, _indexY, 0, offset, _listBoolData, first, 0, 0.25f);
                                    }
                                }
                                else if (backData != null && backData._objBlock == null)
                                {
                                    CheckBlock(_indexX, _indexY, 0, offset, _listBoolData, first, 0, 0.25f);
                                }
                            }
                            // -y lane: the cell at -offset is struck while the flag is on. Then
                            // the cell one step nearer the bomb is checked, and if it holds a
                            // block from the up list, that block is struck at its own current
                            // indices and removed from the list, so this catch-up hits it at most
                            // once.
                            if (_listBoolData[second])
                            {
                                CheckBlock(_indexX, _indexY, 0, -offset, _listBoolData, second, 0, 0.25f);

                                backData = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, -offset + 1);

                                if (backData != null && backData._objBlock != null && _listUpLineBlock.Contains(backData._objBlock))
                                {
                                    Block _block = backData._objBlock;
                                    _listUpLineBlock.Remove(_block);
                                    CheckBlock(_block._indexX, _block._indexY, 0, 0, _listBoolData, second, 0, 0.25f);
                                }
                            }
                        }
                        else
                        {
                            // Side columns apply the centre column's rules at x + i and x - i.
                            if (_listBoolData[first + i])
                            {
                                backData = ManagerBlock.GetBlockBack(_indexX, _indexY, i, offset);
                                if (backData != null && backData._objBlock != null)
                                {
                                    if (!_listDownLineBlock.Contains(backData._objBlock))
                                    {
                                        Block _block = backData._objBlock;
                                        CheckBlock(_indexX, _indexY, i, offset, _listBoolData, first, i, 0.25f);
                                    }
                                    else if (backData._netPlants != null)
                                    {
                                        Block _block = backData._objBlock;
                                        CheckBlock(_indexX, _indexY, i, offset, _listBoolData, first, i, 0.25f);
                                    }
                                }
                                else if (backData != null && backData._objBlock == null)
                                {
                                    CheckBlock(_indexX, _indexY, i, offset, _listBoolData, first, i, 0.25f);
                                }
                            }
                            if (_listBoolData[first - i])
                            {
                                backData = ManagerBlock.GetBlockBack(_indexX, _indexY, -i, offset);
                                if (backData != null && backData._objBlock != null)
                                {
                                    if (!_listDownLineBlock.Contains(backData._objBlock))
                                    {
                                        Block _block = backData._objBlock;
                                        CheckBlock(_indexX, _indexY, -i, offset, _listBoolData, first, -i, 0.25f);
                                    }
                                    else if (backData._netPlants != null)
                                    {
                                        Block _block = backData._objBlock;
                                        CheckBlock(_indexX, _indexY, -i, offset, _listBoolData, first, -i, 0.25f);
                                    }
                                }
                                else if (backData != null && backData._objBlock == null)
                                {
                                    CheckBlock(_indexX, _indexY, -i, offset, _listBoolData, first, -i, 0.25f);
                                }
                            }
                            if (_listBoolData[second + i])
                            {
                                CheckBlock(_indexX, _indexY, i, -offset, _listBoolData, second, i, 0.25f);

                                backData = ManagerBlock.GetBlockBack(_indexX, _indexY, i, -offset + 1);

                                if (backData != null && backData._objBlock != null && _listUpLineBlock.Contains(backData._objBlock))
                                {
                                    Block _block = backData._objBlock;
                                    _listUpLineBlock.Remove(_block);
                                    CheckBlock(_block._indexX, _block._indexY, 0, 0, _listBoolData, second, i, 0.25f);
                                }
                            }
                            if (_listBoolData[second - i])
                            {
                                CheckBlock(_indexX, _indexY, -i, -offset, _listBoolData, second, -i, 0.25f);

                                backData = ManagerBlock.GetBlockBack(_indexX, _indexY, -i, -offset + 1);

                                if (backData != null && backData._objBlock != null && _listUpLineBlock.Contains(backData._objBlock))
                                {
                                    Block _block = backData._objBlock;
                                    _listUpLineBlock.Remove(_block);
                                    CheckBlock(_block._indexX, _block._indexY, 0, 0, _listBoolData, second, -i, 0.25f);
                                }
                            }
                        }
                    }
                }
            }
            yield return null;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Standard line bomb with single-cell lanes (_count 0): records blocks above and below,
    /// creates beam effects for each active direction, advances a front one cell at a time up to
    /// distance 10 striking through CheckBlock in each active lane, then destroys itself. A lane
    /// stops after a false strike, but the loop runs its full length either way.
    /// </summary>
    private IEnumerator CoLine(int _count = 0)
    {
        List<bool> _listBoolData = new List<bool>();
        List<Block> _listUpLineBlock = new List<Block>();
        List<Block> _listDownLineBlock = new List<Block>();

        int stand = 4;

        // Up to 14 cells on the -y side, stopping at row 0, recording blocks whose cell has no net
        // plants.
        for (int i = 0; i < 14; ++i)
        {
            if (_indexY - i < 0) { break; }
            BlockBackData _back = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, -i);
            if (_back != null && _back._netPlants == null && _back._objBlock != null)
            {
                _listUpLineBlock.Add(_back._objBlock);
            }
        }

        // Up to 14 cells on the +y side, recording blocks whose cell has net plants; these are
        // struck later only while the net plants are still there.
        for (int i = 0; i < 14; ++i)
        {
            BlockBackData _back = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, i);

            if (_back != null && _back._netPlants != null && _back._objBlock != null)
            {
                _listDownLineBlock.Add(_back._objBlock);
            }
        }



        int max_count = 0;

        // _count 0, as Start passes, gives four flags.
        if (_count == 0)
        {
            max_count = 4;
        }
        else
        {
            max_count = 4 + 8 * _count;
        }

        for (int i = 0; i < max_count; ++i)
        {
            _listBoolData.Add(true);
        }

        // With _count 0: first = 0 (+y), second = 1 (-y), third = 2 (+x), fourth = 3 (-x).
        int first = 0 + _count;
        int second = max_count / 4 + _count;
        int third = second + (second - first);
        int fourth = third + (second - first);

        float delta = 0f;
        int offset = 0;

        BlockBackData backData = null;

        // Vertical beam pair with sprites named after _blockType.
        if (_lineBombV)
        {
            EffectBombLine effectA = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombLine).GetComponent<EffectBombLine>();
            EffectBombLine effectB = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombLine).GetComponent<EffectBombLine>();
            effectA._transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
            effectB._transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
            effectA._sprite.spriteName = _blockType + "L";
            effectB._sprite.spriteName = _blockType + "R";

            if (ManagerGame.instanse._eventType == EventStageType.eBonoBono && _blockType == BlockType.blockWolf)
            {
                effectA._sprite.spriteName = "blockWolfL_bono";
                effectB._sprite.spriteName = "blockWolfR_bono";
            }

            if (_count == 1)
            {
                effectA._scale = new Vector3(1f, 2f, 1f);
                effectB._scale = effectA._scale;
            }
            effectA._type = EEffectBombLine.eVDown;
            effectB._type = EEffectBombLine.eVUp;
        }

        if (_lineBombH)
        {
            EffectBombLine effectA = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombLine).GetComponent<EffectBombLine>();
            EffectBombLine effectB = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectBombLine).GetComponent<EffectBombLine>();
            effectA._transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
            effectB._transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
            effectA._sprite.spriteName = _blockType + "L";
            effectB._sprite.spriteName = _blockType + "R";

            if (ManagerGame.instanse._eventType == EventStageType.eBonoBono && _blockType == BlockType.blockWolf)
            {
                effectA._sprite.spriteName = "blockWolfL_bono";
                effectB._sprite.spriteName = "blockWolfR_bono";
            }

            if (_count == 1)
            {
                effectA._scale = new Vector3(1f, 2f, 1f);
                effectB._scale = effectA._scale;
            }
            effectA._type = EEffectBombLine.eHLeft;
            effectB._type = EEffectBombLine.eHRight;
        }

        // delta grows by 16 times Global._deltaTime per frame, so the front reaches distance 11
        // and the loop ends after about 0.69 s.
        while (true)
        {
            float speed = Global._deltaTime * 8f;

            delta += speed;
            delta += speed;

            // offset starts at 0 and a strike happens only when it changes, so the sweep never
            // strikes the bomb's own cell.
            if ((int)delta != offset)
            {
                offset = (int)delta;
                if (offset > 10) { break; }


                for (int i = 0; i <= _count; ++i)
                {
                    if (_lineBombH)
                    {
                        // Left and right lanes strike (x + offset, y) and (x - offset, y) while
                        // their flags hold.
                        if (_listBoolData[third])
                        {
                            CheckBlock(_indexX, _indexY, offset, 0, _listBoolData, third, 0, 0.25f);
                        }
                        if (_listBoolData[fourth])
                        {
                            CheckBlock(_indexX, _indexY, -offset, 0, _listBoolData, fourth, 0, 0.25f);
                        }
                    }

                    if (_lineBombV)
                    {
                        // +y lane: a block recorded in the down list is struck only while its cell
                        // still has net plants; other blocks and empty cells are struck directly.
                        if (_listBoolData[first])
                        {
                            backData = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, offset);

                            if (backData != null && backData._objBlock != null)
                            {
                                if (!_listDownLineBlock.Contains(backData._objBlock))
                                {
                                    Block _block = backData._objBlock;
                                    CheckBlock(_indexX, _indexY, 0, offset, _listBoolData, first, 0, 0.25f);
                                }
                                else if (backData._netPlants != null)
                                {
                                    Block _block = backData._objBlock;
                                    CheckBlock(_indexX, _indexY, 0, offset, _listBoolData, first, 0, 0.25f);
                                }
                            }
                            else if (backData != null && backData._objBlock == null)
                            {
                                CheckBlock(_indexX, _indexY, 0, offset, _listBoolData, first, 0, 0.25f);
                            }
                        }
                        // -y lane plus the catch-up check one cell behind the front, as in
                        // CoLargeLineV.
                        if (_listBoolData[second])
                        {
                            CheckBlock(_indexX, _indexY, 0, -offset, _listBoolData, second, 0, 0.25f);

                            backData = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, -offset + 1);

                            if (backData != null && backData._objBlock != null && _listUpLineBlock.Contains(backData._objBlock))
                            {
                                Block _block = backData._objBlock;
                                _listUpLineBlock.Remove(_block);
                                CheckBlock(_block._indexX, _block._indexY, 0, 0, _listBoolData, second, 0, 0.25f);
                            }
                        }
                    }
                }
            }
            yield return null;
        }
        _listUpLineBlock.Clear();
        Destroy(gameObject);
    }

    /// <summary>
    /// Rainbow that turns matching blocks into line bombs. It pangs crack makers at once, skips
    /// locked bombs, queues lock blocks for a delayed batch, queues existing bombs and lines as
    /// they are, and converts other unclaimed blocks into a random horizontal or vertical line
    /// before queueing them. After 0.4 s the queue is released in scan order, one block every
    /// changeLineBombTimer seconds.
    /// </summary>
    private IEnumerator CoChangeLineBomb()
    {
        // The bomb's own cell must hold a block; there is no eNone fallback here, unlike
        // CoRainbow.
        BlockType type = ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock._rainbowPangType;

        // Rows are bounded by Global.blockMaxHCount here rather than Global.maxHCount; columns use
        // the same inner range as the other rainbow scans.
        for (int y = 0; y < Global.blockMaxHCount; ++y)
        {
            for (int x = Global.minWCount+1; x < Global.maxWCount-1; ++x)
            {
                BlockBackData backData = ManagerBlock.GetBlockBack(x, y);
                if (backData != null)
                {
                    if (backData._objBlock != null && backData._objBlock.State != BlockState.PANG && backData._objBlock.Type == type)
                    {
                        // Crack makers are set to PANG during the scan, with no beam and no 0.4 s
                        // wait.
                        if (backData._objBlock.Item == BlockItem.eBlockCrackMaker)
                        {
                            backData._objBlock.State = BlockState.PANG;
                        }
                        else if (backData._objBlock.Item == BlockItem.eLockBomb || backData._objBlock.Item == BlockItem.eLockLineH || backData._objBlock.Item == BlockItem.eLockLineW)
                        {
                            // Locked bombs and locked lines are left untouched.
                            continue;
                        }
                        else if (backData._objBlock.Item == BlockItem.eLockBlock || backData._objBlock.Item == BlockItem.eLockChangeBlock)
                        {
                            // Lock blocks get a beam and a rock highlight now and go to
                            // latePangList, which destroyLockBlock releases together.
                            EffectRainbow effect = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectRainbow).GetComponent<EffectRainbow>();
                            effect._endPos = backData._objBlock._transform.localPosition;
                            effect._startPos = ManagerBlock.GetPosByIndex(_indexX, _indexY);

                            EffectRainbowLight effectL = NGUITools.AddChild(backData._objBlock.gameObject, ManagerBlock.instanse._effectRainbowLight).GetComponent<EffectRainbowLight>();
                            effectL._sprite.spriteName = "Rockblock" + ManagerBlock.instanse.GetAttribute(backData._objBlock.Type) + "H";
                            effectL._sprite.MakePixelPerfect();
                            latePangList.Add(backData._objBlock);
                        }
                        else if (backData._objBlock.Item == BlockItem.eBomb)
                        {
                            // Existing bombs and lines are queued without a claim or SkipPang, so
                            // another effect can still strike them before their turn.
                            rainbowPangList.Add(backData._objBlock);
                            EffectRainbowLight effectL = NGUITools.AddChild(backData._objBlock.gameObject, ManagerBlock.instanse._effectRainbowLight).GetComponent<EffectRainbowLight>();
                            effectL._sprite.spriteName = "rainbowBomb";
                        }
                        else if (backData._objBlock.Item == BlockItem.eLineV)
                        {
                            rainbowPangList.Add(backData._objBlock);
                            EffectRainbowLight effectL = NGUITools.AddChild(backData._objBlock.gameObject, ManagerBlock.instanse._effectRainbowLight).GetComponent<EffectRainbowLight>();
                            effectL._sprite.spriteName = "rainbowBombV";
                        }
                        else if (backData._objBlock.Item == BlockItem.eLineH)
                        {
                            rainbowPangList.Add(backData._objBlock);
                            EffectRainbowLight effectL = NGUITools.AddChild(backData._objBlock.gameObject, ManagerBlock.instanse._effectRainbowLight).GetComponent<EffectRainbowLight>();
                            effectL._sprite.spriteName = "rainbowBombH";
                        }
                        else if (backData._objBlock._blockBombForRainbow == null)
                        {
                            // Claimed as in the other rainbows; rand is 0 for a horizontal line
                            // and 1 for a vertical one, and the same value picks the highlight
                            // sprite below.
                            backData._objBlock._blockBombForRainbow = this;
                            int rand = UnityEngine.Random.Range(0, 2);
                            if (backData._objBlock.Item == BlockItem.eLockBlock || backData._objBlock.Item == BlockItem.eLockChangeBlock)
                            {
                            }
                            else
                            {
                                if (backData._objBlock.Item != BlockItem.eLineH && backData._objBlock.Item != BlockItem.eLineV)
                                {
                                    // The block's item is replaced, so it is a line item by the
                                    // time it is released.
                                    if (rand == 0) { backData._objBlock.Item = BlockItem.eLineH; }
                                    else { backData._objBlock.Item = BlockItem.eLineV; }
                                }
                            }
                            // SkipPang keeps blasts from popping the converted block before its
                            // turn.
                            backData._objBlock.SkipPang = true;
                            rainbowPangList.Add(backData._objBlock);
                            EffectRainbow effect = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectRainbow).GetComponent<EffectRainbow>();
                            effect._endPos = backData._objBlock._transform.localPosition;
                            effect._startPos = ManagerBlock.GetPosByIndex(_indexX, _indexY);

                            EffectRainbowLight effectL = NGUITools.AddChild(backData._objBlock.gameObject, ManagerBlock.instanse._effectRainbowLight).GetComponent<EffectRainbowLight>();
                            if (rand == 0)
                            {
                                effectL._sprite.spriteName = "rainbowBombH";
                            }
                            else
                            {
                                effectL._sprite.spriteName = "rainbowBombV";
                            }
                            effectL._sprite.MakePixelPerfect();

                        }
                    }
                }
            }
        }

        // Beams play for 0.4 s before release.
        yield return new WaitForSeconds(0.4f);

        // Runs in parallel: the lock blocks pang 0.2 s from now while the queue below starts
        // releasing.
        StartCoroutine(destroyLockBlock());

        // Accumulates Global._deltaTime; each time it passes changeLineBombTimer it resets and one
        // block is released, so 6 queued blocks take about 1.8 s.
        float timer = 0f;
        while (rainbowPangList.Count > 0)
        {

            timer += Global._deltaTime;
            if (timer > changeLineBombTimer)
            {
                timer = 0f;
                int index = 0;
                // Takes the front of the list, so blocks go in scan order, row by row.
                Block block = rainbowPangList[index];
                rainbowPangList.Remove(block);
                block._pangRemoveDelay = 0.5f;
                block.SkipPang = false;

                // Net plants on the block's cell are popped before the block itself; the lookup
                // must return a cell for the block's stored indices.
                if (ManagerBlock.GetBlockBack(block._indexX, block._indexY)._netPlants != null)
                {
                    ManagerBlock.GetBlockBack(block._indexX, block._indexY)._netPlants.OnPang();
                }
                block.State = BlockState.PANG;

                // Destroys as soon as the last block is released; the Destroy after the loop
                // covers a queue that starts empty.
                if (rainbowPangList.Count <= 0)
                {
                    Destroy(gameObject);
                }
            }
            yield return null;
        }
        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Waits 0.2 s, then sets every lock block gathered by CoChangeLineBomb to PANG in the same
    /// frame.
    /// </summary>
    private IEnumerator destroyLockBlock()
    {
        yield return new WaitForSeconds(0.2f);
        foreach (Block lockBlock in latePangList)
        {
            lockBlock.State = BlockState.PANG;
        }
        yield return null;
    }

    /// <summary>
    /// Clears the board in a square spiral: freezes block movement and creation, walks outward from
    /// the bomb's cell, and for each eligible block shows a beam and highlight, claims it and sets
    /// it to PANG, pausing 0.035 s per block. It stops once enough non-null cells are visited,
    /// stops the loop sound, sets timings on the block at the bomb's cell, resumes movement and
    /// creation, and destroys itself after 0.1 s.
    /// </summary>
    private IEnumerator CoCleanRainbow()
    {
        // Paired with AllBlockMove and StartBlockCreate at the end; nothing else in this class
        // resumes them, so the board stays frozen until this coroutine reaches its end.
        ManagerBlock.instanse.AllBlockStop();
        ManagerBlock.instanse.StopBlockCreate();

        // Spiral state: in_indexX and in_indexY are the cursor, m the leg length, s the step sign,
        // n the number of non-null cells visited, count the number of passes.
        int in_indexX = _indexX;
        int in_indexY = _indexY;
        int j = 0;
        int n = 0;
        int m = 0;
        int s = 1;
        int count = 0;
        // Each pass walks a y leg of m cells then an x leg of m + 1 cells. Relative to the bomb
        // the visits go (0,0), (1,0), (1,-1), (0,-1), (-1,-1), (-1,0), (-1,1), (0,1), (1,1), (2,1)
        // and onward; the 500-pass cap bounds the loop if n never reaches its limit.
        while (count < 500)
        {
            for (int i = 0; i < m; ++i)
            {
                BlockBackData backData = ManagerBlock.GetBlockBackCheckExtend(in_indexX, in_indexY);
                if (backData != null)
                {
                    // The bomb's own block and keys, laboratory animals, plant pots, honey, HP,
                    // skill, vine, event and treasure blocks are skipped, but their cells still
                    // count towards n.
                    if (backData._objBlock != null && backData._objBlock != _block
                        && backData._objBlock.Type != BlockType.blockKey
                        && backData._objBlock.Type != BlockType.blockLaboratoryAnimal
                        && backData._objBlock.Type != BlockType.plantPot
                        && backData._objBlock.Type != BlockType.keyPlantPot
                        && backData._objBlock.Type != BlockType.applePlantPot
                        && backData._objBlock.Type != BlockType.blockHoney
                        && backData._objBlock.Type != BlockType.blockHP20
                        && backData._objBlock.Type != BlockType.blockHP50
                        && backData._objBlock.Type != BlockType.blockSkill01
                        && backData._objBlock.Type != BlockType.blockVine
                        && backData._objBlock.Type != BlockType.blockVineFlower
                        && backData._objBlock.Type != BlockType.blockEvent
                        && backData._objBlock.Type != BlockType.blockTreasure
                    )
                    {
                        EffectRainbow effect = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectRainbow).GetComponent<EffectRainbow>();
                        effect._endPos = backData._objBlock._transform.localPosition;
                        effect._startPos = ManagerBlock.GetPosByIndex(_indexX, _indexY);

                        EffectRainbowLight effectL = NGUITools.AddChild(backData._objBlock.gameObject, ManagerBlock.instanse._effectRainbowLight).GetComponent<EffectRainbowLight>();
                        // The inner Item test repeats the outer one; plain blocks get their type
                        // name plus "H" with the event variants, and items not listed fall to the
                        // final else, which also uses the type name.
                        if (backData._objBlock.Item == BlockItem.empty)
                        {
                            if (backData._objBlock.Item == BlockItem.empty)
                            {
                                effectL._sprite.spriteName = backData._objBlock.Type + "H";
                                if (MonoSingleton<ManagerData>.Instance.IsSnoopyEvent() && backData._objBlock.Type == BlockType.blockWildpig && ManagerGame.instanse._eventType == EventStageType.eSnoopy && ManagerWorld.IsEventStage())
                                {
                                    effectL._sprite.spriteName = "blockWildpigH_snoopy";
                                }
                                else  if(MonoSingleton<ManagerData>.Instance.IsBingoEvent() && MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent() && ManagerGame.instanse._eventType == EventStageType.eSnoopy && ManagerWorld.IsBingoStage() && backData._objBlock.Type == BlockType.blockWildpig)
                                {
                                    effectL._sprite.spriteName = "blockWildpigH_snoopy";
                                }
                                else if (MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() && backData._objBlock.Type == BlockType.blockKangaroo && ManagerGame.instanse._eventType == EventStageType.eFunasyyi && ManagerWorld.IsEventStage())
                                {
                                    effectL._sprite.spriteName = "blockKangarooH_funassy";
                                }
                            }
                        }
                        else if (backData._objBlock.Item == BlockItem.eLineV)
                        {
                            effectL._sprite.spriteName = "rainbowBombV";
                        }
                        else if (backData._objBlock.Item == BlockItem.eLineH)
                        {
                            effectL._sprite.spriteName = "rainbowBombH";
                        }
                        else if (backData._objBlock.Item == BlockItem.eBomb)
                        {
                            effectL._sprite.spriteName = "rainbowBomb";
                        }
                        else if (backData._objBlock.Item == BlockItem.eLargeTimeBomb)
                        {
                            effectL._sprite.spriteName = "rainbowTimerBomb";
                        }
                        else if (backData._objBlock.Item == BlockItem.eSmallTimeBomb)
                        {
                            effectL._sprite.spriteName = "rainbowTimerBomb_A";
                        }
                        else if (backData._objBlock.Item == BlockItem.eBlockCrackMaker)
                        {
                            effectL._sprite.spriteName = "blockCmakerH";
                        }
                        else if (backData._objBlock.Item == BlockItem.eAppleBomb)
                        {
                            effectL._sprite.spriteName = "AbombH";
                        }
                        else if (backData._objBlock.Item == BlockItem.eSeed)
                        {
                            effectL._sprite.spriteName = "effectrainbow_seed";
                        }
                        else if (backData._objBlock.Item == BlockItem.eLockChangeBlock || backData._objBlock.Item == BlockItem.eLockBlock)
                        {
                            effectL._sprite.spriteName = "Rockblock" + ManagerBlock.instanse.GetAttribute(backData._objBlock.Type) + "H";
                        }
                        else
                        {
                            effectL._sprite.spriteName = backData._objBlock.Type + "H";
                        }
                        effectL._sprite.MakePixelPerfect();

                        // No SkipPang and no release queue here: the block is claimed and set to
                        // PANG straight away.
                        backData._objBlock._blockBombForRainbow = this;
                        backData._objBlock._pangRainbow = true;
                        backData._objBlock.State = BlockState.PANG;
                        // Each struck block holds the walk for 0.035 s, so 40 blocks take about
                        // 1.4 s; skipped cells cost no time.
                        yield return new WaitForSeconds(0.035f);
                    }
                    // n counts every cell the lookup returns, eligible or not.
                    ++n;
                }
                // The y leg moves the cursor by s after each cell, so the x leg starts where it
                // ended.
                in_indexY += s;
            }
            // Checked between the two legs: the walk ends once n reaches (blockMaxWCount - 1) *
            // (blockMaxHCount - 1), for example 8 * 9 = 72 with settings of 9 and 10.
            if (n >= (Global.blockMaxWCount - 1) * (Global.blockMaxHCount - 1)) { break; }
            // x leg, one cell longer than the y leg.
            for (int i = 0; i <= m; ++i)
            {
                BlockBackData backData = ManagerBlock.GetBlockBackCheckExtend(in_indexX, in_indexY);
                if (backData != null)
                {
                    if (backData._objBlock != null && backData._objBlock != _block
                        && backData._objBlock.Type != BlockType.blockKey
                        && backData._objBlock.Type != BlockType.blockLaboratoryAnimal
                        && backData._objBlock.Type != BlockType.plantPot
                        && backData._objBlock.Type != BlockType.keyPlantPot
                        && backData._objBlock.Type != BlockType.applePlantPot
                        && backData._objBlock.Type != BlockType.blockHoney
                        && backData._objBlock.Type != BlockType.blockHP20
                        && backData._objBlock.Type != BlockType.blockHP50
                        && backData._objBlock.Type != BlockType.blockSkill01
                        && backData._objBlock.Type != BlockType.blockVine
                        && backData._objBlock.Type != BlockType.blockVineFlower
                        && backData._objBlock.Type != BlockType.blockEvent
                        && backData._objBlock.Type != BlockType.blockTreasure
                    )
                    {
                        EffectRainbow effect = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._effectRainbow).GetComponent<EffectRainbow>();
                        effect._endPos = backData._objBlock._transform.localPosition;
                        effect._startPos = ManagerBlock.GetPosByIndex(_indexX, _indexY);

                        EffectRainbowLight effectL = NGUITools.AddChild(backData._objBlock.gameObject, ManagerBlock.instanse._effectRainbowLight).GetComponent<EffectRainbowLight>();
                        if (backData._objBlock.Item == BlockItem.empty)
                        {
                            if (backData._objBlock.Item == BlockItem.empty)
                            {
                                effectL._sprite.spriteName = backData._objBlock.Type + "H";
                                if (MonoSingleton<ManagerData>.Instance.IsSnoopyEvent() && backData._objBlock.Type == BlockType.blockWildpig && ManagerGame.instanse._eventType == EventStageType.eSnoopy && ManagerWorld.IsEventStage())
                                {
                                    effectL._sprite.spriteName = "blockWildpigH_snoopy";
                                }
                                else  if(MonoSingleton<ManagerData>.Instance.IsBingoEvent() && MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent() && ManagerGame.instanse._eventType == EventStageType.eSnoopy && ManagerWorld.IsBingoStage() && backData._objBlock.Type == BlockType.blockWildpig)
                                {
                                    effectL._sprite.spriteName = "blockWildpigH_snoopy";
                                }
                                else if (MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() && backData._objBlock.Type == BlockType.blockKangaroo && ManagerGame.instanse._eventType == EventStageType.eFunasyyi && ManagerWorld.IsEventStage())
                                {
                                    effectL._sprite.spriteName = "blockKangarooH_funassy";
                                }
                            }
                        }
                        else if (backData._objBlock.Item == BlockItem.eLineV)
                        {
                            effectL._sprite.spriteName = "rainbowBombV";
                        }
                        else if (backData._objBlock.Item == BlockItem.eLineH)
                        {
                            effectL._sprite.spriteName = "rainbowBombH";
                        }
                        else if (backData._objBlock.Item == BlockItem.eBomb)
                        {
                            effectL._sprite.spriteName = "rainbowBomb";
                        }
                        else if (backData._objBlock.Item == BlockItem.eLargeTimeBomb)
                        {
                            effectL._sprite.spriteName = "rainbowTimerBomb";
                        }
                        else if (backData._objBlock.Item == BlockItem.eSmallTimeBomb)
                        {
                            effectL._sprite.spriteName = "rainbowTimerBomb_A";
                        }
                        else if (backData._objBlock.Item == BlockItem.eBlockCrackMaker)
                        {
                            effectL._sprite.spriteName = "blockCmakerH";
                        }
                        else if (backData._objBlock.Item == BlockItem.eAppleBomb)
                        {
                            effectL._sprite.spriteName = "AbombH";
                        }
                        else if (backData._objBlock.Item == BlockItem.eSeed)
                        {
                            effectL._sprite.spriteName = "effectrainbow_seed";
                        }
                        else if (backData._objBlock.Item == BlockItem.eLockChangeBlock || backData._objBlock.Item == BlockItem.eLockBlock)
                        {
                            effectL._sprite.spriteName = "Rockblock" + ManagerBlock.instanse.GetAttribute(backData._objBlock.Type) + "H";
                        }
                        else
                        {
                            effectL._sprite.spriteName = backData._objBlock.Type + "H";
                        }
                        effectL._sprite.MakePixelPerfect();

                        backData._objBlock._blockBombForRainbow = this;
                        backData._objBlock._pangRainbow = true;
                        backData._objBlock.State = BlockState.PANG;
                        yield return new WaitForSeconds(0.035f);
                    }
                    ++n;
                }
                in_indexX += s;
            }
            // The leg length grows by one and the direction flips after each pair of legs.
            ++m;
            s = -s;
            ++count;
        }
        // Checked only when sound effects are on, the same condition under which Start added the
        // looping source.
        if (Global._soundEffect && GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Stop();
        }
        // The block still on the bomb's own cell, left out of the spiral, gets a 1 s remove delay,
        // a 0.3 s alpha delay, a reset state timer and _skipDestroy cleared.
        Block block = ManagerBlock.GetBlock(_indexX, _indexY, 0, 0);
        if (block != null)
        {
            block._pangRemoveDelay = 1f;
            block._pangAlphaDelay = 0.3f;
            block._stateTimer = 0f;
            block._skipDestroy = false;
            // The linked light effect, when one is assigned, has its maxTime set to 0.
            if (this.effect != null) this.effect.maxTime = 0f;
        }
        // Resumes what the first two calls stopped, then waits 0.1 s before destroying the object.
        ManagerBlock.instanse.AllBlockMove();
        ManagerBlock.instanse.StartBlockCreate();
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Used by switch types without an area of their own: runs the side effect at the bomb's cell
    /// when _sideEffect is set, then destroys the object.
    /// </summary>
    IEnumerator RemoveBlock()
    {
        if (_sideEffect) { ManagerBlock.instanse.BlockPangSideEffect(_indexX, _indexY,_uniqueIndex); }
        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// Strikes one cell and reports whether a line may go on past it. false comes back for a null
    /// cell, a column outside minWCount to maxWCount - 1, dolls, and for laboratory animals, locked
    /// bombs and lines, rocks, stones and rock bombs not yet stamped by this bomb; every other path
    /// returns true. Order matters: slime is hit first, net plants shield what lies under them, a
    /// SkipPang block is left alone, and only then is the block, or on an empty cell the obstacle,
    /// handled by type.
    /// </summary>
    bool SetRemoveBlock(BlockBackData backData, float delay = 0.25f)
    {
        if (backData != null)
        {
            Vector3 vectrophy = Vector3.zero;

            // Cells outside columns minWCount to maxWCount - 1 are not struck, which also ends a
            // line there.
            if(backData._indexX < Global.minWCount || backData._indexX >= Global.maxWCount)
            {
                return false;
            }

            // Slime takes a hit before anything else and does not end the strike.
            if (backData._slime != null)
            {
                backData._slime.OnPang();
            }

            // Net plants take the hit instead of whatever lies under them; their OnPang result
            // becomes the shared score value.
            if (backData._netPlants != null)
            {
                ManagerBlock.score = backData._netPlants.OnPang();
                return true;
            }
            if (backData._objBlock != null)
            {
                // A block claimed by a rainbow is left alone but lets the line continue.
                if (backData._objBlock.SkipPang) { return true; }
                // Each block that gets past SkipPang receives the remove delay and the bomb-hit
                // flag, even if no branch below sets it to PANG.
                backData._objBlock._pangRemoveDelay = delay;
                backData._objBlock._takeEffectBomb = true;
                // Keys are not popped by this method and do not stop the line.
                if (backData._objBlock.Type == BlockType.blockKey) { return true; }
                else if (backData._objBlock.Type == BlockType.blockLaboratoryAnimal && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    // With count 0 the first strike only raises count to 1; a strike that finds
                    // count non-zero sets PANG. Either way the line stops here, and a second
                    // strike from the same bomb skips this branch.
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    if (backData._objBlock.count == 0)
                    {
                        backData._objBlock.count = 1;
                    }
                    else
                    {
                        backData._objBlock.State = BlockState.PANG;
                    }
                    return false;
                }
                else if (backData._objBlock.Type == BlockType.blockApple && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    // Apple, ice apple, clock and the other stamp-guarded types pop once per bomb
                    // stamp and let the line pass.
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Type == BlockType.blockIceApple && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Type == BlockType.blockClock && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Type == BlockType.blockCherry5 && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    // Cherry, duck, event, treasure and candy blocks have no return of their own;
                    // after popping they reach the final return true.
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                }
                else if (backData._objBlock.Type == BlockType.blockCherry10 && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                }
                else if (backData._objBlock.Type == BlockType.blockDuck && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                }
                else if (backData._objBlock.Type == BlockType.blockEvent && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                }
                else if (backData._objBlock.Type == BlockType.blockTreasure && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                }
                else if (backData._objBlock.Type == BlockType.blockCandy && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                }
                else if (backData._objBlock.Type == BlockType.blockMagma)
                {
                    // Magma blocks have no stamp guard, so repeated strikes from one bomb set PANG
                    // again.
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Type == BlockType.blockDoll)
                {
                    // Dolls pop, zero the shared score value and end the line; there is no stamp
                    // guard.
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    vectrophy = backData._objBlock.transform.localPosition;
                    backData._objBlock.State = BlockState.PANG;
                    ManagerBlock.score = 0;
                    return false;
                }
                else if (backData._objBlock.Type == BlockType.Black_Bear || backData._objBlock.Type == BlockType.Black_Tiger || backData._objBlock.Type == BlockType.Black_Kangaroo || backData._objBlock.Type == BlockType.Black_Rabbit || backData._objBlock.Type == BlockType.Black_Wildpig || backData._objBlock.Type == BlockType.Black_Wolf)
                {
                    // Black animal blocks pop, zero the score value and let the line pass.
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    vectrophy = backData._objBlock.transform.localPosition;
                    backData._objBlock.State = BlockState.PANG;
                    ManagerBlock.score = 0;
                    return true;
                }
                else if (backData._objBlock.Type == BlockType.blockBee && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Type == BlockType.plantPot && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Type == BlockType.keyPlantPot && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Type == BlockType.applePlantPot && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Item == BlockItem.eBomb)
                {
                    // Bomb and line items pop with no stamp check and zero the score value.
                    vectrophy = backData._objBlock.transform.localPosition;
                    backData._objBlock.State = BlockState.PANG;
                    ManagerBlock.score = 0;
                    return true;
                }
                else if (backData._objBlock.Item == BlockItem.eLineH || backData._objBlock.Item == BlockItem.eLineV)
                {
                    vectrophy = backData._objBlock.transform.localPosition;
                    backData._objBlock.State = BlockState.PANG;
                    ManagerBlock.score = 0;
                    return true;
                }
                else if (backData._objBlock.Type == BlockType.blockRainbow)
                {
                    // Rainbow blocks are stamped and popped, and the line continues.
                    vectrophy = backData._objBlock.transform.localPosition;
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    ManagerBlock.score = 0;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Item == BlockItem.eCactus)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    vectrophy = backData._objBlock.transform.localPosition;
                    ManagerBlock.score = 0;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Item == BlockItem.eTimeBomb)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    vectrophy = backData._objBlock.transform.localPosition;
                    ManagerBlock.score = 0;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Item == BlockItem.eSmallTimeBomb)
                {
                    // Timer bombs and move items pop with no return of their own, so they also
                    // fall through to true.
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                }
                else if (backData._objBlock.Item == BlockItem.eLargeTimeBomb)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                }
                else if (backData._objBlock.Item == BlockItem.eMoveLeft || backData._objBlock.Item == BlockItem.eMoveRight)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                }
                else if (backData._objBlock.Type == BlockType.blockHP20 && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Type == BlockType.blockHP50 && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Type == BlockType.blockSkill01 && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Item == BlockItem.eAppleBomb && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                }
                else if (backData._objBlock.Item == BlockItem.eSeed && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                }
                else if (backData._objBlock.Item == BlockItem.eLockChangeBlock && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Type == BlockType.blockVineFlower && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (backData._objBlock.Item == BlockItem.eLockBlock && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if ((backData._objBlock.Item == BlockItem.eLockBomb || backData._objBlock.Item == BlockItem.eLockLineH || backData._objBlock.Item == BlockItem.eLockLineW) && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    // Locked bombs and locked lines pop but stop the line.
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return false;
                }
                else if (backData._objBlock.Item == BlockItem.eBlockCrackMaker && backData._objBlock._pangUniqueIndex != _uniqueIndex)
                {
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
                else if (ManagerBlock.instanse.CheckNormalBlock(backData._objBlock.Type) && backData._objBlock.Item == BlockItem.empty)
                {
                    // Fallback for normal blocks with no item: stamp, zero the score, pop. A block
                    // that matches no branch is not popped but still returns true.
                    backData._objBlock._pangUniqueIndex = _uniqueIndex;
                    vectrophy = backData._objBlock.transform.localPosition;
                    ManagerBlock.score = 0;
                    backData._objBlock.State = BlockState.PANG;
                    return true;
                }
            }
            else
            {
                // Cell without a block: obstacles are tested in this order and only the first
                // match is hit.
                if (backData._applePlant != null)
                {
                    vectrophy = backData._applePlant.transform.localPosition;
                    backData._applePlant._uniqueIndex = _uniqueIndex;
                    // No score label when the apple plant's count is 4 before the hit.
                    if (backData._applePlant._count == 4)
                    {
                        backData._applePlant.OnPang();
                    }
                    else
                    {
                        int score = backData._applePlant.OnPang();
                        ManagerGameUI.instanse.CreateScoreLabel(vectrophy, score, new Vector3(255f, 255f, 255f), 1);
                    }
                    return true;
                }
                else if (backData._keyPlant != null && backData._keyPlant._uniqueIndex != _uniqueIndex)
                {
                    // Key, clock, normal and honey plants are stamped, popped and show their
                    // OnPang result through CreateScoreLabel at their position.
                    vectrophy = backData._keyPlant.transform.localPosition;
                    backData._keyPlant._uniqueIndex = _uniqueIndex;
                    int score = backData._keyPlant.OnPang();
                    ManagerGameUI.instanse.CreateScoreLabel(vectrophy, score, new Vector3(255f, 255f, 255f), 1);
                    return true;
                }
                else if (backData._clockPlant != null && backData._clockPlant._uniqueIndex != _uniqueIndex)
                {
                    vectrophy = backData._clockPlant.transform.localPosition;
                    backData._clockPlant._uniqueIndex = _uniqueIndex;
                    int score = backData._clockPlant.OnPang();
                    ManagerGameUI.instanse.CreateScoreLabel(vectrophy, score, new Vector3(255f, 255f, 255f), 1);
                    return true;
                }
                else if (backData._plant != null && backData._plant._uniqueIndex != _uniqueIndex)
                {
                    vectrophy = backData._plant.transform.localPosition;
                    backData._plant._uniqueIndex = _uniqueIndex;
                    int score = backData._plant.OnPang();
                    ManagerGameUI.instanse.CreateScoreLabel(vectrophy, score, new Vector3(255f, 255f, 255f), 1);
                    return true;
                }
                else if (backData._honeyPlant != null && backData._honeyPlant._uniqueIndex != _uniqueIndex)
                {
                    vectrophy = backData._honeyPlant.transform.localPosition;
                    backData._honeyPlant._uniqueIndex = _uniqueIndex;
                    int score = backData._honeyPlant.OnPang();
                    ManagerGameUI.instanse.CreateScoreLabel(vectrophy, score, new Vector3(255f, 255f, 255f), 1);
                    return true;
                }
                else if (backData._duckPlant != null && backData._duckPlant._uniqueindex != _uniqueIndex)
                {
                    // Duck plants use their own _uniqueindex field for the same once-per-stamp
                    // guard.
                    vectrophy = backData._duckPlant.transform.localPosition;
                    backData._duckPlant._uniqueindex = _uniqueIndex;
                    backData._duckPlant.OnPang();
                    return true;
                }
                else if (backData._water != null)
                {
                    // Water has no stamp guard and is hit on each strike.
                    vectrophy = backData._water.transform.localPosition;
                    backData._water.OnPang();
                    return true;
                }
                else if (backData._magma != null)
                {
                    // Magma with count 3 or more is not hit, but the line still continues.
                    if (backData._magma.count < 3)
                    {
                        vectrophy = backData._magma.transform.localPosition;
                        int score = backData._magma.OnPang(1);
                        ManagerGameUI.instanse.CreateScoreLabel(vectrophy, score, new Vector3(255f, 255f, 255f), 1);
                    }
                    return true;
                }
                else if (backData._rock != null && backData._rock._uniqueIndex != _uniqueIndex)
                {
                    // Rocks and stones are hit once per stamp and stop the line.
                    vectrophy = backData._rock.transform.localPosition;
                    backData._rock._uniqueIndex = _uniqueIndex;
                    backData._rock.OnPang();
                    return false;
                }
                else if (backData._stone != null && backData._stone._uniqueIndex != _uniqueIndex)
                {
                    backData._stone._uniqueIndex = _uniqueIndex;
                    backData._stone.OnPang();
                    return false;
                }
                else if (backData._rockLineBombV != null && backData._rockLineBombV._uniqueIndex != _uniqueIndex)
                {
                    // Rock line bombs and the rock rainbow take this bomb's _blockType before
                    // being hit, then stop the line.
                    backData._rockLineBombV._blockType = _blockType;
                    backData._rockLineBombV._uniqueIndex = _uniqueIndex;
                    backData._rockLineBombV.OnPang();
                    return false;
                }
                else if (backData._rockLineBombH != null && backData._rockLineBombH._uniqueIndex != _uniqueIndex)
                {
                    backData._rockLineBombH._blockType = _blockType;
                    backData._rockLineBombH._uniqueIndex = _uniqueIndex;
                    backData._rockLineBombH.OnPang();
                    return false;
                }
                else if (backData._rockBomb != null && backData._rockBomb._uniqueIndex != _uniqueIndex)
                {
                    backData._rockBomb._uniqueIndex = _uniqueIndex;
                    backData._rockBomb.OnPang();
                    return false;
                }
                else if (backData._rockRainbowBomb != null && backData._rockRainbowBomb._uniqueIndex != _uniqueIndex)
                {
                    backData._rockRainbowBomb._blockType = _blockType;
                    backData._rockRainbowBomb._uniqueIndex = _uniqueIndex;
                    backData._rockRainbowBomb.OnPang();
                    return false;
                }
                else if (backData._waterMaker != null) { return true; }
            }
            // Empty cells, water makers and unmatched cases let the line continue.
            return true;
        }
        // Only a null cell reaches here.
        return false;
    }

    /// <summary>
    /// Reports whether a block in rows 0 to maxHCount - 1 and columns 0 to maxWCount - 1 still
    /// carries SkipPang, stopping at the first one found.
    /// </summary>
    bool CheckSkipBlock()
    {
        for (int j = 0; j < Global.maxHCount; ++j)
        {
            for (int i = 0; i < Global.maxWCount; ++i)
            {
                BlockBackData backData = ManagerBlock.GetBlockBack(i, j);
                if (backData != null && backData._objBlock != null && backData._objBlock.SkipPang)
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Strike helper for the line sweeps: looks up the cell at the given offset from (x, y),
    /// strikes it with pangDelay and, on a false result, sets listBoolData[start_index +
    /// bool_offset] to false so that lane stops. Returns the cell, or null after a false strike;
    /// with start_index 7 and bool_offset -1 the flag at index 6 is cleared.
    /// </summary>
    BlockBackData CheckBlock(int x, int y, int offsetX, int offsetY, List<bool> listBoolData, int start_index, int bool_offset,float pangDelay = 0.25f)
    {
        BlockBackData backData = ManagerBlock.GetBlockBackCheckExtend(x, y, offsetX, offsetY);
        bool check = SetRemoveBlock(backData,pangDelay);
        if (check == false)
        {
            listBoolData[start_index + bool_offset] = false;
            return null;
        }

        return backData;
    }
}

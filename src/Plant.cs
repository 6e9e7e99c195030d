/*
 * Models a breakable plant on the board grid that takes hits, counted down in _count, before it is
 * removed. Start picks the sprite, decides whether the ground patch and candy marker stay, and
 * adds to ManagerBlock's plantcount. Each OnPang call then lowers _count and either plays CoPang,
 * which swaps to the next sprite between a shrink and a grow, or runs the type-specific payout
 * followed by CoPangFinal, which fades the plant out, lowers plantcount and destroys it. The
 * tile's BlockBackData, looked up by _indexX and _indexY, is the shared state that OnPang reads
 * and updates. _isPang guards event and treasure plants so their payout starts only once.
 */
using UnityEngine;
using System.Collections;

public class Plant : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake; it is not serialized, so it is only valid once Awake has run.
    /// </summary>
    [System.NonSerialized]
    public Transform _transform;
    public UISprite _sprite;
    public UISprite _spriteCandy;

    /// <summary>
    /// Ground patch drawn under the plant. Start destroys it on tiles without ground, so later code
    /// must null-check it, as CoPangFinal does.
    /// </summary>
    public UISprite _spritePlantPlace;
    /// <summary>
    /// Remaining hits. It picks the sprite suffix and the Reflesh offset, and after OnPang's
    /// decrement it indexes _audioPlant, so while it is non-negative it must stay inside that
    /// array.
    /// </summary>
    [System.NonSerialized]
    public int _count;
    [System.NonSerialized]
    public int _indexX;
    [System.NonSerialized]
    public int _indexY;
    /// <summary>
    /// When set, a cookie plant spawns a candy block on its last hit, and the candy marker sprite
    /// is kept in edit state.
    /// </summary>
    [System.NonSerialized]
    public bool _createCandy;
    /// <summary>
    /// When set, a cookie plant on a ground tile also spawns water on its last hit.
    /// </summary>
    [System.NonSerialized]
    public bool _createWater;
    /// <summary>
    /// Copied to _pangUniqueIndex of the blocks this plant spawns; -1 until assigned.
    /// </summary>
    [System.NonSerialized]
    public int _uniqueIndex = -1;

    public PlantsType type;
    public int _EventType;
    /// <summary>
    /// For event plants on a tile without ground, the number of FlyCherry effects launched; on a
    /// ground tile it is copied to the spawned event block.
    /// </summary>
    [System.NonSerialized]
    public int _bonusCount;
    public int _EventIndex;
    public int treasureIndex;
    public int treasurePosIndex;
    public int treasureType;
    public int treasureCount;
    /// <summary>
    /// Set once the final payout of an event or treasure plant has begun, so later hits during the
    /// fade do not repeat it.
    /// </summary>
    public bool _isPang;

    void Awake()
    {
        _transform = transform;
    }

    void Start()
    {
        // Depth grows with the row index, so plants in higher-numbered rows draw over lower ones;
        // Reflesh reapplies the same rule.
        _sprite.depth = _indexY + 5;
        if (type == PlantsType.cookie)
        {
            // Sprite names are a prefix plus the hit count, so the atlas needs an entry for each
            // count used; a cookie plant with _count 2 shows plant2.
            _sprite.spriteName = "plant" + _count.ToString();
        }
        else if (type == PlantsType.EventPlant)
        {
            _sprite.spriteName = "eventPlant" + _EventType + "_" + _count.ToString();
        }
        else if (type == PlantsType.TreasurePlant)
        {
            _sprite.spriteName = "treasurePlant" + _count.ToString();
        }
        _sprite.MakePixelPerfect();

        BlockBackData backData = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 0);
        // On a ground tile one of three patch sprites is picked at random. Random.Range with int
        // arguments excludes the upper bound, giving plantPlace1 to plantPlace3.
        if (backData._ground == true)
        {
            int value = Random.Range(1, 4);
            _spritePlantPlace.spriteName = "plantPlace" + value.ToString();
            _spritePlantPlace.depth = 2;
            _spritePlantPlace.MakePixelPerfect();
        }
        else
        {
            Destroy(_spritePlantPlace.gameObject);
        }

        // The candy marker survives only when this plant will drop candy and the game is in edit
        // state.
        if (_createCandy == false || ManagerGame.State != GameState.eEdit)
        {
            Destroy(_spriteCandy.gameObject);
        }
        // Balanced by the decrement at the end of CoPangFinal.
        ManagerBlock.instanse.plantcount++;

        // Repeats the naming above and also sets the vertical offset for the current count.
        Reflesh();
    }

    void OnDestroy()
    {
        // Unregisters from the block manager's plant list only while automatic removal is enabled
        // there.
        if (ManagerBlock._itemAutoRemoveList == true)
        {
            ManagerBlock.instanse._listPlant.Remove(this);
        }
    }

    /// <summary>
    /// Applies one hit and returns its score. The count is lowered first, so every branch below
    /// tests the value after this hit. Whether the final step needs _count &lt; 0 or _count &lt;= 0
    /// depends on the plant type and on whether the tile has ground.
    /// </summary>
    public int OnPang()
    {
        _count--;
        // The sound is chosen by the new count: going from 3 to 2 plays _audioPlant[2]. At -1 no
        // sound plays.
        if (_count > -1)
        {
            Global.AudioPlay(Global._instanse._audioPlant[_count], AudioPriority.eSideEffect);
        }
        BlockBackData backData = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 0);

        // A slime on the same tile is hit along with the plant.
        if (backData._slime != null)
        {
            backData._slime.OnPang();
        }

        if (type == PlantsType.EventPlant)
        {
            // Without ground an event plant needs one more hit after reaching 0. At 0 it only runs
            // CoPang to show the count-0 sprite, and the payout starts at -1.
            if (backData._ground == false)
            {
                if (_count < 0)
                {
                    if (_isPang == false)
                    {
                        _isPang = true;

                        if (_EventType == 1)
                        {
                            Global.AudioPlay(Global._instanse._audioGetWaterMelon, AudioPriority.eSystem);
                        }

                        // Each bonus launches one FlyCherry from the plant's position, offset by
                        // the moving ground, toward the UI cherry position.
                        if (_bonusCount > 0)
                        {
                            for (int i = 0; i < _bonusCount; i++)
                            {
                                FlyCherry flyCherry = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyCherry.gameObject).GetComponent<FlyCherry>();
                                flyCherry._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
                                flyCherry._startEnd = ManagerGameUI.instanse._cherryPos.position;
                                flyCherry.pangCherry();
                            }
                        }

                        // Counted toward the stamp event only when the data manager exists, an
                        // event stage is selected and the main event is of COLLECTION type.
                        if (MonoSingleton<ManagerData>.Instance != null && ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.COLLECTION && MonoSingleton<ManagerData>.Instance.IsMainEvent())
                        {
                            ++Global._eventItemGetCount.Value;
                            // Each event index sets one bit of _eventItem. Masking with 0x1F keeps
                            // the shift in 0..31, so index 3 sets bit value 8 and index 35 maps to
                            // bit 3 as well.
                            Global._eventItem |= (1 << (_EventIndex & 0x1F));
                        }
                        StartCoroutine(CoPangFinal());
                    }
                }
                else
                {
                    if (_isPang == false)
                    {
                        StartCoroutine(CoPang());
                    }
                }
            }
            else
            {
                // On ground the payout starts at 0. The plant is replaced by an event block that
                // carries the event type, bonus count, unique index and event index; the block
                // jumps out and the tile is marked movable.
                if (_count <= 0)
                {
                    if (_isPang == false)
                    {
                        _isPang = true;
                        Block block = ManagerBlock.instanse.MakeEventBlock(_indexX, _indexY);
                        block.eventBlockType = _EventType;
                        block.Type = BlockType.blockEvent;
                        block._bonusCount = _bonusCount;
                        block._pangUniqueIndex = _uniqueIndex;
                        block.eventIndex = _EventIndex;
                        // Uses the same row rule as the plant sprite, so the block draws at the
                        // plant's layer.
                        block._spriteBody.depth = _indexY + 5;
                        block.JummpStartAuto();
                        backData._move = true;
                        StartCoroutine(CoPangFinal());
                    }
                }
                else
                {
                    if (_isPang == false)
                    {
                        StartCoroutine(CoPang());
                    }
                }
            }
        }
        else if (type == PlantsType.TreasurePlant)
        {
            if (backData._ground == false)
            {
                // As with event plants, a treasure plant without ground pays out only after its
                // count drops below 0.
                if (_count < 0)
                {
                    // Once the stage is cleared, the hit only returns score. No flag is set, no
                    // treasure is counted and no coroutine starts.
                    if (ManagerGame.instanse.isStageClear)
                        return ManagerBlock.instanse._scorePlant01;

                    if (_isPang == false)
                    {
                        _isPang = true;
                        // Records the treasure in three places: the counter, a position bit in
                        // treasureGetList (masked to 0..31 like the event bits) and treasureIndex
                        // appended to treasureItemGetList.
                        ManagerBlock.instanse.treasureGetCount.Value++;
                        ManagerBlock.instanse.treasureGetList |= (1 << (treasurePosIndex & 0x1F));
                        ManagerBlock.instanse.treasureItemGetList.Add(treasureIndex);

                        // With a TREASUREBOX main event active, a FlyTreasure is sent to a
                        // treasure box. Types 1 to 3 use fixed sprites, type 4 builds a name from
                        // the stamp index and treasureIndex, and any other type leaves the name
                        // empty.
                        if (MonoSingleton<ManagerData>.Instance != null && ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.TREASUREBOX && MonoSingleton<ManagerData>.Instance.IsMainEvent())
                        {
                            string fileName = string.Empty;
                            if (treasureType == 1)
                            {
                                fileName = "diamond";
                            }
                            else if (treasureType == 2)
                            {
                                fileName = "clover";
                            }
                            else if (treasureType == 3)
                            {
                                fileName = "cherry";
                            }
                            else if (treasureType == 4)
                            {
                                fileName = "treasure" + (WindowStamp._stampIndex + 1) + "_" + treasureIndex;
                            }

                            FlyTreasure flyTreasure = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyTreasure.gameObject).GetComponent<FlyTreasure>();
                            flyTreasure._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
                            flyTreasure.transform.position = flyTreasure._startStart;
                            // The target is the box at the index of the entry just added, so the
                            // first treasure (Count 1) flies to box 0. _listTreasureBox must hold
                            // at least as many boxes as treasures collected.
                            flyTreasure._startEnd = ManagerGameUI.instanse._listTreasureBox[ManagerBlock.instanse.treasureItemGetList.Count - 1].transform.position;
                            flyTreasure._sprite.spriteName = fileName;
                            flyTreasure._sprite.MakePixelPerfect();

                            // Types below 4 carry an amount. It is shown by a right-pivoted label
                            // placed at the sprite's lower right, one depth above the sprite.
                            if (treasureType < 4)
                            {
                                flyTreasure._bonusCount = treasureCount;
                                UILabel bonusLabel = NGUITools.AddChild(flyTreasure.gameObject, ManagerBlock.instanse._objBackCollectText.gameObject).GetComponent<UILabel>();
                                bonusLabel.text = treasureCount.ToString();
                                bonusLabel.depth = flyTreasure._sprite.depth + 1;
                                bonusLabel.pivot = UIWidget.Pivot.Right;
                                bonusLabel.transform.localPosition = new Vector3(25f, -17f, 0f);
                                bonusLabel.MakePixelPerfect();
                                flyTreasure._bonusCountLabel = bonusLabel.gameObject;
                            }
                        }
                        else if (MonoSingleton<ManagerData>.Instance == null)
                        {
                            string fileName = string.Empty;
                            if (treasureType == 1)
                            {
                                fileName = "diamond";
                            }
                            else if (treasureType == 2)
                            {
                                fileName = "clover";
                            }
                            else if (treasureType == 3)
                            {
                                fileName = "cherry";
                            }
                            else if (treasureType == 4)
                            {
                                fileName = "treasure";
                            }

                            FlyTreasure flyTreasure = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyTreasure.gameObject).GetComponent<FlyTreasure>();
                            flyTreasure._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
                            flyTreasure.transform.position = flyTreasure._startStart;
                            flyTreasure._startEnd = ManagerGameUI.instanse._listTreasureBox[ManagerBlock.instanse.treasureItemGetList.Count - 1].transform.position;
                            flyTreasure._sprite.spriteName = fileName;
                            flyTreasure._sprite.MakePixelPerfect();

                            if (treasureType < 4)
                            {
                                flyTreasure._bonusCount = treasureCount;
                                UILabel bonusLabel = NGUITools.AddChild(flyTreasure.gameObject, ManagerBlock.instanse._objBackCollectText.gameObject).GetComponent<UILabel>();
                                bonusLabel.text = treasureCount.ToString();
                                bonusLabel.depth = flyTreasure._sprite.depth + 1;
                                bonusLabel.pivot = UIWidget.Pivot.Right;
                                bonusLabel.transform.localPosition = new Vector3(25f, -17f, 0f);
                                bonusLabel.MakePixelPerfect();
                                flyTreasure._bonusCountLabel = bonusLabel.gameObject;
                            }
                        }
                        StartCoroutine(CoPangFinal());
                    }
                }
                else
                {
                    if (_isPang == false)
                    {
                        StartCoroutine(CoPang());
                    }
                }
            }
            else
            {
                // On ground the _isPang check comes first and the payout starts at 0. The plant
                // becomes a treasure block carrying all four treasure fields.
                if (_isPang == false)
                {
                    if (_count <= 0)
                    {
                        _isPang = true;
                        Block block = ManagerBlock.instanse.MakeEventBlock(_indexX, _indexY);
                        block.treasureIndex = treasureIndex;
                        block.treasurePosIndex = treasurePosIndex;
                        block.treasureType = treasureType;
                        block.treasureCount = treasureCount;
                        block.Type = BlockType.blockTreasure;
                        block._pangUniqueIndex = _uniqueIndex;
                        block._spriteBody.depth = _indexY + 5;
                        block.JummpStartAuto();
                        backData._move = true;
                        StartCoroutine(CoPangFinal());
                    }
                    else
                    {
                        StartCoroutine(CoPang());
                    }
                }
            }
        }
        else if (type == PlantsType.cookie)
        {
            // Cookie plants finish at 0, and this branch does not check _isPang.
            if (_count <= 0)
            {
                // On ground the tile is cleared and made movable. The candy and water spawns are
                // separate checks, so both can appear.
                if (backData._ground == true)
                {
                    backData._plant = null;
                    backData._move = true;
                    if (_createCandy)
                    {
                        Block block = ManagerBlock.instanse.MakeCandy(_indexX, _indexY);
                        block._pangUniqueIndex = _uniqueIndex;
                        block._spriteBody.depth = 5;
                        block.JummpStartAuto();
                    }

                    if (_createWater)
                    {
                        Water block = ManagerBlock.instanse.MakeWater(_indexX, _indexY, true);
                    }
                }
                else
                {
                    // Without ground the tile's plant link is cleared but _move is left unchanged.
                    // A candy is spawned fixed in place, with no move and no drag, at depth 60.
                    backData._plant = null;
                    if (_createCandy)
                    {
                        Block block = ManagerBlock.instanse.MakeCandy(_indexX, _indexY);
                        block._pangUniqueIndex = _uniqueIndex;
                        block._move = false;
                        block._drag = false;
                        block._spriteBody.depth = 60;
                        block.JummpStartAuto();
                    }
                    else
                    {
                        // Otherwise a cherry block drops, but only when online and outside battle
                        // mode. Random.Range(0, 100) yields 0 to 99, and its 20 multiples of 5
                        // give a one-in-five chance of MakeCherry10; the rest give MakeCherry5.
                        if (Global._online == true && ManagerBlock._clearType != GameClearType.BATTLE_MODE)
                        {
                            int jump = Random.Range(0, 100);
                            if (jump % 5 == 0)
                            {
                                Block block = ManagerBlock.instanse.MakeCherry10(_indexX, _indexY);
                                block._pangUniqueIndex = _uniqueIndex;
                                block._move = false;
                                block.JummpStartAuto();
                            }
                            else
                            {
                                Block block = ManagerBlock.instanse.MakeCherry5(_indexX, _indexY);
                                block._pangUniqueIndex = _uniqueIndex;
                                block._move = false;
                                block.JummpStartAuto();
                            }
                        }
                    }
                }
                StartCoroutine(CoPangFinal());
            }
            else
            {
                StartCoroutine(CoPang());
            }
        }
        
        
        // Every path returns the same plant score, whether or not this hit was the final one.
        return ManagerBlock.instanse._scorePlant01;
    }

    /// <summary>
    /// Final removal. It drops the ground patch, reveals any crack on the tile, spawns the plant
    /// effect and may send an animal collect effect. It then fades out before lowering plantcount
    /// and destroying the object.
    /// </summary>
    IEnumerator CoPangFinal()
    {
        if (_spritePlantPlace != null)
        {
            Destroy(_spritePlantPlace.gameObject);
        }

        BlockBackData backData = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 0);
        if (backData._crack != null)
        {
            backData._crack._sprite.gameObject.SetActive(true);
            backData._crack.StartAnimation();
        }

        float timer = 0f;
        Instantiate(ManagerBlock.instanse._effectPlant, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);

        // In animal-block clear mode, one FlyAnimal goes to the first target slot whose collect
        // type is plant and which has a count widget. The index check keeps i inside
        // _anmimalIndex.
        if (ManagerBlock.IsSetClearType(GameClearType.ANIMAL_BLOCK))
        {
            for (int i = 0; i < ManagerGameUI.instanse._listTargetUIObj.Count; i++)
            {
                if (i < ManagerGameUI.instanse._anmimalIndex.Count && ManagerBlock.instanse._data.collectType[ManagerGameUI.instanse._anmimalIndex[i]] == (int)BlockType.plant)
                {
                    if (ManagerGameUI.instanse._listTargetUIObj[i]._targetCount != null)
                    {
                        FlyAnimal flyAnimal = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyAnimal.gameObject).GetComponent<FlyAnimal>();
                        flyAnimal._startStart = _transform.position;
                        flyAnimal.transform.position = flyAnimal._startStart;
                        flyAnimal._startEnd = ManagerGameUI.instanse._listTargetUIObj[i].transform.position;
                        flyAnimal._type = BlockType.plant;
                        flyAnimal._collect = 1;
                        flyAnimal._sprite.spriteName = BlockType.plant.ToString() + "blur";
                        flyAnimal._sprite.MakePixelPerfect();
                        break;
                    }
                }
                // Yields one frame per slot checked. The break above skips this yield, so the fade
                // starts in the frame the effect is made.
                yield return null;
            }
        }

        // timer grows by four times the frame delta, so the shrink curve and the alpha ramp from 1
        // to 0 finish after about 0.25 seconds of Global._deltaTime.
        while (timer < 1f)
        {
            _sprite.transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
            timer += Global._deltaTime * 4f;
            _sprite.color = new Color(1f, 1f, 1f, 1f - timer);
            yield return null;
        }

        // Matches the increment in Start; the object is destroyed only after the fade.
        ManagerBlock.instanse.plantcount--;
        Destroy(gameObject);
        yield break;
    }

    /// <summary>
    /// Plays the grow-in curve only; the sprite and count are unchanged.
    /// </summary>
    public void GrowAnimation()
    {
        StartCoroutine(CoGrowAnimation());
    }

    /// <summary>
    /// Each step adds five times the frame delta, so the curve ends after about 0.2 seconds.
    /// </summary>
    IEnumerator CoGrowAnimation()
    {
        float timer = 0f;
        while (timer < 1f)
        {
            _sprite.transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleIn.Evaluate(timer);
            timer += Global._deltaTime * 5f;
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Non-final hit. It spawns the effect and shrinks over about 0.2 seconds, calls Reflesh to
    /// switch to the new count's sprite while the plant is smallest, then grows back over about 0.2
    /// seconds.
    /// </summary>
    IEnumerator CoPang()
    {
        BlockBackData backData = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 0);
        Instantiate(ManagerBlock.instanse._effectPlant, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
        float timer = 0f;

        while (timer < 1f)
        {
            _sprite.transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
            timer += Global._deltaTime * 5f;
            yield return null;
        }

        Reflesh();

        timer = 0f;
        while (timer < 1f)
        {
            _sprite.transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleIn.Evaluate(timer);
            timer += Global._deltaTime * 5f;
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Sets depth, sprite name and vertical offset for the current count. Call it again whenever
    /// _count changes.
    /// </summary>
    public void Reflesh()
    {
        _sprite.depth = _indexY + 5;
        if (type == PlantsType.cookie)
        {
            _sprite.spriteName = "plant" + _count.ToString();
        }
        else if (type == PlantsType.EventPlant)
        {
            _sprite.spriteName = "eventPlant" + _EventType + "_" + _count.ToString();
        }
        else if (type == PlantsType.TreasurePlant)
        {
            _sprite.spriteName = "treasurePlant" + _count.ToString();
        }
        _sprite.MakePixelPerfect();

        // Offsets raise the taller sprites: count 3 sits 22 units up, counts 2 and 1 sit 12 up,
        // and 0 rests on the tile. Any other count, negatives included, keeps the previous offset.
        if (_count == 3)
        {
            _sprite.cachedTransform.localPosition = Vector3.up * 22f;
        }
        else if (_count == 2)
        {
            _sprite.cachedTransform.localPosition = Vector3.up * 12f;
        }
        else if (_count == 1)
        {
            _sprite.cachedTransform.localPosition = Vector3.up * 12f;
        }
        else if (_count == 0)
        {
            _sprite.cachedTransform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Removes the plant at once, with no effect, fade, score or plantcount change. The tile loses
    /// its plant link and, if it has ground, becomes movable.
    /// </summary>
    public void RemoveObject()
    {
        BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 0);
        back._plant = null;
        if (back._ground == true)
        {
            back._move = true;
        }
        Destroy(gameObject);
    }
}

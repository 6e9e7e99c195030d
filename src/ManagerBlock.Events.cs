/*
 * Runs the timed event phases that play between player moves on the block board. A battle turn
 * covers stone fire, enemy deaths and treasure, enemy attacks, and moving to the next stage with
 * scrolling, healing, growth items and animal skills. A crack round lays new crack tiles and turns
 * the blocks under them into bonus, collect or cherry blocks. There is also a race crack round and
 * per-turn updates for clouds and black blocks. The coroutines read shared static lists and
 * counters on ManagerBattle, Block, UnitFlyItem and UnitAnimalAttack, and check them once per
 * frame until they settle. Each coroutine sets its flags or subState on entry and restores them at
 * its end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public partial class ManagerBlock : MonoBehaviour {

    /// <summary>
    /// Plays one full battle turn. With in_attack false, the opening dim animation, the enemy
    /// attack phase and the skill countdown phase are skipped. Death handling, treasure, stage
    /// advance and the closing fade still run. The method has no early exit, so the closing fade
    /// and the flag restore at the bottom run on every path.
    /// </summary>
    public IEnumerator CoEventBattleSub(bool in_attack = true)
    {
        // checkMatchBlock and the battle flags stay in their "battle running" state until the last
        // three lines of this coroutine. Those lines set them back only after the blocks have
        // faded back to full opacity.
        ClearMatchList();
        checkMatchBlock = false;

        _endBattleEvent = false;
        _battleEventCo = true;

        // Shared opacity written to every board block. It falls from 1 to 0.5 while the battle
        // plays and rises back to 1 at the end.
        float alpha = 1f;
        

        // When not attacking, the dimming loop in the else branch never runs, so block sprites are
        // not touched here. The closing fade sets alpha to 0.5 itself before rising.
        if(!in_attack)
        {
            alpha = 0.5f;
        }
        else
        {

        
        while (true)
        {

            // At 4 units per second the fade from 1 to 0.5 lasts about 0.125 s. For example, a
            // 0.02 s frame lowers alpha by 0.08, so it takes about 7 frames. The clamp stops alpha
            // at exactly 0.5 so the break below fires.
            alpha -= Global._deltaTime * 4f;
            if (alpha < 0.5f)
            {
                alpha = 0.5f;
            }

            for (int i = 0; i < Block._listBlock.Count; i++)
            {
                Block._listBlock[i]._spriteBody.alpha = alpha;
                
            }

            if (alpha <= 0.5f)
            {
                break;
            }

            yield return null;
        }
        }
        // After a short pause, waits until UnitFlyItem._countBlock drops to zero, checking once
        // per frame.
        yield return new WaitForSeconds(0.1f);
        while (UnitFlyItem._countBlock > 0)
        {
            yield return null;
        }

        // With stones to fire, waits 0.8 s, fires with true, then checks each frame until every
        // animal in _blockList has an empty list_Stone and no UnitAnimalAttack is counted. With
        // none, FireStone(false) is called at once and nothing is waited on.
        int stoneCount = ManagerBattle.instance.FireStoneCount();
        if (stoneCount > 0)
        {
            yield return new WaitForSeconds(0.8f);
            ManagerBattle.instance.FireStone(true);
            yield return null;
            bool endAction = true;
            while (true)
            {
                endAction = true;
                for (int i = 0; i < ManagerBattle.instance._blockList.Count; i++)
                {
                    if (ManagerBattle.instance._blockList[i].list_Stone.Count > 0)
                    {
                        endAction = false;
                    }
                }

                if (UnitAnimalAttack._count > 0)
                {
                    endAction = false;
                }
                if (endAction == true)
                {
                    break;

                }
                yield return null;
            }
        }
        else
        {
            ManagerBattle.instance.FireStone(false);
        }
        yield return null;

        // deadPos ends up as the local position of the last dead enemy in list order; treasure
        // spawns there, or at the origin if none died. liveEnemyCouint counts enemies still alive
        // at this moment, and it alone decides later whether the skill countdown runs.
        Vector3 deadPos = Vector3.zero;
        int liveEnemyCouint = 0;
        for (int i = 0; i < ManagerBattle.instance._enemyList.Count; i++)
        {
            if (ManagerBattle.instance._enemyList[i]._life <= 0)
            {
                deadPos = ManagerBattle.instance._enemyList[i]._transform.localPosition;
                ManagerBattle.instance._enemyList[i].ActionDead();
            }
            else
            {
                liveEnemyCouint++;
            }
        }

        // Checks each frame until no listed enemy has life at or below zero.
        while (true)
        {
            bool endAction = true;

            for (int i = 0; i < ManagerBattle.instance._enemyList.Count; i++)
            {
                if (ManagerBattle.instance._enemyList[i]._life <= 0)
                {
                    endAction = false;
                }
            }
            if (endAction == true)
            {
                break;
            }

            yield return null;
        }
        yield return null;

        // An empty enemy list means the wave is cleared. With ManagerTool.instanse present,
        // treasure always spawns. Otherwise it spawns only when the first entry of _rewardIndex
        // equals _stage, and that entry is then removed. For example, [2, 4] at stage 2 spawns
        // treasure and leaves [4]. Only the head is compared, so entries must follow the order
        // stages are reached.
        if (ManagerBattle.instance._enemyList.Count == 0)
        {
            bool makeTreasure = false;
            if (ManagerTool.instanse != null)
            {
                Treasure treasure = Instantiate<GameObject>(ManagerBattle.instance._objTreasure).GetComponent<Treasure>();
                treasure.transform.parent = ManagerGameUI.instanse._centerUIroot.transform.parent;
                treasure.transform.localPosition = deadPos;
                ManagerBattle.instance._treasureList.Add(treasure);
                makeTreasure = true;
    
            }
            else
            {
                if (ManagerBattle.instance._rewardIndex.Count > 0)
                {
                    int rewardIndex = ManagerBattle.instance._rewardIndex[0];
                    if (ManagerBattle.instance._stage == rewardIndex)
                    {
                        ManagerBattle.instance._rewardIndex.RemoveAt(0);
                        Treasure treasure = Instantiate<GameObject>(ManagerBattle.instance._objTreasure).GetComponent<Treasure>();
                        treasure.transform.parent = ManagerGameUI.instanse._centerUIroot.transform.parent;
                        treasure.transform.localPosition = deadPos;
                        ManagerBattle.instance._treasureList.Add(treasure);
                        makeTreasure = true;
                    }
                }
            }

            // Gives a longer pause when a treasure was created, 2 s against 0.8 s.
            if (makeTreasure)
            {
                yield return new WaitForSeconds(2f);
            }
            else
            {
                yield return new WaitForSeconds(0.8f);
            }
        }
        yield return null;
        
        // Enemy phase. If enemies remain, waits 0.4 s, calls ActionTurnDown on each, then waits
        // 0.3 s before any attack.
        if (in_attack == true)
        {
            if (ManagerBattle.instance._enemyList.Count > 0)
            {

                yield return new WaitForSeconds(0.4f);
                for (int i = 0; i < ManagerBattle.instance._enemyList.Count; i++)
                {
                    ManagerBattle.instance._enemyList[i].ActionTurnDown();
                }
                yield return new WaitForSeconds(0.3f);
            }
            // enemy attack
            int attackCount = 0;    // total enemy attack count   
            // Only enemies whose _turn has reached zero act. AttackAnimalIndex picks a target and
            // receives attackCount by reference. A negative index means no target; the enemy's
            // _turn is then reset to _data.at and its UI refreshed without attacking. A successful
            // attack plays the animation, waits 0.3 s, then deals GetPower damage to that target.
            for (int i = 0; i < ManagerBattle.instance._enemyList.Count; i++)
            {

                if (ManagerBattle.instance._enemyList[i]._turn == 0)
                {
                    int index = ManagerBattle.instance.AttackAnimalIndex(ref attackCount);
                    if (index >= 0)
                    {
                        ManagerBattle.instance._enemyList[i].ActionAttack(index);
                        yield return new WaitForSeconds(0.3f);
                        ManagerBattle.instance.AnimalDamage(ManagerBattle.instance._enemyList[i]._data.GetPower(), index);
                        attackCount++;
                    }
                    else
                    {
                        ManagerBattle.instance._enemyList[i]._turn = ManagerBattle.instance._enemyList[i]._data.at;
                        ManagerBattle.instance._enemyList[i].RefreshTurnCountUI();
                    }
                }
            }

            // Adds a 0.3 s pause only when the player has animals in _blockList.
            if (ManagerBattle.instance._blockList.Count != 0)
            {
                yield return new WaitForSeconds(0.3f);
            }

            // action wait
            while (true)
            {
                // Checks each frame until every listed enemy has _turn above zero. Enemies with no
                // target were already reset above. Those that attacked are not reset anywhere in
                // this method.
                bool endAction = true;

                for (int i = 0; i < ManagerBattle.instance._enemyList.Count; i++)
                {
                    if (ManagerBattle.instance._enemyList[i]._turn <= 0)
                    {
                        endAction = false;
                    }
                }
                if (endAction == true)
                {
                    break;
                }

                yield return null;
            }
        }
        // On a win, every living animal counts its buff skill down once, before any stage change.
        if (ManagerBattle.instance._enemyList.Count == 0)    // win
        {
            for (int i = 0; i < ManagerBattle.instance._blockList.Count; i++)
            {
                if(ManagerBattle.instance._blockList[i]._life > 0)
                    ManagerBattle.instance._blockList[i].DecBuffSkillCount();
            }

            // _stage is zero-based, so this runs only while a later stage exists. For example,
            // with 5 stages and _stage 3, 3 < 4 advances to the last stage, index 4.
            if (ManagerBattle.instance._stage < instanse._data.battleStage.Count - 1)
            {
                float timer = 0f;

                // skipW is the scroll distance in local units. Animal start and end positions, the
                // end being 390 units to the left, are captured here before new enemies exist.
                float skipW = 390f;
                List < Vector3>  listAnimalPos = new List<Vector3>();
                List<Vector3> listAnimalEPos = new List<Vector3>();
                for (int i = 0; i < ManagerBattle.instance._blockList.Count; i++)
                {
                    listAnimalPos.Add(ManagerBattle.instance._blockList[i]._transform.localPosition);
                    listAnimalEPos.Add(ManagerBattle.instance._blockList[i]._transform.localPosition + Vector3.right * (-skipW));
                }






                // The new stage is a boss stage when it is the final one (Count equals _stage + 2)
                // and either _selectTower is above zero or _selectTower plus _selectStageIndex
                // exceeds 2. For example, tower 0 and index 2 give 2, not a boss; tower 0 and
                // index 3 give a boss.
                bool bBossStage = false;
                if (instanse._data.battleStage.Count == ManagerBattle.instance._stage + 2)
                {
                    if (WindowBattleStage._selectTower + WindowBattleStage._selectStageIndex > 2 || WindowBattleStage._selectTower > 0)
                    {
                        bBossStage = true;
                    }
                }

                // The increment comes before MakeEnemy and the labels, so both use the new stage.
                ManagerBattle.instance._stage++;

                
                if (bBossStage)
                {
                    // Boss enemies are left out of the scroll loop below, while enemies from the
                    // other branch are slid left by skipW along with the background.
                    ManagerBattle.instance.MakeEnemy(0f, 3f);

                    ManagerGameUI.instanse._textStage.text = "-BOSS-";
                    


                    // The boss effect takes the highest positive enemyIndex slot of the new stage,
                    // checking 4 down to 1, and falls back to slot 0. For example, [7, 9, 0, 0, 0]
                    // gives 9. Indexing Count - 1 below needs MakeEnemy to have added at least one
                    // enemy.
                    BossStage obj = Instantiate<GameObject>(ManagerBattle.instance._objBossEffect).GetComponent<BossStage>();

                    if (instanse._data.battleStage[ManagerBattle.instance._stage].enemyIndex[4] > 0)
                    {
                        obj._index = instanse._data.battleStage[ManagerBattle.instance._stage].enemyIndex[4];
                    }
                    else if (instanse._data.battleStage[ManagerBattle.instance._stage].enemyIndex[3] > 0)
                    {
                        obj._index = instanse._data.battleStage[ManagerBattle.instance._stage].enemyIndex[3];
                    }
                    else if (instanse._data.battleStage[ManagerBattle.instance._stage].enemyIndex[2] > 0)
                    {
                        obj._index = instanse._data.battleStage[ManagerBattle.instance._stage].enemyIndex[2];
                    }
                    else if (instanse._data.battleStage[ManagerBattle.instance._stage].enemyIndex[1] > 0)
                    {
                        obj._index = instanse._data.battleStage[ManagerBattle.instance._stage].enemyIndex[1];
                    }
                    else
                    {
                        obj._index = instanse._data.battleStage[ManagerBattle.instance._stage].enemyIndex[0];
                    }
                    ManagerBattle.instance._enemyList[ManagerBattle.instance._enemyList.Count - 1]._bBoss = true;

                    
                }
                else
                {
                    ManagerBattle.instance.MakeEnemy(skipW, -1f);

                    // Shows a 1-based stage of the total; _stage 2 of 5 stages reads "stage 3/5".
                    ManagerGameUI.instanse._textStage.text = "stage " + (ManagerBattle.instance._stage + 1) + "/" + instanse._data.battleStage.Count;




                    BattleNextStage obj = Instantiate<GameObject>(ManagerBattle.instance._objNextStage).GetComponent<BattleNextStage>();
                    obj._tScale.duration = 2f;
                    obj._textStage.text = "Stage " + (ManagerBattle.instance._stage + 1);

                    AudioClip tempAudio = Global.GetAudioBattle(16);
                    if (tempAudio != null)
                    {
                        Global.AudioPlay(tempAudio, AudioPriority.eSystem);
                    }
                }

                // Enemy positions are captured only now, after MakeEnemy, so the slide starts from
                // where the new enemies were placed.
                List<Vector3> listPos = new List<Vector3>();
                List<Vector3> listEPos = new List<Vector3>();
                
                for (int i = 0; i < ManagerBattle.instance._enemyList.Count; i++)
                {
                    listPos.Add(ManagerBattle.instance._enemyList[i]._transform.localPosition);
                    listEPos.Add(ManagerBattle.instance._enemyList[i]._transform.localPosition + Vector3.right * (-skipW));
                }

                while (true)
                {
                    // At 0.5 per second the scroll lasts 2 s. The background uvRect x offset moves
                    // from 0 to 2 with width 4. The clamp to exactly 1 is what lets the equality
                    // check below end the loop.
                    timer += Global._deltaTime * 0.5f;
                    if (timer > 1f)
                    {
                        timer = 1f;
                    }

                    ManagerGameUI.instanse._battleGround.uvRect = new Rect(timer * 2f, 0, 4, 1);

                    if (bBossStage == false)
                    {
                        for (int i = 0; i < ManagerBattle.instance._enemyList.Count; i++)
                        {
                            ManagerBattle.instance._enemyList[i]._transform.localPosition = Vector3.Lerp(listPos[i], listEPos[i], timer);
                        }
                    }
                    for (int i = 0; i < ManagerBattle.instance._blockList.Count; i++)
                    {
                        ManagerBattle.instance._blockList[i]._transform.localPosition = Vector3.Lerp(listAnimalPos[i], listAnimalEPos[i], timer);
                    }



                    if (timer == 1f)
                    {
                        break;
                    }

                    yield return null;
                }


                // Second phase: the animals hop back from the shifted spot to their saved
                // positions. timer starts at 0.3 and rises 2 per second, so the hop takes about
                // 0.35 s.
                timer = 0.3f;
                while (true)
                {
                    timer += Global._deltaTime * 2f;
                    if (timer > 1f)
                    {
                        timer = 1f;
                    }


                    for (int i = 0; i < ManagerBattle.instance._blockList.Count; i++)
                    {
                        // The arc height is sin(pi * t) * 80 and the tilt is (1 - t) * 90 degrees.
                        // At t = 0.3 that is about 65 units up and 63 degrees; at t = 1 the animal
                        // is upright at its original position.
                        ManagerBattle.instance._blockList[i]._transform.localPosition = Vector3.Lerp(listAnimalEPos[i], listAnimalPos[i], timer) + Vector3.up * Mathf.Sin(Mathf.PI * timer) * 80f;
                        ManagerBattle.instance._blockList[i]._transform.rotation = Quaternion.Euler(0, 0, (1f - timer) * 90f);
                    }


                    if (timer == 1f)
                    {
                        AudioClip tempAudio = Global.GetAudioBattle(11);
                        if (tempAudio != null)
                        {
                            Global.AudioPlay(tempAudio, AudioPriority.eSystem);
                        }
                        break;
                    }

                    yield return null;
                }


                //------------------------------------- heal animal
                if (instanse._data.recoveryRate > 0)
                {
                    // recoveryRate is a percentage of maximum life, rounded and capped at the
                    // maximum. For example, max 200 at rate 15 heals 30. Animals with life at or
                    // below zero are not healed and get no effect.
                    for (int i = 0; i < ManagerBattle.instance._blockList.Count; i++)
                    {
                        if (ManagerBattle.instance._blockList[i]._life > 0)
                        {
                            ManagerBattle.instance._blockList[i]._life += Mathf.RoundToInt(ManagerBattle.instance._blockList[i]._data.GetLife() * (instanse._data.recoveryRate * 0.01f));
                            if (ManagerBattle.instance._blockList[i]._life > ManagerBattle.instance._blockList[i]._data.GetLife())
                            {
                                ManagerBattle.instance._blockList[i]._life = ManagerBattle.instance._blockList[i]._data.GetLife();
                            }
                            ManagerBattle.instance._blockList[i].RefleshLife(ManagerBattle.instance._blockList[i]._life);
                            GameObject effect = Instantiate<GameObject>(ManagerBattle.instance._objAnimalHealEffect);
                            effect.transform.position = ManagerBattle.instance._blockList[i]._transform.position + Vector3.up * 0.1f;
                        }
                    }
                }

                //----------------------------------------- item event
                bool makeGrow = false;
                // growItem is read as (type, count) pairs at indices 0/1, 2/3 and 4/5 for the
                // newly entered stage, so it needs at least six entries. The first usable pair
                // waits 1 s before creating. If no pair is usable, the 1 s wait happens
                // afterwards, so the pause is the same either way.
                for (int i = 0; i < 5; i += 2)
                {
                    int createType = _data.battleEnemySkillGrow[ManagerBattle.instance._stage].growItem[i];
                    int createCount = _data.battleEnemySkillGrow[ManagerBattle.instance._stage].growItem[i + 1];

                    if (createType > 0 && createCount > 0)
                    {
                       

                        if (makeGrow == false)
                        {
                            makeGrow = true;

                            yield return new WaitForSeconds(1f);
                        }

                        CreateObject((GrowType)_data.battleEnemySkillGrow[ManagerBattle.instance._stage].growItem[i], _data.battleEnemySkillGrow[ManagerBattle.instance._stage].growItem[i + 1]);
                    }
                }


                if (makeGrow == false)
                {
                    yield return new WaitForSeconds(1f);
                }


                yield return null;
            }
        }

        // The skill phase needs no stage clear, an attack turn, and an enemy alive at the earlier
        // death check. After a cleared wave liveEnemyCouint is zero, so this is skipped even
        // though new enemies were made.
        if (ManagerGame.instanse.isStageClear == false
            && in_attack == true
            && liveEnemyCouint > 0)
        {
            // At least one animal must still have life above zero.
            bool liveAnimal = false;
            for (int i = 0; i < ManagerBattle.instance._blockList.Count; i++)
            {
                if (ManagerBattle.instance._blockList[i]._life > 0)
                {
                    liveAnimal = true;
                }
            }

            if (liveAnimal == true)
            {
                // dec skill
                bool dec = false;
                // Dead animals count down with DecReCount, and one sound plays if any did. Living
                // animals count down their normal skill, or their buff skill when a buff skill
                // type is set.
                for (int i = 0; i < ManagerBattle.instance._blockList.Count; i++)
                {
                    if (ManagerBattle.instance._blockList[i]._life <= 0)
                    {
                        ManagerBattle.instance._blockList[i].DecReCount();
                        dec = true;
                    }
                    else
                    {
                        if (ManagerBattle.instance._blockList[i]._buffSkillType == AnimalSkill.NONE)
                        {
                            ManagerBattle.instance._blockList[i].DecSkillCount();
                        }
                        else
                        {
                            ManagerBattle.instance._blockList[i].DecBuffSkillCount();
                        }
                    }
                }

                if (dec == true)
                {
                    AudioClip audioDecReCount = Global.GetAudioBattle(46);
                    if (audioDecReCount != null)
                    {
                        Global.AudioPlay(audioDecReCount, AudioPriority.eSystem);
                    }
                }

                yield return new WaitForSeconds(0.3f);

                // Skills then fire in list order, with 0.5 s between each animal that can use one.
                for (int i = 0; i < ManagerBattle.instance._blockList.Count; i++)
                {
                    if (ManagerBattle.instance._blockList[i].CanUseSkill())
                    {
                        ManagerBattle.instance._blockList[i].UseSkill();
                        yield return new WaitForSeconds(0.5f);
                    }
                }
            }
        }

        // Clears the selected battle item on every path before the fade back.
        ManagerBattle.instance.SetUseItemBattle(TypeGameItem.NONE);
        
        // Fades all blocks from 0.5 back to 1 at 4 per second, about 0.125 s. The clamp to exactly
        // 1 ends the loop, and only then are the flags restored.
        alpha = 0.5f;
        while (true)
        {
            
            alpha += Global._deltaTime * 4f;
            if (alpha >= 1f)
            {
                alpha = 1f;
            }


            for (int i = 0; i < Block._listBlock.Count; i++)
            {
                Block._listBlock[i]._spriteBody.alpha = alpha;
            }

            if (alpha == 1f)
            {
                break;
            }

            yield return null;
        }
        _battleEventCo = false;
        _endBattleEvent = true;
        checkMatchBlock = true;
    }





    /// <summary>
    /// Starts CoEvent as a coroutine on this component; each call starts a separate run.
    /// </summary>
    public void StartEvent()
    {
        StartCoroutine(CoEvent());
    }

    /// <summary>
    /// Starts CoItemEvent as a coroutine on this component; each call starts a separate run.
    /// </summary>
    public void StartItemEvent()
    {
        StartCoroutine(CoItemEvent());
    }

    /// <summary>
    /// Waits until CheckState returns true. Then, when no cracks remain and _makeCrack is set, it
    /// either ends the crack sequence with a final move bonus or lays the next crack set and
    /// rewards the blocks under it. subState is reset to eNone on every path.
    /// </summary>
    IEnumerator CoItemEvent()
    {
        while (CheckState() == false)
        {
            yield return null;
        }

        bool result= false;

        if (_listCrack.Count <= 0 && Global._makeCrack)
        {
            // When the next index would reach _maxMoveBonusSetCount, no crack set is laid.
            // move[_crackIndex + 1] is added to the move count and _makeCrack is turned off. For
            // example, max 3 and index 2: 3 >= 3 adds move[3].
            if(Global._crackIndex + 1 >= Global._maxMoveBonusSetCount)
            {
                Global._moveCount.Value += _data.move[Global._crackIndex + 1];
                Global._makeCrack = false;
            }
            else
            {
                Global._crackIndex++;
                
                // crack
                List<Block> listCrackIndex = new List<Block>();
                // i walks _data.item row by row, y outer and x inner, so an entry is y *
                // blockMaxWCount + x. With width 7, cell (2, 1) reads entry 9. A positive crack
                // value at the current index becomes the crack's count.
                int i = 0;
                for (int y = 0; y < Global.blockMaxHCount; ++y)
                {
                    for (int x = 0; x < Global.blockMaxWCount; ++x)
                    {
                        XMLBlockItem item = _data.item[i];
                        if (item.crack[Global._crackIndex] > 0)
                        {
                            // The cell's old crack reference is cleared before the new crack is
                            // created and stored in the same slot.
                            _blockBack[y, x]._crack = null;
                            
                            Crack crack = NGUITools.AddChild(_anchorBlock, _objCrack.gameObject).GetComponent<Crack>();
                            crack.transform.localPosition = GetPosByIndex(x, y);
                            crack._count = item.crack[Global._crackIndex];
                            crack._indexY = y;
                            crack._indexX = x;
                            crack.Reflesh();
                            _listCrack.Add(crack);
                            _blockBack[y, x]._crack = crack;

                            // Only normal blocks with no item become reward candidates. They start
                            // jumping, and later steps take them out of listCrackIndex as they are
                            // given a bonus, collect count or cherry.
                            if(_blockBack[y, x]._objBlock != null
                                && CheckNormalBlock( _blockBack[y,x]._objBlock.Type)
                                && _blockBack[y,x]._objBlock.Item == BlockItem.NONE)
                            {
                                _blockBack[y, x]._objBlock.JummpStart();
                                listCrackIndex.Add(_blockBack[y, x]._objBlock);
                            }
                            result = true;
                        }
                        ++i;
                    }
                }

                // Plays the crack sound once if any crack was made, then clears result so the
                // later steps can reuse it.
                if(result == true)
                {
                    Global.AudioPlay(Global._instanse._audioMakeNextCrack, AudioPriority.eOther);
                    result = false;
                }

                result = false;
                // make bonus

                int bonus = _data.move[Global._crackIndex];
                // bonusCount counts random picks that landed on a cell with net plants. After more
                // than 100 such picks, the bonus is set to zero to end the loop.
                int bonusCount = 0;
                // The pause before bonuses is 0.1 s in race or high speed mode and 0.5 s
                // otherwise. The same two modes halve each pulse animation below.
                if ( bonus > 0)
                {
                    if (IsSetClearType(GameClearType.RACE) || _data.setHighSpeed)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.5f);
                    }

                    List<Block> listBonus = new List<Block>();
                    // A single candidate takes the whole bonus, whatever its size. For example,
                    // bonus 8 makes one apple or clock worth 8, chosen by the fail type; other
                    // fail types give nothing.
                    if (listCrackIndex.Count == 1)
                    {
                        if(_failType == GameFailType.eMove)
                        { 
                            listCrackIndex[0].bonusCount = bonus;
                            listCrackIndex[0].Type = BlockType.blockApple;
                            listBonus.Add(listCrackIndex[0]);
                            listCrackIndex.RemoveAt(0);
                            result = true;
                        }
                        else if(_failType == GameFailType.eTimer)
                        {
                            listCrackIndex[0].bonusCount = bonus;
                            listCrackIndex[0].Type = BlockType.blockClock;
                            listBonus.Add(listCrackIndex[0]);
                            listCrackIndex.RemoveAt(0);
                            result = true;
                        }
                    }
                    else
                    {
                        // With several candidates, random blocks take 5 while the bonus is at
                        // least 5, otherwise 3, and the remainder is clamped at zero. For example,
                        // bonus 12 gives 5, 5, then 3, a total of 13. The loop stops when the
                        // bonus or the candidates run out.
                        while (bonus > 0)
                        {
                            if (listCrackIndex.Count == 0)
                            {
                                break;
                            }
                            if (_failType == GameFailType.eMove)
                            {
                               
                                int rand = Random.Range(0, listCrackIndex.Count);
                                Block block = listCrackIndex[rand];
                                // Cells with net plants are skipped but stay in the list, so they
                                // can be picked again. That is why the retry counter above is
                                // needed.
                                BlockBackData back = GetBlockBack(block._indexX, block._indexY);
                                if (back._netPlants != null)
                                {
                                    if (bonusCount > 100)
                                    {
                                        bonus = 0;
                                    }
                                    bonusCount++;
                                }
                                else
                                {
                                
                                    if (bonus >= 5)
                                    {
                                        block.bonusCount = 5;
                                        bonus -= 5;
                                    }
                                    else
                                    {
                                        block.bonusCount = 3;
                                        bonus -= 3;
                                    }
                                    if (bonus < 0)
                                    {
                                        bonus = 0;
                                    }


                                    block.Type = BlockType.blockApple;
                                    listBonus.Add(block);
                                    listCrackIndex.RemoveAt(rand);

                                    result = true;
                                }
                            }
                            else if (_failType == GameFailType.eTimer)
                            {
                               
                                int rand = Random.Range(0, listCrackIndex.Count);
                                Block block = listCrackIndex[rand];
                                
                                if (bonus >= 5)
                                {
                                    block.bonusCount = 5;
                                    bonus -= 5;
                                }
                                else
                                {
                                    block.bonusCount = 3;
                                    bonus -= 3;
                                }
                                if (bonus < 0)
                                {
                                    bonus = 0;
                                }
                                block.Type = BlockType.blockClock;
                                listBonus.Add(block);
                                listCrackIndex.RemoveAt(rand);

                                result = true;
                            }
                        }
                    }

                    if(result == true)
                    {
                        Global.AudioPlay(Global._instanse._audioMakeNextCrackBonus, AudioPriority.eOther);
                        result = false;
                    }

                    // Bonus blocks shrink from 1.3x to normal size over 0.25 s, or 0.125 s in fast
                    // modes, then stop jumping.
                    float timer = 1f;
                    while (timer > 0f)
                    {
                        if (IsSetClearType(GameClearType.RACE) || _data.setHighSpeed)
                        {
                            timer -= Global._deltaTime * 8f;
                        }
                        else
                        {
                            timer -= Global._deltaTime * 4f;
                        }
                        
                        foreach (Block block in listBonus)
                        {
                            block._transform.localScale = Vector3.one * ( 1f + (0.3f * timer));
                        }
                        yield return null;
                    }

                    foreach (Block block in listBonus)
                    {
                        block.JummpEnd();
                    }
                }

                // make fruit.
                if(listCrackIndex.Count > 0 && Door.instanse != null)
                {
                    // Candidates whose type the door still needs (LeftBlockCount above zero) get
                    // _collect set to 5 and a "+5" label one depth above the body. They pulse, are
                    // removed from the candidates and stop jumping.
                    yield return new WaitForSeconds(0.3f);

                    List<Block> listAnimal = new List<Block>();
                    foreach (Block block in listCrackIndex)
                    {
                        if (Door.instanse.LeftBlockCount(block.Type) > 0)
                        {
                            block._collect = 5;
                            block._textPlusCount = NGUITools.AddChild(block._spriteBody.gameObject, _objBackCollectText.gameObject).GetComponent<UILabel>();
                            block._textPlusCount.text = "+" + block._collect.ToString();
                            block._textPlusCount.depth = block._spriteBody.depth + 1;
                            block._textPlusCount.transform.localPosition = new Vector3(10, -22, 0);
                            listAnimal.Add(block);
                            result = true;
                        }
                    }

                    if (result == true)
                    {
                        Global.AudioPlay(Global._instanse._audioMakeNextCrackBonus, AudioPriority.eOther);
                        result = false;
                    }

                    float timer = 1f;
                    while (timer > 0f)
                    {
                        if (IsSetClearType(GameClearType.RACE) || _data.setHighSpeed)
                        {
                            timer -= Global._deltaTime * 8f;
                        }
                        else
                        {
                            timer -= Global._deltaTime * 4f;
                        }
                    
                        foreach (Block block in listAnimal)
                        {
                            // The label scale runs from 1.5x down to normal as timer falls from 1
                            // to 0.
                            block._textPlusCount.cachedTransform.localScale = Vector3.one * (1f + (0.5f * timer));
                        }
                        yield return null;
                    }
                    

                    foreach (Block block in listAnimal)
                    {
                        listCrackIndex.Remove(block);
                        block.JummpEnd();
                    }



                }
                //////////////////////////////////////////////// make cherry
                if (IsSetClearType(GameClearType.RACE) || _data.setHighSpeed || !Global._online )
                {
                    // In race mode, high speed mode or offline play, any candidates left simply
                    // stop jumping and no cherries are made.
                    foreach (Block block in listCrackIndex)
                    {
                        block.JummpEnd();
                    }
                }
                else if( listCrackIndex.Count > 0)
                {

                    if (IsSetClearType(GameClearType.RACE) || _data.setHighSpeed)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.3f);
                    }

                    List<Block> listCherry = new List<Block>();

                    // Every remaining candidate gets a cherry sprite one depth above its body,
                    // offset down and to the right. Removing from the front empties the list.
                    while(listCrackIndex.Count > 0)
                    {
                        Block block = listCrackIndex[0];
                        block._spriteCherry = NGUITools.AddChild(block._spriteBody.gameObject, _objCherry_M.gameObject).GetComponent<UISprite>();
                        block._spriteCherry.depth = block._spriteBody.depth + 1;
                        block._spriteCherry.transform.localPosition = new Vector3(29, -28, 0);
                        listCherry.Add(block);
                        result = true;

                        listCrackIndex.RemoveAt(0);
                    }
                    if (result == true)
                    {
                        Global.AudioPlay(Global._instanse._audioMakeNextCrackBonus, AudioPriority.eOther);
                        result = false;
                    }

                    float timer = 1f;
                    while (timer > 0f)
                    {
                        if (IsSetClearType(GameClearType.RACE) || _data.setHighSpeed)
                        {
                            timer -= Global._deltaTime * 8f;
                        }
                        else
                        {
                            timer -= Global._deltaTime * 4f;
                        }
                        
                        foreach (Block block in listCherry)
                        {
                            block._spriteCherry.cachedTransform.localScale = Vector3.one * (1f + (0.5f * timer));
                        }

                        yield return null;
                    }


                    foreach (Block block in listCherry)
                    {
                        block.JummpEnd();
                    }
                }
            }
        }


        

        // Reached whether or not a crack set was laid, so subState always returns to eNone.
        subState = SubState.eNone;
        yield return null;
    }



    /// <summary>
    /// Creates a race crack under _anchorBlock at the board position of the cell, records its
    /// indices and refreshes it. The caller adds it to lists and to the cell.
    /// </summary>
    RaceCrack MakeRaceCrack(int in_indexX, int in_indexY)
    {
        RaceCrack crack = NGUITools.AddChild(_anchorBlock, _objRaceCrack.gameObject).GetComponent<RaceCrack>();
        crack.transform.localPosition = GetPosByIndex(in_indexX, in_indexY);
        crack._indexX = in_indexX;
        crack._indexY = in_indexY;
        crack.Reflesh();
        return crack;
    }
    /// <summary>
    /// Does nothing but restore the flags once _raceCrackIndex reaches 25. Otherwise, when no race
    /// cracks remain and _makeCrack is set, it stops the time check, advances the index and picks a
    /// random variant from 0 to 4.
    /// </summary>
    IEnumerator CoRaceEvent()
    {
        if(Global._raceCrackIndex.Value >= 25)
        {

        }
        else if (_listRaceCrack.Count <= 0 && Global._makeCrack)
        {
            ManagerGameUI.instanse._timeCheck = false;
          
            Global._raceCrackIndex.Value++;
            Global._raceCrackCount.Value = Random.Range(0, 5);
            
            GameObject.Instantiate(_effectRaceCrack);

            {
                // Two time pickups fly from the lower left and lower right toward the time icon,
                // each carrying 5.
                FlyTime fly = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerGameUI.instanse._objFlyTime).GetComponent<FlyTime>();
                fly._addTime = 5;
                fly._startStart = new Vector3(-0.6f, -0.6f, 0);
                fly._startEnd = ManagerGameUI.instanse._iconTime.cachedTransform.position;
                fly._speed = 1f;
            }

            {
                FlyTime fly = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerGameUI.instanse._objFlyTime).GetComponent<FlyTime>();
                fly._addTime = 5;
                fly._startStart = new Vector3(0.6f, -0.6f, 0);
                fly._startEnd = ManagerGameUI.instanse._iconTime.cachedTransform.position;
                fly._speed = 1f;
            }

            // Waits 1 s before refreshing the UI and laying the cracks.
            yield return new WaitForSeconds(1f);
            ManagerGameUI.instanse.RefleshUI(false);

            int i = 0;
            for (int y = 0; y < Global.blockMaxHCount; ++y)
            {
                for (int x = 0; x < Global.blockMaxWCount; ++x)
                {


                    XMLBlockRCItem item = _data.raceCrack[i];

                    // The pattern column is _raceCrackIndex * _raceCrackGap + _raceCrackCount. For
                    // example, index 3, gap 5 and variant 2 read column 17. The index is raised
                    // before this read, so the first round reads from index 1.
                    if (item.raceCrack[Global._raceCrackIndex.Value * Global._raceCrackGap + Global._raceCrackCount.Value] > 0)
                    {
                        _blockBack[y, x]._crack = null;
                        RaceCrack crack = MakeRaceCrack(x, y);
                        _listRaceCrack.Add(crack);
                        _blockBack[y, x]._raceCrack = crack;
                        // Every cell that gets a race crack must hold a block, since
                        // JummpStartAuto is called on it directly.
                        _blockBack[y, x]._objBlock.JummpStartAuto();
                    }
                    ++i;
                }
            }
            
            
            
            
        }
        // The time check is turned back on at the end of every path, including the early 25-crack
        // case.
        ManagerGameUI.instanse._timeCheck = true;

        subState = SubState.eNone;
        yield return null;
    }


    /// <summary>
    /// Yields one frame and does nothing else.
    /// </summary>
    IEnumerator CoNoneEvent()
    {
        
        yield return null;
    }





    /// <summary>
    /// Advances every white cloud by one. Each cloud whose OnInc returns true plants a farm at its
    /// cell and is then destroyed. Removal waits for a second pass so the first loop can index the
    /// list with the length captured before it began.
    /// </summary>
    IEnumerator CheckCloudWhite()
    {
        List<CloudWhite> listRemoveCloud = new List<CloudWhite>();

        int len = _listCloudWhite.Count;
        for (int i = 0; i < len; ++i)
        {
            if(_listCloudWhite[i].OnInc(1))
            {
                PlantFarm(_listCloudWhite[i]._indexX, _listCloudWhite[i]._indexY);
                listRemoveCloud.Add(_listCloudWhite[i]);
            }
        }




        while (listRemoveCloud.Count != 0)
        {
            CloudWhite white = listRemoveCloud[0];
            _listCloudWhite.Remove(white);
            listRemoveCloud.Remove(white);

            Destroy(white.gameObject);
        }

        yield return null;
    }
    /// <summary>
    /// Same two-pass pattern as the white clouds. Black clouds that finish call ShorkBlock on their
    /// cell before being removed from _listCloudBlack and destroyed.
    /// </summary>
    IEnumerator CheckCloudBlack()
    {
        List<CloudBlack> listRemoveCloud = new List<CloudBlack>();

        int len = _listCloudBlack.Count;
        for (int i = 0; i < len; ++i)
        {
            if (_listCloudBlack[i].OnInc(1))
            {
                ShorkBlock(_listCloudBlack[i]._indexX, _listCloudBlack[i]._indexY);
                listRemoveCloud.Add(_listCloudBlack[i]);
            }
        }




        while (listRemoveCloud.Count != 0)
        {
            CloudBlack black = listRemoveCloud[0];
            _listCloudBlack.Remove(black);
            listRemoveCloud.Remove(black);

            Destroy(black.gameObject);
        }
        yield return null;
    }

    /// <summary>
    /// Every block whose type name contains "Black" adds one to _count each call. At 3 or more, the
    /// six listed black types turn back into their normal animal. PangCheck runs once per such
    /// block, even for a black type not in the list.
    /// </summary>
    IEnumerator CheckShorkBlock()
    {
        for (int i = 0; i < Block._listBlock.Count; i++)
        {
            if (Block._listBlock[i].Type.ToString().Contains("Black"))
            {
                Block._listBlock[i]._count++;
                if (Block._listBlock[i]._count >= 3)
                {
                    if (Block._listBlock[i].Type == BlockType.Black_Bear)
                    {
                        Block._listBlock[i].Type = BlockType.blockBear;
                    }
                    else if (Block._listBlock[i].Type == BlockType.Black_Rabbit)
                    {
                        Block._listBlock[i].Type = BlockType.blockRabbit;
                    }
                    else if (Block._listBlock[i].Type == BlockType.Black_Kangaroo)
                    {
                        Block._listBlock[i].Type = BlockType.blockKangaroo;
                    }
                    else if (Block._listBlock[i].Type == BlockType.Black_Wildpig)
                    {
                        Block._listBlock[i].Type = BlockType.blockWildpig;
                    }
                    else if (Block._listBlock[i].Type == BlockType.Black_Wolf)
                    {
                        Block._listBlock[i].Type = BlockType.blockWolf;
                    }
                    else if (Block._listBlock[i].Type == BlockType.Black_Tiger)
                    {
                        Block._listBlock[i].Type = BlockType.blockTiger;
                    }

                    instanse.PangCheck();
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// Needs both bounds nonzero and max above min. A stage is drawn from [min, max), since integer
    /// Random.Range excludes the top, and is redrawn on every call. A cloud is created when the
    /// current stage is at least min and either matches the draw or has reached max.
    /// </summary>
    IEnumerator GambleCloudWhite()
    {
        if (_cloudWhiteMinStage != 0 && _cloudWhiteMaxStage != 0 && _cloudWhiteMaxStage > _cloudWhiteMinStage)
        {
            int createStage = Random.Range(_cloudWhiteMinStage, _cloudWhiteMaxStage);

            if (Global._stageCount.Value >= _cloudWhiteMinStage)
            {
                if (createStage == Global._stageCount.Value || _cloudWhiteMaxStage <= Global._stageCount.Value)
                {
                    CreateCloudWhite();
                    // The window then moves ahead of the current stage. For example, stage 10 with
                    // _cloudWhiteCreateCount 4 gives a next window of [14, 18). A create count of
                    // zero makes max equal min, and the guard above then stops all further clouds.
                    _cloudWhiteMinStage = Global._stageCount.Value + _cloudWhiteCreateCount;
                    _cloudWhiteMaxStage = Global._stageCount.Value + _cloudWhiteCreateCount + _cloudWhiteCreateCount;
                }
            }
        }
        yield return null;
    }
}

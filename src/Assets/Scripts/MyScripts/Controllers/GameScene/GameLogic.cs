/*
 * Runs a per-frame state machine for a gem-board game. Update reads the shared State field, runs
 * one branch per frame, and hands off to the next branch by assigning State. Gems queued in
 * toDestroyCells are blown one at a time in ST_BLOWING. Colorful gems, bombs, lightbulbs, powerups
 * and hidden images go through side branches that return to ST_BLOWING. ST_WAIT_BEFORE_FALLING and
 * ST_FALLING then settle the board, and ST_CHECK_GAME resets per-turn data and chooses between
 * idle play, shuffling and end-of-game handling. Lists such as toDestroyCells, colorfuls,
 * lightbulbsToDestroy and fallingCells are filled in one branch and drained in a later frame by
 * another.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class GameLogic : ASimpleSingleton<GameLogic>
{
    /// <summary>
    /// Called once per frame. The blink update and the clock tick run before the state dispatch,
    /// and the low-moves or low-time warning runs after it, so the warning sees any state change
    /// made earlier in the same frame.
    /// </summary>
    void Update()
    {
        updateBlink();
        
        // The time limit only ticks while the player can act (ST_DONOTHING or ST_SELECTING). It
        // stops while paused, shuffling, before State leaves its zero-valued default, and once
        // END_GAME is set, so board animations never eat into the clock.
        if (State != default(STATE) && !isPaused && !END_GAME && State != STATE.ST_SHUFFLING)
        {
            if (State == STATE.ST_DONOTHING || State == STATE.ST_SELECTING)
            {
                if ((inGameRamka.timeField.isActive) && !blockTime)
                {
                    inGameRamka.timeField.UpdateTime(Time.deltaTime);
                    // Running out of time is only acted on in ST_DONOTHING. If the clock reaches
                    // zero mid-selection, the task is left un-completed and the check repeats
                    // every frame until the selection ends. Marking the task Completed keeps the
                    // jump to ST_CHECK_GAME from firing again on later frames.
                    if (
                        inGameRamka.timeField.IsCompleted() 
                        && inGameRamka.timeField.GetTask().state != TaskStates.Completed 
                        && State == STATE.ST_DONOTHING
                        )
                    {
                        inGameRamka.timeField.GetTask().state = TaskStates.Completed;
                        State = STATE.ST_CHECK_GAME;
                    }
                }
            }
        }

        // Blows queued gems one at a time from the front of toDestroyCells, pacing them with
        // blowCnt, which accumulates frame time toward blowBreak.
        if (State == STATE.ST_BLOWING)
        {
            // An empty queue goes straight to ST_FALLING, skipping the wait timer and the
            // checkEmptySpot pass of ST_WAIT_BEFORE_FALLING.
            if (toDestroyCells.Count <= 0)
            {
                State = STATE.ST_FALLING;
                return;
            }

            // While a hidden image is animating, blowing is suspended; ST_UNCOVER_IMAGE hands
            // control back here once every completed image has finished.
            if(waitForImage == true)
            {
                State = STATE.ST_UNCOVER_IMAGE;
                return;
            }

            Gem toDestroyCell = toDestroyCells[0];

            // A gem with a preset customBlowCnt sets the counter to that value instead of
            // accumulating. For example, the end-of-game sweep presets customBlowCnt = blowBreak,
            // so each of those gems passes the check below on its first frame. The preset is only
            // used while blowCnt is above -0.1.
            if (toDestroyCell.customBlowCnt > 0 && blowCnt > -0.1f)
            {
                blowCnt = toDestroyCell.customBlowCnt;
            }
            else
            {
                blowCnt += Time.deltaTime;
            }
            
            // Example: if blowBreak were 0.05 s and frames were about 0.0167 s, an ordinary gem
            // would blow on its third frame at the front of the queue. blowCnt is then reset so
            // the next gem waits a full interval.
            if (blowCnt >= blowBreak)
            {
                blowCnt = 0;
                
                // Position, type and the special-destroy flag are copied before destroyGem,
                // because the neighbour effects below still need them after the gem has left the
                // board.
                Vector2 position = new Vector2(toDestroyCell.X, toDestroyCell.Y);
                GemInfo gemInfo = new GameLogic.GemInfo(toDestroyCell);
                bool isSpecial = toDestroyCell.isDestroyedBySpecial;


                bool blowing = false;
                // A colorful gem is not destroyed here. It moves to colorfuls and starts its
                // destroy animation, and ST_BLOWING_COLORFUL removes it and applies its neighbour
                // effects once the animation ends. The early return below keeps those effects from
                // also running in this branch.
                if (toDestroyCell.Type == Gem.TYPE.T_COLORFUL)
                {
                    blowing = true;
                    colorfuls.Add(toDestroyCell);
                    toDestroyCell.PlayDestroyColorful();
                    
                    State = STATE.ST_BLOWING_COLORFUL;
                }

                if (!blowing)
                {
                    destroyGem(toDestroyCells[0]);
                }
                // The gem is dequeued in both cases. Index 0 is still the gem read above because
                // nothing has been inserted into the queue since then.
                toDestroyCells.RemoveAt(0);

                if (blowing)
                {
                    return;
                }
                
                // Neighbour effects only follow destroyable types. A gem destroyed by a special
                // skips the mud, stone, bomb and puzzle hits but still wears down the ash under
                // its cell.
                if (Gem.IsDestroyable(gemInfo.type))
                {
                    if (!isSpecial)
                    {
                        List<Gem> cells = GetNeighboursByType((int)position.x, (int)position.y, Gem.TYPE.T_MUD);
                        for (int i = 0; i < cells.Count; i++)
                        {
                            Gem c = cells[i];
                            MudLogic(c);
                        }
                        cells = GetNeighboursByType((int)position.x, (int)position.y, Gem.TYPE.T_STONE);
                        for (int i = 0; i < cells.Count; i++)
                        {
                            Gem c = cells[i];
                            StoneLogic(c);
                        }
                    }
                    
                    // Ash above level 1 loses one level, scores and plays its effect in place. Ash
                    // at level 1 is marked and pushed to the front of the queue, so it blows next.
                    Gem fromAsh = getCellFromAsh((int)position.x, (int)position.y);
                    if (fromAsh != null)
                    {
                        if (fromAsh.GetAshLevel() > 1)
                        {
                            MonoBehaviourSingleton<SndManager>.Instance.PlayRemoveDust();
                            inGameUIScore.AddScore(fromAsh.GetScoreValue(), true, true);
                            
                            fromAsh.SetAshLevel(fromAsh.GetAshLevel() - 1);
                            fromAsh.ash.blow.Play();
                            var babelki = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                            babelki.Init(
                                Gem.TYPE.Y_WHITE,
                                fromAsh.transform.position,
                                inGameUIScore.WorldPosition,
                                true
                                );
                        }
                        else
                        {
                            fromAsh.isMarkedToDestroy = true;
                            // Inserting at index 0 makes ash, and the bombs below, blow before any
                            // gems still waiting in the queue.
                            toDestroyCells.Insert(0, fromAsh);
                        }
                    }
                    // A bomb being blown does not queue its neighbouring bombs from this branch.
                    // isMarkedToDestroy stops a bomb that borders several blown gems from being
                    // queued more than once.
                    if (!isSpecial && gemInfo.type != Gem.TYPE.T_BOMB)
                    {
                        List<Gem> neighbours = GetNeighboursByType((int)position.x, (int)position.y, Gem.TYPE.T_BOMB);
                        for (int i = 0; i < neighbours.Count; i++)
                        {
                            var n = neighbours[i];
                            if (!n.isMarkedToDestroy)
                            {
                                n.isMarkedToDestroy = true;
                                toDestroyCells.Insert(0, n);
                            }
                        }
                    }
                    
                    // PuzzleLogic reports whether a puzzle piece was hit. The puzzle field is
                    // refreshed once per blown gem if any piece was hit, not once per piece, and
                    // not at all after END_GAME is set.
                    if (!isSpecial && gemInfo.type != Gem.TYPE.T_PUZZLE && !END_GAME)
                    {
                        List<Gem> neighbours = GetNeighboursByType((int)position.x, (int)position.y, Gem.TYPE.T_PUZZLE);
                        bool wasHit = false;
                        for (int i = 0; i < neighbours.Count; i++)
                        {
                            var n = neighbours[i];
                            
                            if (PuzzleLogic(n))
                            {
                                wasHit = true;
                            }
                        }
                        if (wasHit)
                        {
                            inGameRamka.UpdatePuzzleField(MonoBehaviourSingleton<GemsManager>.Instance.GetPuzzlesInUse());
                        }
                    }
                }
            }
            // When the last queued gem is gone, the fall delay restarts, and an instant-spawn
            // power earned by the selection is placed now, into the freed cell, before anything
            // falls into it.
            if (toDestroyCells.Count == 0)
            {
                if (State == STATE.ST_BLOWING)
                {
                    blowWaitTimer = 0;
                    State = STATE.ST_WAIT_BEFORE_FALLING;
                }
                
                if (useInstantSpawnPower)
                {
                    if (currentPower != GemRenderer.POWER.NONE)
                    {
                        Gem gem = null;

                        Gem.TYPE type = Gem.TYPE.T_INVALID;
                        // The spawn cell is the last selected cell. For non-colorful powers, the
                        // selection is searched from the newest entry for a basic colour. Example:
                        // selection [red, stone, blue] gives blue. If no basic gem was selected,
                        // type stays T_INVALID and a random spawn or a plain gem is used.
                        if (selectedCellsInfo.Count > 0)
                        {
                            GemInfo info = selectedCellsInfo[selectedCellsInfo.Count - 1];
                            if (currentPower != GemRenderer.POWER.COLORFUL)
                            {
                                for (int i = selectedCellsInfo.Count - 1; i >= 0; i--)
                                {
                                    var g = selectedCellsInfo[i];
                                    if (Gem.IsBasic(g.type))
                                    {
                                        var g2 = selectedCellsInfo[i];
                                        type = g2.type;
                                        break;
                                    }
                                }
                                
                                // With a gameplay loaded and no basic colour found, that
                                // gameplay's random spawn rule picks the gem type. If it has no
                                // rule, a plain pooled gem is used, as in the no-gameplay case.
                                if (currentGamePlay != null)
                                {
                                    if (type == Gem.TYPE.T_INVALID)
                                    {
                                        SpawnGemLogic spawn = currentGamePlay.GetRandomSpawn();
                                        if (spawn != null)
                                        {
                                            gem = AddGemOnBoard((int)info.pos.x, (int)info.pos.y, spawn.gemType);
                                        }
                                        else
                                        {
                                            gem = MonoBehaviourSingleton<GemsManager>.Instance.GetGem();
                                            // The pooled gem is written straight into BoardArr and
                                            // initialised at the vacated cell, instead of going
                                            // through AddGemOnBoard as the spawn-rule case does.
                                            BoardArr[(int)info.pos.x, (int)info.pos.y] = gem;
                                            gem.InitRegular((int)info.pos.x, (int)info.pos.y);
                                        }
                                    }
                                    else
                                    {
                                        gem = MonoBehaviourSingleton<GemsManager>.Instance.GetGemByType(type);
                                        BoardArr[(int)info.pos.x, (int)info.pos.y] = gem;
                                        gem.InitRegular((int)info.pos.x, (int)info.pos.y);
                                    }
                                }
                                else
                                {
                                    if (type == Gem.TYPE.T_INVALID)
                                    {
                                        gem = MonoBehaviourSingleton<GemsManager>.Instance.GetGem();
                                        BoardArr[(int)info.pos.x, (int)info.pos.y] = gem;
                                        gem.InitRegular((int)info.pos.x, (int)info.pos.y);
                                    }
                                    else
                                    {
                                        gem = MonoBehaviourSingleton<GemsManager>.Instance.GetGemByType(type);
                                        BoardArr[(int)info.pos.x, (int)info.pos.y] = gem;
                                        gem.InitRegular((int)info.pos.x, (int)info.pos.y);
                                    }
                                }
                                // Only non-colorful powers raise the special-created event. A
                                // colorful power instead places a T_COLORFUL gem through
                                // AddGemOnBoard and never receives EnablePower.
                                EventManager.Trigger_OnGameplayEvent_SpecialCreated(this,
                                    new SpecialCreatedArgs(currentPower));
                            }
                            else if (
                                currentPower == GemRenderer.POWER.COLORFUL
                            )
                            {
                                AddGemOnBoard((int) info.pos.x, (int) info.pos.y, Gem.TYPE.T_COLORFUL);
                            }
                        }
                        if (gem && currentPower != GemRenderer.POWER.COLORFUL)
                        {
                            gem.EnablePower(currentPower);
                        }

                        // Clearing currentPower means a later pass through this block in the same
                        // turn, for example after a bomb refills the queue, does not spawn the
                        // power a second time.
                        currentPower = GemRenderer.POWER.NONE;
                    }
                }
            }
        }
        else if (State == STATE.ST_SOWA_ADDS_POWERS)
        {
            // Turns each non-colorful gem in addedBySowa toward 360 degrees on z. Each step is
            // proportional to the remaining angle, so the motion eases out. Example: at z = 300
            // with a 0.016 s frame, the step is 60 × 0.016 × 10 = 9.6 degrees.
            Gem g = null;
            
            float rotationAmount = 360.0f;
            for (int i = 0; i < addedBySowa.Count; i++)
            {
                g = addedBySowa[i];
                if (g.Type != Gem.TYPE.T_COLORFUL)
                {
                    float start = 360.0f;
                    var rot = g.transform.rotation;
                    var rotEuler = rot.eulerAngles;
                    rotationAmount = (start - (rotEuler.z)) * Time.deltaTime * 10;
                    g.transform.Rotate(0, 0, rotationAmount);
                }
            }
            // rotationAmount holds only the step of the last non-colorful gem in the list, so that
            // gem decides when rotation ends. Once its step falls under 1 degree, every rotated
            // gem snaps to identity and colorful blowing starts.
            if (rotationAmount < 1)
            {
                for (int i = 0; i < addedBySowa.Count; i++)
                {
                    g = addedBySowa[i];
                    if (g.Type != Gem.TYPE.T_COLORFUL)
                    {
                        g.transform.rotation = Quaternion.identity;
                    }
                }

                State = STATE.ST_BLOWING_COLORFUL;
            }
        }
        else if (State == STATE.ST_UNCOVER_IMAGE)
        {
            // waitForImage is recomputed from scratch each frame and stays true while any
            // completed hidden image is still animating. Reaching the goals here only sets
            // isGameWin; END_GAME itself is decided in ST_CHECK_GAME.
            waitForImage = false;
            for (int i = hiddedImages.Count - 1; i >= 0; i--)
            {
                var h = hiddedImages[i];
                if (h.IsComplete())
                {
                    if (!h.isAnimFinished)
                        waitForImage = true;
                }
            }
            if (waitForImage == false)
            {
                State = STATE.ST_BLOWING;
                if (currentGamePlay.AreGoalsCompleted())
                {
                    isGameWin = true;
                }
            }
        }
        else if (State == STATE.ST_BLOWING_LIGHTBULB)
        {
            // The list is walked backwards so RemoveAt(i) does not skip an entry. Each lightbulb
            // is destroyed only once its destroy animation has finished, and the branch returns to
            // ST_BLOWING once the list is empty.
            if (lightbulbsToDestroy.Count > 0)
            {
                Gem gemToDestroy = null;
                for (int i = lightbulbsToDestroy.Count - 1; i >= 0; i--)
                {
                    gemToDestroy = lightbulbsToDestroy[i];
                    if (
                        gemToDestroy.IsColorfulDestroyFinished()
                        )
                    {
                        destroyGem(gemToDestroy);
                        lightbulbsToDestroy.RemoveAt(i);
                    }
                }
            }
            else
            {
                State = STATE.ST_BLOWING;
                MonoBehaviourSingleton<SndManager>.Instance.PlayGemBlow();
            }
        }
        else if (State == STATE.ST_BLOWING_COLORFUL)
        {
            // Finishes the colorful gems started in ST_BLOWING or by the end-of-game sweep,
            // walking backwards for the same RemoveAt reason. Each gem is handled once its
            // animation ends. Unlike ST_BLOWING, its neighbouring bombs are queued with no type
            // check on the colorful itself.
            if (colorfuls.Count > 0)
            {
                Gem gemToDestroy = null;
                for (int i = colorfuls.Count - 1; i >= 0; i--)
                {
                    gemToDestroy = colorfuls[i];
                    if (
                        gemToDestroy.IsColorfulDestroyFinished()
                        )
                    {
                        if (
                            gemToDestroy.isDestroyedBySpecial == false
                        )
                        {
                            List<Gem> cells = GetNeighboursByType(gemToDestroy.X, gemToDestroy.Y, Gem.TYPE.T_MUD);
                            for (int j = 0; j < cells.Count; j++)
                            {
                                Gem c = cells[j];
                                MudLogic(c);
                            }
                            cells = GetNeighboursByType(gemToDestroy.X, gemToDestroy.Y, Gem.TYPE.T_STONE);
                            for (int j = 0; j < cells.Count; j++)
                            {
                                Gem c = cells[j];
                                StoneLogic(c);
                            }
                            
                            List<Gem> neighbours = GetNeighboursByType(gemToDestroy.X, gemToDestroy.Y, Gem.TYPE.T_BOMB);
                            for (int j = 0; j < neighbours.Count; j++)
                            {
                                var n = neighbours[j];
                                if (!n.isMarkedToDestroy)
                                {
                                    n.isMarkedToDestroy = true;
                                    toDestroyCells.Insert(0, n);
                                }
                            }
                            
                            if (!END_GAME)
                            {
                                neighbours = GetNeighboursByType(gemToDestroy.X, gemToDestroy.Y, Gem.TYPE.T_PUZZLE);
                                bool wasHit = false;
                                for (int j = 0; j < neighbours.Count; j++)
                                {
                                    var n = neighbours[j];
                                    
                                    if (PuzzleLogic(n))
                                    {
                                        wasHit = true;
                                    }
                                }
                                if (wasHit)
                                {
                                    inGameRamka.UpdatePuzzleField(MonoBehaviourSingleton<GemsManager>.Instance.GetPuzzlesInUse());
                                }
                            }
                        }

                        // Ash under a colorful is handled even when it was destroyed by a special.
                        // This branch also refreshes the score field after scoring the ash.
                        Gem fromAsh = getCellFromAsh(gemToDestroy.X, gemToDestroy.Y);
                        if (fromAsh != null)
                        {
                            if (fromAsh.GetAshLevel() > 1)
                            {
                                fromAsh.SetAshLevel(fromAsh.GetAshLevel() - 1);
                                var babelki = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                                babelki.Init(
                                    Gem.TYPE.Y_WHITE,
                                    fromAsh.transform.position,
                                    inGameUIScore.WorldPosition,
                                    true
                                );
                                inGameUIScore.AddScore(fromAsh.GetScoreValue(), true, true);
                                inGameRamka.UpdateScoreField(score);
                            }
                            else
                            {
                                fromAsh.isMarkedToDestroy = true;
                                toDestroyCells.Insert(0, fromAsh);
                            }
                        }
                        
                        // A per-gem screen blow plays only outside the multi-colorful end-of-game
                        // sweep. During the sweep, one combined effect plays at the colorfuls'
                        // centre once the list is empty.
                        if (!hasMoreColorfuls)
                        {
                            blowScreenEffect.PlayBlow(gemToDestroy.transform.position, 10f, 0.25f, 1f, 1f, 0.12f, 20f);
                        }
                        destroyGem(gemToDestroy);
                        colorfuls.RemoveAt(i);
                    }
                }
            }
            else
            {
                if (hasMoreColorfuls)
                {
                    blowScreenEffect.PlayBlow(centerColorfulsPos, 10f, .5f, .5f, 3.5f, .12f, 10f, true);
                    blowScreenColorChange.PlayBlow(centerColorfulsPos, 0.6f, 1.4f, 0.3f, Color.white);
                }
                State = STATE.ST_BLOWING;
                MonoBehaviourSingleton<SndManager>.Instance.PlayGemBlow();
            }
        }
        else if (State == STATE.ST_BLOWING_POWER_GEM)
        {
            
        }
        else if (State == STATE.ST_WAIT_BEFORE_FALLING)
        {
            blowWaitTimer += Time.deltaTime;
            if (blowWaitTimer >= waitAfterBlow)
            {
                // checkEmptySpot supplies the cells that have to fall. If it finds none,
                // updateFallingCells gets one more chance to produce movers before the turn is
                // checked.
                fallingCells.Clear();
                fallingCells = checkEmptySpot();
                if (fallingCells.Count == 0)
                {
                    updateFallingCells();
                    if (fallingCells.Count == 0)
                    {
                        State = STATE.ST_CHECK_GAME;
                    }
                    else
                    {
                        State = STATE.ST_FALLING;
                    }
                }
                else
                {
                    State = STATE.ST_FALLING;
                }
            }
        }
        else if (State == STATE.ST_FALLING)
        {
            // Waits until no cell in fallingCells has Move set, then advances the fall with
            // updateFallingCells. This repeats each settle until no falling cells remain, and then
            // goes to ST_CHECK_GAME.
            bool isWork = true;
            for (int i = 0; i < fallingCells.Count; i++)
            {
                if (fallingCells[i].Move == true)
                {
                    isWork = false;
                    break;
                }
            }
            if (isWork)
            {
                updateFallingCells();
                if (fallingCells.Count == 0)
                {
                    State = STATE.ST_CHECK_GAME;
                }
                else
                {
                    State = STATE.ST_FALLING;
                }
                    
            }
        }
        else if (State == STATE.ST_BLOWING_BOMB)
        {
            // 0.8 s after a bomb explodes, mud is splattered onto the neighbours collected when it
            // blew. Existing mud gains a level, and any other cell becomes mud at
            // bombLogic.mudLevel - 1 clamped to 0..2, e.g. mudLevel 2 gives 1 and mudLevel 5 gives
            // 2. Clearing the list makes this happen once; blowing resumes after 1.0 s.
            timerToSplatter += Time.deltaTime;
            if (timerToSplatter > 0.8f && addedToSplatter.Count > 0)
            {
                foreach (var g in addedToSplatter)
                {
                    if (g.Type == Gem.TYPE.T_MUD)
                    {
                        g.SetMudLevel(g.GetMudLevel() + 1);
                    }
                    else
                    {
                        var mudCell = AddGemOnBoard(g.X, g.Y, Gem.TYPE.T_MUD);
                        mudCell.SetMudLevel(Mathf.Clamp(bombLogic.mudLevel - 1, 0, 2));
                    }
                }
                addedToSplatter.Clear();
            }
            if (timerToSplatter > 1.0f)
            {
                timerToSplatter = 0;
                State = STATE.ST_BLOWING;
            }
        }
        else if (State == STATE.ST_POWER_WORKING)
        {
            bool isWork = true;
            // Waits until no powerup's state machine is in Working, then resumes blowing.
            for (int i = 0; i < powerLogic.powerups.Length; i++)
            {
                if (powerLogic.powerups[i].fsm.currentState == PowerupBase.EPowerStates.Working)
                {
                    isWork = false;
                }
            }
            if (isWork)
            {
                State = STATE.ST_BLOWING;
            }
        }
        else if (State == STATE.ST_SHUFFLING)
        {
            // Once the running shuffle finishes, the board is checked for a move. With no hint
            // available, another full shuffle starts and the early return keeps ST_SHUFFLING. If
            // ShuffleAll fails, OnOutOfMoves is called.
            if (!Shuffling())
            {
                State = STATE.ST_CHECK_GAME;
                
                if (GetHint() == null)
                {
                    Debug.Log("GetHint()" + GetHint());
                    ShufflingHud.Lunch();
                    State = STATE.ST_SHUFFLING;
                    if (!ShuffleAll())
                    {
                        OnOutOfMoves();
                    }
                    else
                    {
                        return;
                    }
                }
                else if (!ShufflingHud.isSuccess)
                {
                    ShufflingHud.isSuccess = true;
                }
            }
        }
        else if (State == STATE.ST_ADD_LUPA)
        {
            // Every 0.5 s, one attempt is made to turn a random basic gem into T_LUPA. Each random
            // roll uses up one addLupaCount whether it succeeds or not. Example: count 3 with
            // spwanProbability 0.5: a failed roll leaves 2, a successful roll leaves 1 and places
            // one lupa. So fewer lupas than the count may appear.
            if (addLupaCount <= 0 || END_GAME)
            {
                addLupaCount = 0;
                addLupa = false;
                State = STATE.ST_BLOWING;
                addLupaTimer = 0;
            }
            else
            {
                addLupaTimer -= Time.deltaTime;
                if (addLupaTimer <= 0)
                {
                    addLupaTimer = 0.5f;
                    List<Gem> cells = GetAllGemsOnBoardByCondition(g =>
                    {
                        if (g != null && g.IsBasic())
                            return true;
                        return false;
                    });
                    
                    if (cells.Count > 0)
                    {
                        bool added = false;
                        while (addLupaCount > 0 && added == false)
                        {
                            if (UnityEngine.Random.value < currentGamePlay.lupyLogic.spwanProbability)
                            {
                                Gem c = cells[UnityEngine.Random.Range(0, cells.Count)];
                                cells.Remove(c);
                                c = AddGemOnBoard(c.X, c.Y, Gem.TYPE.T_LUPA);
                                blowScreenEffect.PlayBlow(c.transform.position, 200f, .25f, .5f, 0.25f, .07f, -20f);
                                added = true;
                            }
                            addLupaCount--;
                        }

                    }
                    else
                    {
                        // With no basic gems left, the remaining count is dropped and play returns
                        // to blowing.
                        addLupaCount = 0;
                        addLupa = false;
                        State = STATE.ST_BLOWING;
                        addLupaTimer = 0;
                    }
                }
            }
        }
        else if (State == STATE.ST_CHECK_GAME)
        {
            // Closes a turn: the end-of-game colorful event, hint, selection, power and per-turn
            // hit flags on lightbulbs and puzzles are all reset before the game outcome is
            // checked.
            if (hasMoreColorfuls)
            {
                EventManager.Trigger_OnGameplayEvent_RemoveMoreOvls(this, new RemoveMoreOvlsArgs(colorfulsCount));
            }
            hasMoreColorfuls = false;
            clearHint();
            State = STATE.ST_DONOTHING;
            selectedType = Gem.TYPE.T_INVALID;
            selectionCount = 0;
            selectedCells.Clear();
            powerGems.Clear();
            selectedCellsInfo.Clear();
            currentPower = GemRenderer.POWER.NONE;
            inGameRamka.UpdateScoreField(score);
            bombLogic.curSpawnCount = 0;
                        
            
            var lightbulbs = MonoBehaviourSingleton<GemsManager>.Instance.GetLightbulbsInUse();
            foreach (var l in lightbulbs)
            {
                l.lightBulb.wasHit = false;
            }
            var puzzles = MonoBehaviourSingleton<GemsManager>.Instance.GetPuzzlesInUse();
            foreach (var l in puzzles)
            {
                l.puzzle.wasHit = false;
            }
            
            if (selectionCount > 0)
            {
                selectionCount = 0;
            }

            // Goals are checked before failure, so meeting the goals on the final move counts as a
            // win. Once END_GAME is set, it stays set.
            if (END_GAME == false)
            {
                if (currentGamePlay.AreGoalsCompleted())
                {
                    END_GAME = true;
                    isGameWin = true;
                }
                else if (currentGamePlay.IsFailed())
                {
                    END_GAME = true;
                    isGameWin = false;
                }
            }

            if (END_GAME)
            {
                ResetTweensMoveTime();
                if (isGameWin)
                {
                    inGameUIStars.fillSpeed = 3f;
                    // Before any bonuses are converted, specials on the board are cleared. Two or
                    // more colorfuls blow together with the whole board, exactly one takes the
                    // most common colour, and none means every powered gem is blown. Only the last
                    // case sets specialsDestroyed, so later checks scan again until no colorful
                    // remains.
                    if (!specialsDestroyed)
                    {
                        hasMoreColorfuls = false;

                        List<Gem> specials = GetAllGemsOnBoardByCondition(g =>
                        {
                            if (g != null && g.TypeSolid == Gem.TYPE.T_COLORFUL)
                                return true;
                            return false;
                        });
                        
                        if (specials.Count >= 2)
                        {
                            hasMoreColorfuls = true;
                        }
                        
                        if (hasMoreColorfuls)
                        {
                            colorfuls.Clear();
                            colorfuls.AddRange(specials);
                            // Every destroyable, unmarked, non-colorful gem is queued with
                            // customBlowCnt = blowBreak, so ST_BLOWING blows one of them on each
                            // frame. The lambda's return value only marks matches; the queueing
                            // happens inside it.
                            GetAllGemsOnBoardByCondition(g =>
                            {
                                if (g != null && g.IsDestroyable() 
                                              && !g.isMarkedToDestroy
                                              && g.TypeSolid != Gem.TYPE.T_COLORFUL
                                              )
                                {
                                    toDestroyCells.Add(g);
                                    g.customBlowCnt = blowBreak;
                                    g.isMarkedToDestroy = true;
                                    return true;
                                }
                                return false;
                            });
                            colorfulsCount = colorfuls.Count;
                            centerColorfulsPos = Vector3.zero;
                            
                            foreach (var colorful in colorfuls)
                            {
                                colorful.PlayDestroyColorful();
                                toDestroyCells.Remove(colorful);
                                centerColorfulsPos += colorful.transform.position;
                            }

                            // The effect centre is the average colorful position; colorfulsCount
                            // is at least 2 on this path.
                            centerColorfulsPos /= colorfulsCount;
                                
                            State = STATE.ST_BLOWING_COLORFUL;
                        }
                        else if (specials.Count == 1)
                        {
                            // Counts how many gems of each basic colour are in use and sorts the
                            // counts from high to low. Example: red 4, blue 7 and others lower
                            // make the lone colorful blue. List.Sort is not stable, so which
                            // colour wins a tie is not fixed.
                            List<KeyValuePair<Gem.TYPE, int>> list = new List<KeyValuePair<Gem.TYPE, int>>();
                            list.Add(
                                new KeyValuePair<Gem.TYPE, int>(Gem.TYPE.T_RED, 
                                    MonoBehaviourSingleton<GemsManager>.Instance.GetRedInUse().Count));
                            list.Add(
                                new KeyValuePair<Gem.TYPE, int>(Gem.TYPE.T_GREEN, 
                                    MonoBehaviourSingleton<GemsManager>.Instance.GetGreenInUse().Count));
                            list.Add(
                                new KeyValuePair<Gem.TYPE, int>(Gem.TYPE.T_BLUE, 
                                    MonoBehaviourSingleton<GemsManager>.Instance.GetBlueInUse().Count));
                            list.Add(
                                new KeyValuePair<Gem.TYPE, int>(Gem.TYPE.Y_WHITE, 
                                    MonoBehaviourSingleton<GemsManager>.Instance.GetWhiteInUse().Count));
                            list.Add(
                                new KeyValuePair<Gem.TYPE, int>(Gem.TYPE.T_YELLOW, 
                                    MonoBehaviourSingleton<GemsManager>.Instance.GetYellowInUse().Count));
                            
                            List<KeyValuePair<Gem.TYPE, int>> ordered = list;
                            ordered.Sort(delegate (KeyValuePair<Gem.TYPE, int> g1, KeyValuePair<Gem.TYPE, int> g2) {
                                return g2.Value.CompareTo(g1.Value); });
                            var f = ordered[0];
                            specials[0].SetColorfulType(f.Key);
                            // selectedType holds the chosen colour only for the duration of the
                            // AddGemsToDestroy call and is reset to T_INVALID right after it.
                            selectedType = f.Key;
                            AddGemsToDestroy(specials[0], null, false);
                            selectedType = Gem.TYPE.T_INVALID;
                            
                            State = STATE.ST_BLOWING;
                        }
                        else
                        {
                            for (int i = 0; i < width; i++)
                            {
                                for (int j = 0; j < height; j++)
                                {
                                    Gem g = getCell(i, j);
                                    if (g != null && g.activePower != GemRenderer.POWER.NONE && g.Type != Gem.TYPE.T_COLORFUL)
                                    {
                                        AddGemsToDestroy(g, null, false);
                                    }
                                }
                            }

                            if (toDestroyCells.Count > 0)
                            {
                                State = STATE.ST_BLOWING;
                            }
                            else
                            {
                                State = STATE.ST_CHECK_GAME;
                            }

                            specialsDestroyed = true;
                        }
                    }
                    else
                    {
                        // After the specials, leftover moves are converted first, then leftover
                        // time, then stored powerup scores, and only then does the game wait to
                        // end. wasExtraScoreAdded makes the bonus count once, e.g. 7 moves add 7 ×
                        // SCORE_PER_MOVE.
                        if (inGameRamka.movesField.isActive 
                            && inGameRamka.movesField.value > 0
                            )
                        {
                            State = STATE.ST_END_GAME_MOVES_LEFT;
                            wasAddedToDestroy = false;
                            if (!wasExtraScoreAdded)
                            {
                                wasExtraScoreAdded = true;
                                inGameUIScore.AddScore(inGameRamka.movesField.value * SCORE_PER_MOVE, true, true);
                                inGameUIScore.UpdateScoreLabel(true);
                            }
                        }
                        else if (inGameRamka.timeField.isActive 
                            && !inGameRamka.timeField.IsCompleted()
                        )
                        {
                            State = STATE.ST_END_GAME_TIME_LEFT;
                            wasAddedToDestroy = false;
                            if (!wasExtraScoreAdded)
                            {
                                wasExtraScoreAdded = true;
                                inGameUIScore.AddScore((int)inGameRamka.timeField.value * SCORE_PER_TIME, true, true);
                                inGameUIScore.UpdateScoreLabel(true);
                            }
                        }
                        else if (powerLogic.GetPowerScores() > 0)
                        {
                            State = STATE.ST_ADD_POWERS_SCORE;
                            List<PowerupInfo> powerInfos = powerLogic.GetPowerInfos();
                            powerInfos.RemoveAll(p => p.value <= 0);
                            int extraDelay = 0;
                            // Each unit of each remaining powerup launches one kometa, each
                            // starting 0.15 s after the previous one. Example: values 2 and 1 give
                            // delays of 0.15, 0.30 and 0.45 s.
                            int extraScore = 1;
                            
                            for (int i = 0; i < powerInfos.Count; i++)
                            {
                                var p = powerInfos[i];
                                for (int j = 0; j < p.value; j++)
                                {
                                    extraDelay += 1;
                                    Debug.Log(p.type);
                                    powerupsKomety.CreateKometa(powerInfos[i].type, extraDelay * 0.15f, extraScore);
                                }
                            }
                        }
                        else
                        {
                            State = STATE.ST_WAIT_BEFORE_END_GAME;
                            waitEndGameTimer = 0;
                        }
                    }
                }
                else 
                {
                    // On a loss, the end-game wait starts only if the moves or time field is
                    // active and the gameplay reports failure. Otherwise State stays ST_DONOTHING
                    // as set above.
                    if (inGameRamka.movesField.isActive && currentGamePlay.IsFailed())
                    {
                        State = STATE.ST_WAIT_BEFORE_END_GAME;
                        waitEndGameTimer = 0;
                    }
                    else if (inGameRamka.timeField.isActive && currentGamePlay.IsFailed())
                    {
                        State = STATE.ST_WAIT_BEFORE_END_GAME;
                        waitEndGameTimer = 0;
                    }
                }
            }
            else
            {
                // With play continuing, branches are tried in order of priority: a hidden-image
                // uncover first, then bomb explosions, then lupa placement, then a shuffle when no
                // move is left.
                MonoBehaviourSingleton<BoardChecker>.Instance.CheckBoardOnDoNothing();
                if (addKeyCount > 0)
                {
                    canAddKey = true;
                }

                if (bombsAdded.Count > 0)
                {
                    isBombChecking = true;
                }

                if (waitForImage)
                {
                    State = STATE.ST_UNCOVER_IMAGE;
                }
                else if (isBombChecking)
                {
                    isBombChecking = false;
                    if (!END_GAME)
                    {
                        if (bombsAdded.Count > 0)
                        {
                            addedToSplatter.Clear();
                            timerToSplatter = 0;
                            Gem c = null;
                            // Each bomb at level 0 or below explodes. Its destroyable or mud
                            // neighbours are collected for the delayed splatter, and the bomb is
                            // removed from the queue, the board and the pool at once. i-- offsets
                            // RemoveAt so the next bomb is not skipped.
                            for (int i = 0; i < bombsAdded.Count; i++)
                            {
                                c = bombsAdded[i];
                                if (c.GetBombLevel() <= 0)
                                {
                                    c.isMarkedToDestroy = true;
                                    State = STATE.ST_BLOWING_BOMB;
                                    // The condition adds each match to addedToSplatter itself. Its
                                    // Contains check keeps a cell shared by two exploding bombs
                                    // from being listed twice, so it gets only one splatter.
                                    List<Gem> neighbours = GetNeighboursByCondition(c.X, c.Y,true, g =>
                                    {
                                        if (
                                            g != null
                                                  && (g.IsDestroyable() 
                                                  || g.Type == Gem.TYPE.T_MUD)
                                                  && !addedToSplatter.Contains(g))
                                        {
                                            addedToSplatter.Add(g);
                                            return true;
                                        }
                                        return false;
                                    });

                                    blowScreenEffect.PlayBlow(c.transform.position, 4, .2f, .5f, .5f, 0.15f, 10f);
                                    c.bomb.blow.transform.position = c.transform.position;
                                    c.bomb.blow.Play();
                                    MonoBehaviourSingleton<SndManager>.Instance.PlayBombBlow();
                                    c.bomb.blow.transform.parent = null;
                                    bombsAdded.RemoveAt(i);
                                    var gb = MonoBehaviourSingleton<GemsManager>.Instance.GetGemBlow(c.Type);
                                    gb.Init(Gem.TYPE.Y_WHITE);
                                    gb.transform.position = c.transform.position;
                                    
                                    toDestroyCells.Remove(c);
                                    BoardArr[c.X, c.Y] = null;
                                    MonoBehaviourSingleton<GemsManager>.Instance.CleanGem(c);
                                    i--;
                                }
                            }
                            
                            // Lupa placement and the no-move shuffle only run if no bomb exploded,
                            // meaning State is still ST_DONOTHING.
                            if (addLupa && State == STATE.ST_DONOTHING)
                            {
                                State = STATE.ST_ADD_LUPA;
                                addLupaTimer = 0;
                            }
                            else if (State == STATE.ST_DONOTHING && GetHint() == null)
                            {
                                if (!ShufflingHud.isSuccess)
                                {
                                    ShufflingHud.isSuccess = true;
                                }

                                ShufflingHud.Lunch();
                                State = STATE.ST_SHUFFLING;
                                if (!ShuffleAll())
                                {
                                    OnOutOfMoves();
                                }
                            }
                        }
                        else if (addLupa && State == STATE.ST_DONOTHING)
                        {
                            State = STATE.ST_ADD_LUPA;
                            addLupaTimer = 0;
                        }
                    }
                }
                else if (addLupa)
                {
                    State = STATE.ST_ADD_LUPA;
                    addLupaTimer = 0;
                }
                else if (GetHint() == null)
                {
                    // A new shuffle starts only when no move exists and no shuffle is already in
                    // progress. A failing ShuffleAll ends the game through OnOutOfMoves.
                    if (!Shuffling())
                    {
                        ShufflingHud.Lunch();
                        State = STATE.ST_SHUFFLING;
                        if (!ShuffleAll())
                        {
                            OnOutOfMoves();
                        }
                    }
                }
                else if (!ShufflingHud.isSuccess)
                {
                    ShufflingHud.isSuccess = true;
                }
            }
        }
        else if (State == STATE.ST_DONOTHING)
        {
            // After 5 s idle, the hint list is fetched once and kept until clearHint runs at the
            // next turn check. hintCnt is not reset here, so the fetch is retried each frame while
            // the list is empty. A null list means no move exists and starts a shuffle.
            if (allowHint && !END_GAME)
            {
                hintCnt += Time.deltaTime;
                if (hintCnt >= 5f)
                {
                    if (hintList == null || hintList.Count == 0)
                    {
                        hintList = GetHint();
                        if (!ShufflingHud.isSuccess)
                        {
                            ShufflingHud.isSuccess = true;
                        }

                        if (hintList == null)
                        {
                            ShufflingHud.Lunch();
                            State = STATE.ST_SHUFFLING;
                            if (!ShuffleAll())
                            {
                                OnOutOfMoves();
                            }
                        }
                        else
                        {
                            if (!ShufflingHud.isSuccess)
                            {
                                ShufflingHud.isSuccess = true;
                            }

                            // Reflections play only for hints of fewer than 10 gems, with a
                            // per-gem index offset of i + 15.
                            if (allowHint && hintList.Count < 10)
                            {
                                for (int i = 0; i < hintList.Count; i++)
                                {
                                    hintList[i].EnableReflaction(i + 15, false);
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (State == STATE.ST_ADD_POWERS_SCORE)
        {
            // Waits for every kometa to finish before the turn check decides the next end-of-game
            // step.
            if (powerupsKomety.IsFinished())
            {
                State = STATE.ST_CHECK_GAME;
            }
        }
        else if (State == STATE.ST_END_GAME_MOVES_LEFT)
        {
            // Sets up one wave of end-of-game fire trails. Refills are sped up with no post-blow
            // wait and double CELL_SPEED. finishTurns is computed once, as max(3, round(movesLeft
            // / 3)), where integer division happens first, e.g. 10 moves give 3 and 20 give 6.
            // Each wave uses min(finishTurns, moves left, destroyable gems, 15) trails.
            if (!wasAddedToDestroy)
            {
                waitAfterBlow = 0f;
                Declarations.CELL_SPEED = Declarations.CELL_SPEED_BASE * 2.0f;
                wasAddedToDestroy = true;
                waitEndGameTimer = 0;
                List<Gem> destroyables = GetDestroyableGemsOnBoard();
                int extraDelay = 0;

                int movesLeft = inGameRamka.movesField.value;
                if (finishTurns < 0)
                {
                    finishTurns = Mathf.Max(3, Mathf.RoundToInt(movesLeft / 3));
                }
                
                destroyPerStep = finishTurns;

                destroyPerStep = Mathf.Min(inGameRamka.movesField.value, destroyPerStep);
                destroyPerStep = Mathf.Min(destroyables.Count, destroyPerStep);
                
                float waitLvl = 0f;

                
                int toCreate = destroyPerStep;

                toCreate = Mathf.Min(15, toCreate);

                destroyPerStep = toCreate;
                
                // New trails are created only for the shortfall between toCreate and the existing
                // fireEffects pool.
                for (int i = Mathf.Max(0, toCreate - FireFinishLogic.Instance.fireEffects.Count); i > 0; i--)
                {
                    FireFinishLogic.Instance.CreateNewTrail();
                }

                // Each trail targets a distinct random destroyable gem. The delay grows by 0.3 s
                // after every third gem past the first, so gems 0 to 3 start at 0, gems 4 to 6 at
                // 0.3 s and gems 7 to 9 at 0.6 s.
                for (int i = 0; i < toCreate; i++)
                {
                    extraDelay = 0;
                    var g = destroyables[UnityEngine.Random.Range(0, destroyables.Count)];
                    destroyables.Remove(g);
                    Debug.Log("add: " + g.X + "/" + g.Y);
                    if (g.X < 0 || g.Y < 0)
                    {
                        Debug.Log("check");
                    }
                    FireFinishLogic.Instance.Init(
                        g,
                        GemRenderer.POWER.HORIZONTAL, 
                        Gem.TYPE.Y_WHITE,
                        Vector3.zero,
                        g.transform.position,
                        waitLvl
                        );
                    
                    if (i > 0 && i % 3 == 0 )
                    {
                        waitLvl += 0.3f;
                    }
                }
                
                MonoBehaviourSingleton<SndManager>.Instance.PlayMovesLeft();


                // Moves drop by the number of trails, e.g. 10 moves with finishTurns 3 run waves
                // of 3, 3, 3 and 1. The remaining count is then capped at 50.
                inGameRamka.movesField.SetValue(inGameRamka.movesField.value - destroyPerStep);

                if (inGameRamka.movesField.value > 50)
                {
                    inGameRamka.movesField.SetValue(50);
                }

                selectedCellsInfo.Clear();
            }

            // Once all trails finish and 0.2 s passes, the state returns to blowing. The following
            // turn check re-enters this branch while moves remain. A wave of zero, because no
            // moves or no destroyable gems are left, zeroes the moves and goes to the check.
            if (destroyPerStep > 0)
            {
                if (FireFinishLogic.Instance.IsFinished())
                {
                    waitEndGameTimer += Time.deltaTime;
                    if (
                        waitEndGameTimer > 0.2f
                    )
                    {
                        waitEndGameTimer = 0;
                        State = STATE.ST_BLOWING;
                        MonoBehaviourSingleton<SndManager>.Instance.PlayGemBlow();
                        destroyPerStep = 0;
                        wasAddedToDestroy = false;
                    }
                }
            }
            else
            {
                State = STATE.ST_CHECK_GAME;
                inGameRamka.movesField.value = 0;
            }
        }
        else if (State == STATE.ST_END_GAME_TIME_LEFT)
        {
            // Works like the moves-left wave, but on seconds. CeilToInt is applied after integer
            // division, so 20 s gives max(3, 6) = 6. The seconds removed equal destroyPerStep,
            // which here is not limited by the 15-trail cap applied to toCreate.
            if (!wasAddedToDestroy)
            {
                Declarations.CELL_SPEED = Declarations.CELL_SPEED_BASE * 2.0f;
                waitAfterBlow = 0f;
                wasAddedToDestroy = true;
                waitEndGameTimer = 0;
                List<Gem> destroyables = GetDestroyableGemsOnBoard();
                int extraDelay = 0;

                int seconds = inGameRamka.timeField.seconds;
                if (finishTurns < 0)
                {
                    finishTurns = Mathf.Max(3, Mathf.CeilToInt( seconds /3));
                }
                
                destroyPerStep = finishTurns;

                
                destroyPerStep = Mathf.Min(inGameRamka.timeField.seconds, destroyPerStep);
                destroyPerStep = Mathf.Min(destroyables.Count, destroyPerStep);
                
                float waitLvl = 0f;
                
                
                int toCreate = destroyPerStep;

                toCreate = Mathf.Min(15, toCreate);
                
                for (int i = Mathf.Max(0, toCreate - FireFinishLogic.Instance.fireEffects.Count); i > 0; i--)
                {
                    FireFinishLogic.Instance.CreateNewTrail();
                }
                
                
                for (int i = 0; i < toCreate; i++)
                {
                    extraDelay = 0;
                    var g = destroyables[UnityEngine.Random.Range(0, destroyables.Count)];
                    destroyables.Remove(g);
                    FireFinishLogic.Instance.Init(
                        g,
                        GemRenderer.POWER.HORIZONTAL, 
                        Gem.TYPE.Y_WHITE,
                        Vector3.zero,
                        g.transform.position,
                        waitLvl
                    );

                    if (i > 0 && i % 3 == 0 )
                    {
                        waitLvl += 0.3f;
                    }
                }
                
                MonoBehaviourSingleton<SndManager>.Instance.PlayMovesLeft();
                
                inGameRamka.timeField.SetTime(seconds - destroyPerStep, true);

                selectedCellsInfo.Clear();
            }

            // Same hand-off as the moves-left wave. Once no seconds or destroyable gems remain,
            // the clock is set to zero and the turn is checked.
            if (destroyPerStep > 0)
            {
                if (FireFinishLogic.Instance.IsFinished())
                {
                    waitEndGameTimer += Time.deltaTime;
                    if (
                        waitEndGameTimer > 0.2f
                    )
                    {
                        waitEndGameTimer = 0;
                        State = STATE.ST_BLOWING;
                        MonoBehaviourSingleton<SndManager>.Instance.PlayGemBlow();
                        destroyPerStep = 0;
                        wasAddedToDestroy = false;
                    }
                }
            }
            else
            {
                State = STATE.ST_CHECK_GAME;
                inGameRamka.timeField.SetTime(0f, true);
            }
        }
        else if (State == STATE.ST_WAIT_BEFORE_END_GAME)
        {
            // A loss waits waitEndGame seconds and then calls OnOutOfMoves or OnOutOfTime,
            // depending on which field is active. A win first waits for the star fill and the
            // score count to finish, then waits the same delay before OnGameWin.
            if (!isGameWin)
            {
                waitEndGameTimer += Time.deltaTime;
                if (waitEndGameTimer >= waitEndGame)
                {
                    waitEndGameTimer = 0;
                    if (inGameRamka.movesField.isActive && currentGamePlay.IsFailed())
                    {
                        OnOutOfMoves();
                        State = STATE.ST_END_GAME;
                    }
                    else if (inGameRamka.timeField.isActive && currentGamePlay.IsFailed())
                    {
                        OnOutOfTime();
                        State = STATE.ST_END_GAME;
                    }
                }
            }
            else if (!inGameUIStars.IsWorking() 
                  && inGameUIScore.IsComplete()
                  )
            {
                waitEndGameTimer += Time.deltaTime;
                if (waitEndGameTimer >= waitEndGame)
                {
                    waitEndGameTimer = 0;
                    if (isGameWin)
                    {
                        OnGameWin();
                        State = STATE.ST_END_GAME;
                    }
                }
            }
        }
        else if (State == STATE.ST_END_GAME)
        {
            
        }

        // Low-resource warnings run while the game is not over. Five or fewer moves enable
        // TweenMove. Otherwise, under 5 seconds enables TweenTime and calls PlayTimeOut on every
        // frame while that holds.
        if (END_GAME == false)
        {
            if (
                inGameRamka.movesField.isActive 
                && inGameRamka.movesField.value <= 5
                )
            {
                TweenMove.enabled = true;
            }
            else if (inGameRamka.timeField.isActive 
                     && inGameRamka.timeField.value < 5)
            {
                TweenTime.enabled = true;
                MonoBehaviourSingleton<SndManager>.Instance.PlayTimeOut();
            }
        }
    }
}

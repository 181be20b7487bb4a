/*
 * Turns drag input on the gem board into a selection chain and, on release, into a committed move.
 * Both entry points act only while State is ST_SELECTING. InputCellsMoved adds a touching,
 * type-compatible gem to selectedCells, or drops the last gem when the pointer steps back onto the
 * one before it. After either change it rebuilds toDestroyCells and the overlay power from
 * selectedCells and powerGems. InputCellsEnded then either commits a selection of three or more
 * gems, reordering toDestroyCells and updating counters, scores and spawns, or cancels it, and
 * finally clears the selection state both methods share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GameLogic : ASimpleSingleton<GameLogic> {

    /// <summary>
    /// Combines the collected power gems into one overlay power. An empty list gives NONE and a
    /// single gem gives its own PowerType. With two or more, HORIZONTAL and VERTICAL gems weigh 1
    /// and HOR_VER gems weigh 2, while any other power type adds nothing but still counts toward
    /// the list size. For example, one HOR_VER plus one HORIZONTAL sums to 3 and gives
    /// CROSS_BLOW_1, but two HORIZONTALs sum to 2 and give HOR_VER.
    /// </summary>
    GemRenderer.POWER GetOverlayPower(List<Gem> powerGems) {
        if (powerGems.Count < 1) {
            return GemRenderer.POWER.NONE;
        }
        GemRenderer.POWER power = powerGems[0].PowerType;
        if (powerGems.Count > 1) {
            int horizontalOrVerticalsCount = powerGems.FindAll(g => {
                if (g.PowerType == GemRenderer.POWER.HORIZONTAL || g.PowerType == GemRenderer.POWER.VERTICAL) {
                    return true;
                }
                return false;
            }).Count;
            int hvCount = powerGems.FindAll(g => {
                if (g.PowerType == GemRenderer.POWER.HOR_VER) {
                    return true;
                }
                return false;
            }).Count;
            // Thresholds: 5 or more gives CROSS_BLOW_3, 4 gives CROSS_BLOW_2, 3 gives CROSS_BLOW_1
            // and anything lower gives HOR_VER. For example, two HOR_VER plus one VERTICAL gives
            // 2*2+1 = 5.
            int sum = horizontalOrVerticalsCount + hvCount * 2;
            if (sum >= 5) {
                power = GemRenderer.POWER.CROSS_BLOW_3;
            } else if (sum >= 4) {
                power = GemRenderer.POWER.CROSS_BLOW_2;
            } else if (sum >= 3) {
                power = GemRenderer.POWER.CROSS_BLOW_1;
            } else {
                power = GemRenderer.POWER.HOR_VER;
            }
        }
        return power;
    }

    /// <summary>
    /// Called for each cell the pointer passes over. Objects without a Gem component are ignored.
    /// The two branches cannot both apply, because connecting needs a cell outside the selection
    /// and disconnecting needs one inside it.
    /// </summary>
    public void InputCellsMoved(GameObject HitCell) {
        if (State != STATE.ST_SELECTING) {
            return;
        }

        bool hasChanged = false;
        Gem cell = HitCell.GetComponent<Gem>();

        if (cell == null) {
            return;
        }

        if (connectCondition(cell)) {
            hasChanged = true;
            selectedCells.Add(cell);
            
            // The whole selection is rescanned on every add, so gems picked before a T_LUPA joined
            // also get canDestroyDark and show the effect.
            var lupas = selectedCells.FindAll(g => g.Type == Gem.TYPE.T_LUPA);
            if (lupas.Count > 0) {
                for (int i = 0; i < selectedCells.Count; i++) {
                    selectedCells[i].canDestroyDark = true;
                    if (selectedCells[i].Type != Gem.TYPE.T_LUPA) {
                        selectedCells[i].ShowLupaEffect();
                    }
                }
            }

            cell.Select(true);
            selectionCount ++;

            selectGemSnd();


            if (selectShader) {
                blowScreenEffect.PlayBlow(cell.transform.position, 2f, 0.1f, 0.15f, 0.05f, 0.05f, 10.0f, false);
            }

            // Every selected gem drops its active power, so only the newly added cell receives the
            // combined overlay enabled below. The later blow-effect checks read only that cell's
            // activePower.
            for (int i = 0; i < selectedCells.Count; i++) {
                selectedCells[i].RemoveActivePower();
            }
            // Gems with power NONE or COLORFUL are kept out of powerGems and never affect
            // GetOverlayPower.
            if (cell.PowerType != GemRenderer.POWER.NONE && cell.PowerType != GemRenderer.POWER.COLORFUL) {
                powerGems.Add(cell);
            }
            cell.EnableOverlayPower(GetOverlayPower(powerGems));
            // T_CLOCK, T_LUPA and T_UNICOLOR act as wildcard selection types: the first concrete
            // gem type added replaces them. A T_UNICOLOR cell does not replace T_CLOCK or T_LUPA.
            // A colorful cell never changes selectedType here.
            if (cell.Type != Gem.TYPE.T_COLORFUL) {
                if (selectedType == Gem.TYPE.T_CLOCK && cell.Type != Gem.TYPE.T_CLOCK) {
                    if (cell.Type != Gem.TYPE.T_UNICOLOR) {
                        selectedType = cell.Type;
                    }
                } else if (selectedType == Gem.TYPE.T_LUPA && cell.Type != Gem.TYPE.T_LUPA) {
                    if (cell.Type != Gem.TYPE.T_UNICOLOR) {
                        selectedType = cell.Type;
                    }
                } else if (selectedType == Gem.TYPE.T_UNICOLOR && cell.Type != Gem.TYPE.T_UNICOLOR) {
                    selectedType = cell.Type;
                }
            }
            // A newly added colorful gem takes the current selection colour, unless the selection
            // is itself still colorful.
            if (cell.TypeSolid == Gem.TYPE.T_COLORFUL && selectedType != Gem.TYPE.T_COLORFUL) {
                cell.SetColorfulType(selectedType);
            }
            // This is the first concrete gem after a colorful-only start: its type becomes the
            // selection type, and every colorful gem already selected is recoloured to match.
            if (selectedType == Gem.TYPE.T_COLORFUL && cell.Type != Gem.TYPE.T_COLORFUL) {
                selectedType = cell.Type;
                Gem g = null;
                for (int i = 0; i < selectedCells.Count; i++) {
                    g = selectedCells[i];
                    if (g.TypeSolid == Gem.TYPE.T_COLORFUL) {
                        g.SetColorfulType(cell.Type);
                    }
                }
            }
            // Undoes the previous destroy preview before rebuilding it. All gems are unmarked,
            // unselected ones lose reflection and overlay, and colorful ones revert to T_COLORFUL.
            // AddGemsToDestroy then repopulates toDestroyCells from the current selection.
            Gem c = null;

            for (int i = 0; i < toDestroyCells.Count; i++) {
                c = toDestroyCells[i];
                c.isMarkedToDestroy = false;
                if (!c.isSelected) {
                    c.DisableReflection();
                    c.RemoveOverlayPower();
                }
                if (c.TypeSolid == Gem.TYPE.T_COLORFUL) {
                    c.SetColorfulType(Gem.TYPE.T_COLORFUL);
                }
            }
            ColorizedSelect(false);

            toDestroyCells.Clear();

            for (int i = 0; i < selectedCells.Count; i++) {
                AddGemsToDestroy(selectedCells[i], null, true);
            }
            // The blow-effect marker sits on the new last cell and grows with the cross level:
            // 1.15, 1.75 or 2.25 times for levels 1 to 3. It is hidden for any other power.
            if (cell.activePower == GemRenderer.POWER.CROSS_BLOW_1) {
                powerGemBlowEffect.transform.position = cell.transform.position;
                powerGemBlowEffect.transform.localScale = Vector3.one * 1.15f;
                powerGemBlowEffect.SetActive(true);
            } else if (cell.activePower == GemRenderer.POWER.CROSS_BLOW_2) {
                powerGemBlowEffect.transform.position = cell.transform.position;
                powerGemBlowEffect.transform.localScale = Vector3.one * 1.75f;
                powerGemBlowEffect.SetActive(true);
            } else if (cell.activePower == GemRenderer.POWER.CROSS_BLOW_3) {
                powerGemBlowEffect.transform.position = cell.transform.position;
                powerGemBlowEffect.transform.localScale = Vector3.one * 2.25f;
                powerGemBlowEffect.SetActive(true);
            } else {
                powerGemBlowEffect.SetActive(false);
            }

            refreshLine(true);
        } else if (disconnectCondition(cell)) {
            hasChanged = true;

            // The hit cell is the second-to-last gem, so the gem being removed is the current last
            // one. Unless it is a T_LUPA itself, it loses canDestroyDark and its effect.
            Gem lastCell = selectedCells[selectedCells.Count - 1];
            if (lastCell.Type != Gem.TYPE.T_LUPA) {
                lastCell.canDestroyDark = false;
                lastCell.HideLupaEffect();
            }
            if (selectShader) {
                blowScreenEffect.PlayBlow(lastCell.transform.position, 2f, 0.1f, 0.15f, 0.025f, 0.05f, -10.0f, false);
            }

            selectedCells.RemoveAt(selectedCells.Count - 1);
            lastCell.Select(false);
            selectionCount--;


            selectGemSnd();

            // The removed gem's overlay is taken off and the combined power is recomputed onto the
            // new last gem, which is the hit cell. The list is never empty here because
            // disconnectCondition needs at least two selected gems.
            lastCell.RemoveOverlayPower();
            powerGems.Remove(lastCell);
            var lastSelected = selectedCells[selectedCells.Count - 1];
            lastSelected.EnableOverlayPower(GetOverlayPower(powerGems));

            if (lastSelected.activePower == GemRenderer.POWER.CROSS_BLOW_1) {
                powerGemBlowEffect.transform.position = lastSelected.transform.position;
                powerGemBlowEffect.transform.localScale = Vector3.one * 1.15f;
                powerGemBlowEffect.SetActive(true);
            } else if (lastSelected.activePower == GemRenderer.POWER.CROSS_BLOW_2) {
                powerGemBlowEffect.transform.position = lastSelected.transform.position;
                powerGemBlowEffect.transform.localScale = Vector3.one * 1.75f;
                powerGemBlowEffect.SetActive(true);
            } else if (lastSelected.activePower == GemRenderer.POWER.CROSS_BLOW_3) {
                powerGemBlowEffect.transform.position = lastSelected.transform.position;
                powerGemBlowEffect.transform.localScale = Vector3.one * 2.25f;
                powerGemBlowEffect.SetActive(true);
            } else {
                powerGemBlowEffect.SetActive(false);
            }

            // Stepping back can remove the gem that defined the colour, so selectedType is rebuilt
            // from the TypeSolid counts of the gems that remain.
            var colorfuls = selectedCells.FindAll(g => g.TypeSolid == Gem.TYPE.T_COLORFUL);
            var clockGems = selectedCells.FindAll(g => g.TypeSolid == Gem.TYPE.T_CLOCK);
            var lupaGems = selectedCells.FindAll(g => g.TypeSolid == Gem.TYPE.T_LUPA);
            var unicolorGems = selectedCells.FindAll(g => g.TypeSolid == Gem.TYPE.T_UNICOLOR);
            // Once no T_LUPA remains, every selected gem hides its effect.
            if (lupaGems.Count <= 0) {
                for (int i = 0; i < selectedCells.Count; i++) {
                    selectedCells [i].HideLupaEffect();

                }
            }
            // With a single gem left, selectedType is reset. A lone T_LUPA sets T_CLOCK, the same
            // as a lone T_CLOCK.
            if (selectedCells.Count == 1 && selectedCells[0].Type == Gem.TYPE.T_CLOCK) {
                selectedType = Gem.TYPE.T_CLOCK;
                ColorizedSelect(true);
            } else if (selectedCells.Count == 1 && selectedCells[0].Type == Gem.TYPE.T_LUPA) {
                selectedType = Gem.TYPE.T_CLOCK;
                ColorizedSelect(true);
            } else if (selectedCells.Count == 1 && selectedCells[0].Type == Gem.TYPE.T_UNICOLOR) {
                selectedType = Gem.TYPE.T_UNICOLOR;
                ColorizedSelect(true);
            }
            // When every remaining gem is T_CLOCK, T_LUPA or T_UNICOLOR by TypeSolid, the type
            // becomes the hit cell's TypeSolid, overwriting the single-gem choice above. For
            // example, [T_CLOCK, T_LUPA] after stepping back onto T_LUPA gives T_LUPA.
            bool onlyClocksLupasUnicolors = selectedCells.Count > 0 && selectedCells.Count == clockGems.Count + lupaGems.Count + unicolorGems.Count;
            if (onlyClocksLupasUnicolors) {
                selectedType = cell.TypeSolid;
                ColorizedSelect(true);
            } else if (selectedCells.Count > 0 && selectedCells.Count == clockGems.Count + lupaGems.Count + unicolorGems.Count + colorfuls.Count) {
                if (colorfuls.Count > 0) {
                    if (unicolorGems.Count > 0 && selectedCells.Count == unicolorGems.Count + colorfuls.Count) {
                        selectedType = Gem.TYPE.T_UNICOLOR;
                    } else if (selectedCells.Count > colorfuls.Count) {
                        for (int i = selectedCells.Count - 1; i >= 0; i--) {
                            if (selectedCells[i].TypeSolid != Gem.TYPE.T_COLORFUL && selectedCells[i].TypeSolid != Gem.TYPE.T_UNICOLOR) {
                                selectedType = selectedCells[i].TypeSolid;
                                break;
                            }
                        }
                    }
                } else {
                    selectedType = cell.TypeSolid;
                }
                ColorizedSelect(true);
            }
            // When only colorful gems remain, their assigned colours are cleared and the selection
            // returns to T_COLORFUL.
            bool isSelectedContainOnlyColorful = selectedCells.Count > 0 && selectedCells.Count == colorfuls.Count;
            if (isSelectedContainOnlyColorful && colorfuls.Count > 0 && selectedType != Gem.TYPE.T_COLORFUL) {
                for (int i = 0; i < colorfuls.Count; i++) {
                    colorfuls[i].SetColorfulType(Gem.TYPE.T_COLORFUL);
                }
                selectedType = Gem.TYPE.T_COLORFUL;
                ColorizedSelect(true);
            }
            // The removed colorful gem is no longer in the selection, so it returns to being
            // uncoloured.
            if (lastCell.Type == Gem.TYPE.T_COLORFUL && lastCell.ColorfulType != Gem.TYPE.T_COLORFUL) {
                lastCell.SetColorfulType(Gem.TYPE.T_COLORFUL);
            }
            // Same preview reset as in the connect branch, except that colorful gems still in the
            // selection keep their assigned colour.
            Gem c = null;
            for (int i = 0; i < toDestroyCells.Count; i++) {
                c = toDestroyCells[i];
                c.isMarkedToDestroy = false;
                if (!c.isSelected) {
                    c.DisableReflection();
                    c.RemoveOverlayPower();
                }
                if (c.TypeSolid == Gem.TYPE.T_COLORFUL && !selectedCells.Contains(c)) {
                    c.SetColorfulType(Gem.TYPE.T_COLORFUL);
                }
            }
            toDestroyCells.Clear();

            for (int i = 0; i < selectedCells.Count; i++) {
                AddGemsToDestroy(selectedCells[i], null, true);
            }

            refreshLine(false);
        }
        // After any change the powerup and arrow indicator are refreshed. The arrow follows the
        // last gem only from three selections up, the same count InputCellsEnded needs to commit a
        // move.
        if (hasChanged) {
            hasChanged = false;
            currentPower = CheckPowerup(selectedCells);
            arrowIndicator.SetPower(currentPower);
            if (selectionCount >= 3) {
                arrowIndicator.transform.position = selectedCells[selectedCells.Count - 1].transform.position;
            }
        }
    }

    /// <summary>
    /// Accepts a cell that is not already selected, is selectable, fits the selection type and lies
    /// within one step of the last gem on both axes, so diagonals count. Type fit means the same
    /// type, a colorful or matching colour on either side, or a wildcard type on either side. With
    /// an empty selection the distances stay 0, so any fitting cell can start a chain. For example,
    /// a last gem at (3,4) accepts (4,5) but rejects (5,4).
    /// </summary>
    bool connectCondition(Gem hitCell) {
        int siblingX = 0;
        int siblingY = 0;
        if (selectedCells.Count > 0) {
            Gem lastSelectedCell = selectedCells[selectedCells.Count - 1];
            
            siblingX = Mathf.Abs(hitCell.X - lastSelectedCell.X);
            siblingY = Mathf.Abs(hitCell.Y - lastSelectedCell.Y);
        }
        if (!selectedCells.Contains(hitCell) && hitCell.IsSelectable() &&
            (selectedType == hitCell.Type || hitCell.ColorfulType == Gem.TYPE.T_COLORFUL ||
            selectedType == Gem.TYPE.T_COLORFUL || hitCell.ColorfulType == selectedType ||
            hitCell.Type == Gem.TYPE.T_CLOCK || selectedType == Gem.TYPE.T_CLOCK ||
            hitCell.Type == Gem.TYPE.T_LUPA || selectedType == Gem.TYPE.T_LUPA ||
            hitCell.Type == Gem.TYPE.T_UNICOLOR || selectedType == Gem.TYPE.T_UNICOLOR) &&
            siblingX <= 1 && siblingY <= 1) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only returning to the second-to-last gem counts, so backtracking removes one gem per step.
    /// At least two gems must be selected, which guarantees one remains afterwards.
    /// </summary>
    bool disconnectCondition(Gem hitCell) {
        if (selectedCells.Count > 1 && selectedCells.Contains(hitCell) && selectedCells[selectedCells.Count - 2] == hitCell) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs on release: it either commits the selection as a move or cancels it, then clears the
    /// selection state.
    /// </summary>
    public void InputCellsEnded() {
        if (State != STATE.ST_SELECTING) {
            return;
        }

        bool arrowsOn = false;
        bool moveEnded = false;


        EventManager.Trigger_OnGameplayEvent_SelectionFinish(this);

        addedBySowa.Clear();

        var colorfulInfluence = selectedCells.FindAll(g =>
        {
            if (g != null && g.TypeSolid == Gem.TYPE.T_COLORFUL)
            {
                return true;
            }
            return false;
        });
        // A move commits only with three or more gems, and only if customCheckInputEnded is unset
        // or returns true. Otherwise moveEnded stays false and the cancel path below runs.
        if (selectionCount >= 3)		// end move
        {
            if (customCheckInputEnded == null || customCheckInputEnded())
            {
                moveEnded = true;
                blowCnt = 0;
                State = STATE.ST_BLOWING;
                Gem last = selectedCells[selectedCells.Count - 1];
                if (last.activePower == GemRenderer.POWER.CROSS_BLOW_1 ||
                    last.activePower == GemRenderer.POWER.CROSS_BLOW_2 ||
                    last.activePower == GemRenderer.POWER.CROSS_BLOW_3)
                {
                    EventManager.Trigger_OnGameplayEvent_SpecialBlowCreated(this, new SpecialCreatedArgs(last.activePower));
                }
                // Collects the selected colorful gems that have been given a colour, meaning
                // ColorfulType is not T_INVALID.
                var sowy = selectedCells.FindAll(g =>
                {
                    if (g.TypeSolid == Gem.TYPE.T_COLORFUL && g.ColorfulType != Gem.TYPE.T_INVALID)
                    {
                        return true;
                    }
                    return false;
                });
                GemRenderer.POWER sowaPower = last.activePower;
                // With exactly one coloured colorful gem and a powered last gem, every gem in
                // toDestroyCells of that colour is unmarked and taken out of the list. If it had
                // no power it receives the last gem's power, and cross powers get their own copy
                // of the blow effect, kept in tempGo. Each gem is then re-added with the colorful
                // gem as the source. arrowsOn later switches State to ST_SOWA_ADDS_POWERS.
                if (sowy.Count == 1 && last.activePower != GemRenderer.POWER.NONE)
                {
                    addedBySowa = toDestroyCells.FindAll(g =>
                    {
                        if (g.TypeSolid == sowy[0].ColorfulType)
                        {
                            return true;
                        }
                        return false;
                    });
                    arrowsOn = true;
                    for (int i = 0; i < addedBySowa.Count; i++)
                    {
                        Gem g = addedBySowa[i];
                        g.isMarkedToDestroy = false;
                        toDestroyCells.Remove(g);
                        if (g.activePower == GemRenderer.POWER.NONE)
                        {
                            g.EnablePower(sowaPower);
                            if (sowaPower == GemRenderer.POWER.CROSS_BLOW_1 || sowaPower == GemRenderer.POWER.CROSS_BLOW_2 || sowaPower == GemRenderer.POWER.CROSS_BLOW_3)
                            {
                                var go = (GameObject)GameObject.Instantiate(powerGemBlowEffect, g.transform.position, powerGemBlowEffect.transform.rotation);
                                go.SetActive(true);
                                g.tempGo = go;
                            }
                        }
                    }
                    for (int i = 0; i < addedBySowa.Count; i++)
                    {
                        AddGemsToDestroy(addedBySowa[i], sowy[0], false);
                    }
                    // Moves the colorful gem to the end of the selection so it becomes the last
                    // gem.
                    if (last != sowy[0])
                    {
                        selectedCells.Remove(sowy[0]);
                        selectedCells.Add(sowy[0]);
                        last = sowy[0];
                    }
                }
                // Swaps entries so that toDestroyCells begins with the selected gems in reverse
                // selection order. For example, selected [A,B,C] with toDestroyCells [X,A,C,B]
                // becomes [C,A,X,B], then [C,B,X,A], then [C,B,A,X]. Every selected gem must
                // already be in toDestroyCells, because IndexOf returning -1 would make the swap
                // index out of range.
                Gem g1 = null;
                for (int i = selectedCells.Count - 1; i >= 0; i--)
                {
                    g1 = selectedCells[i];
                    int indexOfInToDestroyCells = toDestroyCells.IndexOf(g1);
                    if (indexOfInToDestroyCells != selectedCells.Count - (i + 1))
                    {
                        var tmp = toDestroyCells[selectedCells.Count - (i + 1)];
                        toDestroyCells[selectedCells.Count - (i + 1)] = g1;
                        toDestroyCells[indexOfInToDestroyCells] = tmp;
                    }
                }
                // The score is the gem count plus 10 for each gem past three: 4 gems give 4+10 =
                // 14 and 5 gems give 5+20 = 25.
                if (selectedCells.Count >= 4)
                {
                    int score = selectedCells.Count;
                    var bonus = (selectedCells.Count - 3) * 10;
                    inGameUIScore.AddScore((score + bonus), true, true);
                    inGameUIScore.UpdateScoreLabel(true);
                }
                selectedCellsInfo.Clear();
                for (int i = 0; i < selectedCells.Count; i++)
                {
                    selectedCellsInfo.Add(new GemInfo(selectedCells[i]));

                }
                
                // Two or more colorful gems in the destroy list mark every other destroyable,
                // unmarked, non-colorful gem on the board with customBlowCnt = blowBreak. The
                // colorful gems leave the list, play their own destroy, and their average position
                // is stored. For example, gems at (0,0,0) and (2,4,0) give (1,2,0). colorfulsCount
                // is at least 2 here, so the division is by a non-zero number.
                hasMoreColorfuls = false;
                var colorfulInfluenceGem = toDestroyCells.FindAll(g =>
                {
                    if (g != null && g.TypeSolid == Gem.TYPE.T_COLORFUL)
                    {
                        return true;
                    }
                    return false;
                });

                if (colorfulInfluenceGem.Count >= 2)
                {
                    hasMoreColorfuls = true;
                }
                if (hasMoreColorfuls)
                {
                    colorfuls.Clear();
                    colorfuls.AddRange(colorfulInfluenceGem);
                    GetAllGemsOnBoardByCondition(g =>
                    {
                        if (g != null && g.IsDestroyable() && !g.isMarkedToDestroy && g.TypeSolid != Gem.TYPE.T_COLORFUL)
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
                    foreach (Gem g in colorfuls) {
                        g.PlayDestroyColorful ();
                        toDestroyCells.Remove (g);
                        centerColorfulsPos += g.transform.position;
                    }
                    centerColorfulsPos /= colorfulsCount;
                    State = STATE.ST_BLOWING_COLORFUL;
                } else {
                    MonoBehaviourSingleton<SndManager>.Instance.PlayGemBlow ();
                }

                // Move bookkeeping is skipped once END_GAME is set. In Zegarki play a clock is
                // added every clockStep moves: with clockStep 5 this happens on moves 5, 10 and
                // 15. A clockStep of 0 is skipped before the modulo.
                if (!END_GAME)
                {
                    MovesCount++;
                    if (this.inGameRamka.movesField.isActive)
                    {
                        this.inGameRamka.Move(true);
                    }

                    if (currentGamePlay.gameplayType == GamePlayType.Zegarki)
                    {
                        Task_TimeLeft ttl = inGameRamka.timeField.GetTask();
                        if (ttl.clockStep > 0 && MovesCount > 0 && MovesCount % ttl.clockStep == 0)
                        {
                            addClock = true;
                        }
                    }
                    // curSpawnCount ends as the number of the MAX_SpawnPerStep attempts for which
                    // CanBombFall returned true.
                    bombLogic.curSpawnCount = 0;
                    if (this.bombLogic.isActive)
                    {
                        for (int _i = 0; _i < this.bombLogic.MAX_SpawnPerStep; _i++)
                        {
                            if (this.CanBombFall())
                            {
                                this.bombLogic.curSpawnCount++;
                            }
                        }
                    }
                }

                if (!END_GAME)
                {
                    // Each added bomb's level drops by one per move and stops at 0.
                    if (this.bombsAdded.Count > 0)
                    {
                        Gem gem = null;
                        for (int i = 0; i < this.bombsAdded.Count; i++)
                        {
                            gem = this.bombsAdded[i];
                            if (gem.GetBombLevel() > 0)
                            {
                                gem.SetBombLevel(gem.GetBombLevel() - 1);
                            }
                        }
                    }

                    // A lupa spawn is requested every spawnStep-th move while the count is under
                    // MAX_LUPY. A negative MAX_LUPY means no cap. For example, spawnStep 4
                    // requests on moves 4 and 8.
                    addLupa = false;
                    if (currentGamePlay.lupyLogic.isActive && MovesCount % currentGamePlay.lupyLogic.spawnStep == 0)
                    {
                        if (currentGamePlay.lupyLogic.MAX_LUPY < 0 || lupyAdded.Count < currentGamePlay.lupyLogic.MAX_LUPY)
                        {
                            addLupa = true;
                            addLupaCount = currentGamePlay.lupyLogic.SpawnPerStep;
                        } else
                        {
                            addLupaCount = 0;
                        }
                    } else
                    {
                        addLupaCount = 0;
                    }
                }
            }
        }
        // Cancel path: the selection is dropped and the board rechecked. Without a hint the board
        // shuffles, and if ShuffleAll fails the game runs out of moves.
        if (!moveEnded)
        {
            for (int i = 0; i < selectedCells.Count; i++) {
                selectedCells [i].Select (false);
                selectedCells[i].HideLupaEffect();
            }
            selectedCellsInfo.Clear();
            selectedCells.Clear ();
            State = STATE.ST_CHECK_GAME;

            if (GetHint() == null) {
                this.ShufflingHud.Lunch();
                State = STATE.ST_SHUFFLING;

                if (!ShuffleAll()) {
                    OnOutOfMoves();
                }
            } else if(!this.ShufflingHud.isSuccess) {
                this.ShufflingHud.isSuccess = true;
            }
        }
        // Cleanup common to both paths. The hit flags on lightbulbs and puzzles reset for the next
        // move.
        powerGems.Clear();
        selectedCells.Clear();
        clearLine();
        ColorizedSelect(true);
        powerGemBlowEffect.SetActive(false);
        lightbulbsToDestroy.Clear();
        List<Gem> lightbulbs = GemsManager.Instance.GetLightbulbsInUse();
        foreach (Gem g in lightbulbs)
        {
            g.lightBulb.wasHit = false;
        }
        List<Gem> puzzles = GemsManager.Instance.GetPuzzlesInUse();
        foreach (Gem g in puzzles)
        {
            g.puzzle.wasHit = false;
        }
        Gem gem2 = null;
        
        // Iterates backwards so RemoveAt does not skip entries. The preview is discarded only when
        // no blow is pending, meaning DONOTHING, SHUFFLING or CHECK_GAME. In the blowing states
        // toDestroyCells is kept for the blow.
        for (int i = toDestroyCells.Count - 1; i >= 0 ; i--)
        {
            gem2 = toDestroyCells[i];
            gem2.DisableReflection();
            if (State == STATE.ST_DONOTHING || State == STATE.ST_SHUFFLING || State == STATE.ST_CHECK_GAME)
            {
                gem2.isMarkedToDestroy = false;
                toDestroyCells[i].RemoveOverlayPower();
                if (gem2.Type == Gem.TYPE.T_COLORFUL)
                {
                    gem2.SetColorfulType(Gem.TYPE.T_COLORFUL);
                }
                toDestroyCells.RemoveAt(i);
            }
        }
        arrowIndicator.SetPower(GemRenderer.POWER.NONE);
        saturateLogic.StartSaturate(false);
        if (currentGamePlay.gameplayType == GamePlayType.Standard)
        {
            labelDebugMoves.text = "M:" + MovesCount.ToString();
        }

        // The state switch happens only if the colorful blow did not already replace ST_BLOWING
        // with ST_BLOWING_COLORFUL.
        if (State == STATE.ST_BLOWING && arrowsOn)
        {
            State = STATE.ST_SOWA_ADDS_POWERS;
        }
    }

    /// <summary>
    /// Flips the object's active state. A null or destroyed object fails the Unity bool check and
    /// is ignored.
    /// </summary>
    public void OnClickToggleElement(GameObject go)
    {
        if (go)
        {
            go.SetActive(!go.activeSelf);
        }
    }
}

/*
 * Runs the first tutorial chapter as one TutorialState whose Enter, Update and Exit coroutines
 * script an endless game. Enter fixes the spawn pool and locks input, hints and the pause button.
 * Update then takes the player through five guided selections. Each one shows a text box, a
 * world-space mask and a line drawn along the path by Do_SelectionFeatherCombo, which lets only
 * the next gem on the path take taps. After a last message over the HUD frame, Update drops yellow
 * gems, favours yellow spawns and holds the moves task short of its target until the game ends,
 * then marks the chapter done. Exit puts the spawn weights and the pause button back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class TutorialChapter_1 : TutorialChapterBase
{
    /// <summary>
    /// The chapter's only state; its validity check always returns true, so nothing gates it.
    /// </summary>
    TutorialState State_1;
    /// <summary>
    /// Set by the second callback given to the later confirm boxes; the final message step polls it
    /// to learn when the player has closed the box.
    /// </summary>
    bool wasConfirmBoxOpen;

    /// <summary>
    /// Update reads indices 0 to 4, so this array must hold at least five textures or indexing
    /// throws.
    /// </summary>
    public Texture2D[] textureMasks = new Texture2D[0];

    protected override void Initialize()
    {
        base.Initialize();

        State_1 = new TutorialState(0, "State_1", "StartEndless",
           this.State_1_IsValid,
           this.State_1_Enter,
           this.State_1_Update,
           this.State_1_Exit
       );
        AddState(State_1);
    }

    private bool State_1_IsValid()
    {
        return true;
    }
    IEnumerator State_1_Enter()
    {
        gameLogic.uiRamkaGoals.Initialize(currentGamePlay);
        hudGameplay.inGameRamka.Initialize(currentGamePlay);
        wasConfirmBoxOpen = false;
        // Input stays off until Update starts its first guided step, so the player cannot move
        // before the scripted path is shown.
        inputController.enabled = false;

        powerupLogic.SetInactiveOthers();

        // All four colours get weight 1 and yellow is switched off, so yellow only appears where
        // the script places it by hand.
        currentGamePlay.SetSpawnLogic(Gem.TYPE.T_RED, true, 1f);
        currentGamePlay.SetSpawnLogic(Gem.TYPE.T_GREEN, true, 1f);
        currentGamePlay.SetSpawnLogic(Gem.TYPE.T_BLUE, true, 1f);
        currentGamePlay.SetSpawnLogic(Gem.TYPE.Y_WHITE, true, 1f);
        currentGamePlay.SetSpawnLogic(Gem.TYPE.T_YELLOW, false, 1f);

        gameLogic.allowHint = false;

        yield return null;
        // The pause button stays untappable until the finale or Exit turns its collider back on.
        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = false;
        yield break;
    }
    IEnumerator State_1_Update()
    {
        // Waits for the board to reach ST_DONOTHING before the first message; every later step
        // repeats this wait after the player's move resolves.
        while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
        {
            yield return null;
        }
        wasConfirmBoxOpen = false;

        // The predicate turns true once the selection is as long as the guided path, 3 cells here;
        // it is reset to null as soon as the path is done.
        gameLogic.customCheckInputEnded = () => { return gameLogic.GetSelectedCells().Count >= 3; };
        lineDrawer.speed = 4f;
        lineDrawer.fadeSpeed = 2f;
        string tutorialText = Localization.Get("tutorial_1_1");
        // The box stays up for the whole step and is closed by HideWindow once the selection
        // resolves; its callbacks here do nothing.
        UIRamkaConfirm confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel, 
            () => 
            {
            }, 
            () => 
            {
            }, 
            () => { }, 0, TutorialBase.fontSize_1, string.Empty, 100000000f);
        confirmBox.blackBG.enabled = false;
        // Every step uses the same 784 by 360 frame and the same offset, so the text always shows
        // in the same place.
        confirmBox.SetRamka(784, 360);
        confirmBox.OffsetRamka(new Vector3(-655, 321f, 0f));

        Gem cell = gameLogic.getCell(2, 5);

        // The mask is centred on (2,5), the middle cell of the path (1,5), (2,5), (3,5).
        hudGameplay.SetMaskOverWorldObject(true, cell.transform.position, 600, 200, textureMasks[0]);
        hudGameplay.BlockClickSet(true);


        List<Gem> goodCells = new List<Gem>();
        inputController.enabled = true;
        // Blocks until the player's selection reaches ST_BLOWING.
        yield return StartCoroutine(Do_SelectionFeatherCombo(
         new Vector2[3] {
                    new Vector2 (1, 5), new Vector2(2, 5), new Vector2(3, 5)
                }, goodCells));
        gameLogic.customCheckInputEnded = null;
        inputController.enabled = false;
        confirmBox.HideWindow();
        hudGameplay.PanelMaskSet(false, new Rect());

        // One frame, then a wait for ST_DONOTHING, so the move has fully resolved before the short
        // pause and the next message.
        yield return null;
        while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        hudGameplay.BlockClickSet(false);

        gameLogic.customCheckInputEnded = () => { return gameLogic.GetSelectedCells().Count >= 6; };
        lineDrawer.speed = 4f;
        lineDrawer.fadeSpeed = 2f;
        tutorialText = Localization.Get("tutorial_1_2");
        confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel,
            () =>
            {
            },
            () =>
            {
            },
            () => { }, 0, TutorialBase.fontSize_1, string.Empty, 100000000f);
        confirmBox.blackBG.enabled = false;
        confirmBox.SetRamka(784, 360);
        confirmBox.OffsetRamka(new Vector3(-655, 321f, 0f));

        cell = gameLogic.getCell(1, 4);
        // Centred just up and right of (1,4), the cell where the six-cell path turns.
        Vector3 maskPos = cell.transform.position + new Vector3(0.2f, 0.2f, 0);

        hudGameplay.SetMaskOverWorldObject(true, maskPos, 500, 500, textureMasks[1]);
        hudGameplay.BlockClickSet(true);
        inputController.enabled = true;

        // The path goes along row 5 from column 0 to 2, back to (1,4), then to (0,3) and (0,4);
        // its six cells match the threshold of 6.
        yield return StartCoroutine(Do_SelectionFeatherCombo(
             new Vector2[6] {
                        new Vector2 (0, 5), new Vector2(1, 5), new Vector2(2, 5),
                        new Vector2 (1, 4),
                        new Vector2 (0, 3), new Vector2(0, 4),
                    }, goodCells));
        inputController.enabled = false;
        confirmBox.HideWindow();
        hudGameplay.PanelMaskSet(false, new Rect());
        gameLogic.customCheckInputEnded = null;
        yield return null;
        while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
        {
            yield return null;
        }
        // With instant spawn on, a blue gem is put at (0,5), the last cell of the next path, so
        // that path can be finished.
        if (gameLogic.useInstantSpawnPower)
        {
            gameLogic.AddGemOnBoard(0, 5, Gem.TYPE.T_BLUE);
        }

        yield return new WaitForSeconds(0.5f);
        hudGameplay.BlockClickSet(false);


        gameLogic.customCheckInputEnded = () => { return gameLogic.GetSelectedCells().Count >= 3; };
        lineDrawer.speed = 4f;
        lineDrawer.fadeSpeed = 2f;
        tutorialText = Localization.Get("tutorial_1_3");
        confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel,
            () =>
            {
            },
            () =>
            {
                wasConfirmBoxOpen = true;
            },
            () => { }, 0, TutorialBase.fontSize_1, string.Empty, 100000000f);

        cell = gameLogic.getCell(0, 5);
        // The mask sits 2.2 units right of (0,5), over the path (1,4), (0,4), (0,5).
        maskPos = cell.transform.position + new Vector3(2.2f, -0.1f, 0.0f);

        hudGameplay.SetMaskOverWorldObject(true, maskPos, 470, 470, textureMasks[2]);
        hudGameplay.BlockClickSet(true);
        confirmBox.blackBG.enabled = false;
        confirmBox.SetRamka(784, 360);
        confirmBox.OffsetRamka(new Vector3(-655, 321f, 0f));
        inputController.enabled = true;

        yield return StartCoroutine(Do_SelectionFeatherCombo(
               new Vector2[3] {                         
                        new Vector2 (1, 4), new Vector2(0, 4), new Vector2(0, 5)
                    }, goodCells));
        inputController.enabled = false;
        confirmBox.HideWindow();
        hudGameplay.PanelMaskSet(false, new Rect());
        gameLogic.customCheckInputEnded = null;
        yield return null;
        while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

        hudGameplay.BlockClickSet(false);

        // The threshold of 11 matches the eleven cells of the next path; the line runs a little
        // faster, at speed 5.
        gameLogic.customCheckInputEnded = () => { return gameLogic.GetSelectedCells().Count >= 11; };
        lineDrawer.speed = 5f;
        lineDrawer.fadeSpeed = 2f;
        tutorialText = Localization.Get("tutorial_1_4");
        confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel,
            () =>
            {
            },
            () =>
            {
                wasConfirmBoxOpen = true;
            },
            () => { }, 0, TutorialBase.fontSize_1, string.Empty, 100000000f);
        confirmBox.blackBG.enabled = false;
        cell = gameLogic.getCell(3, 4);
        maskPos = cell.transform.position + new Vector3(0, 1f, 0.0f);

        // This step uses mask texture 4, and the next step uses texture 3.
        hudGameplay.SetMaskOverWorldObject(true, maskPos, 470, 654, textureMasks[4]);
        hudGameplay.BlockClickSet(true);
        inputController.enabled = true;
        confirmBox.SetRamka(784, 360);
        confirmBox.OffsetRamka(new Vector3(-655, 321f, 0f));

        // The path snakes down column 2, up column 3 and down column 4, ending at (4,5).
        yield return StartCoroutine(Do_SelectionFeatherCombo(
            new Vector2[11] {                         
                        new Vector2 (2, 3), new Vector2(2, 4), new Vector2(2, 5),
                        new Vector2 (3, 5), new Vector2(3, 4), new Vector2(3, 3), new Vector2(3, 2), new Vector2(4, 2), new Vector2(4, 3), new Vector2(4, 4), new Vector2(4, 5)
                    }, goodCells));
        inputController.enabled = false;
        confirmBox.HideWindow();
        hudGameplay.PanelMaskSet(false, new Rect());
        gameLogic.customCheckInputEnded = null;
        yield return null;
        while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
        {
            yield return null;
        }

        // With instant spawn on, a yellow gem is put at (4,5), the first cell of the next path.
        if (gameLogic.useInstantSpawnPower)
        {
            gameLogic.AddGemOnBoard(4, 5, Gem.TYPE.T_YELLOW);
        }
        // These two half-second waits give a one-second gap before clicks are unblocked.
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);
        hudGameplay.BlockClickSet(false);

        gameLogic.customCheckInputEnded = () => { return gameLogic.GetSelectedCells().Count >= 3; };
        tutorialText = Localization.Get("tutorial_1_5");
        confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel,
            () =>
            {
            },
            () =>
            {
                wasConfirmBoxOpen = true;
            },
            () => { }, 0, TutorialBase.fontSize_1, string.Empty, 100000000f);
        confirmBox.blackBG.enabled = false;
        inputController.enabled = true;
        confirmBox.SetRamka(784, 360);
        confirmBox.OffsetRamka(new Vector3(-655, 321f, 0f));
        cell = gameLogic.getCell(4, 5);
        maskPos = cell.transform.position + new Vector3(-0.8f, 1f, 0.0f);


        hudGameplay.SetMaskOverWorldObject(true, maskPos, 470, 470, textureMasks[3]);
        hudGameplay.BlockClickSet(true);
        yield return StartCoroutine(Do_SelectionFeatherCombo(
            new Vector2[3] {                        
                        new Vector2 (4, 5), new Vector2(4, 4), new Vector2(3, 4)
                    }, goodCells));
        inputController.enabled = false;
        confirmBox.HideWindow();
        hudGameplay.PanelMaskSet(false, new Rect());
        gameLogic.customCheckInputEnded = null;
        while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        hudGameplay.BlockClickSet(false);

        wasConfirmBoxOpen = false;
        tutorialText = Localization.Get("tutorial_1_6");
        // This message has no selection; the step ends only when wasConfirmBoxOpen turns true.
        confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel,
            () =>
            {
            },
            () =>
            {
                wasConfirmBoxOpen = true;
            },
            () => { }, 10, TutorialBase.fontSize_1, string.Empty, 0.1f);
        confirmBox.blackBG.enabled = false;

        confirmBox.SetRamka(-1, 450);
        // The frame's collider is off, so closing the box depends on the block-click callback
        // below.
        confirmBox.ramka.GetComponent<Collider2D>().enabled = false;

        maskPos = hudGameplay.inGameRamka.transform.position + new Vector3(0f, 0, 0.0f);

        // The mask covers the in-game HUD frame instead of a board cell.
        hudGameplay.SetMaskOverHUDObject(true, maskPos, 550f, 616, textureMasks[0]);
        // Each blocked tap asks the box to cancel; once it reports closed, the mask and the
        // block-click handlers are cleared.
        hudGameplay.BlockClickSet(true, true, () =>
        {
            confirmBox.OnClickCancel();
            if (!confirmBox.IsOpen())
            {
                hudGameplay.PanelMaskSet(false, new Rect());
                hudGameplay.BlockClickClearEvents();
            }
        }, false);
        while (!wasConfirmBoxOpen)
        {
            yield return null;
        }

        // Six yellow gems fill columns 1 to 3 of rows 1 and 2.
        gameLogic.AddGemOnBoard(1, 1, Gem.TYPE.T_YELLOW);
        gameLogic.AddGemOnBoard(2, 1, Gem.TYPE.T_YELLOW);
        gameLogic.AddGemOnBoard(3, 1, Gem.TYPE.T_YELLOW);
        gameLogic.AddGemOnBoard(1, 2, Gem.TYPE.T_YELLOW);
        gameLogic.AddGemOnBoard(2, 2, Gem.TYPE.T_YELLOW);
        gameLogic.AddGemOnBoard(3, 2, Gem.TYPE.T_YELLOW);
        inputController.enabled = true;

        hudGameplay.BlockClickSet(false);
        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;
        // The condition turns every gem's collider back on and returns true, so it matches all of
        // them.
        gameLogic.GetAllGemsOnBoardByCondition(g =>
        {
            if (g.col) g.col.enabled = true;
            return true;
        });
        
        // Yellow now has weight 1 against 0.25 for each other colour.
        currentGamePlay.SetSpawnLogic(Gem.TYPE.T_RED, true, 0.25f);
        currentGamePlay.SetSpawnLogic(Gem.TYPE.T_GREEN, true, 0.25f);
        currentGamePlay.SetSpawnLogic(Gem.TYPE.T_BLUE, true, 0.25f);
        currentGamePlay.SetSpawnLogic(Gem.TYPE.Y_WHITE, true, 0.25f);
        currentGamePlay.SetSpawnLogic(Gem.TYPE.T_YELLOW, true, 1f);

        var taskMoves = currentGamePlay.GetTask_MovesLeft();
        while (!gameLogic.IsEndGame())
        {
            // Keeps curValue below reqValue - 1 for as long as the game runs. Example: with
            // reqValue 20, once curValue reaches 19 it is set back to 18 and MovesCount to 2, then
            // checked again next frame.
            while (taskMoves.curValue >= taskMoves.reqValue - 1)
            {
                gameLogic.MovesCount = 2;
                currentGamePlay.GetTask_MovesLeft().curValue = currentGamePlay.GetTask_MovesLeft().reqValue - 2;
                gameLogic.inGameRamka.UpdateMoveValueFromTask();
                Debug.Log(currentGamePlay.GetTask_MovesLeft().curValue);
                yield return null;
            }
            yield return null;
        }
        // The chapter is recorded as done only after IsEndGame returns true.
        gameRes.SetTutorial(TutorialType.Chapter_1, true);
    }

    IEnumerator State_1_Exit()
    {
        // Every colour, yellow included, goes back to weight 1, and pause and clicks are freed
        // whatever step Update had reached.
        currentGamePlay.SetSpawnLogic(Gem.TYPE.T_RED, true, 1f);
        currentGamePlay.SetSpawnLogic(Gem.TYPE.T_GREEN, true, 1f);
        currentGamePlay.SetSpawnLogic(Gem.TYPE.T_BLUE, true, 1f);
        currentGamePlay.SetSpawnLogic(Gem.TYPE.Y_WHITE, true, 1f);
        currentGamePlay.SetSpawnLogic(Gem.TYPE.T_YELLOW, true, 1f);
        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;
        hudGameplay.BlockClickSet(false);
        yield return null;
    }
    
    /// <summary>
    /// Guides one selection. It looks up the gems for the given board positions in order, turns off
    /// every collider, and starts the line along their world positions. It then turns on only the
    /// first gem and, each frame, lets a path gem take taps only once the gems before it are
    /// selected. It returns when the state becomes ST_BLOWING and turns all colliders back on.
    /// </summary>
    IEnumerator Do_SelectionFeatherCombo(Vector2[] cellBoardPoses, List<Gem> goodCells)
    {
        bool crystalsMoved = false;
        List<Vector3> cellPoses = new List<Vector3>();
        // The list is rebuilt here from cellBoardPoses, so the one passed in stays untouched.
        goodCells = new List<Gem>();

        for (int i = 0; i < cellBoardPoses.Length; i++)
        {
            Vector2 boardPos = cellBoardPoses[i];
            goodCells.Add(gameLogic.getCell((int)boardPos.x, (int)boardPos.y));
            cellPoses.Add(goodCells[i].transform.position);
        }

        // Collects every non-null gem that is not on the path, turning off its collider along the
        // way, so it can be restored later.
        var wrongCells = gameLogic.GetAllGemsOnBoardByCondition(
           g =>
                {
                    if (g != null && !goodCells.Contains(g))
                    {
                        if (g.col)
                            g.col.enabled = false;
                        return true;
                    }
                    return false;
                });

        for (int i = 0; i < goodCells.Count; i++)
        {
            goodCells[i].col.enabled = false;
        }


        lineDrawer.StartMove(cellPoses);
        bool isFeatherMoving = true;

        yield return new WaitForSeconds(0.1f);
        // Only the first path gem can start the selection.
        goodCells[0].col.enabled = true;
        List<Gem> selectedCells = gameLogic.GetSelectedCells();

        Gem cell = null;
        while (!crystalsMoved)
        {
            // The line animation stops while anything is selected and starts again if the
            // selection drops back to zero.
            if (gameLogic.selectionCount > 0)
            {
                if (isFeatherMoving)
                {
                    isFeatherMoving = false;
                    lineDrawer.StopMoveFade();
                }
            }
            else
            {
                if (!isFeatherMoving)
                {
                    isFeatherMoving = true;
                    lineDrawer.StartMove();
                }
            }

            // Path gem i (from 1) is tappable only while i is at most the number of selected
            // cells. With 2 selected, gems 1 and 2 are on and gems 3 and up are off.
            if (gameLogic.state == GameLogic.STATE.ST_SELECTING)
            {
                for (int i = 1; i < goodCells.Count; i++)
                {
                    cell = goodCells[i];
                    if (i > selectedCells.Count)
                    {
                        if (cell)
                        {
                            cell.col.enabled = false;
                        }
                    }
                    else if (cell)
                    {
                        cell.col.enabled = true;
                    }
                }
            }
            else
            {
                // Outside selection, only the first path gem stays tappable.
                for (int i = 1; i < goodCells.Count; i++)
                {
                    cell = goodCells[i];
                    if (cell)
                    {
                        cell.col.enabled = false;
                    }
                }
            }

            if (gameLogic.state == GameLogic.STATE.ST_BLOWING)
            {
                crystalsMoved = true;
                break;
            }
            yield return null;
        }


        // Path gems from index 1 get their colliders back; index 0 was already on.
        for (int i = 1; i < goodCells.Count; i++)
        {
            cell = goodCells[i];
            if (cell)
            {
                cell.col.enabled = true;
            }
        }

        for (int i = 0; i < wrongCells.Count; i++)
        {
            cell = wrongCells[i];
            if (cell && cell.col)
            {
                cell.col.enabled = true;
            }
        }


        if (isFeatherMoving)
        {
            isFeatherMoving = false;
            lineDrawer.StopMoveFade();
        }
    }
}

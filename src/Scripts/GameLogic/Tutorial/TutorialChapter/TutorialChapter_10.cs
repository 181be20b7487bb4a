/*
 * Runs the tenth tutorial chapter as one TutorialState. Enter locks input, hints and the pause
 * button. Update shows a message over the HUD frame that the player must close. It then guides one
 * four-cell selection through Do_SelectionFeatherCombo, which also starts the game. After that
 * move resolves, Update turns everything back on: colliders, pause, hints, time and input. Exit
 * does nothing but wait one frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class TutorialChapter_10 : TutorialChapterBase
{
    TutorialState State_1;
    bool wasConfirmBoxOpen;

    /// <summary>
    /// Update reads only index 0, so at least one texture must be assigned.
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
    /// <summary>
    /// Unlike the first chapter, Enter leaves the spawn weights as they are.
    /// </summary>
    IEnumerator State_1_Enter()
    {
        gameLogic.uiRamkaGoals.Initialize(currentGamePlay);
        hudGameplay.inGameRamka.Initialize(currentGamePlay);
        wasConfirmBoxOpen = false;
        inputController.enabled = false;
        gameLogic.allowHint = false;
        yield return null;
        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = false;
        yield break;
    }
    IEnumerator State_1_Update()
    {
        while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
        {
            yield return null;
        }
        
        UIRamkaConfirm confirmBox = null;
        inputController.enabled = false;
        Vector3 maskPos = Vector3.zero;
        wasConfirmBoxOpen = false;
        Gem cell = null;
        

        wasConfirmBoxOpen = false;
        string tutorialText = Localization.Get("tutorial_10_1");
        // The second callback sets wasConfirmBoxOpen, one of two ways the wait below can end.
        confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel, () =>
        {
        },
        () =>
        {
            wasConfirmBoxOpen = true;
        },
        () => { }, 0, TutorialBase.fontSize_1, string.Empty, 0.5f);

        confirmBox.blackBG.enabled = false;
        confirmBox.SetRamka(784, 380);
        // With the box's own colliders off, a tap reaches the block-click callback below.
        confirmBox.SetColliders(false);
        confirmBox.OffsetRamka(new Vector3(-655, 321f, 0f));



        // The mask height comes from LerpValuesByAspects between 235 and 280.
        float sizeH = LerpValuesByAspects(235, 280);
        float posY = LerpValuesByAspects(0, 0);
        maskPos = hudGameplay.inGameRamka.transform.position + new Vector3(0.12f, posY, 0.0f);
        hudGameplay.SetMaskOverHUDObject(true, maskPos, 280, sizeH, textureMasks[0]);
        // Each blocked tap asks the box to cancel; once it is closed, the flag is set and the mask
        // and handlers are cleared.
        hudGameplay.BlockClickSet(true, true, () =>
        {
            confirmBox.OnClickCancel();
            if (!confirmBox.IsOpen())
            {
                wasConfirmBoxOpen = true;
                hudGameplay.PanelMaskSet(false, new Rect());
                hudGameplay.BlockClickClearEvents();
            }
        }, false);

        // Waits until the box is dismissed by either route.
        while (!wasConfirmBoxOpen)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        hudGameplay.BlockClickSet(false);
        inputController.enabled = true;

        List<Gem> goodCells = new List<Gem>();

        cell = gameLogic.getCell(2, 0);
        Gem cell2 = gameLogic.getCell(3, 1);
        // The midpoint of (2,0) and (3,1) is the centre of the 2 by 2 block the path covers.
        Vector3 midCells = Vector3.Lerp(cell.transform.position, cell2.transform.position, 0.5f);
        maskPos = midCells + new Vector3(0, 0, 0);

        hudGameplay.SetMaskOverWorldObject(true, maskPos, 470, 470, textureMasks[0]);
        hudGameplay.BlockClickSet(true);



        // The path goes round the square (2,0), (3,0), (3,1), (2,1).
        yield return StartCoroutine(Do_SelectionFeatherCombo(
        new Vector2[4] {
                    new Vector2 (2, 0), new Vector2(3, 0), new Vector2(3, 1), new Vector2(2, 1)
                }, goodCells));
        inputController.enabled = false;
        hudGameplay.PanelMaskSet(false, new Rect());
        gameLogic.customCheckInputEnded = null;

        // Waits for the move to resolve before turning everything back on.
        while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
        {
            yield return null;
        }
        // Every gem's collider comes back on; then pause, hints, time and input are freed
        // together.
        gameLogic.GetAllGemsOnBoardByCondition(g =>
        {
            if (g.col) g.col.enabled = true;
            return true;
        });
        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;
        gameLogic.allowHint = true;
        hudGameplay.BlockClickSet(false);
        gameLogic.blockTime = false;
        inputController.enabled = true;
    }

    IEnumerator State_1_Exit()
    {

        yield return null;
    }
    
    /// <summary>
    /// Works as in the first chapter, except that it calls gameLogic.StartGame after the line
    /// starts.
    /// </summary>
    IEnumerator Do_SelectionFeatherCombo(Vector2[] cellBoardPoses, List<Gem> goodCells)
    {
        bool crystalsMoved = false;
        List<Vector3> cellPoses = new List<Vector3>();
        goodCells = new List<Gem>();


        for (int i = 0; i < cellBoardPoses.Length; i++)
        {
            Vector2 boardPos = cellBoardPoses[i];
            goodCells.Add(gameLogic.getCell((int)boardPos.x, (int)boardPos.y));
            cellPoses.Add(goodCells[i].transform.position);
        }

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
        // StartGame runs after the 0.1-second delay and before the first path gem can take taps.
        gameLogic.StartGame();
        goodCells[0].col.enabled = true;
        List<Gem> selectedCells = gameLogic.GetSelectedCells();

        Gem cell = null;
        while (!crystalsMoved)
        {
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

            if (gameLogic.state == GameLogic.STATE.ST_SELECTING)
            {
                for (int i = 1; i < goodCells.Count; i++)
                {
                    cell = goodCells[i];
                    // Path gem i is tappable only while i is at most the number of selected cells;
                    // with 1 selected, only gem 1 is on.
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
                for (int i = 1; i < goodCells.Count; i++)
                {
                    cell = goodCells[i];
                    if (cell)
                    {
                        cell.col.enabled = false;
                    }
                }
            }

            // ST_BLOWING means the selection was accepted, so the loop ends and colliders are
            // restored.
            if (gameLogic.state == GameLogic.STATE.ST_BLOWING)
            {
                crystalsMoved = true;
                break;
            }
            yield return null;
        }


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

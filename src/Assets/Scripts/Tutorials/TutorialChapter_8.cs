/*
 * Runs a one-state tutorial that walks the player through three localized message boxes during
 * play. Enter locks input, hints and the timer. Update waits for the board to go idle, then shows
 * two boxes over a masked highlight of the in-game frame, and frees play until a clock gem has
 * been added. It then locks play again, points a third box at that clock, and frees play for good.
 * Each step waits on the shared wasConfirmBoxOpen flag, which is cleared before a box is created
 * and set by that box's second callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;

public class TutorialChapter_8 : TutorialChapterBase 
{
    /// <summary>
    /// The single state registered in Initialize; its validity check returns true unconditionally.
    /// </summary>
    private TutorialState State_1;
    /// <summary>
    /// Set only by the second callback passed to each confirm box. The Update coroutine polls it to
    /// tell when the current step is finished, so it must be cleared before each new box.
    /// </summary>
    private bool wasConfirmBoxOpen = false;

    /// <summary>
    /// Only index 0 is read, so the assigned array needs at least one element or the mask calls
    /// throw IndexOutOfRangeException.
    /// </summary>
    public Texture2D[] textureMasks = new Texture2D[] {  };

    public TutorialChapter_8()
    {
    }

    protected override void Initialize()
    {
        base.Initialize();
        // Binds the validity predicate and the enter, update and exit coroutines into one state
        // with index 0.
        State_1 = new TutorialState(0, "State_1", "StartEndless", State_1_IsValid, 
            State_1_Enter,  State_1_Update,  State_1_Exit);
        AddState(State_1);
    }

    private bool State_1_IsValid()
    {
        return true;
    }

    private IEnumerator State_1_Enter()
    {
        // Both frames are initialized from the current gameplay before inGameRamka's position is
        // used as the mask anchor.
        gameLogic.uiRamkaGoals.Initialize(currentGamePlay);
        hudGameplay.inGameRamka.Initialize(currentGamePlay);

        wasConfirmBoxOpen = false;
        // Locks input, hints and the timer so the player cannot act before the first message.
        inputController.enabled = false;
        gameLogic.allowHint = false;
        gameLogic.blockTime = true;

        yield return null;

        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = false;
    }

    private IEnumerator State_1_Update()
    {
        // Waits until the logic reports ST_DONOTHING, so the messages do not start while the board
        // is busy.
        while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
        {
            yield return null;
        }

        UIRamkaConfirm confirmBox = null;
        bool wasActionCompleted = false;
        
        inputController.enabled = false;
        Vector3 maskPos = Vector3.zero;
        wasConfirmBoxOpen = false;

        Gem cell = null;
        List<Gem> goodGems = new List<Gem>();

        List<Gem> wrongGems = new List<Gem>();

        // Moving off ST_DONOTHING keeps the later idle check from matching while the messages are
        // up; play is released by setting it back.
        gameLogic.state = GameLogic.STATE.ST_INVALID;
        wasConfirmBoxOpen = false;

        string tutorialText = Localization.Get("tutorial_8_1");
        // Only the second callback does anything: it flips wasConfirmBoxOpen so the loop below can
        // move on.
        confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel, () => { }, 
            () => { wasConfirmBoxOpen = true; }, () => { }, 0, TutorialBase.fontSize_1);
        confirmBox.SetRamka(784, 400);
        while (!wasConfirmBoxOpen)
        {
            yield return null;
        }

        // A half-second gap between boxes, then the flag is cleared so the next wait starts fresh.
        yield return new WaitForSeconds(0.5f); 
        wasConfirmBoxOpen = false;

        tutorialText = Localization.Get("tutorial_8_2");
        confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel, () => { }, 
            () => { wasConfirmBoxOpen = true; }, () => { }, 0, TutorialBase.fontSize_1);
        // This box drops its dark background and its own colliders and is shifted by a fixed
        // offset, so the masked frame stays visible and clicks go to the blocker instead.
        confirmBox.blackBG.enabled = false;

        confirmBox.SetRamka(784, 500);
        confirmBox.SetColliders(false);
        confirmBox.OffsetRamka(new Vector3(-655f, 321f, 0f));


        // Height and vertical offset come from LerpValuesByAspects with the pairs 235/280 and
        // 0.22/0.19; the offset is added to the frame's world position to give the mask centre.
        float sizeH = LerpValuesByAspects(235f, 280f);
        float posY = LerpValuesByAspects(0.22f, 0.19f);
        maskPos = hudGameplay.inGameRamka.transform.position + new Vector3(0f, posY, 0f);
        hudGameplay.SetMaskOverHUDObject(true, maskPos, 530f, sizeH,
            textureMasks[0]);
        // Each blocker click is forwarded to the box's cancel handler; once the box reports
        // closed, the mask and the blocker's events are removed.
        hudGameplay.BlockClickSet(true, true, delegate ()
        {
            confirmBox.OnClickCancel();
            if (!confirmBox.IsOpen())
            {
                hudGameplay.PanelMaskSet(false, default(Rect));
                hudGameplay.BlockClickClearEvents();
            }
        }, false);
        while (!wasConfirmBoxOpen)
        {
            yield return null;
        }

        // Releases the pause toggle, hints, timer and input and returns to idle so the player can
        // play freely.
        yield return new WaitForSeconds(0.5f);
        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;
        gameLogic.allowHint = true;
        hudGameplay.BlockClickSet(false, true);
        gameLogic.state = GameLogic.STATE.ST_DONOTHING;
        gameLogic.blockTime = false;
        inputController.enabled = true;
        // Polls each frame until three conditions hold: the board is idle, at least one clock gem
        // exists in clocksAdded, and the pause panel is hidden. The next message needs a clock to
        // point at.
        while (true)
        {
            if (gameLogic.state == GameLogic.STATE.ST_DONOTHING && gameLogic.clocksAdded.Count > 0 &&
                !hudGameplay.uiPauseRamka.gameObject.activeSelf)
            {
                break;
            }
            yield return null;
        }

        // Locks play the same way Enter does before the third message.
        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = false;
        gameLogic.allowHint = false;
        gameLogic.blockTime = true;
        inputController.enabled = false;

        wasConfirmBoxOpen = false;

        tutorialText = Localization.Get("tutorial_8_3");
        confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel, () => { }, 
            () => { wasConfirmBoxOpen = true; }, () => { }, 0, TutorialBase.fontSize_1);

        confirmBox.SetColliders(false);
        confirmBox.blackBG.enabled = false;
        confirmBox.SetRamka(630, 400);
        confirmBox.OffsetRamka(new Vector3(-730f, 321f, 0f));


        // Safe to index because the loop above only exits once clocksAdded.Count > 0.
        cell = gameLogic.clocksAdded[0];

        // The 210 by 210 mask is centred on the clock's world position.
        maskPos = cell.transform.position + new Vector3(0f, 0f, 0f);
        hudGameplay.SetMaskOverWorldObject(true, maskPos, 210f, 210f,
            textureMasks[0]);
        hudGameplay.BlockClickSet(true, true, delegate ()
        {
            confirmBox.OnClickCancel();
            if (!confirmBox.IsOpen())
            {
                hudGameplay.PanelMaskSet(false, default(Rect));
                hudGameplay.BlockClickClearEvents();
            }
        }, false);
        while (!wasConfirmBoxOpen)
        {
            yield return null;
        }

        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;
        gameLogic.allowHint = true;
        hudGameplay.BlockClickSet(false, true);
        gameLogic.state = GameLogic.STATE.ST_DONOTHING;
        gameLogic.blockTime = false;
        inputController.enabled = true;
    }

    private IEnumerator State_1_Exit()
    {
        yield return null;
    }

    /// <summary>
    /// Guides a drag along a fixed path of board cells. It disables colliders on every gem, starts
    /// the guide line and starts the game, then each frame enables only the path cells the player
    /// may reach next. When the logic enters ST_BLOWING it restores every collider and stops the
    /// line.
    /// </summary>
    private IEnumerator Do_SelectionFeatherCombo(Vector2[] cellBoardPoses, List<Gem> goodCells)
    {
        bool crystalsMoved = false;
        
        List<Vector3> cellPoses = new List<Vector3>();
        goodCells = new List<Gem>();
        for (int i = 0; i < cellBoardPoses.Length; ++i)
        {
            Vector2 boardPos = cellBoardPoses[i];
            goodCells.Add(gameLogic.getCell((int)boardPos.x, (int)boardPos.y));
            cellPoses.Add(goodCells[i].transform.position);
        }

        // The predicate also disables the colliders of the non-path gems it collects, so only path
        // gems can be touched.
        List<Gem> wrongCells = gameLogic.GetAllGemsOnBoardByCondition((Gem g) => 
        {
            if (g != null && !goodCells.Contains(g))
            {
                if (g.col)
                {
                    g.col.enabled = false;
                }
                return true;
            }
            return false;
        });

        for(int i = 0; i < goodCells.Count; ++i)
        {
            goodCells[i].col.enabled = false;
        }

        lineDrawer.StartMove(cellPoses);
        bool isFeatherMoving = true;
        yield return new WaitForSeconds(0.1f);
        gameLogic.StartGame();

        goodCells[0].col.enabled = true;
        List<Gem> selectedCells = gameLogic.GetSelectedCells();
        Gem cell = null;

        while (!crystalsMoved)
        {
            // The guide line fades while a selection exists and restarts when it is dropped;
            // isFeatherMoving stops repeated calls.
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
                // Cell i is enabled only while i <= selectedCells.Count. With 2 cells selected,
                // path cells 1 and 2 are enabled and cells 3 onward are disabled, so the drag can
                // only extend one cell at a time.
                for (int i = 1; i < goodCells.Count; ++i)
                {
                    cell = goodCells[i];
                    if(i > selectedCells.Count)
                    {
                        if(cell)
                        {
                            cell.col.enabled = false;
                        }
                    }
                    else
                    {
                        if(cell)
                        {
                            cell.col.enabled = true;
                        }
                    }
                }
            }
            else
            {
                // Outside selection only path cell 0 stays enabled, so any new drag must start
                // there.
                for (int i = 1; i < goodCells.Count; ++i)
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

        // Restores colliders; destroyed Unity objects test false, so gems removed by the blow are
        // skipped.
        for (int i = 1; i < goodCells.Count; ++i)
        {
            cell = goodCells[i];
            if (cell)
            {
                cell.col.enabled = true;
            }
        }

        for (int i = 0; i < wrongCells.Count; ++i)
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

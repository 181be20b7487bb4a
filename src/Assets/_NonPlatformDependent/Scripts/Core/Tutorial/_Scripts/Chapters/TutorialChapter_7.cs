/*
 * Runs a scripted tutorial for the change-color power through one always-valid state. Enter
 * disables input, hints, the power button and the pause toggle. Update waits for an idle board and
 * shows a first info box; a HUD click cancels it, and the flag set by its second callback ends the
 * wait. A second box masks the power button and leaves blue as the only usable color. A third box
 * masks the gem at getCell(4, 2), whose collider alone stays enabled, until the color change
 * starts. Colliders are then restored, a charge is given back, and pause and hints return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialChapter_7 : TutorialChapterBase {

    TutorialState State_1;

    bool wasConfirmBoxOpen = false;

    /// <summary>
    /// Index 1 masks the HUD button and index 0 masks the board gem, so at least two entries are
    /// required.
    /// </summary>
    public Texture2D[] textureMasks = new Texture2D[0];

    public TutorialChapter_7() : base() {
    }

    protected override void Initialize() {
        base.Initialize();

        // The base class runs the chapter through this single registered state.
        State_1 = new TutorialState(0, "State_1", "StartEndless",
            State_1_IsValid, State_1_Enter, State_1_Update, State_1_Exit);

        AddState(State_1);
    }

    bool State_1_IsValid() {
        return true;
    }

    IEnumerator State_1_Enter() {
        // Initial game data.
        gameLogic.uiRamkaGoals.Initialize(currentGamePlay);
        hudGameplay.inGameRamka.Initialize(currentGamePlay);

        wasConfirmBoxOpen = false;

        inputController.enabled = false;

        gameLogic.allowHint = false;

        // The button and pause colliders are disabled one frame after the flags are set.
        yield return null;

        hudGameplay.powerChangeColor.btn.GetComponent<Collider2D>().enabled = false;
        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = false;
    }

    IEnumerator State_1_Update() {
        // Tutorial steps start only once the game logic is idle.
        while (gameLogic.state != GameLogic.STATE.ST_DONOTHING) {
            yield return null;
        }

        UIRamkaConfirm confirmBox = null;

        bool wasActionCompleted = false;

        inputController.enabled = false;

        Vector3 maskPos = Vector3.zero;

        wasConfirmBoxOpen = false;

        {
            Gem cell = null;

            List<Gem> goodGems = new List<Gem>();

            List<Gem> wrongGems = new List<Gem>();

            hudGameplay.powerChangeColor.btn.GetComponent<Collider2D>().enabled = true;

            PowerChangeColor powerChangeColor = hudGameplay.powerChangeColor as PowerChangeColor;

            wasConfirmBoxOpen = false;
            string tutorialText = Localization.Get("tutorial_7_1");
            confirmBox = GameManager.CreateConfirmBoxBig(
                tutorialText, overlayPanel,
                () => { },
                () => { wasConfirmBoxOpen = true; },
                () => { },
                0, TutorialBase.fontSize_1, string.Empty, 0.5f
            );

            confirmBox.blackBG.enabled = false;
            confirmBox.SetRamka(784, 360, -1, -1, true);
            // With the box's own colliders off, the click handler passed to BlockClickSet is what
            // lets the player close it.
            confirmBox.SetColliders(false);
            confirmBox.OffsetRamka(new Vector3(-655.0f, 321.0f, 0.0f));

            maskPos = hudGameplay.powerChangeColor.transform.position
                    + new Vector3(0.0f, 0.0f, 0.0f);

            hudGameplay.SetMaskOverHUDObject(true, maskPos, 280.0f, 280.0f, textureMasks[1]);

            // Each blocked click calls OnClickCancel. Once the box reports it is closed, the mask
            // is removed and the block's events are cleared so the handler stops firing.
            hudGameplay.BlockClickSet(true, true, () => {
                confirmBox.OnClickCancel();
                if (!confirmBox.IsOpen()) {
                    hudGameplay.PanelMaskSet(false, new Rect());
                    hudGameplay.BlockClickClearEvents();
                }
            }, false);

            while (!wasConfirmBoxOpen) {
                yield return null;
            }

            yield return new WaitForSeconds(0.5f);

            // Second description window.
            tutorialText = Localization.Get("tutorial_7_2");
            // This box has no explicit duration argument, and it is hidden by the power button's
            // added event rather than by polling.
            confirmBox = GameManager.CreateConfirmBoxBig(
                tutorialText, overlayPanel,
                () => { },
                () => { },
                () => { },
                0, TutorialBase.fontSize_1, string.Empty
            );

            confirmBox.SetRamka(784, 360, -1, -1, true);
            confirmBox.OffsetRamka(new Vector3(-655.0f, 321.0f, 0.0f));

            confirmBox.blackBG.enabled = false;

            maskPos = powerChangeColor.transform.position
                    + new Vector3(0.0f, 0.0f, 0.0f);

            hudGameplay.SetMaskOverHUDObject(true, maskPos, 280.0f, 280.0f, textureMasks[1]);

            hudGameplay.BlockClickSet(false);

            // The cancel button is hidden, the other colors are disabled and the background's
            // click handlers are removed. Blue is therefore the only way forward in the color
            // picker.
            powerChangeColor.uiRamkaChangeColor.btnCancel.gameObject.SetActive(false);
            Helpers.DisableButton(powerChangeColor.uiRamkaChangeColor.btnRed);
            Helpers.DisableButton(powerChangeColor.uiRamkaChangeColor.btnGreen);
            Helpers.DisableButton(powerChangeColor.uiRamkaChangeColor.btnWhite);
            Helpers.DisableButton(powerChangeColor.uiRamkaChangeColor.btnYellow);
            Helpers.ClearButtonEvent(powerChangeColor.uiRamkaChangeColor.blackBg.GetComponent<UIButton>());

            Helpers.AddButtonEvent(powerChangeColor.btn, () => {
                confirmBox.HideWindow();
                hudGameplay.PanelMaskSet(false, new Rect());
            });

            wasActionCompleted = false;
            // This flag is set only by the blue button. Red, green, white and yellow are disabled
            // above.
            Helpers.AddButtonEvent(powerChangeColor.uiRamkaChangeColor.btnBlue, () => {
                wasActionCompleted = true;
            });

            while (!wasActionCompleted) {
                yield return null;
            }

            // Clicks are blocked while the third box and the gem mask are set up.
            hudGameplay.BlockClickSet(true);


            tutorialText = Localization.Get("tutorial_7_3");
            confirmBox = GameManager.CreateConfirmBoxBig(
                tutorialText, overlayPanel,
                () => { },
                () => { },
                () => { },
                0, TutorialBase.fontSize_1, string.Empty
            );

            confirmBox.SetRamka(784, 360, -1, -1, true);
            confirmBox.OffsetRamka(new Vector3(-655.0f, 321.0f, 0.0f));

            confirmBox.blackBG.enabled = false;

            cell = gameLogic.getCell(4, 2);

            maskPos = cell.transform.position
                    + new Vector3(0.0f, 0.0f, 0.0f);

            hudGameplay.SetMaskOverWorldObject(true, maskPos, 210.0f, 210.0f, textureMasks[0]);

            inputController.enabled = true;


            cell.col.enabled = true;
            // Disables the collider of every other gem that has one and returns those gems so they
            // can be restored later.
            wrongGems = gameLogic.GetAllGemsOnBoardByCondition((Gem g) => {
                if (g && g != cell && g.col) {
                    g.col.enabled = false;
                    return true;
                }

                return false;
            });

            wasActionCompleted = false;
            while (!wasActionCompleted) {
                // Exits as soon as the power starts changing a color. This can only follow a tap
                // on the one enabled gem.
                if (powerChangeColor.IsChangingColor()) {
                    wasActionCompleted = true;
                    break;
                }

                yield return null;
            }

            hudGameplay.PanelMaskSet(false, new Rect());

            confirmBox.HideWindow();
            hudGameplay.BlockClickSet(false);

            // Colliders are restored only after the color change has finished and the board is
            // idle.
            while (gameLogic.state != GameLogic.STATE.ST_DONOTHING) {
                yield return null;
            }

            // Return colliders.
            for (int i = 0; i < wrongGems.Count; ++i) {
                cell = wrongGems[i];

                if (cell && cell.col)
                    cell.col.enabled = true;
            }

            // A second pass enables the collider on every gem in the board query, including gems
            // not recorded in wrongGems.
            gameLogic.GetAllGemsOnBoardByCondition((Gem g) => {
                if (g.col)
                    g.col.enabled = true;

                return true;
            });

            yield return new WaitForSeconds(0.5f);

            // Gives back one charge after the tutorial use.
            powerChangeColor.AddCharges(1);
        }

        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;

        gameLogic.allowHint = true;
    }

    IEnumerator State_1_Exit() {
        yield return null;
    }

    /// <summary>
    /// Converts board positions to gems and world positions, disables every collider, animates the
    /// line along the path, and starts the game after 0.1 s with only the first gem enabled. It
    /// returns once the game logic reaches ST_BLOWING.
    /// </summary>
    IEnumerator Do_SelectionFeatherCombo(Vector2[] cellBoardPoses, List<Gem> goodCells) {
        // Initial data.
        bool crystalsMoved = false;

        List<Vector3> cellPoses = new List<Vector3>();
        goodCells = new List<Gem>();
        for (int i = 0; i < cellBoardPoses.Length; ++i) {
            Vector2 boardPos = cellBoardPoses[i];
            goodCells.Add(gameLogic.getCell((int)boardPos.x, (int)boardPos.y));

            cellPoses.Add(goodCells[i].transform.position);
        }

        // Off-path gems lose their colliders inside the predicate while they are being collected.
        List<Gem> wrongCells = gameLogic.GetAllGemsOnBoardByCondition((Gem g) => {
            if (g != null && !goodCells.Contains(g)) {
                if (g.col)
                    g.col.enabled = false;
                return true;
            }

            return false;
        });

        for (int i = 0; i < goodCells.Count; ++i)
            goodCells[i].col.enabled = false;

        lineDrawer.StartMove(cellPoses);

        bool isFeatherMoving = true;

        yield return new WaitForSeconds(0.1f);

        gameLogic.StartGame();

        goodCells[0].col.enabled = true;

        List<Gem> selectedCells = gameLogic.GetSelectedCells();

        Gem cell = null;

        // Do tutorial logic.
        while (!crystalsMoved) {
            // The line animation fades while a selection exists and restarts when the selection
            // count drops to zero.
            if (gameLogic.selectionCount > 0) {
                if (isFeatherMoving) {
                    isFeatherMoving = false;
                    lineDrawer.StopMoveFade();
                }
            }
            else {
                if (!isFeatherMoving) {
                    isFeatherMoving = true;
                    lineDrawer.StartMove();
                }
            }

            if (gameLogic.state == GameLogic.STATE.ST_SELECTING) {
                for (int i = 1; i < goodCells.Count; ++i) {
                    cell = goodCells[i];

                    // Gem i is enabled only when i <= selectedCells.Count. For example, with three
                    // gems selected, gems 1–3 are tappable and the rest are not, so the path must
                    // be followed in order.
                    if (i > selectedCells.Count) {
                        if (cell)
                            cell.col.enabled = false;
                    }
                    else {
                        if (cell)
                            cell.col.enabled = true;
                    }
                }
            }
            else {
                for (int i = 1; i < goodCells.Count; ++i) {
                    cell = goodCells[i];

                    if (cell)
                        cell.col.enabled = false;
                }
            }

            if (gameLogic.state == GameLogic.STATE.ST_BLOWING) {
                crystalsMoved = true;
                break;
            }

            yield return null;
        }

        // The loop never disabled index 0, so only indices from 1 onward need re-enabling.
        for (int i = 1; i < goodCells.Count; ++i) {
            cell = goodCells[i];

            if (cell)
                cell.col.enabled = true;
        }

        for (int i = 0; i < wrongCells.Count; ++i) {
            cell = wrongCells[i];

            if (cell && cell.col)
                cell.col.enabled = true;
        }

        // Makes sure the animation is stopped if the loop ended while it was still running.
        if (isFeatherMoving) {
            isFeatherMoving = false;
            lineDrawer.StopMoveFade();
        }
    }
}

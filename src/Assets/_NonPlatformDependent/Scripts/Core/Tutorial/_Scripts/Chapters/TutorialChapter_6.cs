/*
 * Runs a scripted tutorial that teaches the unicolor and shuffle powers and then returns control
 * to the player. Initialize registers a single always-valid state whose Enter, Update and Exit
 * coroutines the base class drives. Enter locks input, hints and the HUD buttons. Update then
 * walks the steps in a fixed order: wait for the board to go idle, highlight a button or gem with
 * a mask and an info box, enable only the colliders the player may use, and poll each frame until
 * the expected action happens. Do_SelectionFeatherCombo restricts the player to a given path of
 * gems while a line animation shows the route.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialChapter_6 : TutorialChapterBase {

    TutorialState State_1;

    bool wasConfirmBoxOpen = false;

    /// <summary>
    /// Index 1 is used for masks over HUD buttons and index 0 for masks over board gems, so the
    /// array must hold at least two textures before the state runs.
    /// </summary>
    public Texture2D[] textureMasks = new Texture2D[0];

    public TutorialChapter_6() : base() {
    }

    protected override void Initialize() {
        base.Initialize();

        // The three string and id arguments are passed as given, and the four delegates let the
        // base class run this chapter's state.
        State_1 = new TutorialState(0, "State_1", "StartEndless",
            State_1_IsValid, State_1_Enter, State_1_Update, State_1_Exit);

        AddState(State_1);
    }

    bool State_1_IsValid() {
        // The state has no entry condition.
        return true;
    }

    IEnumerator State_1_Enter() {
        // Initial game data.
        gameLogic.uiRamkaGoals.Initialize(currentGamePlay);
        hudGameplay.inGameRamka.Initialize(currentGamePlay);

        wasConfirmBoxOpen = false;

        // Input stays off until the tutorial enables it for a specific step.
        inputController.enabled = false;

        gameLogic.allowHint = false;

        yield return null;

        hudGameplay.powerUnicolor.btn.GetComponent<Collider2D>().enabled = false;
        hudGameplay.powerShuffle.btn.GetComponent<Collider2D>().enabled = false;
        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = false;
    }

    IEnumerator State_1_Update() {
        // No step starts until the game logic reports its idle state.
        while (gameLogic.state != GameLogic.STATE.ST_DONOTHING) {
            yield return null;
        }

        UIRamkaConfirm confirmBox = null;

        bool wasActionCompleted = false;

        inputController.enabled = false;

        Vector3 maskPos = Vector3.zero;

        wasConfirmBoxOpen = false;

        // First attempt to make a match-3.
        {
            Gem cell = null;

            List<Gem> goodGems = new List<Gem>();

            List<Gem> wrongGems = new List<Gem>();

            // Clicks stay blocked while the box and mask are built, and are released after the
            // half-second wait below.
            hudGameplay.BlockClickSet(true);
                hudGameplay.powerUnicolor.btn.GetComponent<Collider2D>().enabled = true;

            string tutorialText = Localization.Get("tutorial_6_1");
            // All three callbacks are empty, so the box closes only through the explicit
            // HideWindow call later.
            confirmBox = GameManager.CreateConfirmBoxBig(
                tutorialText, overlayPanel,
                () => { },
                () => { },
                () => { },
                0, TutorialBase.fontSize_1, string.Empty, 9999999.0f
            );

            confirmBox.blackBG.enabled = false;

            maskPos = hudGameplay.powerUnicolor.transform.position
                    + new Vector3(0.0f, 0.0f, 0.0f);

            hudGameplay.SetMaskOverHUDObject(true, maskPos, 310.0f, 310.0f, textureMasks[1]);

            confirmBox.SetRamka(820, 420, -1, -1, true);
            confirmBox.OffsetRamka(new Vector3(-655.0f, 321.0f, 0.0f));

            PowerUnicolor powerUnicolor = hudGameplay.powerUnicolor as PowerUnicolor;

            yield return new WaitForSeconds(0.5f);

            hudGameplay.BlockClickSet(false);

            wasActionCompleted = false;
            // Polls each frame until the unicolor power becomes the selected power. Clicks are
            // then blocked again so nothing else can be tapped.
            while (!wasActionCompleted) {
                if (gameLogic.selectedPower == powerUnicolor) {
                    wasActionCompleted = true;
                    hudGameplay.BlockClickSet(true);
                }

                yield return null;
            }

            yield return new WaitForSeconds(0.1f);

            cell = gameLogic.getCell(2, 3);

            maskPos = cell.transform.position
                    + new Vector3(0.0f, 0.0f, 0.0f);

            hudGameplay.SetMaskOverWorldObject(true, maskPos, 210.0f, 210.0f, textureMasks[0]);

            inputController.enabled = true;

            // Every other non-null gem has its collider turned off, which leaves the gem from
            // getCell(2, 3) as the only tappable one.
            List<Gem> wrongCells = gameLogic.GetAllGemsOnBoardByCondition((Gem g) => {
                if (g != null && g != cell)
                    return true;

                return false;
            });

            List<Gem> goodCells = new List<Gem>{ cell };

            for (int i = 0; i < wrongCells.Count; ++i) {
                if (wrongCells[i].col)
                    wrongCells[i].col.enabled = false;
            }
            goodCells[0].col.enabled = true;

            // Input is disabled again as soon as the power reports it is changing.
            while (!powerUnicolor.GetIsChanging()) {
                yield return null;
            }

            inputController.enabled = false;

            confirmBox.HideWindow();
            hudGameplay.PanelMaskSet(false, new Rect());

            while (gameLogic.state != GameLogic.STATE.ST_DONOTHING) {
                yield return null;
            }

            // The selection ends once six cells are selected, which matches the six positions
            // passed below. The hook is cleared afterwards so normal play uses the default check.
            gameLogic.customCheckInputEnded = () => gameLogic.GetSelectedCells().Count >= 6;

            hudGameplay.BlockClickSet(true);
                inputController.enabled = true;
            // The float pairs are truncated to ints inside Do_SelectionFeatherCombo before they
            // are passed to getCell.
            yield return StartCoroutine(Do_SelectionFeatherCombo(new Vector2[] {
                new Vector2(0.0f, 1.0f),
                new Vector2(1.0f, 2.0f),
                new Vector2(2.0f, 3.0f),
                new Vector2(3.0f, 3.0f),
                new Vector2(4.0f, 2.0f),
                new Vector2(5.0f, 1.0f)
            }, goodGems));
            inputController.enabled = false;

            gameLogic.customCheckInputEnded = null;

            while (gameLogic.state != GameLogic.STATE.ST_DONOTHING) {
                yield return null;
            }

            // Gives back the colliders removed for the unicolor step, now that the board is idle
            // again.
            for (int i = 0; i < wrongCells.Count; ++i) {
                if (wrongCells[i].col)
                    wrongCells[i].col.enabled = true;
            }


            yield return new WaitForSeconds(0.5f);

            for (int i = 0; i < wrongCells.Count; ++i) {
                if (wrongCells[i].col)
                    wrongCells[i].col.enabled = true;
            }

            // The shuffle step repeats the unicolor pattern: enable the button, show a box, put a
            // mask over the button, and wait for it to be selected.
            hudGameplay.powerShuffle.btn.GetComponent<Collider2D>().enabled = true;
            tutorialText = Localization.Get("tutorial_6_2");
            confirmBox = GameManager.CreateConfirmBoxBig(
                tutorialText, overlayPanel,
                () => { },
                () => { },
                () => { },
                0, TutorialBase.fontSize_1, string.Empty, 9999999.0f
            );

            confirmBox.blackBG.enabled = false;

            maskPos = hudGameplay.powerShuffle.transform.position
                    + new Vector3(0.0f, 0.0f, 0.0f);

            hudGameplay.SetMaskOverHUDObject(true, maskPos, 310.0f, 310.0f, textureMasks[1]);

            confirmBox.SetRamka(784, 360, -1, -1, true);
            confirmBox.OffsetRamka(new Vector3(-655.0f, 321.0f, 0.0f));

            PowerupShuffle powerShuffle = hudGameplay.powerShuffle as PowerupShuffle;

            yield return new WaitForSeconds(0.5f);

            hudGameplay.BlockClickSet(false);
            wasActionCompleted = false;
            while (!wasActionCompleted) {
                if (gameLogic.selectedPower == powerShuffle) {
                    wasActionCompleted = true;
                    hudGameplay.BlockClickSet(true);
                }

                yield return null;
            }

            // Unlike the unicolor step, no board target follows, so the box and mask are removed
            // as soon as shuffle is selected.
            confirmBox.HideWindow();
            hudGameplay.PanelMaskSet(false, new Rect());
            hudGameplay.BlockClickSet(false);

            yield return new WaitForSeconds(0.5f);

            // Adds one charge back to each power after the player has used it in the tutorial.
            powerShuffle.AddCharges(1);
            powerUnicolor.AddCharges(1);

            inputController.enabled = true;
        }

        // The pause button and hints stay off until every step is done.
        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;

        gameLogic.allowHint = true;
    }

    IEnumerator State_1_Exit() {
        yield return null;
    }

    /// <summary>
    /// Converts board positions to gems and their world positions, disables all colliders, and
    /// starts the line animation along the path. After 0.1 s it calls StartGame and enables only
    /// the first gem. Each frame, when selecting, gem i is tappable only if i &lt;=
    /// selectedCells.Count, so the path grows strictly in order: with two gems selected, gems 1 and
    /// 2 are enabled and gems 3–5 are not. The method ends on ST_BLOWING.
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

        // The predicate disables colliders as a side effect while collecting the gems, so off-path
        // gems are untouchable from this point.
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
            if (gameLogic.selectionCount > 0) {
                // The animation fades out while a selection is in progress and restarts when the
                // selection is emptied, so the hint shows only while the player is idle.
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
                // Outside ST_SELECTING only the first gem stays enabled, so any new selection must
                // start at the path's head.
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

        // Starts at 1 because the first gem's collider was never turned off inside the loop.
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

        // Stops the animation if it was still running when the loop ended.
        if (isFeatherMoving) {
            isFeatherMoving = false;
            lineDrawer.StopMoveFade();
        }
    }
}

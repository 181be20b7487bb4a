/*
 * Lets the player pick two movable, destroyable gems and swap their board positions, spending one
 * charge. Entering Working sets the other powerups to Inactive, clears the selection and puts the
 * game into ST_POWER_WORKING. ClickedGem toggles gems in and out of the selection and does the
 * swap once two are held. State_Working_Update then waits until both gems stop moving, returns the
 * game to ST_CHECK_GAME and leaves Working. Pressing the button again before a swap starts cancels
 * the power without spending a charge.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerSwap : PowerupBase {
	private GameLogic gameLogic;

	private Gem curClicked;
	/// <summary>
	/// Holds at most two gems; the pick order decides which one is gemA (index 0) and which is
	/// gemB.
	/// </summary>
	private List<Gem> selectedGems = new List<Gem> ();
	/// <summary>
	/// Set once the swap starts, so further gem clicks and cancelling through the button are
	/// ignored until the moved gems settle.
	/// </summary>
	private bool processing;

	public List<Gem> GetSelectedGems() {
		return selectedGems;
	}

	void Awake () {
		fsm.SetState (EPowerStates.Ready, false);
	}

	void Start () {
		if (gameLogic == null) {
			gameLogic = GameObject.FindObjectOfType<GameLogic> ();
		}
	}

	//ST_POWER_WORKING
	public void State_Working_Enter () {
		powerLogic.SetInactiveOthers (this);
		processing = false;
		// Entering clears the selection, so a power re-entered after a cancel starts with nothing
		// picked.
		selectedGems.Clear();
		curClicked = null;
		gameLogic.state = GameLogic.STATE.ST_POWER_WORKING;
		gameLogic.SaturateAllDestroyable (true);
	}
	public override void ClickedGem (Gem clickedCell) {
		base.ClickedGem (clickedCell);
		// Clicks count only while this power is in Working; in any other state only the base
		// handler runs.
		if (fsm.currentState == EPowerStates.Working) {
			if (processing) { return;}
			if (!clickedCell.IsDestroyable () || !clickedCell.IsMoveAble()) { return; }
			if (!selectedGems.Contains (clickedCell) && clickedCell != null) {
				// While two gems are held, a third distinct gem is ignored; clicking a gem already
				// held deselects it instead.
				if (selectedGems.Count < 2) {					
					clickedCell.SetBackground (true);
					selectedGems.Add (clickedCell);
				}
			} else if (selectedGems.Contains(clickedCell) ) {
				clickedCell.SetBackground (false);
				selectedGems.Remove (clickedCell);
			}
			if (selectedGems.Count >= 2 && !processing) {
				Debug.Log ("Use");
				// Use spends the charge here, not when the power is opened. For example, with 1
				// charge Use drops it to 0 and disables the button, and the update step later
				// chooses NoCharges.
				Use ();
				processing = true;
				//wykonanie zamian
				Gem gemA = selectedGems [0];
				Gem gemB = selectedGems [1];

				// A's cell is copied before A moves, so B can be sent to A's old cell. For
				// example, with A at (2,3) and B at (2,4), A is moved to and stored at (2,4), then
				// B goes to the saved (2,3).
				Vector2 temp = new Vector2 (gemA.X, gemA.Y);
				gemA.ChangePos (gemB.X, gemB.Y);
				gameLogic.BoardArr [gemB.X, gemB.Y] = gemA;
				gemB.ChangePos ((int)temp.x, (int)temp.y);
				gameLogic.BoardArr [(int)temp.x, (int)temp.y] = gemB;
				foreach (Gem g in selectedGems) {
					g.SetBackground (false);
				}
				// Drops the board-wide highlight now that the pair is fixed.
				gameLogic.SaturateAllDestroyable (false);
			}
		}
	}
	public void State_Working_Update () {
		if (processing) {
			bool isAllStop = true;
			Gem g = null;
			// If any selected gem is still moving, the power stays in Working for another frame.
			for (int x = 0; x < selectedGems.Count;x++) {
				g = selectedGems [x];
				if (g.Move) {
					isAllStop = false;
					break;
				}
			}
			if (isAllStop) {
				// EndMove runs on both gems only after neither is moving.
				for (int x = 0; x < selectedGems.Count;x++) {
					g = selectedGems [x];
					g.EndMove ();
				}
				gameLogic.state = GameLogic.STATE.ST_CHECK_GAME;
				if (HasCharges ()) {
					fsm.SetState (EPowerStates.Ready, false);
				} else {
					fsm.SetState (EPowerStates.NoCharges, false);
				}
			}
		}
	}
	public void State_Working_Exit () {
		// Runs on both finish and cancel: it clears highlights and saturation, then returns the
		// other powerups to Ready or NoCharges based on their charges.
		foreach (Gem g in selectedGems) {
			g.SetBackground (false);
		}
		curClicked = null;
		gameLogic.SaturateAllDestroyable (false);
		powerLogic.SetProperStates (this);
	}
	void Update () {
		fsm.Update ();
	}

	void OnClick() {
		if (gameLogic.IsEndGame ()) { return; }
		// The button starts the power only while the game is idle. A second press while Working
		// cancels it, unless a swap is already processing.
		if (gameLogic.state == GameLogic.STATE.ST_DONOTHING) {
			MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn ();
			gameLogic.selectedPower = this;
			if (fsm.currentState == EPowerStates.Ready) {
				if (HasCharges ()) {
					fsm.SetState (EPowerStates.Working, false);
				} else {
					fsm.SetState (EPowerStates.NoCharges, false);
				}
			}
		} else if (gameLogic.state == GameLogic.STATE.ST_POWER_WORKING && fsm.currentState == EPowerStates.Working) {
			MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn ();
			if (processing) {return; }
			if (HasCharges ()) {
				fsm.SetState (EPowerStates.Ready, false);
			} else {
				fsm.SetState (EPowerStates.NoCharges, false);
			}
			gameLogic.state = GameLogic.STATE.ST_CHECK_GAME;
		}
	}
}

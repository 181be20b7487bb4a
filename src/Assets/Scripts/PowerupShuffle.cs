/*
 * Shuffles the whole board with one press of the button. OnClick spends the charge with Use before
 * entering Working, so a failed Use goes straight to NoCharges. Entering Working plays the sound,
 * sets the other powers to Inactive and starts ShuffleAll. The update step waits until Shuffling
 * reports false, then sets ST_CHECK_GAME and returns to Ready or NoCharges. OnClick acts only in
 * ST_DONOTHING, so there is no cancel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupShuffle : PowerupBase {
	private GameLogic gameLogic;
	private List<Gem> gemsToShuffle = new List<Gem> ();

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
		MonoBehaviourSingleton<SndManager>.Instance.PlayPowerShuffling ();
		powerLogic.SetInactiveOthers (this);
		if (gameLogic.ShuffleAll ()) {
			gameLogic.state = GameLogic.STATE.ST_POWER_WORKING;
		} else {
			gameLogic.state = GameLogic.STATE.ST_POWER_WORKING;
		}
	}
	public void State_Working_Update () {
		// Checked every frame, so if the shuffle has already ended, the power leaves Working on
		// its first update.
		bool canEnd = !gameLogic.Shuffling ();
		if (canEnd) {
			gameLogic.state = GameLogic.STATE.ST_CHECK_GAME;
			if (HasCharges ()) {
				fsm.SetState (EPowerStates.Ready, false);
			} else {
				fsm.SetState (EPowerStates.NoCharges, false);
			}
		}
	}
	public void State_Working_Exit () {
		powerLogic.SetProperStates (this);
	}
	void Update () {
		fsm.Update ();
	}

	void OnClick() {
		if (gameLogic.IsEndGame ()) { return; }
		if (gameLogic.state == GameLogic.STATE.ST_DONOTHING) {
			gameLogic.selectedPower = this;
			if (fsm.currentState == EPowerStates.Ready) {
				if (Use ()) {
					fsm.SetState (EPowerStates.Working, false);
				} else {
					fsm.SetState (EPowerStates.NoCharges, false);
				}
			}
		}
	}
}

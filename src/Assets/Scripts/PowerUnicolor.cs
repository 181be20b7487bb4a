/*
 * Turns one clicked gem into a T_UNICOLOR gem. On entering Working it collects every destroyable
 * gem that is neither T_COLORFUL nor T_UNICOLOR and saturates each as a target. A valid click
 * spends a charge, restores the targets' look and starts the blow effect. State_Working_Update
 * then adds the unicolor gem at that cell after 0.1 s, and after 0.5 s ends the power and sets
 * ST_CHECK_GAME. A click on an invalid gem, or a second press of the button, cancels without
 * spending a charge.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUnicolor : PowerupBase {
	private GameLogic gameLogic;
	private Gem curClicked;
	/// <summary>
	/// True from a valid click until the timer ends; it stops another click from starting a second
	/// change.
	/// </summary>
	private bool isChanging;

	/// <summary>
	/// Target cell, set to null once the new gem is placed so the gem is added only once.
	/// </summary>
	private Gem gemToChange;
	private Gem addedGem;
	/// <summary>
	/// Seconds since the valid click; the update step measures both of its deadlines against it.
	/// </summary>
	private float changingTimer;
	private List<Gem> possibleGems = new List<Gem> ();
	public bool GetIsChanging() {
		return isChanging;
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
		curClicked = null;
		gameLogic.state = GameLogic.STATE.ST_POWER_WORKING;
		// The predicate filters and also has a side effect: each gem that passes gets
		// EnableSaturate as it is tested, so the highlighted gems and the list always match.
		possibleGems = gameLogic.GetAllGemsOnBoardByCondition (delegate(Gem g) {
			if (g != null && g.IsDestroyable()) {
				if (g.Type !=  Gem.TYPE.T_COLORFUL && g.Type != Gem.TYPE.T_UNICOLOR) {
					g.EnableSaturate();
					return true;									
				}
			}
			return false;
		});
		isChanging = false;
		changingTimer = 0;
		gemToChange = null;
		addedGem = null;
		powerLogic.SetInactiveOthers (this);
	}
	public override void ClickedGem (Gem clickedCell) {
		base.ClickedGem (clickedCell);
		if (fsm.currentState == EPowerStates.Working) {
			if (clickedCell != null) {
				if (clickedCell.IsDestroyable () && clickedCell.Type != Gem.TYPE.T_UNICOLOR && clickedCell.Type != Gem.TYPE.T_COLORFUL && !isChanging) {
					isChanging = true;
					//przescie napierw jakis unicolor do tego pola
					gemToChange = clickedCell;
					Use ();
					// The targets go back to their basic look at once, and the list is cleared so
					// Exit has nothing left to restore.
					foreach (Gem g in possibleGems) {
						g.EnableBasic ();
					}
					possibleGems.Clear ();
					gameLogic.blowScreenEffect.PlayBlow (clickedCell.transform.position);
					gameLogic.blowScreenEffect.autoPlay = true;
				}
				// With isChanging still false here, the click was on an invalid gem, so the power
				// is cancelled and no charge is spent.
				if (!isChanging) {
					if (HasCharges ()) {
						fsm.SetState (EPowerStates.Ready, false);
					} else {
						fsm.SetState (EPowerStates.NoCharges, false);
					}
					foreach (Gem g in possibleGems) {
						g.EnableBasic ();
						g.SetBackground (false);
					}
					possibleGems.Clear ();
					gameLogic.state = GameLogic.STATE.ST_CHECK_GAME;
				}
			}
		}
	}
	public void State_Working_Update () {
		// If the game ends mid-power, Working is left right away without placing the gem.
		if (gameLogic.IsEndGame ()) {
			if (HasCharges ()) {
				fsm.SetState (EPowerStates.Ready, false);
			} else {
				fsm.SetState (EPowerStates.NoCharges, false);
			}
		} else {
			if (isChanging) {
				// At 60 fps the gem is placed around the 7th frame, once the timer passes 0.1 s,
				// and the power ends around the 31st frame, once it passes 0.5 s.
				changingTimer += Time.deltaTime;
				if (changingTimer > 0.1f) {
					if (gemToChange != null){
						addedGem = gameLogic.AddGemOnBoard(gemToChange.X, gemToChange.Y, Gem.TYPE.T_UNICOLOR);
						gemToChange = null;
					}
				}
				if (changingTimer > 0.5f) {
					changingTimer = 0;
					// Stops the auto-play of the blow effect that ClickedGem switched on.
					gameLogic.blowScreenEffect.autoPlay = false;
					if (HasCharges ()) {
						fsm.SetState (EPowerStates.Ready, false);
					} else {
						fsm.SetState (EPowerStates.NoCharges, false);
					}
					gameLogic.state = GameLogic.STATE.ST_CHECK_GAME;
				}
			}
		}
	}
	public void State_Working_Exit () {
		if (curClicked != null) {
			curClicked.SetBackground (false);
		}
		curClicked = null;
		isChanging = false;
		// Restores targets still highlighted if Working ends before any valid click, for example
		// at game end.
		foreach (Gem g in possibleGems) {
			g.EnableBasic ();
		}
		possibleGems.Clear ();
		changingTimer = 0f;
		gemToChange = null;
		addedGem = null;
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

				if (HasCharges ()) {
					MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn ();
					fsm.SetState (EPowerStates.Working, false);
				} else {
					fsm.SetState (EPowerStates.NoCharges, false);
				}
			}
		} else if (gameLogic.state == GameLogic.STATE.ST_POWER_WORKING && fsm.currentState == EPowerStates.Working) {
			MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn ();
			// Cancel path: removes saturation and returns the game to ST_CHECK_GAME.
			gameLogic.SaturateAllDestroyable (false);
			if (HasCharges ()) {
				fsm.SetState (EPowerStates.Ready, false);
			} else {
				fsm.SetState (EPowerStates.NoCharges, false);
			}
			gameLogic.state = GameLogic.STATE.ST_CHECK_GAME;			
		}
	}
}

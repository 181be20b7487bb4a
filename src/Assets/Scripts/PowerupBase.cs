/*
 * Base for the power-up buttons. It holds the charge count, the state machine over EPowerStates,
 * and the button, label and glow that it keeps in step with the charges. SetCharges is where a new
 * count updates the label, the button and the Ready/NoCharges state; Init and AddCharges both go
 * through it. Subclasses call Use to spend a charge. The OnEnter methods restyle the button for
 * each state.
 */
using UnityEngine;
using FSM_LIB;
using EnumExtensions;

public class PowerupBase : MonoBehaviour {
	[System.Serializable] public class PowerState : SimpleState<PowerupBase.EPowerStates> { }
	[System.Serializable] public class PowerFSM : SimpleFSM<PowerupBase.EPowerStates, PowerupBase.PowerState> { }

	public enum EPowerStates
	{
		None,
		Ready,
		Working,
		Pending,
		NoCharges,
		Inactive
	}

	public ESpecialPower powerType;
	public UIButton btn;
	public UILabel label;
	public GameObject glow;

	[HideInInspector] public PowerupsLogic powerLogic;

	public PowerFSM fsm = new PowerFSM();
	public Color FontColor = new Color(57.0f/255.0f, 44.0f/255.0f, 22.0f/255.0f);

	/// <summary>
	/// The starting value of 5 holds only until Init replaces it.
	/// </summary>
	private int charges = 5;
	public int GetCharges() {
		return charges;
	}
	public virtual void Init(int charges) {
		SetCharges (charges);
		if (HasCharges ()) {
			// SetCharges moves only NoCharges to Ready, so Init also lifts states such as Inactive
			// or Working to Ready.
			if (fsm.currentState != EPowerStates.Ready) {
				fsm.SetState (EPowerStates.Ready, false);
			}
		} else {
			if (fsm.currentState != EPowerStates.NoCharges) {
				fsm.SetState (EPowerStates.NoCharges, false);
			}
		}
	}
	/// <summary>
	/// On success Use fires the PowerUsed event, decrements the count, records the type in
	/// powersUsed and disables the button at zero. With no charges it returns false and changes
	/// nothing. It never changes the state, so callers pick Ready or NoCharges themselves.
	/// </summary>
	public virtual bool Use() {
		if (charges > 0) {
			EventManager.Trigger_OnGameplayEvent_PowerUsed (GameLogic.Instance, new PowerSpecialArgs (this, 1));
			charges--;
			GameLogic.Instance.powersUsed.Add (powerType);
			if (charges <= 0 && btn.isEnabled) {
				btn.isEnabled = false;
			}
			label.text = charges.ToString ();
			return true;
		} else {
			return false;
		}
	}
	public virtual void AddCharges(int value) {
		// value may be negative. For example, with 1 charge, AddCharges(-1) gives SetCharges(0),
		// which disables the button and enters NoCharges.
		SetCharges (charges + value);
	}
	public virtual void SetCharges(int value) {
		charges = value;
		// The label is rewritten only for a positive count; at zero or below it is left as it was.
		if (charges > 0) {
			label.text = charges.ToString ();
			if (!btn.isEnabled) {
				btn.isEnabled = true;
			}
			if (fsm.currentState == EPowerStates.NoCharges) {
				fsm.SetState (EPowerStates.Ready, false);
			}
		} else {
			if (btn.isEnabled) {
				btn.isEnabled = false;
			}
			if (fsm.currentState != EPowerStates.NoCharges) {
				fsm.SetState (EPowerStates.NoCharges, false);
			}
		}
	}
	public virtual bool HasCharges() {
		return charges > 0;
	}


	public virtual void ClickedGem(Gem clickedCell) {}
	public void EnableGlow() {
		if (glow) {
			glow.SetActive (true);
		}
	}
	public void DisableGlow() {
		if (glow) {
			glow.SetActive (false);
		}
	}
	/// <summary>
	/// Unlike Init, this sets the state even when it is already current.
	/// </summary>
	public void SetProperState() {
		if (HasCharges ()) {
			fsm.SetState (EPowerStates.Ready, false);
		} else {
			fsm.SetState (EPowerStates.NoCharges, false);
		}
	}

	public virtual void OnEnterReady () {
		btn.isEnabled = true;
		DisableGlow ();
		label.color = FontColor;
	}
	public virtual void OnEnterNoCharges () {
		btn.isEnabled = false;
		DisableGlow ();
		label.color = Color.black;
		// With no charges left, the label shows "x" instead of a number.
		label.text = "x";
	}
	public virtual void OnEnterInactive () {
		btn.isEnabled = false;
		DisableGlow ();
		label.color = Color.black;
	}
}

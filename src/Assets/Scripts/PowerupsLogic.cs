/*
 * Owns the array of power-up components and coordinates them. GetPowerup maps each ESpecialPower
 * to a fixed array slot. It also sets each power's charges from either a saved PowerupInfo list or
 * the player resources, and reports the charges back as PowerupInfo entries and as score. It
 * switches the other powers to Inactive while one works, and back afterwards. Init and reporting
 * dispatch on the concrete class, but GetPowerup depends on the order of the array.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupsLogic : MonoBehaviour {
	public PowerupBase[] powerups = new PowerupBase[0];
	private GameLogic gameLogic;

	private GameResources gameResources;

	private bool wasInit;
	void Awake () {
	}

	void Start () {
	}

	public PowerupBase GetPowerup(ESpecialPower powerType) {
		// The expected slot order is 0 RemoveOne, 1 Swap, 2 ChangeColor, 3 Unicolor, 4 Shuffle.
		// Any other type returns null, and an array shorter than five throws when a higher slot is
		// asked for.
		switch (powerType) {
		case ESpecialPower.Swap:
			return powerups [1];				
		case ESpecialPower.Shuffle:
			return powerups [4];
		case ESpecialPower.RemoveOne:
			return powerups [0];
		case ESpecialPower.ChangeColor:
			return powerups [2];
		case ESpecialPower.Unicolor:
			return powerups [3];
		}
		return null;
	}

	public void InitializePowerups (List<PowerupInfo> powerupInfos) {
		wasInit = true;
		if (gameLogic == null) {
			gameLogic = GameLogic.Instance;
		}
		// Sets the powerLogic back-reference that the powers' Working enter and exit methods call
		// into. A type missing from the list gets Init(0); if the list has duplicates, Find
		// returns the first.
		foreach (PowerupBase power in powerups) {
			power.powerLogic = this;
			if (power as PowerSwap != null) {
				PowerupInfo existing = powerupInfos.Find (delegate(PowerupInfo p) {
					return p.type == ESpecialPower.Swap;
				});
				if (existing != null) {
					power.Init (existing.value);
				} else {
					power.Init (0);
				}
			} else if (power as PowerupShuffle != null) {
				PowerupInfo existing = powerupInfos.Find (delegate(PowerupInfo p) {
					return p.type == ESpecialPower.Shuffle;
				});
				if (existing != null) {
					power.Init (existing.value);
				} else {
					power.Init (0);	
				}
			} else if (power as PowerRemoveOne != null) {
				PowerupInfo existing = powerupInfos.Find (delegate(PowerupInfo p) {
					return p.type == ESpecialPower.RemoveOne;
				});
				if (existing != null) {
					power.Init (existing.value);
				} else {
					power.Init (0);
				}
			} else if (power as PowerChangeColor != null) {
				PowerupInfo existing = powerupInfos.Find (delegate(PowerupInfo p) {
					return p.type == ESpecialPower.ChangeColor;
				});
				if (existing != null) {
					power.Init (existing.value);
				} else {
					power.Init (0);
				}
			} else if (power as PowerUnicolor != null) {
				PowerupInfo existing = powerupInfos.Find (delegate(PowerupInfo p) {
					return p.type == ESpecialPower.Unicolor;
				});
				if (existing != null) {
					power.Init (existing.value);
				} else {
					power.Init (0);
				}
			}
		}
	}
	public void InitializePowerupsFromResources() {
		wasInit = true;
		gameResources = GameManager.Instance.gameResources;
		if (gameLogic == null) {
			gameLogic = GameLogic.Instance;
		}
		// Works like InitializePowerups, but the counts come from GameManager's player resources.
		foreach (PowerupBase power in powerups) {
			power.powerLogic = this;
			if (power as PowerSwap != null) {
				power.Init (gameResources.playerResources.powerSwap);
			} else if (power as PowerupShuffle != null) {
				power.Init (gameResources.playerResources.powerShuffle);
			} else if (power as PowerRemoveOne != null) {
				power.Init (gameResources.playerResources.powerRemoveOne);
			} else if (power as PowerChangeColor != null) {
				power.Init (gameResources.playerResources.powerChangeColor);
			} else if (power as PowerUnicolor != null) {
				power.Init (gameResources.playerResources.powerUnicolor);
			}
		}
	}

	public List<PowerupInfo> GetPowerInfos() {
		List<PowerupInfo> powerInfos = new List<PowerupInfo> ();
		// Adds one entry per recognised power, in array order; any other PowerupBase subclass is
		// skipped.
		for (int x = 0;x < powerups.Length;x++) {
			PowerupBase power = powerups [x];
			if (power as PowerSwap != null) {
				powerInfos.Add (new PowerupInfo (ESpecialPower.Swap, power.GetCharges ()));
			} else if (power as PowerupShuffle != null) {
				powerInfos.Add (new PowerupInfo (ESpecialPower.Shuffle, power.GetCharges ()));
			} else if (power as PowerRemoveOne != null) {
				powerInfos.Add (new PowerupInfo (ESpecialPower.RemoveOne, power.GetCharges ()));
			} else if (power as PowerChangeColor != null) {
				powerInfos.Add (new PowerupInfo (ESpecialPower.ChangeColor, power.GetCharges ()));
			} else if (power as PowerUnicolor != null) {
				powerInfos.Add (new PowerupInfo (ESpecialPower.Unicolor, power.GetCharges ()));
			}
		}
		return powerInfos;
	}
	public int GetPowerScores() {
		int powerScores = 0;
		List<PowerupInfo> powerInfos = GetPowerInfos ();
		for (int x = 0; x < powerInfos.Count; x++) {
			// For example, charges of 2, 0, 1, 3 and 0 give 6 × POWERUP_SCORE.
			powerScores += powerInfos[x].value * GameLogic.POWERUP_SCORE;
		}
		return powerScores;
	}
	public void AddPowerCharges_Hack() {
		foreach (PowerupBase p in powerups) {
			p.AddCharges (1);
		}
	}
	/// <summary>
	/// With the default null every power goes Inactive; otherwise all powers except the one
	/// selected do.
	/// </summary>
	public void SetInactiveOthers(PowerupBase powerSelected = null) {
		foreach (PowerupBase p in powerups) {
			if (p != powerSelected) {
				p.fsm.SetState (PowerupBase.EPowerStates.Inactive, false);
			}
		}
	}
	public void SetProperStates(PowerupBase exclude) {
		foreach (PowerupBase p in powerups) {
			// SetProperState chooses Ready or NoCharges by charge count; the excluded power sets
			// its own state.
			if (p != exclude) {
				p.SetProperState ();
			}
		}
	}
}

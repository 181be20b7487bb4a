/*
 * A serializable pair of a power type and a number; PowerupsLogic uses the number as the charge
 * count when it loads and reports powers.
 */
using UnityEngine;

[System.Serializable] public class PowerupInfo {
	public ESpecialPower type;
	public int value;
	public PowerupInfo() {}
	public PowerupInfo(ESpecialPower type, int value) {
		this.type = type;
		this.value = value;
	}
}

/*
 * Drives the shared static SATURATE_VALUE as a pulse between 0 and 1 while enabled. StartSaturate
 * resets it to 0 and rising. At speed 2, one rise and fall takes about one second. The value can
 * overshoot past 1 or below 0 by one frame's step before it turns.
 */
using UnityEngine;

public class SaturateLogic : MonoBehaviour {
	private bool isSaturate;
	private float saturateSpd = 2f;
	private bool saturateUp = true;
	public static float SATURATE_VALUE = 0;

	public void StartSaturate(bool enable) {
		isSaturate = enable;
		saturateUp = true;
		SATURATE_VALUE = 0;
	}

	void LateUpdate () {
		if (isSaturate) {
			if (saturateUp) {
				SATURATE_VALUE += Time.deltaTime * saturateSpd;
				if (SATURATE_VALUE >= 1) {
					saturateUp = false;
				}
			} else {
				SATURATE_VALUE -= Time.deltaTime * saturateSpd;
				if (SATURATE_VALUE <= 0) {
					saturateUp = true;
				}
			}
		}
	}
}

/*
 * Flies an icon from a power-up button to the in-game score and turns the power's charges into
 * points. CreateKometa spawns a hidden child of prefab at the button, picks its sprite by power
 * type and starts Do_KometaMove. The coroutine waits, shows the icon, removes one charge and moves
 * it along curve with a sine arc. It then adds the score and waits out the detached particle
 * system. IsFinished turns true once every spawned object has been removed from komety.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerupsKomety : MonoBehaviour {
	public GameObject prefab;
	public Sprite[] sprites = new Sprite[0];

	public List<GameObject> komety = new List<GameObject>();

	public float duration = 1f;
	public float spin = 1f;
	public float rndAddSpin = 0.5f;
	public bool test;
	public AnimationCurve curve;
	public void CreateKometa(ESpecialPower powerType, float wait = 0, int spinDir = 1) {
		PowerupBase powerup = GameLogic.Instance.powerLogic.GetPowerup(powerType);
		Vector3 startPos = powerup.transform.position;
		GameObject kometa = NGUITools.AddChild (gameObject, prefab);
		komety.Add (kometa);
		kometa.transform.position = startPos;
		// Sprites are indexed by enum value minus one, so power value 1 uses sprites[0]; the array
		// needs an entry for each type used.
		kometa.GetComponent<UI2DSprite> ().sprite2D = sprites [(int)powerType - 1];
		kometa.gameObject.SetActive (false);
		StartCoroutine (Do_KometaMove (kometa, powerup, wait, spinDir));
	}
	void Update () {
		if (test) {
			test = false;
			TestKometa ();
		}
	}
	[ContextMenu("Test")] void TestKometa() {
		for (int x = 0; x < 5;x++) {
			// Staggers the five test flights at 0.15 s, 0.30 s and so on up to 0.75 s.
			CreateKometa ((ESpecialPower)(x + 1), (x + 1) * 0.15f, 1);
		}
	}
	IEnumerator Do_KometaMove(GameObject kometa, PowerupBase power, float wait = 0, int spinDir = 1) {
		if (wait > 0) {
			yield return new WaitForSeconds (wait);
		}
		kometa.SetActive (true);
		MonoBehaviourSingleton<SndManager>.Instance.PlaySpecialGem ();
		Vector3 startPos = power.transform.position;
		Vector3 endPos = HUDGameplay.Instance.inGameUIScore.transform.position + new Vector3 (-0.07f, 0.07f, 0);
		// Charges are read before the decrement. For example, with 3 charges the score gains 3 ×
		// POWERUP_SCORE, while the power drops to 2.
		int charges = power.GetCharges ();
		power.AddCharges (-1);
		float distSQ = (endPos - startPos).sqrMagnitude;
		Transform komT = kometa.transform;
		float t = 0;
		Vector3 newPos = komT.position;
		float rndVal = (rndAddSpin * Random.value);
		// t gains deltaTime/duration each frame, so t reaches 1 after duration seconds. The lift
		// spinDir*(spin+rndVal)*sin(pi*val) is zero at val 0 and 1 and peaks at 0.5; with spin 1
		// and rndVal 0.2 that peak is 1.2 units.
		while (distSQ > 0.01f) {
			float val = curve.Evaluate (t);
			newPos = Vector3.Lerp (startPos, endPos, val);
			komT.position = newPos + new Vector3(0, spinDir * (spin + rndVal) * Mathf.Sin(Mathf.PI * val), 0);
			distSQ = (endPos - komT.position).sqrMagnitude;
			t += Time.deltaTime / duration;
			yield return null;
		}
		HUDGameplay.Instance.inGameUIScore.AddScore (charges * GameLogic.POWERUP_SCORE);
		HUDGameplay.Instance.inGameUIScore.UpdateScoreLabel (true);
		// The particle system is detached before the icon is destroyed, so it can finish playing.
		// It is destroyed once IsAlive reports false.
		ParticleSystem ps = komT.FindChild ("PS").GetComponent<ParticleSystem> ();
		ps.Stop ();
		ps.transform.parent = komT.parent;
		yield return null;
		// The icon leaves komety before it is destroyed, so IsFinished can turn true while the
		// particles are still fading.
		komety.Remove (kometa);
		Destroy (kometa);
		while (ps.IsAlive (true)) {
			yield return null;
		}
		Destroy (ps.gameObject);
	}
	public bool IsFinished() {
		return komety.Count <= 0;
	}
}

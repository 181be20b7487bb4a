/*
 * Fades the AudioSource's volume down by one per second from its starting value, destroying the
 * object once it reaches zero.
 */
using UnityEngine;

public class MuteSound : MonoBehaviour {
	private AudioSource audio;

	private float volume = 1f;


	private void Awake() {
		audio = GetComponent<AudioSource>();
		volume = audio.volume;
	}

	private void Update() {
		volume -= Time.deltaTime;
		audio.volume = volume;

		if(volume <= 0f) {
			Destroy(gameObject);
		}
	}
}

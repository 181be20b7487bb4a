/*
 * Fades an AudioSource's volume toward a target, then removes itself and stops the audio if fading
 * down. Lunch must be called before the first Update, since it fetches the source.
 */
using UnityEngine;

public class VolumeChange : MonoBehaviour {

	AudioSource audio;

	float cnt=0;
	float from, to;
	bool up;
	public float speed = 2;
	public float delay = -1;

	public VolumeChange Lunch(bool upV, float vol, float speed=2) {
		audio = GetComponent<AudioSource>();
		from = audio.volume;
		cnt = 0;
		up = upV;
		to = vol;
		this.speed = speed;
		return this;
	}

	public VolumeChange SetDelay(float delay) {
		this.delay = delay;
		return this;
	}

	public VolumeChange SetVolume(float vol) {
		to = vol;
		return this;
	}

	void Update () {
		if(delay > 0)
			delay -= Time.deltaTime;
		else {
			// cnt reaches 1 after 1/speed seconds: with speed 2, fading from 1 to 0, volume is 0.6
			// after 0.2 s.
			cnt += Time.deltaTime * speed;
			audio.volume = Mathf.Lerp(from, to, cnt);	

			if(Mathf.Abs(audio.volume - to) < 0.05f) {
				audio.volume = to;
				if(!up)
					audio.Stop();
				Destroy(this);
			}	
		}
	}

	public bool IsUpVol() {
		return up;
	}
}

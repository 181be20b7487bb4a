/*
 * Shows or hides a target object from a condition polled every frame, or every updateTime seconds,
 * while this component is enabled. Showing enables the animator and plays it from the start; each
 * OnFinishWiggle call stops it and schedules it to resume after a random delay.
 */
using UnityEngine;

public class Wykrzyknik : MonoBehaviour {
	public GameObject go;
	public Animator anim;

	public System.Func<bool> condition;
	private float lastTime;
	public float updateTime = -1f;


	private void Awake() {
		Hide();
	}

	private void OnEnable() {
		StartCoroutine("Do_Check");
	}

	private void OnDisable() {
		StopCoroutine("Do_Check");
	}
	
	
	public void Show() {
		if(!go.activeSelf) {
			go.SetActive(true);
			if(anim && !anim.enabled) {
				anim.enabled = true;
				anim.Play(0);
			}
		}
	}
	
	public void Hide() {
		if(go.activeSelf) {
			go.SetActive(false);
			if(anim && anim.enabled) {
				anim.enabled = false;
			}
		}
	}
	
	
	private System.Collections.IEnumerator Do_Check() {
		while(true) {
			
			if(condition != null) {
				if(condition()) {
					Show();
				}
				else {
					Hide();
				}
			}
			
			if(updateTime > 0f) {
				yield return new WaitForSeconds(updateTime);
			}
			else {
				yield return null;
			}
		}
	}
	
	
	public void OnFinishWiggle() {
		if(anim && anim.enabled) {
			anim.enabled = false;
		}

		if(go.activeSelf) {
			float time = 0f;
			// A previous delay under 0.2 seconds, including a negative one from the wider range,
			// forces the next delay into 0.5 to 4 seconds, so quick replays don't follow each
			// other.
			if(lastTime < 0.2f) {
				time = Random.Range(0.5f, 4f);
			}
			else {
				time = Random.Range(-2f, 4f);
			}
			
			lastTime = time;
			Invoke("PlayAnimation", time);
		}
	}
	
	private void PlayAnimation() {
		if(go.activeSelf) {
			if(anim && !anim.enabled) {
				anim.enabled = true;
			}
		}
	}
}

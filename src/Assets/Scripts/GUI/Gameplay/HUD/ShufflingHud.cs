/*
 * Shows the shuffling overlay. Lunch activates it once per shuffle, and while isSuccess is set it
 * replays the fade and sound, then clears that flag; End hides the overlay.
 */
using UnityEngine;

public class ShufflingHud : MonoBehaviour {

	public Animator Anim;
	public TweenAlpha tweenAplha;

	bool isShuffling;
	public bool isSuccess = true;

	void Awake() {
		if(!isShuffling) End();
	}

	public void Lunch () {
		if(!isShuffling) {
			isShuffling = true;
			this.gameObject.SetActive(true);
			if(isSuccess) {
				isSuccess = false;
				tweenAplha.ResetToBeginning();
				tweenAplha.PlayForward();
				MonoBehaviourSingleton<SndManager>.Instance.PlayPowerShuffling();
			}
		}
	}

	public void End() {
		isShuffling = false;
		this.gameObject.SetActive(false);
	}
}

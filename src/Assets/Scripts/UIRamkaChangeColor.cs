/*
 * Shows and hides a panel by tweening its alpha. Start resets the tween to factor 0 and plays it
 * in reverse, so the panel starts at the tween's beginning. OpenWindow activates this object and
 * ramka, then plays the tween forward with a paper sound. HideWindow plays the tween in reverse
 * with the same sound and leaves both objects active.
 */
using UnityEngine;

public class UIRamkaChangeColor : MonoBehaviour {
	public TweenAlpha tweenAlpha;
	public GameObject ramka;

	public UIButton btnCancel;
	public UIButton btnRed;
	public UIButton btnGreen;
	public UIButton btnBlue;
	public UIButton btnWhite;
	public UIButton btnYellow;

	public GameObject blackBg;

	private bool wasColorPicked;

	void Start () {
		tweenAlpha.ResetToBeginning ();
		tweenAlpha.tweenFactor = 0;
		tweenAlpha.PlayReverse ();
		tweenAlpha.enabled = true;
	}

	public void OpenWindow() {
		gameObject.SetActive (true);
		ramka.SetActive (true);
		tweenAlpha.PlayForward ();
		tweenAlpha.enabled = true;
		MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab ();
	}
	public void HideWindow() {
		tweenAlpha.enabled = true;
		tweenAlpha.PlayReverse ();
		MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab ();
	}
}

/*
 * Builds a fading confirmation dialog with Accept and Cancel buttons, or a tap-only mode, and
 * destroys itself once the fade-out after a choice finishes. Initialize stores the callbacks and
 * button layout, SetRamka and SetLabel resize or move the frame, and UpdateBtnsPoses places the
 * buttons from the frame's current size. OpenWindow records when the dialog opened, and both click
 * handlers ignore input until allowClickAfterTime has passed. The wasClicked latch lets only one
 * choice through until AllowClick or OpenWindow clears it.
 */
using UnityEngine;
using System.Collections;

public class UIRamkaConfirm : MonoBehaviour {

	public TweenAlpha tweenAlpha;

	public GameObject ramka;

	public UIButton btnAccept;

	public UIButton btnCancel;

	public UILabel textInfoLabel;

	public UIWidget blackBG;

	public GameObject tapToContinueGo;

	public bool openOnStart = true;

	/// <summary>
	/// Selects the button layout: "YesNo", "Yes" and "No" each have a branch in UpdateBtnsPoses,
	/// and any other value hides both buttons. A null or empty value also turns on tap-to-continue
	/// and lets a click on the frame cancel.
	/// </summary>
	private string boxType = "YesNo";

	public float allowClickAfterTime = 0.1f; 

	public System.Action onOpen;

	public System.Action onCancel;

	public System.Action onAccept;

	private bool wasClicked;

	private bool isOpen;

	public float openTime;

	public int sizeType = 0;

	private void Start () {
		// The tween is rewound to fully transparent before any OpenWindow call, so the first open
		// always fades in from zero.
		tweenAlpha.ResetToBeginning();
		tweenAlpha.tweenFactor = 0;
		if(openOnStart) {
			OpenWindow();
		}
	}

	/// <summary>
	/// An argument of -1 leaves that value unchanged, so -1 itself can never be set. With
	/// updateSize the label is refit to the frame: a 400 by 600 frame gives a label 240 high and
	/// 510 wide. The buttons are placed again afterwards because their positions come from the
	/// frame size.
	/// </summary>
	public void SetRamka(int width = -1, int height = -1, int x = -1, int y = -1, bool updateSize = true) {
		UIWidget widgetRamka = ramka.GetComponent<UIWidget>();

		if(width != -1) {
			widgetRamka.width = width;
		}
		if(height != -1) {
			widgetRamka.height = height;
		}
		if(x != -1 || y != -1) {
			Vector3 newPos = widgetRamka.cachedTransform.localPosition;
			if(x != -1) {
				newPos.x = x;
			}
			if(y != -1) {
				newPos.y = y;
			}
			// blackBG moves by the opposite offset. For example, moving the frame from x 0 to x 50
			// gives an offset of 50 and moves blackBG by -50.
			Vector3 offset = newPos - widgetRamka.cachedTransform.localPosition;
			widgetRamka.cachedTransform.localPosition = newPos;
			blackBG.cachedTransform.localPosition -= offset;
		}
		if(updateSize) {
			textInfoLabel.height = (int)(0.6f * widgetRamka.height);
			textInfoLabel.width = (int)(0.85f * widgetRamka.width);
		}

		UpdateBtnsPoses();
	}

	public void SetLabel(int width = -1, int height = -1, int x = -1, int y = -1) {

		if(width != -1) {
			textInfoLabel.width = width;
		}
		if(height != -1) {
			textInfoLabel.height = height;
		}
		if(x != -1 || y != -1) {
			Vector3 newPos = textInfoLabel.cachedTransform.localPosition;
			if(x != -1) {
				newPos.x = x;
			}
			if(y != -1) {
				newPos.y = y;
			}
			textInfoLabel.cachedTransform.localPosition = newPos;
		}
	}

	/// <summary>
	/// Waits frame by frame until the click delay has passed, so the tap hint appears only when a
	/// tap would actually be accepted.
	/// </summary>
	IEnumerator Do_ShowTapToContinue() {
		while(!CheckAllowClickTime()) {
			yield return null;
		}
		if(tapToContinueGo) {
			tapToContinueGo.SetActive(true);
		}
	}

	public void OffsetRamka(Vector3 offset) {
		ramka.transform.localPosition += offset;
		blackBG.transform.localPosition -= offset;
	}

	/// <summary>
	/// Any arguments left out clear the stored callbacks, because all three are overwritten on
	/// every call. Passing a null or empty boxType selects tap mode.
	/// </summary>
	public void Initialize(string textInfo, System.Action onAccept, System.Action onCancel = null, System.Action onOpen = null, int depth = -1, int fontSize = -1, string boxType = "YesNo") {
		this.onAccept = onAccept;
		this.onCancel = onCancel;
		this.onOpen = onOpen;
		this.boxType = boxType;

		textInfoLabel.text = textInfo;
		if(fontSize > 0) {
			textInfoLabel.fontSize = fontSize;
		}
		if(depth != -1) {
			Helpers.DepthBaseNGUI(gameObject, depth);
		}

		UpdateBtnsPoses();
	}

	private void UpdateBtnsPoses() {
		UIWidget widgetRamka = ramka.GetComponent<UIWidget>();
		// With a 400-high and 800-wide frame, yDown is -180 and distBig is 200. Accept then sits
		// at (-200, -180) and Cancel at (200, -180).
		int yDown = (int)(-widgetRamka.height * 0.45f);
		int distBig = (int)(widgetRamka.width * 0.25f);
		int distSml = -distBig;

		Vector3 btnPos = new Vector3(0, yDown, 000);

		if(boxType.Equals("YesNo")) {
			btnAccept.gameObject.SetActive(true);
			btnCancel.gameObject.SetActive(true);
			btnPos.y = yDown;
			btnPos.x = distSml;
			btnAccept.transform.localPosition = btnPos;
			btnPos.x = distBig;
			btnCancel.transform.localPosition = btnPos;
			if(sizeType == 0) {

			} else if(sizeType == 1) {

			}
		} else if(boxType.Equals("Yes")) {
			btnAccept.gameObject.SetActive(true);
			btnCancel.gameObject.SetActive(false);
			btnPos.y = yDown;
			btnPos.x = 0;
			btnAccept.transform.localPosition = btnPos;
			if(sizeType == 0) {

			} else if(sizeType == 1) {

			}
		} else if(boxType.Equals("No")) {
			btnAccept.gameObject.SetActive(false);
			btnCancel.gameObject.SetActive(true);
			btnPos.y = yDown;
			btnPos.x = 0;
			btnCancel.transform.localPosition = btnPos;
			if(sizeType == 0) {

			} else if(sizeType == 1) {

			}
		} else { // Tap
			btnAccept.gameObject.SetActive(false);
			btnCancel.gameObject.SetActive(false);
			if(sizeType == 0) {
				
			} else if(sizeType == 1) {
				
			}
		}
	}

	public void OpenWindow() {
		wasClicked = false;
		ramka.SetActive(true);
		tweenAlpha.PlayForward();
		tweenAlpha.enabled = true;
		if(onOpen != null) {
			onOpen();
		}
		// The timestamp and tap hint are set only on the first open. A repeated OpenWindow on an
		// already open dialog does not restart the click delay.
		if(!isOpen) {
			openTime = Time.realtimeSinceStartup;
			if(tapToContinueGo) {
				tapToContinueGo.SetActive(false);
				if(string.IsNullOrEmpty(boxType)) {
					StartCoroutine("Do_ShowTapToContinue");
				}
			}
		}
		isOpen = true;
	}

	public void HideWindow() {
		// This is a one-shot listener, so the object is destroyed as soon as the reverse fade
		// completes. Any later call on this component is then made on a destroyed object.
		EventDelegate hideOnEndEvent = new EventDelegate(DestroyMe);
		hideOnEndEvent.oneShot = true;
		tweenAlpha.AddOnFinished(hideOnEndEvent);

		tweenAlpha.enabled = true;
		tweenAlpha.PlayReverse();
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
		isOpen = false;
	}

	public void OnClickRamka() {
		if(string.IsNullOrEmpty(boxType)) {
			OnClickCancel();
		}
	}

	public void OnClickCancel() {
		// The time check runs before the latch, so a click that comes too early is simply dropped.
		// It does not block the later click that is accepted.
		if(!CheckAllowClickTime()) {
			return;
		}
		if(wasClicked) {
			return;
		}
		wasClicked = true;
		if(onCancel != null) {
			onCancel();
		}
		HideWindow();
	}

	public void OnClickAccept() {
		if(!CheckAllowClickTime()) {
			return;
		}
		if(wasClicked) {
			return;
		}
		wasClicked = true;
		if(onAccept != null) {
			onAccept();
		}
		HideWindow();
	}

	public void AllowClick() {
		wasClicked = false;
	}

	public void DestroyMe() {
		GameObject.Destroy(gameObject);
	}

	private bool CheckAllowClickTime() {
		// Clicks count only when the elapsed time is strictly greater than the delay. If the
		// dialog opened at 10.0 with a 0.1 delay, a click at 10.05 is ignored and a click at 10.11
		// is accepted.
		if(Time.realtimeSinceStartup - openTime > allowClickAfterTime) {
			return true;
		} else {
			return false;
		}
	}

	public bool IsOpen() {
		return isOpen;
	}

	public void SetColliders(bool isEnabled) {
		// The true argument also collects colliders on inactive children, so hidden buttons are
		// switched on or off as well.
		Collider2D[] colliders = GetComponentsInChildren<Collider2D>(true);
		for(int i = 0; i < colliders.Length; i++) {
			colliders[i].enabled = isEnabled;
		}
	}

	public void SetClickToContinue(bool value) {
		if(tapToContinueGo){
			tapToContinueGo.SetActive(value);
		}
	}
}

/*
 * Dialog with a text input. It fades in from Start and runs optional open, accept and cancel
 * callbacks supplied through Initialize. Hiding it destroys its own GameObject once the fade-out
 * ends. wasClicked blocks repeated accept or cancel clicks until OpenWindow or AllowClick clears
 * it.
 */
using System;
using UnityEngine;

public class UIRamkaTitleBook : MonoBehaviour {
  public TweenAlpha tweenAlpha;
  public GameObject ramka;

  public UIButton btnAccept;

  public UIButton btnCancel;
  public UILabel textInfoLabel;
  public UIWidget blackBG;
  public UILabel titleLabel;
  public GameObject titleField;
  public UIInput input;

  public bool openOnStart = true;

  public System.Action onOpen;
  public System.Action onCancel;
  public System.Action onAccept;


  private bool wasClicked = false;

  string defaultTitle = "Default Title";

  // Use this for initialization
  void Start() {
    tweenAlpha.ResetToBeginning();
    tweenAlpha.tweenFactor = 0;
    OpenWindow();
  }

  public void Initialize(string textInfo, System.Action onAccept, System.Action onCancel = null, System.Action onOpen = null, int depth = -1) {
    this.onAccept = onAccept;
    this.onCancel = onCancel;
    this.onOpen = onOpen;
    // The passed text becomes the input's placeholder, and UpdateLabel redraws the input with it.
    this.defaultTitle = textInfo;
    input.defaultText = textInfo;
    input.UpdateLabel();

    // Stacks the widgets above the backdrop: depth 10 gives background 10, frame 11, text, buttons
    // and title field 12, and title label 13.
    if (depth != -1) {
      blackBG.depth = depth;
      ramka.GetComponent<UIWidget>().depth = depth + 1;
      textInfoLabel.depth = depth + 2;
      btnAccept.GetComponent<UIWidget>().depth = depth + 2;
      btnCancel.GetComponent<UIWidget>().depth = depth + 2;
      titleLabel.depth = depth + 3;
      titleField.GetComponent<UIWidget>().depth = depth + 2;
    }
  }

  public void OpenWindow() {
    wasClicked = false;
    ramka.SetActive(true);
    tweenAlpha.PlayForward();
    tweenAlpha.enabled = true;

    if (onOpen != null) {
      onOpen();
    }
  }

  public void HideWindow() {
    // The oneShot delegate destroys the object after the reverse fade finishes and is then removed
    // from the tween.
    EventDelegate finishedClose = new EventDelegate(DestroyMe);
    finishedClose.oneShot = true;
    tweenAlpha.AddOnFinished(finishedClose);
    tweenAlpha.enabled = true;
    tweenAlpha.PlayReverse();
    SndManager.Instance.PlayClickBtn();
  }

  public void OnClickCancel() {
    if (wasClicked) {
      return;
    }
    wasClicked = true;
    if (onCancel != null) {
      onCancel();
    }
    HideWindow();
  }

  public void OnClickAccept() {
    if (wasClicked) {
      return;
    }
    wasClicked = true;
    // With an accept callback set, the window stays open and locked. The callback must call
    // HideWindow or AllowClick.
    if (onAccept != null) {
      onAccept();
      return;
    }
    HideWindow();
  }

  public void AllowClick() {
    wasClicked = false;
  }

  public void DestroyMe() {
    Destroy(this.gameObject);
  }
}

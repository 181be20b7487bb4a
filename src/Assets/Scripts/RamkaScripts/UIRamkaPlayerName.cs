/*
 * Runs a name-entry window that offers a random preset name as placeholder text and checks what
 * was typed. A valid name is stored in the player resources, the window closes and onAcceptName
 * fires. An invalid name opens a confirm box with an error message instead. Setup happens once,
 * from either Start or OpenWindow, whichever runs first.
 */
using UnityEngine;

public class UIRamkaPlayerName : MonoBehaviour {

	public TweenAlpha tweenAlpha;

	public GameObject ramka;

	public UIButton btnAccept;

	public UIInput input;

	private bool wasClicked;

	private GameResources gameRes;

	public System.Action onAcceptName;

	private bool wasInit;

	public string[] randomNames = { "Ayatollah The Greatest", "Mr Fatfingers", "I am book writer", "Batman", "Superman" };

	private string defaultName = string.Empty;

	private string playerName = string.Empty;
	private bool isOpen;

	public enum ErrorTypes {
		None,
		EmptyName,
		TooLong,
		TooShort,
		WrongCharacters
	}

	private void Start () {
		if(!wasInit) {
			Initialize();
		}
	}

	/// <summary>
	/// This caches the game resources and rewinds the fade. Because OpenWindow also calls it, the
	/// window can be opened before Start has run.
	/// </summary>
	private void Initialize() {
		wasInit = true;
		gameRes = ASingleton<GameManager>.Instance.gameResources;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.tweenFactor = 0;
		isOpen = false;
	}

	public void OpenWindow() {
		if(!wasInit) {
			Initialize();
		}

		// A new placeholder is chosen on each open from the first to the last entry, because the
		// integer Range upper bound is exclusive.
		defaultName = randomNames[UnityEngine.Random.Range(0, randomNames.Length)];
		input.defaultText = defaultName;
		input.UpdateLabel();

		wasClicked = false;
		ramka.SetActive(true);
		tweenAlpha.PlayForward();
		tweenAlpha.enabled = true;
		isOpen = true;
	}

	public void HideWindow() {
		tweenAlpha.enabled = true;
		tweenAlpha.PlayReverse();
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
		isOpen = false;
	}

	public void OnClickCancel() {
		if(wasClicked) {
			return;
		}
		wasClicked = true;
		HideWindow();
	}

	private ErrorTypes CheckCorrectness(string checkName) {
		if(string.IsNullOrEmpty(checkName)) {
			return ErrorTypes.EmptyName;
		}
		// Names of three characters or fewer are rejected. For example, "Bob" gives TooShort while
		// "Anna" passes.
		if(checkName.Length <= 3) {
			return ErrorTypes.TooShort;
		}
		return ErrorTypes.None;
	}

	public void OnClickAccept() {
		if(wasClicked) {
			return;
		}
		wasClicked = true;

		// The name is read from the input's label text.
		playerName = input.label.text;

		ErrorTypes nameCorrect =CheckCorrectness(playerName);
		if(nameCorrect == ErrorTypes.None) {
			gameRes.playerResources.playerName = playerName;
			HideWindow();
			if(onAcceptName != null) {
				onAcceptName();
			}
			// Saving happens only when GetTutorial reports true for the PlayerName tutorial.
			// Otherwise the new name stays unsaved here.
			if(gameRes.GetTutorial(TutorialType.PlayerName)) {
				ASingleton<GameManager>.Instance.persistenceData.Save();
			}
		} else {
			string txt = string.Empty;
			if(nameCorrect == ErrorTypes.TooShort) {
				txt = "Your name is too short. At least 4 characters required.";
			} else if(nameCorrect == ErrorTypes.EmptyName) {
				txt = "Your name empty. Fill the input box with your name.";
			} else {
				txt = "Wrong name. Try again.";
			}

			UIRamkaConfirm uiCfm = GameManager.CreateConfirmBoxBig(txt,
			ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject,
			delegate {
				
			},
			delegate {
				
			},
			delegate {
				// The latch stays set while the error box is shown. This callback clears it so the
				// player can submit another name.
				AllowClick();
			},
			100,
			60, //fontSize
			"YesNo",
			0.1f);
			uiCfm.SetRamka(-1, 400, -1, -1, true);
		}
	}

	public void AllowClick() {
		wasClicked = false;
	}

	public bool IsOpen() {
		return isOpen;
	}
}

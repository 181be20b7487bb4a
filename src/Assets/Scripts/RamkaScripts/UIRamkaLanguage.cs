/*
 * Shows a language-picker window that offers only the languages listed in
 * Localization.knownLanguages. Initialize runs once from Start, hides and disables every language
 * toggle, re-enables the listed ones, and checks the toggle for the current language. Opening this
 * window fades out the settings window if it is open, and closing it fades that window back in.
 * Each toggle handler switches the active language, stores it in the GameManager and saves it to
 * PlayerPrefs under "Language".
 */
using UnityEngine;

public class UIRamkaLanguage : MonoBehaviour {

	public TweenAlpha tweenAlpha;

	public GameObject ramka;

	public UIToggle toggleEN;
	public UIToggle togglePL;
	public UIToggle toggleGR;
	public UIToggle toggleRU;
	public UIToggle toggleFR;
	public UIToggle toggleSP;

	public UIGrid grid;

	private bool wasInit;

	private void Start () {
		if(!wasInit) {
			Initialize();
		}
	}

	private void Initialize() {
		wasInit = true;
		// All toggles begin hidden and unclickable, so an unknown language string leaves its
		// button hidden.
		toggleEN.GetComponent<Collider2D>().enabled = false;
		toggleEN.gameObject.SetActive(false);
		togglePL.GetComponent<Collider2D>().enabled = false;
		togglePL.gameObject.SetActive(false);
		toggleGR.GetComponent<Collider2D>().enabled = false;
		toggleGR.gameObject.SetActive(false);
		toggleRU.GetComponent<Collider2D>().enabled = false;
		toggleRU.gameObject.SetActive(false);
		toggleFR.GetComponent<Collider2D>().enabled = false;
		toggleFR.gameObject.SetActive(false);
		toggleSP.GetComponent<Collider2D>().enabled = false;
		toggleSP.gameObject.SetActive(false);

		for(int i = 0; i < Localization.knownLanguages.Length; i++) {
			string lang = Localization.knownLanguages[i];
			switch(lang) {
				case "English":
					toggleEN.GetComponent<Collider2D>().enabled = true;
					toggleEN.gameObject.SetActive(true);
					break;
				case "Polish":
					togglePL.GetComponent<Collider2D>().enabled = true;
					togglePL.gameObject.SetActive(true);
					break;
				case "German":
					toggleGR.GetComponent<Collider2D>().enabled = true;
					toggleGR.gameObject.SetActive(true);
					break;
				case "Russian":
					toggleRU.GetComponent<Collider2D>().enabled = true;
					toggleRU.gameObject.SetActive(true);
					break;
				case "French":
					toggleFR.GetComponent<Collider2D>().enabled = true;
					toggleFR.gameObject.SetActive(true);
					break;
				case "Spanish":
					break;
			}
		}

		// If the current language has no matching case, the English toggle is checked.
		switch(Localization.language) {
			case "English":	toggleEN.value = true;	break;
			case "Polish":	togglePL.value = true;	break;
			case "German":	toggleGR.value = true;	break;
			case "Russian":	toggleRU.value = true;	break;
			case "French":	toggleFR.value = true;	break;
			case "Spanish":	toggleSP.value = true;	break;
			default:		toggleEN.value = true;	break;
		}
		// The grid is laid out again after the buttons' visibility has changed.
		grid.Reposition();
		Debug.Log("A;   " + Localization.language);
	}


	[ContextMenu("Open")]
	public void OpenWindow() {
		ramka.SetActive(true);
		tweenAlpha.PlayForward();
		tweenAlpha.enabled = true;
		// The settings window is faded out rather than closed. Because IsOpen is checked again in
		// HideWindow, it is faded back in later.
		if(ASimpleSingleton<UITitleManager>.Instance.uiRamkaSettings.IsOpen()) {
			ASimpleSingleton<UITitleManager>.Instance.uiRamkaSettings.HideAnim();
		}
	}

	public void HideWindow() {
		tweenAlpha.enabled = true;
		tweenAlpha.PlayReverse();
		if(ASimpleSingleton<UITitleManager>.Instance.uiRamkaSettings.IsOpen()) {
			ASimpleSingleton<UITitleManager>.Instance.uiRamkaSettings.ShowAnim();
		}
		MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
	}

	public void OnToggleEN() {
		// The handler acts only when the toggle turns on. The notification for the toggle that
		// turns off is ignored, so each switch writes the language only once.
		if(toggleEN.value) {
			Localization.language = "English";
			ASingleton<GameManager>.Instance.language = "English";
			PlayerPrefs.SetString("Language", Localization.language);
			Debug.Log("1;   " + Localization.language);
			MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
		}
	}
	public void OnTogglePL() {
		if(togglePL.value) {
			Localization.language = "Polish";
			ASingleton<GameManager>.Instance.language = "Polish";
			PlayerPrefs.SetString("Language", Localization.language);
			Debug.Log("2;   " + Localization.language);
			MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
		}
	}
	public void OnToggleGR() {
		if(toggleGR.value) {
			Localization.language = "German";
			ASingleton<GameManager>.Instance.language = "German";
			PlayerPrefs.SetString("Language", Localization.language);
			Debug.Log("3;   " + Localization.language);
			MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
		}
	}
	public void OnToggleRU() {
		if(toggleRU.value) {
			Localization.language = "Russian";
			ASingleton<GameManager>.Instance.language = "Russian";
			PlayerPrefs.SetString("Language", Localization.language);
			Debug.Log("4;   " + Localization.language);
			MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
		}
	}
	public void OnToggleFR() {
		if(toggleFR.value) {
			Localization.language = "French";
			ASingleton<GameManager>.Instance.language = "French";
			PlayerPrefs.SetString("Language", Localization.language);
			Debug.Log("5;   " + Localization.language);
			MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
		}
	}
	public void OnToggleSP() {
		if(toggleSP.value) {
			Localization.language = "Spanish";
			ASingleton<GameManager>.Instance.language = "Spanish";
			PlayerPrefs.SetString("Language", Localization.language);
			Debug.Log("6;   " + Localization.language);
			MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
		}
	}
}

/*
 * Controls the in-game pause panel. pauseToggle either opens it, pausing GameLogic and syncing the
 * sound and music toggles from PlayerPrefs, or hides it by playing the background fade in reverse.
 * The music, sound and select-effect toggles write straight through to GameManager and GameLogic.
 * Restart and Home share two flags so only the first navigation request goes ahead until the
 * window is reopened.
 */
using UnityEngine;

public class UIRamkaPause : MonoBehaviour {

	public UIToggle pauseToggle;
	public UIToggle musicToggle;
	public UIToggle soundToggle;

	public UIToggle selectEffectToggle;

	public GameObject ramka;
	public TweenAlpha tweenBG;
	private bool wasHomeClicked = false;
	private bool wasRestartClicked = false;

	private GameInfoBase currentGameInfo;

	public UILabel inkValue;

	private bool sound;
	private bool music;

	private void Start() {
		
		currentGameInfo = GameManager.Instance.currentGameplay;

		if (currentGameInfo != null) {
			// Shows the ink cost with an x prefix, for example x3 for a cost of 3.
			inkValue.text = "x" + currentGameInfo.inkCost.ToString ();
		}
		if (selectEffectToggle) {
			selectEffectToggle.startsActive = ASimpleSingleton<GameLogic>.Instance.selectShader;
		}

		musicToggle.startsActive = GameManager.IsMusic ();
		soundToggle.startsActive = GameManager.IsSound ();
	}

	public void OpenWindow() {
		ASimpleSingleton<GameLogic>.Instance.isPaused = true;
		inkValue.transform.parent.gameObject.SetActive (false);

		// Fetched lazily in case no gameplay was set yet when Start ran.
		if (currentGameInfo == null)
			currentGameInfo = GameManager.Instance.currentGameplay;
		if (currentGameInfo != null) {
			inkValue.text = "x" + currentGameInfo.inkCost.ToString ();
		}

		gameObject.SetActive( true );
		ramka.SetActive (true);
		wasHomeClicked = wasRestartClicked = false;
		tweenBG.enabled = true;
		tweenBG.PlayForward ();
		// A missing key defaults to 1, so sound and music count as on until turned off.
		sound = PlayerPrefs.GetInt("Sound",1) == 1 ? true : false;
		music = PlayerPrefs.GetInt("Music",1) == 1 ? true : false;
		soundToggle.value = sound;
		musicToggle.value = music;
	}

	#region INTERFACE_CALLBACKS
	public void OnClickPauseToggle() {
		if( pauseToggle.value ) {
			Debug.Log("pauseToggle.value " +pauseToggle.value);
			OpenWindow ();
		}else {
			Debug.Log("pauseToggle.value " +pauseToggle.value);
			HideRamka (null);
		}
		MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
	}

	public void OnClickMusicToggle() {
		if (musicToggle.value) {
			Debug.Log ("musicToggle.value " + musicToggle.value);
		} else {
			Debug.Log ("musicToggle.value " + musicToggle.value);
		}

		// Kept in the field and also persisted through GameManager.SetMusic.
		music = musicToggle.value;
		GameManager.SetMusic (musicToggle.value);
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn ();
	}

	public void OnClickSoundToggle() {
		if (soundToggle.value) {
			Debug.Log ("soundToggle.value " + soundToggle.value);
		} else {
			Debug.Log ("soundToggle.value " + soundToggle.value);
		}

		sound = soundToggle.value;
		GameManager.SetSound (soundToggle.value);
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn ();
	}

	/// <summary>
	/// Reloads the Gameplay scene; blocked once Restart or Home was clicked, until OpenWindow
	/// resets the flags.
	/// </summary>
	public void OnClickRestart() {
		if (wasHomeClicked || wasRestartClicked)
			return;
		wasRestartClicked = true;
		GameManager.Instance.LoadLevel ("Gameplay");
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}

	public void OnClickHome() {
		if (wasHomeClicked || wasRestartClicked)
			return;
		wasHomeClicked = true;

		string question = Localization.Get ("EXIT_QUESTION");
		UIRamkaConfirm ramkaConfirm = GameManager.CreateConfirmBoxBig (question,
			gameObject,
			delegate() {
				GameManager.Instance.LoadLevel ("Map");
			}, null,
			delegate() {
				wasHomeClicked = false;
			});
		ramkaConfirm.SetRamka(-1, 400, -1, -1, true);
		
			
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}

	/// <summary>
	/// Clears the pause toggle and unpauses GameLogic; HideRamka on its own leaves isPaused
	/// unchanged.
	/// </summary>
	public void OnClickExit() {
				pauseToggle.value = false;
				ASimpleSingleton<GameLogic>.Instance.isPaused = false;
	}
	#endregion
	public void HideRamka( EventDelegate.Callback onFadeFinish = null) {
		ramka.SetActive (false);
		tweenBG.onFinished.Clear ();
		tweenBG.enabled = true;
		if (onFadeFinish != null) {
			EventDelegate evenDelely = new EventDelegate (onFadeFinish);
			evenDelely.oneShot = true;
			tweenBG.AddOnFinished (evenDelely);
		}
		// Plays the fade backwards to remove the background that OpenWindow faded in.
		tweenBG.PlayReverse();
	}
	

	public void OnSelectEffect() {
		ASimpleSingleton<GameLogic>.Instance.selectShader = selectEffectToggle.value;
	}

	public void OnLoadLocalization(){
		GameManager.Instance.LoadLocalization ();
	}
}

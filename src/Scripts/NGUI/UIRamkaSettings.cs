/*
 * Runs a settings panel. Start copies the music, sound and windowed state into the toggles and
 * finds the current screen size in Screen.resolutions. OpenWindow and HideWindow fade the panel
 * through one TweenAlpha. The OnClick handlers are button targets that change settings, reset
 * saved data through GameManager, or load scenes. The resolution buttons step an index through
 * Screen.resolutions and apply each choice at once, and a flag they set makes HideWindow reload
 * the current scene.
 */
using UnityEngine;

public class UIRamkaSettings : MonoBehaviour {
  public UILabel labelLocalizationPath;

  public UIToggle musicToggle;
  public UIToggle soundToggle;
  public UIToggle windowedToggle;
  public UIToggle notificationsToggle;

  public GameObject btnFacebook;
  public GameObject btnGameCenter;
  public TweenAlpha tweenAlpha;
  public GameObject ramka;
  public GameObject resolutionGo;
  public UILabel resolutionLabel;

  bool firstStart;
  /// <summary>
  /// Set by OpenWindow and cleared by HideWindow. OnClickLanguages fades the panel out without
  /// clearing it.
  /// </summary>
  bool isOpen;
  /// <summary>
  /// Position of the current resolution in Screen.resolutions. It stays -1 when resolutionGo is
  /// unassigned or no entry matches, and then both resolution buttons only relabel the current
  /// resolution.
  /// </summary>
  int curIndex = -1;
  /// <summary>
  /// Set by either resolution button. HideWindow consumes it by reloading the loaded scene once and
  /// then clearing it.
  /// </summary>
  bool wasResolutionChanged;

  void Start() {
    if (labelLocalizationPath && labelLocalizationPath.gameObject.activeSelf) {
      string path = System.IO.Path.Combine(Application.streamingAssetsPath, "Localization.csv");
      labelLocalizationPath.text = path;
    }
    // Rewinding to factor 0 and playing in reverse keeps the panel at the tween's start value
    // until ShowAnim plays it forward.
    tweenAlpha.ResetToBeginning();
    tweenAlpha.tweenFactor = 0;
    tweenAlpha.PlayReverse();
    tweenAlpha.enabled = true;

    musicToggle.value = GameManager.IsMusic();
    soundToggle.value = GameManager.IsSound();
    if (windowedToggle) {
      // The toggle means windowed, so it holds the inverse of Screen.fullScreen.
      windowedToggle.value = !Screen.fullScreen;
    }

    if (btnGameCenter) {
      btnGameCenter.SetActive(false);

      Vector3 pos = btnFacebook.transform.localPosition;
      pos.x = 0f;
      btnFacebook.transform.localPosition = pos;
    }

    if (btnFacebook) {
      btnFacebook.SetActive(false);
    }

    if (resolutionGo) {
      resolutionGo.SetActive(true);

      Resolution curRes = Screen.currentResolution;
      // Only width and height are compared, and the loop stops at the first match, so entries that
      // differ only in refresh rate resolve to the earliest one.
      Resolution[] _resolutions = Screen.resolutions;
      resolutionLabel.text = curRes.width.ToString() + "x" + curRes.height.ToString();
      for (int i = 0; i < _resolutions.Length; ++i) {
        if (curRes.width == _resolutions[i].width && curRes.height == _resolutions[i].height) {
          this.curIndex = i;
          break;
        }
      }
    }

  }

  public void OpenWindow() {
    isOpen = true;
    ShowAnim();
  }

  public void ShowAnim() {
    ramka.SetActive(true);
    tweenAlpha.PlayForward();
    tweenAlpha.enabled = true;
  }

  public void HideAnim() {
    tweenAlpha.enabled = true;
    tweenAlpha.PlayReverse();
    SndManager.Instance.PlayPaperTab();
  }

  public void HideWindow() {
    HideAnim();
    isOpen = false;
    // The reload happens once per close, however many times the resolution was stepped while the
    // panel was open.
    if (wasResolutionChanged) {
      Application.LoadLevel(Application.loadedLevelName);
      wasResolutionChanged = false;
    }
  }

  public bool IsOpen() {
    return isOpen;
  }

  public void OnClickResolutionR() {
    Resolution curRes = Screen.currentResolution;
    Resolution[] _resolutions = Screen.resolutions;
    if (curIndex != -1) {
      wasResolutionChanged = true;
      // Wraps forward: with 4 resolutions and curIndex 3, the next index is (3+1)%4 = 0.
      curIndex = (curIndex + 1) % _resolutions.Length;
      curRes = _resolutions[curIndex];

      Screen.SetResolution(curRes.width, curRes.height, Screen.fullScreen);
    }
    // When curIndex is -1, nothing is applied and the label just shows Screen.currentResolution
    // again.
    resolutionLabel.text = curRes.width.ToString() + "x" + curRes.height.ToString();
    resolutionLabel.UpdateNGUIText();
  }

  public void OnClickResolutionL() {
    Resolution curRes = Screen.currentResolution;
    Resolution[] _resolutions = Screen.resolutions;

    if (curIndex != -1) {
      wasResolutionChanged = true;
      // Wraps backward: from index 0 it drops to -1 and is reset to the last entry, for example 3
      // of 4.
      curIndex--;
      if (curIndex < 0) {
        curIndex = _resolutions.Length - 1;
      }
      curRes = _resolutions[curIndex];

      Screen.SetResolution(curRes.width, curRes.height, Screen.fullScreen);
    }
    resolutionLabel.text = curRes.width.ToString() + "x" + curRes.height.ToString();
    resolutionLabel.UpdateNGUIText();
  }

  public void OnClickLanguages() {
    // Fades this panel out while the language window opens. isOpen stays true.
    ASimpleSingleton<UITitleManager>.Instance.uiRamkalanguage.OpenWindow();
    tweenAlpha.enabled = true;
    tweenAlpha.PlayReverse();
  }

  public void OnClickMusicToggle() {
    if (musicToggle.value == true) {
      Debug.Log("Music toggle ON");
    }
    else {
      Debug.Log("Music toggle OFF");
    }
    GameManager.SetMusic(musicToggle.value);
  }

  public void OnClickSoundToggle() {
    if (soundToggle.value == true) {
      Debug.Log("Sound toggle ON");
    }
    else {
      Debug.Log("Sound toggle OFF");
    }
    GameManager.SetSound(soundToggle.value);
  }

  public void OnClickWindowedToggle() {
    if (windowedToggle.value == true) {
      Debug.Log("Windowed toggle ON");
    }
    else {
      Debug.Log("Windowed toggle OFF");
    }
    // Windowed on means fullscreen off. The mode is written only when it differs from the current
    // one, so re-clicking to the same state causes no switch.
    if (Screen.fullScreen != !windowedToggle.value) {
      Screen.fullScreen = !windowedToggle.value;
    }
  }

  public void OnClickNotificationsToggle() {
  }

  public void OnResetTutorial() {
    var gm = GameManager.Instance;
    // Saving before loading LoadingScene writes the reset tutorial state to persistent data ahead
    // of the scene change.
    gm.gameResources.ResetTutorial();
    GameManager.Instance.persistenceData.Save();
    GameManager.Instance.LoadLevel("LoadingScene", true);
  }

  public void OnResetProgress() {
    // Show confirmation 
    var gm = GameManager.Instance;
    // Nothing is cleared unless the confirmation's accept callback runs. That callback wipes
    // gameplay history, achievements and chapter state, saves, then reloads LoadingScene.
    UIRamkaConfirm confirmationWindow = GameManager.CreateConfirmBoxBig(Localization.Get("want_remove_progress"), this.gameObject, () => {
        gm.gameplaysManager.gameplaysHistory.Clear();
        gm.achivevementManager.ResetAllAchivs();
        gm.chaptersSO.ResetAll();
        GameManager.Instance.persistenceData.Save();
        GameManager.Instance.LoadLevel("LoadingScene", true);
      }, null, null, 110);
    confirmationWindow.SetRamka(-1, 450, -1, -1);
  }

  public void OnLoadLocalization() {
    GameManager.Instance.LoadLocalization();
  }

  public void OnRestart() {
    // HideWindow runs after the load request, and it also reloads the scene again if a resolution
    // change is pending.
    GameManager.Instance.LoadLevel(Application.loadedLevelName, true);
    HideWindow();
  }

  public void OnCredits() {
    SndManager.Instance.PlayPaperTab();
    GameManager.Instance.LoadLevel("Credits", true);
  }

  public void OnClickHome() {
    GameManager.Instance.LoadLevel("Menu", true);
  }

  public void OnAddResources_Hack() {
    var gameResources = GameManager.Instance.gameResources;
    // Adds 100 money and asks the menu HUD for a non-instant refresh so the new total is shown.
    gameResources.AddMinusMoney(100);
    ASimpleSingleton<MenuRoomHUD>.Instance.RefreshResourcesState(false);
  }

  public void OnClickDemoPages() {
    // Map and story info are cleared before each fixed page scene loads. OnClickStoryPages clears
    // only the map info and keeps currentGameStoryInfo.
    GameManager.Instance.mapManager.curMapInfo = null;
    GameManager.Instance.currentGameStoryInfo = null;
    GameManager.Instance.LoadLevel("Pages_All", true);
  }

  public void OnClickStoryPages() {
    GameManager.Instance.mapManager.curMapInfo = null;
    GameManager.Instance.LoadLevel("Scene_PageLoader_All", true);
  }

  public void OnClickStoryPages_1() {
    GameManager.Instance.mapManager.curMapInfo = null;
    GameManager.Instance.currentGameStoryInfo = null;
    GameManager.Instance.LoadLevel("Scene_1-20", true);
  }

  public void OnClickStoryPages_2() {
    GameManager.Instance.mapManager.curMapInfo = null;
    GameManager.Instance.currentGameStoryInfo = null;
    GameManager.Instance.LoadLevel("Scene_21-42", true);
  }

  public void OnClickStoryPages_3() {
    GameManager.Instance.mapManager.curMapInfo = null;
    GameManager.Instance.currentGameStoryInfo = null;
    GameManager.Instance.LoadLevel("Scene_42-68", true);
  }

  public void OnClickStoryPages_4() {
    GameManager.Instance.mapManager.curMapInfo = null;
    GameManager.Instance.currentGameStoryInfo = null;
    GameManager.Instance.LoadLevel("Scene_69-79", true);
  }

  public void OnClickStoryPages_5() {
    GameManager.Instance.mapManager.curMapInfo = null;
    GameManager.Instance.currentGameStoryInfo = null;
    GameManager.Instance.LoadLevel("Scene_80-END", true);
  }
}

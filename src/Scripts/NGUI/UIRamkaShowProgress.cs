/*
 * Reward popup. OpenWindow banks 35 money and 1000 prestige points when the current gameplay is
 * marked finished, shows the totals, fades in and starts a coroutine. The coroutine moves the
 * rewards into the player's resources in timed steps while flying effects toward the menu HUD.
 * When it finishes, it hides the window and sets isComplete. OnClickAccept then picks the next
 * scene from the isStory flag that OpenWindow stored.
 */
using UnityEngine;
using System.Collections;

public class UIRamkaShowProgress : MonoBehaviour {
  public UILabel labelScoreValue;

  public UILabel labelPPValue;
  public UILabel labelMoneyValue;

  public TweenAlpha tweenAlpha;
  public GameObject ramka;
  bool isStory;
  public MenuRoomHUD menuRoomHUD;

  void Start() {
    tweenAlpha.ResetToBeginning();
    tweenAlpha.tweenFactor = 0;
    tweenAlpha.PlayReverse();
    tweenAlpha.enabled = true;
  }

  [HideInInspector]
  public bool isComplete;

  /// <summary>
  /// Neither amount is cleared in this class, so each OpenWindow that sees a finished gameplay adds
  /// to what is already pending.
  /// </summary>
  int moneyToAdd;
  int ppToAdd;

  public void OpenWindow(bool isStory) {
    ramka.SetActive(true);
    this.isStory = isStory;
    var gameResources = ASingleton<GameManager>.Instance.gameResources;
    if (ASingleton<GameManager>.Instance.currentGameplay != null && ASingleton<GameManager>.Instance.currentGameplay.isFinished) {
      moneyToAdd += 35;
      ppToAdd += 1000;
      // Clearing isFinished keeps the same gameplay from granting the reward on a later open.
      ASingleton<GameManager>.Instance.currentGameplay.isFinished = false;
    }

    labelMoneyValue.text = moneyToAdd.ToString();
    labelPPValue.text = ppToAdd.ToString();

    tweenAlpha.PlayForward();
    tweenAlpha.enabled = true;
    isComplete = false;
    StartCoroutine("Do_AddProgress");
  }
  
  IEnumerator Do_AddProgress() {
    Debug.Log("OLD dont use");
    yield return null;
    Debug.Log("Do_AddProgress");
    float timer = 0f;
    // Waits until the fade-in reaches full alpha before counting starts.
    while (tweenAlpha.tweenFactor < 1f) {
      yield return null;
    }

    Debug.Log("Do_AddProgress");
    // Each 0.25 s step advances the factor by 0.25/3, so the transfer reaches its end after 12
    // steps. For example, startPP 500 and ppToAdd 1000 give 583 after the first step. With ppToAdd
    // 0 the loop is skipped entirely.
    float duration = 3f;
    float waitStep = 0.25f;

    timer = 0f;
    int startMoney = ASingleton<GameManager>.Instance.gameResources.playerResources.money;
    int startPP = ASingleton<GameManager>.Instance.gameResources.playerResources.prestigePoints;

    int EndPP = startPP + ppToAdd;
    int EndMoney = startMoney + moneyToAdd;

    yield return new WaitForSeconds(0.5f);

    int newMoney;
    int newPP;
    while (ASingleton<GameManager>.Instance.gameResources.playerResources.prestigePoints < EndPP) {
      timer += waitStep;
      float factor = Mathf.Min(timer / duration, 1f);
      newMoney = (int)Mathf.Lerp(startMoney, EndMoney, factor);
      newPP = (int)Mathf.Lerp(startPP, EndPP, factor);

      ASingleton<GameManager>.Instance.gameResources.playerResources.prestigePoints = newPP;
      ASingleton<GameManager>.Instance.gameResources.playerResources.money = newMoney;


      Vector3 startPos = labelPPValue.cachedTransform.position;
      Vector3 endPos = menuRoomHUD.playerBar.labelValue.cachedTransform.position;

      // The popup labels count down what is still to transfer, while the InitMenu callbacks set
      // the HUD to the value captured for this step.
      labelPPValue.text = (EndPP - newPP).ToString();
      ASimpleSingleton<FireFinishLogic>.Instance.InitMenu(startPos, endPos, 0f, () => {
        menuRoomHUD.playerBar.destPrestigePoints = newPP;
        menuRoomHUD.PlayDestProgress();
      });


      startPos = labelMoneyValue.cachedTransform.position;
      endPos = menuRoomHUD.moneyField.labelValue.cachedTransform.position;

      labelMoneyValue.text = (EndMoney - newMoney).ToString();
      ASimpleSingleton<FireFinishLogic>.Instance.InitMenu(startPos, endPos, 0f, () => {
        menuRoomHUD.moneyField.destValue = newMoney;
        menuRoomHUD.moneyField.curValue = newMoney;
        menuRoomHUD.moneyField.labelValue.text = "$" + newMoney.ToString();
        menuRoomHUD.moneyField.AddEffect();
      });

      yield return new WaitForSeconds(waitStep);
    }
    menuRoomHUD.moneyField.DisableEffect();

    yield return new WaitForSeconds(2);

    HideWindow();

    // isComplete turns true only after HideWindow has started the fade-out.
    isComplete = true;
  }

  public void HideWindow() {
    tweenAlpha.enabled = true;
    tweenAlpha.PlayReverse();


    SndManager.Instance.PlayClickBtn();
  }

  public void OnClickAccept() {
    if (isStory) {
      ASingleton<GameManager>.Instance.LoadLevel("Pages_1_2", true);
    }
    else {
      GameInfoBase gameplay = null;

      var gameResources = ASingleton<GameManager>.Instance.gameResources;
      // Update current gameplay
      if (ASingleton<GameManager>.Instance.currentGameplay == null || ASingleton<GameManager>.Instance.currentGameplay.mode != GameMode.Endless) {
        ASingleton<GameManager>.Instance.currentGameplay = ASingleton<GameManager>.Instance.gameplaysContainer.GetRandomEndless(false);
      }

      ASingleton<GameManager>.Instance.LoadLevel("Gameplay", true);
    }
  }
}

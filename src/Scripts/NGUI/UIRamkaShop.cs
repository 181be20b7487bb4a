/*
 * Shop panel. OpenWindow fills the ink meter, power-up costs and owned counts from GameManager's
 * gameResources and lifts the HUD currency block onto an overlay panel. HideWindow fades out and
 * puts that block back, so the two calls are meant to be paired. Buying inspiration with diamonds
 * and buying a single power-up each go through a confirmation box, and resources change only in
 * its accept callback. A shared wasClicked flag keeps a second power purchase dialog from opening
 * while one is pending.
 */
using UnityEngine;

public class UIRamkaShop : MonoBehaviour {
  /// <summary>
  /// Meter for a resource amount: one active object out of several level objects, plus a value
  /// label and a maximum label.
  /// </summary>
  [System.Serializable]
  public class InkField {
    public UILabel labelValue;
    public UILabel labelMax;
    public GameObject[] levels = new GameObject[0];
    public int MaxLevel = 20;

    /// <summary>
    /// Mathf.Lerp clamps its factor to 0..1, so the value label is lvl limited to 0..max. For
    /// example, lvl 10, max 20 and five level objects give factor 0.5, label 10, and
    /// (int)Lerp(0,4,0.5) = 2, so only the third object is active. lvl 25 clamps to label 20 and
    /// the last object.
    /// </summary>
    public void SetLevel(int lvl, int max) {
      MaxLevel = max;

      int maxBall = (int)Mathf.Lerp(0, MaxLevel, lvl/(float)MaxLevel);
      int level = (int)Mathf.Lerp(0, levels.Length-1, lvl/(float)MaxLevel);

      for (int i = 0; i < levels.Length; i++) {
        if (i == level) {
          levels[i].SetActive(true);
        } else {
          levels[i].SetActive(false);
        }
      }
      labelValue.text = maxBall.ToString();
      labelMax.text = MaxLevel.ToString();
    }
  }

  public InkField inkField;

  public UILabel labelValuePowerSwap;
  public UILabel labelValuePowerChangeColor;
  public UILabel labelValuePowerRemoveOne;
  public UILabel labelValuePowerShuffle;
  public UILabel labelValuePowerUnicolor;

  public UILabel labelCostPowerSwap;
  public UILabel labelCostPowerChangeColor;
  public UILabel labelCostPowerRemoveOne;
  public UILabel labelCostPowerShuffle;
  public UILabel labelCostPowerUnicolor;

  public UILabel labelDiamondsValue;
  public UILabel labelInkBottle1Value;
  public UILabel labelInkBottle3Value;

  public TweenAlpha tweenAlpha;
  public MenuRoomHUD menuRoomHUD;
  public GameObject ramka;

  /// <summary>
  /// Cached from GameManager in Start or OpenWindow, whichever runs first, so OpenWindow also works
  /// before Start has run.
  /// </summary>
  GameResources gameResources;

  void Start() {
    tweenAlpha.ResetToBeginning();
    tweenAlpha.tweenFactor = 0;
    tweenAlpha.PlayReverse();
    tweenAlpha.enabled = true;

    if (gameResources == null) {
      gameResources = ASingleton<GameManager>.Instance.gameResources;
    }
  }

  public void OpenWindow() {
    isOpen = true;
    // Reopening clears any purchase lock left from an earlier dialog.
    wasClicked = false;

    if (gameResources == null) {
      gameResources = ASingleton<GameManager>.Instance.gameResources;
    }
    ramka.SetActive(true);
    tweenAlpha.PlayForward();
    tweenAlpha.enabled = true;
    inkField.SetLevel(gameResources.playerResources.inspirationPoints, gameResources.playerResources.MAX_INSPIRATION_POINTS);
    labelCostPowerSwap.text = gameResources.shopCosts.powerSwap_diamonds.ToString();
    labelCostPowerChangeColor.text = gameResources.shopCosts.powerChangeColor_diamonds.ToString();
    labelCostPowerRemoveOne.text = gameResources.shopCosts.powerRemoveOne_diamonds.ToString();
    labelCostPowerShuffle.text = gameResources.shopCosts.powerShuffle_diamonds.ToString();
    labelCostPowerUnicolor.text = gameResources.shopCosts.powerUnicolor_diamonds.ToString();

    labelValuePowerSwap.text = gameResources.playerResources.powerSwap.ToString();
    labelValuePowerChangeColor.text = gameResources.playerResources.powerChangeColor.ToString();
    labelValuePowerRemoveOne.text = gameResources.playerResources.powerRemoveOne.ToString();
    labelValuePowerShuffle.text = gameResources.playerResources.powerShuffle.ToString();
    labelValuePowerUnicolor.text = gameResources.playerResources.powerUnicolor.ToString();

    // Moves the HUD currency display under overlayPanel_1 so it shows with the shop. HideWindow
    // moves it back under the MenuRoomHUD transform.
    Helpers.SetNGUIParent(ASimpleSingleton<MenuRoomHUD>.Instance.hud_valutes.transform, ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.cachedTransform, true);

  }

  public void HideWindow() {
    isOpen = false;

    tweenAlpha.enabled = true;
    tweenAlpha.PlayReverse();

    Helpers.SetNGUIParent(ASimpleSingleton<MenuRoomHUD>.Instance.hud_valutes.transform, ASimpleSingleton<MenuRoomHUD>.Instance.transform, true);

    SndManager.Instance.PlayClickBtn();
  }

  [System.NonSerialized]
  public bool isOpen;


  public void OnClickMoney() {
    Debug.Log("OnClickMoney");
  }

  public void OnClickDiamonds() {
    Debug.Log("OnClickDiamonds");
    var diamonds = gameResources.playerResources.diamonds;
    // Price and bottle amount are read from label texts, so those labels must hold plain integers
    // or int.Parse throws a FormatException.
    var diamondsNeeded = int.Parse(labelDiamondsValue.text);
    var inkbottles3ToAdd = int.Parse(labelInkBottle3Value.text);
    var currentInk = gameResources.playerResources.inspirationPoints;
    var maxInk = gameResources.playerResources.MAX_INSPIRATION_POINTS;

    // The checks run in order: full inspiration first, then too few diamonds, and only then the
    // purchase dialog.
    if (currentInk >= maxInk) {
      // Inspiration is maxed! Show message
      Debug.Log("currentInk >= maxInk");
      var confirmationWindow = GameManager.CreateConfirmBoxBig("Max inspiration points reached.", ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject);
      confirmationWindow.SetRamka(-1, 400, -1, -1);
      return;
    }

    if (diamonds < diamondsNeeded) {
      var confirmationWindow = GameManager.CreateConfirmBoxBig("Not enough diamonds.", ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject);
      confirmationWindow.SetRamka(-1, 400, -1, -1);
      Debug.Log("diamonds < diamondsNeeded");
      return;
    }

    // Values are captured at click time. The accept callback caps inspiration at the maximum, so
    // 18 current plus 3 with max 20 stores 20. The local diamonds copy is reduced only to feed the
    // HUD diamond label, while AddMinusDiamonds charges the stored balance.
    var confirmationWindow2 = GameManager.CreateConfirmBoxBig("Diamonds: -" + diamondsNeeded.ToString() + "\nInspiration points: +" + inkbottles3ToAdd.ToString(), ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject, () => {
      diamonds -= diamondsNeeded;
      gameResources.playerResources.inspirationPoints = Mathf.Min(maxInk, currentInk + inkbottles3ToAdd);
      gameResources.AddMinusDiamonds(-diamondsNeeded);
      inkField.SetLevel(gameResources.playerResources.inspirationPoints, gameResources.playerResources.MAX_INSPIRATION_POINTS);
      menuRoomHUD.inkField.SetLevel(gameResources.playerResources.inspirationPoints, gameResources.playerResources.MAX_INSPIRATION_POINTS);
      menuRoomHUD.diamondField.SetValueAndLabel(diamonds);
      Debug.Log("BUY inspirationPoints");
    });
    confirmationWindow2.SetRamka(-1, 400, -1, -1);
  }

  public void OnClickWatchAd() {
    Debug.Log("OnClickWatchAd");
    var confirmationWindow = GameManager.CreateConfirmBoxBig("Not available yet.", ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject);
    confirmationWindow.SetRamka(-1, 400, -1, -1);
  }

  // BUY POWER ITEMS

  bool wasClicked = false;

  /// <summary>
  /// Each power button returns early while wasClicked is set. OpenWindow clears the flag, and so
  /// does the dialog callback in BuyPower that assigns false, so a second quick tap cannot open a
  /// second dialog.
  /// </summary>
  public void OnClickPower_Swap() {
    Debug.Log("OnClickPower_Swap");
    if (wasClicked) {
      return;
    }
    wasClicked = true;
    BuyPower(ESpecialPower.Swap);
  }

  public void OnClickPower_RemoveOne() {
    Debug.Log("OnClickPower_RemoveOne");
    if (wasClicked) {
      return;
    }
    wasClicked = true;
    BuyPower(ESpecialPower.RemoveOne);
  }

  public void OnClickPower_Shuffle() {
    Debug.Log("OnClickPower_Shuffle");
    if (wasClicked) {
      return;
    }
    wasClicked = true;
    BuyPower(ESpecialPower.Shuffle);
  }

  public void OnClickPower_ChangeColor() {
    Debug.Log("OnClickPower_ChangeColor");
    if (wasClicked) {
      return;
    }
    wasClicked = true;
    BuyPower(ESpecialPower.ChangeColor);
  }

  public void OnClickPower_Unicolor() {
    Debug.Log("OnClickPower_Unicolor");
    if (wasClicked) {
      return;
    }
    wasClicked = true;
    BuyPower(ESpecialPower.Unicolor);
  }

  /// <summary>
  /// The price comes from shopCosts.GetPowerCost. Diamonds are compared before any dialog opens but
  /// charged only in the accept callback, which also adds one power, rewrites all five count labels
  /// and refreshes the HUD with its animated update.
  /// </summary>
  void BuyPower(ESpecialPower powerType) {
    int diamondCost = gameResources.shopCosts.powerSwap_diamonds;
    diamondCost = gameResources.shopCosts.GetPowerCost(powerType);

    var diamonds = gameResources.playerResources.diamonds;
    if (diamonds >= diamondCost) {
      // The callback given after null clears wasClicked. The accept callback itself leaves the
      // flag set.
      var confirmationWindow = GameManager.CreateConfirmBoxBig("Not enough money.\nUse diamonds?", ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject, () => {
        gameResources.AddMinusDiamonds(-diamondCost);
        gameResources.AddMinusPower(powerType, 1);

        labelValuePowerSwap.text = gameResources.playerResources.powerSwap.ToString();
        labelValuePowerChangeColor.text = gameResources.playerResources.powerChangeColor.ToString();
        labelValuePowerRemoveOne.text = gameResources.playerResources.powerRemoveOne.ToString();
        labelValuePowerShuffle.text = gameResources.playerResources.powerShuffle.ToString();
        labelValuePowerUnicolor.text = gameResources.playerResources.powerUnicolor.ToString();

        ASimpleSingleton<MenuRoomHUD>.Instance.RefreshResourcesState(true);
        Debug.Log("BUY");
      }, null, () => {
        wasClicked = false;
      });
      confirmationWindow.SetRamka(-1, 400, -1, -1);
    }
    else {
      var confirmationWindow = GameManager.CreateConfirmBoxBig("Not enough resources.", ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject, null, null, () => {
        wasClicked = false;
      });
      confirmationWindow.SetRamka(-1, 400, -1, -1);
    }
  }

}

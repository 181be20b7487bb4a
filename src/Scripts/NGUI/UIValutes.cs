/*
 * Shows money and diamonds from GameManager's player resources in two ValueFields. Each field is
 * either set at once or counted toward its new value by a coroutine that pulses the label's alpha
 * and scale tweens on each change. Start initializes once, and every later OnEnable resyncs both
 * fields instantly.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIValutes : MonoBehaviour {
  [Serializable]
  public class ValueField {
    public UILabel labelValue;
    public TweenAlpha tweenAlpha;
    public TweenScale tweenScale;

    [HideInInspector]
    public int curValue;
    public int destValue = 1000;

    public void AddEffect() {
      // The guard keeps a running pulse from restarting on every frame in which the count changes.
      if (!tweenAlpha.enabled) {
        tweenAlpha.enabled = true;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();

        tweenScale.enabled = true;
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
      }
    }

    public void DisableEffect() {
      tweenAlpha.enabled = true;
      tweenAlpha.PlayReverse();

      tweenScale.enabled = true;
      tweenScale.PlayReverse();
    }

    public void SetValueAndLabel(int value, bool isMoney = false) {
      // Making curValue equal destValue ends any running count coroutine for this field at its
      // next check.
      curValue = destValue = value;
      if (isMoney) {
        labelValue.text = "$" + curValue.ToString();
      }
      else {
        labelValue.text = curValue.ToString();
      }
    }
  }

  // hud
  public ValueField moneyField;
  public ValueField diamondField;
  bool wasInit;

  void Start() {
    if (!wasInit) {
      Initialize();
    }
  }

  void OnEnable() {
    if (wasInit) {
      RefreshState(true);
    }
  }

  void Initialize() {
    RefreshState(true);

    wasInit = true;
  }

  public void RefreshState(bool instant) {
    var gameResources = ASingleton<GameManager>.Instance.gameResources;
    if (instant) {
      this.moneyField.SetValueAndLabel(gameResources.playerResources.money, true);
      this.diamondField.SetValueAndLabel(gameResources.playerResources.diamonds, false);
    } else {
      moneyField.destValue = gameResources.playerResources.money;
      diamondField.destValue = gameResources.playerResources.diamonds;
      // Stopping by name halts earlier count coroutines before both fields start counting toward
      // the new totals.
      StopCoroutine("Do_UpdateValute");
      StopCoroutine("Do_UpdateValute");
      StartCoroutine("Do_UpdateValute", moneyField);
      StartCoroutine("Do_UpdateValute", diamondField);
    }
  }

  IEnumerator Do_UpdateValute(ValueField valuteField) {
    bool isMoney = valuteField == moneyField;
    float curVal = valuteField.curValue;
    float destVal = valuteField.destValue;
    float diff = destVal - curVal;
    // Upward counts take one step of 1 at once so the first frame already shows a change; for
    // example, 100 toward 300 becomes 101.
    if (diff > 0) {
      curVal += 1f;
      curVal = Mathf.Min(curVal, destVal);
    }

    while (valuteField.curValue != valuteField.destValue) {
      // Speed is half the starting gap per second, so a count takes about two seconds: 100 to 300
      // moves 100 per second. Min or Max stops any overshoot, and the loop ends when the truncated
      // value equals destValue.
      curVal += Time.deltaTime * diff * 0.5f;
      curVal = diff > 0 ? Mathf.Min(curVal, destVal) : Mathf.Max(curVal, destVal);
      if (valuteField.curValue != (int)curVal) {
        valuteField.curValue = (int)curVal;
        if (isMoney) {
          valuteField.labelValue.text = "$" + valuteField.curValue.ToString();
        } else {
          valuteField.labelValue.text = valuteField.curValue.ToString();
        }
        valuteField.AddEffect();
      }
      yield return null;
    }
  }
}

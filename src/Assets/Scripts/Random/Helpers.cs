/*
 * Static helpers for NGUI. They reparent widgets, shift or rebase draw depths, and enable or
 * disable buttons while recolouring their labels. They also attach click or tween-finished
 * callbacks, add self-removing alpha tweens and place a glow prefab behind a button.
 * labelColorDisabled and labelColorEnabled are the label colours the button helpers apply.
 */
using UnityEngine;

public class Helpers
{
    public static Color labelColorDisabled = new Color(0.47f, 0.427f, 0.34f);
    public static Color labelColorEnabled = new Color(0.87f, 0.77f, 0.56f);

    public static void SetNGUIParent(Transform child, Transform parent, bool worldPositionStays = true)
    {
        child.SetParent(parent, worldPositionStays);
        // GetComponentsInChildren includes child itself but skips inactive objects; each widget
        // found is told its parent changed after the move.
        var wl = child.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < wl.Length; i++)
        {
            wl[i].ParentHasChanged();
        }
    }

    public static void DepthOffsetNGUI(GameObject go, int addDepth)
    {
        // true includes inactive objects, so hidden widgets shift too; for example, depth 3 with
        // addDepth 10 becomes 13.
        var wl = go.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < wl.Length; i++)
        {
            wl[i].depth = wl[i].depth + addDepth;
        }
    }

    public static void DepthBaseNGUI(GameObject go, int baseDepth)
    {
        var wl = go.GetComponentsInChildren<UIWidget>(true);
        UIWidget widget_first = null;
        int minDepth = int.MaxValue;
        for (int i = 0; i < wl.Length; i++)
        {
            // Strict less-than keeps the first widget found when several share the lowest depth.
            if (wl[i].depth < minDepth)
            {
                widget_first = wl[i];
                minDepth = widget_first.depth;
            }
        }

        // Every widget shifts by the same amount, so the lowest depth becomes baseDepth and the
        // gaps are kept; for example, depths 5, 7, 9 with base 20 give 20, 22, 24. go needs at
        // least one widget, or widget_first stays null.
        int addDepth = baseDepth - widget_first.depth;
        widget_first.depth = baseDepth;
        for (int i = 0; i < wl.Length; i++)
        {
            if (widget_first != wl[i])
                wl[i].depth = wl[i].depth + addDepth;
        }
    }

    public static void DisableButton(GameObject go, bool setLabelColor = true, bool setBtnDisableColor = true)
    {
        var btn = go.GetComponent<UIButton>();
        if (btn)
        {
            btn.isEnabled = false;
        }

        if (setBtnDisableColor && btn)
        {
            btn.disabledColor = Color.gray;
            btn.UpdateColor(true); //DisableColor
        }

        // Labels are recoloured even when go has no UIButton.
        if (setLabelColor)
        {
            var labels = go.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].color = labelColorDisabled;
            }
        }
    }

    public static void DisableButton(UIButton btn, bool setLabelColor = true, bool setBtnDisableColor = true)
    {
        if (btn)
        {
            btn.isEnabled = false;
        }

        if (setBtnDisableColor && btn)
        {
            btn.disabledColor = Color.gray;
            btn.UpdateColor(true); //DisableColor
        }

        if (setLabelColor)
        {
            var labels = btn.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].color = labelColorDisabled;
            }
        }
    }

    public static void EnableButton(UIButton btn, bool setLabelColor = true)
    {
        if (btn)
        {
            btn.isEnabled = true;
        }

        if (setLabelColor)
        {
            // disabledColor set by DisableButton is left as it is; only the enabled flag and label
            // colours change.
            var labels = btn.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].color = labelColorEnabled;
            }
        }
    }

    public static void EnableButton(GameObject go, bool setLabelColor = true)
    {
        var btn = go.GetComponent<UIButton>();
        if (btn)
        {
            btn.isEnabled = true;
        }

        if (setLabelColor)
        {
            var labels = go.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].color = labelColorEnabled;
            }
        }
    }

    public static void AddButtonEvent(UIButton btn, System.Action action, bool oneShot = true)
    {
        if (!btn)
        {
            return;
        }

        var delegateEvent = new EventDelegate(() => { action(); });

        // With oneShot, NGUI removes the delegate after it first fires, so the action runs on one
        // click only.
        delegateEvent.oneShot = oneShot;
        btn.onClick.Add(delegateEvent);
    }

    public static void ClearButtonEvent(UIButton btn, System.Action newAction = null, bool oneShot = true)
    {
        if (!btn)
        {
            return;
        }

        // Clear removes every click handler on the button, including ones added elsewhere, before
        // the optional new action is added.
        btn.onClick.Clear();

        if (newAction != null)
        {
            EventDelegate delegateEvent = new EventDelegate(() => { newAction(); });
            delegateEvent.oneShot = oneShot;
            btn.onClick.Add(delegateEvent);
        }
    }
    
    public static void AddTweenEvent(UITweener tween, System.Action action, bool oneShot)
    {
        if (!tween)
        {
            return;
        }

        var delegateEvent = new EventDelegate(() => { action(); });
        delegateEvent.oneShot = oneShot;
        tween.AddOnFinished(delegateEvent);
    }

    public static TweenAlpha AddTweenAlpha(GameObject go, float from, float to,
            float duration = 0.5f, float delay = 0,
            bool removeOnFinish = true,
            UITweener.Style style = UITweener.Style.Once,
            UITweener.Method method = UITweener.Method.EaseInOut)
    {
        if (!go)
        {
            return null;
        }

        var ta = go.AddComponent<TweenAlpha>();
        // ignoreTimeScale false makes the tween follow Time.timeScale, so it stalls while
        // timeScale is 0.
        ta.ignoreTimeScale = false;
        ta.method = method;
        ta.style = style;
        ta.from = from;
        ta.to = to;
        ta.delay = delay;
        ta.duration = duration;
        // Each call adds another TweenAlpha component; a zero factor plus ResetToBeginning makes
        // it start at from before PlayForward.
        ta.tweenFactor = 0;
        ta.ResetToBeginning();
        ta.PlayForward();

        if (removeOnFinish)
        {
            // The one-shot finish callback removes the component; the ta check skips this if the
            // tween is already gone.
            Helpers.AddTweenEvent(ta, () =>
            {
                if (ta)
                    GameObject.DestroyImmediate(ta);
            }, oneShot: true);
        }

        return ta;
    }

    public static GameObject AddGlowToButton(UIButton btn, string prefabName = "BtnGlow", float scaleX = 1f, float scaleY = 1f)
    {
        // Loads from the Resources path Tutorial/prefabName, and AddChild places the instance
        // under the button.
        GameObject prefab = Resources.Load<GameObject>("Tutorial/" + prefabName);
        GameObject go = NGUITools.AddChild(btn.gameObject, prefab);

        //BtnGlow offset
        var w = btn.GetComponent<UIWidget>();
        // One depth below the button's widget, so the glow draws behind it; both the button and
        // the prefab root need a UIWidget.
        go.GetComponent<UIWidget>().depth = w.depth - 1;

        if (scaleX != 1f || scaleY != 1f)
        {
            go.transform.localScale = new Vector3(scaleX, scaleY, 1f);
        }

        return go;
    }
}

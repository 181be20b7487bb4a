/*
 * Base for the shelf's popup windows: a ramka shown and hidden with an alpha tween, plus the book
 * it displays. Initialization runs from Start or from the first OpenWindow, whichever comes first.
 * It leaves the tween at its start, playing backwards, so the window starts faded out.
 */
using UnityEngine;

public class UIRamkaBookshelfBase : MonoBehaviour {
    public TweenAlpha tweenAlpha;
    public GameObject ramka;

    protected BookBase book;
    protected bool wasInit = false;

    protected virtual void Start() {
        if(!wasInit) {
            Initialize();
        }
    }

    protected virtual void Initialize() {
        wasInit = true;

        tweenAlpha.ResetToBeginning();
        tweenAlpha.tweenFactor = 0;
        tweenAlpha.PlayReverse();
        tweenAlpha.enabled = true;
    }

    [ContextMenu("OpenWindow")]
    public virtual void OpenWindow() {
        if(!wasInit) {
            Initialize();
        }

        ramka.SetActive(true);
        tweenAlpha.PlayForward();
        tweenAlpha.enabled = true;
    }

    /// <summary>
    /// Hiding only reverses the tween and plays the click sound; ramka itself stays active.
    /// </summary>
    [ContextMenu("HideWindow")]
    public virtual void HideWindow() {
        tweenAlpha.enabled = true;
        tweenAlpha.PlayReverse();

        MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
    }

    public virtual void FillRamka(BookBase book) {
        this.book = book;
    }
}

/*
 * Shows or hides the newspaper overlay by fading it and playing its animation; isAnimFinished lets
 * callers wait until OnAnimFinishEvent reports the animation's end.
 */
using UnityEngine;

public class UINewspaper : MonoBehaviour
{
    public Animator animNewspaper;
    public TweenAlpha tweenAlpha;
    public GameObject blackBg;
    public GameObject newspaperGo;
    [HideInInspector]
    public bool isAnimFinished;

    void Start()
    {
    }

    /// <summary>
    /// playFromBegining restarts the clip on layer 0 at normalized time 0; otherwise Play gets no
    /// start time.
    /// </summary>
    public void Show(bool playFromBegining = true)
    {
        // Cleared before the animation starts so a flag left over from an earlier showing is not
        // read as finished.
        isAnimFinished = false;
        tweenAlpha.enabled = true;
        tweenAlpha.PlayForward();
        animNewspaper.enabled = true;
        if (playFromBegining)
        {
            animNewspaper.Play("Anim_Newspaper", 0, 0);
        }
        else
        {
            animNewspaper.Play("Anim_Newspaper");
        }
    }

    /// <summary>
    /// Disabling the Animator freezes the clip while the overlay fades out.
    /// </summary>
    public void Hide()
    {
        animNewspaper.enabled = false;
        tweenAlpha.enabled = true;
        tweenAlpha.PlayReverse();
    }

    public void OnAnimFinishEvent()
    {
        isAnimFinished = true;
    }
}

using System;
using UnityEngine;

// The screen fade of every scene change and story page: Play(true) fades the scene in (tween.tweenFactor to 1), Play(false) out to black (to 0).
public class Fader : ASimpleSingleton<Fader>
{
    public FaderTween tween;
    public bool playOnStart = true;

    float defaultDuration;
    EventDelegate onFinishDel;

    protected override void Awake()
    {
        base.Awake();
        if (tween == null)
            tween = GetComponent<FaderTween>();
        defaultDuration = tween.duration;
    }

    void Start()
    {
        if (playOnStart)
            Play(true);
    }

    // onFinish runs when this fade ends (not when another Play cuts it); duration <= 0: the tween's own.
    public void Play(bool fadeIn, Action onFinish = null, float delay = 0f, float duration = -1f)
    {
        tween.onFinished.Remove(onFinishDel);
        onFinishDel = null;
        if (onFinish != null)
        {
            onFinishDel = new EventDelegate(() => onFinish());
            onFinishDel.oneShot = true;
            tween.onFinished.Add(onFinishDel);
        }

        tween.duration = duration > 0f ? duration : defaultDuration;
        tween.Play(fadeIn, delay);
    }
}

using UnityEngine;

// The Fader's tween: a TweenAlpha on the full-screen black widget (tweenFactor 0: black, 1: clear)
// whose wait before it plays can be changed while it waits.
public class FaderTween : TweenAlpha
{
    bool forward = true;

    // Plays toward clear (forward) or black after that delay, from where the factor is now.
    public void Play(bool forward, float delay)
    {
        this.forward = forward;
        this.delay = delay;
        enabled = false;
        Play(forward);
    }

    // The tween that plays waits this long from now before it goes on (0: it goes on at once).
    public void UpdateDelay(float delay)
    {
        if (enabled)
            Play(forward, delay);
    }
}

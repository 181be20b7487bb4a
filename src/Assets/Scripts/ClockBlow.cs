/*
 * Plays its particles whatever the gem type, then after one second returns itself through
 * CleanClockBlow.
 */
using UnityEngine;

public class ClockBlow : GemBlow
{
    public override void Clean()
    {
    }

    public override void Init(Gem.TYPE type)
    {
        ps.Play();
        Invoke("cleanAfterBlow", 1f);
    }

    protected override void cleanAfterBlow()
    {
        gmsManager.CleanClockBlow(this);
    }
}

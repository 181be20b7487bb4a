/*
 * Intro page whose Awake and Start overrides only defer to BasePage.
 */
using UnityEngine;

public class Intro_Page_1 : BasePage
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }
}

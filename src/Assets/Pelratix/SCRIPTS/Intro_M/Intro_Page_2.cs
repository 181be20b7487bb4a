/*
 * Intro page whose Awake, Start, PreparePage and State_Load_Enter overrides only call the BasePage
 * versions and add nothing of their own.
 */
using UnityEngine;

public class Intro_Page_2 : BasePage
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void PreparePage()
    {
        base.PreparePage();
    }

    protected override void State_Load_Enter()
    {
        base.State_Load_Enter();
    }
}

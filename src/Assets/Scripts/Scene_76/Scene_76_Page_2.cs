/*
 * Adds no behaviour of its own: each override only calls the base page method, so the page acts as
 * BasePage does.
 */
using UnityEngine;

public class Scene_76_Page_2 : BasePage {

    protected override void Awake() {
        base.Awake();
    }

    // Use this for initialization
    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();

    }

    protected override void State_Load_Enter() {
        base.State_Load_Enter();
    }
}

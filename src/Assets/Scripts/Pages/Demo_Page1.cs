/*
 * Adds nothing to BasePage: every override only calls the base method.
 */
using UnityEngine;

public class Demo_Page1 : BasePage {
    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
    }

    protected override void State_Load_Enter() {
        base.State_Load_Enter();
    }
}

/*
 * Adds nothing to BasePage: Awake and Start only call the base versions.
 */
using UnityEngine;

public class Demo_Page5 : BasePage {
    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
    }
}

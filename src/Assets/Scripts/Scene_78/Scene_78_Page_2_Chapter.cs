/*
 * Only forwards Awake, Start, PreparePage and State_Load_Enter to the base page, adding no
 * behaviour of its own.
 */
using UnityEngine;

public class Scene_78_Page_2_Chapter : BasePage {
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

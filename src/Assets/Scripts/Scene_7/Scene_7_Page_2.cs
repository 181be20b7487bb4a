/*
 * Adds only audio to the base page: on entering Closing it waits closeDuration and then fades the
 * T_MENU theme out over two seconds. The theme keeps playing while the page's own closing runs.
 */
using UnityEngine;


public class Scene_7_Page_2 : BasePage {
    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();
    }

    protected override void State_Open_Enter() {
        base.State_Open_Enter();
    }

    protected override void State_Closing_Enter() {
        base.State_Closing_Enter();

        InvokeAfterTime(closeDuration,
                () => {
                    SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_MENU, 2.0f);
                });
    }
}

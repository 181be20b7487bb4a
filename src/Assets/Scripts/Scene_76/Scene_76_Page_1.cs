/*
 * Fades the T_MENU theme up on opening. On closing, SetDelay on the returned object holds the
 * one-second fade-out back by one second, so the fade ends about two seconds after closing starts.
 */
using UnityEngine;


public class Scene_76_Page_1 : BasePage {

    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();
    }

    protected override void State_Load_Enter() {
        base.State_Load_Enter();
    }

    protected override void State_Open_Enter() {
        base.State_Open_Enter();

        SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_MENU, 2.0f);
    }

    protected override void State_Closing_Enter() {
        base.State_Closing_Enter();

        SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_MENU, 1.0f).SetDelay(1.0f);
    }
    

}

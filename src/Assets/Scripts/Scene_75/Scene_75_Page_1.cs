/*
 * Fades the T_MENU theme up while the page is open and down after closing. It plays the animHand
 * clip when PlayHand runs, starting reka_list from the offset (-7, -16) that PreparePage writes
 * while the Animator is disabled.
 */
using UnityEngine;

public class Scene_75_Page_1 : BasePage {
    public Animator animHand;

    protected override void Awake() {
        base.Awake();
    }

    // Use this for initialization
    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();

        animHand.enabled = false;
        animHand.transform.FindChild("reka_list").localPosition = new Vector3(-7.0f, -16.0f, 0.0f);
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

        InvokeAfterTime(closeDuration,
                () => {
                    SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_MENU, 2.0f);
                });
    }

    /// <summary>
    /// After half a second it enables the Animator and plays PlaySzelest together with
    /// Anim_HandList from the start. It shows the current dialog letter by letter only once the
    /// layer-0 clip has finished.
    /// </summary>
    void PlayHand() {
        InvokeAfterTime(0.5f, () => {
            animHand.enabled = true;
            SndManager.Instance.PlaySzelest();
            animHand.Play("Anim_HandList", 0, 0.0f);
            WaitForAnimationFinish(animHand, "Anim_HandList", () => {
                DisplayLetterByLetterCurDialog();
            }, 0);
        }
        );
    }
}

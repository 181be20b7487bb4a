/*
 * Plays the T_STORY_BLUES theme while the page is open. It keeps the animShadow2 animation stopped
 * at its start until PlayShadow2 runs.
 */
using UnityEngine;


public class Scene_71_Page_1 : BasePage {
    public Animator animShadow2;

    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();

        animShadow2.enabled = false;
        // The Animator is disabled here, so the start position of cien2 is written directly.
        animShadow2.transform.FindChild("cien2").localPosition = new Vector3(-16.0f, -2.0f, 0.0f);
    }

    protected override void State_Load_Enter() {
        base.State_Load_Enter();
    }

    protected override void State_Open_Enter() {
        base.State_Open_Enter();

        SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_BLUES, 2.0f);
    }

    protected override void State_Closing_Enter() {
        base.State_Closing_Enter();

        InvokeAfterTime(closeDuration,
                () => {
                    SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_BLUES, 2.0f);
                });
    }

    /// <summary>
    /// Waits half a second, then plays Anim_Shadow2 from the beginning on layer 0. Only when that
    /// clip has finished does it start showing the current dialog letter by letter.
    /// </summary>
    void PlayShadow2() {
        InvokeAfterTime(0.5f, () => {
            animShadow2.enabled = true;
            animShadow2.Play("Anim_Shadow2", 0, 0.0f);
            WaitForAnimationFinish(animShadow2, "Anim_Shadow2", () => {
                DisplayLetterByLetterCurDialog();
            }, 0);
        }
        );
    }




}

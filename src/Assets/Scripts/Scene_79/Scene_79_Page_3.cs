/*
 * Fades out the T_STORY_NOC theme after closeDuration once closing starts, and plays the animHand
 * clip when PlayHand runs. The clip starts from the reka_wsuwka offset (-7, -16) that PreparePage
 * writes while the Animator is disabled.
 */
using UnityEngine;

public class Scene_79_Page_3 : BasePage {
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
        animHand.transform.FindChild("reka_wsuwka").localPosition = new Vector3(-7.0f, -16.0f, 0.0f);
    }

    protected override void State_Load_Enter() {
        base.State_Load_Enter();
    }

    protected override void State_Closing_Enter() {
        base.State_Closing_Enter();

        SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_NOC, 2.0f).SetDelay(closeDuration);
    }

    /// <summary>
    /// Waits half a second, then plays PlaySzelest and Anim_RekaWsuwka from the start. When the
    /// clip ends it allows and plays the next dialog, rather than revealing the current one letter
    /// by letter.
    /// </summary>
    void PlayHand() {
        InvokeAfterTime(0.5f, () => {
            animHand.enabled = true;
            SndManager.Instance.PlaySzelest();
            animHand.Play("Anim_RekaWsuwka", 0, 0.0f);
            WaitForAnimationFinish(animHand, "Anim_RekaWsuwka", () => {
                currentDialog.allowNextDialog = true;
                PlayNextDialog(false);
            }, 0);
        }
        );
    }
}

/*
 * Plays PlayPociagOdjazd on load and keeps the animBlack overlay fully transparent and stopped
 * until PlayBlack runs. PlayBlack waits half a second and plays Anim_FadeIn on layer 0. It shows
 * the current dialog letter by letter only after that clip ends.
 */
using UnityEngine;

public class Scene_72_Page_2 : BasePage {
    public Animator animBlack;

    protected override void Awake() {
        base.Awake();
    }

    // Use this for initialization
    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();

        animBlack.enabled = false;
        animBlack.GetComponent<SpriteRenderer>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    }

    protected override void State_Load_Enter() {
        base.State_Load_Enter();

        SndManager.Instance.PlayPociagOdjazd();
    }

    void PlayBlack() {
        InvokeAfterTime(0.5f, () => {
            animBlack.enabled = true;
            animBlack.Play("Anim_FadeIn", 0, 0.0f);
            WaitForAnimationFinish(animBlack, "Anim_FadeIn", () => {
                DisplayLetterByLetterCurDialog();
            }, 0);
        }
        );
    }
}

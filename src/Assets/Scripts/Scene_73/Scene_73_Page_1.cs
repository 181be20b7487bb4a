/*
 * Plays PlayPukanie and fades up the T_MENU theme when the page opens, and runs the klamka
 * animation followed by two fades when PlayKlamka is called. PreparePage stops all three
 * Animators, resets the klamka rotation to identity and makes both fade sprites transparent. On
 * closing it waits closeDuration and then fades the theme out over two seconds.
 */
using UnityEngine;

public class Scene_73_Page_1 : BasePage {
    public Animator animKlamka;
    public Animator animDoorFade;
    public Animator animKlamkaFade;

    protected override void Awake() {
        base.Awake();
    }

    // Use this for initialization
    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();

        animKlamka.enabled = false;
        animKlamka.transform.FindChild("klamka").localRotation = Quaternion.identity;

        animDoorFade.enabled = false;
        animDoorFade.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        animKlamkaFade.enabled = false;
        animKlamkaFade.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }

    protected override void State_Load_Enter() {
        base.State_Load_Enter();
    }

    protected override void State_Open_Enter() {
        base.State_Open_Enter();

        SndManager.Instance.PlayPukanie();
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
    /// The chain runs a half-second wait, then the door sound with Anim_WinstonKlamka, another
    /// half-second wait after that clip ends, and then both fade-ins at once. The dialog waits only
    /// on animKlamkaFade, so if the animDoorFade clip were longer it would still be running when
    /// the dialog starts.
    /// </summary>
    void PlayKlamka() {
        InvokeAfterTime(0.5f, () => {
            animKlamka.enabled = true;
            SndManager.Instance.PlayDrzwiOtwieranie(0.7f, 0.8f);
            animKlamka.Play("Anim_WinstonKlamka", 0, 0.0f);
            WaitForAnimationFinish(animKlamka, "Anim_WinstonKlamka", () => {
                InvokeAfterTime(0.5f, () => {
                    animDoorFade.enabled = true;
                    animDoorFade.Play("Anim_FadeIn", 0, 0.0f);

                    animKlamkaFade.enabled = true;
                    animKlamkaFade.Play("Anim_FadeIn", 0, 0.0f);
                    WaitForAnimationFinish(animKlamkaFade, "Anim_FadeIn", () => {
                        DisplayLetterByLetterCurDialog();
                    }, 0);
                });
            }, 0);
        }
        );
    }
}

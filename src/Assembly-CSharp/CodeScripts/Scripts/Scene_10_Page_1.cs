/*
 * Runs one story page with four sprites. PreparePage sets the blurred background and normal Jane
 * fully visible and Ziomek and blurred Jane transparent. PlayBlur later cross-fades between these
 * pairs. Opening the page fades the T_STORY_ULICA theme up over 2 seconds, and closing fades it
 * out after closeDuration.
 */
using UnityEngine;

public class Scene_10_Page_1 : BasePage
{
    public Animator animZiomekFade;
    public Animator animBlurBG;
    public Animator animJaneNormal;
    public Animator animJaneBlur;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void PreparePage()
    {
        base.PreparePage();

        // Ziomek
        animZiomekFade.enabled = false;
        animZiomekFade.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);

        // Bluerd background
        animBlurBG.enabled = false;
        animBlurBG.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

        // Normal jane
        animJaneNormal.enabled = false;
        animJaneNormal.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

        // Blured jane
        animJaneBlur.enabled = false;
        animJaneBlur.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
    }

    protected override void State_Open_Enter()
    {
        base.State_Open_Enter();
        SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_ULICA, 2f);
    }

    protected override void State_Closing_Enter()
    {
        base.State_Closing_Enter();
        InvokeAfterTime(closeDuration, delegate ()
        {
            SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_ULICA, 2f);
        });
    }

    /// <summary>
    /// After a 1 s delay, the blurred background fades out while blurred Jane fades in. When
    /// blurred Jane's fade-in finishes, normal Jane fades out, and Ziomek starts fading in 0.5 s
    /// later. When Ziomek's fade-in finishes, PlaySerce plays, the current dialog is allowed to
    /// advance, and the next dialog starts.
    /// </summary>
    void PlayBlur()
    {
        InvokeAfterTime(1f, delegate ()
        {
            animBlurBG.enabled = true;
            animBlurBG.Play("Anim_FadeOut", 0, 0f);
            animJaneBlur.enabled = true;
            animJaneBlur.Play("Anim_FadeIn", 0, 0f);

            WaitForAnimationFinish(animJaneBlur, "Anim_FadeIn", delegate ()
            {
                animJaneNormal.enabled = true;
                animJaneNormal.Play("Anim_FadeOut", 0, 0f);

                InvokeAfterTime(0.5f, delegate ()
                {
                    animZiomekFade.enabled = true;
                    animZiomekFade.Play("Anim_FadeIn", 0, 0f);
                });

                // The wait on Ziomek's fade-in is registered straight away, not inside the 0.5 s
                // delay above.
                WaitForAnimationFinish(animZiomekFade, "Anim_FadeIn", delegate ()
                {
                    SndManager.Instance.PlaySerce();
                    currentDialog.allowNextDialog = true;
                    PlayNextDialog();
                });
            });
        });
    }
}

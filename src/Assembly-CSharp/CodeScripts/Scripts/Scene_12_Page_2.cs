/*
 * Runs a story page where a hand with Koperta gives way to a closed Koperta, then to the open one
 * and a hand animation. It keeps the T_STORY_GROZA theme started by Scene_12_Page_1 and fades it
 * out after closeDuration when the page closes. ShowKoperta ends by typing the current dialog.
 * ShowSzyfr ends by unlocking and playing the next dialog.
 */
using UnityEngine;

public class Scene_12_Page_2 : BasePage
{
    public Animator animHandList;
    public Animator animHandKoperta;
    public Animator animKopertaClosed;
    public Animator animKopertaOpen;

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

        // Starting state: the hand with Koperta is opaque, both Koperta sprites are transparent,
        // and the hand list sits at (-30, -25). Every animator is disabled so these values hold
        // until a method enables it.
        animHandKoperta.enabled = false;
        animHandKoperta.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

        animKopertaClosed.enabled = false;
        animKopertaClosed.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);

        animKopertaOpen.enabled = false;
        animKopertaOpen.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);

        animHandList.enabled = false;
        animHandList.transform.FindChild("hand").localPosition = new Vector3(-30, -25, 0);
    }

    protected override void State_Open_Enter()
    {
        base.State_Open_Enter();
    }

    protected override void State_Closing_Enter()
    {
        base.State_Closing_Enter();
        InvokeAfterTime(closeDuration, delegate ()
        {
            SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
        });
    }

    /// <summary>
    /// After 0.5 s, fades the hand with Koperta out while the closed Koperta fades in. The current
    /// dialog is typed once the closed Koperta's fade-in has finished.
    /// </summary>
    void ShowKoperta()
    {
        InvokeAfterTime(0.5f, delegate ()
        {
            animHandKoperta.enabled = true;
            animHandKoperta.Play("Anim_FadeOut", 0, 0f);
            animKopertaClosed.enabled = true;
            animKopertaClosed.Play("Anim_FadeIn", 0, 0f);

            WaitForAnimationFinish(animKopertaClosed, "Anim_FadeIn", delegate ()
            {
                DisplayLetterByLetterCurDialog();
            });
        });
    }

    /// <summary>
    /// Chained steps: 0.5 s delay, open Koperta fades in with a paper sound, another 0.5 s after
    /// that fade ends, then the hand list clip. The dialog advances only when that clip finishes.
    /// </summary>
    void ShowSzyfr()
    {
        InvokeAfterTime(0.5f, delegate ()
        {
            animKopertaOpen.enabled = true;
            animKopertaOpen.Play("Anim_FadeIn", 0, 0f);

            SndManager.Instance.PlayPapierSzelest();

            WaitForAnimationFinish(animKopertaOpen, "Anim_FadeIn", delegate ()
            {
                InvokeAfterTime(.5f, delegate ()
                {
                    animHandList.enabled = true;
                    animHandList.Play("Anim_Koperta", 0, 0f);

                    WaitForAnimationFinish(animHandList, "Anim_Koperta", delegate ()
                    {
                        currentDialog.allowNextDialog = true;
                        PlayNextDialog();
                    });
                });
            });
        });
    }
}

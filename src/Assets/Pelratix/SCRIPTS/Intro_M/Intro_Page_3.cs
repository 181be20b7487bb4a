/*
 * Intro page for the Biorko animation. PreparePage freezes the Animator and parks the camera and
 * object at fixed local offsets. PlayBiorko later plays the intro clip and then starts the current
 * dialog.
 */
using UnityEngine;

public class Intro_Page_3 : BasePage
{
    public Animator animBiorko;

    public Camera camBiorko;

    public GameObject biorkoGo;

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

        animBiorko.enabled = false;
        camBiorko.transform.localPosition = new Vector3(0, -14.64f, 0);
        biorkoGo.transform.localPosition = new Vector3(0, -14.98f, 0);
    }

    protected override void State_Open_Enter()
    {
        base.State_Open_Enter();
    }

    private void PlayBiorko()
    {
        InvokeAfterTime(1.0f, () =>
        {
            // PreparePage disabled this Animator, so it has to be re-enabled here or the clip
            // would not advance.
            animBiorko.enabled = true;
            animBiorko.Play("Anim_BiorkoIntro", 0, 0f);
            WaitForAnimationFinish(animBiorko, "Anim_BiorkoIntro", () =>
            {
                Debug.Log("asdasd");
                DisplayLetterByLetterCurDialog();
            });
        });
    }
}

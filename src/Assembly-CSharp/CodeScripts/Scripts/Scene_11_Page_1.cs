/*
 * Runs a story page with a door and a Koperta animation. PreparePage resets the door to its closed
 * pose and puts the Koperta hand back at its start. OpenDoor and PlayKoperta each play an
 * animation and then move the dialog on. The T_STORY_GROZA theme fades up over 2 s on open and
 * fades out after closeDuration on close.
 */
using UnityEngine;

public class Scene_11_Page_1 : BasePage
{
    public Animator animDoor;
    public Animator animKoperta;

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

        // Door
        animDoor.enabled = true;
        animDoor.Play("DoorClosed", 0, 0f);
        animDoor.Play("DanglingKnoob", 1, 0f);
        animDoor.transform.FindChild("drzwi").localPosition = new Vector3(1.61f, 0, 0);
        animDoor.transform.FindChild("framuga").localPosition = new Vector3(-10.03f, 0, 0);
        Transform doorK = animDoor.transform.FindChild("drzwi/klamka");
        doorK.localRotation = Quaternion.Euler(0, 0, -21f);

        // Koperta
        animKoperta.enabled = false;
        Transform kopT = animKoperta.transform.FindChild("hand");
        kopT.localPosition = new Vector3(-24.72f, -18.65f, 0);
        kopT.localRotation = Quaternion.identity;
    }

    protected override void State_Open_Enter()
    {
        base.State_Open_Enter();
        SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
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
    /// Plays the door opening from its start and unlocks and plays the next dialog only once that
    /// clip has finished.
    /// </summary>
    void OpenDoor()
    {
        animDoor.enabled = true;
        animDoor.Play("Anim_OpenDoorMieszkanie", 0, 0f);
        WaitForAnimationFinish(animDoor, "Anim_OpenDoorMieszkanie", delegate ()
        {
            currentDialog.allowNextDialog = true;
            PlayNextDialog();
        });
    }

    /// <summary>
    /// After 1 s, plays the Szelest sound and the Koperta clip. The current dialog is typed out
    /// only after the clip ends.
    /// </summary>
    void PlayKoperta()
    {
        InvokeAfterTime(1f, delegate ()
        {
            SndManager.Instance.PlaySzelest();
            animKoperta.enabled = true;
            animKoperta.Play("Anim_Koperta", 0, 0f);

            WaitForAnimationFinish(animKoperta, "Anim_Koperta", delegate ()
            {
                DisplayLetterByLetterCurDialog();
            });
        }, null, true);
    }
}

/*
 * Holds animPhone stopped, with sluchawka at the origin, until PlayPhone runs, while the T_MENU
 * theme fades up over two seconds on opening.
 */
using UnityEngine;


public class Scene_7_Page_1 : BasePage {
    public Animator animPhone;

    protected override void Awake() {
        base.Awake();
    }

    // Use this for initialization
    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();

        animPhone.enabled = false;
        animPhone.transform.FindChild("sluchawka").localPosition = Vector3.zero;
    }

    protected override void State_Open_Enter() {
        base.State_Open_Enter();

        SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_MENU, 2.0f);
    }

    protected override void State_Closing_Enter() {
        base.State_Closing_Enter();
    }

    /// <summary>
    /// Starts the phone clip and PlayDzwonek together, then after two seconds allows and plays the
    /// next dialog, without waiting for the clip to finish.
    /// </summary>
    void PlayPhone() {
        animPhone.enabled = true;
        animPhone.Play(0);
        SndManager.Instance.PlayDzwonek();

        InvokeAfterTime(2.0f, () => {
            currentDialog.allowNextDialog = true;
            PlayNextDialog(false);
        }
        );
    }
    
}

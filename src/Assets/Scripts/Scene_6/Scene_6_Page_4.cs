/*
 * Sets up a black animFade sprite and an animSmiec object and plays them in order when PlayFade
 * runs. PreparePage disables both Animators, makes the fade sprite opaque black, and puts smiec
 * back at offset (11, 11) with unit scale. PlayFade plays Anim_FadeOut, then PlayPapierKrotki,
 * waits one second and plays the smiec clip. Half a second after that clip ends it allows and
 * plays the next dialog.
 */
using UnityEngine;

public class Scene_6_Page_4 : BasePage {
    public Animator animFade;
    public Animator animSmiec;

    protected override void Awake() {
        base.Awake();
    }

    // Use this for initialization
    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();

        animSmiec.enabled = false;
        animFade.enabled = false;
        animFade.GetComponent<SpriteRenderer>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);

        animSmiec.transform.FindChild("smiec").localPosition = new Vector3(11.0f, 11.0f, 0.0f);
        animSmiec.transform.FindChild("smiec").localScale = Vector3.one; 
    }

    protected override void State_Open_Enter() {
        base.State_Open_Enter();
    }

    void PlayFade() {
        animFade.enabled = true;
        animFade.Play("Anim_FadeOut", 0, 0.0f);
        WaitForAnimationFinish(animFade, "Anim_FadeOut", () => {
            SndManager.Instance.PlayPapierKrotki();
            InvokeAfterTime(1.0f, () => {
                animSmiec.enabled = true;
                animSmiec.Play(0);
                WaitForAnimationFinish(animSmiec, "Anim_Smiec", () => {
                    InvokeAfterTime(0.5f, () => {
                        currentDialog.allowNextDialog = true;
                        PlayNextDialog(false);
                    });
                }, 0);
            }, null, true);
        }, 0); 
    }
}

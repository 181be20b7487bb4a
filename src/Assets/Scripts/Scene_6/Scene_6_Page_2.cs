/*
 * Resets the animTrup figure to a fixed pose when the page is prepared and plays it later as a
 * chained sequence. PreparePage rewinds both Animator layers, disables the Animator, hides the
 * four piorun sprites with zero alpha and writes back the start transforms of trup, ramie and
 * przedramie. PlayTrup waits one second, then plays the layer-0 clip with a sound and then the
 * layer-1 Anim_TrupLightning clip. After that it starts the dialog two seconds later and a
 * coroutine that replays Anim_TrupLightning at random intervals while the page stays Open.
 */
using UnityEngine;

using System;
using System.Collections;

public class Scene_6_Page_2 : BasePage {
    public Animator animTrup;

    protected override void Awake() {
        base.Awake();
    }

    // Use this for initialization
    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();

        // Each layer's clip is played at normalized time 0 before the Animator is disabled, so
        // both layers sit at their start and the next enable plays from the beginning.
        animTrup.Play("Empty", 1, 0.0f);
        animTrup.Play("Anim_Trup", 0, 0.0f);
        animTrup.enabled = false;

        // Alpha 0 makes each piorun sprite invisible; with the Animator disabled nothing else
        // overwrites these colours before PlayTrup runs.
        animTrup.transform.FindChild("piorun").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        animTrup.transform.FindChild("trup/trup_korpus_piorun").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        animTrup.transform.FindChild("trup/trup_korpus_zwykly/ramie/trup_ramie_piorun").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        animTrup.transform.FindChild("trup/trup_korpus_zwykly/ramie/przedramie/trup_przedramie_piorun").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        // The Animator is disabled, so the start pose is written directly to the transforms rather
        // than left to a clip.
        Transform trup = animTrup.transform.FindChild("trup");
        trup.localPosition = Vector3.zero;
        trup.localRotation = Quaternion.Euler(0.0f, 0.0f, -5.0f);

        Transform ramie = animTrup.transform.FindChild("trup/trup_korpus_zwykly/ramie");
        ramie.localPosition = new Vector3(-1.48f, 1.54f, 0.0f);
        ramie.localRotation = Quaternion.Euler(0.0f, 0.0f, -1.68f);

        Transform przedramie = animTrup.transform.FindChild("trup/trup_korpus_zwykly/ramie/przedramie");
        przedramie.localPosition = new Vector3(0.08f, -1.97f, 0.0f);
        przedramie.localRotation = Quaternion.Euler(0.0f, 0.0f, -9.0122f);
    }

    protected override void State_Open_Enter() {
        base.State_Open_Enter();

        // Only layer 1 is rewound on opening; layer 0 keeps the state PreparePage left it in.
        animTrup.Play("Empty", 1, 0.0f);
    }


    void PlayTrup() {
        InvokeAfterTime(1.0f, () => {
            animTrup.enabled = true;
            SndManager.Instance.PlayDramatycznyDzwiek();
            animTrup.Play("Anim_Trup", 0, 0.0f);
            WaitForAnimationFinish(animTrup, "Anim_Trup", () => {
                animTrup.Play("Anim_TrupLightning", 1, 0.0f);
                WaitForAnimationFinish(animTrup, "Anim_TrupLightning", () => {
                    InvokeAfterTime(2.0f, () => {
                        DisplayLetterByLetterCurDialog();
                    }, null, true);

                    StartCoroutine("Do_AnimPiorunRepeat");
                }, 1);
            });
        }, null, true
        );
    }


    /// <summary>
    /// A delay drawn from 0 to 10 seconds counts down by frame time. At 0 the layer-1 clip restarts
    /// at the beginning and a new delay is drawn, so a draw of 3.2 fires after about 3.2 s. The
    /// loop ends on the first frame the page is no longer Open.
    /// </summary>
    IEnumerator Do_AnimPiorunRepeat() {
        float rndTimer = UnityEngine.Random.Range(0.0f, 10.0f);
        while (fsm.currentState == EPageStates.Open) {
            rndTimer -= Time.deltaTime;
            if (rndTimer <= 0.0f) {
                animTrup.Play("Anim_TrupLightning", 1, 0.0f);
                rndTimer = UnityEngine.Random.Range(0.0f, 10.0f);
            }
            yield return null;
        }
    }
}

/*
 * Hides the animPiorun sprite and stops its Animator on preparation, plays PlayDrzwiHuk on load,
 * and on opening plays the clip once before replaying it at random intervals while the page is
 * Open. GetSceneToLoad picks the next scene from the current story info. It returns Gameplay when
 * the story has a gameplay entry; otherwise it calls FinishIntro and picks Scene_6_1.
 */
using UnityEngine;
using System;
using System.Collections;

public class Scene_6_Page_3 : BasePage {
    public Animator animPiorun;

    protected override void Awake() {
        base.Awake();
    }

    // Use this for initialization
    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();

        animPiorun.enabled = false;
        animPiorun.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }

    protected override void State_Load_Enter() {
        base.State_Load_Enter();

        SndManager.Instance.PlayDrzwiHuk();
    }

    protected override void State_Open_Enter() {
        base.State_Open_Enter();

        animPiorun.enabled = true;
        animPiorun.Play(0);

        WaitForAnimationFinish(animPiorun, "Anim_PiorunPostac", 
            () => {
                StartCoroutine("Do_AnimPiorunRepeat");
            });
    }

    /// <summary>
    /// Same random replay as the other pages: a 0 to 10 second delay counts down by frame time.
    /// When it runs out the clip restarts and a new delay is drawn, until the page leaves Open.
    /// </summary>
    IEnumerator Do_AnimPiorunRepeat() {
        float rndTimer = UnityEngine.Random.Range(0.0f, 10.0f);
        while (fsm.currentState == EPageStates.Open) {
            rndTimer -= Time.deltaTime;
            if (rndTimer <= 0.0f) {
                animPiorun.Play(0);
                rndTimer = UnityEngine.Random.Range(0.0f, 10.0f);
            }
            yield return null;
        }
    }

    /// <summary>
    /// With no story info the result stays an empty string and levelToLoad is left unchanged. The
    /// gameplay branch also stores the gameplay in gameInfo and GameManager before returning
    /// Gameplay.
    /// </summary>
    public override string GetSceneToLoad() {
        string result = string.Empty;

        GameStoryInfo _currentGameStoryInfo = GameManager.Instance.currentGameStoryInfo;
        if (_currentGameStoryInfo != null) {
            if (_currentGameStoryInfo.storyGameplay != null) {
                gameInfo = _currentGameStoryInfo.storyGameplay.gameplay;
                GameManager.Instance.currentGameplay = gameInfo;

                levelToLoad = "Gameplay";
                result = levelToLoad;
            } else {
                FinishIntro();

                levelToLoad = "Scene_6_1";
                result = levelToLoad;
            }
        }


        Debug.Log("GetSceneToLoad ========> " + result);
        return result;
    }
}

/*
 * Chooses the scene that follows this page from the current story info, with no visual or audio
 * behaviour of its own.
 */
using UnityEngine;

public class Scene_78_Page_2 : BasePage {
    protected override void Awake() {
        base.Awake();
    }

    // Use this for initialization
    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();

    }

    protected override void State_Load_Enter() {
        base.State_Load_Enter();
    }

    /// <summary>
    /// If the story has a gameplay entry, it is stored in gameInfo and GameManager and Gameplay is
    /// returned; otherwise FinishChapter7 runs and Scene_78_1 is returned. With no story info the
    /// result is an empty string and levelToLoad is left unchanged.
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
                FinishChapter7();

                levelToLoad = "Scene_78_1";
                result = levelToLoad;
            }
        }


        Debug.Log("GetSceneToLoad ========> " + result);
        return result;
    }
}

/// <summary>
/// Handles the last page of this story: it raises and later silences the cheerful theme, and it
/// decides which scene comes next. Depending on the current GameStoryInfo, it returns "Gameplay",
/// "Credits" or an empty string.
/// </summary>
public class Scene_87_Page_3 : BasePage
{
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
	}

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_CHEERFUL, 2f);
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_CHEERFUL, 2f).SetDelay(closeDuration);
	}

	public override string GetSceneToLoad()
	{
		// Stays empty when GameManager has no currentGameStoryInfo; in that case levelToLoad and
		// gameInfo are not touched either.
		string text = string.Empty;
		GameStoryInfo currentGameStoryInfo = ASingleton<GameManager>.Instance.currentGameStoryInfo;
		if (currentGameStoryInfo != null)
		{
			if (currentGameStoryInfo.storyGameplay != null)
			{
				// When a story gameplay exists, it is stored in gameInfo and as GameManager's
				// currentGameplay before "Gameplay" is returned.
				gameInfo = currentGameStoryInfo.storyGameplay.gameplay;
				ASingleton<GameManager>.Instance.currentGameplay = gameInfo;
				levelToLoad = "Gameplay";
				text = levelToLoad;
			}
			else
			{
				// With no story gameplay left, EndGame runs and "Credits" is returned.
				EndGame();
				levelToLoad = "Credits";
				text = levelToLoad;
			}
		}
		UnityEngine.Debug.Log("GetSceneToLoad ========> " + text);
		return text;
	}
}

/// <summary>
/// Handles a page with no animations, only music: on open it raises the crypt theme with
/// SetVolume(0.1f) and the NAPIECIE theme normally. On closing it silences both, each held back by
/// SetDelay(closeDuration) so the music keeps playing while the page closes.
/// </summary>
public class Scene_85_Page_1 : BasePage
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

	protected override void State_Load_Enter()
	{
		base.State_Load_Enter();
	}

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_KRYPTA, 2f).SetVolume(0.1f);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2f);
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_KRYPTA, 2f).SetDelay(closeDuration);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2f).SetDelay(closeDuration);
	}
}

/// <summary>
/// Handles a street page: on open it raises the blues and ULICA themes and plays a footsteps sound.
/// On closing it silences both themes once closeDuration has passed.
/// </summary>
public class Scene_8_Page_1 : BasePage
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
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_BLUES, 2f);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_ULICA, 2f);
		MonoBehaviourSingleton<SndManager>.Instance.PlayKrokiChod();
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		// Here the silencing is postponed with InvokeAfterTime(closeDuration) instead of SetDelay,
		// so neither ThemeSilence call runs until the delay has elapsed.
		InvokeAfterTime(closeDuration, delegate
		{
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_BLUES, 2f);
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_ULICA, 2f);
		});
	}
}

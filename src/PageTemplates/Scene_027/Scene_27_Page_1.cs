/// <summary>
/// Page that raises the T_STORY_CHEERFUL theme when it opens. It silences that theme once
/// closeDuration has passed after closing begins, passing 2 in both calls; preparation adds nothing
/// to BasePage.
/// </summary>
public class Scene_27_Page_1 : BasePage 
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
		
		// 1.   Poprzedni podkład sceny (natężenie +3)
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_CHEERFUL, 2);
	}
	
	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, ()=>{
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_CHEERFUL, 2f);
		});
	}
}

/// <summary>
/// Page that only raises T_STORY_SAMOLOT on opening. It has no closing step; that theme is silenced
/// in Scene_32_Page_2's closing.
/// </summary>
public class Scene_32_Page_1 : BasePage 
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
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_SAMOLOT, 2);        	

	}
}

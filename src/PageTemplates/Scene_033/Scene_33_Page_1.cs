public class Scene_33_Page_1 : BasePage 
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
	
	/// <summary>
	/// Blues is turned up but not silenced here. Scene_33_Page_2 fades it out on closing.
	/// </summary>
	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		
		// 2. Podkład na ten dialog jest taki sam (Blues - wariant 1 i 2)
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_BLUES, 2);
		
	}

}

public class Scene_25_Page_1 : BasePage 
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
		//Tutaj mozna zinicjalizowac zmienne itp
	}
	
	/// <summary>
	/// Nothing here silences T_STORY_BLUES, so it is left playing for later pages to stop.
	/// </summary>
	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		
		// 7. Podkład: Ambient Story - Blues (natężenie +3). Tak samo jak przy poprzednich scenach - bez jego wyłączania!
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_BLUES, 2);
	}
}

/// <summary>
/// Page that raises T_STORY_RADIO and T_STORY_TAXI when it opens. It silences both once
/// closeDuration has passed after closing begins, passing 2 to every call, and adds nothing to
/// BasePage's preparation.
/// </summary>
public class Scene_25_Page_2 : BasePage 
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

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_RADIO, 2);
	    MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_TAXI, 2);
	}
	
	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, ()=>{
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_RADIO, 2f);
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_TAXI, 2f);
		});
	}
}

/*
 * Page that only handles sound. On open it fades up the T_STORY_ULICA and T_MENU themes over 2s
 * and plays PlayWykrecanieNumeru one second later. On close it silences the same two themes after
 * closeDuration.
 */
using UnityEngine;

[AddComponentMenu("RenleVo/Pages(MonoBeh)/Scene_69_Page_1")] // lets you search for this script in Components menu
public class Scene_69_Page_1 : BasePage
{
	// -=-=- Page settings			-=-=-=
	// -=-=- Public variables
	// -=-=- Public references
	// -=-=- Private variables
	// -=-=- Private references

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
	}
	
	// -=-=- FSM STATES 	-=-=-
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
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_ULICA, 2f);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_MENU, 2f);

		// The delayed sound is queued from State_Open_Enter itself, so it plays 1s into every
		// opening of the page.
		InvokeAfterTime(1f, 
		  delegate()
		  {
		  	MonoBehaviourSingleton<SndManager>.Instance.PlayWykrecanieNumeru();
		  }, null, false);

	}
	
	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, 
		  delegate()
		  {
			// Both themes raised on open are silenced here together, each over 2s.
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_ULICA, 2f);
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_MENU, 2f);
		  }, null, false);
	}
}

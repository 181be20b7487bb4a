/*
 * A hand slides in on this page. PreparePage turns animHand off and puts its child
 * "reka_sektretnik" back at (-10, -16, 0). PlayShowHand waits 1s, plays the sound and
 * Anim_HandSekretnik, and types the current dialog once that clip finishes. The PAROWIEC theme
 * fades up over 2s on open and is silenced after closeDuration on close.
 */
using UnityEngine;

[AddComponentMenu("RenleVo/Pages(MonoBeh)/Scene_66_Page_1")] // lets you search for this script in Components menu
public class Scene_66_Page_1 : BasePage
{
	// -=-=- Page settings			-=-=-=
	// -=-=- Public variables
	// -=-=- Public references
	public Animator animHand				= null;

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
		
		animHand.enabled				= false;
		// With its Animator off the clip does not move the hand, so the starting position is
		// written here before each showing.
		animHand.transform.FindChild("reka_sektretnik").localPosition		= new Vector3(-10f, -16f, 0f);
	}
	
	protected override void State_Load_Enter()
	{
		base.State_Load_Enter();
		
	}
	
	protected override void State_Open_Enter()
	{
		base.State_Open_Enter(); 
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_PAROWIEC, 2f);
	}
	
	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, 
		  delegate()
		  {
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_PAROWIEC, 2f);
		  }, null, false);
	}


	// -=-=- FUNCTIONS 	-=-=-=-=-=-=-=-=-=
	void PlayShowHand()
	{
		InvokeAfterTime(1f, 
		  delegate()
		  {
			MonoBehaviourSingleton<SndManager>.Instance.PlaySzelest();
			animHand.enabled = true;
			animHand.Play("Anim_HandSekretnik", 0, 0f);
			WaitForAnimationFinish(animHand, "Anim_HandSekretnik", 
			  delegate()
			  {
				DisplayLetterByLetterCurDialog();
			  }); 
		  }, null, true);
	}
	
	// -=-=- UTILS 	-=-=-=-=-=-=-=-=-=-=-=

	// -=-=- INTERFACE 	-=-=-=-=-=-=-=-=-=-=

}

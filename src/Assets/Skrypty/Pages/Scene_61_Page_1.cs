/*
 * Drives one story page. PreparePage makes the animChaszcze sprite fully opaque with its Animator
 * off. State_Open_Enter raises the T_STORY_PAROWIEC theme over 2 seconds, and State_Closing_Enter
 * silences it only after closeDuration has passed. PlayChaszcze waits half a second, plays
 * PlayLiscie, runs Anim_FadeOut and then advances the dialog.
 */
using UnityEngine;

[AddComponentMenu("RenleVo/Pages(MonoBeh)/Scene_61_Page_1")] // lets you search for this script in Components menu
public class Scene_61_Page_1 : BasePage
{
	// -=-=- Page settings			-=-=-=
	// -=-=- Public variables
	// -=-=- Public references
	public Animator animChaszcze		= null;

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

		// With the Animator off, the colour reset below stays in place until PlayChaszcze enables
		// the Animator again.
		animChaszcze.enabled			= false;
		animChaszcze.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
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
	void PlayChaszcze()
	{
		InvokeAfterTime(.5f, 
		  delegate()
		  {
			MonoBehaviourSingleton<SndManager>.Instance.PlayLiscie();
			animChaszcze.enabled = true;
			animChaszcze.Play("Anim_FadeOut", 0, 0f);
			WaitForAnimationFinish(animChaszcze, "Anim_FadeOut", 
			  delegate()
			  { 
				// allowNextDialog is set before PlayNextDialog so that the current dialog lets the
				// page move on once the fade has finished.
				currentDialog.allowNextDialog = true;
				PlayNextDialog(false); 
			  });
		  }, null, true);
	}
	
	// -=-=- UTILS 	-=-=-=-=-=-=-=-=-=-=-=

	// -=-=- INTERFACE 	-=-=-=-=-=-=-=-=-=-=

}

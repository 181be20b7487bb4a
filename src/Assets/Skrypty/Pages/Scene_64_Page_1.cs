/*
 * Swaps a closed box for an open one. PreparePage shows animSkrzynkaClose and animSzmatka fully
 * opaque and hides animSkrzynkaOpen and animBlik at alpha 0, all with their Animators off.
 * PlayFadeItems waits 1s, plays the sound and cross-fades closed to open. When the open fade-in
 * ends it fades animSzmatka out, then starts Anim_Blik repeating on animBlik and types the current
 * dialog 0.5s later. The PAROWIEC theme rises on open and is silenced after closeDuration on
 * close.
 */
using UnityEngine;

[AddComponentMenu("RenleVo/Pages(MonoBeh)/Scene_64_Page_1")] // lets you search for this script in Components menu
public class Scene_64_Page_1 : BasePage
{
	// -=-=- Page settings			-=-=-=
	// -=-=- Public variables
	// -=-=- Public references
	public Animator animSkrzynkaClose	= null;
	public Animator animSkrzynkaOpen		= null;
	public Animator animSzmatka				= null;
	public Animator animBlik				= null;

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

		animSkrzynkaClose.enabled		= false;
		animSkrzynkaClose.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
		
		animSkrzynkaOpen.enabled			= false;
		animSkrzynkaOpen.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,.0f);

		animSzmatka.enabled				= false;
		animSzmatka.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);

		animBlik.enabled					= false;
		animBlik.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,.0f);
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
	void PlayFadeItems()
	{
		InvokeAfterTime(1f, 
		  delegate()
		  {
			MonoBehaviourSingleton<SndManager>.Instance.PlaySzelest();
			animSkrzynkaClose.enabled = true;
			// Both Play calls are issued in the same step, so the closed and open sprites
			// cross-fade; only the fade-in is waited on.
			animSkrzynkaClose.Play("Anim_FadeOut", 0, 0f);

			animSkrzynkaOpen.enabled = true;
			animSkrzynkaOpen.Play("Anim_FadeIn", 0, 0f);
			WaitForAnimationFinish(animSkrzynkaOpen, "Anim_FadeIn", 
			  delegate()
			  {
				animSzmatka.enabled = true;
				animSzmatka.Play("Anim_FadeOut", 0, 0f);
				WaitForAnimationFinish(animSzmatka, "Anim_FadeOut", 
				  delegate()
				  {
					animBlik.enabled = true;
					// animBlik is enabled just before so the repeating clip can run. The dialog
					// follows 0.5s later without waiting for any glint.
					AnimRepeatRndAnim(animBlik, "Anim_Blik", 0, .1f, 2f);
					InvokeAfterTime(.5f, 
					  delegate()
					  {
						DisplayLetterByLetterCurDialog();
					  }, null, false);
				  }); 
			  });
		  }, null, true);
	}
	
	// -=-=- UTILS 	-=-=-=-=-=-=-=-=-=-=-=

	// -=-=- INTERFACE 	-=-=-=-=-=-=-=-=-=-=

}

/*
 * Reveals a hand over notes. PreparePage switches off both Animators, puts child "reka_notatki" at
 * (-5, -15, 0) and makes animNotatki fully opaque. PlayNotatki waits 1s and fades animNotatki out.
 * Half a second after that fade ends, it plays the sound and Anim_HandNotatkiShow, and it types
 * the current dialog once the hand clip ends. The PAROWIEC theme rises on open and is silenced
 * after closeDuration on close.
 */
using UnityEngine;

[AddComponentMenu("RenleVo/Pages(MonoBeh)/Scene_68_Page_1")] // lets you search for this script in Components menu
public class Scene_68_Page_1 : BasePage
{
	// -=-=- Page settings			-=-=-=
	// -=-=- Public variables
	// -=-=- Public references
	public Animator animHand				= null;
	public Animator animNotatki			= null;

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
		animHand.transform.FindChild("reka_notatki").localPosition		= new Vector3(-5f, -15f, 0f);

		animNotatki.enabled				= false;
		animNotatki.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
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
	void PlayNotatki()
	{
		InvokeAfterTime(1f, 
		  delegate()
		  {
			animNotatki.enabled = true;
			animNotatki.Play("Anim_FadeOut", 0, 0f);
			WaitForAnimationFinish(animNotatki, "Anim_FadeOut", 
			  delegate()
			  { 
				// The hand waits for the full notes fade plus half a second. In total it starts
				// about 1.5s plus the fade length after PlayNotatki is called.
				InvokeAfterTime(.5f, 
				  delegate()
				  {
					MonoBehaviourSingleton<SndManager>.Instance.PlayLiscie();
					animHand.enabled = true;
					animHand.Play("Anim_HandNotatkiShow", 0, 0f);
					WaitForAnimationFinish(animHand, "Anim_HandNotatkiShow",
					  delegate()
					  {
						DisplayLetterByLetterCurDialog();
					  });
				  }, null, false);
			  }); 
		  }, null, true);
	}
	
	// -=-=- UTILS 	-=-=-=-=-=-=-=-=-=-=-=

	// -=-=- INTERFACE 	-=-=-=-=-=-=-=-=-=-=

}

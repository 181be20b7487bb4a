/*
 * Stages a lighter reveal. PreparePage hides everything: the hand child "reka_zapalniczka" goes
 * back to (-12, -15, 0), its AnimEvents effects stop, the light intensity drops to 0, and the
 * bright interior and every animFades sprite are made transparent. PlayLighterShow chains timed
 * steps. One second after the call the hand clip starts, and 0.7s later the light's Animator
 * switches on. Three seconds after the hand clip ends, the hide clip plays. When that finishes,
 * the interior and all fades fade in, the PAROWIEC theme goes quiet, and the current dialog is
 * typed once the interior fade ends. Closing silences both PAROWIEC and NAPIECIE after
 * closeDuration.
 */
using UnityEngine;

[AddComponentMenu("RenleVo/Pages(MonoBeh)/Scene_63_Page_1")] // lets you search for this script in Components menu
public class Scene_63_Page_1 : BasePage
{
	// -=-=- Page settings			-=-=-=
	// -=-=- Public variables
	// -=-=- Public references
	public Animator		animLighter		= null;
	public Light2DProperitiesAnim	lightDarkConrol	= null;
	public Animator		animWnetrzeJasne		= null;
	public Animator[]	animFades					= new Animator[0];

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

		animLighter.enabled			= false;
		animLighter.transform.FindChild("reka_zapalniczka").localPosition	= new Vector3(-12f, -15f, 0f);
		animLighter.GetComponent<AnimEvents>().StopZapalkiLightAnimation();
		animLighter.GetComponent<AnimEvents>().StopIskry();

		lightDarkConrol.GetComponent<Animator>().enabled = false;
		// The light starts at zero intensity. Its Animator is only re-enabled 0.7s into the hand
		// clip in PlayLighterShow.
		lightDarkConrol.intensity				= .0f;

		animWnetrzeJasne.enabled		= false;
		animWnetrzeJasne.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);

		// Applies the same reset as animWnetrzeJasne to each extra fade sprite; an empty array
		// skips this loop.
		for(int i = 0; i < animFades.Length; i++)
		{
			animFades[i].enabled			= false;
			animFades[i].GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
		}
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
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2f);
		  }, null, false);
	}


	// -=-=- FUNCTIONS 	-=-=-=-=-=-=-=-=-=
	void PlayLighterShow()
	{
		InvokeAfterTime(1f, 
		  delegate()
		  {
			animLighter.enabled = true;
			animLighter.Play("Anim_HandLighter", 0, 0f);
			// This 0.7s timer runs alongside the hand clip, not after it, so the light's Animator
			// starts partway through Anim_HandLighter.
			InvokeAfterTime(.7f, 
			  delegate()
			  {
				lightDarkConrol.GetComponent<Animator>().enabled = true;
			  }, null, false);
			WaitForAnimationFinish(animLighter, "Anim_HandLighter", 
			  delegate()
			  {
				InvokeAfterTime(3f, 
				  delegate()
				  {
					animLighter.Play("Anim_HideHandLighter", 0, 0f);
					WaitForAnimationFinish(animLighter, "Anim_HideHandLighter", 
					  delegate()
					  {
						animWnetrzeJasne.enabled = true;
						animWnetrzeJasne.Play("Anim_FadeIn", 0, 0f);
						MonoBehaviourSingleton<SndManager>.Instance.PlayMagiaNapisy();
						MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_PAROWIEC, 2f);
						
						for(int i = 0; i < animFades.Length; i++)
						{
							animFades[i].enabled			= true;
							animFades[i].Play("Anim_FadeIn", 0, 0f);
						}

						WaitForAnimationFinish(animWnetrzeJasne, "Anim_FadeIn", 
						  delegate()
						  {
							DisplayLetterByLetterCurDialog();
						  }); 
					  });
				  }, null, true);				
			  });
		  }, null, true);
	}
	// -=-=- UTILS 	-=-=-=-=-=-=-=-=-=-=-=

	// -=-=- INTERFACE 	-=-=-=-=-=-=-=-=-=-=

}

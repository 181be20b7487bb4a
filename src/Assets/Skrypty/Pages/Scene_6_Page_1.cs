/*
 * Runs a lighter-and-fire sequence in a room, plus a thunder effect. PreparePage disables all four
 * Animators, turns off the lighter light and sparks, and hides and zero-scales both fire objects.
 * It also moves the hand child back to (-20, -20, 0) and sets the BGelems sprites to their start
 * alphas. PlayAnimations starts the room clip 1.5s after the call, then the hand lighter, then 4s
 * later hides the hand and lightens the room. PlayPiorunBig plays one big lightning flash, after
 * which Do_AnimPiorunRepeat replays it at random intervals while the page stays Open.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("RenleVo/Pages(MonoBeh)/Scene_6_Page_1")] // lets you search for this script in Components menu
public class Scene_6_Page_1 : BasePage
{
	// -=-=- Page settings			-=-=-=
	// -=-=- Public variables
	// -=-=- Public references
	public Animator animRoom				= null;
	public Animator handsLighterAnim		= null;
	public Animator lightPropAnim			= null;
	public Animator animPiorunBig			= null;
	
	public Light2DProperitiesAnim lightProp = null;

	public ParticleSystem iskryParticles	= null;

	public GameObject ogien1				= null;
	public GameObject ogien2				= null;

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

		animRoom.enabled				= false;
		handsLighterAnim.enabled		= false;
		lightPropAnim.enabled			= false;
		animPiorunBig.enabled			= false;

		StopZapalkiLightAnimation();
		ogien1.SetActive(false);
		ogien2.SetActive(false);
		ogien1.transform.localScale = Vector3.zero;
		ogien2.transform.localScale = Vector3.zero;

		handsLighterAnim.transform.FindChild("reka_zapalniczka").localPosition = new Vector3(-20f, -20f, 0f);

		transform.FindChild("BGelems/plachta_on").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
		transform.FindChild("BGelems/plachta_off").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
		transform.FindChild("BGelems/blask_ognia").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
		transform.FindChild("BGelems/PiorunAnim/piorun").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
		transform.FindChild("BGelems/drewno").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);


		StopIskry();
	}
		
	protected override void State_Open_Enter()
	{
		base.State_Open_Enter(); 
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_BURZA_WNETRZE, 2f);
	}
	
	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();

		InvokeAfterTime(closeDuration,
		  delegate()
		  {
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_BURZA_WNETRZE, 2f);
		  }, null, false);
	}

	public void StartZapalkiLightAnimation()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayStoryZapalniczka();
		lightPropAnim.enabled			= true;
		lightProp.autoUpdate			= true;
		lightProp.enabled				= true;
	}

	public void StopZapalkiLightAnimation()
	{
		lightPropAnim.enabled			= false;
		
		// Intensity goes to 0 while radius and colour keep their current values.
		// StartZapalkiLightAnimation re-enables autoUpdate and the component.
		lightProp.SetProperties(.0f, lightProp.radius, lightProp.lightColor);
		lightProp.autoUpdate			= false;
		lightProp.enabled				= false;
	}
	
	public void StartIskry()
	{
		iskryParticles.Play();
	}
	
	public void StopIskry()
	{
		iskryParticles.Stop();
	}
	
	// -=-=- FUNCTIONS 	-=-=-=-=-=-=-=-=-=
	void PlayAnimations()
	{
		InvokeAfterTime(.5f, 
		  delegate()
		  {
			InvokeAfterTime(1f, 
			  delegate()
			  {
				MonoBehaviourSingleton<SndManager>.Instance.PlaySzelest();
				animRoom.enabled			= true;
				animRoom.Play("Anim_Scene6Room", 0, 0f);
			  }, null, true);
			// This wait is set up immediately, while Anim_Scene6Room is only started by the 1s
			// timer above.
			WaitForAnimationFinish(animRoom, "Anim_Scene6Room", 
			  delegate()
			  {
				InvokeAfterTime(1f, 
				  delegate()
				  {
				    PlayHandLighter();
					WaitForAnimationFinish(handsLighterAnim, "Anim_HandLighter", 
					  delegate()
					  {
						InvokeAfterTime(4f, 
						  delegate()
						  {
							handsLighterAnim.SetTrigger("TriggerHideHand");
							animRoom.Play("Anim_LightenScene6Room", 0, 0f);
							MonoBehaviourSingleton<SndManager>.Instance.PlayOgien();
						  }, null, true);
					  }); 
				  }, null, true);
			  }); 
			// Also set up at this same moment, although Anim_LightenScene6Room is only played
			// after the room clip, 1s, the hand clip and 4s more. The dialog is typed in its
			// callback.
			WaitForAnimationFinish(animRoom, "Anim_LightenScene6Room", 
			  delegate()
			  { 
				DisplayLetterByLetterCurDialog();
			  }); 
		  }, null, true);
	}
	
	void PlayHandLighter()
	{
		handsLighterAnim.enabled	= true;
		handsLighterAnim.Play("Anim_HandLighter", 0, 0f);
	}
	
	void PlayPiorunBig()
	{
		InvokeAfterTime(.5f, 
		  delegate()
		  {
			animPiorunBig.enabled = true;

			animPiorunBig.Play(0);

			MonoBehaviourSingleton<SndManager>.Instance.PlayGrzmot(.7f);
			
			WaitForAnimationFinish(animPiorunBig, "Anim_PiorunBig", 
			  delegate() 
			  {				
				MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_BURZA_WNETRZE, 2f);
				
				DisplayLetterByLetterCurDialog();
				
				// Stopping by name first means a second call to PlayPiorunBig does not leave two
				// repeat loops running.
				StopCoroutine("Do_AnimPiorunRepeat");
				StartCoroutine("Do_AnimPiorunRepeat");
			  });
		  },
		  null, false);
	}
	
	IEnumerator Do_AnimPiorunRepeat()
	{
		// The first repeat comes 2 to 10 seconds after the loop starts. For example, rndTimer 3.0
		// at 60 fps drops by about 0.0167 per frame and fires after roughly 180 frames.
		float rndTimer = Random.Range(2f, 10f);
		
		// The loop ends as soon as the page FSM leaves Open, for example on closing, so no flashes
		// are started after that.
		while(fsm.currentState == EPageStates.Open)
		{
			rndTimer -= Time.deltaTime;
			if(rndTimer <= 0f)
			{
				animPiorunBig.enabled = true;
				
				animPiorunBig.Play(0);
				
				rndTimer = Random.Range(2f, 10f);
			}
			yield return null;
		}
	}
	
	// -=-=- UTILS 	-=-=-=-=-=-=-=-=-=-=-=

	// -=-=- INTERFACE 	-=-=-=-=-=-=-=-=-=-=

}

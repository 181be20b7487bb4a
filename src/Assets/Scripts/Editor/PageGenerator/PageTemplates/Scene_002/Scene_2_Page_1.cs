/*
 * Stages a page around three animators that preparation switches off and returns to fixed poses.
 * The piorun sprite under animLightining becomes transparent, the g1 and g2 children under
 * animGalzezie get fixed local positions with identity rotation, and animBrama's first child goes
 * to the origin. On opening, animBrama and animGalzezie start two seconds later and
 * T_STORY_BURZA_TLO is raised. The current dialog appears letter by letter once "Anim_brama"
 * finishes. Closing silences the theme after closeDuration, and PlayLightning plays animLightining
 * and moves to the next dialog half a second later.
 */
using UnityEngine;

public class Scene_2_Page_1 : BasePage 
{ 
	public Animator animLightining;
	public Animator animBrama;
	public Animator animGalzezie;
	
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
		
		animLightining.enabled = false;
		// AnimEvents stays off until PlayLightning turns it back on together with the animator, so
		// it is inactive while the page waits.
		animLightining.GetComponent<AnimEvents>().enabled = false;
		animLightining.transform.FindChild("piorun").GetComponent<SpriteRenderer>().color = new Color(1,1,1, 0f);

		animBrama.enabled = false;
		animGalzezie.enabled = false;


		var g1 = animGalzezie.transform.FindChild("g1");
		g1.localPosition = new Vector3(-12.78f, 1.39f, 0);
		g1.rotation = Quaternion.identity;
		var g2 = animGalzezie.transform.FindChild("g2");
		g2.localPosition = new Vector3(12.23f, 0.43f, 0);
		g2.rotation = Quaternion.identity;
 
		animBrama.transform.GetChild(0).transform.localPosition = Vector3.zero;
		
		
	}

	
	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();

		InvokeAfterTime(2f, ()=>{
			animBrama.enabled = true;
			animBrama.Play(0);
			
			animGalzezie.enabled = true;
			animGalzezie.Play(0);
		}, null, true);

		WaitForBrama();
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_BURZA_TLO , 2);
		
	}
	
	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, ()=>{
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_BURZA_TLO, 2f );
		});
	}


	void WaitForBrama()
	{
		
		StartCoroutine(Do_WaitForAnimationFinish(animBrama, "Anim_brama" , () =>{
			DisplayLetterByLetterCurDialog();

		} ));
	}

	void PlayLightning()
	{
		animLightining.enabled = true;
		animLightining.Play(0);
		animLightining.GetComponent<AnimEvents>().enabled = true;
		
		InvokeAfterTime(0.5f, ()=>{
			currentDialog.allowNextDialog = true;
			PlayNextDialog();
		}, null, true);
	}
}

/*
 * Page that restarts animZoomLoop from unit scale each time it is prepared, parks the three shadow
 * children at fixed positions with their animator off, and raises T_STORY_BLUES on opening.
 * PlayShadows plays "Anim_Shadows" after a one-second delay and shows the current dialog letter by
 * letter when it ends.
 */
using UnityEngine;

public class Scene_34_Page_1 : BasePage 
{ 
	public Animator animShadows;
	public Animator animZoomLoop;
	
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
		
		
		animZoomLoop.enabled = false;
		animZoomLoop.transform.localScale = Vector3.one;
		animZoomLoop.enabled = true;
		animZoomLoop.Play(0);
	 
		
		// Kept off until PlayShadows enables it, so the children stay where the lines below put
		// them.
		animShadows.enabled = false;
		animShadows.transform.FindChild("cien1").transform.localPosition = new Vector3(-17,-2,0);
		animShadows.transform.FindChild("cien2").transform.localPosition = new Vector3(-17,-2,0);
		animShadows.transform.FindChild("cien3").transform.localPosition = new Vector3(17,-2,0);
	 
		
	   
	}

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_BLUES, 2);

	}
	
	void PlayShadows()
	{
		InvokeAfterTime(1, ()=>{
			animShadows.enabled = true;
			animShadows.Play("Anim_Shadows",0,0);
			WaitForAnimationFinish(animShadows, "Anim_Shadows", ()=>{
				DisplayLetterByLetterCurDialog();
			});
		}, null, true);
		
	}
}

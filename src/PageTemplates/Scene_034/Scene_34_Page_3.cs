/*
 * Restarts animZoomLoop from unit scale on preparation, in the same order as the other zoom-loop
 * pages. It silences T_STORY_BLUES, raised by Scene_34_Page_1, once closeDuration has passed after
 * closing begins.
 */
using UnityEngine;

public class Scene_34_Page_3 : BasePage 
{ 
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
		
		
		animZoomLoop.enabled = false;
		animZoomLoop.transform.localScale = Vector3.one;
		animZoomLoop.enabled = true;
		animZoomLoop.Play(0);
	}

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();

	}
	
	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, ()=>{
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_BLUES, 2f);
		});
	}
}

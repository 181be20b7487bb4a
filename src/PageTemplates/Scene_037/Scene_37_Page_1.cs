/*
 * Page that staggers the mglyAnims animators with the same start-point and random-speed loop as
 * Scene_36_Page_2. Already on entering the load state rather than the open state, it raises
 * T_STORY_GROZA at volume 0.4 and T_STORY_NOC at 0.1.
 */
using UnityEngine;

public class Scene_37_Page_1 : BasePage 
{ 
	public Animator[] mglyAnims  = new Animator[]{};
	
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
		 
		Animator animator = null;
		for(int i=0;i<mglyAnims.Length; i++)
		{
			animator = mglyAnims[i];
			animator.Play("Page2_Mgla",0,0.3f + i * 0.6f);
			animator.speed = UnityEngine.Random.Range(0.5f, 1f);
		}
		
	}
	
	protected override void State_Load_Enter()
	{
		base.State_Load_Enter();
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2).SetVolume(0.4f);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_NOC, 2).SetVolume(0.1f);

	}
}

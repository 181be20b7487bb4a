/*
 * Page that parks the reka_wytrych child of animHand at a fixed position with the animator off.
 * PlayHandWytrych plays "Anim_HandWytrych" from its start after half a second, then allows and
 * plays the next dialog. Closing silences T_STORY_GROZA and T_STORY_NOC, the themes
 * Scene_37_Page_1 raises on load.
 */
using UnityEngine;

public class Scene_37_Page_2 : BasePage 
{ 
	public Animator animHand;
	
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
		
		animHand.enabled = false;
    	animHand.transform.FindChild("reka_wytrych").localPosition = new Vector3(-20,-16,0);
	}
	
	protected override void State_Load_Enter()
	{
		base.State_Load_Enter();
	}
	
	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, ()=>{
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_NOC, 2f);
		});
	}
	
	
	void PlayHandWytrych()
	{
		InvokeAfterTime(0.5f, ()=>{
			animHand.enabled = true;
			animHand.Play("Anim_HandWytrych",0,0);
			WaitForAnimationFinish(animHand, "Anim_HandWytrych", ()=>{
				currentDialog.allowNextDialog = true;
				PlayNextDialog();
			});
		});

	}
}

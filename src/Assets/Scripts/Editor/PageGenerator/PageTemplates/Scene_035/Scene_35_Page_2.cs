/*
 * Page that starts covered by a fully opaque black sprite with its animator off, and calls
 * PlayWykrecanieNumeru on the sound manager while preparing. FadeBlack waits half a second, raises
 * T_STORY_ULICA at volume 0.1 and T_MENU, plays "Anim_FadeOut" from its start, and shows the
 * current dialog letter by letter when that ends.
 */
using UnityEngine;

public class Scene_35_Page_2 : BasePage 
{ 
	public Animator animBlack;
	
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
		animBlack.enabled = false;
		animBlack.GetComponent< SpriteRenderer>().color = new Color(0,0,0,1);

		MonoBehaviourSingleton<SndManager>.Instance.PlayWykrecanieNumeru();
	}
	
	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
	}
	
	void FadeBlack()
	{
		InvokeAfterTime(0.5f, ()=>{
			MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_ULICA, 2).SetVolume(0.1f);
			MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_MENU, 2);

			animBlack.enabled = true;
			animBlack.Play("Anim_FadeOut",0,0);
			WaitForAnimationFinish(animBlack, "Anim_FadeOut", ()=>{
				DisplayLetterByLetterCurDialog();
			});
		});
		
	}
}

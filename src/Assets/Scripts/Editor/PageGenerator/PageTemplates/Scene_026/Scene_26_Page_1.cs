/*
 * Page that begins covered by animBlack, a black sprite at full opacity with its animator off.
 * PlayFade raises T_STORY_CHEERFUL, plays "Anim_FadeOut" from its start and, when that ends,
 * allows and plays the next dialog. Closing silences the same theme after closeDuration.
 */
using UnityEngine;

public class Scene_26_Page_1 : BasePage 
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
	}

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
	}
	
	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();

		InvokeAfterTime(closeDuration, ()=>{
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_CHEERFUL, 2f);
		});
	}
	
	void PlayFade()
	{
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_CHEERFUL, 2);
		animBlack.enabled = true;
		animBlack.Play("Anim_FadeOut",0,0);
		WaitForAnimationFinish(animBlack, "Anim_FadeOut", ()=>{
			currentDialog.allowNextDialog = true;
			PlayNextDialog();
		});
	}
}

/*
 * Fades in furniture sprites on this page. PreparePage disables animSzafka, animDrzwi and
 * animSzuflady and sets each sprite's alpha to 0. The GROZA and SZCZURY themes rise when the page
 * opens and fade closeDuration after closing begins. PlayShowMeble waits 1 s, plays the search
 * sound, fades in animSzafka and animSzuflady together, then reveals the current line.
 */
using UnityEngine;

public class Scene_44_Page_1 : BasePage
{
	//prefabs
	public Animator animSzafka;
	public Animator animDrzwi;
	public Animator animSzuflady;
	
	// Update this method for initialization
	protected override void Awake() {
		base.Awake();
	}
	// Update this method for initialization
	protected override void Start() {
		base.Start();
	}
	
	// This method is invoked after all page elements have been found
	protected override void PreparePage()
	{
		base.PreparePage();
		
		animSzafka.enabled = false;
		// Alpha 0 on each sprite keeps them hidden until a fade-in clip is played.
		animSzafka.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		
		animDrzwi.enabled = false;
		animDrzwi.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		
		animSzuflady.enabled = false;
		animSzuflady.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
	}
	
	protected override void State_Open_Enter() {
		base.State_Open_Enter();
		
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);
	}
	
	protected override void State_Closing_Enter() {
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, () => {
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);	
		});	
	}
	
	private void PlayShowMeble()
	{
		InvokeAfterTime(1f, () => {
			SndManager.Instance.PlayPrzeszukiwanie();
			animSzafka.enabled = true;
			animSzafka.Play("Anim_FadeIn", 0, 0f);
			animSzuflady.enabled = true;
			animSzuflady.Play("Anim_FadeIn", 0, 0f);
			// Both fades start in the same frame, and only the animSzuflady clip is awaited before
			// the text is revealed.
			WaitForAnimationFinish(animSzuflady, "Anim_FadeIn", () => {
				DisplayLetterByLetterCurDialog();
			});
		}, null, true);
	}
}

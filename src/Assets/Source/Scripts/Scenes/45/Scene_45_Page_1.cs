/*
 * Swaps the animDywan sprite for animDywanRolled and then reveals animKlapa. PreparePage restores
 * the start state: animDywan fully opaque, the other two transparent, and all three Animators
 * disabled. PlayDywan crossfades the two Dywan sprites after 1 s and then reveals the current line
 * letter by letter. PlayKlapa fades in animKlapa with the PlayBrama sound and then releases the
 * dialog to the next line.
 */
using UnityEngine;

public class Scene_45_Page_1 : BasePage
{
	//prefabs
	public Animator animDywan;
	public Animator animDywanRolled;
	public Animator animKlapa;
	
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
		
		animDywan.enabled = false;
		// animDywan starts at alpha 1 while the others start at 0, so the crossfade in PlayDywan
		// begins from a single visible sprite.
		animDywan.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
		
		animDywanRolled.enabled = false;
		animDywanRolled.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

		animKlapa.enabled = false;
		animKlapa.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
	}
	
	protected override void State_Load_Enter() {
		base.State_Load_Enter();
	}
	
	protected override void State_Open_Enter() {
		base.State_Open_Enter();
		
		// The themes rise on open rather than on load, and fade closeDuration after closing
		// begins.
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
	
	private void PlayDywan()
	{
		InvokeAfterTime(1f, () => {
			SndManager.Instance.PlaySzelest();
			animDywanRolled.enabled = true;
			animDywanRolled.Play("Anim_FadeIn", 0, 0f);
			animDywan.enabled = true;
			animDywan.Play("Anim_FadeOut", 0, 0f);
			// Both clips start in the same frame, and only the animDywanRolled fade-in is awaited
			// before the text appears.
			WaitForAnimationFinish(animDywanRolled, "Anim_FadeIn", () => {
				DisplayLetterByLetterCurDialog();
			});
		}, null, true);
	}
	
	private void PlayKlapa()
	{
		InvokeAfterTime(0.5f, () => {
			animKlapa.enabled = true;
			animKlapa.Play("Anim_FadeIn", 0, 0f);
			// The sound starts together with the fade rather than after it.
			SndManager.Instance.PlayBrama();
			WaitForAnimationFinish(animKlapa, "Anim_FadeIn", () => {
				// allowNextDialog is set before PlayNextDialog, so the next line can be played
				// only once the klapa fade has ended.
				currentDialog.allowNextDialog = true;
				PlayNextDialog();
			});
		});
	}
}

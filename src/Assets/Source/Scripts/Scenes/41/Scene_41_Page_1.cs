/*
 * Drives a search page in which the animMeble sprite fades in, then the revolver shows, and later
 * hides. The GROZA and SZCZURY themes rise on load and fade once closing has run for
 * closeDuration. PlayMebleRevolver ends by revealing the current line letter by letter.
 * PlayHideRevolver ends by releasing the dialog to the next line.
 */
using UnityEngine;

public class Scene_41_Page_1 : BasePage
{
	//prefabs
	public Animator animMeble;
	public Animator animRevolver;
	
	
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
		
		animMeble.enabled = false;
		// Alpha 0 keeps the animMeble sprite hidden until Anim_FadeIn plays.
		animMeble.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		
		animRevolver.enabled = false;
		// The revolver is reset to y = -20 on each preparation, so a replay starts from the same
		// position.
		animRevolver.transform.FindChild("3_rewolwer").localPosition = new Vector3(0, -20, 0);
	}
	
	protected override void State_Load_Enter() {
		base.State_Load_Enter();
		
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);
	}
	
	protected override void State_Closing_Enter() {
		base.State_Closing_Enter();
		
		// Silencing waits closeDuration, so both themes start their 2 s fade only after the close
		// transition.
		InvokeAfterTime(closeDuration, () => {
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);
		});	
	
	}
	
	/// <summary>
	/// Timeline: wait 1 s, play the search sound and the furniture fade, then wait 0.5 s after the
	/// fade ends and play the revolver show. The current line is revealed only after the revolver
	/// clip ends.
	/// </summary>
	private void PlayMebleRevolver()
	{
		InvokeAfterTime(1f, () => {
			SndManager.Instance.PlayPrzeszukiwanie();
			animMeble.enabled = true;
			animMeble.Play("Anim_FadeIn", 0, 0f);
			
			WaitForAnimationFinish(animMeble, "Anim_FadeIn", () => {
				InvokeAfterTime(0.5f, () => {
					animRevolver.enabled = true;
					animRevolver.Play("Anim_RevolverShow", 0, 0f);
					WaitForAnimationFinish(animRevolver, "Anim_RevolverShow", () => {
						DisplayLetterByLetterCurDialog();
					});
				}, null, true);
			});
		}, null, true);
	}
	
	/// <summary>
	/// Unlike PlayMebleRevolver, this method finishes by setting allowNextDialog and advancing the
	/// dialog rather than revealing the current line.
	/// </summary>
	private void PlayHideRevolver()
	{
		InvokeAfterTime(0.5f, () => {
			animRevolver.enabled = true;
			animRevolver.Play("Anim_RevolverHide", 0, 0f);
			WaitForAnimationFinish(animRevolver, "Anim_RevolverHide", () => {
				currentDialog.allowNextDialog = true;
				PlayNextDialog();
			});
		}, null, true);
	}
}

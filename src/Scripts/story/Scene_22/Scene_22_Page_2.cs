/*
 * Swaps a blurred leg for a sharp one on command. PreparePage hides animBlurBG and animLegNotBlur
 * at alpha 0 and shows animLegBlur at alpha 1. Opening raises two themes, and closing fades them
 * after the close delay. PlayBlurs fades the background and the sharp leg in, then fades the
 * blurred leg out and shows the dialog once that fade ends.
 */
using UnityEngine;

public class Scene_22_Page_2 : BasePage
{
	public Animator animBlurBG;
	public Animator animLegBlur;
	public Animator animLegNotBlur;

	#region Awake, Start
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}
	#endregion

	#region PREPARE PAGES
	protected override void PreparePage()
	{
		base.PreparePage();

		animBlurBG.enabled = false;
		animBlurBG.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		animLegBlur.enabled = false;
		animLegBlur.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		animLegNotBlur.enabled = false;
		animLegNotBlur.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }
    #endregion //PREPARE PAGES

    #region OPEN ENTER
    protected override void State_Open_Enter()
	{
        base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_POSCIG, 2.0f);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_ULICA, 2.0f);
    }
    #endregion //OPEN ENTER
    #region CLOSING ENTER
    protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		// Both themes fade together once closeDuration has passed.
		InvokeAfterTime(closeDuration, () => {
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_POSCIG, 2.0f);
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_ULICA, 2.0f);
        });
	}
    #endregion //CLOSING ENTER

    #region COMMAND FUNCTIONS
    private void PlayBlurs()
    {
		InvokeAfterTime(1.0f, () => {
			animBlurBG.enabled = true;
			animBlurBG.Play("Anim_FadeIn", 0, 0f);
			animLegNotBlur.enabled = true;
			animLegNotBlur.Play("Anim_FadeIn", 0, 0f);
			// The blurred leg fades out 0.5 s after the other two start fading in, so both legs
			// overlap for that time. With the 1.0 s lead-in, the fade-in starts at 1.0 s and the
			// fade-out at 1.5 s.
			InvokeAfterTime(0.5f, () => {
				animLegBlur.enabled = true;
				animLegBlur.Play("Anim_FadeOut", 0, 0f);
				WaitForAnimationFinish(animLegBlur, "Anim_FadeOut", () => {
					DisplayLetterByLetterCurDialog();
				});
			});
		}, null, true);
	}
    #endregion //COMMAND FUNCTIONS
}

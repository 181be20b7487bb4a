/*
 * Runs a timed search sequence on command. PreparePage hides the three fading sprites at alpha 0
 * and parks the "rece_lornetka" hand at y -20. Opening raises the tension theme, and closing fades
 * it after the close delay. PlaySzufladyHand fades the three sprites in with a search sound,
 * waits, pauses, then plays the hand clip, stops the search sound and shows the dialog.
 */
using UnityEngine;

public class Scene_18_Page_1 : BasePage
{
	public Animator animHand;
	public Animator animSzuflada1;
	public Animator animSzuflada2;
	public Animator animDrzwi;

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

		animHand.enabled = false;
		animHand.transform.FindChild("rece_lornetka").localPosition = new Vector3(0.0f, -20.0f, 0.0f);
		animSzuflada1.enabled = false;
		animSzuflada1.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		animSzuflada2.enabled = false;
		animSzuflada2.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		animDrzwi.enabled = false;
		animDrzwi.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    }
    #endregion //PREPARE PAGES

    #region OPEN ENTER
    protected override void State_Open_Enter()
	{
        base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2.0f);
    }
    #endregion //OPEN ENTER
    #region CLOSING ENTER
    protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		InvokeAfterTime(closeDuration, () => {
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2.0f);
		});
    }
    #endregion //CLOSING ENTER

    #region COMMAND FUNCTIONS
    private void PlaySzufladyHand()
	{
		InvokeAfterTime(1.0f, () => {
			MonoBehaviourSingleton<SndManager>.Instance.PlayPrzeszukiwanie();
			animSzuflada1.enabled = true;
			animSzuflada1.Play("Anim_FadeIn", 0, 0f);
			animSzuflada2.enabled = true;
			animSzuflada2.Play("Anim_FadeIn", 0, 0f);
			animDrzwi.enabled = true;
			animDrzwi.Play("Anim_FadeIn", 0, 0f);
			// Only animSzuflada1's fade is waited on. The other two are started in the same step
			// and are not checked.
			WaitForAnimationFinish(animSzuflada1, "Anim_FadeIn", () => {
				// The 3-second pause keeps the search sound running after the fades before the
				// hand clip starts and SilenceStorySfx ends it.
				InvokeAfterTime(3.0f, () => {
					animHand.enabled = true;
					animHand.Play("Anim_HandLornetka", 0, 0f);
					MonoBehaviourSingleton<SndManager>.Instance.PlaySzelest();
					MonoBehaviourSingleton<SndManager>.Instance.SilenceStorySfx("przeszukiwanie");
					WaitForAnimationFinish(animHand, "Anim_HandLornetka", () => {
						DisplayLetterByLetterCurDialog();
					});
				}, null, true);
			});
		}, null, true);
    }
    #endregion //COMMAND FUNCTIONS
}

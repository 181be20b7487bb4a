/*
 * Plays a blur clip by itself on opening. PreparePage stops the animator at full alpha.
 * State_Open_Enter schedules the clip after half a second and shows the dialog only when the clip
 * finishes.
 */
using UnityEngine;

public class Scene_19_Page_1 : BasePage
{
	public Animator animLornetka;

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

		animLornetka.enabled = false;
		// Full alpha here, unlike the alpha-0 resets on other pages, so the sprite is visible
		// before the clip starts.
		animLornetka.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
	#endregion //PREPARE PAGES

	#region OPEN ENTER
	protected override void State_Open_Enter()
	{
        base.State_Open_Enter();
		InvokeAfterTime(0.5f, () => {
			animLornetka.enabled = true;
			animLornetka.Play("Anim_LornetkaBlur", 0, 0f);
			WaitForAnimationFinish(animLornetka, "Anim_LornetkaBlur", () => {
                DisplayLetterByLetterCurDialog();
            });
		});
		// The themes are raised in the same call, without waiting for the half-second delay given
		// to the clip.
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2.0f);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_ULICA, 2.0f);
    }
    #endregion //OPEN ENTER
    #region CLOSING ENTER
    protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		InvokeAfterTime(closeDuration, () => {
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2.0f);
			MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_ULICA, 2.0f);
		});
    }
    #endregion //CLOSING ENTER
}

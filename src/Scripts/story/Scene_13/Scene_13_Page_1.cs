/*
 * Keeps two sprites fully visible and still until a command fades one out. PreparePage stops both
 * animators at alpha 1, and opening raises the T_STORY_GROZA theme. HideSzyfr starts the fade
 * after half a second and shows the dialog only once the fade ends.
 */
using UnityEngine;

public class Scene_13_Page_1 : BasePage
{
	public Animator animHandList;
	public Animator animKoperta;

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

        animHandList.enabled = false;
		animHandList.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		animKoperta.enabled = false;
		animKoperta.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
	#endregion //PREPARE PAGES

	#region OPEN ENTER
	protected override void State_Open_Enter()
	{
        base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2.0f);
    }
    #endregion //OPEN ENTER
    #region CLOSING ENTER
    protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
    }
    #endregion //CLOSING ENTER

    #region COMMAND FUNCTIONS
    private void HideSzyfr()
	{
		// Play with normalized time 0 restarts "Anim_FadeOut" from its first frame. The dialog
		// text waits on WaitForAnimationFinish, so it appears only after the fade completes.
		InvokeAfterTime(0.5f, () => {
			animHandList.enabled = true;
			animHandList.Play("Anim_FadeOut", 0, 0f);
			WaitForAnimationFinish(animHandList, "Anim_FadeOut", () => {
                DisplayLetterByLetterCurDialog();
            });
		});
    }
    #endregion //COMMAND FUNCTIONS
}

/*
 * Page that restores animLodka and animLodkaCien to full alpha with their animators off.
 * PlayHideLodka waits 1 s, plays Anim_FadeOut on both, then reveals the current dialog letter by
 * letter. T_STORY_WODA is turned up on open and silenced after closeDuration on closing.
 */
using UnityEngine;
using Data;

public class Scene_58_Page_1 : BasePage
{
	public Animator animLodka;
	public Animator animLodkaCien;

	protected override void Awake ()
	{
		base.Awake ();
	}

	protected override void Start ()
	{
		base.Start ();
	}

	/// <summary>
	/// Prepare page
	/// </summary>
	protected override void PreparePage()
	{
		base.PreparePage ();

		animLodka.enabled = false;
		animLodka.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
		animLodkaCien.enabled = false;
		animLodkaCien.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
	}

	protected override void State_Load_Enter ()
	{
		base.State_Load_Enter ();
	}

	protected override void State_Open_Enter ()
	{
		base.State_Open_Enter ();
		SndManager.Instance.ThemeTurnUp (SndManager.THEME_TYPE.T_STORY_WODA, 2.0f);
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter ();

		InvokeAfterTime (closeDuration, () => {
			SndManager.Instance.ThemeSilence (SndManager.THEME_TYPE.T_STORY_WODA, 2f);
		}, null, false);
	}

	void PlayHideLodka()
	{
		InvokeAfterTime (1f, () => {
			animLodka.enabled = true;
			// Play is called without layer or time arguments. Only animLodka's state is waited on
			// below, so the dialog follows its fade and not the animLodkaCien one.
			animLodka.Play("Anim_FadeOut");
			animLodkaCien.enabled = true;
			animLodkaCien.Play("Anim_FadeOut");
			WaitForAnimationFinish(animLodka, "Anim_FadeOut", () => {
				DisplayLetterByLetterCurDialog();
			}, 0);
		}, null, true);
	}
}

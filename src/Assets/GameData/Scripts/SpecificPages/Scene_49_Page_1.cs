/*
 * Page that parks the czytanie_reka child of animHand at (-0.43, -17) with the animator off. On
 * the PlayHand animation event it waits 1 s, plays PlaySzelest and Anim_HandBook from its start,
 * then shows the current dialog letter by letter once that state finishes.
 */
using UnityEngine;
using Data;

public class Scene_49_Page_1 : BasePage
{
	public Animator animHand;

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

		animHand.enabled = false;
		animHand.transform.FindChild ("czytanie_reka").localPosition = new Vector3(-0.43f, -17f, 0f);
	}

	protected override void State_Load_Enter ()
	{
		base.State_Load_Enter ();
	}

	protected override void State_Open_Enter ()
	{
		base.State_Open_Enter ();
		SndManager.Instance.ThemeTurnUp (SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2.0f);
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter ();

		// T_STORY_NAPIECIE is faded out only after closeDuration, once the page close has had time
		// to run.
		InvokeAfterTime (closeDuration, () => {
			SndManager.Instance.ThemeSilence (SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2f);
		}, null, false);
	}

	// Animation event
	void PlayHand()
	{
		InvokeAfterTime (1f, () => {
			SndManager.Instance.PlaySzelest();
			animHand.enabled = true;
			animHand.Play ("Anim_HandBook",0,0f);
			WaitForAnimationFinish (animHand, "Anim_HandBook", () => {
				DisplayLetterByLetterCurDialog();
			}, 0);
		}, null, true);
	}
}

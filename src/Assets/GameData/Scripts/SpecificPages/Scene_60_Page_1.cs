/*
 * Page with three animation-event sequences on animKrzak, animBut and animHand. Each sequence
 * waits a short delay, plays one state from its start and then reveals the current dialog letter
 * by letter. PreparePage makes animKrzak and animBut fully opaque and moves reka_but to (-10, -17)
 * with all animators off, so the fade-outs and hand clips start from a known pose. T_STORY_WODA
 * follows the open and closing states.
 */
using UnityEngine;
using Data;

public class Scene_60_Page_1 : BasePage
{
	public Animator animKrzak;
	public Animator animBut;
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

		animKrzak.enabled = false;
		animKrzak.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
		animBut.enabled = false;
		animBut.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
		animHand.enabled = false;
		animHand.transform.FindChild ("reka_but").localPosition = new Vector3(-10f, -17f, 0f);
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

	void PlayKrzak()
	{
		InvokeAfterTime (1f, () => {
			SndManager.Instance.PlayLiscie();
			animKrzak.enabled = true;
			animKrzak.Play("Anim_FadeOut",0,0f);
			WaitForAnimationFinish(animKrzak, "Anim_FadeOut", () => {
				DisplayLetterByLetterCurDialog();
			}, 0);
		}, null, true);
	}

	void PlayHandBut()
	{
		// Chain: a 0.5 s delay, then the animBut fade, another 0.5 s, then PlaySzelest and
		// Anim_HandButShow. The dialog appears only once the hand state has finished.
		InvokeAfterTime (0.5f, () => {
			animBut.enabled = true;
			animBut.Play("Anim_FadeOut",0,0f);

			WaitForAnimationFinish(animBut, "Anim_FadeOut", () => {
				InvokeAfterTime(0.5f, () => {
					animHand.enabled = true;
					SndManager.Instance.PlaySzelest();
					animHand.Play("Anim_HandButShow",0,0f);

					WaitForAnimationFinish(animHand, "Anim_HandButShow", () => {
						DisplayLetterByLetterCurDialog();
					}, 0);

				}, null, false);

			}, 0);

		}, null, true);
	}

	void PlayHideHand()
	{
		InvokeAfterTime (0.5f, () => {
			// animHand is enabled here as well, so this sequence does not depend on PlayHandBut
			// having run first.
			animHand.enabled = true;
			animHand.Play("Anim_HandButHide",0,0f);
			WaitForAnimationFinish(animHand, "Anim_HandButHide", () => {
				DisplayLetterByLetterCurDialog();
			}, 0);

		}, null, true);
	}
}

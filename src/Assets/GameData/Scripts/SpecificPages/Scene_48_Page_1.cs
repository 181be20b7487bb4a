/*
 * Scene page that resets the animSzafka, animHandKey and animBlinkKey animators to a hidden start
 * pose, fades the T_STORY_NAPIECIE theme in on open, and fades it out once closing has run for
 * closeDuration. The two animation-event handlers, ShowHandKey and PlayShowSzuflada, each chain a
 * delay, a sound, an animator state and a wait for that state before revealing the current dialog
 * letter by letter.
 */
using UnityEngine;
using Data;

public class Scene_48_Page_1 : BasePage
{
	public Animator animHandKey;
	public Animator animSzafka;
	public Animator animBlinkKey;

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

		// The animators are disabled so that the reset transforms and the zero alpha are not
		// overwritten before the animation events enable them again.
		animSzafka.enabled = false;
		animSzafka.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0f);

		animHandKey.enabled = false;
		animHandKey.transform.FindChild ("reka_klucz").localPosition = new Vector3(-15f, -15f, 0f);

		animBlinkKey.enabled = false;
		animBlinkKey.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0f);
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

		InvokeAfterTime (closeDuration, () => {
			SndManager.Instance.ThemeSilence (SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2f);
		}, null, false);
	}
		
	// Animation event
	void ShowHandKey()
	{
		InvokeAfterTime (1f, () => {
			SndManager.Instance.PlaySzelest();
			animHandKey.enabled = true;
			animHandKey.Play ("Anim_HandKey",0,0f);
			// Two timers start when Anim_HandKey finishes: the blink loop after 0.5 s and the
			// dialog after 3 s. The dialog therefore appears 2.5 s after the blink loop has been
			// started.
			WaitForAnimationFinish (animHandKey, "Anim_HandKey", () => {
				InvokeAfterTime(0.5f, () => {
					animBlinkKey.enabled = true;
					AnimRepeatRndAnim(animBlinkKey, "Anim_BlinkKey", 0, 1f, 3f);
				}, null, false);

				InvokeAfterTime(3f, () => {
					DisplayLetterByLetterCurDialog ();
				}, null, true);

			}, 0);
		}, null, true);

	}

	// Animation event
	void PlayShowSzuflada()
	{
		InvokeAfterTime (0.5f, () => {
			SndManager.Instance.PlayDrzwiSkrzypienie();
			animSzafka.enabled = true;
			animSzafka.Play("Anim_FadeIn", 0, 0f);
			WaitForAnimationFinish (animSzafka, "Anim_FadeIn", () => {
				animHandKey.enabled = true;
				animHandKey.Play ("Anim_HandKeyHide",0,0f);
				WaitForAnimationFinish (animHandKey, "Anim_HandKeyHide", () => {
					DisplayLetterByLetterCurDialog ();
				}, 0);
			}, 0);
		}, null, true);
	}
}

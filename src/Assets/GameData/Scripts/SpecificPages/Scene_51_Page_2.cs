/*
 * Page that resets animFireGun and the Room child of animZoom. On the PlayFireGun animation event
 * it plays Anim_ZoomPiwnica followed by Anim_AimGun, then allows and starts the next dialog. It
 * turns no theme up itself, but fades T_STORY_GROZA out after closeDuration when closing.
 */
using UnityEngine;
using Data;

public class Scene_51_Page_2 : BasePage
{
	public Animator animZoom;
	public Animator animFireGun;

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

		animFireGun.enabled = false;
		animFireGun.transform.FindChild ("01").localPosition = new Vector3(0.51f, -15f, 0f);
		animFireGun.transform.FindChild ("zamekHinge").localRotation = Quaternion.identity;

		animZoom.enabled = false;
		// Room is reset to zero position and unit scale so that Anim_ZoomPiwnica starts from the
		// same pose on each visit.
		Transform room2 = animZoom.transform.FindChild ("Room");
		room2.localPosition = Vector3.zero;
		room2.localScale = Vector3.one;
	}

	protected override void State_Load_Enter ()
	{
		base.State_Load_Enter ();
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter ();

		InvokeAfterTime (closeDuration, () => {
			SndManager.Instance.ThemeSilence (SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
		}, null, false);
	}

	// Animation event
	void PlayFireGun()
	{
		InvokeAfterTime (1f, () => {
			animZoom.enabled = true;
			animZoom.Play("Anim_ZoomPiwnica",0,0f);
			WaitForAnimationFinish(animZoom, "Anim_ZoomPiwnica", () => {
				animFireGun.enabled = true;
				animFireGun.Play("Anim_AimGun",0,0f);
				// The aim animation starts only after the zoom has finished, and the dialog starts
				// only after the aim has finished.
				WaitForAnimationFinish(animFireGun, "Anim_AimGun", () => {
					currentDialog.allowNextDialog = true;
					PlayNextDialog(false);
				}, 0);
			}, 0);
		}, null, true);
	}
}

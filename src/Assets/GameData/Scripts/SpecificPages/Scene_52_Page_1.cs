/*
 * Page that puts animFireGun's 01 child at (0.52, -3.86), clears the zamekHinge rotation and turns
 * the animator off. The PlayFireGun animation event waits 1 s, plays Anim_FireGun from its start
 * and, when that finishes, allows and starts the next dialog.
 */
using UnityEngine;
using Data;

public class Scene_52_Page_1 : BasePage
{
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
		animFireGun.transform.FindChild ("01").localPosition = new Vector3(0.52f, -3.86f, 0f);
		animFireGun.transform.FindChild ("zamekHinge").localRotation = Quaternion.identity;
	}

	protected override void State_Load_Enter ()
	{
		base.State_Load_Enter ();
	}

	// Animation event
	void PlayFireGun()
	{
		InvokeAfterTime (1f, () => {
			animFireGun.enabled = true;
			animFireGun.Play("Anim_FireGun",0,0f);
			WaitForAnimationFinish(animFireGun, "Anim_FireGun", () => {
				currentDialog.allowNextDialog = true;
				PlayNextDialog(false);
			}, 0);

		}, null, true);
	}
}

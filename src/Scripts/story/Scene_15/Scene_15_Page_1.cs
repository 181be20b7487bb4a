/*
 * Shows a door-and-koperta animation on command. PreparePage snaps each child of the rig back to
 * its start pose, and opening raises the tension theme, which closing fades after the delay.
 * PlayOpenDoorKoperta plays the clip and then advances to the next dialog.
 */
using UnityEngine;

public class Scene_15_Page_1 : BasePage
{
	public Animator animOpenDookKoperta;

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

		// With the animator off, the hard-coded positions and identity rotations restore the first
		// frame by hand. A reopened page therefore does not keep the pose the clip left.
		animOpenDookKoperta.enabled = false;
		animOpenDookKoperta.transform.FindChild("drzwi").localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		animOpenDookKoperta.transform.FindChild("framuga").localPosition = new Vector3(-10.08f, 0.0f, 0.0f);
		// The path form finds knoob under drzwi, not under the rig root.
		var knoob = animOpenDookKoperta.transform.FindChild("drzwi/knoob");
		knoob.localPosition = new Vector3(-6.44f, -0.27f, 0.0f);
		knoob.localRotation = Quaternion.identity;
		var koperta = animOpenDookKoperta.transform.FindChild("koperta");
		koperta.localPosition = new Vector3(-8.67f, 0.0f, 0.0f);
		koperta.localRotation = Quaternion.identity;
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
		InvokeAfterTime(closeDuration, () => 
		{
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2.0f);
        });
	}
    #endregion //CLOSING ENTER

    #region COMMAND FUNCTIOns
    private void PlayOpenDoorKoperta()
    {
		InvokeAfterTime(0.5f, () => {
			animOpenDookKoperta.enabled = true;
			animOpenDookKoperta.Play("Anim_DoorKoperta", 0, 0f);
			WaitForAnimationFinish(animOpenDookKoperta, "Anim_DoorKoperta", () => {
				// allowNextDialog is set before PlayNextDialog so the jump to the next dialog is
				// permitted once the clip ends.
				currentDialog.allowNextDialog = true;
				PlayNextDialog(false);
			});
		});
	}
    #endregion //COMMAND FUNCTIOns
}

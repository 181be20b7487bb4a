/*
 * Slides a hand into view on command. PreparePage stops the animator and parks "reka_gazeta" at
 * (-15, -20). PlayHandLookOut plays the clip with a rustle sound, then shows the dialog once the
 * clip ends.
 */
using UnityEngine;

public class Scene_16_Page_1 : BasePage
{
	public Animator animHandLookOut;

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
        animHandLookOut.enabled = false;
		animHandLookOut.transform.FindChild("reka_gazeta").localPosition = new Vector3(-15.0f, -20.0f, 0.0f);
	}
	#endregion //PREPARE PAGES

	#region OPEN ENTER
	protected override void State_Open_Enter()
	{
        base.State_Open_Enter();
    }
    #endregion //OPEN ENTER	

    #region COMMAND FUNCTIONS
    private void PlayHandLookOut()
	{
		InvokeAfterTime(0.5f, () => {
			animHandLookOut.enabled = true;
			animHandLookOut.Play("Anim_HandLookOut", 0, 0f);
			// The sound starts together with the clip, while the dialog text waits for
			// WaitForAnimationFinish.
			MonoBehaviourSingleton<SndManager>.Instance.PlaySzelest();
            WaitForAnimationFinish(animHandLookOut, "Anim_HandLookOut", () => {
                DisplayLetterByLetterCurDialog();
            });
		});
	}
    #endregion //COMMAND FUNCTIONS
}

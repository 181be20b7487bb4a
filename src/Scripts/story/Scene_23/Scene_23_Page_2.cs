/*
 * Plays a road-lights clip on command. PreparePage stops the animator, sets "swiatlo_czerwone" to
 * alpha 1 and "swiatlo_zolte" and "swiatlo_zielone" to alpha 0. PlayRoadLights runs the clip after
 * one second and shows the dialog when it ends.
 */
using UnityEngine;

public class Scene_23_Page_2 : BasePage
{
	public Animator animRoadLights;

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

		// The alphas are set by hand because the disabled animator no longer writes them. This is
		// the look shown until the command runs.
		animRoadLights.enabled = false;
		animRoadLights.transform.FindChild("swiatlo_czerwone").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		animRoadLights.transform.FindChild("swiatlo_zolte").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		animRoadLights.transform.FindChild("swiatlo_zielone").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	}
	#endregion //PREPARE PAGES

	#region OPEN ENTER
	protected override void State_Open_Enter()
	{
        base.State_Open_Enter();
    }
    #endregion //OPEN ENTER

    #region COMMAND FUNCTIONS
    private void PlayRoadLights()
    {
		InvokeAfterTime(1.0f, () => {
			animRoadLights.enabled = true;
			// Normalized time 0 restarts the clip from its first frame on each command.
			animRoadLights.Play("Anim_RoadLights", 0, 0f);
			WaitForAnimationFinish(animRoadLights, "Anim_RoadLights", () => {
				DisplayLetterByLetterCurDialog();
			});
		}, null, true);
    }
    #endregion //COMMAND FUNCTIONS
}

/*
 * Page that resets the doorAnim rig to fixed local poses, and from the OpenDoor animation event
 * plays the door animation, then unlocks and starts the next dialog. While the page is open, a
 * coroutine calls PlayGrzmot with a random value at random intervals. The coroutine is started on
 * open and stopped on closing exit, together with silencing T_STORY_BURZA_WNETRZE.
 */
using System.Collections;
using System;
using UnityEngine;
using Data;

public class Scene_4_Page_1 : BasePage
{
	public Animator doorAnim;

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

		doorAnim.enabled = false;
		doorAnim.transform.FindChild("drzwi_framuga").localPosition = new Vector3 (-10.1f, 0f, 0f);
		doorAnim.transform.FindChild("drzwi").localPosition = new Vector3 (0f, 0f, 0f);
		doorAnim.transform.FindChild ("drzwi/klamka").localRotation = Quaternion.identity;
		doorAnim.transform.FindChild ("BGelems").localScale = Vector3.one;
		doorAnim.transform.FindChild ("pajeczyna1").localPosition = new Vector3(9.4f, 8.5f, 0f);
		doorAnim.transform.FindChild ("pajeczyna2").localPosition = new Vector3(11.25f, -6.31f, 0f);
		doorAnim.transform.FindChild ("schody").localPosition = new Vector3(-8.49f, -2.13f, 0f);
	}

	protected override void State_Open_Enter ()
	{
		base.State_Open_Enter ();
		SndManager.Instance.ThemeTurnUp (SndManager.THEME_TYPE.T_STORY_BURZA_WNETRZE, 2.0f);

		// Stopping by name first keeps a repeated open from running two copies of the loop at
		// once.
		StopCoroutine ("Do_PlayGrzmotRandom");
		StartCoroutine ("Do_PlayGrzmotRandom");
	}

	protected override void State_Closing_Exit()
	{
		base.State_Closing_Exit ();

		SndManager.Instance.ThemeSilence (SndManager.THEME_TYPE.T_STORY_BURZA_WNETRZE, 2f);

		StopCoroutine ("Do_PlayGrzmotRandom");		
	}

	protected override void State_Closing_Enter ()
	{
		// PlayPrzeszukiwanie is called before the base closing logic runs.
		SndManager.Instance.PlayPrzeszukiwanie ();
		base.State_Closing_Enter ();
	}

	// Animation events

	void OpenDoor()
	{
		doorAnim.enabled = true;
		doorAnim.Play (0);
		WaitForAnimationFinish (doorAnim, "Anim_DoorScene4", () => {
			// allowNextDialog is set before PlayNextDialog so that the advance to the next dialog
			// is permitted.
			currentDialog.allowNextDialog = true;
			PlayNextDialog(false);		
		}, 0);
	}

	IEnumerator Do_PlayGrzmotRandom()
	{
		float timer = 0f;
		while (true) {
			if (timer <= 0f) {
				SndManager.Instance.PlayGrzmot(Mathf.Lerp(0.1f, 0.3f, UnityEngine.Random.value));

				// Example: Random.value 0.5 gives PlayGrzmot(0.2) and a 4.5 s gap. Gaps always
				// fall between 2 and 7 s, and values between 0.1 and 0.3.
				timer = Mathf.Lerp (2f, 7f, UnityEngine.Random.value);
			}
			timer -= Time.deltaTime;
			yield return null;
		}
	}
}

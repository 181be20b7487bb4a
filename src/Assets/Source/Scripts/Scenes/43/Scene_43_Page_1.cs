/*
 * Opens a door on this page. PreparePage disables the door Animator and puts the door and its
 * frame back at fixed positions. The GROZA and SZCZURY themes rise on load and fade closeDuration
 * after closing begins. PlayDoorOpen waits 1 s, plays Anim_DoorKorytarz from its start and then
 * reveals the current line letter by letter.
 */
using UnityEngine;

public class Scene_43_Page_1 : BasePage
{
	//prefabs
	public Animator animDoor;
	
	// Update this method for initialization
	protected override void Awake() {
		base.Awake();
	}
	// Update this method for initialization
	protected override void Start() {
		base.Start();
	}
	
	// This method is invoked after all page elements have been found
	protected override void PreparePage()
	{
		base.PreparePage();
		
		animDoor.enabled = false;
		// Explicit x offsets make every prepared page start from the same door layout.
		animDoor.transform.FindChild("12_3_drzwi").localPosition = new Vector3(0.01f, 0, 0);
		animDoor.transform.FindChild("12_3_framuga").localPosition = new Vector3(-10.05f, 0, 0);
	}
	
	protected override void State_Load_Enter() {
		base.State_Load_Enter();
		
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);
	}
	
	protected override void State_Closing_Enter() {
		base.State_Closing_Enter();
		
		// The fade is delayed by closeDuration, and then each theme fades over 2 seconds.
		InvokeAfterTime(closeDuration, () => {
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);	
		});	
	}
	
	private void PlayDoorOpen()
	{
		InvokeAfterTime(1f, () => {
			animDoor.enabled = true;
			animDoor.Play("Anim_DoorKorytarz", 0, 0f);
			WaitForAnimationFinish(animDoor, "Anim_DoorKorytarz", () => {
				DisplayLetterByLetterCurDialog();
			});
		}, null, true);
	}
}

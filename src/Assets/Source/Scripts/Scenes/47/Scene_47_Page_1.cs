/*
 * Lights a room on this page. PreparePage turns off both Animators, disables the room's
 * Light2DProperitiesAnim, zeroes the animZarowkaLoop light intensity and calls UpdateMaterials,
 * and hides the room sprite. LightenRoom waits 1 s, plays PlayZarowka and Anim_PiwnicaLightenRoom,
 * then starts the Anim_PiwnicaZarowka clip and reveals the current line.
 */
using UnityEngine;

public class Scene_47_Page_1 : BasePage
{
	//prefabs
	public Animator animRoomLighten;
	public Animator animZarowkaLoop;
	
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
		
		animRoomLighten.enabled = false;
		animRoomLighten.GetComponent<Light2DProperitiesAnim>().enabled = false;
		
		animZarowkaLoop.enabled = false;
		animZarowkaLoop.GetComponent<Light2DProperitiesAnim>().intensity = 0;
		// UpdateMaterials follows the intensity change, so the zero is applied during preparation
		// while the Animator stays disabled.
		animZarowkaLoop.GetComponent<Light2DProperitiesAnim>().UpdateMaterials();
		// Alpha 0 keeps the room sprite hidden until the lighten clip plays.
		animRoomLighten.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
	}
	
	protected override void State_Load_Enter() {
		base.State_Load_Enter();
	}
	
	//control
	protected override void State_Open_Enter() {
		base.State_Open_Enter();
		
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2f);
	}
	
	protected override void State_Closing_Enter() {
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, () => {
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2f);
		});
	}
	
	private void LightenRoom()
	{
		InvokeAfterTime(1f, () => {
			SndManager.Instance.PlayZarowka();
			animRoomLighten.enabled = true;
			// This clip is played by name only, with no layer or start time, unlike the clip
			// below, which is restarted at normalized time 0.
			animRoomLighten.Play("Anim_PiwnicaLightenRoom");
			
			WaitForAnimationFinish(animRoomLighten, "Anim_PiwnicaLightenRoom", () => {
				// The loop clip starts only after the lighten clip ends, in the same callback that
				// reveals the dialog.
				animZarowkaLoop.enabled = true;
				animZarowkaLoop.Play("Anim_PiwnicaZarowka", 0, 0f);
				DisplayLetterByLetterCurDialog();
			});
		}, null, true);
	}
}

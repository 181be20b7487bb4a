using UnityEngine;

public class Scene_46_Page_1 : BasePage
{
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
	}
	
	protected override void State_Load_Enter() {
		base.State_Load_Enter();
	}
	
	//control
	protected override void State_Open_Enter() {
		base.State_Open_Enter();
		
		// The theme turns up on open and is silenced only after closeDuration, so it lasts for the
		// page's whole time on screen.
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2f);
	}
	
	protected override void State_Closing_Enter() {
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, () => {
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2f);
		});
	}
}

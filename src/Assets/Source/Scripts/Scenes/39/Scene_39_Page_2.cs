using UnityEngine;

public class Scene_39_Page_2 : BasePage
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
	
	/// <summary>
	/// Both themes are turned up on load and silenced only after closeDuration, so they last
	/// through the opening and closing transitions.
	/// </summary>
	protected override void State_Load_Enter() {
		base.State_Load_Enter();
		
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);
	}
	
	protected override void State_Closing_Enter() {
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, () => {
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);
		});	
	
	}
	
}

using UnityEngine;

public class Scene_40_Page_1 : BasePage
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
		
		// This page has no closing override, so these themes keep playing after it.
		// Scene_40_Page_2 is the one that silences them.
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);
		
		SndManager.Instance.PlaySzelest();
	}
}

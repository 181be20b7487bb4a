/*
 * Works like BasePage, except that entering the load state also fades up the dark-room theme over
 * 2 seconds.
 */
using UnityEngine;

public class Demo_Page6 : BasePage {
    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
    }
	
	protected override void State_Load_Enter() {
		base.State_Load_Enter();
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_DARK_ROOM, 2f);
	}
	
	
}

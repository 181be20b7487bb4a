/*
 * Sound-only page that behaves like Scene_13_Page_3. The radio and taxi themes rise over two
 * seconds on opening and fade over two seconds after closing.
 */
using UnityEngine;

public class Scene_14_Page_1 : BasePage
{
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
	}
	#endregion //PREPARE PAGES

	#region OPEN ENTER
	protected override void State_Open_Enter()
	{
        base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_RADIO, 2.0f);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_TAXI, 2.0f);
    }
    #endregion //OPEN ENTER
    #region CLOSING ENTER
    protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		// Waiting closeDuration keeps both themes audible for the whole closing transition.
		InvokeAfterTime(closeDuration, () => {
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_RADIO, 2.0f);
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_TAXI, 2.0f);
		});
    }
    #endregion //CLOSING ENTER
}

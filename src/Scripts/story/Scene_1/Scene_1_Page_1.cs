/*
 * Runs a story page with a lightning animation and a storm theme. The lightning stays frozen until
 * the page opens, plays when it opens, and the theme fades after the close delay.
 */
using UnityEngine;

public class Scene_1_Page_1 : BasePage
{
	public UnityEngine.Animator animLightining;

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

		// The animator and its AnimEvents are disabled so nothing plays or fires before opening,
		// and the "piorun" sprite starts at alpha 0.
		animLightining.enabled = false;
		animLightining.GetComponent<AnimEvents>().enabled = false;
		animLightining.transform.FindChild("piorun").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	}
	#endregion //PREPARE PAGES

	#region OPEN ENTER
	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		animLightining.enabled = true;
		// Play(0) restarts the lightning clip each time the page opens.
		animLightining.Play(0);
		animLightining.GetComponent<AnimEvents>().enabled = true;
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_BURZA_TLO, 2.0f);
    }
    #endregion //OPEN ENTER
    #region CLOSING ENTER
    protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		// The fade is deferred by closeDuration, so the storm theme holds through the closing
		// transition.
		InvokeAfterTime(closeDuration, () => {
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_BURZA_TLO, 2.0f);
        });
	}
    #endregion //CLOSING ENTER
}

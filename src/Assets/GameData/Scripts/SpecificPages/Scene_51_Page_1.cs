/*
 * Page whose only own behaviour is to turn T_STORY_GROZA up over 2 s on open. Nothing in this page
 * fades the theme out on closing.
 */
using UnityEngine;
using Data;

public class Scene_51_Page_1 : BasePage
{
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
	}

	protected override void State_Load_Enter ()
	{
		base.State_Load_Enter ();
	}

	protected override void State_Open_Enter ()
	{
		base.State_Open_Enter ();
		SndManager.Instance.ThemeTurnUp (SndManager.THEME_TYPE.T_STORY_GROZA, 2.0f);
	}
}

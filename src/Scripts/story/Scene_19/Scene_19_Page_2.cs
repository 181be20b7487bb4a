/*
 * Page with no objects, sounds or commands of its own. Every override only calls the BasePage
 * version, so all its behaviour comes from BasePage.
 */
using UnityEngine;

public class Scene_19_Page_2 : BasePage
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
    }
    #endregion //OPEN ENTER
}

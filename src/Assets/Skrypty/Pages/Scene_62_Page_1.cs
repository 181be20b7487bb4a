using UnityEngine;

/// <summary>
/// Every override here only forwards to BasePage. This page adds no elements and no theme of its
/// own.
/// </summary>
[AddComponentMenu("RenleVo/Pages(MonoBeh)/Scene_62_Page_1")] // lets you search for this script in Components menu
public class Scene_62_Page_1 : BasePage
{
	// -=-=- Page settings			-=-=-=
	// -=-=- Public variables
	// -=-=- Public references
	// -=-=- Private variables
	// -=-=- Private references

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
	}
	
	// -=-=- FSM STATES 	-=-=-
	protected override void PreparePage()
	{
		base.PreparePage();
	}
	
	protected override void State_Load_Enter()
	{
		base.State_Load_Enter();
		
	}

	// -=-=- FUNCTIONS 	-=-=-=-=-=-=-=-=-=
	// -=-=- UTILS 	-=-=-=-=-=-=-=-=-=-=-=

	// -=-=- INTERFACE 	-=-=-=-=-=-=-=-=-=-=

}

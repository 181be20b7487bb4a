/*
 * Resets a storm page's lightning and zoom animations to their start pose each time the page is
 * prepared. It starts the lightning and the T_STORY_BURZA_TLO theme when the page opens.
 * WaitForZoom plays the zoom with the PlayBrama sound, then lets the dialog advance. PreparePage
 * leaves both Animators disabled, so nothing moves until State_Open_Enter or WaitForZoom turns
 * them on.
 */
using UnityEngine;

public class Scene_3_Page_1 : BasePage
{
	//prefabs
	public Animator animLightining;
	public Animator animZoom;
	
	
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
		
		// Disabling the Animators and the AnimEvents component freezes them, so the hand-set
		// values below stay in place until the page opens.
		animLightining.enabled = false;
		animLightining.GetComponent<AnimEvents>().enabled = false;
		animZoom.enabled = false;
		// Alpha 0 hides the piorun sprite until the lightning animation changes it.
		animLightining.transform.FindChild("piorun").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		
		// Explicit positions, rotations and scale put the zoom elements back in the same layout on
		// every preparation.
		Transform g1 = transform.FindChild("ZoomAnim/g1");
		g1.localPosition = new Vector3(-14.98f, 0.92f, 0);
		g1.rotation = Quaternion.identity;
		
		Transform g2 = transform.FindChild("ZoomAnim/g2");
		g2.localPosition = new Vector3(15.19f, -0.33f, 0);
		g2.rotation = Quaternion.identity;
		
		Transform brama = transform.FindChild("ZoomAnim/brama");
		brama.localPosition = new Vector3(0f, -6.71f, 0);
		
		Transform elems = transform.FindChild("ZoomAnim/BG");
		elems.localScale = Vector3.one;
	}
	
	protected override void State_Open_Enter() {
		base.State_Open_Enter();
		
		animLightining.enabled = true;
		animLightining.Play(0);
		animLightining.GetComponent<AnimEvents>().enabled = true;
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_BURZA_TLO, 2f);
	}
	
	protected override void State_Closing_Exit() {
		base.State_Closing_Exit();
	}

	private void WaitForZoom()
	{
		animZoom.enabled = true;
		animZoom.Play(0);
		SndManager.Instance.PlayBrama();
		// The dialog is released only after Anim_Zoom finishes, and allowNextDialog is set before
		// PlayNextDialog is called.
		StartCoroutine(Do_WaitForAnimationFinish(animZoom, "Anim_Zoom", () => {
			currentDialog.allowNextDialog = true;
			PlayNextDialog();
		}));
	}
}

/*
 * Stages a hit sequence. PreparePage hides the White and Black overlays and resets the zoom
 * elements. The GROZA and SZCZURY themes rise when the page loads. PlayHit waits 0.5 s, silences
 * both themes, plays the zoom, then plays the hit with its sound, and only then lets the dialog
 * continue. Each clip starts at normalized time 0, so a repeated call replays it from the
 * beginning.
 */
using UnityEngine;

public class Scene_39_Page_1 : BasePage
{
	//prefabs
	public Animator animHit;
	public Animator animZoomHit;
	
	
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
		
		animHit.enabled = false;
		// White and black tints are both at alpha 0, so the overlays stay invisible until the hit
		// animation changes them.
		animHit.transform.FindChild("White").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		animHit.transform.FindChild("Black").GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
		
		animZoomHit.enabled = false;
		// Position, scale and rotation of Elems are reset so each preparation starts the zoom from
		// an identity transform.
		Transform zoomElems = animZoomHit.transform.FindChild("Elems");
		zoomElems.localPosition = Vector3.zero;
		zoomElems.localScale = Vector3.one;
		zoomElems.localRotation = Quaternion.identity;
	}
		
	protected override void State_Load_Enter() {
		base.State_Load_Enter();
		
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);
	}
	
	private void PlayHit()
	{
		InvokeAfterTime(0.5f, () => {
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);
			
			animZoomHit.enabled = true;
			animZoomHit.Play("Anim_ZoomHit", 0, 0f);
			// The nested callbacks enforce the order: the hit clip starts only after the zoom clip
			// ends, and the dialog advances only after the hit clip ends.
			WaitForAnimationFinish(animZoomHit, "Anim_ZoomHit", () => {
				animHit.enabled = true;
				SndManager.Instance.PlayUderzenie();
				animHit.Play("Anim_MurderHit", 0, 0f);
				WaitForAnimationFinish(animHit, "Anim_MurderHit", () => {
					currentDialog.allowNextDialog = true;
					PlayNextDialog();
				});
			});
		});
	}
}

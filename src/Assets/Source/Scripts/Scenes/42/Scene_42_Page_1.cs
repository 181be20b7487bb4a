/*
 * Plays a match-lighting sequence on this page. PreparePage returns every element to its unlit
 * state: the room light and maly_plomien are transparent, the animLom sprite is grey at 0.7 with
 * its light at 0, both hands sit at y = -20, and any running Do_LightLom coroutine is stopped.
 * PlayZapalki chains the match clip, a 4 s pause, the room-light clip and the Do_LightLom ramp,
 * then releases the dialog. PlayHideLom fades animLom out and releases the dialog again.
 */
using UnityEngine;
using System.Collections;

public class Scene_42_Page_1 : BasePage
{
	//prefabs
	public Animator animRoomLight;
	public Animator animHandsFire;
	public Animator animLom;
	
	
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
		
		animRoomLight.enabled = false;
		animRoomLight.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		animRoomLight.transform.FindChild("maly_plomien").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		
		animLom.enabled = false;
		animLom.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f, 1);
		// The coroutine is stopped before the intensity is reset to 0; otherwise a still-running
		// ramp would keep raising it on the following frames.
		StopCoroutine("Do_LightLom");
		animLom.GetComponent<Light2DProperitiesAnim>().intensity = 0f;
		
		animHandsFire.enabled = false;
		animHandsFire.transform.FindChild("5_reka_zapalka").localPosition = new Vector3(9f, -20f, 0f);
		animHandsFire.transform.FindChild("4_reka_pudelko_zapalek").localPosition = new Vector3(-15f, -20f, 0f);
		// Calls StopZapalkiLightAnimation on AnimEvents as part of returning the hands to their
		// start state.
		animHandsFire.GetComponent<AnimEvents>().StopZapalkiLightAnimation();
	}
	
	protected override void State_Open_Enter() {
		base.State_Open_Enter();
		
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);
		SndManager.Instance.PlaySzuflada();
	}
	
	protected override void State_Closing_Enter() {
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, () => {
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2f);	
		});	
	}
	
	private void PlayZapalki()
	{
		InvokeAfterTime(0.5f, () => {
			animHandsFire.enabled = true;
			animHandsFire.Play("Anim_FireZapalki", 0, 0f);
			WaitForAnimationFinish(animHandsFire, "Anim_FireZapalki", () => {
				InvokeAfterTime(4f, () => {
					
					animRoomLight.enabled = true;
					animRoomLight.Play("Anim_LightenPokoj", 0, 0f);
					// The room-light and hands-hide clips start in the same frame, but only the
					// room-light clip is awaited.
					animHandsFire.Play("Anim_FireZapalkiHide", 0, 0f);
					
					// Stopping by name before starting means only one ramp runs, even if
					// PlayZapalki is called twice.
					StopCoroutine("Do_LightLom");
					StartCoroutine("Do_LightLom");
					
					WaitForAnimationFinish(animRoomLight, "Anim_LightenPokoj", () => {
						currentDialog.allowNextDialog = true;
						PlayNextDialog();
					});
				}, null, true);
			});
		}, null, true);
	}
	
	private void PlayHideLom()
	{
		InvokeAfterTime(0.5f, () => {
			animLom.enabled = true;
			animLom.Play("Anim_FadeOut", 0, 0f);
			WaitForAnimationFinish(animLom, "Anim_FadeOut", () => {
				currentDialog.allowNextDialog = true;
				PlayNextDialog();
			});
		});
	}
	
	
	/// <summary>
	/// Raises the light by 3 per second until it reaches 3, which takes about one second from 0. It
	/// also lerps the sprite colour from its starting tint toward white by intensity/3. For
	/// example, at intensity 1.5 a 0.7 grey becomes about 0.85. The last step can overshoot 3, and
	/// Color.Lerp clamps the factor to 1.
	/// </summary>
	private IEnumerator Do_LightLom()
	{
		Light2DProperitiesAnim lomLight = animLom.GetComponent<Light2DProperitiesAnim>();
		SpriteRenderer sp = animLom.GetComponent<SpriteRenderer>();
		Color curCol = sp.color;
		while (lomLight.intensity < 3f) {
			lomLight.intensity += 3 * Time.deltaTime;
			sp.color = Color.Lerp(curCol, Color.white, lomLight.intensity / 3f);
			yield return null;
		}
	}
}

using UnityEngine;
using System.Collections;

public class Scene_3_Page_2 : BasePage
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
	
	protected override void State_Open_Enter() {
		base.State_Open_Enter();
		
		// Stop by name before starting, so reopening never runs two Do_PlayGrzmotRandom loops at
		// once.
		StopCoroutine("Do_PlayGrzmotRandom");
		StartCoroutine("Do_PlayGrzmotRandom");
	}
	
	protected override void State_Closing_Enter() {
		base.State_Closing_Enter();
		
		// The theme fades only after closeDuration, so it lasts through the closing transition.
		InvokeAfterTime(closeDuration, () => {
			SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_BURZA_TLO, 2f);
		});	
		
		StopCoroutine("Do_PlayGrzmotRandom");
	}
	
	/// <summary>
	/// Runs until stopped by name. Each pass passes a random value in 0.1–0.4 to PlayGrzmot and
	/// waits 0.5–5 s; Random.value 0.5 gives 0.25 and 2.75 s.
	/// </summary>
	private IEnumerator Do_PlayGrzmotRandom()
	{
		float timer = 0;
		while (true) {
			if (timer <= 0) {
				SndManager.Instance.PlayGrzmot(Mathf.Lerp(0.1f, 0.4f, Random.value));
				timer = Mathf.Lerp(0.5f, 5f, Random.value);
			}
			timer -= Time.deltaTime;
			yield return null;
		}
	}
}

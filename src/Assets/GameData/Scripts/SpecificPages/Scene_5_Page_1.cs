/*
 * Page where animation events drive the szuflada fades, the handsFireAnim ShowZapalki clip, a
 * Light2DProperitiesAnim light and iskryParticles. PreparePage returns each of these to its hidden
 * or stopped state so the page can replay from the start. PlayAnimations chains the steps and ends
 * by revealing the current dialog letter by letter. T_STORY_BURZA_WNETRZE is turned up on open and
 * silenced after closeDuration on closing.
 */
using UnityEngine;
using Data;

public class Scene_5_Page_1 : BasePage
{
	public Animator handsFireAnim;
	public Animator lightPropAnim;
	public Light2DProperitiesAnim lightProp;
	public ParticleSystem iskryParticles;
	public GameObject szuflada1;
	public GameObject szuflada2;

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

		handsFireAnim.enabled = false;
		lightPropAnim.enabled = false;
		StopZapalkiLightAnimation ();

		handsFireAnim.transform.FindChild("5_reka_zapalka").localPosition = new Vector3 (-20, -20, 0);
		handsFireAnim.transform.FindChild("4_reka_pudelko_zapalek").localPosition = new Vector3 (20, -20, 0);

		HideSzuflady ();
		StopIskry ();
	}

	//Animation event
	void OpenSzuflady()
	{
		szuflada1.SetActive (true);
		szuflada2.SetActive (true);
		szuflada1.GetComponent<Animator>().Play("Anim_FadeIn",0,0f);
		szuflada2.GetComponent<Animator>().Play("Anim_FadeIn",0,0f);
		SndManager.Instance.PlaySzelest ();
	}

	void HideSzuflady()
	{
		// The state, the alpha and the active flag are all reset, so that OpenSzuflady starts both
		// fades from an invisible object.
		szuflada1.GetComponent<Animator> ().Play ("Empty",0,0f);
		szuflada2.GetComponent<Animator> ().Play ("Empty",0,0f);
		szuflada1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		szuflada2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		szuflada1.SetActive (false);
		szuflada2.SetActive (false);
	}
		
	protected override void State_Open_Enter ()
	{
		base.State_Open_Enter ();
		SndManager.Instance.ThemeTurnUp (SndManager.THEME_TYPE.T_STORY_BURZA_WNETRZE, 2.0f);
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter ();

		InvokeAfterTime (closeDuration, () => {
			SndManager.Instance.ThemeSilence (SndManager.THEME_TYPE.T_STORY_BURZA_WNETRZE, 2f);
		}, null, false);
	}

	// Animation event
	public void StartZapalkiLightAnimation()
	{
		SndManager.Instance.PlayStoryZapalka();
		lightPropAnim.enabled = true;
		lightProp.autoUpdate = true;
		lightProp.enabled = true;
	}

	public void StopZapalkiLightAnimation()
	{
		lightPropAnim.enabled = false;
		// SetProperties is passed 0 as its first value while the current radius and colour are
		// kept, and autoUpdate is turned off before the component is disabled.
		lightProp.SetProperties(0f, lightProp.radius, lightProp.lightColor);
		lightProp.autoUpdate = false;
		lightProp.enabled = false;
	}

	// Animation event
	public void StartIskry()
	{
		iskryParticles.Play ();
	}

	public void StopIskry()
	{
		iskryParticles.Stop ();
	}

	// Animation event
	void PlayAnimations()
	{
		InvokeAfterTime (2f, () => {
			OpenSzuflady();
			WaitForAnimationFinish(szuflada1.GetComponent<Animator>(), "Anim_FadeIn", () => {
				InvokeAfterTime(1f, () => {
					handsFireAnim.enabled = true;
					handsFireAnim.Play("ShowZapalki",0,0f);
				}, null, true);
			}, 0);

			// This wait is set up right away, alongside the szuflada wait, rather than inside the
			// 1 s timer that starts ShowZapalki.
			WaitForAnimationFinish(handsFireAnim, "ShowZapalki", () => {
				DisplayLetterByLetterCurDialog();
			}, 0);

		}, null, true);
	}
}

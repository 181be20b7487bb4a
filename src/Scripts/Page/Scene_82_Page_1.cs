/// <summary>
/// Handles a page in the same crypt sequence with three steps that can run separately.
/// PlayFadeBlack clears a dark overlay. PlayFades crossfades a closed lid and a cloth into an open
/// lid. PlayHands animates hands with a sound and then advances to the next dialog. PreparePage
/// disables every Animator and resets positions and alphas, so each step starts from a known state.
/// The crypt and GROZA themes rise together on open and are silenced together after closeDuration
/// on closing.
/// </summary>
public class Scene_82_Page_1 : BasePage
{
	public UnityEngine.Animator animWiekoOpen;

	public UnityEngine.Animator animWiekoClose;

	public UnityEngine.Animator animSzmatka;

	public UnityEngine.Animator animHands;

	public UnityEngine.SpriteRenderer fade;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void PreparePage()
	{
		base.PreparePage();
		animHands.enabled = false;
		animHands.transform.FindChild("rece_szkatulka_zmknieta").localPosition = new UnityEngine.Vector3(0f, -15f, 0f);
		animWiekoOpen.enabled = false;
		// The open lid starts invisible (alpha 0) while the closed lid and cloth start opaque
		// (alpha 1). These are the starting points for the fade-in and fade-outs in PlayFades.
		animWiekoOpen.GetComponent<UnityEngine.SpriteRenderer>().color = new UnityEngine.Color(1f, 1f, 1f, 0f);
		animWiekoClose.enabled = false;
		animWiekoClose.GetComponent<UnityEngine.SpriteRenderer>().color = new UnityEngine.Color(1f, 1f, 1f, 1f);
		animSzmatka.enabled = false;
		animSzmatka.GetComponent<UnityEngine.SpriteRenderer>().color = new UnityEngine.Color(1f, 1f, 1f, 1f);
		StopCoroutine("Do_FadeOut");
		fade.color = new UnityEngine.Color(0f, 0f, 0f, 0.7411765f);
	}

	protected override void State_Load_Enter()
	{
		base.State_Load_Enter();
	}

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_KRYPTA, 2f);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_KRYPTA, 2f).SetDelay(closeDuration);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_GROZA, 2f).SetDelay(closeDuration);
	}

	private void PlayFadeBlack()
	{
		InvokeAfterTime(0.5f, delegate
		{
			PlayFadeOut(fade, 0.5f, delegate
			{
				DisplayLetterByLetterCurDialog();
			});
		});
	}

	private void PlayFades()
	{
		InvokeAfterTime(1f, delegate
		{
			animSzmatka.enabled = true;
			animSzmatka.Play("Anim_FadeOut", 0, 0f);
			animWiekoClose.enabled = true;
			animWiekoClose.Play("Anim_FadeOut", 0, 0f);
			animWiekoOpen.enabled = true;
			animWiekoOpen.Play("Anim_FadeIn", 0, 0f);
			// All three fades start together, but only animSzmatka's "Anim_FadeOut" is awaited
			// before the dialog is typed.
			WaitForAnimationFinish(animSzmatka, "Anim_FadeOut", delegate
			{
				DisplayLetterByLetterCurDialog();
			});
		}, null, true);
	}

	private void PlayHands()
	{
		InvokeAfterTime(0.5f, delegate
		{
			MonoBehaviourSingleton<SndManager>.Instance.PlaySzelest();
			animHands.enabled = true;
			animHands.Play("Anim_HandsSzkatulka", 0, 0f);
			WaitForAnimationFinish(animHands, "Anim_HandsSzkatulka", delegate
			{
				// Instead of typing the current dialog, this marks it as allowing the next one and
				// moves on with PlayNextDialog(false).
				currentDialog.allowNextDialog = true;
				PlayNextDialog(false);
			});
		});
	}
}

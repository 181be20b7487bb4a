/// <summary>
/// Handles a street page where PlayEye cuts the blues and ULICA themes, plays a heartbeat-style
/// sound with the eye animation, and types the dialog once the animation finishes. PreparePage
/// disables the eye Animator and restores its sprite to full opacity.
/// </summary>
public class Scene_9_Page_1 : BasePage
{
	public UnityEngine.Animator animEye;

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
		animEye.enabled = false;
		// The Animator is disabled first, so the alpha-1 reset is not overwritten.
		animEye.GetComponent<UnityEngine.SpriteRenderer>().color = new UnityEngine.Color(1f, 1f, 1f, 1f);
	}

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_BLUES, 2f);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_ULICA, 2f);
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		InvokeAfterTime(closeDuration, delegate
		{
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_BLUES, 2f);
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_ULICA, 2f);
		});
	}

	private void PlayEye()
	{
		InvokeAfterTime(1f, delegate
		{
			animEye.enabled = true;
			// The animation starts with Play(0), but the finish being awaited is named
			// "Anim_JaneEye".
			animEye.Play(0);
			// Both themes are silenced at the moment the eye plays. State_Closing_Enter silences
			// them again after closeDuration.
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_BLUES, 2f);
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_ULICA, 2f);
			MonoBehaviourSingleton<SndManager>.Instance.PlaySerce();
			WaitForAnimationFinish(animEye, "Anim_JaneEye", delegate
			{
				DisplayLetterByLetterCurDialog();
			});
		});
	}
}

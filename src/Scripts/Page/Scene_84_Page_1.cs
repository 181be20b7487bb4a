/*
 * Handles a crypt page where the blik effect runs from load until the hands-with-box animation
 * hides them, after which the dialog is typed. On open, the crypt theme is raised with
 * SetVolume(0.1f) while the NAPIECIE theme is raised without a volume override. Both themes are
 * silenced after closeDuration.
 */
using UnityEngine;

public class Scene_84_Page_1 : BasePage
{
	public UnityEngine.Animator animHands;

	public BliksEffect blikEffect;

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
		blikEffect.StopBliks();
		animHands.enabled = false;
		// Puts the "rece_szkatulka_otwarta" child back at its starting local position while the
		// Animator is disabled, so "Anim_HandsSzkatulkaHide" replays from there.
		animHands.transform.FindChild("rece_szkatulka_otwarta").localPosition = new UnityEngine.Vector3(-0.93f, -0.68f, 0f);
	}

	protected override void State_Load_Enter()
	{
		base.State_Load_Enter();
		// Bliks start on load rather than on open. PlayHandsHide stops them.
		blikEffect.StartBliks();
	}

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_KRYPTA, 2f).SetVolume(0.1f);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2f);
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_KRYPTA, 2f).SetDelay(closeDuration);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 2f).SetDelay(closeDuration);
	}

	private void PlayHandsHide()
	{
		InvokeAfterTime(1f, delegate
		{
			animHands.enabled = true;
			animHands.Play("Anim_HandsSzkatulkaHide", 0, 0f);
			WaitForAnimationFinish(animHands, "Anim_HandsSzkatulkaHide", delegate
			{
				// The dialog starts and the bliks stop in the same callback, after
				// "Anim_HandsSzkatulkaHide" has finished.
				DisplayLetterByLetterCurDialog();
				blikEffect.StopBliks();
			});
		}, null, true);
	}
}

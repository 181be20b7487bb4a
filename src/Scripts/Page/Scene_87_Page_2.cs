/*
 * Handles a page with a two-stage sequence. PlayHandSowa starts the blik effect and the hand
 * animation, then the glow animation, and types the dialog only after both have finished.
 * PreparePage disables both Animators, moves the hand back and resets the glow intensity, so the
 * sequence can replay.
 */
using UnityEngine;

public class Scene_87_Page_2 : BasePage
{
	public UnityEngine.Animator animHand;

	public UnityEngine.Animator animSowaGlow;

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
		animHand.enabled = false;
		// This sets the world position, not localPosition as the other pages do, so the hand's
		// start depends on (0, -20, 0) in world space.
		animHand.transform.FindChild("reka_sowa").position = new UnityEngine.Vector3(0f, -20f, 0f);
		animSowaGlow.enabled = false;
		// Restores the glow's Light2DProperitiesAnim intensity to 0.5 while its Animator is
		// disabled.
		animSowaGlow.GetComponent<Light2DProperitiesAnim>().intensity = 0.5f;
		blikEffect.StopBliks();
	}

	protected override void State_Load_Enter()
	{
		base.State_Load_Enter();
	}

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_KRYPTA, 2f).SetVolume(0.1f);
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_KRYPTA, 2f).SetDelay(closeDuration);
	}

	private void PlayHandSowa()
	{
		InvokeAfterTime(0.5f, delegate
		{
			blikEffect.StartBliks();
			animHand.enabled = true;
			animHand.Play("Anim_HandSowa", 0, 0f);
			// The waits are nested: "Anim_SowaGlow" starts only after "Anim_HandSowa" ends, and
			// the dialog only after the glow ends.
			WaitForAnimationFinish(animHand, "Anim_HandSowa", delegate
			{
				animSowaGlow.enabled = true;
				animSowaGlow.Play("Anim_SowaGlow", 0, 0f);
				WaitForAnimationFinish(animSowaGlow, "Anim_SowaGlow", delegate
				{
					DisplayLetterByLetterCurDialog();
				});
			});
		});
	}
}

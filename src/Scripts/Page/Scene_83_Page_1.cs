/// <summary>
/// Handles a crypt page with two timed swaps. PlaySzyfr fades a bad cipher out and a good one in.
/// PlayHandsFade then fades the closed hand into the open one at half speed, starts the blik effect
/// and types the dialog. PreparePage stops the bliks and restores every sprite's alpha: closed hand
/// and bad cipher visible, open hand and good cipher hidden.
/// </summary>
public class Scene_83_Page_1 : BasePage
{
	public UnityEngine.Animator animHandClose;

	public UnityEngine.Animator animHandOpen;

	public UnityEngine.Animator animSzyfrBad;

	public UnityEngine.Animator animSzyfrGood;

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
		animHandClose.enabled = false;
		animHandClose.GetComponent<UnityEngine.SpriteRenderer>().color = new UnityEngine.Color(1f, 1f, 1f, 1f);
		animHandOpen.enabled = false;
		animHandOpen.GetComponent<UnityEngine.SpriteRenderer>().color = new UnityEngine.Color(1f, 1f, 1f, 0f);
		animSzyfrBad.enabled = false;
		animSzyfrBad.GetComponent<UnityEngine.SpriteRenderer>().color = new UnityEngine.Color(1f, 1f, 1f, 1f);
		animSzyfrGood.enabled = false;
		animSzyfrGood.GetComponent<UnityEngine.SpriteRenderer>().color = new UnityEngine.Color(1f, 1f, 1f, 0f);
	}

	protected override void State_Load_Enter()
	{
		base.State_Load_Enter();
	}

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_KRYPTA, 2f);
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_KRYPTA, 2f).SetDelay(closeDuration);
	}

	private void PlaySzyfr()
	{
		InvokeAfterTime(1f, delegate
		{
			animSzyfrBad.enabled = true;
			animSzyfrBad.Play("Anim_FadeOut", 0, 0f);
			animSzyfrGood.enabled = true;
			animSzyfrGood.Play("Anim_FadeIn", 0, 0f);
			// The dialog waits for the good cipher's fade-in, not the bad cipher's fade-out.
			WaitForAnimationFinish(animSzyfrGood, "Anim_FadeIn", delegate
			{
				DisplayLetterByLetterCurDialog();
			});
		}, null, true);
	}

	private void PlayHandsFade()
	{
		InvokeAfterTime(0.5f, delegate
		{
			animHandClose.enabled = true;
			// A speed of 0.5 halves the playback rate, so the two hand fades take twice their clip
			// length; the good cipher fades out at normal speed.
			animHandClose.speed = 0.5f;
			animHandClose.Play("Anim_FadeOut", 0, 0f);
			animSzyfrGood.enabled = true;
			animSzyfrGood.Play("Anim_FadeOut", 0, 0f);
			animHandOpen.enabled = true;
			animHandOpen.speed = 0.5f;
			animHandOpen.Play("Anim_FadeIn", 0, 0f);
			WaitForAnimationFinish(animHandOpen, "Anim_FadeIn", delegate
			{
				// Bliks start once the open hand is fully visible. The dialog follows after a
				// further InvokeAfterTime of 0.5f.
				blikEffect.StartBliks();
				InvokeAfterTime(0.5f, delegate
				{
					DisplayLetterByLetterCurDialog();
				});
			});
		});
	}
}

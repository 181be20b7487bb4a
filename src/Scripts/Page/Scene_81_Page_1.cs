/// <summary>
/// Handles a page where a dark overlay fades away after a short delay, after which the current
/// dialog is typed. PreparePage restores the overlay so the fade can run again.
/// </summary>
public class Scene_81_Page_1 : BasePage
{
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
		// Stops any "Do_FadeOut" coroutine still running from an earlier visit, so it cannot keep
		// changing the colour after this reset.
		StopCoroutine("Do_FadeOut");
		fade.color = new UnityEngine.Color(0f, 0f, 0f, 0.7411765f);
	}

	protected override void State_Load_Enter()
	{
		base.State_Load_Enter();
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
}

/// <summary>
/// Controls a story page showing a gate: PreparePage returns the gate, frame, background and cobweb
/// children to their starting pose, and PlayOpenDoor later animates them with a sound. Once
/// "Anim_Brama" finishes, the current dialog is typed out. The T_STORY_KRYPTA theme is raised on
/// open and silenced once closeDuration has passed on closing.
/// </summary>
public class Scene_80_Page_1 : BasePage
{
	public UnityEngine.Animator animDoor;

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
		// The Animator is disabled before the transforms are reset, so it cannot write animated
		// values over the starting pose.
		animDoor.enabled = false;
		animDoor.transform.FindChild("brama").localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
		animDoor.transform.FindChild("futryna_prawa").localPosition = new UnityEngine.Vector3(10.76f, 0f, 0f);
		animDoor.transform.FindChild("futryna_lewa").localPosition = new UnityEngine.Vector3(-10.55f, 0f, 0f);
		animDoor.transform.FindChild("krypta_tlo").localScale = UnityEngine.Vector3.one;
		animDoor.transform.FindChild("pajeczyna1").localPosition = new UnityEngine.Vector3(6.29f, 8.14f, 0f);
		animDoor.transform.FindChild("pajeczyna2").localPosition = new UnityEngine.Vector3(-8.38f, 5.33f, 0f);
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
		// SetDelay(closeDuration) holds the 2-second silencing until the page's close duration has
		// passed.
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_KRYPTA, 2f).SetDelay(closeDuration);
	}

	private void PlayOpenDoor()
	{
		// The gate starts moving only after InvokeAfterTime's 1f delay, and the dialog waits for
		// "Anim_Brama" to finish.
		InvokeAfterTime(1f, delegate
		{
			animDoor.enabled = true;
			MonoBehaviourSingleton<SndManager>.Instance.PlayBrama();
			animDoor.Play("Anim_Brama", 0, 0f);
			WaitForAnimationFinish(animDoor, "Anim_Brama", delegate
			{
				DisplayLetterByLetterCurDialog();
			});
		}, null, true);
	}
}

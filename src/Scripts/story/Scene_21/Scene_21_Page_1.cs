/*
 * Drives three animated parts by command. PreparePage resets "RoomElems" to position zero and
 * scale one, hides animKrzeslo at alpha 0 and straightens Knoob. ShowKrzeslo zooms in, fades in
 * the sprite and shows the dialog. PlayKlamkaAttack plays the Knoob clip, advances the dialog and
 * repeats the clip. PlayZoomOut plays Anim_RoomZoomOut and then shows the dialog.
 */
using UnityEngine;

public class Scene_21_Page_1 : BasePage
{
	public Animator animZoom;
	public Animator animKrzeslo;
	public Animator animKlamkaAttack;

	#region Awake, Start
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}
	#endregion

	#region PREPARE PAGES
	protected override void PreparePage()
	{
		base.PreparePage();

		animKrzeslo.enabled = false;
		animZoom.enabled = false;
		var roomElems = animZoom.transform.FindChild("RoomElems");
		// The zoom clip moves and scales RoomElems, so both values are put back by hand while the
		// animator is off.
		roomElems.localPosition = Vector3.zero;
		roomElems.localScale = Vector3.one;
		animKrzeslo.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		animKlamkaAttack.enabled = false;
		animKlamkaAttack.transform.FindChild("Knoob").localRotation = Quaternion.identity;
	}
	#endregion //PREPARE PAGES

	#region OPEN ENTER
	protected override void State_Open_Enter()
	{
        base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_POSCIG, 2.0f);
    }
    #endregion //OPEN ENTER

    #region COMMAND FUNCTIONS
    private void ShowKrzeslo()
	{
		InvokeAfterTime(1.0f, () => {
			animZoom.enabled = true;
			animZoom.Play("Anim_RoomZoom", 0, 0f);
			WaitForAnimationFinish(animZoom, "Anim_RoomZoom", () => {
				animKrzeslo.enabled = true;
				animKrzeslo.Play("Anim_FadeIn", 0, 0f);
				// The clips run in order: the fade starts only after the zoom finishes, and the
				// dialog only after the fade.
				WaitForAnimationFinish(animKrzeslo, "Anim_FadeIn", () => {
					DisplayLetterByLetterCurDialog();
				});
			});
		});
    }

	private void PlayKlamkaAttack()
	{
		animKlamkaAttack.enabled = true;
		animKlamkaAttack.Play("Anim_KlamkaAttack", 0, 0f);
		WaitForAnimationFinish(animKlamkaAttack, "Anim_KlamkaAttack", () => {
			currentDialog.allowDialog = true;
			PlayNextDialog(false);
			// AnimRepeatRndAnim is called only after the first full play, so repeats begin once
			// the dialog has been advanced.
			AnimRepeatRndAnim(animKlamkaAttack, "Anim_KlamkaAttack", 0, 0.1f, 4.0f);
		});
	}

	private void PlayZoomOut()
    {
		animZoom.enabled = true;
		animZoom.Play("Anim_RoomZoomOut", 0, 0f);
		WaitForAnimationFinish(animZoom, "Anim_RoomZoomOut", () => {
			DisplayLetterByLetterCurDialog();
		});
    }
    #endregion //COMMAND FUNCTIONS
}
